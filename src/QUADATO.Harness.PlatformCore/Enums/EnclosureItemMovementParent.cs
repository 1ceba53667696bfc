/*
 * Parent kind for enclosure item movement; Enclosure (0) is the default.
 */
namespace QUADATO.Harness.PlatformCore.Enums
{
    public enum EnclosureItemMovementParent
    {
        Enclosure,
        MountingPanel
    }
}
