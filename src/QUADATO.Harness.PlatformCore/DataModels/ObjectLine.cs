/*
 * Most read-only properties forward to the line's P8ObjectBase. When there is none, they
 * substitute empty strings, an empty FullObjectId, the Invalid function definition numbers or
 * ImportType.Undefined. Part number, part variant and HarnessProDGuid come from the main article
 * line instead. Ignore, rapid and deletion state live in serialized fields, and matching is
 * delegated to the data objects.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Core.MultiLanguage;
using QUADATO.Harness.PlatformCore.DataModels.Interfaces;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.Extensions;
using QUADATO.Harness.PlatformCore.FunctionDefinitions;
using QUADATO.Harness.PlatformCore.Interfaces;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    /// <summary>
    /// Base class for all data model lines which hold one main <see cref="P8ObjectBase"/> object as data source.
    /// </summary>
    public abstract class ObjectLine : BaseLine, IRapidifiable, IIgnorable, IDeleteable, IPlatformIdentifiable, IIndentifiableByHarnessProDGuid, IPlatformNameable
    {
        [SerializedAttribute("ignored")]
        protected bool _ignored = false;

        [SerializedAttribute("rapid")]
        protected bool _rapid = false;

        [SerializedAttribute("markedForDeletion")]
        protected bool _markedForDeletion = false;

        protected ObjectLine() { }

        protected ObjectLine(BaseLine parentLine, IEnumerable<BaseLine> childrenLines) : base(parentLine, childrenLines) { }

        /// <summary>
        /// Reads false and drops writes while the line is not rapidifiable. The getter only masks
        /// the field, so a value stored earlier reappears if eligibility returns.
        /// </summary>
        public bool IsRapid
        {
            get => IsRapidifiable && _rapid;
            set
            {
                if (IsRapidifiable)
                {
                    _rapid = value;
                }
            }
        }

        /// <summary>
        /// Eligibility follows the import type; PinParentLine overrides it to false.
        /// </summary>
        public virtual bool IsRapidifiable => ImportType.CanBeRapid();

        public bool Ignored { get => _ignored; set => _ignored = value; }

        public bool MarkedForDeletion { get => _markedForDeletion; set => _markedForDeletion = value; }

        public string PartNumber
        {
            get
            {
                return this.GetMainArticleLine(true)?.GetName() ?? string.Empty;
            }
        }

        public override string GetPartVariant()
        {
            return this.GetMainArticleLine(true)?.GetPartVariant() ?? string.Empty;
        }

        public override string GetName() => P8DataObject?.FullDt ?? string.Empty;

        /// <summary>
        /// The as-cast yields null for a missing data object or one of another type, and every
        /// forwarding property below then uses its fallback.
        /// </summary>
        public P8ObjectBase P8DataObject => GetDataObject() as P8ObjectBase;
        public string BuildNumber => P8DataObject?.BuildNumber ?? string.Empty;
        public int FunctionCategory => P8DataObject?.FunctionCategory ?? StandardFunctionDefinitions.Invalid.Category;
        public int FunctionGroup => P8DataObject?.FunctionGroup ?? StandardFunctionDefinitions.Invalid.Group;
        public int FunctionId => P8DataObject?.FunctionId ?? StandardFunctionDefinitions.Invalid.Id;
        public override ImportType ImportType => P8DataObject?.ImportType ?? ImportType.Undefined;
        /// <summary>
        /// Without a data object, each read builds a new default FullObjectId.
        /// </summary>
        public FullObjectId FullObjectId => P8DataObject?.FullObjectId ?? new FullObjectId();
        public string FullDt => P8DataObject?.FullDt ?? string.Empty;
        public string DisplayedDt => P8DataObject?.DisplayedDt ?? string.Empty;
        public MultiLangString FunctionText => P8DataObject?.FunctionText ?? MultiLangString.Empty;
        /// <summary>
        /// Goes through the virtual GetName, so the TerminalLine and PinParentLine names show here
        /// while FullDt still reads the data object.
        /// </summary>
        public string P8Name => GetName();

        public string HarnessProDGuid => this.GetMainArticleLine(true)?.HarnessProDGuid ?? string.Empty;

        public override CeasedLine GetCeasedLine(string harnessGuid, BaseLine parentLine)
        {
            return new CeasedLine(parentLine, GetName(), GetPartVariant(), harnessGuid, ImportType);
        }

        public override bool Match(BaseLine other)
        {
            return Match(other as ObjectLine);
        }

        public bool Match(ObjectLine other)
        {
            // False when this line has no data object; otherwise the data object's Match decides,
            // receiving null if other is not an ObjectLine or lacks a data object.
            return GetDataObject()?.Match(other?.GetDataObject()) ?? false;
        }
    }
}
