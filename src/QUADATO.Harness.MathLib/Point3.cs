namespace QUADATO.Harness.MathLib
{
    /// <summary>
    /// A point in 3D space with float coordinates.
    /// </summary>
    public struct Point3
    {
        public float X;
        public float Y;
        public float Z;

        public Point3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// A point that marks "no position": all coordinates are NaN.
        /// </summary>
        public static Point3 Invalid => new Point3(float.NaN, float.NaN, float.NaN);

        public static Point3 operator *(Point3 point, float factor)
        {
            return new Point3(point.X * factor, point.Y * factor, point.Z * factor);
        }
    }
}
