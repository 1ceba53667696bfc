namespace QUADATO.Harness.IO
{
    /// <summary>
    /// What a file operation does when its target exists.
    /// </summary>
    public enum OVER_MODE
    {
        /// <summary>Fail with an <see cref="System.IO.IOException"/>.</summary>
        NO,

        /// <summary>Overwrite the target.</summary>
        OW
    }
}
