/*
 * Fixes the generic grouping of merged P8 objects to Function. Its constructors only pass through,
 * so all grouping and priority logic comes from GroupedMergedP8Objects.
 */
using Quadato.EplApi.DataModel.E3D;
using System.Collections.Generic;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    public class GroupedMergedFunctions : GroupedMergedP8Objects<MergedP8Object<Function>, Function>
    {
        //~Construction
        public GroupedMergedFunctions() { }

        public GroupedMergedFunctions(IEnumerable<MergedP8Object<Function>> mergedObjects) 
            : base(mergedObjects)
        {
        }
    }
}
