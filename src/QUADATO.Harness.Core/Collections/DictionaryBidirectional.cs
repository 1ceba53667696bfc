/*
 * Keeps a one-to-one pairing in two dictionaries, one for each direction, and Add updates both
 * together. Enumerating yields the pairs from first to second.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace QUADATO.Harness.Core.Collections
{
    /// <summary>
    /// A one-to-one map: each first value and each second value occurs once.
    /// </summary>
    public class DictionaryBidirectional<TFirst, TSecond> : IEnumerable<KeyValuePair<TFirst, TSecond>>
    {
        private readonly Dictionary<TFirst, TSecond> _firstToSecond = new Dictionary<TFirst, TSecond>();
        private readonly Dictionary<TSecond, TFirst> _secondToFirst = new Dictionary<TSecond, TFirst>();

        public void Add(TFirst first, TSecond second)
        {
            // Both sides are checked before either map changes, so the maps stay in step. For
            // example, with (a, 1) stored, adding (a, 2) or (b, 1) throws and leaves both maps as
            // they were.
            if (_firstToSecond.ContainsKey(first) || _secondToFirst.ContainsKey(second))
            {
                throw new ArgumentException("The pair (" + first + ", " + second + ") repeats a value that is already mapped.");
            }
            _firstToSecond.Add(first, second);
            _secondToFirst.Add(second, first);
        }

        public IEnumerator<KeyValuePair<TFirst, TSecond>> GetEnumerator()
        {
            return _firstToSecond.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
