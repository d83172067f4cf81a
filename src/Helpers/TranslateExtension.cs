/*
 * {helpers:Translate Text=Key}: the text of Key in Global.resx for the app's current language
 * (SettingsController.CurrentLanguageCultureInfo), or Key itself when Global has no such entry.
 * C# also calls ProvideValue(null) directly, so the service provider is never used.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Helpers
{
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Text.Translate();
        }
    }
}
