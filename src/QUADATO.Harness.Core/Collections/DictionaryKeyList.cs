using System.Collections.Generic;

namespace QUADATO.Harness.Core.Collections
{
    /// <summary>
    /// A dictionary that keeps a list of values for each key.
    /// </summary>
    public class DictionaryKeyList<TKey, TValue> : Dictionary<TKey, List<TValue>>
    {
        public void Add(TKey key, TValue value)
        {
            if (!TryGetValue(key, out var values))
            {
                values = new List<TValue>();
                this[key] = values;
            }
            values.Add(value);
        }
    }
}
