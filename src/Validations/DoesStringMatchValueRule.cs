namespace PrideRia.Core.Validations
{
    /// <summary>
    /// Passes a text equal to ComparisonString (a confirmation field).
    /// </summary>
    public class DoesStringMatchValueRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public string ComparisonString { get; set; }

        public bool Check(T value)
        {
            return string.Equals(value as string, ComparisonString);
        }
    }
}
