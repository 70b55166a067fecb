/*
 * Builds Windows wireless profile XML and passes it, or a profile name, to the Native Wi-Fi API to
 * save, delete, list, read and connect. Every public call goes through OnInterface, which opens a
 * client handle, runs one API call and closes the handle, so no handle outlives a call. Results
 * come back as a bool, or for the list and read calls as data the lambda captures. A failed call
 * therefore looks the same as having no profiles or an unreadable one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using ConnectionSetupBL;
using ManagedNativeWiFi;

namespace ConnectionProfile
{
    /// <summary>
    /// The Native Wi-Fi profile and connection calls on the first wireless interface, and the
    /// Windows wireless profile XML they take.
    /// </summary>
    internal static class WlanProfiles
    {
        /// <summary>
        /// Values of the API's WLAN_CONNECTION_MODE: 0 means strProfile names a saved profile, 1
        /// means it holds the profile XML itself.
        /// </summary>
        private const int wlan_connection_mode_profile = 0;
        private const int wlan_connection_mode_temporary_profile = 1;

        /// <summary>
        /// Mirrors the native struct field for field, so the order must stay; Unicode makes
        /// strProfile marshal as a wide string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WLAN_CONNECTION_PARAMETERS
        {
            public int wlanConnectionMode;
            public string strProfile;
            public IntPtr pDot11Ssid;
            public IntPtr pDesiredBssidList;
            public _DOT11_BSS_TYPE dot11BssType;
            public uint dwFlags;
        }

        /// <summary>
        /// Each wlanapi import returns a Win32 error code, 0 on success.
        /// </summary>
        [DllImport("wlanapi.dll")]
        private static extern uint WlanConnect(IntPtr hClientHandle, ref Guid pInterfaceGuid, ref WLAN_CONNECTION_PARAMETERS pConnectionParameters, IntPtr pReserved);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanDisconnect(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pReserved);

        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        private static extern uint WlanSetProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, uint dwFlags, string strProfileXml,
            string strAllUserProfileSecurity, bool bOverwrite, IntPtr pReserved, out uint pdwReasonCode);

        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        private static extern uint WlanGetProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, string strProfileName, IntPtr pReserved,
            out IntPtr pstrProfileXml, IntPtr pdwFlags, IntPtr pdwGrantedAccess);

        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        private static extern uint WlanDeleteProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, string strProfileName, IntPtr pReserved);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanGetProfileList(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pReserved, out IntPtr ppProfileList);

        /// <summary>
        /// Runs call with a client handle and the first wireless interface; false when there is none.
        /// </summary>
        private static bool OnInterface(Func<IntPtr, Guid, uint> call)
        {
            IntPtr handle = IntPtr.Zero;
            uint version;
            var info = new ConnectionSetup.WLAN_INTERFACE_INFO();
            // Returns before the try when there is no interface or no handle, so WlanCloseHandle
            // runs only for a handle that opened.
            if (!ConnectionSetup.GetInterface(ref info)
                || ConnectionSetup.WlanOpenHandle(ConnectionSetup.WLAN_API_VERSION_2_0, IntPtr.Zero, out version, ref handle) != ConnectionSetup.ERROR_SUCCESS)
                return false;
            try
            {
                // Only ERROR_SUCCESS counts; the API's error code is dropped.
                return call(handle, info.InterfaceGuid) == ConnectionSetup.ERROR_SUCCESS;
            }
            finally
            {
                // Runs even when call throws.
                ConnectionSetup.WlanCloseHandle(handle, IntPtr.Zero);
            }
        }

        private static string AuthenticationName(_DOT11_AUTH_ALGORITHM auth)
        {
            switch (auth)
            {
                case _DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_80211_SHARED_KEY: return "shared";
                case _DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_WPA: return "WPA";
                case _DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_WPA_PSK: return "WPAPSK";
                case _DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_RSNA: return "WPA2";
                case _DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_RSNA_PSK: return "WPA2PSK";
                // Any algorithm not listed, open authentication included, is written as open.
                default: return "open";
            }
        }

        private static string EncryptionName(_DOT11_CIPHER_ALGORITHM cipher)
        {
            switch (cipher)
            {
                case _DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_NONE: return "none";
                case _DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_TKIP: return "TKIP";
                // The profile schema names CCMP AES; any cipher not listed, the WEP ones among
                // them, is written as WEP.
                case _DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_CCMP: return "AES";
                default: return "WEP";
            }
        }

        /// <summary>
        /// A Windows wireless profile for the network ssid; an empty key gives an open network.
        /// </summary>
        public static string ProfileXml(string profileName, string ssid, _DOT11_AUTH_ALGORITHM auth, _DOT11_CIPHER_ALGORITHM cipher, string key)
        {
            string encryption = EncryptionName(cipher);
            // A null or empty key leaves out sharedKey entirely. Otherwise WEP takes a networkKey
            // and the rest a passPhrase, stored unprotected as plain text in the XML.
            string sharedKey = string.IsNullOrEmpty(key) ? "" :
                "<sharedKey><keyType>" + (encryption == "WEP" ? "networkKey" : "passPhrase") + "</keyType><protected>false</protected>"
                + "<keyMaterial>" + SecurityElement.Escape(key) + "</keyMaterial></sharedKey>";
            // Escape keeps user text from breaking the XML, so an SSID A&B is written A&amp;B;
            // connectionMode auto lets Windows connect to the network on its own.
            return "<?xml version=\"1.0\"?><WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\">"
                + "<name>" + SecurityElement.Escape(profileName) + "</name><SSIDConfig><SSID><name>" + SecurityElement.Escape(ssid) + "</name></SSID></SSIDConfig>"
                + "<connectionType>ESS</connectionType><connectionMode>auto</connectionMode><MSM><security><authEncryption>"
                + "<authentication>" + AuthenticationName(auth) + "</authentication><encryption>" + encryption + "</encryption>"
                + "<useOneX>false</useOneX></authEncryption>" + sharedKey + "</security></MSM></WLANProfile>";
        }

        public static bool SaveProfile(string profileXml)
        {
            uint reason;
            // Overwrite is true, so a profile with the same name is replaced; flags 0 and null
            // all-user security take the API defaults.
            return OnInterface((handle, guid) => WlanSetProfile(handle, ref guid, 0, profileXml, null, true, IntPtr.Zero, out reason));
        }

        public static bool DeleteProfile(string profileName)
        {
            // Deletes by profile name; a name that has no profile reports false.
            return OnInterface((handle, guid) => WlanDeleteProfile(handle, ref guid, profileName, IntPtr.Zero));
        }

        /// <summary>
        /// Connects with the saved profile of that name, or with profileXml as a temporary profile
        /// that is not saved.
        /// </summary>
        public static bool Connect(string profileNameOrXml, bool temporary)
        {
            // The SSID and BSSID pointers stay zero, so the network comes from the profile.
            var parameters = new WLAN_CONNECTION_PARAMETERS
            {
                wlanConnectionMode = temporary ? wlan_connection_mode_temporary_profile : wlan_connection_mode_profile,
                strProfile = profileNameOrXml,
                dot11BssType = _DOT11_BSS_TYPE.dot11_BSS_type_infrastructure
            };
            return OnInterface((handle, guid) => WlanConnect(handle, ref guid, ref parameters, IntPtr.Zero));
        }

        public static bool Disconnect()
        {
            return OnInterface((handle, guid) => WlanDisconnect(handle, ref guid, IntPtr.Zero));
        }

        public static List<string> GetProfileNames()
        {
            var names = new List<string>();
            // OnInterface's bool is ignored here; the names list alone carries the result.
            OnInterface((handle, guid) =>
            {
                IntPtr list;
                uint result = WlanGetProfileList(handle, ref guid, IntPtr.Zero, out list);
                if (result == ConnectionSetup.ERROR_SUCCESS)
                {
                    // WLAN_PROFILE_INFO_LIST: two DWORD counts, then 256-character names each
                    // followed by a DWORD of flags.
                    int count = Marshal.ReadInt32(list, 0);
                    for (int i = 0; i < count; i++)
                        names.Add(Marshal.PtrToStringUni(new IntPtr(list.ToInt64() + 8 + i * 516)));
                    // Freed only after every name has been copied into managed strings.
                    ConnectionSetup.WlanFreeMemory(list);
                }
                return result;
            });
            // On any failure the list is empty, the same as having no profiles.
            return names;
        }

        /// <summary>
        /// A saved profile is unsecured when it authenticates openly without encryption.
        /// </summary>
        public static bool IsUnsecure(string profileName)
        {
            string xml = null;
            OnInterface((handle, guid) =>
            {
                IntPtr text;
                uint result = WlanGetProfile(handle, ref guid, profileName, IntPtr.Zero, out text, IntPtr.Zero, IntPtr.Zero);
                if (result == ConnectionSetup.ERROR_SUCCESS)
                {
                    xml = Marshal.PtrToStringUni(text);
                    ConnectionSetup.WlanFreeMemory(text);
                }
                return result;
            });
            // A plain text match: both tags must appear with exactly this spacing, and a profile
            // that can't be read gives false.
            return xml != null && xml.Contains("<authentication>open</authentication>") && xml.Contains("<encryption>none</encryption>");
        }
    }
}
