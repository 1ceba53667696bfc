/*
 * Finds the Bin folders of installed platform variants whose version folder lies in the supported
 * range, and orders them by variant priority, then newest version first. GetQuadatoBinPaths scans
 * ProgramFiles\QUADATO for each name in QuadatoVariants and parses version folder names with
 * TryParseVersion. It collects matches as QuadatoPathData, then SortOrderByPriorities and a
 * grouping put them in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.PlatformCore.Enums;
using System.IO;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using System.Windows;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.EObjects;
using QUADATO.Harness.Core;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.Core.LibEntities.Enums;
using QUADATO.Harness.Core.Settings;
using QUADATO.Harness.MathLib;
using QUADATO.Harness.PlatformCore;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.Common;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.IoC;
using QUADATO.Harness.PlatformBridge.Core.PlatformUtils;

namespace QUADATO.Harness.PlatformCore
{
    public class PlatformUtils
    {
        public const int HpdexSupportedRevision = 14007;

        /// <summary>
        /// Supported versions run from 2.9.0 up to, but not including, 2.10. System.Version ranks
        /// 2.9 below 2.9.0, so a folder named "2.9" is excluded while "2.9.4" is accepted.
        /// </summary>
        public static readonly Version LeastSupportedVersion = new Version(2, 9, 0);
        public static readonly Version FirstGreaterUnsupportedVersion = new Version(2, 10);

        /// <summary>
        /// The Bin folders of the supported platform installations under ProgramFiles\QUADATO\variant\version,
        /// by the priority of the variants and the newest version first.
        /// </summary>
        public static IEnumerable<string> GetQuadatoBinPaths()
        {
            var installations = new List<QuadatoPathData>();
            // Without a ProgramFiles variable, every variant is skipped and the result is empty.
            var programFiles = Environment.GetEnvironmentVariable("ProgramFiles");
            foreach (var variant in QuadatoVariants.Values)
            {
                var variantPath = Path.Combine(programFiles ?? string.Empty, "QUADATO", variant);
                if (programFiles == null || !Directory.Exists(variantPath))
                {
                    continue;
                }

                foreach (var versionPath in Directory.GetDirectories(variantPath))
                {
                    var version = TryParseVersion(Path.GetFileName(versionPath));
                    var binPath = Path.Combine(versionPath, "Bin");
                    if (version != null && version >= LeastSupportedVersion && version < FirstGreaterUnsupportedVersion && Directory.Exists(binPath))
                    {
                        installations.Add(new QuadatoPathData(version, binPath, variant));
                    }
                }
            }

            SortOrderByPriorities(installations, QuadatoVariants.Values.ToList());
            // GroupBy keeps groups in the order their first element appears, so the priority sort
            // sets the variant order, and each group is then listed newest first. For example:
            // Electric P8 2.9.5, Electric P8 2.9.1, then Pro Panel 2.9.3.
            return installations.GroupBy(i => i.QuadatoVariant)
                .SelectMany(g => g.OrderByDescending(i => i.Version))
                .Select(i => i.Path)
                .ToList();
        }


        private static void SortOrderByPriorities(
            List<QuadatoPathData> installations,
            IList<string> orderedVariants)
        {
            // Compares only by position in orderedVariants, so a variant missing from the list
            // gets -1 and sorts first. List.Sort is not stable, so the order within one variant is
            // left to the version sort that follows.
            installations.Sort((first, second) =>
            {
                var firstIndex = orderedVariants.IndexOf(first.QuadatoVariant);
                var secondIndex = orderedVariants.IndexOf(second.QuadatoVariant);
                if (firstIndex > secondIndex)
                {
                    return 1;
                }
                else if (firstIndex < secondIndex)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            });
        }

        /// <summary>
        /// Returns null for a null or unparsable folder name such as "Backup", and the caller skips
        /// that folder.
        /// </summary>
        private static Version TryParseVersion(string versionString)
        {
            if (versionString != null && Version.TryParse(versionString, out var version))
            {
                return version;
            }

            return null;
        }

        /// <summary>
        /// The order in which these values enumerate sets the variant priority, and the strings are
        /// the folder names looked for under ProgramFiles\QUADATO.
        /// </summary>
        public static Dictionary<QuadatoProducts, string> QuadatoVariants = new Dictionary<QuadatoProducts, string>
        {
            {QuadatoProducts.Electric, "Electric P8"},
            {QuadatoProducts.ProPanel, "Pro Panel"},
            {QuadatoProducts.Fluid, "Fluid"}
        };
    }

    public struct QuadatoPathData
    {
        public string Path { get; set; }
        public string QuadatoVariant { get; set; }
        public Version Version { get; set; }

        public QuadatoPathData(Version version, string path, string variant)
        {
            Path = path;
            Version = version;
            QuadatoVariant = variant;
        }

        /// <summary>
        /// For the Electric variant at 2.9.5 this gives "QUADATO Electric P8 2.9.5".
        /// </summary>
        public string NameWithVersion => $"QUADATO {QuadatoVariant} {Version}";
    }
}
