/*
 * Checks WiFiUtils and BravafenMiscUtils against the radio state given to Air.Set: the scan of
 * networks in range, the connected network's name and security, the hardware switch state, ping
 * through the PingHost setting, and the Ethernet adapter lookup. Each case sets the whole radio
 * state first, so no network or connection carries over from another case. Scan also checks that
 * the list's item count matches the networks it holds.
 */
using System.Linq;
using Jalvonex.Utilities;
using ManagedNativeWiFi;
using Microsoft.Win32;
using Xunit;

public class WirelessTests
{
    static WlanAvailableNetwork[] Scan()
    {
        var list = (WlanAvailableNetworkList)WiFiUtils.GetInstance().GetAvailableNetworks();
        var networks = list.networks.Cast<WlanAvailableNetwork>().ToArray();
        // dwNumberOfItems must equal the number of entries actually returned, so the count field
        // and the array agree.
        Assert.Equal((uint)networks.Length, list.dwNumberOfItems);
        return networks;
    }

    [Fact]
    public void ScanListsTheNetworksInRangeWithSignalAndSecurity()
    {
        Air.Set("switch on", "ap ScanOpen open none - 40 0 -", "ap ScanSecure WPA2PSK AES scankey 85 0x0080 -");
        var networks = Scan();
        // Networks come back in the order they were given to Air.Set.
        Assert.Equal(new[] { "ScanOpen", "ScanSecure" }, networks.Select(n => n.dot11Ssid));
        Assert.Equal(40u, networks[0].wlanSignalQuality);
        Assert.False(networks[0].bSecurityEnabled);
        // An open network reports the 802.11 open algorithm, and a WPA2PSK/AES one reports
        // RSNA_PSK with CCMP.
        Assert.Equal(_DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_80211_OPEN, networks[0].dot11DefaultAuthAlgorithm);
        Assert.True(networks[1].bSecurityEnabled);
        Assert.Equal(_DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_RSNA_PSK, networks[1].dot11DefaultAuthAlgorithm);
        Assert.Equal(_DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_CCMP, networks[1].dot11DefaultCipherAlgorithm);
        // With no connection and no saved profile, no entry is marked as connected or saved.
        Assert.All(networks, n => Assert.False(n.IsConnected || n.IsSaved));
    }

    [Fact]
    public void ConnectedNetworkGivesItsNameStateAndSecurity()
    {
        Air.Set("switch on", "ap StateOpen open none - 40 0 -", "ap StateSecure WPA2PSK AES statekey 85 0 -");
        Air.WindowsConnects("StateSecure", "WPA2PSK", "AES", "statekey");
        Assert.Equal("StateSecure", WiFiUtils.GetInstance().GetNetworkName());
        Assert.True(BravafenMiscUtils.IsAPConnected());
        Assert.True(BravafenMiscUtils.Connection());
        Assert.True(BravafenMiscUtils.IsCurrentSecuredNetwork());
        var secure = Scan().Single(n => n.dot11Ssid == "StateSecure");
        // After Air.WindowsConnects, the network's entry is both connected and saved, and its
        // profile is named after the SSID.
        Assert.True(secure.IsConnected && secure.IsSaved);
        Assert.Equal("StateSecure", secure.strProfileName);

        Air.WindowsConnects("StateOpen", "open", "none", "");
        // Switching the connection to the open network makes IsCurrentSecuredNetwork false.
        Assert.False(BravafenMiscUtils.IsCurrentSecuredNetwork());
    }

    [Fact]
    public void NoConnectionGivesNoNameAndNotConnected()
    {
        Air.Set("switch on", "ap Lonely open none - 40 0 -");
        Assert.Equal("", WiFiUtils.GetInstance().GetNetworkName());
        Assert.False(BravafenMiscUtils.IsAPConnected());
        Assert.False(BravafenMiscUtils.IsCurrentSecuredNetwork());
    }

    [Fact]
    public void EmptyAirOrSwitchOffListsNothing()
    {
        Air.Set("switch on");
        Assert.Empty(Scan());
        // With the switch off, a network in range is not listed.
        Air.Set("switch off", "ap Hidden open none - 40 0 -");
        Assert.Empty(Scan());
        // The value starts as true, so the false after the call can only come from GetHWState
        // writing through the ref parameter.
        bool on = true;
        BravafenMiscUtils.GetHWState(ref on);
        Assert.False(on);
        Air.Set("switch on", "ap Hidden open none - 40 0 -");
        BravafenMiscUtils.GetHWState(ref on);
        Assert.True(on);
    }

    [Fact]
    public void PingSucceedsOnLoopbackAndFailsForAnUnknownName()
    {
        using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Sony Corporation\VWLASU"))
        {
            key.SetValue("PingHost", "127.0.0.1");
            Assert.True(BravafenMiscUtils.IsPingOk());
            // Names under .invalid are a reserved top-level domain and never resolve, so this ping
            // fails.
            key.SetValue("PingHost", "no-such-host.invalid");
            Assert.False(BravafenMiscUtils.IsPingOk());
        }
    }

    [Fact]
    public void EthernetCheckFollowsTheAdaptersUp()
    {
        string[] gateways, addresses;
        BravafenMiscUtils.GetEthernetDeviceInfo(out gateways, out addresses);
        string index = BravafenMiscUtils.GetInterfaceIndexForEthernetAdapter();
        bool up = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Any(a =>
            a.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up
            && a.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet);
        // The adapter index is "" exactly when no Ethernet adapter is up, as reported by
        // NetworkInterface.
        Assert.Equal(up, index != "");
        // gateways may come back null. When it does not, the gateway and address arrays are
        // parallel and of equal length.
        if (gateways != null)
            Assert.Equal(gateways.Length, addresses.Length);
    }
}
