namespace QUADATO.Harness.PlatformCore.Enums
{
    /// <summary>
    /// As in the other group enums, Undefined is 0, so an unassigned field or
    /// default(ProductTopGroups) reads as Undefined, not Invalid.
    /// </summary>
    [System.Serializable]
    public enum ProductTopGroups : int
    {
        /// <summary>
        /// Invalid type (-1)
        /// </summary>
        Invalid = -1,

        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Elektrotechnik
        /// </summary>
        Electrical = 1,

        /// <summary>
        /// Hydraulik
        /// </summary>
        Fluid = 2,

        /// <summary>
        /// Mechanik
        /// </summary>
        Mechanical = 3,

        /// <summary>
        /// Prozessfunktionen
        /// </summary>
        Process = 4
    }
}
