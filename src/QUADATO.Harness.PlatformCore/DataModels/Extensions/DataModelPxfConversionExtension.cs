/*
 * Picks a converter by the line's runtime type: FunctionLine maps to FunctionLineConverter and
 * ConnectionLine to ConnectionLineConverter. The switch is built once in a static field and shared
 * by every call; other types are left to TypeSwitchReturn.Evaluate.
 */
using QUADATO.Harness.Common.Utils;
using QUADATO.Harness.PlatformCore.DataModels.Converters;
using QUADATO.Harness.PlatformCore.Interfaces;

namespace QUADATO.Harness.PlatformCore.DataModels.Extensions
{
    public static class DataModelPxfConversionExtension
    {
        private static readonly TypeSwitchReturn<IPxfConverter> PxfConverterTypeSwitch = new TypeSwitchReturn<IPxfConverter>()
            .CaseIs((FunctionLine l) => new FunctionLineConverter(l), false)
            .Case((ConnectionLine l) => new ConnectionLineConverter(l));

        public static IPxfConverter GetPxfConverter(this ObjectLine line) => PxfConverterTypeSwitch.Evaluate(line);
    }
}
