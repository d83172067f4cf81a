/*
 * Checks for camera access, requests it when missing, and returns a PermissionWrapper with the
 * outcome. When access ends up refused, ErrorMessage is set on iOS, and on Android only when no
 * rationale is to be shown; otherwise it stays null.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PrideRia.Core.Helpers
{
    public class PermissionHelper
    {
        public static async Task<PermissionWrapper> HasCameraPermission()
        {
            var permissionWrapper = new PermissionWrapper();
            // The prompt runs only when the status is not already Granted; a granted status goes
            // straight to the true result.
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var permissionResults = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
                // A result missing the camera entry counts as refused, the same as Denied.
                if (!permissionResults.ContainsKey(Permission.Camera) || permissionResults[Permission.Camera] == Plugin.Permissions.Abstractions.PermissionStatus.Denied)
                {
                    permissionWrapper.HasPermission = false;
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        // A false rationale flag means the system will not offer a rationale, so
                        // the stored message is set for the caller to show.
                        var cameraPermissionRationale = await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera);
                        if (!cameraPermissionRationale)
                        {
                            permissionWrapper.ErrorMessage = Resources.Global.NeedCameraPermission;
                        }
                    }
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        permissionWrapper.ErrorMessage = Resources.Global.NeedCameraPermission;
                    }
                    return permissionWrapper;
                }
            }
            permissionWrapper.HasPermission = true;
            return permissionWrapper;
        }
    }

    public class PermissionWrapper
    {
        public bool HasPermission { get; set; }
        public string ErrorMessage { get; set; }
    }
}
