/*
 * Pairs a serialized reference id with an in-memory object of type T that is relinked after
 * loading. Only the id string is serialized. The object is set by SetReference, or found by
 * matching the id against the candidates' PersistentId in a dictionary or a sequence. An implicit
 * conversion hands back the current object, or null for a null wrapper.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Common.Extensions;
using System.Linq;
using QUADATO.Harness.PlatformCore.Interfaces;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    public abstract class SerializableReference<T>
        : ICovariantReference<T>
        where T: class, IPersistentlyReferenceable
    {
        [Serialized("refId")]
        protected string _referenceId;

        private T _reference;

        protected SerializableReference()
        {
        }

        protected SerializableReference(T reference)
        {
            // Constructing from an object also records its persistent id.
            SetReference(reference, true);
        }

        /// <summary>
        /// Serializes the <c>PersistentId of the reference</c>
        /// </summary>
        public string ReferenceId
        {
            get { return _referenceId; }
            private set { _referenceId = value; }
        }

        public T GetReference()
        {
            return _reference;
        }

        public void SetReference(T reference, bool updateId = false)
        {
            _reference = reference;
            // The id changes only when updateId is true and the object is non-null. Passing null
            // clears the object but keeps the old id for later matching.
            if (reference != null && updateId)
            {
                ReferenceId = reference.PersistentId;
            }            
        }

        /// <summary>
        /// Sets reference to a single value from a List
        /// matching the referenceId
        /// </summary>
        /// <param name="references"></param>
        /// <param name="updateId"></param>
        public void SetMatchingReference(Dictionary<string, T> references, bool updateId = false)
        {
            // Without a matching key the current object stays unchanged. The sequence overload
            // differs: it sets null when nothing matches.
            if (ReferenceId != null && references.TryGetValue(ReferenceId, out var reference))
            {
                SetReference(reference, updateId);
            }
        }

        /// <summary>
        /// Sets reference to a single value from a List matching the referenceId
        /// </summary>
        /// <param name="references"></param>
        /// <param name="updateId"></param>
        public void SetMatchingReference(IEnumerable<T> references, bool updateId = false)
        {
            SetReference(FindMatchingReference(references), updateId);
        }

        public T FindMatchingReference(IEnumerable<T> references)
        {
            return FindMatchingReference(ReferenceId, references);
        }

        public static T FindMatchingReference(string referenceId, IEnumerable<T> references)
        {
            if (referenceId == null)
            {
                return null; //no id to match
            }
            // Null candidates and candidates with a null PersistentId are skipped; the first match
            // wins.
            return (references.EmptyIfNull().WhereNotNull().FirstOrDefault(reference => reference.PersistentId != null && reference.PersistentId == referenceId));
        }

        public static implicit operator T(SerializableReference<T> serializableReference)
        {
            return serializableReference?.GetReference();
        }
    }
}
