/*
 * Fixes the generic grouping of merged P8 objects to Connection. Its constructors only pass
 * through, so all grouping and priority logic comes from GroupedMergedP8Objects.
 */
using System.Collections.Generic;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    public class GroupedMergedConnections : GroupedMergedP8Objects<MergedP8Object<Connection>, Connection>
    {
        //~Construction
        public GroupedMergedConnections() { }

        public GroupedMergedConnections(IEnumerable<MergedP8Object<Connection>> mergedObjects)
          : base(mergedObjects) {
        }
    }
}
