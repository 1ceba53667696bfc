/*
 * Round-trips object graphs through the persistence serializer, using XML text in memory, and
 * checks that values and object identity survive. BuildProject assembles a small linked graph of
 * functions, connections and 3D objects. The tests save that graph either as platform data
 * together with its panel data-model lines or as a PlatformObjects container, load it, and check
 * that every reference resolves to the loaded instance rather than to a copy. Two further tests
 * feed edited or hand-written XML: unknown keys are skipped, with a trace message for some of
 * them, an older layout still loads, and an unknown type name throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using QUADATO.Harness.Common.Persistence.Serialization;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.Core.MultiLanguage;
using QUADATO.Harness.Core.Props;
using QUADATO.Harness.MathLib;
using QUADATO.Harness.PlatformCore.DataModels;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.ProjectImport;
using Xunit;
using PlatformDataModel = QUADATO.Harness.PlatformCore.PlatformData.PlatformData;

namespace QUADATO.Harness.PlatformCore.Tests
{
    public class SerializerTests
    {
        /// <summary>
        /// Holds the built objects by role so tests can compare loaded objects with their sources.
        /// </summary>
        private sealed class Project
        {
            public Function Device { get; set; }
            public Function Pin { get; set; }
            public Function Cable { get; set; }
            public Function Harness { get; set; }
            public Connection Wire { get; set; }
            public CableConnection CableWire { get; set; }
            public HpDLayoutSpace Space { get; set; }
            public HpDEnclosureItem Item { get; set; }

            /// <summary>
            /// This order is the order in which objects are saved, and the loaded list's types are
            /// compared against it.
            /// </summary>
            public List<P8ObjectBase> All => new List<P8ObjectBase> { Harness, Device, Pin, Cable, Wire, CableWire, Space, Item };
        }

        // What FunctionsGrouping and the 3D import produce: a connector with a pin, a cable, a harness,
        // a wire from the pin, a cable wire, and an enclosure item placed in a layout space.
        private static Project BuildProject()
        {
            // The device's text has leading and trailing spaces, a line break, XML special
            // characters and quotes; DisplayedDt is one space and HarnessName null, so the round
            // trip must keep each of these exactly as set.
            var p = new Project
            {
                Harness = new Function { FullDt = "=H1", FunctionCategory = 22, HarnessName = "H1" },
                Device = new Function { FullDt = "=A+B-X1", FunctionCategory = 103, FunctionGroup = 1, VisibleName = " X1\r\n<plug> & \"1\" ", DisplayedDt = " ", HarnessName = null },
                Cable = new Function { FullDt = "=A+B-W1", FunctionCategory = 400 },
                Wire = new Connection { FullDt = "=A+B-X1:1", ConnectionDesignation = "wire1", PageType = PageType.Circuit },
                CableWire = new CableConnection { ConnectionNumber = "BK", FullObjectId = new FullObjectId(18, 77) },
                Space = new HpDLayoutSpace(),
                Item = new HpDEnclosureItem { MainHandlePosition = new Point3(1 / 3f, 2.5f, float.NaN) }
            };
            p.Device.FullObjectId = new FullObjectId(17, 42);
            // Language-tagged texts separated by ';'.
            p.Device.FunctionText = new MultiLangString("de_DE@Stecker;en_US@Plug;", ';');
            p.Device.TerminalLevelDesignations.Add("1", "L1");
            p.Device.MainArticle.PartNumber = "CONN-4";
            // A double with many digits, later compared bit for bit so any rounding through text
            // would fail.
            p.Device.MainArticle.SubsetLength = new ValueHolder(0.84551240822557006, "m");
            p.Device.Associated3DFunctions.Add(p.Item);
            // The pin shares the device's FullDt and is linked in both directions: Parent here,
            // Children just below.
            p.Pin = new Function { FullDt = "=A+B-X1", FunctionCategory = 101, Parent = p.Device };
            p.Pin.PinProperties.Add(new PinID("1", "X1", "", "2", "a"));
            p.Device.Children.Add(p.Pin);
            // The wire's source end references the pin, a reference that must be re-bound after
            // loading.
            p.Wire.SourceConnectionEnd.Function = p.Pin;
            p.Wire.SourceConnectionEnd.ConnectionPointDesignation = "a";
            p.CableWire.CableDefinition = p.Cable;
            p.Item.LayoutSpace = p.Space;
            return p;
        }

        /// <summary>
        /// Save returns the XML as text so a test can edit it by string replacement before loading
        /// it.
        /// </summary>
        private static string Save(object value)
        {
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(value, stream);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static T Load<T>(string xml)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                return Serializer.Deserialize<T>(stream, SerializeFormat.Serializer);
            }
        }

        [Fact]
        public void PlatformDataComesBackWithItsReferencesBoundToTheLoadedObjects()
        {
            Project project = BuildProject();
            var data = new PlatformDataModel { P8ImportedObjects = new P8ObjectBaseList(project.All) };
            // The data-model lines adapted from the objects are saved too, so references from
            // lines to objects are checked after loading.
            data.P8PanelDataModels.AddRange(new DataModelAdaptor().Adapt(data.P8ImportedObjects));

            var loaded = Load<PlatformDataModel>(Save(data));

            // Loaded objects are new instances, so they are found by category instead of by
            // reference.
            Function[] functions = loaded.P8ImportedObjects.OfType<Function>().ToArray();
            Function device = functions.Single(f => f.FunctionCategory == 103);
            Function pin = functions.Single(f => f.FunctionCategory == 101);
            Function cable = functions.Single(f => f.FunctionCategory == 400);
            Assert.Equal(project.All.Select(o => o.GetType()), loaded.P8ImportedObjects.Select(o => o.GetType()));
            Assert.Equal(" X1\r\n<plug> & \"1\" ", device.VisibleName);
            Assert.Equal(" ", device.DisplayedDt);
            Assert.Null(device.HarnessName);
            Assert.Equal(new FullObjectId(17, 42), device.FullObjectId);
            Assert.Equal(project.Device.FunctionText.GetCurrent(), device.FunctionText.GetCurrent());
            Assert.Equal("L1", device.TerminalLevelDesignations["1"]);
            Assert.Equal("CONN-4", device.MainArticle.PartNumber);
            Assert.Equal("m", device.MainArticle.SubsetLength.UnitId);
            // Comparing the raw bits catches any loss of precision that a plain equality might
            // hide.
            Assert.Equal(BitConverter.DoubleToInt64Bits(0.84551240822557006), BitConverter.DoubleToInt64Bits(device.MainArticle.SubsetLength.Value));
            Assert.Equal(new PinID("1", "X1", "", "2", "a"), pin.PinProperties.Single());
            var wire = loaded.P8ImportedObjects.OfType<Connection>().Single(c => !(c is CableConnection));
            var cableWire = loaded.P8ImportedObjects.OfType<CableConnection>().Single();
            Assert.Equal(PageType.Circuit, wire.PageType);
            Assert.Equal("a", wire.SourceConnectionEnd.ConnectionPointDesignation);
            var item = loaded.Function3Ds.OfType<HpDEnclosureItem>().Single();
            // The same bitwise check for the float 1/3.
            Assert.Equal(BitConverter.ToInt32(BitConverter.GetBytes(1 / 3f), 0), BitConverter.ToInt32(BitConverter.GetBytes(item.MainHandlePosition.X), 0));
            Assert.Equal(2.5f, item.MainHandlePosition.Y);
            Assert.True(float.IsNaN(item.MainHandlePosition.Z));

            // AfterDeserialize re-binds the references to the loaded objects
            Assert.Same(device, pin.Parent.GetReference());
            Assert.Same(pin, device.Children.Single());
            Assert.Same(pin, wire.SourceConnectionEnd.Function.GetReference());
            Assert.Same(cable, cableWire.CableDefinition.GetReference());
            Assert.Same(loaded.Function3Ds.OfType<HpDLayoutSpace>().Single(), item.LayoutSpace.GetReference());
            Assert.Same(item, device.Associated3DFunctions.Single().GetReference());

            Assert.Equal(data.P8PanelDataModels.Select(l => l.GetType()), loaded.P8PanelDataModels.Select(l => l.GetType()));
            // PinLine also counts as a FunctionLine, so pin lines are excluded to find the
            // device's own line.
            FunctionLine deviceLine = loaded.P8PanelDataModels.OfType<FunctionLine>().Single(l => l.GetDataObject() == device && !(l is PinLine));
            PinLine pinLine = loaded.P8PanelDataModels.OfType<PinLine>().Single();
            var pinParentLine = loaded.P8PanelDataModels.OfType<PinParentLine>().Single();
            var articleLine = loaded.P8PanelDataModels.OfType<MainArticleLine>().Single(l => l.GetParentLine() == deviceLine);
            Assert.Same(pin, pinLine.Function.GetReference());
            Assert.Same(pinParentLine, pinLine.GetParentLine());
            Assert.Same(pinLine, pinParentLine.GetChildrenLines().Single());
            Assert.Contains(pinParentLine, deviceLine.GetChildrenLines());
            Assert.Same(device.MainArticle, articleLine.Article.GetReference());
            Assert.Same(cableWire, loaded.P8PanelDataModels.OfType<ConnectionLine>().Single(l => l.IsCableConnection).Connection.GetReference());
            Assert.Equal("=A+B-W1", loaded.P8PanelDataModels.OfType<CableLine>().Single().GetName());

            // a reference list that the constructor set up is filled in place, so a loaded line still takes new children
            deviceLine.AddChildrenLine(pinLine);
            Assert.Contains(pinLine, deviceLine.GetChildrenLines());
        }

        [Fact]
        public void PlatformObjectsComeBackWithSharedFunctionsChildrenAndReferences()
        {
            Project project = BuildProject();
            // The same Function instances appear in several lists, and after loading each list
            // must point at one shared loaded instance.
            var objects = new PlatformObjects
            {
                Functions = new List<Function> { project.Harness, project.Device, project.Pin, project.Cable },
                ParentFunctions = new List<Function> { project.Device },
                ArtificialFunctions = new List<Function>(),
                Harnesses = new List<Function> { project.Harness },
                Connections = new List<Connection> { project.Wire, project.CableWire },
                Functions3D = new HpDFunction3DList { project.Space, project.Item }
            };

            var loaded = Load<PlatformObjects>(Save(objects));

            // Device and pin share a FullDt, so they are told apart by position in the list.
            Assert.Equal(new[] { "=H1", "=A+B-X1", "=A+B-X1", "=A+B-W1" }, loaded.Functions.Select(f => f.FullDt));
            Assert.Same(loaded.Functions[1], loaded.ParentFunctions.Single());
            Assert.Same(loaded.Functions[0], loaded.Harnesses.Single());
            Assert.Empty(loaded.ArtificialFunctions);
            Assert.Same(loaded.Functions[2], loaded.ParentFunctions[0].Children.Single());
            Assert.Same(loaded.Functions[1], loaded.Functions[2].Parent.GetReference());
            Assert.Same(loaded.Functions[2], loaded.Connections[0].SourceConnectionEnd.Function.GetReference());
            Assert.Same(loaded.Functions[3], ((CableConnection)loaded.Connections[1]).CableDefinition.GetReference());
            Assert.Same(loaded.Functions3D[0], ((HpDEnclosureItem)loaded.Functions3D[1]).LayoutSpace.GetReference());
            Assert.Same(loaded.Functions3D[1], loaded.Functions[1].Associated3DFunctions.Single().GetReference());
            Assert.Contains(loaded.Functions[2], loaded.GetAllSupportedFunctionsAndConnections());
            // A container holding only connections still reports both of them.
            Assert.Equal(2, new PlatformObjects { Connections = loaded.Connections }.GetAllSupportedFunctionsAndConnections().Count);
        }

        [Fact]
        public void ProjectImportSettingsComeBackAndOldOrUnknownFieldsAreSkipped()
        {
            var settings = new ProjectImportSettings
            {
                ImportPath = "C:\\Projects\\Plant.hpdex",
                ProjectDateTime = new DateTime(2024, 5, 6, 7, 8, 9, 123, DateTimeKind.Local),
                AutoResolveWires = false,
                ProPanelImportWires = false,
                SelectedLayoutSpaces = new LayoutSpacesList(new[] { "LS1", "LS2" })
            };
            settings.ImportFilter.Harnesses.Add("H1");
            settings.ImportFilter.IncludeDirectConnections = true;
            settings.ImportFilter.ProPanelImportSettings.Initialize(false, true, false, true, true, true, true, false);
            // Two keys that the loader does not know are inserted before the AutoResolveWires
            // value; the test expects only 'nolonger' to be logged.
            string xml = Save(settings).Replace("<value key=\"autoreswrs\">",
                "<value key=\"cssens\">true</value><value key=\"nolonger\">1</value><value key=\"autoreswrs\">");

            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            // The listener is attached only around the load and removed in finally, so a failing
            // load does not leave it in the global list.
            Trace.Listeners.Add(listener);
            ProjectImportSettings loaded;
            try
            {
                loaded = Load<ProjectImportSettings>(xml);
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            Assert.Equal("C:\\Projects\\Plant.hpdex", loaded.ImportPath);
            Assert.Equal(settings.ExchangeFileType, loaded.ExchangeFileType);
            // The value is expected back with its milliseconds and its Local kind.
            Assert.Equal(settings.ProjectDateTime, loaded.ProjectDateTime);
            Assert.Equal(DateTimeKind.Local, loaded.ProjectDateTime.Kind);
            Assert.False(loaded.AutoResolveWires);
            Assert.False(loaded.ProPanelImportWires);
            Assert.True(loaded.ProPanelImportEnclosure);
            Assert.IsType<LayoutSpacesList>(loaded.SelectedLayoutSpaces);
            Assert.Equal(new[] { "LS1", "LS2" }, loaded.SelectedLayoutSpaces);
            Assert.Equal(new[] { "H1" }, loaded.ImportFilter.Harnesses);
            Assert.True(loaded.ImportFilter.IncludeDirectConnections);
            Assert.Equal(new[] { ProPanelGeometryCategory.BusBar, ProPanelGeometryCategory.MountingRail, ProPanelGeometryCategory.MountingPanel, ProPanelGeometryCategory.WireDuct },
                loaded.ImportFilter.ProPanelImportSettings.CategoriesToImport.ToArray());
            Assert.True(loaded.ImportFilter.ProPanelImportSettings.AutoPlaceConnectableObjects);
            Assert.Contains("'nolonger'", log.ToString());
            Assert.DoesNotContain("cssens", log.ToString());
        }

        [Fact]
        public void AnOlderPlatformDataFileWithTheRemovedF3DsFieldStillLoads()
        {
            // An older layout: 3D objects stored under the key f3Ds, and an imported-objects list
            // that starts with a null entry; the item points to its layout space by refId matching
            // the space's persistentId.
            const string xml =
                "<serialized><object type='platformdata'>" +
                "<object key='f3Ds'>" +
                "<object type='hpdlayoutspace'><value key='persistentId'>ls</value></object>" +
                "<object type='hpdencitem'><value key='persistentId'>item</value><object key='layoutspace'><value key='refId'>ls</value></object></object>" +
                "</object>" +
                "<object key='p8importobjs'><null/><object type='funccl'><value key='fulldt'>=X1</value></object></object>" +
                "</object></serialized>";

            var loaded = Load<PlatformDataModel>(xml);

            Assert.Equal("=X1", loaded.P8ImportedObjects.OfType<Function>().Single().FullDt);
            // The 3D objects from the old key end up in Function3Ds in their stored order.
            Assert.Equal(new[] { "ls", "item" }, loaded.Function3Ds.Select(f => f.PersistentId));
            Assert.Same(loaded.Function3Ds.First(), loaded.Function3Ds.OfType<HpDEnclosureItem>().Single().LayoutSpace.GetReference());

            // An unknown type name makes loading throw InvalidDataException instead of skipping
            // the object.
            Assert.Throws<InvalidDataException>(() => Load<PlatformDataModel>("<serialized><object type='nosuchclass'/></serialized>"));
        }
    }
}
