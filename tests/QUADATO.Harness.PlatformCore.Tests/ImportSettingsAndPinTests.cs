/*
 * Unit tests that check platform-core helpers by their results: the grouping of deleted objects by
 * full DT, the exchange file type taken from an import path, the geometry categories the panel
 * import settings list, and the key, id-string and name formats built for pins and articles.
 * Inputs are built in memory, except the import-path check, which creates and then deletes a temp
 * file. The nested DevicePin class is a settable IPinDesignation that feeds the pin-designation
 * extension methods.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QUADATO.Harness.Core.Interfaces;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.Core.LibEntities.Enums;
using QUADATO.Harness.Core.Platform;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.Extensions;
using QUADATO.Harness.PlatformCore.Helper;
using QUADATO.Harness.PlatformCore.P8DeletedObjects;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.ProjectImport;
using Xunit;

namespace QUADATO.Harness.PlatformCore.Tests
{
    public class ImportSettingsAndPinTests
    {
        [Fact]
        public void DeletedObjectsAreGroupedByFullDtAndKeptOncePerObjectId()
        {
            // first and again have the same FullDt and ObjectId (16, 1); second differs only in
            // ObjectId; other has the same ObjectId under a different FullDt, so it must land in
            // its own group.
            var first = new DeletedFunction { FullDt = "=A+B-K1", ObjectId = new FullObjectId(16, 1) };
            // A DeletedConnection goes into a List<DeletedFunction> below, so it must convert to
            // DeletedFunction.
            var second = new DeletedConnection { FullDt = "=A+B-K1", ObjectId = new FullObjectId(16, 2) };
            var again = new DeletedFunction { FullDt = "=A+B-K1", ObjectId = new FullObjectId(16, 1) };
            var other = new DeletedFunction { FullDt = "=A+B-K2", ObjectId = new FullObjectId(16, 1) };

            var deleted = new PlatformDeletedObjects();
            deleted.AddDeletedFunctions(new List<DeletedFunction> { first, second, again, other });
            // A null list must be accepted and must leave the collected groups unchanged.
            deleted.AddDeletedFunctions(null);

            Assert.Equal(new[] { "=A+B-K1", "=A+B-K2" }, deleted.Keys.OrderBy(k => k));
            // Under "=A+B-K1" the group keeps first and second in insertion order, and again is
            // not added a second time even though it is a separate instance.
            Assert.Equal(new[] { first, second }, deleted["=A+B-K1"]);
            Assert.Equal(new[] { other }, deleted["=A+B-K2"]);
        }

        [Fact]
        public void ImportSettingsTakeTheExchangeFileTypeFromThePath()
        {
            var settings = new ProjectImportSettings();
            // Without a path set, the settings are invalid.
            Assert.False(settings.IsImportPathValid());

            // The random name has a .hpdex extension and does not exist yet.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".hpdex");
            settings.ImportPath = file;
            // The file type follows from the extension as soon as the path is set, whether or not
            // the file exists.
            Assert.Equal(P8ExchangeFileType.XmlHpdexFile, settings.ExchangeFileType);
            Assert.False(settings.IsImportPathValid());
            // An empty file is enough to make the path valid, so validity here depends only on the
            // file existing.
            File.WriteAllText(file, "");
            try
            {
                Assert.True(settings.IsImportPathValid());
            }
            finally
            {
                // Deleting in finally removes the temp file even when the assertion fails.
                File.Delete(file);
            }

            // Both .elk and .ell map to P8Project, while an unrelated extension gives Undefined;
            // these paths do not need to exist.
            settings.ImportPath = @"C:\Projects\Plant.elk";
            Assert.Equal(P8ExchangeFileType.P8Project, settings.ExchangeFileType);
            settings.ImportPath = @"C:\Projects\Plant.ell";
            Assert.Equal(P8ExchangeFileType.P8Project, settings.ExchangeFileType);
            settings.ImportPath = @"C:\Projects\Plant.zip";
            Assert.Equal(P8ExchangeFileType.Undefined, settings.ExchangeFileType);
        }

        [Fact]
        public void ProPanelSettingsListTheGeometryCategoriesToImport()
        {
            // With the default constructor all six categories are listed, in this order.
            Assert.Equal(new[] { ProPanelGeometryCategory.Enclosure, ProPanelGeometryCategory.BusBar, ProPanelGeometryCategory.MountingRail,
                                 ProPanelGeometryCategory.MountingPanel, ProPanelGeometryCategory.WireDuct, ProPanelGeometryCategory.Wire },
                         new ProPanelImportSettings().CategoriesToImport.ToArray());
            // With this flag set only two categories are listed, and they keep the order of the
            // default list.
            Assert.Equal(new[] { ProPanelGeometryCategory.MountingRail, ProPanelGeometryCategory.Wire },
                         new ProPanelImportSettings(true, true, false, false, true, false, false, true).CategoriesToImport.ToArray());
        }

        [Fact]
        public void PinKeysKeepOnlyTheLevelAndPlugThatThePinTypeHas()
        {
            // The key is built as [connection point][level][plug]: for a terminal it uses the
            // connection point designation "1" rather than the name "T1", keeps level "2" and
            // leaves the plug "X1" empty.
            var terminal = new PinInfo("T1", PinType.Terminal, 100, 1, 1, 0, "2", "X1", new[] { "1" });
            Assert.Equal("[1][2][]", PinNameHelper.CreatePinKey(terminal));
            // A connector pin pattern item with designation "1" and level 2 yields the same key,
            // so pattern items and terminals can be matched by key.
            Assert.Equal(PinNameHelper.CreatePinKey(new ConnectorPinPatternItem("1", 2, "")), PinNameHelper.CreatePinKey(terminal));

            // without connection point designation the name is the key's name
            Assert.Equal("[5][0][X1]", PinNameHelper.CreatePinKey(new PinInfo("5", PinType.ConnectionPoint, 300, 1, 1, 0, "3", "X1")));
            // A plain pin keeps neither its level "3", which becomes 0, nor its plug "X1".
            Assert.Equal("[a][0][]", PinNameHelper.CreatePinKey(new PinInfo("7", PinType.Pin, 101, 1, 1, 0, "3", "X1", new[] { "a" })));
        }

        [Fact]
        public void PinIdStringsTravelInTheArticleGuid()
        {
            var pinId = new PinID("3", "X1", "", "", "a");
            // The pin id string is plug@pin@connection point@level, and an empty level is written
            // as 0.
            Assert.Equal("X1@3@a@0", pinId.ToPinIdString());
            // Null plug and connection point become empty parts, the coil index "" does not
            // appear, and a set level is kept.
            Assert.Equal("@3@@2", new PinID("3", null, "", "2", null).ToPinIdString());
            // A null PinID gives an empty string instead of throwing.
            Assert.Equal("", ((PinID)null).ToPinIdString());

            // The GUID and the pin id string are joined with '#', as the next assertion shows.
            var article = new Article { HarnessGuid = pinId.ToPinIdStringWithGuid("5f0c6e8a-1b2d-4c3e-9f00-112233445566") };
            Assert.Equal("5f0c6e8a-1b2d-4c3e-9f00-112233445566#X1@3@a@0", article.HarnessGuid);
            Assert.True(article.HasPinIdGuid());
            // GetPinId and GetHarnessGuid split the value at '#' into its two halves.
            Assert.Equal("X1@3@a@0", article.GetPinId());
            Assert.Equal("5f0c6e8a-1b2d-4c3e-9f00-112233445566", article.GetHarnessGuid());

            var plain = new Article { HarnessGuid = "5f0c6e8a-1b2d-4c3e-9f00-112233445566" };
            // Without '#' there is no pin id, and the whole value counts as the harness GUID.
            Assert.False(plain.HasPinIdGuid());
            Assert.Equal("", plain.GetPinId());
            Assert.Equal("5f0c6e8a-1b2d-4c3e-9f00-112233445566", plain.GetHarnessGuid());
            // On a null article these helpers return false or an empty string.
            Assert.False(((Article)null).HasPinIdGuid());
            Assert.Equal("", ((Article)null).GetPinId());
            Assert.Equal("", ((Article)null).GetHarnessGuid());
        }

        [Fact]
        public void PinDesignationGivesPinIdsAndPlatformLikeNames()
        {
            var pin = new DevicePin { PinDesignation = "3", PlugDT = "X1", Level = "1", ConnectionPointDesignations = new[] { "a", "b" } };
            var function = new Function();
            function.PinProperties.Add(new PinID("3", "X1", "", "1", "b"));

            // GetPinIDs yields one PinID per connection point designation, here "a" and "b", and
            // the unset coil index becomes "".
            Assert.Equal(new[] { new PinID("3", "X1", "", "1", "a"), new PinID("3", "X1", "", "1", "b") }, pin.GetPinIDs());
            // The function holds the id for "b", so at least one of the pin's ids is found there.
            Assert.Contains(pin.GetPinIDs(), function.PinProperties.Contains);
            // Without a chosen connection point, the unique name uses the first one: plug, pin and
            // connection point joined by the separator.
            Assert.Equal("X1-3-a", pin.ComposePlatformLikeFullPinNameUnique("-"));
            Assert.Equal("X1-3-b", pin.ComposePlatformLikeFullPinNameUnique("-", "b"));
            string separator = Core.Settings.Settings.Global.P8ProjectSeparators.SeparatorInConnectionDesignationProperty;
            // With a null separator ':' is used between plug, pin and the first connection point,
            // and the remaining ones are appended with the separator from the global settings.
            Assert.Equal("X1:3:a" + separator + "b", pin.ComposePlatformLikeFullPinName(null));

            var bare = new DevicePin { PinDesignation = "4", ConnectionPointDesignations = new string[0] };
            // An empty designation list still yields one PinID, and the null plug and level become
            // empty strings.
            Assert.Equal(new[] { new PinID("4", "", "", "", "") }, bare.GetPinIDs());
            // With no plug and no connection points, only the pin designation is left and no
            // separator is written.
            Assert.Equal("4", bare.ComposePlatformLikeFullPinName(":"));
        }

        /// <summary>
        /// Settable implementation of IPinDesignation that lets the tests above set each
        /// designation part directly.
        /// </summary>
        private class DevicePin : IPinDesignation
        {
            public IEnumerable<string> ConnectionPointDesignations { get; set; }

            public string PinDesignation { get; set; }

            public string PlugDT { get; set; }

            public string ContactCoilIndex { get; set; }

            public string Level { get; set; }
        }
    }
}
