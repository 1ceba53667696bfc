/*
 * Builds a text key of the form "[name][level][plug]" so that pins from a PinInfo and from a
 * connector pin pattern can be compared by one string. For example, name "A1", level "0" and an
 * empty plug give "[A1][0][]".
 */
using System;
using QUADATO.Harness.Core.LibEntities;

namespace QUADATO.Harness.PlatformCore.Helper
{
    public class PinNameHelper
    {
        public static string CreatePinKey(string name, string level, string plugDt)
        {
            return String.Format("[{0}][{1}][{2}]", name, level, plugDt);
        }

        public static string CreatePinKey(PinInfo pinInfo)
        {
            // The connection point designation text is preferred, and Name is used when the
            // designation gives no usable string.
            string name = Common.Extensions.StringExtension.FirstNonEmptyString(pinInfo.ConnectionPointDesignationString, pinInfo.Name);
            // When the pin's type does not support Level or Plug, the key holds "0" and an empty
            // plug, so such pins match patterns regardless of any stored value.
            string level = pinInfo.IsPropertySupportedWithPinType(Core.LibEntities.Enums.PinProperty.Level) ? pinInfo.Level : "0";
            string plugDt = pinInfo.IsPropertySupportedWithPinType(Core.LibEntities.Enums.PinProperty.Plug) ? pinInfo.PlugDesignation : string.Empty;

            return CreatePinKey(name, level, plugDt);
        }

        public static string CreatePinKey(QUADATO.Harness.Core.Platform.ConnectorPinPatternItem pattern)
        {
            return CreatePinKey(pattern.ConnectionPointDesignation, pattern.Level.ToString(), pattern.PlugDesignation);
        }
    }
}
