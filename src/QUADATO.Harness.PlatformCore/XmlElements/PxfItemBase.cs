/*
 * Base for item elements that must report whether they hold enough data to be valid. Unless told
 * otherwise, the constructor stamps a Build attribute from HpdexSupportedRevision.
 * FillMissingAttributes adds empty placeholders for required properties that are not yet set.
 */
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.PlatformCore.ProjectProperties;

namespace QUADATO.Harness.PlatformCore.XmlElements
{
    public abstract class PxfItemBase : PxfBase
    {
        public abstract bool IsPxfValid();

        protected PxfItemBase(string name, bool useGlobalBuildNumber = true)
            : base(name)
        {
            if (useGlobalBuildNumber)
            {
                AddAttribute(P8PropertyIds.Build, PlatformUtils.HpdexSupportedRevision.ToString());
            }
        }

        protected static IEnumerable<string> GetMissingAttributes(IEnumerable<P8PropertyBase> required, IEnumerable<string> current)
        {
            // Except also drops duplicates: with Name, ID and Build required and only Build
            // present, the result is Name and ID.
            return required.Select(p => p.Name).Except(current);
        }

        protected void FillMissingAttributes(IEnumerable<P8PropertyBase> required)
        {
            string[] currentAttributeNames = Attributes.Select(att => att.Key).ToArray();
            foreach (string attName in GetMissingAttributes(required, currentAttributeNames))
            {
                this.AddAttribute(attName, string.Empty, true);
            }
        }
    }
}
