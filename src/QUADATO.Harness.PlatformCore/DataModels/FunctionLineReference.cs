/*
 * Wraps a function line in a typed, persistable reference, with an implicit conversion from the
 * line itself.
 */
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("FunctionLineReference")]
    public class FunctionLineReference : BaseLineReference<FunctionLine>
    {
        public FunctionLineReference()
        {
        }

        public FunctionLineReference(FunctionLine functionLine) : base(functionLine)
        {
        }

        public static implicit operator FunctionLineReference(FunctionLine functionLine) =>
            new FunctionLineReference(functionLine);
    }
}
