/*
 * Settable ignore flag, backed by a serialized field in ObjectLine.
 */
namespace QUADATO.Harness.PlatformCore.DataModels.Interfaces
{
    public interface IIgnorable
    {
        bool Ignored { get; set; }
    }
}
