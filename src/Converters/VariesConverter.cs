/*
 * Highlights a compare-list group row whose values differ between the products (Key.Varies).
 * Returns the App style "compareListRowVaries" when the bound bool is true and "compareListRow"
 * otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class VariesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is bool b && b ? "compareListRowVaries" : "compareListRow"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
