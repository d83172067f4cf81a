// Stand-in for Xam.Plugin.Connectivity (namespaces Plugin.Connectivity and Plugin.Connectivity.Abstractions):
// the machine's own network state from System.Net.NetworkInformation. An interface that is up counts, and so does
// loopback (the stand-in servers are on loopback), which Linux reports as Unknown rather than Up.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    /// <summary>
    /// Reports the machine's interfaces as the plugin's connection state. IsConnected and
    /// ConnectionTypes are recomputed on every read. The two events fire on address or availability
    /// changes, and only when the distinct, sorted type set, or whether it is empty, differs from
    /// the last snapshot held under the lock.
    /// </summary>
    public enum ConnectionType
    {
        Cellular,
        WiFi,
        Desktop,
        Other
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public class ConnectivityTypeChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
        public IEnumerable<ConnectionType> ConnectionTypes { get; set; }
    }

    /// <summary>
    /// The interface here has only these four members, while the plugin's own IConnectivity also
    /// offers reachability checks such as IsReachable and IsRemoteReachable.
    /// </summary>
    public interface IConnectivity
    {
        bool IsConnected { get; }
        IEnumerable<ConnectionType> ConnectionTypes { get; }
        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
        event EventHandler<ConnectivityTypeChangedEventArgs> ConnectivityTypeChanged;
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new MachineConnectivity();
    }

    internal class MachineConnectivity : IConnectivity
    {
        private readonly object _lock = new object();
        private bool _lastConnected;
        private ConnectionType[] _lastTypes;

        public MachineConnectivity()
        {
            _lastTypes = CurrentTypes();
            _lastConnected = _lastTypes.Length > 0;

            try
            {
                NetworkChange.NetworkAddressChanged += (sender, e) => CheckForChange();
                NetworkChange.NetworkAvailabilityChanged += (sender, e) => CheckForChange();
            }
            catch (Exception ex) when (ex is NetworkInformationException || ex is PlatformNotSupportedException)
            {
                // No change notifications on this machine; IsConnected is still read live.
            }
        }

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public event EventHandler<ConnectivityTypeChangedEventArgs> ConnectivityTypeChanged;

        public bool IsConnected
        {
            get { return CurrentTypes().Length > 0; }
        }

        public IEnumerable<ConnectionType> ConnectionTypes
        {
            get { return CurrentTypes(); }
        }

        private void CheckForChange()
        {
            ConnectionType[] types = CurrentTypes();
            bool connected = types.Length > 0;
            bool connectedChanged;
            bool typesChanged;

            lock (_lock)
            {
                connectedChanged = connected != _lastConnected;
                typesChanged = !types.SequenceEqual(_lastTypes);
                _lastConnected = connected;
                _lastTypes = types;
            }

            if (connectedChanged)
            {
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = connected });
            }

            if (typesChanged)
            {
                ConnectivityTypeChanged?.Invoke(this, new ConnectivityTypeChangedEventArgs { IsConnected = connected, ConnectionTypes = types });
            }
        }

        // The distinct types of the interfaces that can carry traffic now; empty when none can.
        private static ConnectionType[] CurrentTypes()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up
                    || (n.NetworkInterfaceType == NetworkInterfaceType.Loopback && n.OperationalStatus != OperationalStatus.Down))
                .Select(n => ToConnectionType(n.NetworkInterfaceType))
                .Distinct()
                .OrderBy(t => t)
                .ToArray();
        }

        private static ConnectionType ToConnectionType(NetworkInterfaceType type)
        {
            switch (type)
            {
                case NetworkInterfaceType.Wireless80211:
                    return ConnectionType.WiFi;
                case NetworkInterfaceType.Wwanpp:
                case NetworkInterfaceType.Wwanpp2:
                    return ConnectionType.Cellular;
                case NetworkInterfaceType.Ethernet:
                case NetworkInterfaceType.Ethernet3Megabit:
                case NetworkInterfaceType.FastEthernetFx:
                case NetworkInterfaceType.FastEthernetT:
                case NetworkInterfaceType.GigabitEthernet:
                    return ConnectionType.Desktop;
                default:
                    return ConnectionType.Other;
            }
        }
    }
}
