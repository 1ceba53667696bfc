using System.Collections.Generic;

namespace QUADATO.Harness.Core.Extensions
{
    public static class CoreDictionaryExtensions
    {
        /// <summary>
        /// The value stored under <paramref name="key"/>, or null when the dictionary or the key is null or the key is absent.
        /// </summary>
        public static TValue GetValueRef<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : class
        {
            if (dictionary == null || key == null)
            {
                return null;
            }
            return dictionary.TryGetValue(key, out var value) ? value : null;
        }
    }
}
