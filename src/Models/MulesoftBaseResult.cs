namespace PrideRia.Core.Models
{
    /// <summary>
    /// The "result" field of a Mulesoft proxy reply.
    /// </summary>
    public class MulesoftBaseResult
    {
        private const string SUCCESS = "Success";

        public MulesoftBaseResult(string result)
        {
            IsSuccess = string.Equals(result, SUCCESS, System.StringComparison.OrdinalIgnoreCase);
        }

        public bool IsSuccess { get; }
    }
}
