/*
 * A persistable list of cable-line references whose extra Add overload accepts a cable line
 * directly, converting it to a reference before storing it.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("CableLineReferenceList")]
    public class CableLineReferenceList : List<CableLineReference>
    {
        public CableLineReferenceList()
        {
        }

        public CableLineReferenceList(int capacity) : base(capacity)
        {
        }

        public CableLineReferenceList(IEnumerable<CableLineReference> references) : base(references)
        {
        }
        
        public void Add(CableLine line)
        {
            // Resolves to the List Add after the implicit CableLine-to-CableLineReference
            // conversion.
            base.Add(line);
        }
    }
}
