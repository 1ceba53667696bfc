using System.Collections.Generic;

namespace QUADATO.Harness.Common.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>The value of <paramref name="key"/>, or the default of <typeparamref name="TValue"/> when it is absent.</summary>
        public static TValue TryGet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary == null || key == null)
            {
                return default;
            }

            return dictionary.TryGetValue(key, out TValue value) ? value : default;
        }
    }
}
