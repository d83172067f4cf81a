/*
 * Styles a market segment tab's text as selected or not. Returns the App style
 * "mainTabsTextSelected" when the bound bool is true and "mainTabsText" otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class MainTabTextSelectedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is bool b && b ? "mainTabsTextSelected" : "mainTabsText"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
