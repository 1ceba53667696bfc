using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Quadato.EplApi.DataModel.E3D;
using QUADATO.Harness.PlatformCore.DataModels;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.ProjectImport;
using Xunit;

namespace QUADATO.Harness.PlatformCore.Tests
{
    public class DataModelUpdateFilterTests
    {
        private static T Line<T>(IEnumerable<BaseLine> lines, string name) where T : BaseLine => DataModelProject.Line<T>(lines, name);

        private static List<BaseLine> FirstImport() => DataModelProject.Lines(DataModelProject.Load());

        // the second import: connector -A1-X3 and the terminals -X4 removed, the connector's seals down to one, connection L1 renamed
        private static PlatformObjects Changed() => DataModelProject.Load(
            devices => Regex.Replace(devices, ".*A1=\"17/(41|42|35|36)\".*\n", "").Replace("P20102_2=\"2\"", "P20102_2=\"1\""),
            connections => connections.Replace("P31011=\"L1\"", "P31011=\"L2\""));

        /// <summary>
        /// The quantity replaces the seals' "2" in the document, so Seals(2) yields the unchanged
        /// count.
        /// </summary>
        private static PlatformObjects Seals(int quantity) => DataModelProject.Load(devices => devices.Replace("P20102_2=\"2\"", $"P20102_2=\"{quantity}\""));

        /// <summary>
        /// Null old lines mean a first import. The occurrence id defaults to "occ " plus the line
        /// name; a finder returning null means the line has no occurrence.
        /// </summary>
        private static List<BaseLine> Update(List<BaseLine> oldLines, PlatformObjects project, Func<BaseLine, string> findOccurrenceId = null, bool allowRapid = true)
        {
            var settings = new ProjectImportSettings { AllowRapid = allowRapid };
            var newData = project.GetAllSupportedFunctionsAndConnections().ToList();
            return new DataModelUpdater(oldLines, null, newData, findOccurrenceId ?? (line => "occ " + line.GetName()), settings).Update();
        }

        /// <summary>
        /// Ceased seal lines only, named after their part.
        /// </summary>
        private static IEnumerable<CeasedLine> CeasedSeals(IEnumerable<BaseLine> lines) => lines.OfType<CeasedLine>().Where(line => line.GetName() == "SEAL-3P");

        [Fact]
        public void UpdateKeepsUserOptionsAndCeasesWhatIsGone()
        {
            var oldLines = FirstImport();
            var oldConnector = Line<FunctionLine>(oldLines, "=H1-X1");
            // The chained assignment sets all three options to true.
            oldConnector.Ignored = oldConnector.IsRapid = oldConnector.MarkedForDeletion = true;
            Line<ConnectionLine>(oldLines, "L1").Ignored = true;
            oldConnector.GetChildrenLines().OfType<AccessoryLine>().First().PlaceAccessoryGraphically = false;

            var lines = Update(oldLines, Changed());

            // matched lines keep the user's options, the renamed connection as well
            var connector = Line<FunctionLine>(lines, "=H1-X1");
            Assert.True(connector.Ignored && connector.IsRapid && connector.MarkedForDeletion);
            // L1 came back renamed L2 and still kept Ignored, so matching does not go by name
            // alone.
            Assert.True(Line<ConnectionLine>(lines, "L2").Ignored);
            Assert.False(connector.GetChildrenLines().OfType<AccessoryLine>().Single().PlaceAccessoryGraphically);
            // Options are not copied onto lines the user never changed.
            Assert.False(Line<FunctionLine>(lines, "=H1-X2").Ignored);

            // what is gone ceases under the matching new parent, or under its parent's ceased line, with the occurrence id
            var ceased = lines.OfType<CeasedLine>().ToList();
            // A ceased line stores the occurrence id in HarnessGuid, e.g. "occ BK" for the removed
            // wire BK.
            Assert.Equal(new[]
                {
                    "ConnectionCeasedLine BK (Wire) occ BK under =H1-W1",
                    "CeasedLine =H1-A1-X3 (Connector) occ =H1-A1-X3 under H1",
                    "CeasedLine =H1-X4 (TerminalStrip) occ =H1-X4 under H1",
                    "CeasedLine =H1-X4:1[1] (Terminal) occ =H1-X4:1[1] under =H1-X4",
                    "CeasedLine =H1-X4:2[2] (Terminal) occ =H1-X4:2[2] under =H1-X4",
                    "CeasedLine SEAL-3P (Accessory) occ SEAL-3P under =H1-X1"
                },
                ceased.Select(line => $"{line.GetType().Name} {line.GetName()} ({line.ImportType}) {line.HarnessGuid} under {line.GetParentLine().GetName()}"));
            Assert.All(ceased, line => Assert.Contains(line, line.GetParentLine().GetChildrenLines()));
            // The ceased seal hangs under the new connector line, not the old one.
            Assert.Same(connector, ceased.Last().GetParentLine());
            var wire = (ConnectionCeasedLine)ceased[0];
            // The ceased wire keeps the full names of both of its ends.
            Assert.Equal("=H1-X1:2:b > =H1-A1-X3:1", wire.SourceFullName + " > " + wire.TargetFullName);

            // a line without an occurrence does not cease
            Assert.DoesNotContain(Update(oldLines, Changed(), line => line.GetName() == "=H1-A1-X3" ? null : "occ").OfType<CeasedLine>(),
                line => line.GetName() == "=H1-A1-X3");
        }

        [Fact]
        public void UpdateMakesLinesRapidAsAllowRapidSays()
        {
            // on a first import lines of objects without a part become rapid when allowed
            foreach (var allowRapid in new[] { true, false })
            {
                var lines = Update(null, DataModelProject.Load(), allowRapid: allowRapid);
                Assert.Equal(allowRapid, Line<ConnectionLine>(lines, "L1").IsRapid);
                Assert.Equal(allowRapid, Line<TerminalLine>(lines, "=H1-X4:1[1]").IsRapid);
                // The connector has a part, so it is not made rapid even when rapid is allowed.
                Assert.False(Line<FunctionLine>(lines, "=H1-X1").IsRapid);
            }

            // a line made rapid stays rapid only while allowed
            var oldLines = FirstImport();
            Line<FunctionLine>(oldLines, "=H1-X1").IsRapid = true;
            // Rapid set by the user is dropped once AllowRapid is false; with it true it was kept
            // above.
            Assert.False(Line<FunctionLine>(Update(oldLines, Changed(), allowRapid: false), "=H1-X1").IsRapid);
        }

        [Fact]
        public void AccessoryResolverDecidesWhichAccessoriesCease()
        {
            // each piece placed by its quantity index; a ceased line keeps its occurrence
            string Occurrence(BaseLine line) => line is CeasedLine ceased ? ceased.HarnessGuid : line is AccessoryLine accessory ? "occ " + accessory.QuantityIndex : "occ";

            // accessories that are not placed do not cease
            Assert.Empty(CeasedSeals(Update(FirstImport(), Seals(1), line => line is AccessoryLine ? null : "occ")));

            // the last pieces cease when the quantity goes down
            var fewer = Update(DataModelProject.Lines(Seals(3)), Seals(1), Occurrence);
            Assert.Equal(new[] { "occ 1", "occ 2" }, CeasedSeals(fewer).Select(line => line.HarnessGuid));

            // a ceased line whose occurrence is gone is dropped
            Assert.Empty(CeasedSeals(Update(fewer, Seals(1), line => line is CeasedLine ? null : Occurrence(line))));

            // when a piece comes back, the oldest ceased line goes; the other one stays, under the new connector line
            var more = Update(fewer, Seals(2), Occurrence);
            var stays = CeasedSeals(more).Single();
            Assert.Equal("occ 2", stays.HarnessGuid);
            Assert.Same(Line<FunctionLine>(more, "=H1-X1"), stays.GetParentLine());

            // and goes, one import later, when all pieces are back
            Assert.Empty(CeasedSeals(Update(more, Seals(3), Occurrence)));
        }

        // added: connector =X5 outside any harness, cable -W2 without wires, direct connection D1 (function id 10),
        // cable connection RD of a cable that does not exist
        private static PlatformObjects FilterProject() => DataModelProject.Load(
            devices => devices.Replace("</QuadatoPxfRoot>",
                "<O17 A1=\"17/70\" A1381=\"103\" A1382=\"1\" A1383=\"1\" P20006=\"=X5\" P20005=\"=X5\" P20001=\"=X5\" />" +
                "<O17 A1=\"17/71\" A1381=\"101\" A1382=\"2\" A1383=\"4\" P20006=\"=X5\" P20005=\"=X5\" P20001=\"=X5:1\" P20030=\"1\" />" +
                "<O17 A1=\"17/25\" A1381=\"400\" A1382=\"1\" A1383=\"1\" P20006=\"=H1-W2\" P20005=\"=H1-W2\" P20001=\"=H1-W2\" P31143=\"H1\" /></QuadatoPxfRoot>"),
            connections => connections.Replace("</QuadatoPxfRoot>",
                "<O18 A1=\"18/8\" A1381=\"4\" A1382=\"1\" A1383=\"10\" P31143=\"H1\" P31142=\"0\" P31019=\"=H1-X1:2:a\" P31020=\"=X5:1\" P31011=\"D1\" />" +
                "<O18 A1=\"18/9\" A1381=\"4\" A1382=\"1\" A1383=\"1\" P20006=\"=H1-W9\" P31143=\"H1\" P31142=\"1\" P31004=\"RD\" P31019=\"=H1-X1:1\" P31020=\"=X5:1\" /></QuadatoPxfRoot>"));

        /// <summary>
        /// A line followed by all of its descendants.
        /// </summary>
        private static IEnumerable<BaseLine> Tree(BaseLine line) => line.GetChildrenLinesRecursive().Prepend(line);

        /// <summary>
        /// Ordinal sorting makes the comparison ignore line order; duplicate names stay in, so
        /// counts still have to match.
        /// </summary>
        private static IEnumerable<string> Sorted(IEnumerable<BaseLine> lines) => DataModelProject.Describe(lines).OrderBy(name => name, StringComparer.Ordinal);

        [Fact]
        public void FilterKeepsTheChosenHarnessesWithoutIncompleteCablesAndDirectConnections()
        {
            var lines = DataModelProject.Lines(FilterProject());
            // SetupFilterFlag marks the lines first; FilterDataModelsByFilterFlag below reads
            // those marks.
            DataFilter.SetupFilterFlag(lines, new ProjectImportFilter { Harnesses = { "H1" } });

            // The top-level H1 line and everything below it; Distinct counts a line reached twice
            // only once.
            var harness = lines.OfType<HarnessLine>().Where(line => line.GetName() == "H1" && line.GetParentLine() == null).SelectMany(Tree).Distinct();
            var dropped = new[] { "=H1-W2", "RD", "D1" }.SelectMany(name => Tree(lines.OfType<ObjectLine>().Single(line => line.GetName() == name)));
            // Expected: all of H1 except the subtrees of the cable without wires, of the
            // connection to the missing cable W9, and of the direct connection D1.
            Assert.Equal(Sorted(harness.Except(dropped)), Sorted(DataFilter.FilterDataModelsByFilterFlag(lines)));
        }

        [Fact]
        public void FilterSettingsLetMoreLinesIn()
        {
            // the connector -X1 is placed in layout space LS1
            var project = FilterProject();
            var layoutSpace = new HpDLayoutSpace(new InstallationSpace { VisibleName = "LS1" });
            // Gives the connector a 3D item with article CON-3P, index 1, in layout space LS1.
            project.Functions.Single(function => (string)function.FullObjectId == "17/10").Associated3DFunctions.Add(
                new HpDEnclosureItem { Articles = new ArticleList { new Article { PartNumber = "CON-3P", Index = 1 } }, LayoutSpace = layoutSpace });

            List<string> Kept(ProjectImportFilter filter)
            {
                // Lines are rebuilt on every call so that filter flags from one filter do not
                // carry into the next.
                var lines = DataModelProject.Lines(project);
                DataFilter.SetupFilterFlag(lines, filter);
                return DataModelProject.Describe(DataFilter.FilterDataModelsByFilterFlag(lines)).ToList();
            }

            // =X5 belongs to no harness, so choosing a harness alone leaves it out.
            Assert.DoesNotContain("FunctionLine =X5", Kept(new ProjectImportFilter { Harnesses = { "H2" } }));
            Assert.Contains("FunctionLine =X5", Kept(new ProjectImportFilter { Harnesses = { "H2" }, IncludeObjectsNotInHarness = true }));
            // D1 is a direct connection and comes in only with IncludeDirectConnections.
            Assert.Contains("ConnectionLine D1", Kept(new ProjectImportFilter { Harnesses = { "H1" }, IncludeDirectConnections = true }));

            // objects in a chosen layout space come in without their harness, if the Pro Panel settings import connectable objects
            var inLayoutSpace = new ProjectImportFilter { Harnesses = { "H2" }, LayoutSpaces = { "LS1" } };
            var kept = Kept(inLayoutSpace);
            Assert.Contains("FunctionLine =H1-X1", kept);
            Assert.Contains("MainArticleLine CON-3P", kept);
            Assert.DoesNotContain("FunctionLine =H1-X2", kept);
            Assert.DoesNotContain("HarnessLine H1", kept);
            // The same filter object is changed in place; with these settings the connector no
            // longer comes in through its layout space.
            inLayoutSpace.ProPanelImportSettings.Initialize(false, false, true, true, true, true, true, true);
            Assert.DoesNotContain("FunctionLine =H1-X1", Kept(inLayoutSpace));
        }
    }
}
