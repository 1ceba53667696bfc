using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.MathLib.Utils;
using QUADATO.Harness.PlatformCore.Interfaces;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    /// <summary>
    /// Subclasses supply Match; the persistent id is the minimum they must compare.
    /// </summary>
    public abstract class P8Datum : IPersistentlyReferenceable, IWithRemovedFields
    {
        [Serialized("persistentId")] protected string _persistentId;

        private readonly RemovedFieldHandler _removedFieldHandler;

        /// <summary>
        /// Subclasses must override this and implement equals comparison where
        /// equality according to the persistentId is minimum precondition. IsValid is NOT checked for implementation.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public abstract bool Match(P8Datum other);

        /// <summary>
        /// Leaves the persistent id null until InitializeToEmpty or deserialization sets it.
        /// </summary>
        protected P8Datum()
        {
            _removedFieldHandler = new RemovedFieldHandler();
        }

        protected P8Datum(string persistentId)
        {
            _persistentId = persistentId;
            _removedFieldHandler = new RemovedFieldHandler();
        }

        public string PersistentId => _persistentId;


        /// <summary>
        /// Always replaces any existing id with a new GUID. Overrides that skip the base call keep
        /// the old id.
        /// </summary>
        public virtual void InitializeToEmpty()
        {
            _persistentId = GuidUtils.GenerateGUID();
        }

        public IVersionDeserializer RemovedFieldHandler => _removedFieldHandler;
    }
}
