/*
 * Tests the router set-up path: the maker and model catalogue, the maker found from the gateway's
 * hardware address in an ARP table file, UPnP discovery of a process answering on loopback,
 * running an encrypted router script through the script host, and building encrypted wireless
 * profiles from the settings the script leaves in the registry. RouterFixture's static constructor
 * prepares the working directory, folders, PATH and the SSDPAddress and PingHost settings once,
 * before any case runs. Plug and Unplug bracket each live router inside try/finally.
 * Router.myRouterInfo is static and shared, so each case sets the fields it reads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using AesUtils;
using ConnectionSetupBL;
using ConnectionProfile;
using Jalvonex.Utilities;
using Xunit;

/// <summary>
/// Prepares what the router set-up meets on Windows, in the test's working directory (the
/// program's folder): the ProgramData tree, the wscript stand-in where Mono looks for it, and the
/// settings that point the SSDP search and the ping at this machine.
/// </summary>
public class RouterFixture
{
    public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
    /// <summary>
    /// GetFullPath resolves the four "../" segments, climbing from the build output folder to the
    /// stubs folder beside the tests.
    /// </summary>
    public static readonly string Stubs = Path.GetFullPath(Path.Combine(Folder, "../../../../stubs"));
    /// <summary>
    /// On a file system where "C:/" is not a root, Path.Combine treats it as a relative segment, so
    /// the ProgramData tree is created inside Folder.
    /// </summary>
    public static readonly string ProgramData = Path.Combine(Folder, "C:/ProgramData/Sony Corporation/PELVOVAN Easy Connect");
    public static readonly RegistryUtility Settings = new RegistryUtility(@"Software\Sony Corporation\VWLASU", false);

    static RouterFixture()
    {
        Environment.CurrentDirectory = Folder;
        Directory.CreateDirectory(ProgramData);
        // Mono looks for the mapped path and then runs the file literally named with backslashes,
        // a name only a program that does not map paths (cp) can make.
        Directory.CreateDirectory(Path.Combine(Folder, "c:/windows/system32"));
        foreach (string wscript in new[] { "c:/windows/system32/wscript", "'c:\\windows\\system32\\wscript'" })
            Process.Start("cp", "\"" + Path.Combine(Stubs, "wscript") + "\" " + wscript).WaitForExit();
        // The stubs' bin folder is put ahead of the existing PATH, so tools started by name
        // resolve there first.
        Environment.SetEnvironmentVariable("PATH", Path.Combine(Stubs, "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
        Settings.Write("SSDPAddress", "127.0.0.1");
        Settings.Write("PingHost", "127.0.0.1");
    }

    /// <summary>
    /// Starts the router stand-in; dispose the result to unplug it.
    /// </summary>
    public static Process Plug(string arguments = "")
    {
        var router = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Stubs, "router.py") + "\" " + arguments)
            { UseShellExecute = false, RedirectStandardOutput = true });
        // Plug blocks until the process prints "ready" as its first line, so no case searches
        // before the process reports ready. Any other first line fails the assertion.
        Assert.Equal("ready", router.StandardOutput.ReadLine());
        return router;
    }

    public static void Unplug(Process router)
    {
        // Waiting for the exit after Kill stops the next Plug from starting while the previous
        // process is still running.
        router.Kill();
        router.WaitForExit();
    }
}

public class RouterTests : RouterFixture
{
    [Fact]
    public void CatalogueListsMakersModelsAndSettings()
    {
        Assert.Equal(new[] { "Belkin", "Generic", "Linksys", "Netgear" }, Router.GetRouterMan());
        Assert.Equal(new[] { "DG834G", "WGR614" }, Router.GetRouterModel("Netgear"));
        Assert.Empty(Router.GetRouterModel("Nobody"));
        // Only the model is set. GetRouterSetting then fills in the maker, credentials and URL
        // from the catalogue entry for that model; the URL is host:port followed by a page path.
        Router.myRouterInfo.RouterModel = "WRT54G";
        new Router().GetRouterSetting();
        Assert.Equal("Linksys", Router.myRouterInfo.RouterManName);
        Assert.Equal("admin", Router.myRouterInfo.RouterUsername);
        Assert.Equal("admin", Router.myRouterInfo.RouterPassword);
        Assert.Equal("127.0.0.1:49152/Wireless_Basic.asp", Router.myRouterInfo.RouterURL);
    }

    [Fact]
    public void RouterMakerComesFromItsMacAddress()
    {
        string[] gateways, addresses;
        BravafenMiscUtils.GetEthernetDeviceInfo(out gateways, out addresses);
        Assert.NotNull(gateways);
        string table = Path.Combine(Folder, "arp-table");
        // The file uses the column layout of a Linux ARP listing. Its one row carries this
        // machine's real default gateway, so the lookup matches it; ARP_TABLE points the code at
        // the file.
        File.WriteAllText(table, "IP address HW type Flags HW address Mask Device\n" + gateways[0] + " 0x1 0x2 00:14:6c:01:02:03 * eth0\n");
        Environment.SetEnvironmentVariable("ARP_TABLE", table);
        try
        {
            Assert.Equal("Netgear", Router.GetDefaultRouterManufacturer());
            Assert.Equal(new[] { "DG834G", "WGR614" }, Router.GetRouterModel(Router.GetDefaultRouterManufacturer()));
            // A hardware address whose prefix the catalogue does not know gives "" rather than a
            // maker.
            File.WriteAllText(table, "IP address HW type Flags HW address Mask Device\n" + gateways[0] + " 0x1 0x2 02:fc:00:00:00:05 * eth0\n");
            Assert.Equal("", Router.GetDefaultRouterManufacturer());
        }
        finally
        {
            // ARP_TABLE is cleared in finally, so later cases never read this file.
            Environment.SetEnvironmentVariable("ARP_TABLE", null);
        }
    }

    [Fact]
    public void UpnpFindsTheRouterByModelByUdnAndByTheGenericRecordAndChecksItsPassword()
    {
        var router = new Router();
        // IsPlugged is expected to be true before any Plug call, so it does not depend on the UPnP
        // responder.
        Assert.True(router.IsPlugged());
        var device = Plug();
        try
        {
            // With default arguments the router is matched by its model name. The password check
            // passes with the catalogue password and fails once the password is overwritten.
            Assert.True(router.UPnPProcedure());
            Assert.Equal("DG834G", Router.myRouterInfo.RouterName);
            Assert.True(router.IsPasswordCorrect());
            Router.myRouterInfo.RouterPassword = "wrong";
            Assert.False(router.IsPasswordCorrect());
        }
        finally { Unplug(device); }

        // An unknown model that has a known UDN still resolves, so the UDN acts as a second
        // matching key.
        device = Plug("--model Mystery --number X1 --udn uuid:824ff22b-8c7d-41c5-a131-44f534e12555");
        try
        {
            Assert.True(router.UPnPProcedure());
            Assert.Equal("WGR614", Router.myRouterInfo.RouterName);
        }
        finally { Unplug(device); }

        // When neither maker, model nor UDN is known, the generic UPNP record is used. RouterURL
        // then holds only the host, and RouterUsername holds the control path instead of a user
        // name.
        device = Plug("--manufacturer Acme --model Mystery --number X1");
        try
        {
            Assert.True(router.UPnPProcedure());
            Assert.Equal("UPNP", Router.myRouterInfo.RouterName);
            Assert.Equal("127.0.0.1", Router.myRouterInfo.RouterURL);
            Assert.Equal("/upnp/control/WLANConfiguration1", Router.myRouterInfo.RouterUsername);
        }
        finally { Unplug(device); }
    }

    [Fact]
    public void RouterScriptRunsDecryptedThroughTheScriptHostAndReportsLoginFailure()
    {
        var router = new Router();
        Router.myRouterInfo.Filename = "NoScript";
        // A Filename with no script file behind it makes RetrieveRouterInfo return 1.
        Assert.Equal(1u, router.RetrieveRouterInfo(IntPtr.Zero));

        string plain = Path.Combine(Folder, "script.vbs"), script = Path.Combine(Folder, "routers/Scripted.enc");
        File.WriteAllText(plain, "WScript.Echo \"configure\"");
        // Aes.EncryptFile writes routers/Scripted.enc; the Filename below names the script without
        // its folder or extension.
        Assert.True(Aes.EncryptFile(plain, script));
        File.Delete(Path.Combine(Folder, "wscript.log"));
        // Replacing myRouterInfo as a whole drops fields left over from earlier cases.
        Router.myRouterInfo = new RouterInfo { Filename = "Scripted", RouterURL = "127.0.0.1:49152", RouterUsername = "admin", RouterPassword = "password" };
        try
        {
            // A return of 0 means the script ran. The host's log holds the decrypted script text
            // and the URL, user name and password, passed as three arguments in that order.
            Assert.Equal(0u, router.RetrieveRouterInfo(IntPtr.Zero));
            string log = File.ReadAllText(Path.Combine(Folder, "wscript.log"));
            Assert.Contains("WScript.Echo \"configure\"", log);
            Assert.Contains("argument: 127.0.0.1:49152\nargument: admin\nargument: password", log);

            // The script reports a failed login through the registry while it runs.
            var watcher = new Thread(() =>
            {
                while (!File.Exists(Path.Combine(Folder, "wscript.log"))) Thread.Sleep(100);
                // Waiting for the log means waiting until the script host is running, which is
                // when a failed login is reported.
                Settings.Write("LoginFail", "true");
            });
            // The log is deleted before the watcher starts, so the watcher waits for this run's
            // log and not the previous one.
            File.Delete(Path.Combine(Folder, "wscript.log"));
            watcher.Start();
            Assert.Equal(2u, router.RetrieveRouterInfo(IntPtr.Zero));
            // RetrieveRouterInfo returns 2 for the failed login and leaves LoginFail as ""
            // afterwards.
            Assert.Equal("", Settings.Read("LoginFail"));

            // A script that does not decrypt is not run.
            File.WriteAllText(script, "not an encrypted script, but long enough");
            File.Delete(Path.Combine(Folder, "wscript.log"));
            // A file that does not decrypt gives 1, and the missing log shows that the script host
            // was never started.
            Assert.Equal(1u, router.RetrieveRouterInfo(IntPtr.Zero));
            Assert.False(File.Exists(Path.Combine(Folder, "wscript.log")));
        }
        finally { File.Delete(script); }
    }

    /// <summary>
    /// Resets CorrectProfile and Finish, writes the four values a router script reports, and checks
    /// CreateProfile's return code. For any nonzero code it returns null. For 0 it also requires
    /// Finish to be "True" and profile.xml to have no plain "&lt;WLANProfile" text, then returns
    /// the text decrypted into profile.plain.
    /// </summary>
    static string CreateProfile(string ssid, string encryption, string passphrase, string key, uint expected)
    {
        Settings.Write("CorrectProfile", "");
        Settings.Write("Finish", "");
        Settings.Write("RouterSSID", ssid);
        Settings.Write("RouterEncryption", encryption);
        Settings.Write("RouterPassword", passphrase);
        Settings.Write("RouterWEPkey", key);
        Assert.Equal(expected, new Router().CreateProfile());
        string xml = Path.Combine(ProgramData, "profile.xml"), copy = Path.Combine(Folder, "profile.plain");
        if (expected != 0)
            return null;
        Assert.Equal("True", Settings.Read("Finish"));
        Assert.DoesNotContain("<WLANProfile", File.ReadAllText(xml));
        Assert.True(Aes.DecryptFile(xml, copy));
        return File.ReadAllText(copy);
    }

    [Fact]
    public void CreateProfileRefusesIncompleteOrUnknownSettingsAndPutsAWpa2ProfileOnTheAdapter()
    {
        // RouterNet is put in range so that AutoConnect at the end of the case can join it.
        Air.Set("switch on", "ap RouterNet WPA2PSK AES routerpass 80 0 -");
        // An empty SSID or an empty passphrase gives 1, and an unknown encryption name gives 2.
        CreateProfile("", "WPA2_AES", "routerpass", "", 1);
        CreateProfile("RouterNet", "WPA2_AES", "", "", 1);
        CreateProfile("RouterNet", "ROT13", "routerpass", "", 2);
        string xml = CreateProfile("RouterNet", "WPA2_AES", "routerpass", "", 0);
        Assert.Contains("<authentication>WPA2PSK</authentication><encryption>AES</encryption>", xml);
        Assert.Contains("<keyMaterial>routerpass</keyMaterial>", xml);
        // After a successful profile the passphrase setting is removed, so Read returns null.
        Assert.Null(Settings.Read("RouterPassword"));
        Assert.Equal(AutoConnectRetCode.e_CONNECTED, WifiProfileManager.GetInstance().AutoConnect());
    }

    [Fact]
    public void ProfileRulesShiftTheWepKeyWriteMixedAsWpa2AndAcceptOpenWithoutPassphrase()
    {
        Air.Set("switch on");
        // The WEP key setting counts from 1 and the profile counts from 0: setting "1" is written
        // as keyIndex 0.
        Assert.Contains("<keyIndex>0</keyIndex>", CreateProfile("WepNet", "WEP", "abcde", "1", 0));
        // TKIP+AES is written as WPA2PSK with AES, and None is accepted with an empty passphrase.
        Assert.Contains("<authentication>WPA2PSK</authentication><encryption>AES</encryption>", CreateProfile("MixedNet", "TKIP+AES", "mixedpass", "", 0));
        Assert.Contains("<authentication>open</authentication><encryption>none</encryption>", CreateProfile("OpenNet", "None", "", "", 0));
    }
}
