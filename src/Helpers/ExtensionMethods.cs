/*
 * Extension methods for C# callers. "Key".Translate() does the same Global.resx lookup as
 * {helpers:Translate}: the text for the app's current language, or the key itself when Global has
 * no such entry (and an empty string for a null key). e.ReportSilentError(message) is
 * HelperMethods.ReportSilentError(message, e).
 */
using System;
using PrideRia.Core.Controllers;

namespace PrideRia.Core.Helpers
{
    public static class ExtensionMethods
    {
        public static string Translate(this string key)
        {
            if (key == null)
            {
                return string.Empty;
            }

            return PrideRia.Core.Resources.Global.ResourceManager.GetString(key, SettingsController.CurrentLanguageCultureInfo) ?? key;
        }

        public static void ReportSilentError(this Exception e, string message)
        {
            HelperMethods.ReportSilentError(message, e);
        }
    }
}
