/*
 * Runs ConnectionSetup's wizard flows end to end without a UI. The static constructor subscribes
 * once to MessageEvent and QuestionEvent. Each Run resets the shared log, answer queue and done
 * event under Lock, then starts CreateConnection at an entry point. The handlers log every event,
 * answer each question from the queue, and set done at a closing message or when the queue runs
 * out. Each case compares the whole ordered log, so a page that is added or skipped fails it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using ConnectionProfile;
using ConnectionSetupBL;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// Drives ConnectionSetup through its events as the wizard's UI does. Each question takes the next
/// scripted answer: "" (a page only shown), "switch" (the hardware switch comes on), or a
/// UserSelection name after an optional "@SSID" (the user picks that network) and "#KEY" (what the
/// user types as key or PIN). A run ends at ProcessFinished, ProcessClosed or mainMenu, or at a
/// question left without an answer.
/// </summary>
public class WizardTests : RouterFixture
{
    /// <summary>
    /// One shared instance serves every case, which is why the handlers are attached only once in
    /// the static constructor.
    /// </summary>
    static readonly ConnectionSetup Setup = ConnectionSetup.GetInstance();
    static readonly object Lock = new object();
    static List<string> log;
    static Queue<string> script;
    static ManualResetEvent done;

    static WizardTests()
    {
        // A fixed en-US default culture makes every thread created afterwards use the same
        // culture, whatever the machine is set to.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
        Setup.MessageEvent += message =>
        {
            // The handlers run on the wizard's threads while Run reads the log, so every access to
            // log and script goes through Lock.
            lock (Lock) log.Add("message: " + message);
            if (message == Message.ProcessFinished || message == Message.ProcessClosed || message == Message.mainMenu)
                done.Set();
        };
        Setup.QuestionEvent += question =>
        {
            string answer;
            lock (Lock)
            {
                log.Add("question: " + question);
                // An empty queue ends the run at this question: done is set and the handler
                // returns without giving an answer. Run's Assert.Empty then passes.
                if (script.Count == 0)
                {
                    done.Set();
                    return true;
                }
                answer = script.Dequeue();
            }
            if (question == Question.pushWpsButton)
                ThreadPool.QueueUserWorkItem(Setup.ConnectUsingPBC);
            Answer(question, answer);
            return true;
        };
    }

    static void Answer(Question question, string answer)
    {
        // An empty answer stands for a page that was only shown, so nothing is signalled.
        if (answer == "")
            return;
        if (answer == "switch")
        {
            // The radio is switched on before SwitchOnAREvent is set, so the flow finds the switch
            // on when it wakes.
            Air.SwitchOn();
            Setup.SwitchOnAREvent.Set();
            return;
        }
        var manager = AvailableNetworkListManager.GetInstance();
        // Words are applied from left to right. For "#wrong YesOk", the selected profile's key
        // becomes "wrong", then YesOk is stored and UserInputAREvent wakes the flow, so the
        // selection word has to come last.
        foreach (string word in answer.Split(' '))
        {
            if (word.StartsWith("@"))
                foreach (var network in manager.NetworkList)
                    network.IsSelected = network.SSID.ToString() == word.Substring(1);
            else if (word.StartsWith("#"))
                manager.GetSelectedProfile().SecurityKey = word.Substring(1);
            else
            {
                // Enum.Parse throws for a word that is not a UserSelection name.
                Setup.TheUserSelection = (UserSelection)Enum.Parse(typeof(UserSelection), word);
                Setup.UserInputAREvent.Set();
            }
        }
    }

    static string[] Run(EntryPoint entry, params string[] answers)
    {
        lock (Lock)
        {
            log = new List<string>();
            script = new Queue<string>(answers);
            done = new ManualResetEvent(false);
        }
        Setup.CreateConnection(entry);
        // Waits at most 120000 ms; on timeout, the failure message lists the events logged so far.
        Assert.True(done.WaitOne(120000), "the flow stopped: " + string.Join(", ", log));
        lock (Lock)
        {
            // Every scripted answer must have been used, so a flow that ends too early fails here.
            Assert.Empty(script);
            return log.ToArray();
        }
    }

    static void Ping(string host)
    {
        Settings.Write("PingHost", host);
    }

    /// <summary>
    /// Posted each time the flow waits for the system to finish a connection.
    /// </summary>
    const string Waiting = "message: waitingSystemCreatingConnection";

    [Fact]
    public void MainMenuShowsTheMenu()
    {
        Assert.Equal(new[] { "message: mainMenu" }, Run(EntryPoint.mainMenu));
    }

    [Fact]
    public void NetworkListConnectsToAnOpenNetworkAndSavesIt()
    {
        Air.Set(Air.Standard);
        Ping("127.0.0.1");
        Assert.Equal(new[] { "question: showNetworkList", Waiting, "question: saveUnsecuredProfile", "question: unsecuredConnection" },
            Run(EntryPoint.networkList, "@Cafe YesOk", "YesOk"));
        Assert.True(WifiProfileManager.GetInstance().isAnyUnsecureProfileExist());
    }

    [Fact]
    public void NetworkListConnectsBySecurityKeyAfterAWrongOne()
    {
        Air.Set(Air.Standard);
        Ping("127.0.0.1");
        Assert.Equal(new[] { "question: showNetworkList", "question: howToConfigurePassword", Waiting,
                "question: wpsPinIsNotEnabledOnYourRouter", Waiting, Waiting, "question: congratulations" },
            Run(EntryPoint.networkList, "@Plain YesOk", "#wrong YesOk", "#plainkey1 YesOk"));
        Assert.Equal("Plain", Setup.SsidConnectedProfile());
    }

    [Fact]
    public void NetworkListConnectsByWpsPushButton()
    {
        Air.Set(Air.Standard);
        Ping("127.0.0.1");
        Assert.Equal(new[] { "question: showNetworkList", "question: pushWpsButton", Waiting, Waiting, "question: congratulations" },
            Run(EntryPoint.networkList, "@Home YesOk", "Done"));
        Assert.Equal("Home", Setup.sGetNetworkName());
    }

    [Fact]
    public void NetworkListConnectsByWpsPinAfterAWrongOne()
    {
        Air.Set(Air.Standard);
        Ping("127.0.0.1");
        Assert.Equal(new[] { "question: showNetworkList", "question: pinToConnect", "question: pinToConnectFailed", Waiting, Waiting, "question: congratulations" },
            Run(EntryPoint.networkList, "@Office YesOk", "#00000000 YesOk", "#12345670 YesOk"));
        Assert.Equal("Office", Setup.sGetNetworkName());
    }

    [Fact]
    public void NetworkListCancelledFinishes()
    {
        Air.Set(Air.Standard);
        Assert.Equal(new[] { "question: showNetworkList", "message: ProcessFinished" }, Run(EntryPoint.networkList, "Cancelled"));
    }

    [Fact]
    public void EasySetupWhenAlreadyConnectedCongratulates()
    {
        Air.Set(Air.Standard);
        Air.WindowsConnects("Home", "WPA2PSK", "AES", "homekey123");
        Ping("127.0.0.1");
        // Already connected and with the ping answering, the flow asks nothing before
        // congratulations.
        Assert.Equal(new[] { Waiting, "question: congratulations" }, Run(EntryPoint.easySetup));
    }

    [Fact]
    public void EasySetupWaitsForTheSwitchThenShowsTheNetworks()
    {
        // Same networks with the switch off, and a ping that fails, so the flow cannot count the
        // machine as already online.
        Air.Set(Air.Standard.Select(l => l.Replace("switch on", "switch off")).ToArray());
        Ping("no-such-host.invalid");
        Assert.Equal(new[] { "question: turnOnSwitch", Waiting, "question: showNetworkList", "message: ProcessFinished" },
            Run(EntryPoint.easySetup, "switch", "Cancelled"));
    }

    [Fact]
    public void EasySetupGoesDownToTheRouterAndCreatesItsProfile()
    {
        // RouterNet is added and the ping fails, so answering No to the key question leads the
        // flow into router set-up. The run ends at noInternet because the ping still fails.
        Air.Set(Air.Standard.Concat(new[] { "ap RouterNet WPA2PSK AES routerpass 80 0 -" }).ToArray());
        Ping("no-such-host.invalid");
        var router = Plug();
        try
        {
            // What the router script reports while the wizard shows the router page.
            Settings.Write("CorrectProfile", "");
            // These values are what CreateProfile turns into the RouterNet profile.
            Settings.Write("RouterSSID", "RouterNet");
            Settings.Write("RouterEncryption", "WPA2_AES");
            Settings.Write("RouterPassword", "routerpass");
            Assert.Equal(new[] { Waiting, "question: showNetworkList", "question: howToConfigurePassword", "question: vwwConfigureStart",
                    "message: vwwSearchingRouterInfo", "message: vwwRouterInfo", "message: vwwCheckingPassword", "message: vwwCheckingPassword",
                    "message: vwwAccessingRouter", "question: vwwIEAccessingRouter", "message: vwwCreatingAndConnecting",
                    "message: vwwConfiguringCompleted", "message: vwwCheckingInternet", "question: noInternet" },
                Run(EntryPoint.easySetup, "@Plain YesOk", "No", "YesOk", "YesOk"));
        }
        finally { Unplug(router); }
        // The profile built from the router's settings leaves the adapter connected to RouterNet.
        Assert.Equal("RouterNet", Setup.sGetNetworkName());
    }

    [Fact]
    public void ChooseDifferentNetworkGoesStraightToTheList()
    {
        Air.Set(Air.Standard);
        Air.WindowsConnects("Home", "WPA2PSK", "AES", "homekey123");
        Ping("127.0.0.1");
        // Even while connected, this entry point goes straight to the network list without the
        // congratulations check.
        Assert.Equal(new[] { "question: showNetworkList", "message: ProcessFinished" }, Run(EntryPoint.chooseDifferentNetwork, "Cancelled"));
    }

    [Theory]
    [InlineData(EntryPoint.oobeWifi, "question: oobeContinue")]
    [InlineData(EntryPoint.oobeWwan, "question: doYouNeedHelp")]
    public void OobeFinishesOnNoAndGoesOnOnYes(EntryPoint entry, string question)
    {
        // No ends the flow at once. With a connected network and a working ping, YesOk continues
        // to congratulations; the theory runs this for both entry points.
        Assert.Equal(new[] { question, "message: ProcessFinished" }, Run(entry, "No"));
        Air.Set(Air.Standard);
        Air.WindowsConnects("Home", "WPA2PSK", "AES", "homekey123");
        Ping("127.0.0.1");
        Assert.Equal(new[] { question, Waiting, "question: congratulations" }, Run(entry, "YesOk"));
    }

    [Fact]
    public void VgcServiceAutoConnectsToASavedProfileAndCloses()
    {
        Air.Set(Air.Standard);
        // The entry is looked up before connecting. Disconnect leaves the saved profile, which
        // vgcService reconnects to before posting only ProcessClosed.
        var office = AvailableNetworkListManager.GetInstance().NetworkList.Single(n => n.SSID.ToString() == "Office");
        Air.WindowsConnects("Office", "WPA2PSK", "AES", "officekey1");
        office.Disconnect();
        Assert.Equal(new[] { "message: ProcessClosed" }, Run(EntryPoint.vgcService));
        Assert.Equal("Office", Setup.sGetNetworkName());
    }

    [Fact]
    public void CheckHardwareSwitchAsksForTheSwitch()
    {
        Air.Set("switch off");
        Assert.Equal(new[] { "question: turnOnSwitch", "message: ProcessFinished" }, Run(EntryPoint.checkHardwareSwitch, "Cancelled"));
        // An answer the page does not offer ends the flow too.
        Assert.Equal(new[] { "question: turnOnSwitch", "message: ProcessFinished" }, Run(EntryPoint.checkHardwareSwitch, "No"));
    }

    [Fact]
    public void SwitchComingOnWinsOverAnAnswer()
    {
        Air.Set("switch off", "ap Home WPA2PSK AES homekey123 90 0x0080 -");
        Air.WindowsConnects("Home", "WPA2PSK", "AES", "homekey123");
        Ping("127.0.0.1");
        // The "switch" answer turns the radio on; Home is saved and in range, so the flow
        // reconnects and congratulates.
        Assert.Equal(new[] { "question: turnOnSwitch", Waiting, "question: congratulations" }, Run(EntryPoint.checkHardwareSwitch, "switch"));
    }

    [Fact]
    public void CancelInTheKeyLoopReturnsToTheMenu()
    {
        Air.Set(Air.Standard);
        Assert.Equal(new[] { "question: showNetworkList", "question: howToConfigurePassword", "message: mainMenu" },
            Run(EntryPoint.networkList, "@Plain YesOk", "Cancelled"));
    }

    [Fact]
    public void KeyConnectionThatDropsAsksForTheKeyAgain()
    {
        Air.Set(Air.Standard);
        Ping("127.0.0.1");
        // The connection drops half a second after the key joined the network.
        ConnectionSetup.MessageHandlerDelegate drop = message =>
        {
            if (message == Message.waitingSystemCreatingConnection)
                ThreadPool.QueueUserWorkItem(_ => { Thread.Sleep(500); Air.Set(Air.Standard); });
        };
        Setup.MessageEvent += drop;
        try
        {
            Assert.Equal(new[] { "question: showNetworkList", "question: howToConfigurePassword", Waiting, "question: howToConfigurePassword", "message: mainMenu" },
                Run(EntryPoint.networkList, "@Plain YesOk", "#plainkey1 YesOk", "Cancelled"));
        }
        finally { Setup.MessageEvent -= drop; }
    }

    [Fact]
    public void WrongPinThenSecurityKeyConnectsByKey()
    {
        Air.Set(Air.Standard);
        Ping("127.0.0.1");
        Assert.Equal(new[] { "question: showNetworkList", "question: pinToConnect", "question: pinToConnectFailed", "question: howToConfigurePassword",
                Waiting, Waiting, "question: congratulations" },
            Run(EntryPoint.networkList, "@Office YesOk", "#00000000 YesOk", "UsingSecurityKey", "#officekey1 YesOk"));
    }

    [Fact]
    public void PublicHelpersReachTheAdapterAndTheSettings()
    {
        Air.Set(Air.Standard);
        Air.WindowsConnects("Home", "WPA2PSK", "AES", "homekey123");
        Ping("127.0.0.1");
        var info = new ConnectionSetup.WLAN_INTERFACE_INFO();
        // GetInterface fills info and reports a connected interface. ConnectedProfile is expected
        // to stay null even though SsidConnectedProfile names Home.
        Assert.True(ConnectionSetup.GetInterface(ref info));
        Assert.Equal(ConnectionSetup.WLAN_INTERFACE_STATE.wlan_interface_state_connected, info.isState);
        Assert.Null(Setup.ConnectedProfile);
        Assert.Equal("Home", Setup.SsidConnectedProfile());
        Assert.False(Setup.bUnsecureProfileExist());

        // Turning the service off writes DisableAutoConnectWizard as 1, which reads back as int.
        Setup.SetVGCServiceState(false);
        using (var key = Registry.CurrentUser.OpenSubKey(SonyCommonLib.RegistryUtils.AppKeyFolder))
            Assert.Equal(1, key.GetValue("DisableAutoConnectWizard"));

        var exported = new AutoResetEvent(false);
        Assert.True(Setup.ShowWindowsExportProfileDialog(new ConnectionSetup.ExportProfileThreadInfo("Home", exported), "Wireless Network Properties", "Connection"));
        // The export signals the event it was given; the case allows 5000 ms for that.
        Assert.True(exported.WaitOne(5000));

        // OnCableNextClicked raises events without going through Run, so the shared log, done and
        // an empty queue are set here for the handlers to use. Any question therefore ends at
        // once.
        log = new List<string>();
        done = new ManualResetEvent(false);
        script = new Queue<string>();
        // OnCableNextClicked is true while connected. After DisconnectCurrent the network name is
        // "" and it returns false.
        Assert.True(Setup.OnCableNextClicked());
        Setup.DisconnectCurrent();
        Assert.Equal("", Setup.sGetNetworkName());
        Assert.False(Setup.OnCableNextClicked());
    }
}
