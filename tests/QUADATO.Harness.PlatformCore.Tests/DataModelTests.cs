/*
 * Builds the line tree of the import test project and checks it. DataModelProject loads the
 * project, optionally rewriting the device or connection document through a text change into a
 * temporary file, parses it with P8ImportParser and adapts the supported functions and connections
 * into BaseLine objects with DataModelAdaptor. Each fact loads its own copy, so line objects one
 * test changes (the filter flag, the relations added by DataModelRelationExtender) do not reach
 * another test. The facts check the shape and order of the tree, the links between connection and
 * function lines, the lookup and category extensions on lines, and the order in which DataFinder
 * tries its keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QUADATO.Harness.Core.Extensions;
using QUADATO.Harness.Core.Interfaces;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.DataModels;
using QUADATO.Harness.PlatformCore.DataModels.Finder;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.Extensions;
using QUADATO.Harness.PlatformCore.ImportParser;
using QUADATO.Harness.PlatformCore.Interfaces;
using QUADATO.Harness.PlatformCore.P8Objects;
using Xunit;

namespace QUADATO.Harness.PlatformCore.Tests
{
    /// <summary>
    /// The import test project, optionally with changes written into its documents before gzipping, and its data model lines.
    /// </summary>
    internal static class DataModelProject
    {
        /// <summary>
        /// Each change function gets the whole document text and returns the text to load; a null
        /// change keeps the stock document. For example, Load(devices: d =&gt; d.Replace(...))
        /// writes only a new devices file, and the connections document stays as it is.
        /// </summary>
        public static PlatformObjects Load(Func<string, string> devices = null, Func<string, string> connections = null)
        {
            var devicesFile = Write(HpdexTestProject.Devices, devices);
            var connectionsFile = Write(HpdexTestProject.Connections, connections);
            return new P8ImportParser().LoadPlatformProjectData(HpdexTestProject.Create(devicesFile, connectionsFile));
        }

        /// <summary>
        /// ToList fixes one set of line objects, so the Assert.Same checks, the filter change and
        /// ExtendRelations in the tests all work on the same instances however often the list is
        /// enumerated.
        /// </summary>
        public static List<BaseLine> Lines(PlatformObjects project)
        {
            return new DataModelAdaptor().Adapt(project.GetAllSupportedFunctionsAndConnections()).ToList();
        }

        /// <summary>
        /// Single throws when no line of type T has the name, or more than one does, so a missing
        /// or duplicated name fails the test at the lookup.
        /// </summary>
        public static T Line<T>(IEnumerable<BaseLine> lines, string name) where T : BaseLine
        {
            return lines.OfType<T>().Single(line => line.GetName() == name);
        }

        /// <summary>
        /// Gives "TypeName name" per line, for example "PinLine 2:a"; Assert.Equal on these
        /// sequences checks their order as well as their content.
        /// </summary>
        public static IEnumerable<string> Describe(IEnumerable<BaseLine> lines)
        {
            return lines.Select(line => line.GetType().Name + " " + line.GetName());
        }

        // a changed document goes to a temporary file, whose absolute path HpdexTestProject takes as it is
        private static string Write(string document, Func<string, string> change)
        {
            // Without a change, the stock document is passed through unchanged for
            // HpdexTestProject to resolve.
            if (change == null)
            {
                return document;
            }
            // The "N" format gives 32 hex digits with no hyphens, so every call writes to its own
            // file and tests running at the same time do not overwrite each other.
            var path = Path.Combine(Path.GetTempPath(), "datamodel-test-" + Guid.NewGuid().ToString("N") + ".xml");
            // The stock text is read from the path DataPath gives for the document, the change is
            // applied to it, and the result is written to the new file.
            File.WriteAllText(path, change(File.ReadAllText(HpdexTestProject.DataPath(document))));
            return path;
        }
    }

    public class DataModelTests
    {
        private static T Line<T>(IEnumerable<BaseLine> lines, string name) where T : BaseLine => DataModelProject.Line<T>(lines, name);

        private static IEnumerable<string> Describe(IEnumerable<BaseLine> lines) => DataModelProject.Describe(lines);

        [Fact]
        public void AdaptBuildsTheLineTree()
        {
            // the connector's seal gets a harness GUID, two more accessories GUIDs that carry the id of pin 2:b and of a pin that does not exist
            var lines = DataModelProject.Lines(DataModelProject.Load(devices => devices.Replace("P20102_2=\"2\"", "P20102_2=\"2\" P20358_2=\"G-SEAL\" " +
                "P20100_3=\"CONTACT-F\" P20904_3=\"1\" P20358_3=\"G1#@2@b@0\" P20100_4=\"CONTACT-X\" P20904_4=\"1\" P20358_4=\"G2#@7@@0\"")));

            // the harness line holds what belongs to its harness
            var connector = Line<FunctionLine>(lines, "=H1-X1");
            // IsType requires exactly HarnessLine, not a subclass.
            var harness = Assert.IsType<HarnessLine>(connector.GetParentLine());
            Assert.Equal("H1", harness.GetName());
            // Assert.Same holds only if the connection, the connector and the cable all hang under
            // one harness line instance.
            Assert.Same(harness, Line<ConnectionLine>(lines, "L1").GetParentLine());
            Assert.Same(harness, Line<CableLine>(lines, "=H1-W1").GetHarnessLine());

            // a function line: its main article, its accessories (one line per piece, only the first keeps the GUID),
            // a pin parent line with pin lines named by pin type, pin accessories from the pins' parts and by the pin id in a GUID
            Assert.Equal(new[] { "MainArticleLine CON-3P", "AccessoryLine SEAL-3P", "AccessoryLine SEAL-3P", "AccessoryLine CONTACT-X", "PinParentLine Connection points" },
                Describe(connector.GetChildrenLines()));
            // The main article line takes the function's import type, here Connector.
            Assert.Equal(ImportType.Connector, connector.GetMainArticleLine().ImportType);
            var seals = connector.GetChildrenLines().OfType<AccessoryLine>().Where(line => line.GetName() == "SEAL-3P").ToList();
            // Part 2's count of 2 gives quantity indexes 0 and 1; the GUID G-SEAL stays on index
            // 0, so index 1 shows an empty GUID after the space.
            Assert.Equal(new[] { "0 G-SEAL", "1 " }, seals.Select(seal => seal.QuantityIndex + " " + seal.HarnessProDGuid));
            var pins = connector.GetChildrenLines().OfType<PinParentLine>().Single().GetChildrenLines().ToList();
            Assert.Equal(new[] { "PinLine 1", "PinLine 2:a", "PinLine 2:b" }, Describe(pins));
            Assert.All(pins, pin => Assert.Equal(ImportType.ConnectionPoint, pin.ImportType));
            // Pin 1 gets CONTACT-M from its part, while pin 2:a is expected to have no accessory
            // even though the GUID below also lists its id.
            Assert.Equal(new[] { "PinAccessoryLine CONTACT-M" }, Describe(pins[0].GetChildrenLines()));
            Assert.Empty(pins[1].GetChildrenLines());
            // CONTACT-F hangs only under pin 2:b, the pin its GUID names, yet its PinIds list both
            // ids of pin 2: @2@a@0 and @2@b@0. CONTACT-X, whose GUID names the missing pin 7, ends
            // up among the connector's own accessories instead.
            var byGuid = Assert.IsType<PinAccessoryLine>(pins[2].GetChildrenLines().Single());
            Assert.Equal("CONTACT-F G1", byGuid.GetName() + " " + byGuid.HarnessProDGuid);
            Assert.Equal(new[] { "@2@a@0", "@2@b@0" }, byGuid.PinIds.Select(pin => pin.ToPinIdString()));

            // the cable line holds its wires' connection lines, its part and the parts of its wires as accessories
            Assert.Equal(new[] { "ConnectionLine BK", "ConnectionLine WH", "MainArticleLine CABLE-2X0.5", "AccessoryLine SLEEVE-6", "AccessoryLine WIRE-0.5-BK" },
                Describe(Line<CableLine>(lines, "=H1-W1").GetChildrenLines()));

            // the terminal strip holds a terminal line per device position, each with the pins of its levels
            var strip = Line<FunctionLine>(lines, "=H1-X2");
            // Expected order: each wire's connection line, then the cable's main article, then the
            // parts as accessories.
            Assert.Equal(ImportType.TerminalStrip, strip.ImportType);
            // The trailing space in "MainArticleLine " means the strip's main article line has an
            // empty name.
            Assert.Equal(new[] { "TerminalLine =H1-X2:1[1]", "TerminalLine =H1-X2:3[2]", "MainArticleLine ", "AccessoryLine RAIL-35" },
                Describe(strip.GetChildrenLines()));
            var terminal = Line<TerminalLine>(lines, "=H1-X2:1[1]");
            Assert.Equal(new[] { "MainArticleLine TERM-2L", "PinParentLine Connection points" }, Describe(terminal.GetChildrenLines()));
            Assert.Equal(new[] { "PinLine 1:1 (1)", "PinLine 1:2 (1)", "PinLine 1 (2)" },
                Describe(terminal.GetChildrenLines().OfType<PinParentLine>().Single().GetChildrenLines()));

            // a connection line with its article line
            Assert.Equal(new[] { "MainArticleLine " }, Describe(Line<ConnectionLine>(lines, "L1").GetChildrenLines()));
            // The connection's only child, its article line, has an empty name and import type
            // Wire.
            Assert.Equal(ImportType.Wire, Line<ConnectionLine>(lines, "L1").GetChildrenLines().Single().ImportType);
        }

        /// <summary>
        /// Only the values after A1383 change: terminal 17/33 goes from 1 to 2, and connector pin
        /// 17/11 from 4 to 8.
        /// </summary>
        [Fact]
        public void PinsOfDefinitionsOutsideTheCatalogueAreNamedByTheirCategory()
        {
            // terminal 3 of the strip has 100/1/2 and pin 1 of the connector 101/2/8, neither of them in the catalogue
            var lines = DataModelProject.Lines(DataModelProject.Load(devices => devices
                .Replace("A1=\"17/33\" A1381=\"100\" A1382=\"1\" A1383=\"1\"", "A1=\"17/33\" A1381=\"100\" A1382=\"1\" A1383=\"2\"")
                .Replace("A1=\"17/11\" A1381=\"101\" A1382=\"2\" A1383=\"4\"", "A1=\"17/11\" A1381=\"101\" A1382=\"2\" A1383=\"8\"")));

            // SelectMany keeps terminal order, so the first three names come from =H1-X2:1[1] and
            // "3 (1)" from =H1-X2:3[2]. The connector's pin names match those in
            // AdaptBuildsTheLineTree.
            Assert.Equal(new[] { "PinLine 1:1 (1)", "PinLine 1:2 (1)", "PinLine 1 (2)", "PinLine 3 (1)" }, Describe(Line<FunctionLine>(lines, "=H1-X2")
                .GetChildrenLines().OfType<TerminalLine>().SelectMany(terminal => terminal.GetChildrenLines().OfType<PinParentLine>().Single().GetChildrenLines())));
            Assert.Equal(new[] { "PinLine 1", "PinLine 2:a", "PinLine 2:b" },
                Describe(Line<FunctionLine>(lines, "=H1-X1").GetChildrenLines().OfType<PinParentLine>().Single().GetChildrenLines()));
        }

        /// <summary>
        /// The added O18 is not a cable connection (P31142 0), belongs to harness H1 and is
        /// designated J1; its two ends are pins 1 and 2:a of =H1-X1.
        /// </summary>
        [Fact]
        public void RelationsLinkConnectionsAndFunctionLinesBothWays()
        {
            // an added jumper joins two pins of the same connector
            var lines = DataModelProject.Lines(DataModelProject.Load(connections: connections => connections.Replace("</QuadatoPxfRoot>",
                "<O18 A1=\"18/8\" A1381=\"4\" A1382=\"1\" A1383=\"1\" P31143=\"H1\" P31142=\"0\" P31019=\"=H1-X1:1\" P31020=\"=H1-X1:2:a\" P31011=\"J1\" /></QuadatoPxfRoot>")));
            // Runs on the adapted list before any relation property is read; every assertion below
            // reads the links it set on these same line objects.
            DataModelRelationExtender.ExtendRelations(lines);

            // With ?. a missing end parent shows as empty text. J1 has both ends on one connector,
            // so both sides name =H1-X1.
            Assert.Equal(new[] { "L1 =H1-X1 > =H1-X2:1[1]", "BK =H1-X1 > =H1-A1-X3", "WH =H1-X1 > =H1-X2:3[2]", "J1 =H1-X1 > =H1-X1" },
                lines.OfType<ConnectionLine>().Select(line => line.GetName() + " " + line.SourceParentLine?.GetName() + " > " + line.TargetParentLine?.GetName()));
            // J1 is expected once in the connector's list, although both of its ends lie on that
            // connector.
            Assert.Equal(new[] { "L1", "BK", "WH", "J1" }, Line<FunctionLine>(lines, "=H1-X1").LinkedConnections.Select(line => line.GetName()));
            // Only WH is expected on the second terminal.
            Assert.Equal(new[] { "WH" }, Line<TerminalLine>(lines, "=H1-X2:3[2]").LinkedConnections.Select(line => line.GetName()));
        }

        [Fact]
        public void SearcherAndExtensionsFindLinesAndTheirData()
        {
            var project = DataModelProject.Load();
            var lines = DataModelProject.Lines(project);
            // FullObjectId converts to text as "type/number", so 17/10 is the connector function
            // and 17/32 a function inside the first terminal.
            Function Find(string id) => project.Functions.Single(function => (string)function.FullObjectId == id);

            // The type argument filters: the connector function finds its FunctionLine, but no
            // CableLine, and a null function finds nothing.
            var connector = lines.TryGetLine<FunctionLine>(Find("17/10"));
            Assert.Equal("=H1-X1", connector.GetName());
            Assert.Null(lines.TryGetLine<CableLine>(Find("17/10")));
            Assert.Null(lines.TryGetLine<FunctionLine>(null));
            // By child: 17/32 leads to its terminal line and the pin function 17/12 to the
            // connector, while 17/10 is no child of any line and gives null.
            Assert.Same(Line<TerminalLine>(lines, "=H1-X2:1[1]"), lines.TryGetLineByChild<FunctionLine>(Find("17/32")));
            Assert.Same(connector, lines.TryGetLineByChild<FunctionLine>(Find("17/12")));
            Assert.Null(lines.TryGetLineByChild<FunctionLine>(Find("17/10")));

            // the main article line, among the lines in the filter unless told otherwise
            var seal = connector.GetChildrenLines().OfType<AccessoryLine>().First();
            var mainArticle = connector.GetMainArticleLine();
            Assert.Equal("CON-3P", mainArticle.GetName());
            // Asked on a main article line, GetMainArticleLine gives that line back.
            Assert.Same(mainArticle, mainArticle.GetMainArticleLine());
            // This changes the shared line for the rest of the test. The default argument then
            // hides it, while passing false ignores the filter.
            mainArticle.IncludedInFilter = false;
            Assert.Null(connector.GetMainArticleLine());
            Assert.Same(mainArticle, connector.GetMainArticleLine(false));

            // category types by import type
            var connection = Line<ConnectionLine>(lines, "L1");
            // Categories follow the line kind: every connector-group type in GetTypes order,
            // TerminalsNonSelector for the terminal, Cables and CablesUnknown for the cable, Lines
            // for the connection, every non-graphical type for an accessory, and none for the
            // harness line.
            Assert.Equal(CategoryTypeExtension.GetTypes(type => type.IsInConnectorGroup()).ToArray(), connector.GetCategoryTypes());
            Assert.Equal(new[] { CategoryType.TerminalsNonSelector }, Line<TerminalLine>(lines, "=H1-X2:1[1]").GetCategoryTypes());
            Assert.Equal(new[] { CategoryType.Cables, CategoryType.CablesUnknown }, Line<CableLine>(lines, "=H1-W1").GetCategoryTypes());
            Assert.Equal(new[] { CategoryType.Lines }, connection.GetCategoryTypes());
            Assert.Equal(CategoryTypeExtension.GetAllNonGraphicalTypes().ToArray(), seal.GetCategoryTypes());
            Assert.Empty(connector.GetHarnessLine().GetCategoryTypes());

            // the function of a line, or of an article line's parent, and the pins of its children
            Assert.Same(Find("17/10"), seal.GetDataObjectFunction());
            Assert.Null(connection.GetDataObjectFunction());
            var pins = seal.GetPins();
            // The values are the pin functions 17/11 (pin 1) and 17/12; the last key holds both
            // connection points of pin 2, @2@a@0 and @2@b@0.
            Assert.Equal(new[] { "17/11", "17/12" }, pins.Values.Select(id => (string)id));
            Assert.Equal(new[] { "@2@a@0", "@2@b@0" }, pins.Keys.Last().Select(pin => pin.ToPinIdString()));
            Assert.Empty(connection.GetPins());

            // lines whose data matches data of another import
            var again = DataModelProject.Load();
            // The second load builds new objects, so a match can come only from equal data, not
            // from the same instance: its third connection, Connections[2], is expected to match
            // the WH line alone.
            Assert.Equal(new[] { "WH" }, lines.FilterDataModelsByData<ConnectionLine, Connection>(new[] { again.Connections[2] }).Select(line => line.GetName()));
        }

        [Fact]
        public void DataFinderTriesHarnessGuidThenObjectIdThenFullDt()
        {
            // The connector's main part gets the harness GUID G-X1.
            var functions = DataModelProject.Load(devices => devices.Replace("P20100_1=\"CON-3P\"", "P20100_1=\"CON-3P\" P20358_1=\"G-X1\"")).Functions;
            // Gives the found function's id as text, or null when nothing matches.
            string Find(Identity preImage) => (string)DataFinder<P8ObjectBase>.TryGetDatum<Function>(functions, preImage)?.FullObjectId;

            // The GUID wins: G-X1 gives the connector 17/10 although the object id and the DT
            // point elsewhere.
            Assert.Equal("17/10", Find(new Identity { HarnessProDGuid = "G-X1", FullObjectId = new FullObjectId(17, 20), FullDt = "=H1-W1" }));
            // An unknown GUID falls back to the object id 17/20, ahead of the DT =H1-X1.
            Assert.Equal("17/20", Find(new Identity { HarnessProDGuid = "G-X9", FullObjectId = new FullObjectId(17, 20), FullDt = "=H1-X1" }));
            // With no GUID and an unknown id 17/99, the DT =H1-X1 decides. With an empty DT too,
            // nothing is found.
            Assert.Equal("17/10", Find(new Identity { FullObjectId = new FullObjectId(17, 99), FullDt = "=H1-X1" }));
            Assert.Null(Find(new Identity { FullObjectId = new FullObjectId(17, 99) }));
            Assert.Null(DataFinder<P8ObjectBase>.TryGetDatum<Function>(functions, null));

            // a pin finds by its full DT only a pin-like function with one of its pin ids
            Assert.Equal("17/12", Find(new PinIdentity { FullDt = "=H1-X1", PinDesignation = "2", ConnectionPointDesignations = new[] { "b" } }));
            // The pin identity shares the DT =H1-X1 with the connector, yet pin 2 with point b
            // gives the pin function 17/12; pin 9 matches no pin-like function and gives null.
            Assert.Null(Find(new PinIdentity { FullDt = "=H1-X1", PinDesignation = "9" }));
        }

        /// <summary>
        /// Its defaults are empty strings and a default FullObjectId, so each case sets only the
        /// keys it tests. DisplayedDt always mirrors FullDt.
        /// </summary>
        private class Identity : IPlatformIdentifiable
        {
            public string HarnessProDGuid { get; set; } = string.Empty;

            public FullObjectId FullObjectId { get; set; } = new FullObjectId();

            public string FullDt { get; set; } = string.Empty;

            public string DisplayedDt => FullDt;
        }

        /// <summary>
        /// Adds the pin keys; the plug DT, coil index and level stay empty, so only the pin and
        /// connection point designations narrow the search.
        /// </summary>
        private class PinIdentity : Identity, IPinDesignation
        {
            public IEnumerable<string> ConnectionPointDesignations { get; set; } = new string[0];

            public string PinDesignation { get; set; } = string.Empty;

            public string PlugDT => string.Empty;

            public string ContactCoilIndex => string.Empty;

            public string Level => string.Empty;
        }
    }
}
