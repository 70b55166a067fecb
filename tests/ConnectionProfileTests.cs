/*
 * xUnit tests run the network list, the profiles and the saved-profile managers against the air
 * that Air.Set writes. The managers come from GetInstance, so their state carries over from test
 * to test. Each test therefore begins with Air.Set, which disconnects the interface and deletes
 * every saved profile. The assembly-wide CollectionBehavior in EnvelopeTests turns off parallel
 * runs, which these tests need because they share one air file and these singletons.
 */
using System.Linq;
using ConnectionProfile;
using ConnectionSetupBL;
using Xunit;

public class ConnectionProfileTests
{
    /// <summary>
    /// Marks exactly the entry whose SSID matches as selected and clears all others, then returns
    /// whatever the manager reports as selected, so each test goes through the manager's own
    /// lookup.
    /// </summary>
    static NetworkProfile Select(string ssid)
    {
        var list = AvailableNetworkListManager.GetInstance().NetworkList;
        foreach (var p in list)
            p.IsSelected = p.SSID.ToString() == ssid;
        return AvailableNetworkListManager.GetInstance().GetSelectedProfile();
    }

    [Fact]
    public void NetworkListIsSortedLeavesOutProfiledNetworksAndFindsTheConnectedOne()
    {
        Air.Set(Air.Standard);
        var manager = AvailableNetworkListManager.GetInstance();
        // The expected order follows the signal field of each ap line in Air.Standard (Home 90,
        // Office 70, Cafe 50, Plain 30), highest first.
        Assert.Equal(new[] { "Home", "Office", "Cafe", "Plain" }, manager.NetworkList.Select(p => p.SSID.ToString()));
        Assert.Null(manager.GetSelectedProfile());
        Assert.Equal("Office", Select("Office").SSID.ToString());
        Assert.Null(manager.GetConnectedProfile());
        Assert.Null(manager.GetAPConnectedProfile());

        Assert.True(Select("Cafe").Connect(NetworkProfile.ConnectingMethod.DoNothing));
        Assert.Equal("Cafe", manager.GetConnectedProfile().SSID.ToString());
        Assert.Equal("Cafe", manager.GetSsidNetworkConnected());
        Assert.Equal("Cafe", manager.WifiNetworkConnected().SSID.ToString());
        Assert.Equal("Home", manager.GetAPConnectedProfile().SSID.ToString());
        Assert.False(manager.bSameProfileExist());

        // Once Windows has saved a profile for Home and joined it, Home leaves the list, so no
        // list entry counts as connected even though the SSID lookup still reports Home.
        Air.WindowsConnects("Home", "WPA2PSK", "AES", "homekey123");
        Assert.DoesNotContain("Home", manager.NetworkList.Select(p => p.SSID.ToString()));
        Assert.Null(manager.GetConnectedProfile());
        Assert.Equal("Home", manager.GetSsidNetworkConnected());
    }

    [Fact]
    public void OpenNetworkConnectsWithoutSavingAndDisconnects()
    {
        Air.Set(Air.Standard);
        var cafe = Select("Cafe");
        Assert.False(cafe.IsSecurityEnabled);
        Assert.True(cafe.Connect(NetworkProfile.ConnectingMethod.DoNothing));
        // Joining an open network leaves no saved profile behind.
        Assert.False(WifiProfileManager.GetInstance().isAnyProfileExist());
        cafe.Disconnect();
        Assert.Null(AvailableNetworkListManager.GetInstance().GetSsidNetworkConnected());
    }

    [Fact]
    public void WrongKeyFailsWithoutAProfileThenTheRightKeyConnectsAndSaves()
    {
        Air.Set(Air.Standard);
        var plain = Select("Plain");
        Assert.True(plain.IsSecurityEnabled);
        Assert.False(plain.IsWpsSupported);
        plain.SecurityKey = "wrong";
        // The failed attempt must leave no profile, so the profile found after the right key can
        // only come from the successful connect.
        Assert.False(plain.Connect(NetworkProfile.ConnectingMethod.BySecurityKey));
        Assert.False(WifiProfileManager.GetInstance().isAnyProfileExist());
        plain.SecurityKey = "plainkey1";
        Assert.True(plain.Connect(NetworkProfile.ConnectingMethod.BySecurityKey));
        Assert.True(WifiProfileManager.GetInstance().DoesProfileExist(plain));
        Assert.False(WifiProfileManager.GetInstance().isAnyUnsecureProfileExist());
    }

    [Fact]
    public void WpsPushButtonConnectsWhereTheAccessPointOffersIt()
    {
        Air.Set(Air.Standard);
        var home = Select("Home");
        Assert.True(home.IsWpsSupported);
        // Home's WPS field is 0x0080 in Air.Standard and Office's is 0x0100 (checked at 671 as
        // keypad).
        Assert.Equal((uint)WPS_CONFIG_MTHODS.eWPS_CONFIG_PUSHBUTTON, home.WpsConfigMethods);
        // With the same method, Office (keypad only) fails and Home (push button) connects, so
        // success depends on the access point offering push button.
        Assert.False(Select("Office").Connect(NetworkProfile.ConnectingMethod.PinByUser));
        Assert.True(Select("Home").Connect(NetworkProfile.ConnectingMethod.PinByUser));
        Assert.Equal("Home", AvailableNetworkListManager.GetInstance().GetSsidNetworkConnected());
    }

    [Fact]
    public void WpsPinFailsWhenWrongAndConnectsWhenRight()
    {
        Air.Set(Air.Standard);
        var office = Select("Office");
        Assert.Equal((uint)WPS_CONFIG_MTHODS.eWPS_CONFIG_KEYPAD, office.WpsConfigMethods);
        // Office's air line carries the PIN 12345670 as its last field, so any other PIN, such as
        // eight zeros, must fail.
        office.SecurityKey = "00000000";
        Assert.False(office.Connect(NetworkProfile.ConnectingMethod.ByUserEnteredPin));
        office.SecurityKey = "12345670";
        Assert.True(office.Connect(NetworkProfile.ConnectingMethod.ByUserEnteredPin));
        Assert.True(WifiProfileManager.GetInstance().DoesProfileExist(office));
    }

    [Fact]
    public void AutoConnectJoinsASavedNetworkInRangeOrAttemptsNothing()
    {
        Air.Set(Air.Standard);
        var manager = WifiProfileManager.GetInstance();
        // No profile is saved yet, so AutoConnect has nothing to try.
        Assert.Equal(AutoConnectRetCode.e_NO_CONNECTION_ATTEMPTED, manager.AutoConnect());
        var office = Select("Office");
        // This saves a profile for Office, and the disconnect then leaves that profile behind for
        // AutoConnect to find.
        Air.WindowsConnects("Office", "WPA2PSK", "AES", "officekey1");
        office.Disconnect();
        Assert.Equal(AutoConnectRetCode.e_CONNECTED, manager.AutoConnect());
        Assert.Equal("Office", AvailableNetworkListManager.GetInstance().GetSsidNetworkConnected());

        // Air.Set also deletes the Office profile, and Office is gone from the air. The only saved
        // profile is now Home's, whose key does not match its air line, so the attempt is made and
        // fails.
        Air.Set(Air.Standard.Where(l => !l.Contains("Office")).ToArray());
        Air.WindowsConnects("Home", "WPA2PSK", "AES", "stale-key");
        Assert.Equal(AutoConnectRetCode.e_CONNECTION_FAILED, manager.AutoConnect());
    }

    [Fact]
    public void UnsecuredNetworkIsSavedAndFoundAgain()
    {
        Air.Set(Air.Standard);
        var manager = WifiProfileManager.GetInstance();
        var cafe = Select("Cafe");
        Assert.False(manager.bUnsecureProfileExist(cafe));
        // The unsecured network is saved through its own manager, not as a wireless profile;
        // WifiProfileManager still sees it, and AutoConnect uses it.
        Assert.True(SavedUnsecureProfileManager.GetInstance().SaveProfile("Cafe", "Cafe"));
        Assert.True(manager.isAnyUnsecureProfileExist());
        Assert.True(manager.bUnsecureProfileExist(cafe));
        Assert.Null(SavedUnsecureProfileManager.GetInstance().GetSelectedProfile());
        Assert.Equal(AutoConnectRetCode.e_CONNECTED, manager.AutoConnect());
    }

    [Fact]
    public void SelectedNetworkThatLeftTheAirDoesNotConnect()
    {
        Air.Set(Air.Standard);
        var cafe = Select("Cafe");
        // The air is replaced while the earlier Cafe entry stays selected, so connecting to it
        // must fail.
        Air.Set("switch on", "ap Home WPA2PSK AES homekey123 90 0x0080 -");
        Assert.False(cafe.Connect(NetworkProfile.ConnectingMethod.DoNothing));
    }
}
