/*
 * Wraps a connection line in a typed, persistable reference, and the implicit conversion lets a
 * connection line be used directly where a reference is expected.
 */
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("ConnectionLineReference")]
    public class ConnectionLineReference : BaseLineReference<ConnectionLine>
    {
        public ConnectionLineReference()
        {
        }

        public ConnectionLineReference(ConnectionLine connectionLine) : base(connectionLine)
        {
        }

        public static implicit operator ConnectionLineReference(ConnectionLine connectionLine) =>
            new ConnectionLineReference(connectionLine);
    }
}
