using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace QUADATO.Harness.Core.Props
{
    public static class ConvertProp
    {
        private static readonly Regex LengthPattern = new Regex(@"^\s*(?<number>[+]?(\d+([.,]\d*)?|[.,]\d+)([eE][+-]?\d+)?)\s*(?<unit>[^\d\s.,+-]*)\s*$", RegexOptions.CultureInvariant);

        private static readonly string[] LengthUnits = { "mm", "cm", "dm", "m", "km", "µm", "um", "in", "ft", "yd", "mi" };

        /// <summary>
        /// Parses a length: a non-negative number with '.' or ',' as decimal mark, optionally followed by a length unit
        /// ("1500", "1.5 m", "250mm", "2,5 cm"). The unit comes back in lower case ("inch" and '"' as "in", "'" as "ft"),
        /// empty when the text has none. Fails for empty text, other text or an unknown unit.
        /// </summary>
        public static bool TryParseLength(string input, out double length, out string unitId)
        {
            length = 0;
            unitId = string.Empty;

            if (string.IsNullOrWhiteSpace(input))
            {
                return false;
            }

            var match = LengthPattern.Match(input);
            if (!match.Success)
            {
                return false;
            }

            var number = match.Groups["number"].Value.Replace(',', '.');
            if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out var value)
                || double.IsNaN(value) || double.IsInfinity(value))
            {
                return false;
            }

            var unit = NormalizeUnit(match.Groups["unit"].Value);
            if (unit == null)
            {
                return false;
            }

            length = value;
            unitId = unit;
            return true;
        }

        private static string NormalizeUnit(string unit)
        {
            var lower = unit.Trim().ToLowerInvariant();
            switch (lower)
            {
                case "":
                    return string.Empty;
                case "\"":
                case "inch":
                    return "in";
                case "'":
                    return "ft";
                case "μm":
                    return "µm";
            }
            return Array.IndexOf(LengthUnits, lower) >= 0 ? lower : null;
        }
    }
}
