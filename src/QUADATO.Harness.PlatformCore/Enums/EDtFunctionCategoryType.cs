namespace QUADATO.Harness.PlatformCore.Enums
{
    /// <summary>
    /// Function categories of the P8 devices that the import groups by their category number
    /// </summary>
    public static class EDtFunctionCategoryType
    {
        /// <summary>
        /// These values are compared with Function.FunctionCategory in P8ObjectsExtensions.
        /// </summary>
        public const int EDtWireHarness = 22;
        public const int EDtElectricCore = 400; // cable definitions
    }
}
