/*
 * Styles a compare-list group title as a title cell or a plain left cell (Key.IsTitleCell).
 * Returns the App style "compareListTitleCell" when the bound bool is true and
 * "compareListLeftCell" otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class TitleCellConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is bool b && b ? "compareListTitleCell" : "compareListLeftCell"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
