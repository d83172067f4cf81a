/*
 * Platform contract returning a base string plus the device's font size, font category and type.
 */
namespace PrideRia.Core.Interfaces
{
    public interface IBaseUrl
    {
        string Get();
        double GetDeviceFont();
        string GetDeviceFontCategory();
        string GetDeviceType();
    }
}
