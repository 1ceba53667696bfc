namespace QUADATO.Harness.Core.LibEntities.Enums
{
    /// <summary>
    /// Kind of a pin, it decides which designation parts make its name.
    /// </summary>
    public enum PinType
    {
        None,
        Unspecified,
        Terminal,
        ConnectionPoint,
        Pin,
        ReferenceDes
    }
}
