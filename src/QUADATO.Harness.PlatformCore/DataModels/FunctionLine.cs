/*
 * A line backed by a function, whose data object is the function resolved from its persisted
 * reference; it also keeps a non-persisted list of linked connection lines.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("FunctionLine")]
    public class FunctionLine : ObjectLine
    {
        [Serialized("function")]
        protected FunctionReference _function;

        /// <summary>
        /// Not serialized; both constructors start it as an empty list so callers can add without a
        /// null check.
        /// </summary>
        public List<ConnectionLine> LinkedConnections { get; set; }

        public FunctionLine()
        {
            LinkedConnections = new List<ConnectionLine>();
        }

        public FunctionLine(BaseLine parentLine, IEnumerable<BaseLine> childrenLines,
            Function function)
            : base(parentLine, childrenLines)
        {
            Function = function;
            LinkedConnections = new List<ConnectionLine>();
        }

        public FunctionReference Function
        {
            get => _function;
            private set => _function = value;
        }

        public override P8Datum GetDataObject()
        {
            // Casts the reference back to the function object.
            return (Function)Function;
        }
    }
}
