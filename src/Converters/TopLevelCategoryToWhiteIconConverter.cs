/*
 * Turns a top-level category name into the white icon shown on the blue page headers, named like
 * TopLevelCategoryToIconConverter's icon with "_white" added: "Server Products" gives
 * "icon_server_products_white.png". No name gives no image.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class TopLevelCategoryToWhiteIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = value as string;
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            return ImageSource.FromFile("icon_" + TopLevelCategoryToIconConverter.ToIconName(name) + "_white.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
