/*
 * Platform hook reporting the device's current orientation as a DeviceOrientations value.
 */
namespace PrideRia.Core.Helpers
{
    public interface IDeviceOrientations
    {
        DeviceOrientations GetOrientation();
    }
}
