/*
 * Converts a Windows Forms icon into a WPF bitmap at the icon's own size, using its native handle.
 * Returns null when the icon is null or when the conversion throws.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Siemens.Common.Localization
{
   public static class ImageHelper
   {
      public static BitmapSource ConvertFromIconToBitmapImage(Icon icon)
      {
         if (icon == null)
            return null;

         try
         {
            return Imaging.CreateBitmapSourceFromHIcon(
               icon.Handle,
               new Int32Rect(0, 0, icon.Width, icon.Height),
               BitmapSizeOptions.FromEmptyOptions());
         }
         catch
         {
            return null;
         }
      }
   }
}
