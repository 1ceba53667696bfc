/*
 * Persisted settings for importing a project file: the path and its timestamp, the import filter,
 * switches for wires and panel objects, and the selected layout spaces. Assigning ImportPath also
 * sets ExchangeFileType from P8ExchangeTypeResolver, so the type follows the path given through
 * the property. The constructor registers the tag "cssens" as a removed bool field with the
 * handler exposed through RemovedFieldHandler.
 */
using System;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.IO;
using QUADATO.Harness.PlatformCore.Enums;

namespace QUADATO.Harness.PlatformCore.ProjectImport
{
    [SerializedClass("projimportsett")]
    public class ProjectImportSettings : IWithRemovedFields
    {
        [Serialized("p8importFilter")]
        protected ProjectImportFilter _importFilter;
        /// <summary>
        /// Not persisted. It is created per instance and only records removed tags for the
        /// deserializer.
        /// </summary>
        [NonSerialized]
        private readonly RemovedFieldHandler _removedFieldHandler = new RemovedFieldHandler();

        [Serialized("p8importpath")]
        protected string _projectPath = string.Empty;
        [Serialized("p8importdtm")]
        private DateTime _projectDateTime;
        [Serialized("autoreswrs")]
        protected bool _autoResolveWires = true;
        [Serialized("allowrpd")]
        protected bool _allowRapid = true;
        [Serialized("exchangeFileType")]
        protected P8ExchangeFileType _exchangeFileType;

        /// <summary>
        /// These panel switches are stored apart from ImportFilter.ProPanelImportSettings and no
        /// code here copies values between them. Their defaults match that class: all true except
        /// auto-placement.
        /// </summary>
        [Serialized("ppimpenc")]
        public bool ProPanelImportEnclosure = true;
        [Serialized("ppimpmpla")]
        public bool ProPanelImportMountingPlane = true;
        [Serialized("ppimpmra")]
        public bool ProPanelImportMountingRail = true;
        [Serialized("ppimpbusb")]
        public bool ProPanelImportBusBar = true;
        [Serialized("ppimpwiredu")]
        public bool ProPanelImportWireDuct = true;
        [Serialized("ppimpwire")]
        public bool ProPanelImportWires = true;
        [Serialized("ppimpterm")]
        public bool ProPanelImportConnectableObjects = true;
        [Serialized("ppautoplaceterm")]
        public bool ProPanelAutoPlaceConnectableObjects = false;

        [Serialized("p8includedirconn")]
        public bool P8IncludeDirectConnections = false;
        [Serialized("p8includeunasswh")]
        public bool P8IncludeUnassignedToWireHarness = false;
        [Serialized("ProPanelSelectedLayoutSpaces")]
        protected LayoutSpacesList _selectedLayoutSpaces;

        public IVersionDeserializer RemovedFieldHandler { get { return _removedFieldHandler; } }

        public ProjectImportSettings()
        {
            // Starts from file time 1, converted to local time, instead of DateTime's default
            // value.
            ProjectDateTime = DateTime.FromFileTime(1);
            ImportFilter = new ProjectImportFilter();
            this.AddRemovedField(@"cssens", typeof(bool));
        }

        public bool AutoResolveWires
        {
            get { return _autoResolveWires; }
            set { _autoResolveWires = value; }
        }

        public bool AllowRapid
        {
            get { return _allowRapid; }
            set { _allowRapid = value; }
        }

        public string ImportPath
        {
            get { return _projectPath; }
            set
            {
                // The file type is resolved before the path is stored. If the resolver throws,
                // _projectPath keeps its previous value.
                SetExchangeFileType(value);
                _projectPath = value;
            }
        }

        /// <summary>
        /// The private setter means that, within this class, only the ImportPath setter changes the
        /// type.
        /// </summary>
        public P8ExchangeFileType ExchangeFileType { get => _exchangeFileType; private set { _exchangeFileType = value; } }

        public ProjectImportFilter ImportFilter
        {
            get { return _importFilter; }
            set { _importFilter = value; }
        }

        public DateTime ProjectDateTime
        {
            get { return _projectDateTime; }
            set { _projectDateTime = value; }
        }

        public LayoutSpacesList SelectedLayoutSpaces
        {
            get { return _selectedLayoutSpaces; }
            set { _selectedLayoutSpaces = value; }
        }

        /// <summary>
        /// True only when a path is set and FlexIOBase reports that the file exists. The &amp;&amp;
        /// evaluates the empty check first, so FileExists is never called for an empty path.
        /// </summary>
        public bool IsImportPathValid()
        {
            return AreBoundToPlatform() && FlexIOBase.FileExists(ImportPath);
        }

        /// <summary>
        /// A null or empty ImportPath counts as not bound. Any non-empty string counts as bound,
        /// even when no file exists there.
        /// </summary>
        public bool AreBoundToPlatform()
        {
            return !ImportPath.IsNullOrEmpty();
        }

        /// <summary>
        /// Only drops the filter reference, so ImportFilter returns null afterwards and callers
        /// reading it must expect that.
        /// </summary>
        public void Dispose()
        {
            ImportFilter = null;
        }

        private void SetExchangeFileType(string importPath)
        {
            ExchangeFileType = P8ExchangeTypeResolver.GetType(importPath);
        }
    }
}
