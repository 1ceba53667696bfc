namespace QUADATO.Harness.Core.LibEntities.Enums
{
    /// <summary>
    /// The designation parts of a pin.
    /// </summary>
    public enum PinProperty
    {
        TerminalPinDesignation,
        Level,
        Plug,
        CPD,
        ContactCoilIndex
    }
}
