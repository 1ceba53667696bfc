namespace QUADATO.Harness.PlatformCore.Enums
{
    /// <summary>
    /// needed to get some Category candidates
    /// </summary>
    [System.Serializable]
    public enum ProductGroups : int
    {
        /// <summary>
        /// Invalid type (-1)
        /// </summary>
        Invalid = -1,
        /// <summary>
        /// Undefined - typically -> bridge devices are not available in parts list!
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// General
        /// </summary>
        General = 1,
        /// <summary>
        /// Relay und Schütz
        /// </summary>
        RelayContactor = 2,
        /// <summary>
        /// Klemmen
        /// </summary>
        Terminal = 3,
        /// <summary>
        /// Stecker
        /// </summary>
        Plug = 4,
        /// <summary>
        /// Schutzgeraet
        /// </summary>
        ProtectionDevice = 6,
        /// <summary>
        /// Signalgeraet
        /// </summary>
        SignalDevice = 8,
        /// <summary>
        /// Motor
        /// </summary>
        Motor = 9,
        /// <summary>
        /// Widerstand
        /// </summary>
        Resistor = 11,
        /// <summary>
        /// Sensor, Schalter und Taster
        /// </summary>
        SensorSwitchPushButton = 12,
        /// <summary>
        /// Kondensator - Capacitor
        /// </summary>
        Capacitor = 18,
        /// <summary>
        /// Values are explicit and skip numbers. Each one is the number that is stored and
        /// compared, so renumbering or filling gaps changes the meaning of existing data and of any
        /// mapping keyed on it.
        /// </summary>
        Plc = 26,
        Cable = 29,
        /// <summary>
        /// Gehäuse
        /// </summary>
        Housing = 49,
        /// <summary>
        /// These are two distinct groups next to Housing (49). Code that switches on the group sees
        /// 50 and 51 as different values and must handle both.
        /// </summary>
        HousingAccs_Ext = 50,
        HousingAccs_Int = 51,
        /// <summary>
        /// Stromschiene
        /// </summary>
        Busbar = 54,
        /// <summary>
        /// Schaltschrankgehäuse
        /// </summary>
        Enclosure = 55,
        /// <summary>
        /// Leitung
        /// </summary>
        Wire = 100,
        /// <summary>
        /// Montageplatte M
        /// </summary>
        MountingPanel = 101,
        /// <summary>
        /// Leuchte
        /// </summary>
        Light = 103,
        /// <summary>
        /// 19 Zoll Modultechnik
        /// </summary>
        ModuleTech19Inch = 117,
        /// <summary>
        /// Verbinder
        /// </summary>
        ConnectionSplicer = 129
    }
}
