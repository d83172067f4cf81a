using System.Linq;
using System.Text.RegularExpressions;

namespace PrideRia.Core.Validations
{
    /// <summary>
    /// Passes a password as the sign-up page lists the rules: 8 to 15 characters with a letter, a
    /// number and a special character, no spaces, and no character three times in a row.
    /// </summary>
    public class PasswordRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            return value is string text
                   && text.Length >= 8 && text.Length <= 15
                   && text.Any(char.IsLetter)
                   && text.Any(char.IsDigit)
                   && text.Any(c => !char.IsLetterOrDigit(c) && !char.IsWhiteSpace(c))
                   && !text.Any(char.IsWhiteSpace)
                   && !Regex.IsMatch(text, @"(.)\1\1");
        }
    }
}
