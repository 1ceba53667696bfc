namespace QUADATO.Harness.PlatformCore.Enums
{
    /// <summary>
    /// Part type
    /// </summary>
    public enum PlatformPartType
    {
        #region intrinsic members        
        /// <summary>
        /// Undefined, not Invalid, is 0, so an unset value reads as Undefined. Values skip 2, 3 and
        /// 8 to 10.
        /// </summary>
        Invalid = -1,
        #endregion

        /// <summary>
        /// isn't mentioned in QUADATO reference page, mainly used as a predefined value for devices and terminals.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// A standard component. This is the most frequently used part type. 
        /// </summary>
        Component = 1,

        /// <summary>
        /// An assembly this means that a product consists of several components.
        /// </summary>   
        Assembly = 4,

        /// <summary>
        /// A module.
        /// </summary>
        Module = 5,

        /// <summary>
        /// A construction is similar to a component, but affects hardware structure assignments. 
        /// </summary>        
        Construction = 6,

        /// <summary>
        /// A terminal
        /// </summary>
        Terminal = 7,

        #region P8 only
        /// <summary>
        /// A customer
        /// </summary>
        Customer = 11,

        /// <summary>
        /// A manufacturer
        /// </summary>
        Manufacturer = 12,

        /// <summary>
        /// A component list
        /// </summary>
        AccessoryList = 13,

        /// <summary>
        /// A component placement
        /// </summary>
        AccessoryPlacement = 14,
        #endregion P8 only


        #region Custom type
        /// <summary>
        /// 98 and 99 lie outside the P8 values above. They mark custom types.
        /// </summary>
        ComponentOfAssembly = 98,
        Addin = 99
        #endregion
    }

}
