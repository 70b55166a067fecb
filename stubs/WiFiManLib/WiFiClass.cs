/*
 * Temporary profiles are kept as option dictionaries under ids counting up from 1. ProfileXml
 * renders them as WLAN profile XML, which is saved to a file or handed to wlanapi. Every native
 * call goes through OnAdapter, which opens a handle, picks the first listed interface and closes
 * the handle again. EnumerateProfiles caches the adapter's profile names, and GetProfileName and
 * DeleteProfile index into that cache, so call EnumerateProfiles first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

namespace WiFiManLib
{
    /// <summary>
    /// Stand-in for the WiFiManLib COM library's WiFiClass (a wireless profile manager): the members
    /// Router calls. It builds temporary profiles from options, writes them as Windows wireless
    /// profile XML, and hands the adapter's profiles on to the Native Wi-Fi API (here the wlanapi
    /// stand-in), so they are the profiles the rest of the wizard sees. Adapter 0 is the first
    /// wireless interface.
    /// </summary>
    public class WiFiClass
    {
        private readonly Dictionary<int, Dictionary<string, string>> _tmpProfiles = new Dictionary<int, Dictionary<string, string>>();
        private int _nextProfile = 1;
        private List<string> _profileNames = new List<string>();
        private string _logFile;

        [DllImport("wlanapi.dll")]
        private static extern uint WlanOpenHandle(uint dwClientVersion, IntPtr pReserved, out uint pdwNegotiatedVersion, out IntPtr phClientHandle);
        [DllImport("wlanapi.dll")]
        private static extern uint WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);
        [DllImport("wlanapi.dll")]
        private static extern uint WlanEnumInterfaces(IntPtr hClientHandle, IntPtr pReserved, out IntPtr ppInterfaceList);
        [DllImport("wlanapi.dll")]
        private static extern void WlanFreeMemory(IntPtr pMemory);
        [DllImport("wlanapi.dll")]
        private static extern uint WlanGetProfileList(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pReserved, out IntPtr ppProfileList);
        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        private static extern uint WlanSetProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, uint dwFlags, string strProfileXml,
            string strAllUserProfileSecurity, bool bOverwrite, IntPtr pReserved, out uint pdwReasonCode);
        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        private static extern uint WlanDeleteProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, string strProfileName, IntPtr pReserved);

        private uint OnAdapter(Func<IntPtr, Guid, uint> call)
        {
            IntPtr handle, list;
            uint version, result = WlanOpenHandle(2, IntPtr.Zero, out version, out handle);
            if (result != 0)
                return result;
            result = WlanEnumInterfaces(handle, IntPtr.Zero, out list);
            if (result == 0)
            {
                bool found = Marshal.ReadInt32(list, 0) > 0;
                Guid guid = found ? (Guid)Marshal.PtrToStructure(new IntPtr(list.ToInt64() + 8), typeof(Guid)) : Guid.Empty;
                WlanFreeMemory(list);
                result = found ? call(handle, guid) : 1168;
            }
            WlanCloseHandle(handle, IntPtr.Zero);
            return result;
        }

        private void Log(string text)
        {
            if (_logFile != null)
                File.AppendAllText(_logFile, DateTime.Now.ToString("s") + " " + text + Environment.NewLine);
        }

        public int EnumerateAdapters()
        {
            return OnAdapter((handle, guid) => 0) == 0 ? 1 : 0;
        }

        /// <summary>
        /// The stand-in's adapter is never busy.
        /// </summary>
        public int CheckAdapterBusyStatus(int adapter, int timeout)
        {
            return 0;
        }

        public void EnableLog(string logFile, int level)
        {
            _logFile = level > 0 ? logFile : null;
        }

        public int CreateTmpProfile(int adapter)
        {
            _tmpProfiles[_nextProfile] = new Dictionary<string, string>();
            return _nextProfile++;
        }

        /// <summary>
        /// Options are named as the profile XML elements they fill, with a leading dot.
        /// </summary>
        public void SetTmpProfileOption(int profile, string option, string value)
        {
            _tmpProfiles[profile][option.TrimStart('.')] = value;
        }

        public void FreeTmpProfile(int profile)
        {
            _tmpProfiles.Remove(profile);
        }

        private string ProfileXml(int profile)
        {
            Dictionary<string, string> o = _tmpProfiles[profile];
            Func<string, string> v = name => SecurityElement.Escape(o.ContainsKey(name) ? o[name] : "");
            string sharedKey = o.ContainsKey("keyMaterial")
                ? "<sharedKey><keyType>" + v("keyType") + "</keyType><protected>" + v("IsKeyProtected") + "</protected><keyMaterial>"
                  + v("keyMaterial") + "</keyMaterial></sharedKey>" + (o.ContainsKey("Keyindex") ? "<keyIndex>" + v("Keyindex") + "</keyIndex>" : "")
                : "";
            return "<?xml version=\"1.0\"?>\r\n<WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\">"
                + "<name>" + v("name") + "</name><SSIDConfig><SSID><name>" + v("SSID") + "</name></SSID></SSIDConfig>"
                + "<connectionType>" + v("ConnectionType") + "</connectionType><connectionMode>" + v("connectionMode") + "</connectionMode>"
                + "<MSM><security><authEncryption><authentication>" + v("authentication") + "</authentication><encryption>"
                + v("encryption") + "</encryption><useOneX>false</useOneX></authEncryption>" + sharedKey + "</security></MSM></WLANProfile>";
        }

        public int SaveTmpProfile(int profile, string file)
        {
            File.WriteAllText(file, ProfileXml(profile));
            Log("saved profile " + file);
            return 0;
        }

        public int SetTmpProfileToAdapter(int profile, int adapter)
        {
            string xml = ProfileXml(profile);
            uint reason;
            uint result = OnAdapter((handle, guid) => WlanSetProfile(handle, ref guid, 0, xml, null, true, IntPtr.Zero, out reason));
            Log("profile to adapter: " + result);
            return (int)result;
        }

        /// <summary>
        /// Reads the adapter's profile names; GetProfileName and DeleteProfile index into them.
        /// </summary>
        public int EnumerateProfiles(int adapter)
        {
            var names = new List<string>();
            OnAdapter((handle, guid) =>
            {
                IntPtr list;
                uint result = WlanGetProfileList(handle, ref guid, IntPtr.Zero, out list);
                if (result == 0)
                {
                    int count = Marshal.ReadInt32(list, 0);
                    for (int i = 0; i < count; i++)
                        names.Add(Marshal.PtrToStringUni(new IntPtr(list.ToInt64() + 8 + i * 516)));
                    WlanFreeMemory(list);
                }
                return result;
            });
            _profileNames = names;
            return names.Count;
        }

        public void GetProfileName(int adapter, int index, ref string name, int size)
        {
            string found = _profileNames[index];
            name = found.Length > size ? found.Substring(0, size) : found;
        }

        public int DeleteProfile(int adapter, int index)
        {
            string name = _profileNames[index];
            return (int)OnAdapter((handle, guid) => WlanDeleteProfile(handle, ref guid, name, IntPtr.Zero));
        }
    }
}
