/*
 * Returns a new random GUID as a 36-character hyphenated string.
 */
using System;

namespace QUADATO.Harness.MathLib.Utils
{
    public static class GuidUtils
    {
        public static string GenerateGUID()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
