using System.Collections.Generic;
using ManagedNativeWiFi;

namespace ConnectionProfile
{
    /// <summary>
    /// The unsecured networks the wizard saved profiles for.
    /// </summary>
    public class SavedUnsecureProfileManager
    {
        private static SavedUnsecureProfileManager _instance;
        private static readonly object singletonLock = new object();
        private readonly List<NetworkProfile> _savedProfiles = new List<NetworkProfile>();

        public static SavedUnsecureProfileManager GetInstance()
        {
            lock (singletonLock)
            {
                if (_instance == null)
                    _instance = new SavedUnsecureProfileManager();
                return _instance;
            }
        }

        private SavedUnsecureProfileManager()
        {
        }

        /// <summary>
        /// Saves an open profile named profileName for the network ssid.
        /// </summary>
        public bool SaveProfile(string profileName, string ssid)
        {
            if (!WlanProfiles.SaveProfile(WlanProfiles.ProfileXml(profileName, ssid,
                _DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_80211_OPEN, _DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_NONE, null)))
                return false;
            WlanAvailableNetworkList list = (WlanAvailableNetworkList)WiFiUtils.GetInstance().GetAvailableNetworks();
            foreach (WlanAvailableNetwork network in list.networks)
            {
                if (network.dot11Ssid == ssid && network.strProfileName == profileName)
                    _savedProfiles.Add(new NetworkProfile(network));
            }
            return true;
        }

        /// <summary>
        /// The saved network the user picked, null when none is picked.
        /// </summary>
        public NetworkProfile GetSelectedProfile()
        {
            return _savedProfiles.Find(profile => profile.IsSelected);
        }
    }
}
