/*
 * xUnit tests round-trip the message envelope through XMLWriter, CreateMessage, XMLReader and
 * XMLQuick. The envelope's header names a source plugin manager and plugin and a destination
 * manager with its plugins, and its body holds an error code and events. The tests also cover text
 * that is not XML and unequal event arrays.
 */
using Jalvonex.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EnvelopeTests
{
    /// <summary>
    /// The second event carries only a name, so its type, result and value are expected to read
    /// back as null.
    /// </summary>
    const string Envelope = "<message><header><source-plugin-mgr name=\"SM\"><source-plugin name=\"SP\"/></source-plugin-mgr>"
        + "<destination-plugin-mgr name=\"DM\"><destination-plugin name=\"P1\"/><destination-plugin name=\"P2\"/></destination-plugin-mgr></header>"
        + "<body><error-code>7</error-code><event name=\"e1\" type=\"t1\" result=\"r1\">v1</event><event name=\"e2\"/></body></message>";

    [Fact]
    public void WriterBuildsAnEnvelopeTheReaderParses()
    {
        var writer = new XMLWriter { SrcPluginMgrName = "SM", SrcPluginName = "SP", DestPluginMgrName = "DM", ErrorCode = "7" };
        writer.AddDestPlugin("P1");
        // The ampersand in the name checks escaping on the way out and back, and the null result
        // and value must come back as null, not as empty strings.
        writer.AddEvent("a&b", "t", null, null);
        var reader = new XMLReader(writer.GetMessage());
        Assert.Equal("SM", reader.SrcPluginMgrName);
        Assert.Equal("SP", reader.SrcPluginName);
        Assert.Equal(new object[] { "P1" }, reader.DestPluginNames.ToArray());
        Assert.Equal("a&b", reader.Events[0].Name);
        Assert.Null(reader.Events[0].Result);
        Assert.Null(reader.Events[0].Value);
        Assert.Equal("7", reader.ErrorCode);
    }

    [Fact]
    public void CreateMessageBuildsOneEventAndManyEvents()
    {
        var one = new XMLReader(CreateMessage.Message("SM", "SP", "DM", "P1", "e", "t", "r", "v"));
        Assert.Equal("SP", one.SrcPluginName);
        Assert.Equal("v", one.Events[0].Value);
        // No error code is given to this overload, so none is read back.
        Assert.Null(one.ErrorCode);

        // This overload takes no source plugin name, yet the reader is expected to give back the
        // manager's name "SM" as the plugin name.
        var many = new XMLReader(CreateMessage.Message("SM", "DM", new[] { "P1", "P2" },
            new[] { "e1", "e2" }, new[] { "t1", "t2" }, new[] { "r1", "r2" }, new[] { "v1", "v2" }));
        Assert.Equal("SM", many.SrcPluginName);
        Assert.Equal(2, many.DestPluginNames.Count);
        Assert.Equal("e2", many.Events[1].Name);
        Assert.Equal("r2", many.Events[1].Result);
    }

    [Fact]
    public void ReaderParsesEveryField()
    {
        var reader = new XMLReader(Envelope);
        Assert.Equal("DM", reader.DestPluginMgrName);
        Assert.Equal(new object[] { "P1", "P2" }, reader.DestPluginNames.ToArray());
        Assert.Equal(2, reader.Events.Count);
        Assert.Equal("t1", reader.Events[0].Type);
        Assert.Null(reader.Events[1].Type);
        Assert.Equal("7", reader.ErrorCode);
    }

    [Fact]
    public void QuickLookupsReadTheHeader()
    {
        Assert.Equal("SM", XMLQuick.GetSrcPluginMgrName(Envelope));
        Assert.Equal("SP", XMLQuick.GetSrcPluginName(Envelope));
        Assert.Equal("DM", XMLQuick.GetDestPluginMgrName(Envelope));
        Assert.Equal(new object[] { "P1", "P2" }, XMLQuick.GetDestPluginNames(Envelope).ToArray());
        // A plain manager name is expected to become an ipc address ending in /Jalvonex, while a
        // name that is already an ipc address comes back unchanged.
        Assert.Equal("ipc://DM/Jalvonex", XMLQuick.GetDestIPCAddress(Envelope));
        Assert.Equal("ipc://host/port", XMLQuick.GetDestIPCAddress(Envelope.Replace("\"DM\"", "\"ipc://host/port\"")));
    }

    [Fact]
    public void TextThatIsNotXmlGivesNullsAndEmptyLists()
    {
        // Text that is not XML is expected to give nulls and empty lists rather than an exception.
        var reader = new XMLReader("not xml");
        Assert.Null(reader.SrcPluginMgrName);
        Assert.Empty(reader.Events);
        Assert.Null(XMLQuick.GetSrcPluginName("not xml"));
        Assert.Empty(XMLQuick.GetDestPluginNames("not xml"));
        Assert.Null(XMLQuick.GetDestIPCAddress("not xml"));
    }

    [Fact]
    public void DestinationPluginWithoutNameEndsParsing()
    {
        // A destination plugin without a name stops parsing at that point: P1 is kept, and
        // everything after it, events and error code included, is lost.
        var broken = Envelope.Replace("<destination-plugin name=\"P2\"/>", "<destination-plugin/>");
        var reader = new XMLReader(broken);
        Assert.Equal(new object[] { "P1" }, reader.DestPluginNames.ToArray());
        Assert.Empty(reader.Events);
        Assert.Null(reader.ErrorCode);
        Assert.Equal(new object[] { "P1" }, XMLQuick.GetDestPluginNames(broken).ToArray());
    }

    [Fact]
    public void UnequalEventArraysKeepTheEventsUpToTheShortest()
    {
        // The arrays have lengths 2, 2, 1 and 2, so only one event, the length of the shortest
        // array, is expected.
        var reader = new XMLReader(CreateMessage.Message("SM", "DM", new[] { "P1" },
            new[] { "e1", "e2" }, new[] { "t1", "t2" }, new[] { "r1" }, new[] { "v1", "v2" }));
        Assert.Single(reader.Events);
        Assert.Equal("e1", reader.Events[0].Name);
    }
}
