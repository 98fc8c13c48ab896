/*
 * Registers the Languages folder beside the executable and loads its packs. It then prints the
 * same lookups under the start culture and again after switching to de-DE, with a handler
 * reporting the switch.
 */
using System;
using System.IO;
using Siemens.Common.Localization;

namespace Example
{
   /// <summary>
   /// Does what a WPF application does at start-up and on a language switch.
   /// </summary>
   internal static class Program
   {
      private static void Main()
      {
         LocalizationManager.AddLanguageAssemblyPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages"));
         LocalizationManager.LoadResources();
         LocalizationManager.OnCultureChanged += (sender, e) =>
            Console.WriteLine("Culture changed from " + e.OldCultureId + " to " + e.NewCultureId);

         PrintStrings();
         // When the culture actually changes, the handler prints its line before the second set of
         // strings.
         LocalizationManager.SwitchCulture("de-DE");
         PrintStrings();
      }

      private static void PrintStrings()
      {
         Console.WriteLine("[" + LocalizationManager.CurrentCulture + "]");
         Console.WriteLine(LocalizationManager.GetString("Greeting"));
         Console.WriteLine(LocalizationManager.GetString("Farewell"));
         // The second argument is what comes back when the key has no translation.
         Console.WriteLine(LocalizationManager.GetString("Missing", "(no translation)"));
         Console.WriteLine(LocalizationManager.GetString("$Version $1.0"));
         Console.WriteLine(LocalizationManager.GetString("Address"));
      }
   }
}
