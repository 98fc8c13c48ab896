using System;

namespace Siemens.Common.Localization
{
   /// <summary>
   /// Records one target property to refresh on culture change; the target is weakly held so the
   /// element can be collected.
   /// </summary>
   internal class LocalizedElement
   {
      /// <summary>
      /// Gets or sets the target object.
      /// </summary>
      /// <value>The target object.</value>
      internal WeakReference TargetObject { get; set; }
      /// <summary>
      /// Gets or sets the target property.
      /// </summary>
      /// <value>The target property.</value>
      internal object TargetProperty { get; set; }
      /// <summary>
      /// Gets or sets the key.
      /// </summary>
      /// <value>The key.</value>
      internal string Key { get; set; }
      /// <summary>
      /// Gets or sets whether every underscore is removed from the looked-up text.
      /// </summary>
      internal bool RemoveUnderscores { get; set; }
   }
}
