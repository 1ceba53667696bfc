/*
 * Rebuilds one saved value per Read. Read checks that the root holds a single child. ReadValue
 * dispatches on the element name, and ReadContent fills an object's members, list items or
 * dictionary entries by recursing into ReadValue. Objects with an id enter _objectsById before
 * their content is read, so a ref element can point only to an object whose element started
 * earlier in document order. The id map belongs to the reader instance and persists across Read
 * calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace QUADATO.Harness.Common.Persistence.Serialization
{
    /// <summary>
    /// Reads what <see cref="SerializationWriter"/> wrote. Objects are created through their parameterless constructors;
    /// a collection that the constructor already put into a member is filled in place. Saved fields that a type no
    /// longer has go to its registered removed-field handlers (after its members are read) or are skipped with a log line.
    /// </summary>
    internal sealed class SerializationReader
    {
        private readonly Dictionary<string, object> _objectsById = new Dictionary<string, object>();

        public object Read(XElement root, Type type)
        {
            if (root.Name != Serializer.RootElement || root.Elements().Count() != 1)
            {
                throw new InvalidDataException($"The data is not a single value saved by the {nameof(Serializer)}.");
            }

            return ReadValue(root.Elements().Single(), type, null);
        }

        private object ReadValue(XElement element, Type declaredType, object currentValue)
        {
            string typeName = (string)element.Attribute(Serializer.TypeAttribute);
            // A type attribute names the runtime type; without one, the declared type of the
            // member, item or key is used.
            Type type = typeName == null ? declaredType : SerializedType.Resolve(typeName);
            string id = (string)element.Attribute(Serializer.IdAttribute);

            switch (element.Name.LocalName)
            {
                case Serializer.NullElement:
                    return null;
                case Serializer.ValueElement:
                    return ParseScalar(element.Value, type);
                case Serializer.RefElement:
                    // Refs resolve only to objects already read, and a ref to an id not yet seen
                    // throws.
                    return _objectsById.TryGetValue(id ?? string.Empty, out object knownObject)
                        ? knownObject
                        : throw new InvalidDataException($"The saved data refers to an unknown object '{id}'.");
                case Serializer.ObjectElement:
                    SerializedType serializedType = SerializedType.Get(type);
                    // The object is registered before its content is read, so that a ref inside it
                    // pointing back to itself, as in a cycle, resolves.
                    object value = CreateOrClear(serializedType, currentValue);
                    if (id != null)
                    {
                        _objectsById.Add(id, value);
                    }

                    ReadContent(element, value, serializedType);
                    return value;
                default:
                    throw new InvalidDataException($"The saved data holds an unknown element '{element.Name}'.");
            }
        }

        private void ReadContent(XElement element, object value, SerializedType serializedType)
        {
            var customSerializable = value as ICustomSerializable;
            customSerializable?.BeforeDeserialize();

            var removedFields = new List<Action>();
            foreach (XElement child in element.Elements())
            {
                string key = (string)child.Attribute(Serializer.KeyAttribute);
                // Entry children hold a key element followed by a value element. Children without
                // a key attribute are list items, and keyed children are members.
                if (child.Name == Serializer.EntryElement)
                {
                    XElement[] pair = child.Elements().ToArray();
                    ((IDictionary)value).Add(ReadValue(pair[0], serializedType.KeyType, null), ReadValue(pair[1], serializedType.ValueType, null));
                }
                else if (key == null)
                {
                    ((IList)value).Add(ReadValue(child, serializedType.ItemType, null));
                }
                else if (serializedType.TryGetMember(key, out SerializedMember member))
                {
                    // The member's current value is passed on, so a collection the constructor
                    // created is cleared and refilled in place rather than replaced.
                    member.SetValue(value, ReadValue(child, member.Type, member.GetValue(value)));
                }
                else if (value is IWithRemovedFields withRemovedFields
                         && withRemovedFields.RemovedFieldHandler?.TryGet(key, out Type fieldType, out Action<object> handler) == true)
                {
                    object removedValue = ReadValue(child, fieldType, null);
                    // Removed-field values are read now but handed over only after every child is
                    // read, so the handlers see the members already set. The handover also comes
                    // before AfterDeserialize.
                    removedFields.Add(() => handler(removedValue));
                }
                else
                {
                    Log.Write($"{nameof(Serializer)}: {serializedType.Type} has no field saved as '{key}'; the saved value is skipped.");
                }
            }

            removedFields.ForEach(handleRemovedField => handleRemovedField());
            customSerializable?.AfterDeserialize();
        }

        private static object CreateOrClear(SerializedType serializedType, object currentValue)
        {
            // Reuse needs an existing value of exactly the saved type. Otherwise a new instance is
            // made, and a non-public parameterless constructor is allowed.
            if (!serializedType.IsCollection || currentValue?.GetType() != serializedType.Type)
            {
                return Activator.CreateInstance(serializedType.Type, true);
            }

            if (serializedType.ItemType != null)
            {
                ((IList)currentValue).Clear();
            }
            else
            {
                ((IDictionary)currentValue).Clear();
            }

            return currentValue;
        }

        private static object ParseScalar(string text, Type type)
        {
            // Enums are parsed by name, matching the writer's ToString. DateTime keeps its kind
            // through round-trip mode, and everything else is converted with the invariant
            // culture.
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }

            if (type == typeof(DateTime))
            {
                return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            }

            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
