using System;

namespace QUADATO.Harness.Common.Persistence
{
    /// <summary>Marks a field or property as persisted under <see cref="Name"/>.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class SerializedAttribute : Attribute
    {
        public SerializedAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
