/*
 * Pairs a field's or property's getter and setter delegates with the key and declared type the
 * serializer uses. SerializedType builds these through reflection, the writer reads through
 * GetValue, and the reader assigns through SetValue.
 */
using System;

namespace QUADATO.Harness.Common.Persistence.Serialization
{
    /// <summary>A field or property that the serializer saves under <see cref="Key"/>.</summary>
    internal sealed class SerializedMember
    {
        private readonly Func<object, object> _getValue;
        private readonly Action<object, object> _setValue;

        public SerializedMember(string key, Type type, Func<object, object> getValue, Action<object, object> setValue)
        {
            Key = key;
            Type = type;
            _getValue = getValue;
            _setValue = setValue;
        }

        public string Key { get; }

        public Type Type { get; }

        public object GetValue(object owner)
        {
            return _getValue(owner);
        }

        public void SetValue(object owner, object value)
        {
            _setValue(owner, value);
        }
    }
}
