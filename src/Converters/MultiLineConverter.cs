/*
 * Styles a summary row's value for a long (multi-line) value or a short one. Returns the App style
 * "supportSummaryValueMultiLine" when the bound bool is true and "supportSummaryValue" otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class MultiLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is bool b && b ? "supportSummaryValueMultiLine" : "supportSummaryValue"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
