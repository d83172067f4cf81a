/*
 * Styles the date line of a support request comment by its author (Comment.IsByAgent). Returns the
 * App style "agentResponseDate" when the bound bool is true and "userResponseDate" otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class IsAgentResponseDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is bool b && b ? "agentResponseDate" : "userResponseDate"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
