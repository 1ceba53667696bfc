/*
 * Defines the abstract node of a line tree: each line gets a generated persistent id when built
 * with a parent, and keeps its parent and children in typed reference containers rather than
 * direct fields. Navigation methods resolve those references back to lines and derive depth, the
 * nearest harness ancestor and filtered or recursive child sequences. Subclasses supply the name,
 * part variant, data object, ceased-line form, matching rule and import type. SetParentLine,
 * SetChildrenLines or AddChildrenLine must have run, or the containers must already hold data,
 * before the navigation methods are used.
 */
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.MathLib.Utils;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.Interfaces;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    public abstract class BaseLine : IPersistentlyReferenceable, IPlatformDatum, IWithRemovedFields
    {
        [Serialized("persistentId")]
        protected string _persistentId; //unique guid

        [Serialized("parentLine")]
        protected LineReferencesContainer _parentLine;

        [Serialized("childrenLines")]
        protected LineReferencesContainer _childrenLines;

        /// <summary>
        /// Defaults to true, so a new line shows in GetChildrenInFilter until something clears the
        /// flag.
        /// </summary>
        protected bool _includedInFilter = true;

        private readonly RemovedFieldHandler _removedFieldHandler = new RemovedFieldHandler();

        public IVersionDeserializer RemovedFieldHandler => _removedFieldHandler;

        /// <summary>
        /// Leaves the id and both reference containers unset.
        /// </summary>
        protected BaseLine()
        {
        }

        /// <summary>
        /// Each line built this way gets a new GUID.
        /// </summary>
        protected BaseLine(BaseLine parentLine)
        {
            _persistentId = GuidUtils.GenerateGUID();
            SetParentLine(parentLine);
        }

        /// <summary>
        /// The parent is set first through the chained constructor, then the children.
        /// </summary>
        protected BaseLine(BaseLine parentLine, IEnumerable<BaseLine> childrenLines) : this(parentLine)
        {
            SetChildrenLines(childrenLines);
        }

        public string PersistentId => _persistentId;

        public bool IncludedInFilter
        {
            get => _includedInFilter;
            set => _includedInFilter = value;
        }

        /// <summary>
        /// Replaces any existing parent container; a null parent leaves an empty container, so
        /// GetParentLine returns null and the line acts as a root.
        /// </summary>
        public void SetParentLine(BaseLine parentLine)
        {
            _parentLine = new LineReferencesContainer();
            if (parentLine != null) _parentLine.Add(parentLine);
        }

        /// <summary>
        /// Replaces rather than appends: earlier children are dropped and each new child goes
        /// through AddChildrenLine.
        /// </summary>
        public void SetChildrenLines(IEnumerable<BaseLine> childrenLines)
        {
            _childrenLines = new LineReferencesContainer();
            childrenLines.EmptyIfNull().ForEach(AddChildrenLine);
        }

        public void AddChildrenLine(BaseLine childLine)
        {
            // Needed when the line came from the parameterless constructor, where no children
            // container exists yet.
            if (_childrenLines == null)
                _childrenLines = new LineReferencesContainer();
            _childrenLines.Add(childLine);
        }

        /// <summary>
        /// Takes the first resolved reference in the container's enumeration order, so even if the
        /// container held several entries only one parent is returned.
        /// </summary>
        public BaseLine GetParentLine()
        {
            return _parentLine.Select(l => l.GetReference()).FirstOrDefault();
        }

        public LineReferencesContainer GetParentReferenceContainer()
        {
            return _parentLine;
        }

        /// <summary>
        /// Unresolved references are reported through the assertion helper and then dropped by
        /// WhereNotNull, so callers only see resolved lines.
        /// </summary>
        public IEnumerable<BaseLine> GetChildrenLines()
        {
            return _childrenLines.EmptyIfNull().Select(l => l.GetReference()).AssertNotNulElementRedPill("jane.doe",
                "Child line reference should not be null - if you know the workflow, please check this.", false).WhereNotNull();
        }

        /// <summary>
        /// Lazy depth-first pre-order walk: for A with children B (which has child C) and D, it
        /// yields B, C, D.
        /// </summary>
        public IEnumerable<BaseLine> GetChildrenLinesRecursive()
        {
            foreach (var childLine in GetChildrenLines())
            {
                yield return childLine;
                foreach (var greatChildLine in childLine.GetChildrenLinesRecursive())
                    yield return greatChildLine;
            }
        }

        public IEnumerable<BaseLine> GetChildrenInFilter()
        {
            return GetChildrenLines().Where(child => child.IncludedInFilter);
        }

        public LineReferencesContainer GetChildrenReferencesContainer()
        {
            return _childrenLines;
        }

        /// <summary>
        /// Counts ancestors by walking the parent chain: a root gives 0, its child 1, a grandchild
        /// 2.
        /// </summary>
        public int GetLevel()
        {
            var level = 0;
            for (var parent = GetParentLine(); parent != null; parent = parent.GetParentLine()) level++;
            return level;
        }

        /// <summary>
        /// Looks only at ancestors, never at this line itself, so calling it on a harness line
        /// returns null; e.g. a line under a cable under a harness returns that harness.
        /// </summary>
        public HarnessLine GetHarnessLine()
        {
            var parent = GetParentLine();
            return parent == null || parent is HarnessLine ? parent as HarnessLine : parent.GetHarnessLine();
        }

        /// <summary>
        /// A null left side gives false without calling the instance Match.
        /// </summary>
        public static bool Match(BaseLine left, BaseLine right)
        {
            return left?.Match(right) == true;
        }
        

        public abstract string GetName();

        public abstract string GetPartVariant();

        public abstract P8Datum GetDataObject();

        public abstract CeasedLine GetCeasedLine(string harnessGuid, BaseLine parentLine);

        public abstract bool Match(BaseLine other);

        public abstract ImportType ImportType { get; }
    }
}
