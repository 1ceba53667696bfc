/*
 * Turns one value into XML under a root element. WriteValue chooses between null, scalar value,
 * ref and object elements, and it recurses through WriteContent for members, list items and
 * dictionary entries. _ids numbers reference-type objects in the order they are first reached, so
 * an object's element always comes before any ref to it, which is the order the reader needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Linq;

namespace QUADATO.Harness.Common.Persistence.Serialization
{
    /// <summary>
    /// Writes an object graph as XML: scalars as value elements, objects with their members (key attribute),
    /// list items and dictionary entries as object elements. An object is written once; where it occurs again,
    /// a ref element names its id. A type attribute names the saved type where it differs from the declared one.
    /// </summary>
    internal sealed class SerializationWriter
    {
        /// <summary>
        /// Compares by reference identity, so two equal but distinct objects are saved twice, and
        /// an object whose Equals is overridden still gets its own id.
        /// </summary>
        private readonly Dictionary<object, int> _ids = new Dictionary<object, int>(new ReferenceComparer());

        public XElement Write(object value)
        {
            return new XElement(Serializer.RootElement, WriteValue(null, value, typeof(object)));
        }

        private XElement WriteValue(string key, object value, Type declaredType)
        {
            if (value == null)
            {
                return CreateElement(Serializer.NullElement, key);
            }

            Type type = value.GetType();
            XElement element;
            if (SerializedType.IsScalar(type))
            {
                element = CreateElement(Serializer.ValueElement, key);
                element.Value = FormatScalar(value);
            }
            else if (!type.IsValueType && _ids.TryGetValue(value, out int knownId))
            {
                element = CreateElement(Serializer.RefElement, key);
                element.SetAttributeValue(Serializer.IdAttribute, knownId);
                return element;
            }
            else
            {
                element = CreateElement(Serializer.ObjectElement, key);
                if (!type.IsValueType)
                {
                    // Ids count from 1 in first-visit order: the root object gets 1 and its first
                    // nested object 2. The id is added before WriteContent, so a cycle back to
                    // this object writes a ref instead of recursing endlessly.
                    int id = _ids.Count + 1;
                    _ids.Add(value, id);
                    element.SetAttributeValue(Serializer.IdAttribute, id);
                }

                WriteContent(element, value, SerializedType.Get(type));
            }

            // The type attribute is written only when the runtime type differs from the declared
            // one. The root is declared as object, so it carries one unless it is a plain object.
            // Ref elements return earlier and never carry a type.
            if (type != declaredType)
            {
                element.SetAttributeValue(Serializer.TypeAttribute, SerializedType.NameOf(type));
            }

            return element;
        }

        private void WriteContent(XElement element, object value, SerializedType serializedType)
        {
            var customSerializable = value as ICustomSerializable;
            customSerializable?.BeforeSerialize();

            foreach (SerializedMember member in serializedType.Members)
            {
                // ShouldSerialize is asked once per member key, between BeforeSerialize and
                // AfterSerialize.
                if (customSerializable == null || customSerializable.ShouldSerialize(member.Key))
                {
                    element.Add(WriteValue(member.Key, member.GetValue(value), member.Type));
                }
            }

            // List items follow the members and have no key attribute, which is how the reader
            // tells them apart.
            if (serializedType.ItemType != null)
            {
                foreach (object item in (IList)value)
                {
                    element.Add(WriteValue(null, item, serializedType.ItemType));
                }
            }

            if (serializedType.KeyType != null)
            {
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    element.Add(new XElement(Serializer.EntryElement,
                        WriteValue(null, entry.Key, serializedType.KeyType),
                        WriteValue(null, entry.Value, serializedType.ValueType)));
                }
            }

            customSerializable?.AfterSerialize();
        }

        private static XElement CreateElement(string name, string key)
        {
            var element = new XElement(name);
            // SetAttributeValue with a null key adds no attribute.
            element.SetAttributeValue(Serializer.KeyAttribute, key);
            return element;
        }

        private static string FormatScalar(object value)
        {
            switch (value)
            {
                case string text:
                    return text;
                case Enum enumValue:
                    return enumValue.ToString();
                case DateTime dateTime:
                    return XmlConvert.ToString(dateTime, XmlDateTimeSerializationMode.RoundtripKind);
                case float number:
                    // G9 and G17 give enough digits for a float or double to parse back to the
                    // same value. The invariant culture keeps the decimal point independent of the
                    // machine's settings.
                    return number.ToString("G9", CultureInfo.InvariantCulture);
                case double number:
                    return number.ToString("G17", CultureInfo.InvariantCulture);
                default:
                    // Covers the remaining scalars, such as int, bool, char and decimal, in the
                    // invariant culture.
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            bool IEqualityComparer<object>.Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
