/*
 * Shows the search button of the text search bar, or its clear button once a search is under way
 * (ShowSearchIcon). Returns the image "icon_search.png" when the bound bool is true and
 * "close_gray.png" otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class ShowSearchIconToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ImageSource.FromFile(value is bool b && b ? "icon_search.png" : "close_gray.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
