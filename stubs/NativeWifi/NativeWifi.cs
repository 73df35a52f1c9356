// Stand-in for the NativeWifi wrapper of the Windows WLAN API (WlanClient, its interfaces and the
// Wlan structures). On Linux the wireless interfaces are those under /sys/class/net that have a
// "wireless" folder, and an interface's available network is the one it is associated with, as
// `iwgetid -r` tells; a machine without WiFi has no interfaces.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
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

        public struct Dot11Ssid
        {
            public uint SSIDLength;
            public byte[] SSID;
        }

        public struct WlanAvailableNetwork
        {
            public string profileName;
            public Dot11Ssid dot11Ssid;
            public bool networkConnectable;
            public uint wlanSignalQuality;
            public bool securityEnabled;
            public WlanAvailableNetworkFlags flags;
        }
    }

    public class WlanClient
    {
        private const string NetFolder = "/sys/class/net";
        private static readonly WlanClient instance = new WlanClient();

        public static WlanClient Instance { get { return instance; } }

        public WlanInterface[] Interfaces
        {
            get
            {
                List<WlanInterface> list = new List<WlanInterface>();
                if (Directory.Exists(NetFolder))
                {
                    foreach (string dir in Directory.GetDirectories(NetFolder))
                    {
                        if (Directory.Exists(Path.Combine(dir, "wireless")))
                        {
                            list.Add(new WlanInterface(Path.GetFileName(dir)));
                        }
                    }
                }
                return list.ToArray();
            }
        }

        public class WlanInterface
        {
            public WlanInterface(string name)
            {
                InterfaceName = name;
            }

            public string InterfaceName { get; private set; }

            /// <summary>The network the interface is associated with, if any.</summary>
            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags flags)
            {
                string ssid = ConnectedSsid();
                if (string.IsNullOrEmpty(ssid)) return new Wlan.WlanAvailableNetwork[0];
                byte[] bytes = Encoding.ASCII.GetBytes(ssid);
                Wlan.WlanAvailableNetwork network = new Wlan.WlanAvailableNetwork
                {
                    profileName = ssid,
                    dot11Ssid = new Wlan.Dot11Ssid { SSID = bytes, SSIDLength = (uint)bytes.Length },
                    networkConnectable = true,
                    wlanSignalQuality = 100,
                    flags = Wlan.WlanAvailableNetworkFlags.Connected | Wlan.WlanAvailableNetworkFlags.HasProfile,
                };
                return new[] { network };
            }

            private string ConnectedSsid()
            {
                try
                {
                    ProcessStartInfo info = new ProcessStartInfo("iwgetid", InterfaceName + " -r")
                    {
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        CreateNoWindow = true,
                    };
                    using (Process p = Process.Start(info))
                    {
                        string output = p.StandardOutput.ReadToEnd();
                        p.WaitForExit();
                        return output.Trim();
                    }
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
    }
}
