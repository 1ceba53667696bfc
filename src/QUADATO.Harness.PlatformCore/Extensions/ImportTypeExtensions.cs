/*
 * Marks a fixed set of import types as eligible for the rapid path.
 */
using QUADATO.Harness.PlatformCore.Enums;

namespace QUADATO.Harness.PlatformCore.Extensions
{
    public static class ImportTypeExtensions
    {
        /// <summary>
        /// Fourteen import types listed below return true; every other value, including any member
        /// added to ImportType later, falls to default and returns false.
        /// </summary>
        public static bool CanBeRapid(this ImportType importType)
        {
            switch (importType)
            {
                case ImportType.Wire:
                case ImportType.Terminal:
                case ImportType.Connector:
                case ImportType.Cable:
                case ImportType.Splice:
                case ImportType.ConnectableObject:
                case ImportType.FlatCable:
                case ImportType.SafetyFuse:
                case ImportType.Resistor:
                case ImportType.Capacitor:
                case ImportType.Light:
                case ImportType.SensorSwitchPushbutton:
                case ImportType.RelayContactor:
                case ImportType.SignalDevice:
                    return true;
                default:
                    return false;
            }
        }
    }
}
