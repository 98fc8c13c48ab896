/*
 * Looks up localized strings in resource assemblies found under registered folders, with one
 * subfolder per culture id. Callers register folders with AddLanguageAssemblyPath. SwitchCulture
 * then stores the new id, rebuilds the resource manager list through LoadResources and raises
 * OnCultureChanged. GetString searches that list in order and otherwise returns a caller-supplied
 * fallback. All state is static and shared by every caller, and added paths only count after the
 * next LoadResources.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;

namespace Siemens.Common.Localization
{
   public static class LocalizationManager
   {
      /// <summary>
      /// Keys starting with this sign skip the lookup, and GetString strips every occurrence of it,
      /// so "$Total$" yields "Total".
      /// </summary>
      public const string NoTranslateSign = "$";
      /// <summary>
      /// GetString searches this list in order and returns the first hit. LoadResources puts the
      /// entries of m_nonLocalizedResourceManagers first, so they win over culture assemblies.
      /// </summary>
      private static List<ResourceManager> m_LocalizedResourceManagers;
      private static List<ResourceManager> m_nonLocalizedResourceManagers;
      /// <summary>
      /// SwitchCulture returns early on an equal id, so a first switch to "en-US" loads nothing;
      /// LoadResources must then be called directly.
      /// </summary>
      private static string m_CurrentCultureId = "en-US";

      #region Constructor
      // Explicit static constructor to tell C# compiler
      // not to mark type as beforefieldinit
      static LocalizationManager()
      {
         m_LocalizedResourceManagers = new List<ResourceManager>();
         m_nonLocalizedResourceManagers = new List<ResourceManager>();
         PathList = new List<string>();
      }
      #endregion

      #region Functions
      public static string GetString(string key)
      {
         // The key doubles as the fallback, so a missing entry shows the key itself.
         return GetString(key, key);
      }
      
      public static string GetString(string key, string fallbackValue)
      {
         try
         {
            // A null key throws here, and the outer catch returns fallbackValue.
            if (key.StartsWith(NoTranslateSign))
            {
               return key.Replace(NoTranslateSign, "");
            }

            foreach (ResourceManager Entry in m_LocalizedResourceManagers)
            {
               try
               {
                  // A missing key or a value that is not a string gives null, and the search moves
                  // on to the next manager.
                  var res = Entry.GetObject(key) as string;

                  if (res != null)
                  {
                     if (!key.StartsWith(NoTranslateSign))
                     {
                        // Escapes are stored as literal backslash pairs. "\r\n" is replaced before
                        // "\n" so that a\r\nb becomes a, one newline, b, instead of a stray "\r"
                        // followed by a newline.
                        if (res.Contains("\\r\\n"))
                        {
                           res = res.Replace("\\r\\n", Environment.NewLine);
                        }

                        if (res.Contains("\\\""))
                        {
                           res = res.Replace("\\\"", "\"");
                        }

                        if (res.Contains("\\n"))
                        {
                           res = res.Replace("\\n", Environment.NewLine);
                        }
                     }

                     return res;
                  }
               }
               catch (Exception)
               {
                  // A manager whose resources fail to load is logged and skipped, and the search
                  // continues.
                  Trace.WriteLine("Resource " + key + " not found");
               }
            }

            return fallbackValue;
         }
         catch
         {
            return fallbackValue;
         }
      }

      public static void SwitchCulture(string id)
      {
         var oldCulture = m_CurrentCultureId;
         // An equal id neither reloads resources nor raises the event.
         if (id == oldCulture) return;

         // This is set before LoadResources because that method builds folder names from this
         // field.
         m_CurrentCultureId = id;
         LoadResources();

         if (OnCultureChanged != null)
         {
            // The sender is null because the manager is static.
            OnCultureChanged(null, new CultureChangedEventArgs{NewCultureId = id, OldCultureId = oldCulture});
         }
      }

      public static void AddLanguageAssemblyPath(string pathOfAssembly)
      {
         // If PathList was set to null, the path is dropped without an error.
         if (PathList != null)
         {
            PathList.Add(pathOfAssembly);
         }
      }
      #endregion
      public static string CurrentCulture
      {
         get
         {
            return m_CurrentCultureId;
         }
      }

      public static List<string> PathList{get; set;}

      public static void LoadResources()
      {
         // The list is cleared first so that assemblies of the previous culture stop answering
         // lookups.
         m_LocalizedResourceManagers.Clear();
         m_LocalizedResourceManagers.AddRange(m_nonLocalizedResourceManagers);

         foreach (var path in PathList)
         {
            // Build path to current localized assemblies
            string locPath = Path.Combine(path, m_CurrentCultureId);

            // If directory exists
            if (Directory.Exists(locPath))
            {
               // Load assemblies
               foreach (string fileName in Directory.GetFiles(locPath, "*.dll"))
               {
                  try
                  {
                     // Every DLL in path\cultureId is tried, and any failure is swallowed so that
                     // one bad file does not stop the rest.
                     Assembly ass = Assembly.LoadFile(fileName);
                     var result = ass.GetManifestResourceNames()
                        .Where(x => x.Contains("LocalizedResources")).ToList();

                     if (result.Count() == 0)
                     {
                        continue;
                     }

                     // Only the first matching resource name is used. Removing ".resources" gives
                     // the base name, for example "App.LocalizedResources.resources" becomes
                     // "App.LocalizedResources".
                     string locRes = result.First();
                     var rm = new ResourceManager(locRes.Substring(0, locRes.Length - ".resources".Length), ass);
                     m_LocalizedResourceManagers.Add(rm);
                  }
                  catch
                  {

                  }
               }
            }
         }
      }

      #region Events
      /// <summary>
      /// Raised only by SwitchCulture, after resources are reloaded; CultureChangedEventManager
      /// subscribes to it.
      /// </summary>
      public static event OnCultureChangeDelegate OnCultureChanged;
      #endregion
   }
}
