using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Core.Extensions;

namespace QUADATO.Harness.PlatformCore.ProjectProperties
{
    /// <summary>
    /// It is the collection of constant IDs (identifiers) corresponding to QUADATO Harness Platform metadata.
    /// ID (identifier) types:
    ///    A1:        Function's property
    ///    P19999:    Project property
    ///    R555:      Function's result property
    /// More information on metadata types and descriptions can be found in the metadata.xml file.
    /// </summary>
    public static class P8PropertyIds
    {
        private static readonly P8MemberData _p8Id = new P8MemberData("A1", "60001", null);
        private static readonly P8MemberData _functionId = new P8MemberData(@"A1383", @"61383", @"Function ID");
        private static readonly P8MemberData _functionGroup = new P8MemberData(@"A1382", @"61382", @"Function Group");
        private static readonly P8MemberData _functionCategory = new P8MemberData(@"A1381", @"61381", @"Function Category");
        private static readonly P8MemberData _connectionPointCountOfFunction = new P8MemberData(@"A192", @"60192", @"Connection point count of a function");
        private static readonly P8MemberData _connectionPointDesignationsOfFunction = new P8MemberData(@"A185", @"60185", @"Connection point designations of a function");
        private static readonly P8MemberData _manualPlacementTypeOfFunction = new P8MemberData(@"A147", @"60147", @"Manual placement type of a function");
        private static readonly P8MemberData _realPlacementTypeOfFunctionBase = new P8MemberData(@"A148", @"60148", @"Real placement type of a functionBase");

        /// <summary>
        /// Function's P8Id
        /// </summary>
        public static P8MemberData P8Id { get { return _p8Id; } }
        /// <summary>
        /// Function's identifier
        /// </summary>
        public static P8MemberData FunctionId { get { return _functionId; } }
        /// <summary>
        /// Function group
        /// </summary>
        public static P8MemberData FunctionGroup { get { return _functionGroup; } }
        /// <summary>
        /// Function category
        /// </summary>
        public static P8MemberData FunctionCategory { get { return _functionCategory; } }
        /// <summary>
        /// Function's connection points count
        /// </summary>
        public static P8MemberData ConnectionPointCountOfFunction { get { return _connectionPointCountOfFunction; } }
        /// <summary>
        /// A list of Function's connection point designations
        /// </summary>
        public static P8MemberData ConnectionPointDesignationsOfFunction { get { return _connectionPointDesignationsOfFunction; } }
        /// <summary>
        /// Function's manual placement type
        /// </summary>
        public static P8MemberData ManualPlacementTypeOfFunction { get { return _manualPlacementTypeOfFunction; } }
        /// <summary>
        /// Function's real placement type
        /// </summary>
        public static P8MemberData RealPlacementTypeOfFunctionBase { get { return _realPlacementTypeOfFunctionBase; } }

        #region project properties

        /// <summary>
        /// Unlike the other entries, the name here is "Build" rather than a "P"-prefixed id. A
        /// lookup by name must use exactly that text.
        /// </summary>
        private static readonly P8ProjectProperty _build = new P8ProjectProperty("Build", @"10044", true, @"Build");

        public static P8ProjectProperty Build { get { return _build; } }

        /// <summary>
        /// Article number of the part
        /// </summary>
        public static P8ProjectProperty PartNumber { get { return _partNumber; } }
        /// <summary>
        /// Getters placed above their fields are fine, because a getter only runs after the static
        /// initializers have finished. What matters is that _propertyIdsDictionary stays declared
        /// below every field.
        /// </summary>
        private static readonly P8ProjectProperty _partNumber = new P8ProjectProperty(@"P20100", @"20100", false, @"Part number");
        /// <summary>
        /// Variant of the part
        /// </summary>
        public static P8ProjectProperty PartVariant { get { return _partVariant; } }
        private static readonly P8ProjectProperty _partVariant = new P8ProjectProperty(@"P20101", @"20101", false, @"Part variant");

        /// <summary>
        /// Article number of the part 1
        /// </summary>
        public static P8ProjectProperty PartNumber_1 { get { return _partNumber_1; } }
        /// <summary>
        /// The "_1" entries are separate static instances with their own id, such as "20100_1".
        /// GetP8PropertyByName never returns them. It splits "P20100_1" at the underscore and
        /// builds a new indexed copy of PartNumber, whose id stays "20100" and whose description
        /// stays "Part number".
        /// </summary>
        private static readonly P8ProjectProperty _partNumber_1 = new P8ProjectProperty(@"P20100_1", @"20100_1", false, @"Part number _1");
        /// <summary>
        /// Variant of the part 1
        /// </summary>
        public static P8ProjectProperty PartVariant_1 { get { return _partVariant_1; } }
        private static readonly P8ProjectProperty _partVariant_1 = new P8ProjectProperty(@"P20101_1", @"20101_1", false, @"Part variant _1");

        /// <summary>
        /// Number of units / quantity
        /// </summary>
        public static P8ProjectProperty NumberOfUnitsOrQuantity { get { return _numberOfUnitsOrQuantity; } }
        private static readonly P8ProjectProperty _numberOfUnitsOrQuantity = new P8ProjectProperty(@"P20102", @"20102", false, @"Number of units / quantity");
        /// <summary>
        /// Number of units / quantity 1
        /// </summary>
        public static P8ProjectProperty NumberOfUnitsOrQuantity_1 { get { return _numberOfUnitsOrQuantity_1; } }
        private static readonly P8ProjectProperty _numberOfUnitsOrQuantity_1 = new P8ProjectProperty(@"P20102_1", @"20102_1", false, @"Number of units / quantity _1");

        /// <summary>
        /// Record type of the part
        /// </summary>
        public static P8ProjectProperty RecordType { get { return _recordType; } }
        private static readonly P8ProjectProperty _recordType = new P8ProjectProperty(@"P20103", @"20103", false, @"Record type");
        /// <summary>
        /// Record type of the part 1
        /// </summary>
        public static P8ProjectProperty RecordType_1 { get { return _recordType_1; } }
        private static readonly P8ProjectProperty _recordType_1 = new P8ProjectProperty(@"P20103_1", @"20103_1", false, @"Record type _1");

        /// <summary>
        /// Referenced <see cref="Part"/> type.
        /// </summary>
        public static P8ProjectProperty PartAllocation { get { return _partAllocation; } }
        private static readonly P8ProjectProperty _partAllocation = new P8ProjectProperty(@"P20904", @"20904", false, @"Part allocation");
        /// <summary>
        /// Referenced <see cref="Part"/> type. Only for the second connection point of PinReplacement types.
        /// </summary>
        public static P8ProjectProperty PartAllocation_1 { get { return _partAllocation_1; } }
        private static readonly P8ProjectProperty _partAllocation_1 = new P8ProjectProperty(@"P20904_1", @"20904_1", false, @"Part allocation _1");

        /// <summary>
        /// Length of the wire, cable or conduit.
        /// </summary>
        public static P8ProjectProperty SubsetOrLength { get { return _subsetOrLength; } }
        private static readonly P8ProjectProperty _subsetOrLength = new P8ProjectProperty(@"P31008", @"31008", false, @"Subset / length");

        /// <summary>
        /// HarnessProD GUID
        /// </summary>
        public static P8ProjectProperty HpDGuid { get { return _hpdGuid; } }
        private static readonly P8ProjectProperty _hpdGuid = new P8ProjectProperty(@"P20358", @"20358", true, @"Harness proD GUID");
        public static P8ProjectProperty HpDGuid_1 { get { return _hpdGuid_1; } }
        private static readonly P8ProjectProperty _hpdGuid_1 = new P8ProjectProperty(@"P20358_1", @"20358_1", true, @"Harness proD GUID _1");

        /// <summary>
        /// Wire harness's name.
        /// </summary>
        public static P8ProjectProperty HarnessName { get { return _harnessName; } }
        private static readonly P8ProjectProperty _harnessName = new P8ProjectProperty(@"P31143", @"31143", false, @"Wire harness name");

        /// <summary>
        /// <see cref="ProjectPropertiesIds.FullDT"/> is assembled according to the rule of the wire harness design template assigned to the wire harness.
        /// </summary>
        public static P8ProjectProperty FullDT { get { return _fullDT; } }
        private static readonly P8ProjectProperty _fullDT = new P8ProjectProperty(@"P20006", @"20006", true, @"DT (full)");
        /// <summary>
        /// Depending on the 'Name' setting (full name or visible name) in the application settings, the property <see cref="ProjectProperties.P8ProjectProperty"/> is assembled accordingly.
        /// </summary>
        public static P8ProjectProperty DisplayedDT { get { return _displayedDT; } }
        private static readonly P8ProjectProperty _displayedDT = new P8ProjectProperty(@"P20010", @"20010", false, @"DT (displayed)");
        /// <summary>
        /// Full Designation and Function Text
        /// </summary>
        public static P8ProjectProperty FunctionText { get { return _functionText; } }
        private static readonly P8ProjectProperty _functionText = new P8ProjectProperty(@"P20011", @"20011", false, @"Function text");
        /// <summary>
        /// <see cref="ProjectPropertiesIds.IdentifyingDT"/> is assembled according to the rule of the applied wire harness design template.
        /// </summary>
        public static P8ProjectProperty IdentifyingDTWithoutProjStruc { get { return _identifyingDtWithoutProjStruc; } }
        private static readonly P8ProjectProperty _identifyingDtWithoutProjStruc = new P8ProjectProperty(@"P20008", @"20008", true, @"DT (identifying, without project structures)");

        /// <summary>
        /// <see cref="ProjectPropertiesIds.IdentifyingDT"/> is assembled according to the rule of the applied wire harness design template.
        /// </summary>
        public static P8ProjectProperty IdentifyingDT { get { return _identifyingDt; } }
        private static readonly P8ProjectProperty _identifyingDt = new P8ProjectProperty(@"P20005", @"20005", true, @"DT (identifying)");

        /// <summary>
        /// Indicates whether a function is a main function (YES) or secondary function (NO).
        /// </summary>
        public static P8ProjectProperty IsMainFuncion { get { return _isMainFunction; } }
        private static readonly P8ProjectProperty _isMainFunction = new P8ProjectProperty(@"P20122", @"20122", true, @"Is main function");

        /// <summary>
        /// Indicates whether the a function can have connected article and part information or not.
        /// ExpertCAD specific, QUADATO legacy can not managed such a functional difference.
        /// </summary>
        public static P8ProjectProperty CanHaveArticleData { get { return _canHaveArticleData; } }
        private static readonly P8ProjectProperty _canHaveArticleData = new P8ProjectProperty(@"P20612", @"20612", true, @"Can have article data");

        /// <summary>
        /// Terminal or pin designation, e.g. 1, 2, 3, ...
        /// </summary>
        public static P8ProjectProperty TerminalPinDesignation { get { return _terminalPinDesignation; } }
        private static readonly P8ProjectProperty _terminalPinDesignation = new P8ProjectProperty(@"P20030", @"20030", false, @"Terminal / Pin designation");

        /// <summary>
        /// Terminal device position
        /// </summary>
        public static P8ProjectProperty TerminalDevicePosition { get { return _terminalDevicePosition; } }
        private static readonly P8ProjectProperty _terminalDevicePosition = new P8ProjectProperty(@"P20367", @"20367", false, @"Terminal Device Position");

        /// <summary>
        /// Level on a terminal strip
        /// </summary>
        public static P8ProjectProperty Level { get { return _level; } }
        private static readonly P8ProjectProperty _level = new P8ProjectProperty(@"P20034", @"20034", false, @"Level");

        /// <summary>
        /// Of a connector with pins, combined from the <see cref="Part"/> designations of the contact and coil.
        /// </summary>
        public static P8ProjectProperty PlugDT { get { return _plugDT; } }
        private static readonly P8ProjectProperty _plugDT = new P8ProjectProperty(@"P20406", @"20406", false, @"Plug DT");

        /// <summary>
        /// Of a connector with pins, e.g. 34, 35, 13, 14
        /// </summary>
        public static P8ProjectProperty ContactCoilIndex { get { return _contactCoilIndex; } }
        private static readonly P8ProjectProperty _contactCoilIndex = new P8ProjectProperty(@"P20047", @"20047", false, @"Contact / Coil index");

        /// <summary>
        /// Object's full name
        /// </summary>
        public static P8ProjectProperty FullName { get { return _fullName; } }
        private static readonly P8ProjectProperty _fullName = new P8ProjectProperty(@"P20001", @"20001", true, @"Name (full)");

        /// <summary>
        /// Connection point designations
        /// </summary>
        public static P8ProjectProperty ConnectionPointDesignations { get { return _connectionPointDesignations; } }
        private static readonly P8ProjectProperty _connectionPointDesignations = new P8ProjectProperty(@"P20038", @"20038", false, @"Connection point designations (all)");

        /// <summary>
        /// Sorting of a <see cref="Part"/> on a <see cref="TerminalStrip"/>
        /// </summary>
        public static P8ProjectProperty SortingOfPartOnTerminalStrip { get { return _sortingOfPartOnTerminalStrip; } }
        private static readonly P8ProjectProperty _sortingOfPartOnTerminalStrip = new P8ProjectProperty(@"P20104", @"20104", false, @"Sorting of part on terminal strip");

        #region Wire connection project properties

        public static P8ProjectProperty Length { get { return _length; } }
        private static readonly P8ProjectProperty _length = new P8ProjectProperty(@"P31003", @"31003", false, @"Length");

        /// <summary>
        /// Of a cable
        /// </summary>
        public static P8ProjectProperty LengthFull { get { return _lengthFull; } }
        private static readonly P8ProjectProperty _lengthFull = new P8ProjectProperty(@"P31090", @"31090", false, @"Full length");

        /// <summary>
        /// Of a cable
        /// </summary>
        public static P8ProjectProperty Bundle { get { return _bundle; } }
        private static readonly P8ProjectProperty _bundle = new P8ProjectProperty(@"P31092", @"31092", false, @"Bundle");

        /// <summary>
        /// Of a cable
        /// </summary>
        public static P8ProjectProperty BundleGroup { get { return _bundleGroup; } }
        private static readonly P8ProjectProperty _bundleGroup = new P8ProjectProperty(@"P31093", @"31093", false, @"Bundle group");

        public static P8ProjectProperty Source { get { return _source; } }
        private static readonly P8ProjectProperty _source = new P8ProjectProperty(@"P31019", @"31019", false, @"Source");
        public static P8ProjectProperty SourceStrippingLength { get { return _sourceStrippingLength; } }
        private static readonly P8ProjectProperty _sourceStrippingLength = new P8ProjectProperty(@"P31055", @"31055", false, @"Source: Stripping length");
        public static P8ProjectProperty Target { get { return _target; } }
        private static readonly P8ProjectProperty _target = new P8ProjectProperty(@"P31020", @"31020", false, @"Target");
        public static P8ProjectProperty TargetStrippingLength { get { return _targetStrippingLength; } }
        private static readonly P8ProjectProperty _targetStrippingLength = new P8ProjectProperty(@"P31056", @"31056", false, @"Target: Stripping length");
        public static P8ProjectProperty ConnectionColorNumber { get { return _connectionColorNumber; } }
        private static readonly P8ProjectProperty _connectionColorNumber = new P8ProjectProperty(@"P31004", @"31004", false, @"Connection color / number");
        public static P8ProjectProperty ConnectionDesignation { get { return _connectionDesignation; } }
        private static readonly P8ProjectProperty _connectionDesignation = new P8ProjectProperty(@"P31011", @"31011", false, @"Connection designation");
        public static P8ProjectProperty ConnectionAssociation { get { return _connectionAssociation; } }
        private static readonly P8ProjectProperty _connectionAssociation = new P8ProjectProperty(@"P31142", @"31142", false, @"0 = Individual connection, 1 = Cable, 2 = Conduit, 3 = Phase busbar, 4 = Line");

        public static P8ProjectProperty SourceFunction { get { return _sourceFunction; } }
        /// <summary>
        /// These use "R" names with ids in the 60000 range, which the class summary lists as result
        /// properties. They are still typed as project properties and are found by these names.
        /// </summary>
        private static readonly P8ProjectProperty _sourceFunction = new P8ProjectProperty(@"R203", @"60203", false, @"Source Function");
        public static P8ProjectProperty TargetFunction { get { return _targetFunction; } }
        private static readonly P8ProjectProperty _targetFunction = new P8ProjectProperty(@"R206", @"60206", false, @"Target Function");
        #endregion

        /// <summary>
        /// Object's visible name
        /// </summary>
        public static P8ProjectProperty VisibleName { get { return _visibleName; } }
        private static readonly P8ProjectProperty _visibleName = new P8ProjectProperty(@"P20002", @"20002", false, @"Name (visible)");

        /// <summary>
        /// Cable / Conduit's Length with unit, e.g. meter or millimeter.
        /// </summary>
        public static P8ProjectProperty CableLengthWithUnit { get { return _cableLengthWithUnit; } }
        private static readonly P8ProjectProperty _cableLengthWithUnit = new P8ProjectProperty(@"P20041", @"20041", false, @"Cable / Conduit: Length with unit");
        /// <summary>
        /// Returns the normalized page designation of pages (Example: P=1,2,3,4 S=1,2,3,4). Returns an empty string if the instance is not placed.
        /// </summary>
        [Obsolete(@"Use RepresentationType that is numerical, not this language dependent property!")]
        public static P8ProjectProperty InstancePageType { get { return _instancePageType; } }
        /// <summary>
        /// The property is still public and static, so the reflection scan registers it and
        /// GetP8PropertyByName("P19020") resolves despite the Obsolete mark.
        /// </summary>
        private static readonly P8ProjectProperty _instancePageType = new P8ProjectProperty(@"P19020", @"19020", true, @"Type of page or an empty string if the instance is not placed.");

        /// <summary>
        /// Returns the placement type of a function (normally contains the page type where the function has been placed).
        /// </summary>
        public static P8ProjectProperty RepresentationType { get { return _representationType; } }
        private static readonly P8ProjectProperty _representationType = new P8ProjectProperty(@"P20121", @"20121", true, @"Type of placement of a function (normally contains the page type where the function has been placed).");

        /// <summary>
        /// Object's marked for delete flag
        /// </summary>
        public static P8ProjectProperty MarkedForDeletion { get { return _markedForDeletion; } }
        private static readonly P8ProjectProperty _markedForDeletion = new P8ProjectProperty(@"P20186", @"20186", false, @"This property marks objects, so they can be found and deleted during a check run.");

        #region placement properties
        /// <summary>
        /// The C# names carry a ProPanel_ prefix, but lookups use the Name passed to the
        /// constructor, such as "P99990", which contains no underscore.
        /// </summary>
        public static P8ProjectProperty ProPanel_PosX { get { return _posX; } }
        private static readonly P8ProjectProperty _posX = new P8ProjectProperty(@"P99990", @"99990", true, @"Device position X");
        public static P8ProjectProperty ProPanel_PosY { get { return _posY; } }
        private static readonly P8ProjectProperty _posY = new P8ProjectProperty(@"P99991", @"99991", true, @"Device position Y");
        public static P8ProjectProperty ProPanel_PosZ { get { return _posZ; } }
        private static readonly P8ProjectProperty _posZ = new P8ProjectProperty(@"P99992", @"99992", true, @"Device position Z");
        public static P8ProjectProperty ProPanel_RotX { get { return _rotX; } }
        private static readonly P8ProjectProperty _rotX = new P8ProjectProperty(@"P99993", @"99993", true, @"Device rotation X");
        public static P8ProjectProperty ProPanel_RotY { get { return _rotY; } }
        private static readonly P8ProjectProperty _rotY = new P8ProjectProperty(@"P99994", @"99994", true, @"Device rotation Y");
        public static P8ProjectProperty ProPanel_RotZ { get { return _rotZ; } }
        private static readonly P8ProjectProperty _rotZ = new P8ProjectProperty(@"P99995", @"99995", true, @"Device rotation Z");
        #endregion

        #endregion


        /// <summary>
        /// This must stay below every property field. Static initializers run in text order, so
        /// placed higher it would read getters whose fields are still null, and OfType would
        /// silently drop them. ToDictionary throws if two entries share a Name, and that failure
        /// breaks static initialization of the whole type.
        /// </summary>
        private static Dictionary<string, P8PropertyBase> _propertyIdsDictionary = GetFields().ToDictionary(prop => prop.Name, prop => prop);

        private static IEnumerable<P8PropertyBase> GetFields()
        {
            // Only public static properties are scanned, so a new entry needs a public static
            // getter to be found by name. Properties of any other type are filtered out by OfType.
            return typeof(P8PropertyIds).GetProperties(BindingFlags.Public | BindingFlags.Static).Select(p => p.GetValue(null)).OfType<P8PropertyBase>();
        }

        /// <summary>
        /// Resolves a name to a registered property. A numeric suffix after the first underscore
        /// becomes the index of a new P8ProjectIndexedProperty. For example, "P31008_4" gives Name
        /// "P31008_4" with the id and description of SubsetOrLength. Without a suffix, the shared
        /// static instance is returned, not a copy, so any change made to it is seen by every user.
        /// </summary>
        public static P8PropertyBase GetP8PropertyByName(string name)
        {
            var propertyName = name;
            // name must not be null, because IndexOf would throw.
            var separatorPosition = name.IndexOf("_", StringComparison.Ordinal);
            int index = P8ProjectIndexedProperty.InvalidIndex;
            if (separatorPosition >= 0 && int.TryParse(name.Substring(separatorPosition + 1), out index))
                propertyName = name.Substring(0, separatorPosition);

            var baseProperty = _propertyIdsDictionary.GetValueRef(propertyName);

            // A negative suffix such as "P20100_-1" is still stripped from the name but fails this
            // test, so the plain base property is returned.
            if (index >= 0 && baseProperty != null)
                return new P8ProjectIndexedProperty(baseProperty, index);

            return baseProperty;
        }


    }
}
