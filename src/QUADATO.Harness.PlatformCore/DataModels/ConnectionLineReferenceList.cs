/*
 * A persistable list of connection-line references whose extra Add overload takes a connection
 * line and stores it through the implicit conversion to a reference.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("ConnectionLineReferenceList")]
    public class ConnectionLineReferenceList : List<ConnectionLineReference>
    {
        public ConnectionLineReferenceList()
        {
        }

        public ConnectionLineReferenceList(int capacity) : base(capacity)
        {
        }

        public ConnectionLineReferenceList(IEnumerable<ConnectionLineReference> references) : base(references)
        {
        }
        
        public void Add(ConnectionLine line)
        {
            // Calls the List Add with the reference produced by the implicit conversion.
            base.Add(line);
        }
    }
}
