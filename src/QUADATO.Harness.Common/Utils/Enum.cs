/*
 * Tells whether an int equals a value defined in enum T. The defined values are collected once per
 * T as decimals, so any underlying integer type compares correctly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUADATO.Harness.Common.Utils
{
    public static class Enum<T> where T : struct, System.Enum
    {
        private static readonly HashSet<decimal> _definedValues =
            new HashSet<decimal>(System.Enum.GetValues(typeof(T)).Cast<object>().Select(Convert.ToDecimal));

        public static bool IsDefined(int value) => _definedValues.Contains(value);
    }
}
