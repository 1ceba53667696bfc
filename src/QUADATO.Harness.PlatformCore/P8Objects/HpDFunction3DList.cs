using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    /// <summary>
    /// A simple sub class of List of HpDFunctionInstances without any changes.
    /// </summary>
    [SerializedClass(nameof(HpDFunction3DList))]
    public class HpDFunction3DList : List<HpDFunction3D>
    {
        //~Construction

        public HpDFunction3DList() { }

        /// <summary>
        /// The items are copied, so later changes to source do not affect this list.
        /// </summary>
        public HpDFunction3DList(IEnumerable<HpDFunction3D> source) : base(source) { }
    }
}
