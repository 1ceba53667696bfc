/*
 * Converts a WPF Point3D to Point3 by casting each double coordinate to float, which loses
 * precision.
 */
using System.Windows.Media.Media3D;

namespace QUADATO.Harness.MathLib.Extensions
{
    public static class Point3DExtensions
    {
        public static Point3 ToPoint3(this Point3D point)
        {
            return new Point3((float)point.X, (float)point.Y, (float)point.Z);
        }
    }
}
