/*
 * Kind of imported object. ObjectLine falls back to Undefined (0, also the enum default) when
 * there is no data object. Values up to 401 reuse FuncDefCategory numbers (CableShield matches
 * Shield), while custom kinds start at 10000 and 20000.
 */
using System;

namespace QUADATO.Harness.PlatformCore.Enums
{
    [Serializable]
    public enum ImportType
    {
        Wire = 4,
        Harness = 22,
        Terminal = 100,
        TerminalStrip = 102,
        Connector = 103,
        Cable = 400,
        CableShield = 401,
        Undefined = 0,
        Assembly = 10000,
        Splice = 10001,
        ConnectableObject = 10002,
        Accessory = 10003,
        FlatCable = 10004,
        SafetyFuse = 10005,
        Resistor = 10006,
        Capacitor = 10007,
        Light = 10008,
        GraphicalAccessory = 10009,
        ConnectionPoint = 10010,
        SensorSwitchPushbutton = 20000,
        RelayContactor = 20001,
        SignalDevice = 20002
    }

}
