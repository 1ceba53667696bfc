/*
 * A string-to-string dictionary type with no members of its own.
 */
using System.Collections.Generic;

namespace QUADATO.Harness.Core.LibEntities
{
    public class StringDict : Dictionary<string, string>
    {
    }
}
