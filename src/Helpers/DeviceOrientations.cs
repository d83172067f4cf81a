/*
 * Device orientation values, with Undefined as the default zero value.
 */
namespace PrideRia.Core.Helpers
{
    public enum DeviceOrientations
    {
        Undefined,
        Landscape,
        Portrait
    }
}
