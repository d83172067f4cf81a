/*
 * Styles the body of a support request comment by its author (Comment.IsByAgent). Returns the App
 * style "agentResponseDescription" when the bound bool is true and "userResponseDescription"
 * otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class IsAgentResponseDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is bool b && b ? "agentResponseDescription" : "userResponseDescription"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
