/*
 * Platform contract for reading and setting the current culture used in localization.
 */
using System.Globalization;

namespace PrideRia.Core.Helpers
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
    }
}
