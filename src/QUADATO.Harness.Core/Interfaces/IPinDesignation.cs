using System.Collections.Generic;

namespace QUADATO.Harness.Core.Interfaces
{
    /// <summary>
    /// The designation parts that identify a pin of a device.
    /// </summary>
    public interface IPinDesignation
    {
        IEnumerable<string> ConnectionPointDesignations { get; }

        string PinDesignation { get; }

        string PlugDT { get; }

        string ContactCoilIndex { get; }

        string Level { get; }
    }
}
