/*
 * A persistable list of function-line references whose Add overload converts a function line to
 * its reference before storing it.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("FunctionLineReferenceList")]
    public class FunctionLineReferenceList : List<FunctionLineReference>
    {
        public FunctionLineReferenceList()
        {
        }

        public FunctionLineReferenceList(int capacity) : base(capacity)
        {
        }

        public FunctionLineReferenceList(IEnumerable<FunctionLineReference> references) : base(references)
        {
        }
        
        public void Add(FunctionLine line)
        {
            // Relies on the implicit FunctionLine-to-reference conversion.
            base.Add(line);
        }
    }
}
