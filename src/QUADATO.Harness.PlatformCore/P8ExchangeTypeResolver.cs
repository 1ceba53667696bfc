/*
 * Chooses a P8 exchange file type from a path's extension alone, without opening the file.
 */
using System;
using QUADATO.Harness.PlatformCore.Enums;

namespace QUADATO.Harness.PlatformCore
{
    /// <summary>
    /// Resolves P8 exchange file type wrapper accordign to the file endining.
    /// </summary>
    public static class P8ExchangeTypeResolver
    {
        /// <summary>
        /// Suffixes match case-insensitively, so "A.HPDEX" is an XmlHpdexFile and "b.Ell" is a
        /// P8Project, while "xelk" without a dot is Undefined.
        /// </summary>
        public static P8ExchangeFileType GetType(string filePath)
        {
            var dot = ".";

            if (filePath.EndsWith(dot + "hpdex", StringComparison.OrdinalIgnoreCase))
            {
                return P8ExchangeFileType.XmlHpdexFile;
            }
            else if (filePath.EndsWith(dot + "elk", StringComparison.OrdinalIgnoreCase) ||
                     filePath.EndsWith(dot + "ell", StringComparison.OrdinalIgnoreCase))
            {
                return P8ExchangeFileType.P8Project;
            }
            else
            {
                return P8ExchangeFileType.Undefined;
            }

        }
    }
}
