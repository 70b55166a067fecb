/*
 * Checks the profiles saved on the first wireless interface and reconnects with them. Profile
 * names come from WlanProfiles, and the networks in range and the current SSID come from
 * WiFiUtils. One shared instance is created on first use under a lock.
 */
using System.Linq;
using ConnectionSetupBL;
using ManagedNativeWiFi;

namespace ConnectionProfile
{
    public enum AutoConnectRetCode
    {
        /// <summary>
        /// No network in range has a saved profile.
        /// </summary>
        e_NO_CONNECTION_ATTEMPTED,
        e_CONNECTED,
        /// <summary>
        /// Every candidate was tried and none left the interface on its SSID.
        /// </summary>
        e_CONNECTION_FAILED
    }

    /// <summary>
    /// The wireless profiles saved on the adapter.
    /// </summary>
    public class WifiProfileManager
    {
        private static WifiProfileManager _instance;
        private static readonly object singletonLock = new object();

        public static WifiProfileManager GetInstance()
        {
            lock (singletonLock)
            {
                if (_instance == null)
                    _instance = new WifiProfileManager();
                return _instance;
            }
        }

        private WifiProfileManager()
        {
        }

        /// <summary>
        /// Connects with the first saved profile whose network is in range, strongest first.
        /// </summary>
        public AutoConnectRetCode AutoConnect()
        {
            WlanAvailableNetworkList list = (WlanAvailableNetworkList)WiFiUtils.GetInstance().GetAvailableNetworks();
            // A network in range has a saved profile when strProfileName is non-empty; networks
            // with equal signal keep their list order.
            var inRange = list.networks.Cast<WlanAvailableNetwork>()
                .Where(n => n.strProfileName.Length > 0)
                .OrderByDescending(n => n.wlanSignalQuality).ToList();
            if (inRange.Count == 0)
                return AutoConnectRetCode.e_NO_CONNECTION_ATTEMPTED;
            foreach (WlanAvailableNetwork network in inRange)
            {
                WlanProfiles.Connect(network.strProfileName, false);
                // Connect's result is ignored: success is judged by the SSID the interface reports
                // right after the request, with no wait in between.
                if (WiFiUtils.GetInstance().GetNetworkName() == network.dot11Ssid)
                    return AutoConnectRetCode.e_CONNECTED;
            }
            return AutoConnectRetCode.e_CONNECTION_FAILED;
        }

        public bool isAnyProfileExist()
        {
            return WlanProfiles.GetProfileNames().Count > 0;
        }

        public bool isAnyUnsecureProfileExist()
        {
            // Any stops at the first unsecured profile, reading one profile XML per name until
            // then.
            return WlanProfiles.GetProfileNames().Any(WlanProfiles.IsUnsecure);
        }

        /// <summary>
        /// An unsecured profile is saved for the network (profiles are named after their SSID).
        /// </summary>
        public bool bUnsecureProfileExist(NetworkProfile profile)
        {
            // IsUnsecure is asked only for a name already in the saved list.
            return DoesProfileExist(profile) && WlanProfiles.IsUnsecure(profile.SSID);
        }

        public bool DoesProfileExist(NetworkProfile profile)
        {
            return WlanProfiles.GetProfileNames().Contains(profile.SSID);
        }
    }
}
