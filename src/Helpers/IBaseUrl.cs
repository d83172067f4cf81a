namespace PrideRia.Core.Helpers
{
    public interface IBaseUrl
    {
        string Get();
    }
}
