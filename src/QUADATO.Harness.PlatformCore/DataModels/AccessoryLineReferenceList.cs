/*
 * Serializable list of accessory line references that also accepts accessory lines directly.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    /// <summary>
    /// A type of a list of <see cref="AccessoryLineReference"/>
    /// </summary>
    [SerializedClass("AccessoryLineReferenceList")]
    public class AccessoryLineReferenceList : List<AccessoryLineReference>
    {
        public AccessoryLineReferenceList()
        {
        }

        public AccessoryLineReferenceList(int capacity) : base(capacity)
        {
        }

        public AccessoryLineReferenceList(IEnumerable<AccessoryLineReference> references) : base(references)
        {
        }

        public void Add(AccessoryLine line)
        {
            // The line is wrapped in a new AccessoryLineReference by that type's implicit operator
            // before it is added to the underlying list.
            base.Add(line);
        }
    }
}
