/*
 * Gives a list of platform objects its own serialized class name; the constructors just pass
 * through to List.
 */
using QUADATO.Harness.Common.Persistence;
using System.Collections.Generic;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    [SerializedClass("platformdatalst")]
    public class P8ObjectBaseList : List<P8ObjectBase>
    {
        public P8ObjectBaseList()
        {
        }

        public P8ObjectBaseList(int capacity) : base(capacity)
        {
        }

        public P8ObjectBaseList(IEnumerable<P8ObjectBase> collection) : base(collection)
        {
        }
    }
}
