/*
 * A list of strings whose sequence constructor treats a null sequence as empty.
 */
using System.Collections.Generic;

namespace QUADATO.Harness.Core.Common
{
    public class StringList : List<string>
    {
        public StringList()
        {
        }

        public StringList(IEnumerable<string> items) : base(items ?? new string[0])
        {
        }
    }
}
