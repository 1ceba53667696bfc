/*
 * Declares one read-only text property, DebuggerDisplay, for implementing types to supply.
 */
namespace QUADATO.Harness.Common.Interfaces
{
    public interface IDebuggerDisplayable
    {
        string DebuggerDisplay { get; }
    }
}
