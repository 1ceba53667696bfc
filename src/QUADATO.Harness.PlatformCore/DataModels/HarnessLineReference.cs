/*
 * Wraps a harness line in a typed, persistable reference, with an implicit conversion from the
 * line.
 */
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("HarnessLineReference")]
    public class HarnessLineReference : BaseLineReference<HarnessLine>
    {
        public HarnessLineReference()
        {
        }

        public HarnessLineReference(HarnessLine harnessLine) : base(harnessLine)
        {
        }

        public static implicit operator HarnessLineReference(HarnessLine harnessLine) =>
            new HarnessLineReference(harnessLine);
    }
}
