/*
 * Styles the author line of a support request comment by its author (Comment.IsByAgent). Returns
 * the App style "agentResponseName" when the bound bool is true and "userResponseName" otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class IsAgentResponseNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is bool b && b ? "agentResponseName" : "userResponseName"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
