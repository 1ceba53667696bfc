/*
 * Settable deletion mark; ObjectLine stores it and converters export it.
 */
namespace QUADATO.Harness.PlatformCore.DataModels.Interfaces
{
    public interface IDeleteable
    {
        bool MarkedForDeletion { get; set; }
    }
}
