/*
 * Provides one shared zero-length Pin array for reuse where a definition has no pins.
 */
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.Extensions;


namespace QUADATO.Harness.PlatformCore.FunctionDefinitions.Generated
{
    public static partial class FunctionDefinitions
    {
        public static readonly Pin[] PinsEmpty = new Pin[]{};
    }
}
