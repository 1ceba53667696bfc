/*
 * Holds one process-wide list of FunctionDefinition entries for this static class.
 */
using System.Collections.Generic;

namespace QUADATO.Harness.PlatformCore.FunctionDefinitions.Generated
{
    public static partial class FunctionDefinitions
    {
        #region Non-Serialized

        /// <summary>
        /// Null until assigned, as static reference fields default to null.
        /// </summary>
        private static List<FunctionDefinition> _functionDefinitions;

        #endregion
    }
}
