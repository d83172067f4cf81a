/*
 * Styles a market segment tab's container as selected or not. Returns the App style
 * "mainTabsButtonSelected" when the bound bool is true and "mainTabsButton" otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class MainTabButtonSelectedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is bool b && b ? "mainTabsButtonSelected" : "mainTabsButton"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
