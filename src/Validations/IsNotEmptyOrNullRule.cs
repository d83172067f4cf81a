namespace PrideRia.Core.Validations
{
    /// <summary>
    /// Passes a value that is set; a text must hold more than white space.
    /// </summary>
    public class IsNotEmptyOrNullRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            return value is string text ? !string.IsNullOrWhiteSpace(text) : value != null;
        }
    }
}
