/*
 * Exports a connection line as a connection item. Common attributes come first, then source and
 * target full names built with the device/pin separators. The cable flag decides whether the part
 * number (non-cable) or the colour number (cable) is written, and the flag itself is written as
 * the connection association.
 */
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.PlatformCore.Interfaces;
using QUADATO.Harness.PlatformCore.ProjectProperties;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.XmlElements;

namespace QUADATO.Harness.PlatformCore.DataModels.Converters
{
    public class ConnectionLineConverter : BaseLineConverter<ConnectionLine>
    {
        public ConnectionLineConverter(ConnectionLine line) : base(line) { }

        protected override PxfItemBase ExportMainPxfItem()
        {
            ConnectionLine connLine = GetLine();
            bool isCableConn = connLine.IsCableConnection;
            var pxfConn = new PxfConnection(false);
            FillCommonAttributes(pxfConn);
            if (!isCableConn)
            {
                // The part number goes into indexed slot 1, the same slot FunctionLineConverter
                // uses for devices.
                pxfConn.AddAttribute(new P8ProjectIndexedProperty(ProjectProperties.P8PropertyIds.PartNumber, 1), connLine.PartNumber);
            }
            pxfConn.AddAttribute(ProjectProperties.P8PropertyIds.Source, connLine.GetSource().ComposeFullName(P8Separators.BetweenDeviceAndPin, P8Separators.InFullPinName));
            pxfConn.AddAttribute(ProjectProperties.P8PropertyIds.Target, connLine.GetTarget().ComposeFullName(P8Separators.BetweenDeviceAndPin, P8Separators.InFullPinName));
            if (isCableConn)
            {
                // Falls back to an empty string when the line holds no connection or its number is
                // null.
                var colorNumber = ((Connection)connLine?.Connection)?.ConnectionNumber ?? string.Empty;
                pxfConn.AddAttribute(ProjectProperties.P8PropertyIds.ConnectionColorNumber, colorNumber);
            }
            // The association comes from the cable flag alone, so every non-cable connection gets
            // the same value.
            pxfConn.AddAttribute(ProjectProperties.P8PropertyIds.ConnectionAssociation, isCableConn.ToNumericString());

            return pxfConn;
        }
    }
}
