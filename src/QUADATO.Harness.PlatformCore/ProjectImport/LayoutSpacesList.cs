/*
 * A serializable string list of layout spaces, stored under the tag "LayoutSpacesList", that
 * starts either empty or filled from an existing sequence of strings.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Core.Common;

namespace QUADATO.Harness.PlatformCore.ProjectImport
{
    [SerializedClass("LayoutSpacesList")]
    public class LayoutSpacesList : StringList
    {
        public LayoutSpacesList()
        {
        }
        public LayoutSpacesList(IEnumerable<string> layoutSpaces) : base(layoutSpaces)
        {
        }
    }
}
