/*
 * Styles a question's sub text as a link when it is one (IsLink). Returns the App style
 * "questionHelpTextHyperlink" when the bound bool is true and "questionHelpText" otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class LabelLinkConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is bool b && b ? "questionHelpTextHyperlink" : "questionHelpText"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
