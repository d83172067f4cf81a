/*
 * Turns a top-level category name into its list icon: lower case, every run of characters other
 * than letters and digits becomes one underscore, so "Server Products" gives
 * "icon_server_products.png". No name gives no image.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class TopLevelCategoryToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = value as string;
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            return ImageSource.FromFile("icon_" + ToIconName(name) + ".png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shared with TopLevelCategoryToWhiteIconConverter so both icon sets follow one naming rule.
        /// </summary>
        public static string ToIconName(string categoryName)
        {
            return Regex.Replace(categoryName.Trim().ToLowerInvariant(), "[^a-z0-9]+", "_");
        }
    }
}
