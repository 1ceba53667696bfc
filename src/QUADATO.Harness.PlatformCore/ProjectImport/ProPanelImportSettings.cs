/*
 * Holds eight persisted switches that decide what a panel import brings in, and turns the six
 * geometry switches into a sequence of geometry categories. The properties are read-only, and
 * Initialize is the only way to change the fields, so both constructors and any later
 * re-initialisation fill every field the same way. The two connectable-object switches decide how
 * connectable objects are handled and never appear in CategoriesToImport.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.Enums;

namespace QUADATO.Harness.PlatformCore.ProjectImport
{
    [SerializedClass("ProPanelImportSettings")]
    public class ProPanelImportSettings
    {
        [Serialized("impTrmns")]
        protected bool _importConnectableObjects;
        [Serialized("autoPlaceTrmns")]
        protected bool _autoPlaceConnectableObjects;
        [Serialized("importEnclsr")]
        protected bool _importEnclosure;
        [Serialized("importBbar")]
        protected bool _importBusbar;
        [Serialized("importMrs")]
        protected bool _importMountingRails;
        [Serialized("importMps")]
        protected bool _importMountingPanels;
        [Serialized("importWds")]
        protected bool _importWireDucts;
        [Serialized("importWs")]
        protected bool _importWires;

        /// <summary>
        /// The default is to import everything except auto-placing connectable objects. The
        /// arguments follow Initialize's order, so the single false is the second argument,
        /// autoPlaceConnectableObjects.
        /// </summary>
        public ProPanelImportSettings() : this(true, false, true, true, true, true, true, true) { }

        public ProPanelImportSettings(bool importConnectableObjects, bool autoPlaceConnectableObjects, bool importEnclosure, bool importBusbar, bool importMountingRails, bool importMountingPanels, bool importWireDucts, bool importWires)
        {
            Initialize(importConnectableObjects, autoPlaceConnectableObjects, importEnclosure, importBusbar, importMountingRails, importMountingPanels, importWireDucts, importWires);
        }

        /// <summary>
        /// Overwrites all eight switches at once. There is no setter for a single flag, so changing
        /// one means passing the current values of the other seven.
        /// </summary>
        public void Initialize(bool importConnectableObjects, bool autoPlaceConnectableObjects, bool importEnclosure, bool importBusbar, bool importMountingRails, bool importMountingPanels, bool importWireDucts, bool importWires)
        {
            _importConnectableObjects = importConnectableObjects;
            _autoPlaceConnectableObjects = autoPlaceConnectableObjects;
            _importEnclosure = importEnclosure;
            _importBusbar = importBusbar;
            _importMountingRails = importMountingRails;
            _importMountingPanels = importMountingPanels;
            _importWireDucts = importWireDucts;
            _importWires = importWires;
        }

        public bool ImportConnectableObjects { get { return _importConnectableObjects; } }
        public bool AutoPlaceConnectableObjects { get { return _autoPlaceConnectableObjects; } }
        public bool ImportEnclosure { get { return _importEnclosure; } }
        public bool ImportBusbar { get { return _importBusbar; } }
        public bool ImportMountingRails { get { return _importMountingRails; } }
        public bool ImportMountingPanels { get { return _importMountingPanels; } }
        public bool ImportWireDucts { get { return _importWireDucts; } }
        public bool ImportWires { get { return _importWires; } }

        /// <summary>
        /// Yields one category for each enabled geometry switch, in the fixed order Enclosure,
        /// BusBar, MountingRail, MountingPanel, WireDuct, Wire. With the defaults all six come
        /// back, and with every switch false the sequence is empty. Because this is an iterator,
        /// the flags are read on each enumeration, so a later Initialize call changes what an
        /// already obtained sequence yields.
        /// </summary>
        public IEnumerable<ProPanelGeometryCategory> CategoriesToImport
        {
            get
            {
                if (this.ImportEnclosure) yield return ProPanelGeometryCategory.Enclosure;
                if (this.ImportBusbar) yield return ProPanelGeometryCategory.BusBar;
                if (this.ImportMountingRails) yield return ProPanelGeometryCategory.MountingRail;
                if (this.ImportMountingPanels) yield return ProPanelGeometryCategory.MountingPanel;
                if (this.ImportWireDucts) yield return ProPanelGeometryCategory.WireDuct;
                if (this.ImportWires) yield return ProPanelGeometryCategory.Wire;
            }
        }
    }
}
