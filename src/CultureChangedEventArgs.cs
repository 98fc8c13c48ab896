/*
 * Carries the previous and the new culture id of one culture switch.
 */
using System;
using Siemens.Common.Localization;

namespace Siemens.Common.Localization
{
   public class CultureChangedEventArgs : EventArgs
   {
      public string OldCultureId;
      public string NewCultureId;
   }
}
