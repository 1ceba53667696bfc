/*
 * Extends a project property with a numeric index that is also written into its name as a suffix,
 * so "Pin" with index 3 becomes "Pin_3". Constructors that take an index apply the suffix once.
 * The protected constructors keep the name as given and leave Index at InvalidIndex.
 */
using System.Text;

namespace QUADATO.Harness.PlatformCore.ProjectProperties
{
    public class P8ProjectIndexedProperty : P8ProjectProperty
    {
        public const int InvalidIndex = -1;
        public int Index { get; private set; }


        protected P8ProjectIndexedProperty(P8PropertyBase projectProperty)
            : this(projectProperty.Name, projectProperty.Id, projectProperty.Readonly, projectProperty.Description)
        {
        }

        public P8ProjectIndexedProperty(P8PropertyBase projectProperty, int index)
            : this(projectProperty)
        {
            SetIndexAndAdjustName(index);
        }

        protected P8ProjectIndexedProperty(string name, string id, bool isReadOnly, string description = null)
            : base(name, id, isReadOnly, description)
        {
            this.Index = InvalidIndex;
        }

        public P8ProjectIndexedProperty(string nameWithoutIndex, string id, int index, bool isReadOnly, string description = null)
            : this(nameWithoutIndex, id, isReadOnly, description)
        {
            SetIndexAndAdjustName(index);
        }

        public override P8PropertyBase GetClone()
        {
            // The protected copy constructor keeps the name, which already has its suffix, and
            // resets Index. The initializer then restores Index without adding a second suffix.
            return new P8ProjectIndexedProperty(this) { Index = this.Index };
        }

        public void SetIndexAndAdjustName(int index)
        {
            this.Index = index;
            // The suffix is appended to the current Name, so each call adds another one: "Pin_3"
            // with index 4 becomes "Pin_3_4".
            this.Name = AddIndexToName(this.Name, index);
        }

        private static string AddIndexToName(string name, int index)
        {
            return new StringBuilder(name).Append("_").Append(index.ToString()).ToString();
        }
    }
}
