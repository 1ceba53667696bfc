namespace QUADATO.Harness.PlatformCore.Enums
{
    public enum PlatformObjectState
    {
        /// <summary>
        /// No member is 0, so default(PlatformObjectState) is an unnamed value, not NewOrInvalid.
        /// </summary>
        NewOrInvalid = -1,

        /// <summary>
        /// The object is directly originated from platform
        /// </summary>
        PlatformOrigin = 1,

        /// <summary>
        /// The incomplete completion state of an object which has a fake parent
        /// If a device has a referenced parent, the children of the device will be incomplete
        /// </summary>
        FakePlatformParent = 2
    }
}
