using System.Text.RegularExpressions;

namespace PrideRia.Core.Validations
{
    /// <summary>
    /// Passes an e-mail address: name@domain.tld with no spaces.
    /// </summary>
    public class EmailRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            return value is string text && Regex.IsMatch(text.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
