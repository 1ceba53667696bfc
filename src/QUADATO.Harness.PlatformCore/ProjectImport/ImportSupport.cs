/*
 * Wraps ConvertProp's length parsing: it returns a ValueHolder with the parsed length and unit id,
 * or null when the input cannot be parsed.
 */
using QUADATO.Harness.Core.Props;

namespace QUADATO.Harness.PlatformCore.ProjectImport
{
    public static class ImportSupport
    {
        public static ValueHolder ParseLength(string input)
        {
            if (ConvertProp.TryParseLength(input, out var length, out var unitId))
                return new ValueHolder(length, unitId);

            return null;
        }
    }
}
