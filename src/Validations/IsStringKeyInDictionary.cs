using System.Collections.Generic;

namespace PrideRia.Core.Validations
{
    /// <summary>
    /// Passes a text that is one of the keys of Dictionary (a choice from a picker's list).
    /// </summary>
    public class IsStringKeyInDictionary<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public Dictionary<string, string> Dictionary { get; set; }

        public bool Check(T value)
        {
            return value is string text && Dictionary != null && Dictionary.ContainsKey(text);
        }
    }
}
