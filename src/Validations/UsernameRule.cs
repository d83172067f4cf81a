using System.Linq;

namespace PrideRia.Core.Validations
{
    /// <summary>
    /// Passes a user name: no spaces.
    /// </summary>
    public class UsernameRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            return value is string text && text.Length > 0 && !text.Any(char.IsWhiteSpace);
        }
    }
}
