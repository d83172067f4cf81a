/*
 * Lays a summary row out stacked for a long (multi-line) value, side by side otherwise. Returns
 * the App style "supportSummaryItemStacked" when the bound bool is true and "supportSummaryItem"
 * otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class OrientationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is bool b && b ? "supportSummaryItemStacked" : "supportSummaryItem"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
