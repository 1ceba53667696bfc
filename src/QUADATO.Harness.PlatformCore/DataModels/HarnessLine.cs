/*
 * The root of a line tree: a function line built with no parent whose name is the function's
 * harness name.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("HarnessLine")]
    public class HarnessLine : FunctionLine
    {
        public HarnessLine()
        {
        }

        public HarnessLine(IEnumerable<BaseLine> childrenLines, Function function)
            : base(null, childrenLines, function)
        {
        }

        public override string GetName()
        {
            var function = (Function)Function;
            // An unset function gives an empty name rather than null.
            return function == null ? string.Empty : function.HarnessName;
        }
    }
}
