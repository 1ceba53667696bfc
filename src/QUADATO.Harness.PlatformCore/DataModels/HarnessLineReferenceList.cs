/*
 * A persistable list of harness-line references whose Add overload accepts a harness line and
 * stores it through the implicit conversion.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("HarnessLineReferenceList")]
    public class HarnessLineReferenceList : List<HarnessLineReference>
    {
        public HarnessLineReferenceList()
        {
        }

        public HarnessLineReferenceList(int capacity) : base(capacity)
        {
        }

        public HarnessLineReferenceList(IEnumerable<HarnessLineReference> references) : base(references)
        {
        }
        
        public void Add(HarnessLine line)
        {
            // Converts the harness line to a reference through the implicit operator.
            base.Add(line);
        }
    }
}
