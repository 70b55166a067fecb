/*
 * Covers helpers that read the host: LangSelector picking a resource culture from the LANG
 * variable, TaskbarProperties reading edge, size and auto-hide, and DeviceExist matching hardware
 * IDs against a device list. The taskbar and device cases feed their input through environment
 * variables (TASKBAR_EDGE, TASKBAR_SIZE, TASKBAR_AUTOHIDE and USB_DEVICES_FILE), which each case
 * sets before calling. The device file variable is cleared in finally, so a failing assert does
 * not leak it into later cases.
 */
using System;
using System.Globalization;
using System.IO;
using System.Resources;
using ConnectionSetupBL;
using Jalvonex.Utilities;
using Xunit;

public class LangSelectorTests
{
    /// <summary>
    /// A selector of its own for each case; the wizard keeps one for the process.
    /// </summary>
    class Selector : LangSelector
    {
    }

    /// <summary>
    /// A manager of its own for each selector too: a collected selector closes the resource set
    /// it chose, and a manager hands that cached set out again.
    /// </summary>
    static ResourceManager Strings
    {
        // "Tests.Strings" is the base name of the resources embedded in this test assembly.
        get { return new ResourceManager("Tests.Strings", typeof(LangSelectorTests).Assembly); }
    }

    static object Greeting(string lang, out CultureInfo chosen)
    {
        // LANGUAGE is cleared so that LANG alone decides the culture in these cases.
        Environment.SetEnvironmentVariable("LANGUAGE", null);
        Environment.SetEnvironmentVariable("LANG", lang);
        var selector = new Selector();
        object greeting = selector.GetResourceObject(Strings, "Greeting");
        chosen = selector.SelectedCulture;
        return greeting;
    }

    [Fact]
    public void UserLanguageWithResourcesIsChosenElseTheInvariantResources()
    {
        CultureInfo chosen;
        // de_DE.UTF-8 has resources, so it yields "Hallo" and culture de-DE. fr_FR has none, so
        // the selector falls back to the invariant resources and "Hello".
        Assert.Equal("Hallo", Greeting("de_DE.UTF-8", out chosen));
        Assert.Equal("de-DE", chosen.Name);
        Assert.Equal("Hello", Greeting("fr_FR.UTF-8", out chosen));
        Assert.Equal(CultureInfo.InvariantCulture, chosen);
    }

    [Fact]
    public void NullKeyNoManagerAndASecondManagerAreRefused()
    {
        var selector = new Selector();
        // A null key is refused, and so is a null manager before any manager has been given.
        Assert.Throws<ArgumentException>(() => selector.GetResourceObject(Strings, null));
        Assert.Throws<ArgumentException>(() => selector.GetResourceObject(null, "Greeting"));
        Assert.Equal("Hello", selector.GetResourceObject(Strings, "Greeting"));
        // After the first accepted call the selector keeps its manager, so null reuses it. A
        // different manager is then refused.
        Assert.Equal("Hello", selector.GetResourceObject(null, "Greeting"));
        Assert.Throws<ArgumentException>(() => selector.GetResourceObject(new ResourceManager("Other.Strings", typeof(LangSelectorTests).Assembly), "Greeting"));
    }
}

public class TaskbarTests
{
    static Tuple<TaskbarProperties.TaskBarEdge, int, bool> Taskbar(string edge, string size, string autoHide)
    {
        Environment.SetEnvironmentVariable("TASKBAR_EDGE", edge);
        Environment.SetEnvironmentVariable("TASKBAR_SIZE", size);
        Environment.SetEnvironmentVariable("TASKBAR_AUTOHIDE", autoHide);
        TaskbarProperties.TaskBarEdge found;
        int height;
        bool hidden;
        new TaskbarProperties().GetTaskBarInfo(out found, out height, out hidden);
        return Tuple.Create(found, height, hidden);
    }

    [Fact]
    public void EachEdgeMapsToItsNameAndSize()
    {
        // An unset or "0" TASKBAR_AUTOHIDE reads as not hidden, and "1" reads as hidden.
        Assert.Equal(Tuple.Create(TaskbarProperties.TaskBarEdge.Bottom, 40, false), Taskbar("bottom", "40", null));
        Assert.Equal(Tuple.Create(TaskbarProperties.TaskBarEdge.Top, 30, true), Taskbar("top", "30", "1"));
        Assert.Equal(Tuple.Create(TaskbarProperties.TaskBarEdge.Left, 60, false), Taskbar("left", "60", "0"));
        Assert.Equal(Tuple.Create(TaskbarProperties.TaskBarEdge.Right, 50, true), Taskbar("right", "50", "1"));
    }
}

public class DeviceExistTests
{
    [Fact]
    public void DeviceIsFoundOnlyWhenPlugged()
    {
        const string modem = @"VID_12D1&PID_1001";
        Environment.SetEnvironmentVariable("USB_DEVICES_FILE", null);
        // Without a device file nothing is found, for a single ID or for a list, and
        // bDeviceExistEX stays false.
        Assert.False(DeviceExist.IsDeviceExist(modem));
        Assert.False(DeviceExist.IsDeviceExist(new[] { modem, "VID_0000&PID_0000" }));
        Assert.False(DeviceExist.bDeviceExistEX);

        string file = Path.Combine(Path.GetTempPath(), "usb-devices-tests.txt");
        // The file line is a full instance path; the short ID is expected to match as part of that
        // line.
        File.WriteAllText(file, @"USB\VID_12D1&PID_1001&MI_00\6&1A2B3C4D&0&0000" + "\n");
        Environment.SetEnvironmentVariable("USB_DEVICES_FILE", file);
        try
        {
            Assert.True(DeviceExist.IsDeviceExist(modem));
            // A list matches when any of its IDs is present, wherever it stands in the list; an
            // empty list gives false.
            Assert.True(DeviceExist.IsDeviceExist(new[] { "VID_0000&PID_0000", modem }));
            Assert.False(DeviceExist.IsDeviceExist(new string[0]));
        }
        finally
        {
            Environment.SetEnvironmentVariable("USB_DEVICES_FILE", null);
        }
    }
}
