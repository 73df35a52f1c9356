// Stand-in for the NativeWifi wrapper of the Windows WLAN API (WlanClient, its interfaces and the
// Wlan structures). The computer has one WLAN interface; the networks in its range and the one it
// is connected to are settings of the environment:
//   WLAN_NETWORKS  the networks in range, comma-separated, each "SSID" or "SSID:signal%"
//   WLAN_SSID      the network the interface is connected to (empty or unset: none)
// Connect joins a network in range by making it WLAN_SSID of this process.
using System;
using System.Collections.Generic;
using System.Text;

namespace NativeWifi
{
    public static class Wlan
    {
        [Flags]
        public enum WlanGetAvailableNetworkFlags
        {
            IncludeAllAdhocProfiles = 0x1,
            IncludeAllManualHiddenProfiles = 0x2
        }

        [Flags]
        public enum WlanAvailableNetworkFlags
        {
            Connected = 0x1,
            HasProfile = 0x2
        }

        public enum WlanConnectionMode
        {
            Profile = 0,
            TemporaryProfile,
            DiscoverySecure,
            DiscoveryUnsecure,
            Auto,
            Invalid
        }

        public enum Dot11BssType
        {
            Infrastructure = 1,
            Independent = 2,
            Any = 3
        }

        public struct Dot11Ssid
        {
            public uint SSIDLength;
            public byte[] SSID;
        }

        public struct WlanAvailableNetwork
        {
            public string profileName;
            public Dot11Ssid dot11Ssid;
            public Dot11BssType dot11BssType;
            public bool networkConnectable;
            public uint wlanSignalQuality;
            public bool securityEnabled;
            public WlanAvailableNetworkFlags flags;
        }
    }

    public class WlanClient
    {
        private static readonly WlanClient instance = new WlanClient();
        private readonly WlanInterface[] interfaces = { new WlanInterface("wlan0") };

        public static WlanClient Instance { get { return instance; } }

        public WlanInterface[] Interfaces { get { return interfaces; } }

        public class WlanInterface
        {
            public WlanInterface(string name)
            {
                InterfaceName = name;
            }

            public string InterfaceName { get; private set; }

            /// <summary>The networks in range; the connected one is flagged Connected.</summary>
            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags flags)
            {
                string connected = Environment.GetEnvironmentVariable("WLAN_SSID") ?? "";
                List<Wlan.WlanAvailableNetwork> list = new List<Wlan.WlanAvailableNetwork>();
                bool listed = false;
                foreach (string entry in (Environment.GetEnvironmentVariable("WLAN_NETWORKS") ?? "").Split(','))
                {
                    string[] parts = entry.Split(':');
                    string ssid = parts[0].Trim();
                    if (ssid.Length == 0) continue;
                    uint signal;
                    if (parts.Length < 2 || !uint.TryParse(parts[1].Trim().TrimEnd('%'), out signal)) signal = 100;
                    listed |= ssid == connected;
                    list.Add(Network(ssid, Math.Min(signal, 100), ssid == connected));
                }
                if (!listed && connected.Length > 0)
                {
                    list.Insert(0, Network(connected, 100, true));
                }
                return list.ToArray();
            }

            /// <summary>Joins the network of the profile if it is in range; otherwise nothing changes.</summary>
            public void Connect(Wlan.WlanConnectionMode connectionMode, Wlan.Dot11BssType bssType, string profile)
            {
                foreach (Wlan.WlanAvailableNetwork network in GetAvailableNetworkList(0))
                {
                    if (network.profileName == profile)
                    {
                        Environment.SetEnvironmentVariable("WLAN_SSID", profile);
                    }
                }
            }

            private static Wlan.WlanAvailableNetwork Network(string ssid, uint signal, bool connected)
            {
                byte[] bytes = Encoding.ASCII.GetBytes(ssid);
                return new Wlan.WlanAvailableNetwork
                {
                    profileName = ssid,
                    dot11Ssid = new Wlan.Dot11Ssid { SSID = bytes, SSIDLength = (uint)bytes.Length },
                    dot11BssType = Wlan.Dot11BssType.Infrastructure,
                    networkConnectable = true,
                    wlanSignalQuality = signal,
                    securityEnabled = true,
                    flags = Wlan.WlanAvailableNetworkFlags.HasProfile | (connected ? Wlan.WlanAvailableNetworkFlags.Connected : 0),
                };
            }
        }
    }
}
