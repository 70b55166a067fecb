/*
 * Keeps one shared instance that scans for Wi-Fi networks through WiFiUtils and turns the results
 * into sorted lists of NetworkProfile objects. RefreshList rebuilds the list of visible networks
 * that have no profile name, and the NetworkList getter and most lookups call it first, so each
 * call rescans and replaces the earlier collection. SearchSsidList builds a separate list of only
 * the connected networks for the two connected-network lookups. GetSelectedProfile reads the last
 * built list without rescanning.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ManagedNativeWiFi;
using ConnectionProfile;
namespace ConnectionSetupBL
{
    public class AvailableNetworkListManager
    {
        /// <summary>
        /// Replaced by every RefreshList call and null only until the first one runs.
        /// </summary>
        ObservableCollection<NetworkProfile> _profileList = null;
        ObservableCollection<NetworkProfile> _connectedProfileList = null;
        public NetworkProfile[] PublicWiFiList;
        public NetworkProfile[] PublicWiFiWithNoPasswordList;
        public NetworkProfile[] PublicWiFiWithPasswordList;
        public KnownPublicWiFiManager m_KnownPublicWiFiManager;
        public NetworkProfile m_Profile;
        static AvailableNetworkListManager _instance = null;

        /// <summary>
        /// Lazily creates the single instance under singletonLock, so concurrent first calls still
        /// produce one object.
        /// </summary>
        public static AvailableNetworkListManager GetInstance()
        {
            lock (singletonLock)
            {
                if (_instance == null)
                {
                    _instance = new AvailableNetworkListManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Each read rescans and returns a new collection, so a collection obtained earlier does
        /// not change and holders must read the property again to see updates.
        /// </summary>
        public ObservableCollection<NetworkProfile> NetworkList
        {
            get
            {
                RefreshList();
                return _profileList;
            }
        }

        private AvailableNetworkListManager()
        {
        }

        private  void RefreshList()
        {           
            List<NetworkProfile> networkArray = new List<NetworkProfile>();
            WiFiUtils m_WiFiObject = WiFiUtils.GetInstance();
            WlanAvailableNetworkList wlanNetworks = (WlanAvailableNetworkList)m_WiFiObject.GetAvailableNetworks();
            foreach(WlanAvailableNetwork item in wlanNetworks.networks)
            {
                // Keeps a network only if its SSID is non-empty, holds no embedded null character,
                // and has no profile name, so networks that already have a saved profile are left
                // out.
                if ( item.dot11Ssid.Length > 0 && !item.dot11Ssid.Contains("\0") && item.strProfileName.Length == 0)
                {
                    NetworkProfile networkProfile = new NetworkProfile(item);
                    networkArray.Add(networkProfile);
                }
            }
            networkArray.Sort();
            _profileList = new ObservableCollection<NetworkProfile>(networkArray);                                           
        }

        private void SearchSsidList() 
        {

            List<NetworkProfile> networkArray = new List<NetworkProfile>();

            WiFiUtils m_WiFiObject = WiFiUtils.GetInstance();

            WlanAvailableNetworkList wlanNetworks = (WlanAvailableNetworkList)m_WiFiObject.GetAvailableNetworks();
            foreach (WlanAvailableNetwork item in wlanNetworks.networks)
            {
                // Unlike RefreshList, no SSID or profile-name filter applies here, so connected
                // networks that have saved profiles are included.
                if (item.IsConnected)
                {
                    NetworkProfile networkProfile = new NetworkProfile(item);
                    networkArray.Add(networkProfile);
                }
            }
            networkArray.Sort();
            _connectedProfileList = new ObservableCollection<NetworkProfile>(networkArray);
        }               
        


        ~AvailableNetworkListManager()
        {
        }

        

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Does not rescan: it searches the list from the last refresh, so any later refreshing
        /// call discards the objects whose IsSelected was set.
        /// </summary>
        public NetworkProfile GetSelectedProfile()
        {
            if (_profileList == null)
            {
                return null;
            }
            foreach (NetworkProfile profile in _profileList)
            {
                if (profile.IsSelected)
                {
                    return profile;
                }
            }
            return null;
        }

        public string GetSsidNetworkConnected()
        {
            SearchSsidList();
            if (_connectedProfileList == null)
            {
                return null;
            }
            foreach (NetworkProfile profile in _connectedProfileList)
            {
                if (profile.IsConnected)
                {
                    // Returns the SSID text of the first connected entry in sorted order, or null
                    // when none is connected.
                    return profile.SSID.ToString();
                }
            }
            return null;
        }
        public NetworkProfile WifiNetworkConnected()
        {
            SearchSsidList();
            if (_connectedProfileList == null)
            {
                return null;
            }
            foreach (NetworkProfile profile in _connectedProfileList)
            {
                if (profile.IsConnected)
                {
                    return profile;
                }
            }
            return null;
        }



        /// <summary>
        /// Searches the filtered list from RefreshList, which omits networks with a profile name,
        /// whereas WifiNetworkConnected searches all connected entries.
        /// </summary>
        public NetworkProfile GetConnectedProfile()
        {
            RefreshList();
            if (_profileList == null)
            {
                return null;
            }
            foreach (NetworkProfile profile in _profileList)
            {
                if (profile.IsConnected)
                {
                    return profile;
                }
            }
            return null;
        }

        public NetworkProfile GetAPConnectedProfile()
        {
            RefreshList();
            if (_profileList == null)
            {
                return null;
            }
            foreach (NetworkProfile profile in _profileList)
            {
                // The condition does not look at the profile: the first profile for which the call
                // returns true is returned, and an empty list gives null without the call being
                // made.
                if (Jalvonex.Utilities.BravafenMiscUtils.Connection())
                {
                    return profile;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true as soon as WifiProfileManager reports an unsecure profile for any listed
        /// network, and false for an empty list.
        /// </summary>
        public bool bSameProfileExist()
        {
            RefreshList();
            WifiProfileManager profileManager = WifiProfileManager.GetInstance();
            if (_profileList == null)
            {
                return false;
            }
            foreach (NetworkProfile profile in _profileList)
            {
                if (profileManager.bUnsecureProfileExist(profile))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// As a static readonly field it is initialised before GetInstance first runs and is shared
        /// by all callers.
        /// </summary>
        static readonly object singletonLock = new object();

    }
}
