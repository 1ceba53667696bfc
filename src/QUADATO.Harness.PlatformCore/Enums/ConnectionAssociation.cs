namespace QUADATO.Harness.PlatformCore.Enums
{
    /// <summary>
    /// Connection association
    /// </summary>
    public enum ConnectionAssociation
    {
        /// <summary>
        /// Individual connection, i.e. the connection isn't routed
        /// </summary>
        IndividualConnection = 0,

        /// <summary>
        /// Cable
        /// </summary>
        Cable = 1,

        /// <summary>
        /// Conduit
        /// </summary>
        Conduit = 2,

        /// <summary>
        /// Phase busbar
        /// </summary>
        PhaseBusbar = 3,

        /// <summary>
        /// Line, i.e. stranded wire
        /// </summary>
        Line = 4
    }
}
