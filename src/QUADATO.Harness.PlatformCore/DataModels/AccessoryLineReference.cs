/*
 * Serializable reference to an AccessoryLine; its implicit conversion wraps an accessory line in a
 * new reference wherever this reference type is expected.
 */
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("AccessoryLineReference")]
    public class AccessoryLineReference : BaseLineReference<AccessoryLine>
    {
		public AccessoryLineReference()
		{
		}
        
		public AccessoryLineReference(AccessoryLine accessoryLine) : base(accessoryLine)
        { }

        public static implicit operator AccessoryLineReference(AccessoryLine accessoryLine) => new AccessoryLineReference(accessoryLine);
    }
}
