using System.Collections.Generic;
using QUADATO.Harness.Common.LrsSystem;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    /// <summary>
    /// In the function connection point view, the function connection points are hanging as child lines
    /// on this parent line type. This is for visual purpose only. In fact the pin lines are direct children
    /// of their owning function line.
    /// </summary>
    [SerializedClassAttribute("PinParentLine")]
    public class PinParentLine : ObjectLine
    {
        /// <summary>
        /// The label is fetched from the LRS singleton once, when the instance is created, not on
        /// each GetName call.
        /// </summary>
        private string connectionPointsLrs = Common.Singleton<LRS>.Instance[
            "Designer", "PinParentLine.ConnectionPoints", "Connection points"
        ];

        public PinParentLine() { }

        public PinParentLine(BaseLine parentLine, IEnumerable<BaseLine> childrenLines) : base(parentLine, childrenLines) { }

        public override bool IsRapidifiable => false;
        public override string GetName() => connectionPointsLrs;
        /// <summary>
        /// With no data object, the DataModelSearcher lookups never return this line.
        /// </summary>
        public override P8Datum GetDataObject() => null;
    }

    [SerializedClassAttribute("PinParentLineReference")]
    public class PinParentLineReference : BaseLineReference<PinParentLine>
    {
        public PinParentLineReference() { }
        public PinParentLineReference(PinParentLine pinParentLine) : base(pinParentLine) { }
        /// <summary>
        /// Lets PinParentLineReferenceList.Add take a PinParentLine directly. Every conversion
        /// creates a new reference.
        /// </summary>
        public static implicit operator PinParentLineReference(PinParentLine pinParentLine)
        {
            return new PinParentLineReference(pinParentLine);
        }
    }

    /// <summary>
    /// Serialized list of references to pin parent lines.
    /// </summary>
    [SerializedClassAttribute("PinParentLineReferenceList")]
    public class PinParentLineReferenceList : List<PinParentLineReference>
    {
        public PinParentLineReferenceList() { }
        public PinParentLineReferenceList(int capacity) : base(capacity) { }
        public PinParentLineReferenceList(IEnumerable<PinParentLineReference> references) : base(references) { }

        public void Add(PinParentLine line) => base.Add(line);
    }

}
