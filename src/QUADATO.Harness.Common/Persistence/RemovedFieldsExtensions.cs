using System;

namespace QUADATO.Harness.Common.Persistence
{
    public static class RemovedFieldsExtensions
    {
        /// <summary>
        /// Registers a field that older versions of <paramref name="target"/> persisted under <paramref name="fieldName"/>.
        /// When such a field is read, its value (of <paramref name="fieldType"/>) goes to <paramref name="handler"/>;
        /// without a handler the value is dropped. <paramref name="unknown"/> is not used (callers pass null).
        /// </summary>
        public static void AddRemovedField(this IWithRemovedFields target, string fieldName, Type fieldType,
            Action<object> handler = null, object unknown = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (!(target.RemovedFieldHandler is RemovedFieldHandler removedFieldHandler))
            {
                throw new InvalidOperationException(
                    $"{target.GetType()} must create its {nameof(RemovedFieldHandler)} before it registers removed fields.");
            }

            removedFieldHandler.Add(fieldName, fieldType, handler);
        }
    }
}
