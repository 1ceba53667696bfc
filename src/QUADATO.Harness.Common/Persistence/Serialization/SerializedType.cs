/*
 * Builds and caches one description per type for the writer and the reader. Get creates it under a
 * lock on first request. The constructor finds the List or Dictionary base and the saved members,
 * and TryGetMember looks members up by key while reading. NameOf and Resolve turn types into saved
 * names and back, and Resolve goes through a map of [SerializedClass] names built once from the
 * loaded assemblies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace QUADATO.Harness.Common.Persistence.Serialization
{
    /// <summary>
    /// What the serializer saves of a type: its name, its members and, for List and Dictionary types, their items.
    /// A type that is or derives from a [SerializedClass] type saves its [Serialized] fields and properties;
    /// any other type saves all its instance fields under their own names. [NonSerialized] fields are never saved.
    /// </summary>
    internal sealed class SerializedType
    {
        /// <summary>
        /// DeclaredOnly is used because FindMembers visits each class of the hierarchy itself;
        /// without it, inherited fields would be found once per derived class.
        /// </summary>
        private const BindingFlags DeclaredInstanceMembers =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly object _sync = new object();
        private static readonly Dictionary<Type, SerializedType> _types = new Dictionary<Type, SerializedType>();
        /// <summary>
        /// Built on the first Resolve call and never refreshed, so assemblies loaded later are not
        /// in it.
        /// </summary>
        private static Dictionary<string, Type> _typesByName;

        private readonly Dictionary<string, SerializedMember> _membersByKey = new Dictionary<string, SerializedMember>();

        private SerializedType(Type type)
        {
            // Delegates are rejected as soon as the type is first described, before any member is
            // looked at.
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                throw new NotSupportedException($"The serializer cannot save the delegate type {type}.");
            }

            Type = type;
            // Walks the whole base chain, so a class deriving from List<T> or Dictionary<TKey,
            // TValue> still gets its item, key and value types.
            for (Type baseType = type; baseType != null; baseType = baseType.BaseType)
            {
                Type definition = baseType.IsGenericType ? baseType.GetGenericTypeDefinition() : null;
                if (definition == typeof(List<>))
                {
                    ItemType = baseType.GetGenericArguments()[0];
                }
                else if (definition == typeof(Dictionary<,>))
                {
                    KeyType = baseType.GetGenericArguments()[0];
                    ValueType = baseType.GetGenericArguments()[1];
                }
            }

            Members = FindMembers().ToList();
            foreach (SerializedMember member in Members)
            {
                // Keys must be unique across the hierarchy. Without [SerializedClass], a base
                // class and a derived class that both declare a private field named count both
                // save it as count, and the constructor throws.
                if (_membersByKey.ContainsKey(member.Key))
                {
                    throw new InvalidOperationException($"{type} has two members saved as '{member.Key}'.");
                }

                _membersByKey.Add(member.Key, member);
            }
        }

        public Type Type { get; }

        public IReadOnlyList<SerializedMember> Members { get; }

        /// <summary>The item type of a List type, else null.</summary>
        public Type ItemType { get; }

        /// <summary>The key type of a Dictionary type, else null.</summary>
        public Type KeyType { get; }

        public Type ValueType { get; }

        public bool IsCollection => ItemType != null || KeyType != null;

        public static SerializedType Get(Type type)
        {
            // The lock makes concurrent first requests for a type share one instance. A
            // constructor that throws leaves nothing cached, so the next Get tries again.
            lock (_sync)
            {
                if (!_types.TryGetValue(type, out SerializedType serializedType))
                {
                    serializedType = new SerializedType(type);
                    _types.Add(type, serializedType);
                }

                return serializedType;
            }
        }

        /// <summary>Strings, primitives, enums, decimal and DateTime are saved as text.</summary>
        public static bool IsScalar(Type type)
        {
            // IsPrimitive covers bool, char and the integer and floating-point types; decimal and
            // DateTime are not primitive, so they are listed separately.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }

        /// <summary>The type's own [SerializedClass] name, else its assembly-qualified name.</summary>
        public static string NameOf(Type type)
        {
            // The attribute is read without inheritance, so a subclass without its own attribute
            // is saved under its assembly-qualified name.
            return type.GetCustomAttribute<SerializedClassAttribute>(false)?.Name ?? type.AssemblyQualifiedName;
        }

        public static Type Resolve(string name)
        {
            lock (_sync)
            {
                // Only the building of the map is locked; after that the map is only read.
                _typesByName = _typesByName ?? MapSerializedClassNames();
            }

            if (_typesByName.TryGetValue(name, out Type type))
            {
                return type;
            }

            // Names that are not [SerializedClass] names are tried as type names, and an unknown
            // one throws instead of returning null.
            return Type.GetType(name, false) ?? throw new InvalidDataException($"The saved type '{name}' is not known.");
        }

        public bool TryGetMember(string key, out SerializedMember member)
        {
            return _membersByKey.TryGetValue(key, out member);
        }

        private IEnumerable<SerializedMember> FindMembers()
        {
            List<Type> hierarchy = new List<Type>();
            // Stops at object and at a List or Dictionary base so that the collection's own
            // internal fields are not saved; the items come through ItemType or KeyType instead.
            // The list runs from the most derived class to the base, which is also the order
            // members are saved in.
            for (Type type = Type; type != null && type != typeof(object) && !IsCollectionBase(type); type = type.BaseType)
            {
                hierarchy.Add(type);
            }

            // If any class in the chain carries [SerializedClass], every class in it is read by
            // attribute, and its fields without [Serialized] are not saved.
            bool byAttribute = hierarchy.Any(type => type.IsDefined(typeof(SerializedClassAttribute), false));
            foreach (Type type in hierarchy)
            {
                // IsNotSerialized is true for [NonSerialized] fields, which are skipped in both
                // modes.
                foreach (FieldInfo field in type.GetFields(DeclaredInstanceMembers).Where(field => !field.IsNotSerialized))
                {
                    string key = byAttribute ? field.GetCustomAttribute<SerializedAttribute>()?.Name : field.Name;
                    if (key != null)
                    {
                        yield return new SerializedMember(key, field.FieldType, field.GetValue, field.SetValue);
                    }
                }

                // Properties are saved only in attribute mode.
                if (!byAttribute)
                {
                    continue;
                }

                foreach (PropertyInfo property in type.GetProperties(DeclaredInstanceMembers))
                {
                    string key = property.GetCustomAttribute<SerializedAttribute>()?.Name;
                    if (key != null)
                    {
                        yield return new SerializedMember(key, property.PropertyType, property.GetValue, property.SetValue);
                    }
                }
            }
        }

        private static bool IsCollectionBase(Type type)
        {
            return type.IsGenericType
                   && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Dictionary<,>));
        }

        private static Dictionary<string, Type> MapSerializedClassNames()
        {
            Assembly ownAssembly = typeof(SerializedClassAttribute).Assembly;
            string ownName = ownAssembly.GetName().Name;
            var typesByName = new Dictionary<string, Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Only this assembly and assemblies that reference it by name are scanned, and
                // dynamic assemblies are skipped.
                if (assembly.IsDynamic || (assembly != ownAssembly && assembly.GetReferencedAssemblies().All(reference => reference.Name != ownName)))
                {
                    continue;
                }

                foreach (Type type in assembly.GetTypes())
                {
                    string name = type.GetCustomAttribute<SerializedClassAttribute>(false)?.Name;
                    if (name == null)
                    {
                        continue;
                    }

                    // Two types with the same saved name make the map fail to build.
                    if (typesByName.TryGetValue(name, out Type other))
                    {
                        throw new InvalidOperationException($"{other} and {type} are both saved as '{name}'.");
                    }

                    typesByName.Add(name, type);
                }
            }

            return typesByName;
        }
    }
}
