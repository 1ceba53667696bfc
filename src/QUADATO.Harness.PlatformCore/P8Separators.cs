/*
 * Holds the separator strings used in platform names and ids, and strips structure prefixes from a
 * full name.
 */
using System;
using QUADATO.Harness.Core.Settings;

namespace QUADATO.Harness.PlatformCore
{
    public class P8Separators
    {
        /// <summary>
        /// Separators taken from settings are read once, when the type is first initialized, so
        /// later changes to the settings do not reach these fields.
        /// </summary>
        public static readonly string BeforeDevice = Settings.Global.P8ProjectSeparators.BeforeDevice;

        public const string PageFullDTSeparator = "-";

        public static readonly string BetweenDeviceAndPin =
            Settings.Global.P8ProjectSeparators.SeparatorBetweenDeviceAndPin;

        public static readonly string InFullPinName =
            Settings.Global.P8ProjectSeparators.SeparatorInFullPinName;

        public const string InP8ObjectId = "/";

        public static readonly string InConnectionDesignationProperty =
            Settings.Global.P8ProjectSeparators.SeparatorInConnectionDesignationProperty;

        public const string PropertyNameIndexSeparator = "_";


        public static readonly char[] StructureIdentifiers = new[] { '=', '+' };
        /// <summary>
        /// Starts the name at the later of the last '=' or '+' and the first '-', and keeps that
        /// character: "=A1+B2-K1" gives "-K1". If the only marker is at index 0, as in "=A1", or
        /// there is no marker, the input comes back unchanged.
        /// </summary>
        public static string GetNameWithoutStructure(string fullName)
        {
            var nameStart = fullName.LastIndexOfAny(StructureIdentifiers);
            nameStart = Math.Max(nameStart, fullName.IndexOf(PageFullDTSeparator, StringComparison.InvariantCulture));
            if (nameStart > 0)
            {
                return fullName.Substring(nameStart);
            }
            return fullName;
        }
    }
}
