/*
 * Checks LocalizationManager lookups, loading from several paths, and the culture-change event.
 * Every test starts with Load, which resets the static culture and path list.
 */
using System;
using System.IO;
using Xunit;

namespace Siemens.Common.Localization.Tests
{
   /// <summary>
   /// LocalizationManager is static: every test sets the culture and paths it needs first, and the
   /// tests of this one class never run in parallel.
   /// </summary>
   public class LocalizationManagerTests
   {
      private static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
      private static readonly string Languages = Path.Combine(BaseDir, "Languages");

      private static void Load(params string[] paths)
      {
         // The culture is reset before the paths are replaced, so the final LoadResources reads
         // only the new paths, under en-US.
         LocalizationManager.SwitchCulture("en-US");
         LocalizationManager.PathList.Clear();
         foreach (var path in paths)
         {
            LocalizationManager.AddLanguageAssemblyPath(path);
         }
         LocalizationManager.LoadResources();
      }

      [Fact]
      public void LooksUpStringsOfTheLoadedPack()
      {
         Load(Languages);

         Assert.Equal("Hello", LocalizationManager.GetString("Greeting"));
         // An unknown key comes back as itself unless a fallback is given.
         Assert.Equal("Missing", LocalizationManager.GetString("Missing"));
         Assert.Equal("fallback", LocalizationManager.GetString("Missing", "fallback"));
         // A key with $ markers comes back as its text without them, not as the translation Hello.
         Assert.Equal("Greeting", LocalizationManager.GetString("$Gree$ting"));
         Assert.Equal("Main Street 1" + Environment.NewLine + "Springfield" + Environment.NewLine + "\"USA\"",
            LocalizationManager.GetString("Address"));
      }

      [Fact]
      public void LoadsTheCultureFolderOfEachPathInOrderSkippingFilesThatAreNoPack()
      {
         // The first path's en-US folder holds the German pack, a DLL with no LocalizedResources
         // resource and a file that is no assembly.
         var first = Path.Combine(BaseDir, "FirstPath");
         var culture = Directory.CreateDirectory(Path.Combine(first, "en-US")).FullName;
         File.Copy(Path.Combine(Languages, "de-DE", "LanguagePack.de-DE.dll"), Path.Combine(culture, "LanguagePack.de-DE.dll"), true);
         File.Copy(typeof(LocalizationManager).Assembly.Location, Path.Combine(culture, "Localization.dll"), true);
         File.WriteAllText(Path.Combine(culture, "NotAnAssembly.dll"), "not an assembly");

         // Greeting must give the German text from the first path, so that pack wins over the
         // Languages one, and the unusable files must not stop loading.
         Load(first, Languages);

         Assert.Equal("Hallo", LocalizationManager.GetString("Greeting"));
         Assert.Equal("(c) Example Ltd.", LocalizationManager.GetString("Copyright"));
      }

      [Fact]
      public void SwitchCultureReloadsThenRaisesOnCultureChangedOnce()
      {
         Load(Languages);
         var seen = 0;
         string changed = null;
         OnCultureChangeDelegate handler = (sender, e) =>
         {
            seen++;
            // Reading CurrentCulture and Greeting here checks that the new pack is loaded before
            // the event fires.
            changed = e.OldCultureId + ">" + e.NewCultureId + ":" + LocalizationManager.CurrentCulture + ":" + LocalizationManager.GetString("Greeting");
         };
         LocalizationManager.OnCultureChanged += handler;
         try
         {
            LocalizationManager.SwitchCulture("de-DE");
            // Switching to the culture already set must not raise the event again.
            LocalizationManager.SwitchCulture("de-DE");
         }
         finally
         {
            // The event is static, so the handler is removed even if a switch throws, keeping it
            // out of other tests.
            LocalizationManager.OnCultureChanged -= handler;
         }

         Assert.Equal(1, seen);
         Assert.Equal("en-US>de-DE:de-DE:Hallo", changed);
      }
   }
}
