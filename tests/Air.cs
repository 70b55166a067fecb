using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Test helper: gives the wireless stand-in an air file of the test's own, and connects the
/// interface the way Windows would by itself (a profile, then a connection), so tests start from a
/// known state: no connection and no saved profile.
/// </summary>
static class Air
{
    static readonly string File_ = Path.Combine(Path.GetTempPath(), "air-tests-" + Environment.UserName + ".txt");

    static string[] current;

    /// <summary>
    /// An open network, one with WPS push button, one with a WPS PIN and one with a key only.
    /// </summary>
    public static readonly string[] Standard =
    {
        "switch on",
        "ap Cafe open none - 50 0 -",
        "ap Home WPA2PSK AES homekey123 90 0x0080 -",
        "ap Office WPA2PSK AES officekey1 70 0x0100 12345670",
        "ap Plain WPA2PSK AES plainkey1 30 0 -",
    };

    public static void Set(params string[] lines)
    {
        current = lines;
        File.WriteAllLines(File_, lines);
        Environment.SetEnvironmentVariable("WLAN_AIR_FILE", File_);
        IntPtr handle;
        uint version;
        WlanOpenHandle(2, IntPtr.Zero, out version, out handle);
        Guid guid = Guid.Empty;
        ManagedNativeWiFi.WiFiUtils.GetInstance().GetInterfaceGuid(ref guid);
        WlanDisconnect(handle, ref guid, IntPtr.Zero);
        var adapter = new WiFiManLib.WiFiClass();
        while (adapter.EnumerateProfiles(0) > 0)
            adapter.DeleteProfile(0, 0);
    }

    /// <summary>
    /// The hardware switch comes on; the rest stays as it is.
    /// </summary>
    public static void SwitchOn()
    {
        File.WriteAllLines(File_, Array.ConvertAll(current, l => l == "switch off" ? "switch on" : l));
    }

    /// <summary>
    /// Saves a profile for ssid and connects with it, as Windows' auto-connection would.
    /// </summary>
    public static void WindowsConnects(string ssid, string auth, string cipher, string key)
    {
        IntPtr handle;
        uint version, reason;
        WlanOpenHandle(2, IntPtr.Zero, out version, out handle);
        Guid guid = Guid.Empty;
        ManagedNativeWiFi.WiFiUtils.GetInstance().GetInterfaceGuid(ref guid);
        string xml = "<WLANProfile><name>" + ssid + "</name><SSIDConfig><SSID><name>" + ssid + "</name></SSID></SSIDConfig>"
            + "<authentication>" + auth + "</authentication><encryption>" + cipher + "</encryption><keyMaterial>" + key + "</keyMaterial></WLANProfile>";
        WlanSetProfile(handle, ref guid, 0, xml, null, true, IntPtr.Zero, out reason);
        var parameters = new WLAN_CONNECTION_PARAMETERS { strProfile = ssid, dot11BssType = 1 };
        WlanConnect(handle, ref guid, ref parameters, IntPtr.Zero);
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    struct WLAN_CONNECTION_PARAMETERS
    {
        public int wlanConnectionMode;
        public string strProfile;
        public IntPtr pDot11Ssid, pDesiredBssidList;
        public int dot11BssType, dwFlags;
    }

    [DllImport("wlanapi.dll")]
    static extern uint WlanOpenHandle(uint version, IntPtr reserved, out uint negotiated, out IntPtr handle);
    [DllImport("wlanapi.dll")]
    static extern uint WlanDisconnect(IntPtr handle, ref Guid guid, IntPtr reserved);
    [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
    static extern uint WlanSetProfile(IntPtr handle, ref Guid guid, uint flags, string xml, string security, bool overwrite, IntPtr reserved, out uint reason);
    [DllImport("wlanapi.dll")]
    static extern uint WlanConnect(IntPtr handle, ref Guid guid, ref WLAN_CONNECTION_PARAMETERS parameters, IntPtr reserved);
}
