namespace QUADATO.Harness.PlatformCore.Enums
{
    /// <summary>
    /// Basic is 0, so it is also the default value.
    /// </summary>
    public enum AccessoryLineType
    {
        Basic = 0, // Base type and standard accessory
        Pin = 1, // Pin accessory behaving on function connection points
    }
}
