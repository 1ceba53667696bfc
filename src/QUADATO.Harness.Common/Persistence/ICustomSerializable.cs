namespace QUADATO.Harness.Common.Persistence
{
    /// <summary>Hooks the serializer calls around writing and reading an object.</summary>
    public interface ICustomSerializable
    {
        void BeforeSerialize();

        /// <summary>Whether the member persisted under <paramref name="fieldName"/> is written.</summary>
        bool ShouldSerialize(string fieldName);

        void AfterSerialize();

        void BeforeDeserialize();

        void AfterDeserialize();
    }
}
