/*
 * Shows whether a product is in the compare queue (IsSelectedForCompare). Returns the image
 * "checkbox_selected.png" when the bound bool is true and "checkbox.png" otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class CheckboxConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ImageSource.FromFile(value is bool b && b ? "checkbox_selected.png" : "checkbox.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
