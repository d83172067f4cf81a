/*
 * Tracks device connectivity through one shared instance, which reads the connectivity plugin's
 * state when it is created and again on each connectivity or connection-type change. It caches
 * whether any network is up and whether Wi-Fi is active, and raises ConnectionChanged only when
 * the overall connected flag flips.
 */
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System;
using System.Linq;

namespace PrideRia.Core.Controllers
{
    public class NetworkController
    {
        private static readonly NetworkController _sharedInstance = new NetworkController();

        public static NetworkController SharedInstance { get; } = _sharedInstance;

        public event EventHandler<bool> ConnectionChanged;

        // Private constructors
        private NetworkController()
        {
            SetConnectionState();
            CrossConnectivity.Current.ConnectivityChanged += (sender, args) => ConnectivityChangedCallback();
            // A type change such as Wi-Fi to cellular refreshes WiFiConnected, but raises no event
            // while still connected.
            CrossConnectivity.Current.ConnectivityTypeChanged += (sender, args) => ConnectivityChangedCallback();
        }

        public bool NetworkConnected { get; private set; }

        public bool WiFiConnected { get; private set; }

        public void SetConnectionState()
        {
            NetworkConnected = CrossConnectivity.Current.IsConnected;
            WiFiConnected = CrossConnectivity.Current.ConnectionTypes.Contains(ConnectionType.WiFi);
        }

        private void ConnectivityChangedCallback()
        {
            var originalConnectionStatus = NetworkConnected;
            SetConnectionState();
            if (originalConnectionStatus != NetworkConnected)
            {
                // Sender is null; handlers receive only the new flag.
                ConnectionChanged?.Invoke(null, NetworkConnected);
            }
        }
    }
}
