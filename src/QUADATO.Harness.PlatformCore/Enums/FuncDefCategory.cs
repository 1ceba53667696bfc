namespace QUADATO.Harness.PlatformCore.Enums
{
    /// <summary>
    /// All the categories(subGroup attribute) supported by the library's 
    /// function definition
    /// </summary>
    public enum FuncDefCategory
    {
        /// <summary>
        /// Wire 4, Harness 22, Terminal 100, TerminalStrip 102, Connector 103, Cable 400 and Shield
        /// 401 match ImportType numerically, so casting keeps them. Other codes do not line up,
        /// e.g. SafetyFuse 500 versus 10005.
        /// </summary>
        Invalid = 0,
        Wire = 4,
        Cable = 400,
        Shield = 401,
        Connector = 103,
        Pin = 101,
        FemaleReceptacle = 106,
        SplicePin = 1400,
        Light = 1001, //Shell Light
        Capacitor = 1201,
        Resistor = 1203,
        SafetyFuse = 500,
        Terminal = 100, // Reference terminal
        TerminalStrip = 102, // Half group terminal, in Harness Pro embedded function type terminal is confusing here
        PlcConnectionPoint = 300,
        PlcBox = 301,
        SwitchPushButton = 600,
        LimitSwitch = 601,
        LightBarrier = 602,
        ProximitySwitch = 603,
        DigitalSensor = 604,
        AnalogSensor = 605,
        LevelDetector = 606,
        Coil = 200,
        ContactNO = 201, // Normal open
        ContactNC = 202, // Normal closed
        ChangeOverContact = 203,
        ProtectiveCircuit = 204,
        SignalLamp = 900, // Contact Blink structure
        SignalDeviceAcoustic = 901,
        MeasuringInstrument = 902, // Contact Analog structure
        DataRecorder = 903,
        DisplayDevice = 904,
        Motor = 1000,
        BlackBox = 1303,
        DeviceConnectionPoint = 1302,
        Harness = 22 // subgroup 22, harness type
    }
}
