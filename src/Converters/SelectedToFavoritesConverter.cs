/*
 * Shows the navbar favorites button as active or not (FavoritesButtonActive). Returns the image
 * "icon_favorite_active.png" when the bound bool is true and "icon_favorite.png" otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class SelectedToFavoritesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ImageSource.FromFile(value is bool b && b ? "icon_favorite_active.png" : "icon_favorite.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
