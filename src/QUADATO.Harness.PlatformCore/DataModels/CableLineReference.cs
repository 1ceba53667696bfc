/*
 * Wraps a cable line in a typed, persistable reference, and the implicit conversion lets a cable
 * line be passed wherever a reference is expected.
 */
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("CableLineReference")]
    public class CableLineReference : BaseLineReference<CableLine>
    {
        public CableLineReference()
        {
        }

        public CableLineReference(CableLine cableLine) : base(cableLine)
        {
        }

        public static implicit operator CableLineReference(CableLine cableLine) => new CableLineReference(cableLine);

    }
}
