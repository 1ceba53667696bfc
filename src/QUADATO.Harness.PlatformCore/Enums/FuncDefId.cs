namespace QUADATO.Harness.PlatformCore.Enums
{
    /// <summary>
    /// Identifies the unique func def id inside a group
    /// </summary>
    public enum FuncDefId
    {
        All = -1,
        ConductorWire = 4,
        /// <summary>
        /// ConnectionGeneral, Shield and PlugForMaleAndFemalePins are all 1. Ids are unique only
        /// within a group.
        /// </summary>
        ConnectionGeneral = 1,
        Shield = 1,
        DirectConnection = 10,
        PlugForFemalePins = 3,
        PlugForMalePins = 2,
        PlugForMaleAndFemalePins = 1,
    }
}
