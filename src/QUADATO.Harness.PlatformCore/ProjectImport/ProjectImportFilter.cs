/*
 * A persisted choice of what to take from a project: named harnesses and layout spaces, two
 * inclusion switches, and nested panel import settings. The lists are handed out by reference and
 * can be replaced whole through their setters, while the panel settings object is fixed at
 * construction and has no setter.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.ProjectImport
{
    [SerializedClass("ProjectImportFilter")]
    public class ProjectImportFilter
    {
        [Serialized("harnesses")]
        protected List<string> _harnesses;
        [Serialized("layoutSpaces")]
        protected List<string> _layoutSpaces;
        [Serialized("incdircon")]
        protected bool _includeDirectConnections;
        [Serialized("incobjnotinharness")]
        protected bool _includeObjectsNotInHarness;
        [Serialized("ppimpsetts")]
        protected ProPanelImportSettings _proPanelImportSettings;

        /// <summary>
        /// Starts with empty lists rather than null so callers can add names straight away, and
        /// with the default panel settings. Both inclusion switches start false.
        /// </summary>
        public ProjectImportFilter()
        {
            Harnesses = new List<string>();
            LayoutSpaces = new List<string>();
            _proPanelImportSettings = new ProPanelImportSettings();
        }

        public List<string> Harnesses
        {
            get { return _harnesses; }
            set { _harnesses = value; }
        }

        public List<string> LayoutSpaces
        {
            get { return _layoutSpaces; }
            set { _layoutSpaces = value; }
        }

        public bool IncludeDirectConnections
        {
            get { return _includeDirectConnections; }
            set { _includeDirectConnections = value; }
        }

        public bool IncludeObjectsNotInHarness
        {
            get { return _includeObjectsNotInHarness; }
            set { _includeObjectsNotInHarness = value; }
        }

        public ProPanelImportSettings ProPanelImportSettings => _proPanelImportSettings;
    }
}
