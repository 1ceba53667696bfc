/*
 * Tests for the platform API adapter: P8FunctionFactory chooses a wrapper class for each function
 * category or connection kind and fills harness Function and Connection objects from EplApi data
 * model objects built in memory. The Make, ArticleRef and NewConnection helpers create those model
 * objects with fixed type identifiers, 17 for functions and 18 for connections, and the expected
 * ids such as "17-4711" come from these. The tests check the copied device tags, pin ids,
 * categories, page and import types, articles, the grouping and merging of cross-referenced
 * representations, and the 3D placements attached to a function. One test attaches a trace
 * listener for a while to capture logging.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.E3D;
using Quadato.EplApi.DataModel.EObjects;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.PlatformApi;
using Xunit;
using ApiFunction = Quadato.EplApi.DataModel.Function;
using ArticleReference = Quadato.EplApi.DataModel.ArticleReference;
using Category = Quadato.EplApi.DataModel.Function.Enums.Category;
using Connection = Quadato.EplApi.DataModel.Connection;
using Function = QUADATO.Harness.PlatformCore.P8Objects.Function;
using FunctionDefinition = Quadato.EplApi.DataModel.FunctionDefinition;
using HpdConnection = QUADATO.Harness.PlatformCore.P8Objects.Connection;
using Ids = Quadato.EplApi.DataModel.Properties;

namespace QUADATO.Harness.PlatformCore.Tests
{
    public class PlatformApiTests
    {
        [Fact]
        public void GetNewFilledDeviceReadsAPlugWithItsTagsPinsArticlesAndIds()
        {
            // The project's last used build number ends up as the function's BuildNumber.
            var project = new Project();
            project.Properties.PROJ_LASTUSEDBUILDNUMBER = "903";
            // "1¶2" holds two connection point designations separated by ¶, so the plug gets two
            // pin ids below.
            var plug = Make<ApiFunction>(Category.Plug, 4711, "=A+B-X1", "1¶2", ArticleRef("P-1", 0));
            plug.Project = project;
            plug.DatabaseIdentifier = 3;
            plug.ChangeCounter = 9;
            plug.FunctionDefinition.Group = 2;
            plug.FunctionDefinition.Id = 4;
            plug.Properties[Ids.FunctionBase.IDENTDEVICETAG] = "=A-X1";
            plug.Properties[Ids.FunctionBase.IDENTDEVICETAGWITHOUTPROJECTSTRUCTURE] = "-X1";
            plug.Properties[Ids.FunctionBase.VISIBLEDEVICETAG] = "X1";
            // Because the function text has two languages, the assertion below accepts either one,
            // depending on the current language.
            plug.Properties[Ids.Function.FUNCTIONTEXT] = new Quadato.EplApi.Base.MultiLangString("en_US@Plug;de_DE@Stecker;");
            plug.Properties[Ids.Function.HARNESSNAME] = "H1";
            plug.Properties.FUNC_VISIBLENAME = "X1:7";
            plug.Properties.FUNC_PINORTERMINALNUMBER = "7";
            plug.Properties.FUNC_MAINFUNCTION = true;
            plug.Properties.FUNC_CANHAVEARTICLEDATA = "1";

            // GetNewFilledDevice returns the filled Function and hands back the wrapper it chose
            // through the out parameter.
            var function = P8FunctionFactory.GetNewFilledDevice(plug, out var wrapper);

            Assert.IsType<P8ApiPlugFunction>(wrapper);
            // FullName equals FullDt here because Make writes the same value into FULLDEVICETAG
            // and FULLNAME.
            Assert.Equal(new[] { "=A+B-X1", "=A-X1", "-X1", "X1", "=A+B-X1", "X1:7", "H1", "903" },
                new[] { function.FullDt, function.IdentifyingDt, function.IdentifyingDtWithoutProjStruc, function.DisplayedDt,
                    function.FullName, function.VisibleName, function.HarnessName, function.BuildNumber });
            Assert.Contains(function.FunctionText.GetCurrent(), new[] { "Plug", "Stecker" });
            // The category value is taken from the Plug category, and group 2 and id 4 are copied
            // from the FunctionDefinition.
            Assert.Equal(new[] { 101, 2, 4 }, new[] { function.FunctionCategory, function.FunctionGroup, function.FunctionId });
            // Pin designation "7" is combined with each connection point, and the plug, coil and
            // level parts stay empty for a plug.
            Assert.Equal(new[] { new PinID("7", "", "", "", "1"), new PinID("7", "", "", "", "2") }, function.PinProperties);
            Assert.True(function.IsMainFunction && function.CanHaveArticleData && !function.MarkedForDeletion);
            Assert.Equal("P-1", Assert.Single(function.Articles).PartNumber);
            // The object id is built from TypeIdentifier 17, set in Make, and ObjectIdentifier
            // 4711; UniqueIdentifier writes both parts joined by '-'.
            Assert.Equal(new FullObjectId(17, 4711), function.FullObjectId);
            Assert.Equal("17-4711", function.UniqueIdentifier);
            Assert.Equal(PageType.Circuit, function.PageType);
            // A Plug category is imported as a Connector.
            Assert.Equal(ImportType.Connector, function.ImportType);
        }

        [Fact]
        public void EachFunctionWrapperReadsItsOwnPinPartsAndTheCommonRules()
        {
            // a terminal: pin and device position in its DTs, level 0 is no level, FUNC_TERMINAL_MAIN makes a main function,
            // a placement by hand wins over the page
            var terminal = Make<Terminal>(Category.Terminal, 1, "-X2", "a¶b");
            // The pin number is appended to the full DT as "-X2:3", and the device position gives
            // the separate "-X2:5".
            terminal.Properties.FUNC_PINORTERMINALNUMBER = "3";
            // Level "0" is read as no level and becomes "".
            terminal.Properties.FUNC_TERMINALLEVEL = "0";
            terminal.Properties.FUNC_TERMINAL_MAIN = "1";
            terminal.Properties[Ids.Function.TERMINALDEVICEPOSITION] = "5";
            // The manual placement on a panel layout outranks the circuit page set by Make.
            terminal.ManualPlacementType = DocumentType.PanelLayout;
            var filled = new Function();
            // FillObject writes into an existing Function, while GetNewFilledDevice creates one.
            P8FunctionFactory.FillObject(terminal, filled);
            Assert.IsType<P8ApiTerminalFunction>(P8FunctionFactory.GetWrapper(terminal));
            Assert.Equal(new[] { "-X2:3", "-X2:5", "3", "5", "" },
                new[] { filled.FullDt, filled.FullDtWithDevicePosition, filled.TerminalPinDesignation, filled.TerminalDevicePosition, filled.Level });
            Assert.Equal(new[] { "a", "b" }, filled.ConnectionPointDesignations);
            Assert.True(filled.IsMainFunction);
            // CanHaveArticleData stays false because FUNC_CANHAVEARTICLEDATA is not set here.
            Assert.False(filled.CanHaveArticleData);
            Assert.Equal(PageType.PanelLayout, filled.PageType);
            Assert.Equal(ImportType.Terminal, filled.ImportType);
            // A fresh fill reads the changed level, so properties are read at fill time and not
            // cached by an earlier fill.
            terminal.Properties.FUNC_TERMINALLEVEL = "2";
            Assert.Equal("2", P8FunctionFactory.GetNewFilledDevice(terminal, out _).Level);

            // a PLC function: plug DT from the manual plug designation; marked for deletion; an unknown page type
            var plc = Make<ApiFunction>(Category.PLC, 2, "-A1", "1");
            // For a PLC function the manual plug designation becomes the plug part of the pin id,
            // and the pin part stays empty.
            plc.Properties.FUNC_PLCPLUG_DESIGNATION_MANUAL = "X5";
            plc.Properties[Ids.Function.MARKEDFORDELETION] = true;
            // A DocumentType value that the page mapping does not know falls back to
            // OtherPageType.
            plc.Page.PageType = (DocumentType)61;
            filled = P8FunctionFactory.GetNewFilledDevice(plc, out var wrapper);
            Assert.IsType<P8ApiPlcFunction>(wrapper);
            Assert.Equal(new PinID("", "X5", "", "", "1"), Assert.Single(filled.PinProperties));
            Assert.True(filled.MarkedForDeletion);
            Assert.Equal(PageType.OtherPageType, filled.PageType);

            // a relay contact: coil index
            var relay = Make<ApiFunction>(Category.RelayContactorMain, 3, "-K1", "13¶14");
            // A relay contact puts its coil index "A1" into the third PinID part for each of its
            // two connection points.
            relay.Properties.FUNC_COILINDEX = "A1";
            filled = P8FunctionFactory.GetNewFilledDevice(relay, out wrapper);
            Assert.IsType<P8ApiRelayContactorFunction>(wrapper);
            Assert.Equal(new[] { new PinID("", "", "A1", "", "13"), new PinID("", "", "A1", "", "14") }, filled.PinProperties);

            // a connectable device reads only the connection point designations; a plain function no pins at all
            var device = Make<ApiFunction>(Category.Connector, 4, "-X3", "1");
            // This pin number is ignored: a connectable function's pin ids hold only the
            // connection point "1".
            device.Properties.FUNC_PINORTERMINALNUMBER = "9";
            filled = P8FunctionFactory.GetNewFilledDevice(device, out wrapper);
            // typeof equality asserts the base connectable wrapper itself.
            Assert.Equal(typeof(P8ApiConnectableFunction), wrapper.GetType());
            Assert.Equal(new PinID("", "", "", "", "1"), Assert.Single(filled.PinProperties));
            Assert.Equal(ImportType.Connector, filled.ImportType);

            var plain = Make<ApiFunction>(Category.Cable, 5, "-W1", "1");
            filled = P8FunctionFactory.GetNewFilledDevice(plain, out wrapper);
            // A Cable function gets the plain base wrapper, which builds no pin ids.
            Assert.Equal(typeof(P8ApiFunctionBase), wrapper.GetType());
            Assert.Empty(filled.PinProperties);
            Assert.Equal(400, filled.FunctionCategory);
            // Without a FunctionDefinition, the filled category is the Invalid standard
            // definition's category and the wrapper reports -1.
            plain.FunctionDefinition = null;
            filled = P8FunctionFactory.GetNewFilledDevice(plain, out wrapper);
            Assert.Equal(new[] { FunctionDefinitions.StandardFunctionDefinitions.Invalid.Category, -1 }, new[] { filled.FunctionCategory, wrapper.FunctDefCategory });
        }

        [Fact]
        public void FillObjectReadsAConnectionWithItsEndsAndProperties()
        {
            // known is registered under (17, 1), the id Make gives start, so the filled connection
            // must reuse that instance.
            var known = new Function { FullDt = "-X1" };
            var start = Make<ApiFunction>(Category.Plug, 1, "-X1", "1");
            // end is not in the dictionary, so its Function is built from the terminal, and its
            // full DT gains the pin number: "-X2:3".
            var end = Make<Terminal>(Category.Terminal, 2, "-X2", "a");
            end.Properties.FUNC_PINORTERMINALNUMBER = "3";
            var wire = NewConnection(Category.HarnessWire, start, end, "1", "a");
            wire.Properties.CONNECTION_WIRENUMBER = "W7";
            wire.Properties.CONNECTION_DESIGNATION = "BK";
            // The source stripping length goes to the source end and the designation stripping
            // length to the target end.
            wire.Properties.CONNECTION_STRIPPINGLENGTH_SOURCE = "5 mm";
            wire.Properties.CONNECTION_STRIPPINGLENGTH_DESIGNATION = "6 mm";
            // An int value of 1 is read as a cable connection, while a connection without the
            // value below is not.
            wire.Properties[Ids.Connection.CONNECTION_ISCABLECONNECTION] = 1;
            var definitionPoint = new ConnectionDefinitionPoint();
            // The displayed DT comes from the first definition point's visible device tag, "-W1".
            definitionPoint.Properties[Ids.FunctionBase.FUNC_VIS_DEVICETAG] = "-W1";
            wire.ConnectionDefPoints = new[] { definitionPoint };

            var connection = new HpdConnection();
            P8FunctionFactory.FillObject(wire, connection, new Dictionary<FullObjectId, Function> { { new FullObjectId(17, 1), known } });

            Assert.Same(known, connection.SourceConnectionEnd.Function.GetReference());
            Assert.Equal("-X2:3", connection.TargetConnectionEnd.Function.GetReference().FullDt);
            Assert.Equal(new[] { "1", "5 mm", "a", "6 mm", "W7", "BK", "-W1" },
                new[] { connection.SourceConnectionEnd.ConnectionPointDesignation, connection.SourceConnectionEnd.StrippingLength,
                    connection.TargetConnectionEnd.ConnectionPointDesignation, connection.TargetConnectionEnd.StrippingLength,
                    connection.ConnectionNumber, connection.ConnectionDesignation, connection.DisplayedDt });
            Assert.True(connection.IsCableConnection);
            // The id (18, 100) is the one NewConnection sets on every connection.
            Assert.Equal(new FullObjectId(18, 100), connection.FullObjectId);
            Assert.Equal(4, connection.FunctionCategory);

            // a cable and another connection; a 3D connection has no pins, no value means no cable connection
            Assert.IsType<P8ApiWire>(P8FunctionFactory.GetWrapper(wire));
            Assert.IsType<P8ApiCable>(P8FunctionFactory.GetWrapper(NewConnection(Category.Cable, start, end, "1", "a")));
            // The 3D connection has only a start, so its target Function stays null; even with a
            // start pin named "1" it yields no connection point designation.
            var other = new Connection3D { StartSymbolReference = start, StartPin = new Pin { Name = "1" } };
            Assert.Equal(typeof(P8ApiConnectionBase), P8FunctionFactory.GetWrapper(other).GetType());
            connection = new HpdConnection();
            // With an empty dictionary the source Function is built fresh from start, so its
            // FullDt is "-X1".
            P8FunctionFactory.FillObject(other, connection, new Dictionary<FullObjectId, Function>());
            Assert.Equal("-X1", connection.SourceConnectionEnd.Function.GetReference().FullDt);
            Assert.Null(connection.TargetConnectionEnd.Function);
            Assert.True(string.IsNullOrEmpty(connection.SourceConnectionEnd.ConnectionPointDesignation));
            Assert.False(connection.IsCableConnection);
        }

        [Fact]
        public void GroupedMergedObjectsGroupRepresentationsAndMergePicksTheMainArticleSymbol()
        {
            // Five connector representations share "-K1"; they differ in page, article, deletion
            // mark and connection points.
            var onPanel = Make<ApiFunction>(Category.Connector, 1, "-K1", "1", ArticleRef("P-1", 0));
            onPanel.Page.PageType = DocumentType.PanelLayout;
            var onCircuit = Make<ApiFunction>(Category.Connector, 2, "-K1", "1");
            var withArticle = Make<ApiFunction>(Category.Connector, 3, "-K1", "1", ArticleRef("P-2", 0));
            var deleted = Make<ApiFunction>(Category.Connector, 4, "-K1", "1", ArticleRef("P-3", 0));
            deleted.Properties[Ids.Function.MARKEDFORDELETION] = "1";
            // otherPins has connection point "2" and so forms its own group.
            var otherPins = Make<ApiFunction>(Category.Connector, 5, "-K1", "2");
            otherPins.Properties[Ids.Function.MARKEDFORDELETION] = "1";
            // The InstallationSpace is not a function and joins no group; the groups come out as
            // [1, 4], with the otherPins group first because otherPins comes first in this list.
            onCircuit.CrossReferencedObjectsAll = new StorableObject[] { otherPins, onPanel, onCircuit, deleted, withArticle, new InstallationSpace() };

            var grouped = P8FunctionFactory.GetWrapper(onCircuit).GetGroupedMergedP8Objects();

            Assert.IsType<GroupedMergedFunctions>(grouped);
            Assert.Equal(new[] { 1, 4 }, grouped.MergedP8Objects.Select(m => m.P8Objects.Count));
            grouped.MergedP8Objects.ForEach(m => m.Merge());
            var k1 = grouped.MergedP8Objects[1];
            // The merge picks withArticle, the representation on a circuit page whose main article
            // is not marked for deletion; onPanel has an article but lies on a panel layout, and
            // deleted is marked.
            Assert.Same(withArticle, k1.P8Object.StorableObject);
            Assert.Equal("P-2", k1.MainArticle.PartNumber);
            Assert.False(k1.ExtraMainArticle);
            // The merged -K1 group is sorted before the single otherPins group.
            Assert.Equal(new[] { k1, grouped.MergedP8Objects[0] }, grouped.GetMergedObjectsSortedByPriority());

            // no main-article symbol on a circuit page: the article of the first one, the first valid symbol, an extra article
            var merged = new P8Objects.MergedFunction();
            // Only onPanel and onCircuit are merged here, and neither has a main article on a
            // circuit page.
            merged.AddP8Objects(new[] { onPanel, onCircuit }.Select(f => P8FunctionFactory.GetWrapper(f)));
            merged.Merge();
            // The representative is the circuit-page onCircuit, while the article P-1 comes from
            // onPanel and is flagged as an extra main article.
            Assert.Same(onCircuit, merged.P8Object.StorableObject);
            Assert.Equal("P-1", merged.MainArticle.PartNumber);
            Assert.True(merged.ExtraMainArticle);

            // terminals also part by device position; connections drawn twice between the same pins are one
            var terminal = Make<Terminal>(Category.Terminal, 6, "-X2", "a");
            var moved = Make<Terminal>(Category.Terminal, 7, "-X2", "a");
            // moved has device position "2", so the two terminals with equal full DT and pins form
            // two groups.
            moved.Properties[Ids.Function.TERMINALDEVICEPOSITION] = "2";
            terminal.CrossReferencedObjectsAll = new StorableObject[] { terminal, moved };
            Assert.Equal(2, P8FunctionFactory.GetWrapper(terminal).GetGroupedMergedP8Objects().MergedP8Objects.Count);
            var wire = NewConnection(Category.HarnessWire, terminal, onCircuit, "a", "1");
            var wrapper = P8FunctionFactory.GetWrapper(wire);
            // The first two connections join the same pins in opposite directions and are grouped
            // together; the third ends at pin "2" and stays alone, giving groups of 2 and 1.
            wrapper.ReferencedMergedObjects = new[] { wire, NewConnection(Category.HarnessWire, onCircuit, terminal, "1", "a"),
                NewConnection(Category.HarnessWire, terminal, onCircuit, "a", "2") };
            var connections = wrapper.GetGroupedMergedP8Objects();
            Assert.IsType<GroupedMergedConnections>(connections);
            Assert.Equal(new[] { 2, 1 }, connections.MergedP8Objects.Select(m => m.P8Objects.Count));
        }

        [Fact]
        public void ArticlesAreReadFromTheArticleReferences()
        {
            var full = ArticleRef("P-1", 1);
            // ReferencePos becomes the article's Index.
            full.ReferencePos = 3;
            full.Properties.ARTICLEREF_VARIANT = "V2";
            full.Properties.ARTICLEREF_PARTTYPE = 4;
            full.Properties.ARTICLEREF_COUNT = 2;
            // A partial length gives a non-null SubsetLength; the sparse reference below has none
            // and gets null.
            full.Properties.ARTICLE_PARTIAL_LENGTH = "1500 mm";
            full.Properties.ARTICLEREF_TERMINALSORTCODE = 5;
            full.Properties.ARTICLEREF_HARNESSPROD_GUID = "g-1";
            full.Article = new ApiArticle();
            // The product groups come from the referenced article: the top group and the group,
            // given here as a string, map to known values, while the subgroup 999999 maps to
            // Invalid.
            full.Article.Properties.ARTICLE_PRODUCTTOPGROUP = 1;
            full.Article.Properties.ARTICLE_PRODUCTGROUP = "3";
            full.Article.Properties.ARTICLE_PRODUCTSUBGROUP = 999999;

            var article = Article.FromP8Article(full);

            Assert.Equal(new[] { "P-1", "V2", "g-1" }, new[] { article.PartNumber, article.PartVariant, article.HarnessGuid });
            Assert.Equal(new[] { 3, 2, 5 }, new[] { article.Index, article.Quantity, article.SortingOnTerminalStrip });
            Assert.Equal(PlatformPartType.Assembly, article.PartType);
            // Assignment 1, set through ArticleRef, maps to Accessories, and part type 4 to
            // Assembly.
            Assert.Equal(PartAllocation.Accessories, article.PartNumberType);
            Assert.NotNull(article.SubsetLength);
            Assert.Equal(ProductTopGroups.Electrical, article.ProductTopGroup);
            Assert.Equal(ProductGroups.Terminal, article.ProductGroup);
            Assert.Equal(ProductSubGroups.Invalid, article.ProductSubGroup);

            // part type 0 is invalid, no assignment is the main part, no count no quantity, no article no groups
            var sparse = new ArticleReference();
            sparse.Properties.ARTICLEREF_PARTTYPE = 0;
            article = Article.FromP8Article(sparse);
            Assert.Equal(PlatformPartType.Invalid, article.PartType);
            Assert.Equal(PartAllocation.MainPart, article.PartNumberType);
            Assert.Equal(new[] { 0, 0 }, new[] { article.Quantity, article.Index });
            Assert.Null(article.SubsetLength);
            Assert.Equal(ProductGroups.Invalid, article.ProductGroup);
            // An assignment value outside the mapped ones gives PartAllocation.Invalid.
            sparse.Properties.ARTICLEREF_ASSIGNMENT = 7;
            Assert.Equal(PartAllocation.Invalid, Article.FromP8Article(sparse).PartNumberType);
        }

        [Fact]
        public void ThreeDPlacementsOfAFunctionBecomeLayoutSpacesAndEnclosures()
        {
            // The installation space has type 40 and the cabinets type 41, so the expected unique
            // ids are "40-1" and "41-2".
            var space = new InstallationSpace { TypeIdentifier = 40, ObjectIdentifier = 1, VisibleName = "Space",
                ArticleReferences = new[] { ArticleRef("S-1", 0) } };
            var cabinet = new Cabinet { TypeIdentifier = 41, ObjectIdentifier = 2, Parent = space };
            // innerCabinet's parent is a cabinet, not a space, so it becomes an enclosure item
            // instead of an enclosure.
            var innerCabinet = new Cabinet { TypeIdentifier = 41, ObjectIdentifier = 3, Parent = cabinet };
            var plug = Make<ApiFunction>(Category.Plug, 1, "-X1", "1");
            // The routing segment and accessory sit between the placements, but the expected
            // indices 0, 1 and 2 skip them.
            plug.CrossReferencedObjectsAll = new StorableObject[]
            {
                plug, space, new RoutingSegment { Parent = space }, cabinet, new RoutingAccessory { Parent = cabinet }, innerCabinet
            };
            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            // The listener captures Trace output so the Mono branch can check the logged failure,
            // and removing it in finally keeps it from staying attached after the test.
            Trace.Listeners.Add(listener);
            Function function;
            try
            {
                function = P8FunctionFactory.GetNewFilledDevice(plug, out _);
            }
            finally
            {
                listener.Flush();
                Trace.Listeners.Remove(listener);
            }

            var placements = function.Associated3DFunctions.Select(r => r.GetReference()).ToList();
            var layoutSpace = Assert.IsType<HpDLayoutSpace>(placements[0]);
            Assert.Equal(new[] { "40-1", "Space", "S-1" }, new[] { layoutSpace.UniqueIdentifier, layoutSpace.VisibleName, layoutSpace.TryGetPartNumber() });
            var enclosure = Assert.IsType<HpDEnclosure>(placements[1]);
            // The enclosure's LayoutSpaceId is the unique id of its parent space.
            Assert.Equal(new[] { "41-2", "40-1" }, new[] { enclosure.UniqueIdentifier, enclosure.LayoutSpaceId });

            // the enclosure item of the inner cabinet needs Media3D: under Mono its failure is logged and the function still filled
            if (Type.GetType("Mono.Runtime") != null)
            {
                Assert.Equal(2, placements.Count);
                Assert.Contains("PresentationCore", log.ToString());
            }
            else
            {
                // The enclosure item carries the unique id of its parent cabinet as EnclosureID.
                Assert.Equal("41-2", Assert.IsType<HpDEnclosureItem>(placements[2]).EnclosureID);
            }

            // Even when a placement fails, the function's own fields are still filled.
            Assert.Equal("-X1", function.FullDt);
            Assert.Single(function.PinProperties);
        }

        /// <summary>
        /// Creates an EplApi function of type T with TypeIdentifier 17, a definition of the given
        /// category, a circuit page and the given article references; fullDt is written as both
        /// full device tag and full name, and connectionPoints is a ¶-separated list of connection
        /// point designations.
        /// </summary>
        private static T Make<T>(Category category, int objectId, string fullDt, string connectionPoints, params ArticleReference[] articles)
            where T : ApiFunction, new()
        {
            var function = new T
            {
                TypeIdentifier = 17,
                ObjectIdentifier = objectId,
                FunctionDefinition = new FunctionDefinition { Category = category },
                Page = new Page { PageType = DocumentType.Circuit },
                ArticleReferences = articles
            };
            function.Properties[Ids.FunctionBase.FULLDEVICETAG] = fullDt;
            function.Properties[Ids.FunctionBase.FULLNAME] = fullDt;
            function.Properties.FUNC_ALLCONNECTIONDESIGNATIONS = connectionPoints;
            return function;
        }

        /// <summary>
        /// Builds an article reference with only part number and assignment; the tests use 0 for a
        /// main article and 1 for an accessory.
        /// </summary>
        private static ArticleReference ArticleRef(string partNumber, int assignment)
        {
            var reference = new ArticleReference();
            reference.Properties.ARTICLEREF_PARTNO = partNumber;
            reference.Properties.ARTICLEREF_ASSIGNMENT = assignment;
            return reference;
        }

        /// <summary>
        /// Builds a connection between two functions with named start and end pins; every
        /// connection gets the same identifiers (18, 100).
        /// </summary>
        private static Connection NewConnection(Category category, ApiFunction start, ApiFunction end, string startPin, string endPin)
        {
            return new Connection
            {
                TypeIdentifier = 18,
                ObjectIdentifier = 100,
                FunctionDefinition = new FunctionDefinition { Category = category },
                StartSymbolReference = start,
                EndSymbolReference = end,
                StartPin = new Pin { Name = startPin },
                EndPin = new Pin { Name = endPin }
            };
        }
    }
}
