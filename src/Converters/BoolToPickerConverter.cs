/*
 * Shows the arrow of a compare-list group that can be expanded (Key.Expanded). Returns the image
 * "icon_collapse_requests.png" when the bound bool is true and "icon_expand_requests.png"
 * otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class BoolToPickerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ImageSource.FromFile(value is bool b && b ? "icon_collapse_requests.png" : "icon_expand_requests.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
