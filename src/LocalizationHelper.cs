/*
 * Declares an internal class that has no members.
 */
namespace Siemens.Common.Localization
{
   internal class LocalizationHelper
   {
   }
}
