using System.Windows.Media.Media3D;

namespace QUADATO.Harness.MathLib
{
    /// <summary>
    /// A 4x4 transformation matrix with float elements, laid out as WPF's Matrix3D: points are row vectors
    /// and the translation is the fourth row (M41, M42, M43).
    /// No field of a System.Windows.Media.Media3D type: Mono lacks PresentationCore (Media3D appears only as a parameter).
    /// </summary>
    public struct Matrix4
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        /// <summary>
        /// Converts a WPF matrix; <paramref name="scale"/> scales its translation (e.g. 0.001 for millimetres to metres).
        /// </summary>
        public static Matrix4 FromMediaMatrix(Matrix3D matrix, float scale)
        {
            return new Matrix4
            {
                M11 = (float)matrix.M11, M12 = (float)matrix.M12, M13 = (float)matrix.M13, M14 = (float)matrix.M14,
                M21 = (float)matrix.M21, M22 = (float)matrix.M22, M23 = (float)matrix.M23, M24 = (float)matrix.M24,
                M31 = (float)matrix.M31, M32 = (float)matrix.M32, M33 = (float)matrix.M33, M34 = (float)matrix.M34,
                M41 = (float)matrix.OffsetX * scale, M42 = (float)matrix.OffsetY * scale, M43 = (float)matrix.OffsetZ * scale,
                M44 = (float)matrix.M44
            };
        }
    }
}
