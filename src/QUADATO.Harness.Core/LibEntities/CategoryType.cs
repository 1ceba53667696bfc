namespace QUADATO.Harness.Core.LibEntities
{
    /// <summary>
    /// Category of a part in the harness parts library. The grouping of the categories is in
    /// <see cref="Extensions.CategoryTypeExtension"/>.
    /// </summary>
    public enum CategoryType
    {
        Undefined = 0,

        // wires and cables
        Wire,
        WireShield,
        Lines,
        Cables,
        CablesUnknown,
        FlatCable,
        Assembly,

        // connectors and the devices imported like connectors
        Connector,
        Contact,
        Switch,
        Relay,
        Sensor,
        SignalDevice,

        // splices and terminals
        Splice,
        Splices,
        Contactpin,
        TerminalsNonSelector,

        // electrical components
        Lamp,
        Lightings,
        Fuse,
        FuseDevice,
        SafetyFusesUnknown,
        Condensator,
        Capacity,
        Capacitors,
        Resistor,
        Resistance,
        Resistors,

        // parts that are listed but not drawn
        PartsList,
        Inventory,
        Articles
    }
}
