using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace QUADATO.Harness.Common.Extensions
{
    public static class StringExtension
    {
        /// <summary>The first value that is neither null nor empty; "" when there is none.</summary>
        public static string FirstNonEmptyString(params string[] values)
        {
            return FirstNonEmptyString((IEnumerable<string>)values);
        }

        /// <summary>The first value that is neither null nor empty; "" when there is none.</summary>
        public static string FirstNonEmptyString(this IEnumerable<string> values)
        {
            return values?.FirstOrDefault(value => !string.IsNullOrEmpty(value)) ?? string.Empty;
        }

        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        public static bool IsNotNullOrEmpty(this string value) => !string.IsNullOrEmpty(value);

        public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

        /// <summary><see cref="string.Format(System.IFormatProvider, string, object[])"/> with the invariant culture.</summary>
        public static string FormatMe(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>"1" for true, "0" for false.</summary>
        public static string ToNumericString(this bool value) => value ? "1" : "0";
    }
}
