/*
 * A serializable reference to a Connection, with an implicit conversion that wraps any Connection,
 * including a CableConnection, in a new ConnectionReference.
 */
using QUADATO.Harness.Common.Persistence;


namespace QUADATO.Harness.PlatformCore.P8Objects
{
    [SerializedClass("ConnectionRef")]
    public class ConnectionReference : SerializableReference<Connection>
    {
        public ConnectionReference()
        {
        }

        public ConnectionReference(Connection reference)
            : base(reference)
        {
        }

        public static implicit operator ConnectionReference(Connection reference)
        {
            return new ConnectionReference(reference);
        }
    }
}
