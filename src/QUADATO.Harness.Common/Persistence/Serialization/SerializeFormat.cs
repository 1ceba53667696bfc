/*
 * Names the single serialization format as an enum member.
 */
namespace QUADATO.Harness.Common.Persistence.Serialization
{
    public enum SerializeFormat
    {
        Serializer
    }
}
