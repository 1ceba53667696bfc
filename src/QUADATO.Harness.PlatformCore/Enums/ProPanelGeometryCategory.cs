/*
 * Geometry kinds; Unset is 0 and the default, the rest follow from 1.
 */
namespace QUADATO.Harness.PlatformCore.Enums
{
    public enum ProPanelGeometryCategory
    {
        Unset = 0,
        Wire,
        WireDuct,
        MountingPanel,
        MountingRail,
        Enclosure,
        BusBar,
        TerminalOrConnectableObject
    }
}
