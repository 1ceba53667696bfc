/*
 * A writable property definition for member data; its clone copies the name, ID and description
 * and stays writable.
 */
namespace QUADATO.Harness.PlatformCore.ProjectProperties
{
    public class P8MemberData : P8PropertyBase
    {
        public P8MemberData(string name, string id, string description = null)
            : base(name, id, isReadOnly: false, description: description)
        {
        }

        public override P8PropertyBase GetClone()
        {
            return new P8MemberData(this.Name, this.Id, this.Description);
        }
    }
}
