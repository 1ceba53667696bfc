using System;

namespace QUADATO.Harness.Common.Persistence
{
    /// <summary>
    /// Knows the fields that older versions of a class persisted and the current version no longer has.
    /// </summary>
    public interface IVersionDeserializer
    {
        /// <summary>
        /// Looks up the removed field persisted under <paramref name="fieldName"/>: the type its value was stored as
        /// and the handler that takes the read value over (a no-op when the value is simply dropped).
        /// </summary>
        bool TryGet(string fieldName, out Type fieldType, out Action<object> handler);
    }
}
