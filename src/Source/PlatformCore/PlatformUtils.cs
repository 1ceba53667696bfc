using System;
using Quadato.EplApi.Starter;
using System.Collections.Generic;
using QUADATO.Harness.PlatformCore.Enums;
using System.IO;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using System.Windows;
using QUADATO.Harness.PlatformCore.Views;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.EObjects;
using Quadato.EplApi.HEServices;
using Quadato.EplApi.Ioc;
using QUADATO.Harness.Common.IO.FileSystem;
using QUADATO.Harness.Common.Logger;
using QUADATO.Harness.Common.P8Magic;
using QUADATO.Harness.Common.P8Magic.Extensions;
using QUADATO.Harness.Core;
using QUADATO.Harness.Core.Collections.SpaceTree;
using QUADATO.Harness.Core.Defaults.Orientation;
using QUADATO.Harness.Core.Exceptions;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.Core.LibEntities.Enums;
using QUADATO.Harness.Core.PlatformGeometry.Extensions;
using QUADATO.Harness.Core.PlatformGeometry.P8;
using QUADATO.Harness.Core.PlatformGeometry.P8.LibEntities;
using QUADATO.Harness.Core.PlatformGeometry.P8.Model;
using QUADATO.Harness.Core.Reporting;
using QUADATO.Harness.Core.Settings;
using QUADATO.Harness.Core.Settings.SettingsData;
using QUADATO.Harness.Extension;
using QUADATO.Harness.IO.DAL;
using QUADATO.Harness.MathLib;
using QUADATO.Harness.PlatformCore;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.P8Types;
using QUADATO.Harness.PlatformCore.Reporting;
using ColumnStructure = QUADATO.Harness.Core.Settings.SettingsData.ColumnStructure;
using QUADATO.Harness.Common;
using QUADATO.Harness.Common.Exceptions;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.IoC;
using QUADATO.Harness.Core.Plugins;
using QUADATO.Harness.PlatformBridge.Core.PlatformUtils;
using QUADATO.Harness.PlatformBridge.Core.PlatformUtils.PhysicalDevice;
using QUADATO.Harness.PlatformCore.Enums.Cable;
using QUADATO.Harness.PlatformCore.Properties;
using static QUADATO.Harness.PlatformCore.Enums.UtilityValueOrientation;

namespace QUADATO.Harness.PlatformCore
{
    public class PlatformUtils
    {
        public const int HpdexSupportedRevision = 14007;

        public static readonly Version LeastSupportedVersion = new Version(2, 9, 0);
        public static readonly Version FirstGreaterUnsupportedVersion = new Version(2, 10);


        private static void SortOrderByPriorities(
            List<QuadatoPathData> latestSuitableVersion,
            IList<string> orderedVariants)
        {
            latestSuitableVersion.Sort((o, p) =>
            {
                var indexOfO = orderedVariants.IndexOf(o.QuadatoVariant);
                var indexOfp = orderedVariants.IndexOf(p.QuadatoVariant);
                if (indexOfO > indexOfp)
                {
                    return 1;
                }
                else if (indexOfO < indexOfp)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            });
        }

        private static Version TryParseVersion(string versionString)
        {
            if (versionString != null && Version.TryParse(versionString, out var version))
            {
                return version;
            }

            return null;
        }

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

        public string NameWithVersion => $"QUADATO {QuadatoVariant} {Version}";
    }
}
