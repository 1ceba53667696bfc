/*
 * Models a cable as a function line whose wires are its connection-line children that pass the
 * filter.
 */
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("CableLine")]
    public class CableLine : FunctionLine
    {
        public CableLine()
        {
        }

        public CableLine(BaseLine parentLine, IEnumerable<BaseLine> childrenLines,
            Function function)
            : base(parentLine, childrenLines, function)
        {
        }

        /// <summary>
        /// Rebuilt as a new list on every access, so excluded children and non-connection children
        /// never appear.
        /// </summary>
        public List<ConnectionLine> ChildrenWires => GetChildrenInFilter().OfType<ConnectionLine>().ToList();
    }
}
