using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.Resources;
using QUADATO.Harness.PlatformCore.Extensions;
using QUADATO.Harness.PlatformCore.Utils;


namespace QUADATO.Harness.PlatformCore.FunctionDefinitions.Generated
{
    public static partial class FunctionDefinitions
    {
        public static readonly Pin[] PinsEmpty = new Pin[]{};
    }
}
