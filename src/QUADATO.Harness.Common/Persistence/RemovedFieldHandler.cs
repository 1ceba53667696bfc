/*
 * Maps saved field names to the type their value is read as and to the action that receives it.
 * The serialization reader calls TryGet for each saved name that a type no longer declares.
 */
using System;
using System.Collections.Generic;

namespace QUADATO.Harness.Common.Persistence
{
    public class RemovedFieldHandler : IVersionDeserializer
    {
        private static readonly Action<object> _dropValue = value => { };

        private readonly Dictionary<string, (Type FieldType, Action<object> Handler)> _removedFields =
            new Dictionary<string, (Type FieldType, Action<object> Handler)>();

        public void Add(string fieldName, Type fieldType, Action<object> handler)
        {
            if (fieldName == null)
            {
                throw new ArgumentNullException(nameof(fieldName));
            }

            if (fieldType == null)
            {
                throw new ArgumentNullException(nameof(fieldType));
            }

            // Adding a name again replaces its entry. A null handler is stored as a no-op, so
            // TryGet never hands out a null handler.
            _removedFields[fieldName] = (fieldType, handler ?? _dropValue);
        }

        public bool TryGet(string fieldName, out Type fieldType, out Action<object> handler)
        {
            // A null name reports no entry instead of throwing from the dictionary.
            if (fieldName != null && _removedFields.TryGetValue(fieldName, out var removedField))
            {
                fieldType = removedField.FieldType;
                handler = removedField.Handler;
                return true;
            }

            fieldType = null;
            handler = null;
            return false;
        }
    }
}
