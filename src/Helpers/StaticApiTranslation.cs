/*
 * Holds a shared, two-level table of string translations in a static partial class.
 */
using System.Collections.Generic;

namespace PrideRia.Core.Helpers
{
    public static partial class StaticApiTranslation
    {
        #region Fields
        /// <summary>
        /// The outer key picks an inner string-to-string map; the field is null until assigned.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> StaticTranslations;
        #endregion
    }
}
