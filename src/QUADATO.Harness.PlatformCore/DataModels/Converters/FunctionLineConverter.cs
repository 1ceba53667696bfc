/*
 * Exports a function line as a device item with the common attributes and its part number; a line
 * whose object id is artificial produces null instead of an item.
 */
using QUADATO.Harness.Common.Utils;
using QUADATO.Harness.PlatformCore.Extensions;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.ProjectProperties;
using QUADATO.Harness.PlatformCore.XmlElements;

namespace QUADATO.Harness.PlatformCore.DataModels.Converters
{
    public class FunctionLineConverter : BaseLineConverter<FunctionLine>
    {
        public FunctionLineConverter(FunctionLine line) : base(line) { }

        protected override PxfItemBase ExportMainPxfItem()
        {
            // function lines with an artificial object id are not exported
            if (GetLine().FullObjectId.IsArtificial)
            {
                return null;
            }

            var pxfDevice = new PxfDevice(false);
            FillCommonAttributes(pxfDevice);
            // PartNumber comes from the line's main article line and is empty when there is none.
            pxfDevice.AddAttribute(new P8ProjectIndexedProperty(ProjectProperties.P8PropertyIds.PartNumber, 1), GetLine().PartNumber);
            return pxfDevice;
        }
    }
}
