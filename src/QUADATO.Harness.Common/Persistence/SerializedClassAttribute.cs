using System;

namespace QUADATO.Harness.Common.Persistence
{
    /// <summary>Marks a class as persistable under <see cref="Name"/>.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SerializedClassAttribute : Attribute
    {
        public SerializedClassAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
