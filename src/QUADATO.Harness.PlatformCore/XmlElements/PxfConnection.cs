/*
 * An item element named O18 that is valid only when both its Source and Target attributes exist
 * with non-blank values. The parameterless constructor also gives it the build attribute.
 */
using System.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.PlatformCore.ProjectProperties;

namespace QUADATO.Harness.PlatformCore.XmlElements
{
    public class PxfConnection : PxfItemBase
    {
        public PxfConnection() : this(true)
        {
        }

        public PxfConnection(bool useGlobalBuildNumber)
            : base("O18", useGlobalBuildNumber)
        {
        }

        public override bool IsPxfValid()
        {
            var hasSource = Attributes.Any(attribute => attribute.Key == P8PropertyIds.Source.Name && !attribute.Value.IsNullOrWhiteSpace());
            var hasSink = Attributes.Any(attribute => attribute.Key == P8PropertyIds.Target.Name && !attribute.Value.IsNullOrWhiteSpace());
            return hasSource && hasSink;
        }
    }
}
