/*
 * Styles a list label as tappable for end-level items (IsEndLevel) and greyed out for the rest.
 * Returns the App style "listItemLabel" when the bound bool is true and "listItemLabelDisabled"
 * otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class TappableTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is bool b && b ? "listItemLabel" : "listItemLabelDisabled"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
