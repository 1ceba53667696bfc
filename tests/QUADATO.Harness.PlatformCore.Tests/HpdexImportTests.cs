using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.Extensions;
using QUADATO.Harness.PlatformCore.ImportParser;
using QUADATO.Harness.PlatformCore.P8Objects;
using Xunit;

namespace QUADATO.Harness.PlatformCore.Tests
{
    public class HpdexImportTests
    {
        /// <summary>
        /// Parsed once for the whole class from a freshly written exchange file. Every test reads
        /// the same objects, so no test may change them.
        /// </summary>
        private static readonly PlatformObjects Project = new P8ImportParser().LoadPlatformProjectData(HpdexTestProject.Create());

        /// <summary>
        /// Single fails when no function or more than one carries the id, so a duplicated id in the
        /// data breaks every test that uses it. The string form is type and object id: "17/10" is
        /// type 17, object 10.
        /// </summary>
        private static Function Find(string objectId) => Project.Functions.Single(f => (string)f.FullObjectId == objectId);

        private static IEnumerable<string> Ids(IEnumerable<P8ObjectBase> objects) => objects.Select(o => (string)o.FullObjectId);

        /// <summary>
        /// Invalid articles are skipped. Each entry is the part number followed by its allocation,
        /// e.g. "CON-3P MainPart".
        /// </summary>
        private static IEnumerable<string> Parts(Function function) =>
            function.Articles.Where(a => a.IsValid).Select(a => a.PartNumber + " " + a.PartNumberType);

        [Fact]
        public void LoadImportFilterGivesTheHarnessNames()
        {
            Assert.Equal(new[] { "H1", "H2" }, new P8ImportParser().LoadImportFilter(HpdexTestProject.Create()).Harnesses);
        }

        [Fact]
        public void FunctionsAreGroupedIntoDevices()
        {
            // the connector is the parent of its pins (not of the one on an overview page) and keeps its main part and accessory;
            // the pins' parts become accessories
            var connector = Find("17/10");
            Assert.Equal(new[] { "17/11", "17/12" }, Ids(connector.Children));
            Assert.Same(connector, (Function)Find("17/12").Parent);
            Assert.Equal(new[] { "CON-3P MainPart", "SEAL-3P Accessories" }, Parts(connector));
            Assert.Equal(new[] { "CONTACT-M Accessories" }, Parts(Find("17/11")));

            // the cable definition is the parent of its wires and shield and collects their parts as accessories
            var cable = Find("17/20");
            Assert.Equal(new[] { "17/21", "17/22", "17/23" }, Ids(cable.Children));
            Assert.Equal(new[] { "CABLE-2X0.5 MainPart", "SLEEVE-6 Accessories", "WIRE-0.5-BK Accessories" }, Parts(cable));

            // the terminal strip is the parent of one device per device position, whose children are the terminals of its levels;
            // the strip's own part becomes an accessory
            var strip = Find("17/30");
            // Each device position is appended to the strip's tag and gives one child, in position
            // order.
            Assert.Equal(new[] { "=H1-X2:1", "=H1-X2:2" }, strip.Children.Select(t => t.FullDtWithDevicePosition));
            Assert.All(strip.Children, t => Assert.Same(strip, (Function)t.Parent));
            var twoLevels = strip.Children[0];
            Assert.Equal(new[] { "17/31", "17/32" }, Ids(twoLevels.Children));
            // Both levels carry the designation "1", so the connection test can tell them apart
            // only by level.
            Assert.Equal(new Dictionary<string, string> { { "1", "1" }, { "2", "1" } }, twoLevels.TerminalLevelDesignations);
            Assert.Equal("TERM-2L", twoLevels.PartNumber);
            Assert.Equal(new[] { "17/33" }, Ids(strip.Children[1].Children));
            Assert.Equal(new[] { "RAIL-35 Accessories" }, Parts(strip));

            // terminals at several device positions without a strip get an artificial one
            var madeStrip = Project.ParentFunctions.Single(f => f.FullDt == "=H1-X4");
            Assert.Equal((int)FuncDefCategory.TerminalStrip, madeStrip.FunctionCategory);
            Assert.True(madeStrip.FullObjectId.IsArtificial);
            Assert.Equal(new[] { "17/35", "17/36" }, Ids(madeStrip.Children.SelectMany(t => t.Children)));

            // the black box's part goes to the one device that its tag encloses
            var enclosed = Find("17/41");
            Assert.Equal("ECU-100", enclosed.PartNumber);
            Assert.Equal("V2", enclosed.PartVariant);

            Assert.Contains(connector, Project.ParentFunctions);
            Assert.Contains(cable, Project.ParentFunctions);
            Assert.Contains(strip, Project.ParentFunctions);
            // Only top-level groups are listed, so nothing with a parent may appear.
            Assert.DoesNotContain(Project.ParentFunctions, f => f.Parent != null);
            Assert.Equal(new[] { "17/1", "17/2" }, Ids(Project.Harnesses));

            // each group comes once, the made strip as well as a connector without a part whose pin has one
            var functions = new FunctionParser().ParseFunctions(XDocument.Parse(File.ReadAllText(HpdexTestProject.DataPath(HpdexTestProject.Devices))
                .Replace("P20001=\"=H1-A1-X3:1\"", "P20001=\"=H1-A1-X3:1\" P20100_1=\"CONTACT-F\" P20904_1=\"0\""))).GetOnlyValidP8Objects().ToList();
            // Grouping runs directly here, without the import parser, on the valid functions only.
            var groups = FunctionsGrouping.GroupFunctionsToHarnessObjects(functions);
            Assert.Contains(groups, f => f.FullDt == "=H1-X4");
            Assert.Equal(groups.Distinct(), groups);
        }

        [Fact]
        public void ConnectionsJoinFunctionsAndConnectionPoints()
        {
            Assert.Equal(new[] { "18/1", "18/2", "18/3" }, Ids(Project.Connections));

            // found by the object ids of its ends: the target is level 2 of a terminal whose levels have the same name
            var direct = Project.Connections[0];
            Assert.IsNotType<CableConnection>(direct);
            Assert.Same(Find("17/11"), direct.SourceConnectionEnd.Function.GetReference());
            Assert.Equal("", direct.SourceConnectionEnd.ConnectionPointDesignation);
            Assert.Same(Find("17/32"), direct.TargetConnectionEnd.Function.GetReference());
            Assert.Equal("5 mm", direct.SourceConnectionEnd.StrippingLength);
            Assert.Equal("L1", direct.ConnectionDesignation);

            // found by the names of its ends, carrying its cable definition
            var cable = Assert.IsType<CableConnection>(Project.Connections[1]);
            Assert.Same(Find("17/12"), cable.SourceConnectionEnd.Function.GetReference());
            Assert.Equal("b", cable.SourceConnectionEnd.ConnectionPointDesignation);
            Assert.Same(Find("17/42"), cable.TargetConnectionEnd.Function.GetReference());
            Assert.Same(Find("17/20"), cable.CableDefinition.GetReference());
            Assert.Equal("BK", cable.ConnectionNumber);
            Assert.Equal("a", Project.Connections[2].SourceConnectionEnd.ConnectionPointDesignation);

            // an exchange file without a connection document
            var devicesOnly = new P8ImportParser().LoadPlatformProjectData(HpdexTestProject.Create(connectionsFile: null));
            Assert.Empty(devicesOnly.Connections);
            Assert.Equal(Ids(Project.Functions), Ids(devicesOnly.Functions));
        }

        [Fact]
        public void InvalidFunctionsTakeNoPartInTheGrouping()
        {
            // marked for deletion, placed on an overview page, of an unsupported category: read, but left alone
            // (the connections to them, 18/4 to 18/6, are dropped as well as 18/7 to a device that does not exist)
            foreach (var id in new[] { "17/50", "17/51", "17/13", "17/60" })
            {
                var function = Find(id);
                Assert.Null(function.Parent);
                Assert.Empty(function.Children);
                Assert.DoesNotContain(function, Project.ParentFunctions);
            }
            Assert.True(Find("17/51").MarkedForDeletion);
            Assert.Equal(PageType.Overview, Find("17/13").PageType);
            Assert.Equal(PageType.Circuit, Find("17/10").PageType);
        }

        [Fact]
        public void PropertiesAreRead()
        {
            var connector = Find("17/10");
            Assert.Equal(17, connector.FullObjectId.P8TypeId);
            Assert.Equal(10, connector.FullObjectId.P8ObjectId);
            // FullObjectId compares by value here.
            Assert.Equal(new FullObjectId(18, 2), Project.Connections[1].FullObjectId);
            Assert.Equal(2, connector.Articles[1].Quantity);

            // The UI culture is per thread and picks the language of the function text. It is
            // restored in finally so later tests on this thread keep their culture.
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                Assert.Equal("Connector", connector.FunctionText.GetCurrent());
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                Assert.Equal("Stecker", connector.FunctionText.GetCurrent());
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }

            var cableLength = Find("17/20").MainArticle.SubsetLength;
            Assert.Equal(1.5, cableLength.Value);
            Assert.Equal("m", cableLength.UnitId);
            // ToString joins the value and the unit.
            Assert.Equal("250 mm", Find("17/21").Articles[0].SubsetLength.ToString());
            Assert.Equal(new[] { "a", "b" }, Find("17/12").ConnectionPointDesignations);
        }

        [Fact]
        public void UnreadableFilesGiveNull()
        {
            var parser = new P8ImportParser();
            // A missing file gives null rather than an exception.
            Assert.Null(parser.LoadPlatformProjectData(Path.Combine(Path.GetTempPath(), "missing.hpdex")));
            // The plain device XML is not an .hpdex, so no import filter is read from it.
            Assert.Null(parser.LoadImportFilter(HpdexTestProject.DataPath(HpdexTestProject.Devices)));

            var notGzip = Path.Combine(Path.GetTempPath(), "hpdex-test-plain.hpdex");
            // The same content under a .hpdex name, so only the missing gzip layer makes it fail.
            File.Copy(HpdexTestProject.DataPath(HpdexTestProject.Devices), notGzip, true);
            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            // Trace listeners are process wide. The listener is removed in finally so output from
            // other tests does not reach this log.
            Trace.Listeners.Add(listener);
            try
            {
                Assert.Null(parser.LoadPlatformProjectData(notGzip));
                // Flush so that all traced text is in the StringWriter before it is read.
                listener.Flush();
                Assert.Contains("[Error] Wrong import file format", log.ToString());
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }
    }
}
