using System;
using ConnectionSetupBL;
using Jalvonex.Utilities;
using ManagedNativeWiFi;

namespace ConnectionProfile
{
    /// <summary>
    /// The WPS specification's Config Methods bits an access point advertises.
    /// </summary>
    public enum WPS_CONFIG_MTHODS : uint
    {
        eWPS_CONFIG_DISPLAY = 0x0008,
        eWPS_CONFIG_PUSHBUTTON = 0x0080,
        eWPS_CONFIG_KEYPAD = 0x0100
    }

    /// <summary>
    /// One network in range, as the wizard shows it; sorted strongest signal first.
    /// </summary>
    public class NetworkProfile : IComparable<NetworkProfile>
    {
        public enum ConnectingMethod
        {
            DoNothing,
            BySecurityKey,
            PinByUser,
            ByUserEnteredPin
        }

        public static bool NoButtonClicked;
        public static bool WpsStartOverClicked;
        public static bool WPSButtonPressed;

        private readonly WlanAvailableNetwork _network;

        public NetworkProfile(WlanAvailableNetwork network)
        {
            _network = network;
            SecurityKey = "";
            // The access point's WPS Config Methods, 0 when it offers no WPS or left the air.
            WpsConfigMethods = (uint)Math.Max(0, Wps("query"));
        }

        public string SSID
        {
            get { return _network.dot11Ssid; }
        }

        /// <summary>
        /// Marks the network the user picked.
        /// </summary>
        public bool IsSelected { get; set; }

        public bool IsConnected
        {
            get { return _network.IsConnected; }
        }

        public bool IsSecurityEnabled
        {
            get { return _network.bSecurityEnabled; }
        }

        public uint WpsConfigMethods { get; private set; }

        public bool IsWpsSupported
        {
            get { return WpsConfigMethods != 0; }
        }

        /// <summary>
        /// What the user typed: the network key, or the WPS PIN.
        /// </summary>
        public string SecurityKey { get; set; }

        /// <summary>
        /// One WPS step through WCNConfigure's Command: "query", "pbc" or "pin" for this SSID.
        /// </summary>
        private int Wps(string step, string pin = null)
        {
            string[] argv = new string[9];
            argv[0] = step;
            argv[1] = SSID;
            argv[2] = pin;
            return ConnectionSetup.Command(pin == null ? 2 : 3, argv);
        }

        /// <summary>
        /// True when the interface ends up connected to this network.
        /// </summary>
        public bool Connect(ConnectingMethod method)
        {
            switch (method)
            {
                case ConnectingMethod.DoNothing:
                    WlanProfiles.Connect(WlanProfiles.ProfileXml(SSID, SSID, _network.dot11DefaultAuthAlgorithm, _network.dot11DefaultCipherAlgorithm, null), true);
                    break;
                case ConnectingMethod.BySecurityKey:
                    WlanProfiles.SaveProfile(WlanProfiles.ProfileXml(SSID, SSID, _network.dot11DefaultAuthAlgorithm, _network.dot11DefaultCipherAlgorithm, SecurityKey));
                    WlanProfiles.Connect(SSID, false);
                    // A wrong key leaves no saved profile behind.
                    if (WiFiUtils.GetInstance().GetNetworkName() != SSID)
                        WlanProfiles.DeleteProfile(SSID);
                    break;
                case ConnectingMethod.PinByUser:
                    Wps("pbc");
                    break;
                case ConnectingMethod.ByUserEnteredPin:
                    Wps("pin", SecurityKey);
                    break;
            }
            return WiFiUtils.GetInstance().GetNetworkName() == SSID;
        }

        public void Disconnect()
        {
            WlanProfiles.Disconnect();
        }

        public int CompareTo(NetworkProfile other)
        {
            return other._network.wlanSignalQuality.CompareTo(_network.wlanSignalQuality);
        }
    }
}
