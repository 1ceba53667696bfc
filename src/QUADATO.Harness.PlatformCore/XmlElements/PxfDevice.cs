/*
 * An item element named O17 that is valid when either its FullDT or its P8Id attribute has a
 * non-blank value. By default it also gets the build attribute.
 */
using System.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.PlatformCore.ProjectProperties;

namespace QUADATO.Harness.PlatformCore.XmlElements
{
    public class PxfDevice : PxfItemBase
    {
        public PxfDevice() : this(true)
        {
        }

        public PxfDevice(bool useGlobalBuildNumber)
            : base("O17", useGlobalBuildNumber)
        {
        }

        public override bool IsPxfValid()
        {
            return Attributes.Any(attribute => (attribute.Key == P8PropertyIds.FullDT.Name || attribute.Key == P8PropertyIds.P8Id.Name) && !attribute.Value.IsNullOrWhiteSpace());
        }
    }
}
