/*
 * Indexes every generated function definition by category, then group, then id. The three-level
 * table is built once in the constructor, and the two indexers only read it. A lookup by template
 * or by raw numbers returns the stored instance itself, not a copy. It returns null when a level
 * is missing.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Extensions;

namespace QUADATO.Harness.PlatformCore.FunctionDefinitions
{
    public class FunctionDefinitionLookup
    {
        private readonly Dictionary<int, Dictionary<int, Dictionary<int, FunctionDefinition>>> _lookupDictionaries;

        public FunctionDefinitionLookup()
        {
            _lookupDictionaries = CreateLookup();
        }

        public FunctionDefinition this[FunctionDefinition template]
        {
            get { return this[template.Category, template.Group, template.Id]; }
        }

        public FunctionDefinition this[int category, int group, int id]
        {
            get
            {
                // Each level is fetched with TryGet, and the null-conditional chain stops at the
                // first null level instead of throwing.
                return _lookupDictionaries?.TryGet(category)?.TryGet(group)?.TryGet(id);
            }
        }

        private static Dictionary<int, Dictionary<int, Dictionary<int, FunctionDefinition>>> CreateLookup()
        {
            var lookup = new Dictionary<int, Dictionary<int, Dictionary<int, FunctionDefinition>>>();

            foreach (var fd in FunctionDefinitions.Generated.FunctionDefinitions.Instance)
            {
                // Inner tables are created on demand. A later generated entry with the same triple
                // overwrites an earlier one.
                GetOrCreate(GetOrCreate(lookup, fd.Category),fd.Group)[fd.Id] = fd;
            }

            return lookup;
        }

        /// <summary>
        /// Returns the table stored under the key. If none is stored, or the stored value is null,
        /// a new one is inserted and returned.
        /// </summary>
        private static T GetOrCreate<T>(Dictionary<int, T> dictionary, int key) where T : new()
        {
            T item;
            if (!dictionary.TryGetValue(key, out item) || null == item)
                dictionary[key] = item = new T();
            return item;
        }
    }
}
