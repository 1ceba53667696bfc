/*
 * Builds the DataConfiguration element that lists property definitions and carries a fixed
 * languages attribute. AddDefinition routes a property by its runtime type. Project properties,
 * indexed ones included, become XPropertyEntry children, and member data becomes XMemberDataEntry
 * children. Each entry carries the name, ID, read-only flag and description.
 */
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.PlatformCore.ProjectProperties;

namespace QUADATO.Harness.PlatformCore.XmlElements
{
    public class PxfConfig : PxfBase
    {
        public PxfConfig()
            : base("DataConfiguration")
        {
            AddAttribute("languages", "de_DE,en_US,es_ES,fr_FR,nl_NL,sv_SE,da_DK,ru_RU,zh_CN,pl_PL,pt_BR,cs_CZ,it_IT,hu_HU,pt_PT,ko_KR");
        }

        public void AddDefinition(P8PropertyBase property)
        {
            // Both casts are tried, and the helper whose cast gives null returns at once. A type
            // that matches neither adds nothing.
            AddProperty(property as P8ProjectProperty);
            AddMemberData(property as P8MemberData);
        }

        private void AddMemberData(P8MemberData prop)
        {
            if (prop == null)
            {
                return;
            }

            var element = CreateConfigElement("XMemberDataEntry", prop);
            AddElement(element);
        }

        private void AddProperty(P8ProjectProperty prop)
        {
            if (prop == null)
            {
                return;
            }

            var element = CreateConfigElement("XPropertyEntry", prop);
            // Only indexed properties supply an Index value; for plain properties the value passed
            // is null.
            element.AddAttribute("Index", (prop as P8ProjectIndexedProperty)?.Index.ToString());
            AddElement(element);
        }

        private PxfBase CreateConfigElement(string name, P8PropertyBase prop)
        {
            var el = new PxfBase(name);
            el.AddAttribute("Name", prop.Name);
            el.AddAttribute("ID", prop.Id);
            el.AddAttribute("Readonly", prop.Readonly.ToNumericString());
            el.AddAttribute("Description", prop.Description);
            return el;
        }
    }
}
