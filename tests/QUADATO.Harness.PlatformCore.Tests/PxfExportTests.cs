/*
 * Checks export of data-model lines to the PXF exchange XML. The first test loads a data-model
 * project, gives one connection a part and marks one function line for deletion. It collects the
 * non-null PXF items of each function and connection line and builds a root whose configuration
 * holds one property definition per attribute name used. It then encodes the document and compares
 * element names, attributes and definitions with expected text. The second test checks single
 * elements: which attributes are written, when an element is valid, indexed property names, and
 * that long names and values survive encoding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using QUADATO.Harness.PlatformCore.DataModels;
using QUADATO.Harness.PlatformCore.DataModels.Extensions;
using QUADATO.Harness.PlatformCore.ProjectProperties;
using QUADATO.Harness.PlatformCore.Pxf;
using QUADATO.Harness.PlatformCore.XmlElements;
using Xunit;

namespace QUADATO.Harness.PlatformCore.Tests
{
    public class PxfExportTests
    {
        /// <summary>
        /// Attributes are joined in document order, so each expected string below also fixes the
        /// attribute order.
        /// </summary>
        private static string Attributes(XElement element) => string.Join(" ", element.Attributes().Select(attribute => attribute.Name + "=" + attribute.Value));

        [Fact]
        public void FunctionAndConnectionLinesAreExportedAsPxfDocument()
        {
            // connection L1 gets a part
            var lines = DataModelProject.Lines(DataModelProject.Load(connections: connections => connections.Replace(
                "P31011=\"L1\"", "P31011=\"L1\" P20100_1=\"WIRE-1\" P20904_1=\"0\"")));
            DataModelProject.Line<FunctionLine>(lines, "=H1-X1").MarkedForDeletion = true;

            // A converter can return null items, so these are removed before counting.
            var exported = lines.Where(line => line is FunctionLine || line is ConnectionLine).Cast<ObjectLine>()
                .Select(line => new { Line = line, Items = line.GetPxfConverter().ExportPxfItems().Where(item => item != null).ToList() }).ToList();

            // no items for lines with an artificial object id (harness, terminal strip and terminals made by the import)
            Assert.All(exported.Where(export => export.Line.FullObjectId.IsArtificial), export => Assert.Empty(export.Items));
            var items = exported.SelectMany(export => export.Items).ToList();
            // Together with the previous check, every line with a real object id is expected to
            // contribute items, one per line on the whole.
            Assert.Equal(exported.Count(export => !export.Line.FullObjectId.IsArtificial), items.Count);

            var root = new PxfRoot();
            // The configuration is added first, so it is the root's first child; the item elements
            // are read after skipping it.
            root.AddElement(root.Config);
            // Ordinal ordering makes the definition order fixed, which is why the A entries come
            // before the P entries in the expected list.
            foreach (var name in items.SelectMany(item => item.Attributes.Keys).Distinct().OrderBy(name => name, StringComparer.Ordinal))
            {
                // The lookup also resolves indexed names such as P20100_1 into a property carrying
                // that index.
                root.Config.AddDefinition(P8PropertyIds.GetP8PropertyByName(name));
            }
            items.ForEach(root.AddElement);
            var document = new XDocument(root.ToXElement());
            var encoded = PXFExportImport.EncodeDocument(document);

            // the codec stand-in passes names and values through unchanged
            Assert.Equal(document.ToString(), encoded.ToString());
            Assert.Equal("QuadatoPxfRoot", encoded.Root.Name.LocalName);
            Assert.Equal("2.9.14007 1.23 1.7.14007 9153 ~data_configurator DataConfiguratorMacro",
                string.Join(" ", new[] { "Version", "PxfVersion", "SchemaVersion", "ConfigurationFlags", "Name", "Type" }.Select(name => (string)encoded.Root.Attribute(name))));

            // a definition for each attribute that the items use
            Assert.Equal(new[]
                {
                    "XMemberDataEntry A1 60001 ", "XMemberDataEntry A1381 61381 ", "XMemberDataEntry A1382 61382 ", "XMemberDataEntry A1383 61383 ",
                    "XPropertyEntry P20006 20006 ", "XPropertyEntry P20100_1 20100 1", "XPropertyEntry P20186 20186 ", "XPropertyEntry P31004 31004 ",
                    "XPropertyEntry P31019 31019 ", "XPropertyEntry P31020 31020 ", "XPropertyEntry P31142 31142 "
                },
                encoded.Root.Element("DataConfiguration").Elements().Select(entry =>
                    $"{entry.Name.LocalName} {(string)entry.Attribute("Name")} {(string)entry.Attribute("ID")} {(string)entry.Attribute("Index")}"));

            // O17 for a function line, O18 for connection lines: source and target with the P8 separators, the association,
            // the part number but for cable connections, whose color or number is given instead
            var elements = encoded.Root.Elements().Skip(1).ToList();
            // Items keep the order in which the lines produced them.
            Assert.Equal(items.Select(item => item.Name + " " + item.Attributes["A1"]), elements.Select(element => element.Name.LocalName + " " + (string)element.Attribute("A1")));
            // Single throws if an object id appears on more than one element.
            XElement Element(string id) => elements.Single(element => (string)element.Attribute("A1") == id);
            Assert.Equal("A1=17/10 A1381=103 A1382=1 A1383=1 P20006==H1-X1 P20100_1=CON-3P P20186=true", Attributes(Element("17/10")));
            Assert.Equal("O17", Element("17/10").Name.LocalName);
            // This is connection L1, which carries the WIRE-1 part number written into the
            // project's connections text at load.
            Assert.Equal("A1=18/1 A1381=4 A1382=1 A1383=1 P20100_1=WIRE-1 P20186=false P31019==H1-X1:1 P31020==H1-X2:1 P31142=0", Attributes(Element("18/1")));
            Assert.Equal("A1=18/2 A1381=4 A1382=1 A1383=1 P20006==H1-W1 P20186=false P31004=BK P31019==H1-X1:2:b P31020==H1-A1-X3:1 P31142=1",
                Attributes(Element("18/2")));
            Assert.Equal("O18", Element("18/2").Name.LocalName);
        }

        [Fact]
        public void PxfElementsWriteFilledAttributesInNameOrder()
        {
            // a new item carries the global build number; empty values are left out unless allowed
            var device = new PxfDevice();
            // Built with the default constructor, the device also gets a Build attribute.
            device.AddAttribute(P8PropertyIds.FullDT, "=H1-X1");
            // A whitespace-only value is dropped, while a null value added with true is written as
            // an empty attribute.
            device.AddAttribute(P8PropertyIds.FunctionText, " ");
            device.AddAttribute(P8PropertyIds.PartVariant_1, null, true);
            Assert.Equal("<O17 Build=\"14007\" P20006=\"=H1-X1\" P20101_1=\"\" />", device.ToXElement().ToString());
            Assert.True(device.IsPxfValid());
            // A device built with false and given no attributes is not valid.
            Assert.False(new PxfDevice(false).IsPxfValid());
            // Cloning an indexed property keeps its index as the "_1" suffix on the name.
            Assert.Equal("P20100_1", new P8ProjectIndexedProperty(P8PropertyIds.PartNumber, 1).GetClone().Name);

            // a connection is valid with both ends
            var connection = new PxfConnection(false);
            connection.AddAttribute(P8PropertyIds.Source, "=H1-X1:1");
            // One end alone is not enough.
            Assert.False(connection.IsPxfValid());
            connection.AddAttribute(P8PropertyIds.Target, "=H1-X2:1");
            Assert.True(connection.IsPxfValid());

            // names and values longer than the codec's buffers are retried with larger ones
            var document = new XDocument(new XElement(new string('N', 200), new XAttribute(new string('a', 150), new string('v', 500))));
            Assert.Equal(document.ToString(), PXFExportImport.EncodeDocument(document).ToString());
        }
    }
}
