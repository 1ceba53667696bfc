using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    /// <summary>
    /// The main P8 data model object aggregating all lines.
    /// </summary>
    [SerializedClassAttribute("platformdatamodllst")]
    public class P8DataModelList : List<BaseLine>
    {
        /// <summary>
        /// The constructors mirror List&lt;BaseLine&gt;. The whole list persists as
        /// "platformdatamodllst".
        /// </summary>
        public P8DataModelList() { }
        public P8DataModelList(int capacity) : base(capacity) { }
        public P8DataModelList(IEnumerable<BaseLine> collection) : base(collection) { }
    }
}
