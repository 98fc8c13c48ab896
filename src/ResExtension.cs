namespace Siemens.Common.Localization
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Reflection;
   using System.Windows;
   using System.Windows.Controls;
   using System.Windows.Markup;

   public class ResExtension : MarkupExtension
   {
      #region Constructor
      static ResExtension()
      {
         // In the designer, resources load from a fixed path instead of following culture changes.
         if (DesignerProperties.GetIsInDesignMode(new Button()))
         {
         LocalizationManager.PathList.Add("L:\\");
            LocalizationManager.LoadResources();
         }
         else
         {
            LocalizationManager.OnCultureChanged += Manager_OnCultureChanged;
         }
      }
      public ResExtension()
      {
         RemoveUnderscores = false;
      }

      /// <summary>
      /// Unlike the parameterless constructor, RemoveUnderscores is left at its default here.
      /// </summary>
      public ResExtension(string key)
      {
         Key = key;
      }
      #endregion

      #region Function
      private static void Manager_OnCultureChanged(object sender, CultureChangedEventArgs e)
      {
         UpdateResExtensionItems();
      }

      /// <summary>
      /// Updates all items.
      /// </summary>
      internal static void UpdateResExtensionItems()
      {
         // Dead entries are removed in place, and i is stepped back so the next element is not
         // skipped.
         for (int i = 0; i < Items.Count; i++)
         {            
            var lEle = Items[i];
            if (!lEle.TargetObject.IsAlive)
            {
               Items.Remove(lEle);
               i--;
               continue;
            }

            UpdateResValue(lEle);
         }         
      }

      public static void Cleanup()
      {
         // Iterates a copy so Items can be removed from during the loop.
         var tmp = new List<LocalizedElement>(Items);
         int count = tmp.Count;
         
         for (int i = 0; i < count; i++)
         {
            if (!tmp[i].TargetObject.IsAlive)
            {
               Items.Remove(tmp[i]);
            }
         }
      }
      #endregion

      #region Methods
      /// <summary>
      /// Updates the value of the element.
      /// </summary>
      /// <param name="item">The ResItems.</param>
      private static void UpdateResValue(LocalizedElement item)
      {
         if (!item.TargetObject.IsAlive)
         {
            Items.Remove(item);
            return;
         }

         // check Controls source
         var targetObject = item.TargetObject.Target as DependencyObject;
         var targetProp = item.TargetProperty as DependencyProperty;
         var res = GetResValue(item);

         // A dependency property is set through SetValue; otherwise a plain CLR property is set by
         // reflection.
         if (targetProp != null)
         {
            // update value via setting property
            if (targetObject != null) targetObject.SetValue(targetProp, res);
         }
         else
         {
            var pinfo = item.TargetProperty as PropertyInfo;

            if (targetObject != null && pinfo != null) pinfo.SetValue(targetObject, res, null);
         }
      }

      /// <summary>
      /// Looks up the text of the element, without underscores when RemoveUnderscores is set.
      /// </summary>
      private static string GetResValue(LocalizedElement item)
      {
         var res = LocalizationManager.GetString(item.Key);
         return item.RemoveUnderscores && res != null ? res.Replace("_", string.Empty) : res;
      }
      #endregion

      #region MarkupExtension

      /// <summary>
      /// Provides the value the current binding from a <see cref="T:System.Windows.Data.Binding"/> extension.
      /// </summary>
      /// <param name="serviceProvider">The service provider.</param>
      /// <returns>Formatted value</returns>
      public override object ProvideValue(IServiceProvider serviceProvider)
      {
         var pvt = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));

         if (pvt == null)
         {
            return null;
         }

         // Inside a template the target is a shared placeholder, so the extension returns itself
         // to be evaluated later per instance.
         if (pvt.TargetObject.GetType().FullName == "System.Windows.SharedDp")
         {
            return this;
         }

         // create a item for update
         var item = new LocalizedElement
         {
            TargetProperty = pvt.TargetProperty, TargetObject = new WeakReference(pvt.TargetObject), Key = Key,
            RemoveUnderscores = RemoveUnderscores
         };

         // add to item list
         Items.Add(item);

         // cleanup list of each 10th call
         if (_cleanupCounter++ % 10 == 0)
         {
            Cleanup();
         }

         // init value via getting output value
         return GetResValue(item);
      }

      #endregion

      #region Properties

      /// <summary>
      /// Gets or sets the key of the requested value.
      /// </summary>
      /// <value>The key.</value>
      [ConstructorArgument("key")]
      public string Key { get; set; }

      public bool RemoveUnderscores { get; set; }

      #endregion

      #region Fields
      internal static int _cleanupCounter;
      internal static List<LocalizedElement> Items = new List<LocalizedElement>();

      #endregion
   }
}
