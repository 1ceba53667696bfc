/*
 * MainPart is 0 and the default, Accessories is 1, SourcePart 2 and TargetPart 3 are
 * connection-only, and Invalid is -1.
 */
namespace QUADATO.Harness.PlatformCore.Enums
{
    /// <summary>
    /// Part component description
    /// </summary>
    public enum PartAllocation
    {
        #region intrinsic members        
        Invalid = -1,
        #endregion
        
        MainPart = 0,
        Accessories,

        #region Connection exclusive
        SourcePart,
        TargetPart
        #endregion
    }
}
