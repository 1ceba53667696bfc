/*
 * Tests the function definition catalogue and the import type classification. Definitions are
 * keyed by a category, group and id triple. The factory hands out one shared template per triple,
 * or a copy of it. Gender, pin property and naming answers all come from that key. Two pieces of
 * process-wide state are touched: Trace.Listeners, which gets a temporary listener to capture log
 * text, and the SimpleIoCContainer registration of IGetMeMasterDataMapping. Each test restores
 * them in a finally block, and the import type tests run in a collection that is not parallelized.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using QUADATO.Harness.Common.IoC;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.Core.LibEntities.Enums;
using QUADATO.Harness.PlatformCore;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.FunctionDefinitions;
using QUADATO.Harness.PlatformCore.Interfaces;
using QUADATO.Harness.PlatformCore.P8Objects;
using Xunit;

namespace QUADATO.Harness.PlatformCore.Tests
{
    public class FunctionDefinitionTests
    {
        [Fact]
        public void GenderQuerrySupportTellsMaleFemaleAndHermaphroditeDefinitionsApart()
        {
            // Triples are (category, group, id): 101/2/4 is male, 106/1/0 female and 101/2/0
            // hermaphrodite. Each is also checked against one other query, so none of these
            // triples answers true to two genders.
            Assert.True(GenderQuerrySupport.IsMaleFunctionDefinition(101, 2, 4));
            Assert.False(GenderQuerrySupport.IsFemaleFunctionDefinition(101, 2, 4));
            Assert.True(GenderQuerrySupport.IsFemaleFunctionDefinition(106, 1, 0));
            Assert.False(GenderQuerrySupport.IsMaleFunctionDefinition(106, 1, 0));
            Assert.True(GenderQuerrySupport.IsHermaphroditeFunctionDefinition(101, 2, 0));
            Assert.False(GenderQuerrySupport.IsMaleFunctionDefinition(101, 2, 0));

            // a definition outside the catalogue is none of them
            Assert.False(GenderQuerrySupport.IsMaleFunctionDefinition(101, 3, 3));
            Assert.False(GenderQuerrySupport.IsFemaleFunctionDefinition(101, 3, 3));
            Assert.False(GenderQuerrySupport.IsHermaphroditeFunctionDefinition(101, 3, 3));
        }

        [Fact]
        public void FactoryHandsOutClonesUnlessAskedForTheTemplate()
        {
            // Passing false returns the catalogue's template instance, and the default call
            // returns a copy. Tests must only change the copy, because the template is shared by
            // every later caller.
            var template = FunctionDefinitionFactory.GetFunctionDefinition(100, 1, 1, false);
            var clone = FunctionDefinitionFactory.GetFunctionDefinition(100, 1, 1);

            Assert.Same(template, FunctionDefinitionFactory.GetFunctionDefinition(100, 1, 1, false));
            Assert.NotSame(template, clone);
            Assert.Equal(template, clone);
            Assert.Equal(2, clone.PinCountConductorWire);
            // The clone's connection points are separate objects. Setting the clone's first point
            // to Neutral still leaves the template's conductor wire pin count at 2.
            Assert.NotSame(template.ConnectionPoints[0], clone.ConnectionPoints[0]);
            clone.ConnectionPoints[0].Type = FunctionDefinitions.Generated.Pin.ConnPointType.Neutral;
            Assert.Equal(2, template.PinCountConductorWire);

            // The PinInfo overload looks the definition up by the pin's own triple, 101/2/4 here.
            // A null PinInfo and an unknown triple such as 101/3/3 both give null.
            var pinInfo = new PinInfo("1", PinType.Pin, 101, 2, 4, 0);
            Assert.Equal(FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 4), FunctionDefinitionFactory.GetFunctionDefinition(pinInfo));
            Assert.Null(FunctionDefinitionFactory.GetFunctionDefinition((PinInfo)null));
            Assert.Null(FunctionDefinitionFactory.GetFunctionDefinition(101, 3, 3));
            Assert.NotNull(FunctionDefinitionFactory.GetFunctionDefinition(4, 1, 1));

            // the standard definitions are the catalogue's templates
            Assert.Same(FunctionDefinitionFactory.GetFunctionDefinition(102, 1, 1, false), StandardFunctionDefinitions.TerminalStrip);
            Assert.Equal(new FunctionDefinition(4, 1, 4), StandardFunctionDefinitions.ConnectionWire);
            Assert.Equal(new FunctionDefinition(22, 1, 1), StandardFunctionDefinitions.HarnessDefinitionPoint);
            Assert.Equal(new FunctionDefinition(103, 1, 1), StandardFunctionDefinitions.ConnectorBothSides);
            Assert.Equal(new FunctionDefinition(103, 1, 2), StandardFunctionDefinitions.ConnectorPlug);
            Assert.Equal(new FunctionDefinition(103, 1, 3), StandardFunctionDefinitions.ConnectorJack);
            Assert.Equal(new FunctionDefinition(400, 1, 1), StandardFunctionDefinitions.Cable);
            Assert.Equal(0, StandardFunctionDefinitions.Invalid.Category);
        }

        [Fact]
        public void IsValidWithAssignedPinsNeedsEveryWiredConnectionPointTaken()
        {
            // The 100/1/1 terminal has two wired connection points, matching the pin count of 2
            // seen above. The assignment is valid only when pins cover both of them, whether by
            // orders 0 and 1 or by one pin carrying two designations.
            var terminal = FunctionDefinitionFactory.GetFunctionDefinition(100, 1, 1);

            Assert.True(terminal.IsValidWithAssignedPins(new[] { TerminalPin(0, "1"), TerminalPin(1, "2") }));
            // one pin with two connection point designations takes both connection points
            Assert.True(terminal.IsValidWithAssignedPins(new List<PinInfo> { TerminalPin(0, "1", "2") }));
            Assert.False(terminal.IsValidWithAssignedPins(new[] { TerminalPin(0, "1") }));
            Assert.False(terminal.IsValidWithAssignedPins(new[] { TerminalPin(1, "2") }));
            Assert.False(terminal.IsValidWithAssignedPins(new PinInfo[0]));

            // a definition without wired connection points needs no pins
            Assert.True(FunctionDefinitionFactory.GetFunctionDefinition(103, 1, 1).IsValidWithAssignedPins(new PinInfo[0]));
        }

        [Fact]
        public void PinPropertiesAndNamingTypeFollowTheCategory()
        {
            // Support depends on the category. Level holds for category 100 but not 101, and Plug
            // for 1302 but not 101. CPD holds for 103 but not 300, ContactCoilIndex for 204 but
            // not 100, and TerminalPinDesignation for 400.
            Assert.True(new FunctionDefinition(100, 1, 1).IsPinPropertySupported(PinProperty.Level));
            Assert.False(new FunctionDefinition(101, 1, 1).IsPinPropertySupported(PinProperty.Level));
            Assert.True(new FunctionDefinition(1302, 1, 1).IsPinPropertySupported(PinProperty.Plug));
            Assert.False(new FunctionDefinition(101, 1, 1).IsPinPropertySupported(PinProperty.Plug));
            Assert.True(new FunctionDefinition(103, 1, 1).IsPinPropertySupported(PinProperty.CPD));
            Assert.False(new FunctionDefinition(300, 1, 1).IsPinPropertySupported(PinProperty.CPD));
            Assert.True(new FunctionDefinition(204, 1, 1).IsPinPropertySupported(PinProperty.ContactCoilIndex));
            Assert.False(new FunctionDefinition(100, 1, 1).IsPinPropertySupported(PinProperty.ContactCoilIndex));
            Assert.True(new FunctionDefinition(400, 1, 1).IsPinPropertySupported(PinProperty.TerminalPinDesignation));

            // The instance method and the static method map a category to the pin type used for
            // naming. For example, 100 gives Terminal, 300 and 1302 give ConnectionPoint, 101
            // gives Pin, 203 gives ReferenceDes and 400 gives None.
            Assert.Equal(PinType.Terminal, new FunctionDefinition(100, 1, 1).GetPinTypeForNamingFromCategory());
            Assert.Equal(PinType.ConnectionPoint, FunctionDefinition.GetPinTypeForNamingFromCategory(300));
            Assert.Equal(PinType.ConnectionPoint, FunctionDefinition.GetPinTypeForNamingFromCategory(1302));
            Assert.Equal(PinType.Pin, FunctionDefinition.GetPinTypeForNamingFromCategory(101));
            Assert.Equal(PinType.ReferenceDes, FunctionDefinition.GetPinTypeForNamingFromCategory(203));
            Assert.Equal(PinType.None, FunctionDefinition.GetPinTypeForNamingFromCategory(400));

            // a pin named by the type of its category has the designation parts that its category supports
            var categories = new[] { 100, 101, 200, 201, 202, 203, 204, 300, 1302 };
            // For each listed category and every PinProperty value, the definition's answer must
            // equal the answer of a PinInfo named with that category's pin type. The message names
            // the pair that differs.
            foreach (int category in categories)
            {
                var definition = new FunctionDefinition(category, 1, 1);
                var pinInfo = new PinInfo("1", definition.GetPinTypeForNamingFromCategory(), category, 1, 1, 0);
                foreach (PinProperty property in Enum.GetValues(typeof(PinProperty)))
                {
                    Assert.True(definition.IsPinPropertySupported(property) == pinInfo.IsPropertySupportedWithPinType(property), category + " " + property);
                }
            }
        }

        [Fact]
        public void HasTheSameGenderAsksTheGenderListsAndLogsAnUnknownGender()
        {
            // HasTheSameGender gives the same answers as the GenderQuerrySupport checks above for
            // the same triples.
            Assert.True(FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 4).HasTheSameGender(Gender.Male));
            Assert.False(FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 4).HasTheSameGender(Gender.Female));
            Assert.True(FunctionDefinitionFactory.GetFunctionDefinition(106, 1, 0).HasTheSameGender(Gender.Female));
            Assert.True(FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 0).HasTheSameGender(Gender.Hermaphrodite));

            // The listener is added for this block only and removed in finally, because
            // Trace.Listeners is shared by the whole process. It is flushed before the captured
            // text is read.
            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
            try
            {
                // NoGender is none of male, female or hermaphrodite. The comparison returns false
                // and writes the message checked below.
                Assert.False(FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 0).HasTheSameGender(Gender.NoGender));
                listener.Flush();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            Assert.Contains("Unknown gender determined.", log.ToString());
        }

        [Fact]
        public void FuncTemplateRowTypesGiveTheTemplatesOfAPartCategory()
        {
            // Assert.Same shows that the static template lists themselves are returned. Contactpin
            // maps to the splice templates, and Wire has no templates, so it gives null.
            Assert.Same(FuncTemplateRowTypes.FuncTemplateLight, FuncTemplateRowTypes.GetCorrespondingFunctionTemplates(CategoryType.Lamp));
            Assert.Same(FuncTemplateRowTypes.FuncTemplateFuse, FuncTemplateRowTypes.GetCorrespondingFunctionTemplates(CategoryType.Fuse));
            Assert.Same(FuncTemplateRowTypes.FuncTemplateCapacitor, FuncTemplateRowTypes.GetCorrespondingFunctionTemplates(CategoryType.Condensator));
            Assert.Same(FuncTemplateRowTypes.FuncTemplateResistor, FuncTemplateRowTypes.GetCorrespondingFunctionTemplates(CategoryType.Resistor));
            Assert.Same(FuncTemplateRowTypes.FuncTemplateSplice, FuncTemplateRowTypes.GetCorrespondingFunctionTemplates(CategoryType.Contactpin));
            Assert.Null(FuncTemplateRowTypes.GetCorrespondingFunctionTemplates(CategoryType.Wire));
            // For the Light category, the Light templates allow FuncDefId.All.
            Assert.Equal(new List<FuncDefId> { FuncDefId.All }, FuncTemplateRowTypes.FuncTemplateLight[FuncDefCategory.Light]);
        }

        /// <summary>
        /// Builds a pin of the 100/1/1 terminal definition at the given order. Its name is "T", its
        /// other two text fields are empty, and it carries the given connection point designations.
        /// </summary>
        private static PinInfo TerminalPin(int order, params string[] connectionPointDesignations)
        {
            return new PinInfo("T", PinType.Terminal, 100, 1, 1, order, "", "", connectionPointDesignations);
        }
    }

    /// <summary>
    /// Every class in this collection runs serially and apart from other collections, so changes to
    /// the global mapping registration cannot reach tests running at the same time.
    /// </summary>
    [CollectionDefinition("Master-data mapping", DisableParallelization = true)]
    public class MasterDataMappingCollection
    {
    }

    // registers the application's master-data mapping in SimpleIoCContainer, which every classification reads
    [Collection("Master-data mapping")]
    public class ImportTypeSupportTests
    {
        [Fact]
        public void GetImportTypeWithoutMappingDecidesByCategory()
        {
            // No mapping is registered here, so only the function category decides: null gives
            // Undefined, 103 gives Connector, and the unlisted 7 gives Undefined.
            Assert.Equal(ImportType.Undefined, ImportTypeSupport.GetImportType(null));
            Assert.Equal(ImportType.Connector, ImportTypeSupport.GetImportType(NewFunction(103)));
            Assert.Equal(ImportType.Undefined, ImportTypeSupport.GetImportType(NewFunction(7)));

            // other functions take the category of their parent, terminals and terminal strips keep their own
            var blackBox = NewFunction(1303);
            // Under a 1303 parent, category 101 is classified by the parent as ConnectableObject.
            // Categories 100 and 102 keep Terminal and TerminalStrip.
            Assert.Equal(ImportType.ConnectableObject, NewFunction(101, blackBox).ImportType);
            Assert.Equal(ImportType.Terminal, NewFunction(100, blackBox).ImportType);
            Assert.Equal(ImportType.TerminalStrip, NewFunction(102, blackBox).ImportType);

            var cable = NewFunction(400);
            Assert.Equal(ImportType.Cable, cable.ImportType);
            // ImportType is read again after the main article changes, and it changes with it: a
            // ribbon cable sub group turns Cable into FlatCable.
            cable.MainArticle.ProductSubGroup = ProductSubGroups.RibbonCable;
            Assert.Equal(ImportType.FlatCable, cable.ImportType);

            var assembly = NewFunction(101);
            // An Assembly part type turns a plain category 101 function into Assembly.
            assembly.MainArticle.PartType = PlatformPartType.Assembly;
            Assert.Equal(ImportType.Assembly, assembly.ImportType);
        }

        [Fact]
        public void GetImportTypeTakesTheRegisteredMappingFirst()
        {
            // The stub is registered under the key "pleaseMapMe". The finally block registers null
            // there again, which the last assertion relies on to see category-only results.
            var mapping = new MasterDataMapping();
            SimpleIoCContainer.Register(typeof(IGetMeMasterDataMapping), "pleaseMapMe", mapping);
            try
            {
                var wire = NewFunction(4);
                wire.MainArticle.ProductGroup = ProductGroups.Terminal;
                wire.MainArticle.ProductSubGroup = ProductSubGroups.RibbonCable;
                wire.MainArticle.ProductTopGroup = ProductTopGroups.Electrical;

                // The mapping is asked with the main article's group, sub group, top group and
                // part type. A new function reports Component as its part type, as Asked shows.
                mapping.Answer = CategoryType.Connector;
                Assert.Equal(ImportType.Connector, wire.ImportType);
                Assert.Equal((ProductGroups.Terminal, ProductSubGroups.RibbonCable, ProductTopGroups.Electrical, PlatformPartType.Component), mapping.Asked);

                mapping.Answer = CategoryType.PartsList;
                Assert.Equal(ImportType.Assembly, wire.ImportType);
                mapping.Answer = CategoryType.WireShield;
                Assert.Equal(ImportType.CableShield, wire.ImportType);
                mapping.Answer = CategoryType.Sensor;
                Assert.Equal(ImportType.SensorSwitchPushbutton, wire.ImportType);

                // an answer of assembly, flat cable or none leaves it to the category, and so does a harness
                mapping.Answer = CategoryType.Assembly;
                Assert.Equal(ImportType.Wire, wire.ImportType);
                mapping.Answer = CategoryType.FlatCable;
                Assert.Equal(ImportType.Wire, wire.ImportType);
                mapping.Answer = CategoryType.Undefined;
                Assert.Equal(ImportType.Wire, wire.ImportType);
                mapping.Answer = CategoryType.Connector;
                Assert.Equal(ImportType.Harness, NewFunction(22).ImportType);
            }
            finally
            {
                SimpleIoCContainer.Register(typeof(IGetMeMasterDataMapping), "pleaseMapMe", null);
            }
            // With the registration reset to null, category 4 is classified as Wire again.
            Assert.Equal(ImportType.Wire, NewFunction(4).ImportType);
        }

        /// <summary>
        /// Group and id are fixed at 1, so only the category and the optional parent vary between
        /// cases.
        /// </summary>
        private static Function NewFunction(int category, Function parent = null)
        {
            return new Function { FunctionCategory = category, FunctionGroup = 1, FunctionId = 1, Parent = parent };
        }

        /// <summary>
        /// Test double that returns whatever Answer the test set and records the last arguments in
        /// Asked. GetPlatformPartTypeFromCategoryType throws, so any call to it during
        /// classification would fail these tests.
        /// </summary>
        private class MasterDataMapping : IGetMeMasterDataMapping
        {
            public CategoryType Answer { get; set; }

            public (ProductGroups, ProductSubGroups, ProductTopGroups, PlatformPartType) Asked { get; private set; }

            public CategoryType MapMePlease(ProductGroups gr, ProductSubGroups ps, ProductTopGroups tg, PlatformPartType pt)
            {
                Asked = (gr, ps, tg, pt);
                return Answer;
            }

            public PlatformPartType GetPlatformPartTypeFromCategoryType(CategoryType category)
            {
                throw new NotSupportedException();
            }
        }
    }
}
