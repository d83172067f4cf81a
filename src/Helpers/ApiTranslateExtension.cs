/*
 * {helpers:ApiTranslate Text=Key}: the API translation of Key for the app's current language, from
 * LocalizationController.GetTranslation (which reports and returns "Missing translation" for an
 * unknown key). C# also calls ProvideValue(null) directly, so the service provider is never used.
 */
using System;
using PrideRia.Core.Controllers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Helpers
{
    [ContentProperty(nameof(Text))]
    public class ApiTranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return LocalizationController.GetTranslation(Text);
        }
    }
}
