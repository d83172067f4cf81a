/*
 * Styles a next-step button as disabled while its bound flag (true = disabled) is set; the command
 * still runs, so the view model decides. Returns the App style "nextStepButtonDisabled" when the
 * bound bool is true and "nextStepButtonEnabled" otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRia.Core.Converters
{
    public class SelectedToEnabledStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is bool b && b ? "nextStepButtonDisabled" : "nextStepButtonEnabled"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
