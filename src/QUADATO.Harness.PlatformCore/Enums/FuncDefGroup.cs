namespace QUADATO.Harness.PlatformCore.Enums
{
    /// <summary>
    /// Identifies the group of supported function definitions
    /// </summary>
    public enum FuncDefGroup
    {
        All = -1,
        Graphic = 98,
        Variable = 99,
        /// <summary>
        /// ConnectionDefinition and ConnectorBaseDefinition are both 1, so the value alone cannot
        /// tell them apart.
        /// </summary>
        ConnectionDefinition = 1,
        ConnectorBaseDefinition = 1,
    }
}
