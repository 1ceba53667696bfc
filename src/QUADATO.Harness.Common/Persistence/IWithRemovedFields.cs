/*
 * Exposes the handler receiving saved values of fields no longer declared.
 */
namespace QUADATO.Harness.Common.Persistence
{
    public interface IWithRemovedFields
    {
        IVersionDeserializer RemovedFieldHandler { get; }
    }
}
