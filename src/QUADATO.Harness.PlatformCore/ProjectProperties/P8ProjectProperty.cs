/*
 * A plain project property definition whose read-only flag is chosen by the caller; its clone has
 * the same name, ID, flag and description.
 */
namespace QUADATO.Harness.PlatformCore.ProjectProperties
{
    public class P8ProjectProperty : P8PropertyBase
    {
        public P8ProjectProperty(string name, string id, bool isReadOnly, string description = null)
            : base(name, id, isReadOnly, description)
        {
        }

        public override P8PropertyBase GetClone()
        {
            return new P8ProjectProperty(this.Name, this.Id, this.Readonly, this.Description);
        }
    }
}
