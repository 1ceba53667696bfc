using QUADATO.Harness.IO;
using QUADATO.Harness.Common;
using System.Xml.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.MathLib;
using System.Xml.Serialization;

namespace QUADATO.Harness.PlatformCore.FunctionDefinitions.Generated
{
/// <summary>
/// Any point definition for 2D geometries. 
/// </summary>
    public struct PointD{
        /// <summary>
/// Y: Specifies the vertical coordinate.
/// </summary>
        public double Y { get; set; }

        /// <summary>
/// X: Specifies the horizontal coordinate.
/// </summary>
        public double X { get; set; }
    }
}
