/*
 * Exercises the helper library: RegistryUtility writing, reading, counting and deleting values
 * under the current user hive, its copy of a machine key into the user hive, both SimpleMessageBox
 * constructors, ExistInstance's first-copy check, and the terms-and-conditions watcher thread.
 * Each registry case starts from Fresh, which removes the whole test tree, so no case sees another
 * case's values. The watcher case reads a private static thread through reflection so it can wait
 * for that thread to end.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Jalvonex.Utilities;
using Jalvonex.Utilities.OneInstance;
using Microsoft.Win32;
using Xunit;

public class RegistryUtilityTests
{
    const string Key = @"Software\JalvonexTests\Settings";

    RegistryUtility Fresh()
    {
        // Passing false makes the delete do nothing when the tree is absent, so the first run on a
        // clean machine does not throw.
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\JalvonexTests", false);
        return new RegistryUtility(Key, false);
    }

    [Fact]
    public void SettingsAreWrittenReadCountedAndDeleted()
    {
        var reg = Fresh();
        Assert.False(reg.KeyExist());
        Assert.True(reg.Write("Name", "value"));
        Assert.True(reg.Write("Number", 1));
        Assert.True(reg.KeyExist());
        Assert.Equal("value", reg.Read("Name"));
        Assert.Equal("1", reg.Read("Number"));
        Assert.True(reg.DeleteKey("Name"));
        Assert.Null(reg.Read("Name"));

        // A second utility on the same path has the subkey appended, so its write lands one level
        // below reg's key. reg then counts that one child (1), finds Deep through GetSubKeyValue,
        // and gets "" rather than null for an unknown name.
        var child = new RegistryUtility(Key, false);
        child.AddSubKey(@"\Child");
        child.Write("Deep", "found");
        Assert.Equal(1, reg.GetKeyCount());
        Assert.Equal("found", reg.GetSubKeyValue("Deep"));
        Assert.Equal("", reg.GetSubKeyValue("Nowhere"));

        Assert.True(reg.DeleteSubKeyTree());
        Assert.False(reg.KeyExist());
        // Deleting a tree that is already gone still reports true.
        Assert.True(reg.DeleteSubKeyTree());
    }

    [Fact]
    public void MissingSubkeyOrValueIsReportedNotThrown()
    {
        var reg = Fresh();
        Assert.Null(reg.Read("Name"));
        Assert.Equal(0, reg.GetKeyCount());
        Assert.Equal("", reg.GetSubKeyValue("Name"));
        // The crash log is removed first so that the Contains check can only match text written by
        // this failing DeleteKey.
        File.Delete(BravafenMiscUtils.DefaultCrashLog);
        Assert.False(reg.DeleteKey("NoSuchValue"));
        Assert.Contains("Fail to delete registry key NoSuchValue", File.ReadAllText(BravafenMiscUtils.DefaultCrashLog));
    }

    [Fact]
    public void InitializeRegistryCopiesTheMachineKeyToTheUser()
    {
        using (var machine = Registry.LocalMachine.CreateSubKey(@"Software\Sony Corporation\SmartWi Connection Utility"))
        {
            machine.SetValue("Top", "1");
            machine.CreateSubKey(@"Plug-in\WAN").SetValue("Inner", 2);
        }
        // The user's parent key is made to exist and the target subtree is removed, so
        // InitializeRegistry has to build the copy rather than find an earlier one.
        Registry.CurrentUser.CreateSubKey(@"Software\Sony Corporation").Close();
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\Sony Corporation\SmartWi Connection Utility", false);

        RegistryUtility.InitializeRegistry();

        using (var user = Registry.CurrentUser.OpenSubKey(@"Software\Sony Corporation\SmartWi Connection Utility"))
        {
            Assert.Equal("1", user.GetValue("Top"));
            // The nested value comes back as int 2, so the copy reaches subkeys and keeps the
            // value's kind.
            Assert.Equal(2, user.OpenSubKey(@"Plug-in\WAN").GetValue("Inner"));
        }
    }
}

public class SimpleMessageBoxTests
{
    [Fact]
    public void BothConstructorsShowMessageButtonAndIconAndOkHides()
    {
        // Both constructors are checked in one loop; either label text satisfies the Contains
        // check, and each box has exactly one button.
        foreach (var box in new[] { new SimpleMessageBox("Hello"), new SimpleMessageBox("Tall", 50) })
        {
            box.Show();
            Assert.NotNull(box.Icon);
            Assert.Contains(box.Controls.OfType<Label>(), l => l.Text == "Hello" || l.Text == "Tall");
            var ok = box.Controls.OfType<Button>().Single();
            Assert.Equal("&OK", ok.Text);
            ok.PerformClick();
            Assert.False(box.Visible);
            box.Dispose();
        }
    }
}

public class ExistInstanceTests
{
    [Fact]
    public void FirstCheckIsFirstCopyThenAlreadyRunning()
    {
        // The first call in the process returns true and every later call returns false, so these
        // two asserts only hold in this order.
        Assert.True(ExistInstance.Run());
        Assert.False(ExistInstance.Run());
    }
}

public class TermsWatcherTests
{
    [Fact]
    public void WatcherStartsOnlyWhenDueOnceAndStops()
    {
        var flag = new RegistryUtility("\\Plug-in\\WAN\\", true);
        flag.Write("LaunchTsAndCs", 0);
        // With the flag at 0 no watcher starts; with it at 1 the watcher starts once, and a second
        // start returns false while it runs.
        Assert.False(WaitNLaunchTsandCs.StartCheckForInternet(true));

        flag.Write("LaunchTsAndCs", 1);
        Assert.True(WaitNLaunchTsandCs.StartCheckForInternet(true));
        var watcher = (Thread)typeof(WaitNLaunchTsandCs).GetField("CheckForInternetConnectionThread",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        Assert.False(WaitNLaunchTsandCs.StartCheckForInternet(true));

        // Passing false stops the watcher, and Join with a 1000 ms bound checks that the thread
        // really ends.
        Assert.True(WaitNLaunchTsandCs.StartCheckForInternet(false));
        Assert.True(watcher.Join(1000));
        // The flag is set back to 0 so that the next run starts from the "not due" state.
        flag.Write("LaunchTsAndCs", 0);
    }
}
