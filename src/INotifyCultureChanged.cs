/*
 * Declares the culture-change event and the handler delegate that LocalizationManager's static
 * event also uses.
 */
namespace Siemens.Common.Localization
{
   public interface INotifyCultureChanged
   {
      #region Events

      event OnCultureChangeDelegate OnCultureChanged;

      #endregion
   }

   public delegate void OnCultureChangeDelegate(object sender, CultureChangedEventArgs e);
}
