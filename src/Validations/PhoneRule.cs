using System.Linq;
using System.Text.RegularExpressions;

namespace PrideRia.Core.Validations
{
    /// <summary>
    /// Passes a phone number without its country code: 4 to 15 digits, which spaces, dots, dashes and
    /// brackets may separate.
    /// </summary>
    public class PhoneRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            if (!(value is string text) || !Regex.IsMatch(text.Trim(), @"^[0-9 ().\-]+$"))
            {
                return false;
            }
            var digits = text.Count(char.IsDigit);
            return digits >= 4 && digits <= 15;
        }
    }
}
