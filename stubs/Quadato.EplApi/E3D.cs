// Stand-in for the QUADATO P8 platform API (Quadato.EplApi), a CAD application that is not rebuilt here: plain objects that hold what they are given.
using System.Windows.Media.Media3D;
using Quadato.EplApi.Base;

namespace Quadato.EplApi.DataModel.E3D
{
    // Mono has no PresentationCore: no field here has a Media3D type. Matrices and boxes are kept as
    // plain doubles and the Media3D values are built in the getters.
    internal static class MatrixNumbers
    {
        internal static double[] Identity()
        {
            return new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        }

        internal static Matrix3D ToMatrix(double[] m)
        {
            return new Matrix3D(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7], m[8], m[9], m[10], m[11], m[12], m[13], m[14], m[15]);
        }

        internal static double[] FromMatrix(Matrix3D m)
        {
            return new[] { m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24, m.M31, m.M32, m.M33, m.M34, m.OffsetX, m.OffsetY, m.OffsetZ, m.M44 };
        }
    }

    /// <summary>The eight corners of a placement's box, in absolute coordinates.</summary>
    public class Placement3DCorners
    {
        public PointD3D LowerLeftBackAbsolute { get; set; } = new PointD3D(0, 0, 0);

        public PointD3D LowerLeftFrontAbsolute { get; set; } = new PointD3D(0, 0, 0);

        public PointD3D LowerRightBackAbsolute { get; set; } = new PointD3D(0, 0, 0);

        public PointD3D LowerRightFrontAbsolute { get; set; } = new PointD3D(0, 0, 0);

        public PointD3D UpperLeftFrontAbsolute { get; set; } = new PointD3D(0, 0, 0);

        public PointD3D UpperLeftBackAbsolute { get; set; } = new PointD3D(0, 0, 0);

        public PointD3D UpperRightBackAbsolute { get; set; } = new PointD3D(0, 0, 0);

        public PointD3D UpperRightFrontAbsolute { get; set; } = new PointD3D(0, 0, 0);
    }

    public class Placement3D : StorableObject
    {
        private bool _hasBoundingBox;
        private double _boxX;
        private double _boxY;
        private double _boxZ;
        private double _boxSizeX;
        private double _boxSizeY;
        private double _boxSizeZ;
        private Placement3DCorners _corners = new Placement3DCorners();

        protected Placement3D(PropertyList properties) : base(properties)
        {
        }

        public Placement3D Parent { get; set; }

        public Placement3DCorners Corners
        {
            get => _corners;
            set => _corners = value ?? new Placement3DCorners();
        }

        /// <summary>Gives the placement a bounding box (lowest corner and sizes).</summary>
        public void SetBoundingBox(double x, double y, double z, double sizeX, double sizeY, double sizeZ)
        {
            _hasBoundingBox = true;
            _boxX = x;
            _boxY = y;
            _boxZ = z;
            _boxSizeX = sizeX;
            _boxSizeY = sizeY;
            _boxSizeZ = sizeZ;
        }

        /// <summary>The box given with <see cref="SetBoundingBox"/>, or an empty box.</summary>
        public Rect3D GetBoundingBox(bool flag)
        {
            return _hasBoundingBox
                ? new Rect3D(_boxX, _boxY, _boxZ, _boxSizeX, _boxSizeY, _boxSizeZ)
                : Rect3D.Empty;
        }
    }

    public class Mate
    {
    }

    public class HandleMate : Mate
    {
        private double[] _transformation = MatrixNumbers.Identity();

        public Matrix3D Transformation
        {
            get => MatrixNumbers.ToMatrix(_transformation);
            set => _transformation = MatrixNumbers.FromMatrix(value);
        }
    }

    public class Function3D : Placement3D
    {
        private double[] _absoluteTransformation = MatrixNumbers.Identity();
        private double[] _absoluteTransformationOfMacro = MatrixNumbers.Identity();
        private ApiArticle[] _articles = new ApiArticle[0];
        private ArticleReference[] _articleReferences = new ArticleReference[0];
        private Mate[] _sourceMates = new Mate[0];

        public Function3D() : base(new FunctionPropertyList())
        {
        }

        public new FunctionPropertyList Properties => (FunctionPropertyList)base.Properties;

        public string VisibleName { get; set; } = string.Empty;

        public Matrix3D AbsoluteTransformation
        {
            get => MatrixNumbers.ToMatrix(_absoluteTransformation);
            set => _absoluteTransformation = MatrixNumbers.FromMatrix(value);
        }

        public Matrix3D AbsoluteTransformationOfMacro
        {
            get => MatrixNumbers.ToMatrix(_absoluteTransformationOfMacro);
            set => _absoluteTransformationOfMacro = MatrixNumbers.FromMatrix(value);
        }

        public ApiArticle[] Articles
        {
            get => _articles;
            set => _articles = value ?? new ApiArticle[0];
        }

        public ArticleReference[] ArticleReferences
        {
            get => _articleReferences;
            set => _articleReferences = value ?? new ArticleReference[0];
        }

        /// <summary>The outermost ancestor along <see cref="Placement3D.Parent"/>; null without a parent.</summary>
        public Placement3D TopLevelParent
        {
            get
            {
                var top = Parent;
                while (top?.Parent != null)
                {
                    top = top.Parent;
                }

                return top;
            }
        }

        /// <summary>The mates of this placement; what <see cref="GetSourceMates"/> returns.</summary>
        public Mate[] SourceMates
        {
            get => _sourceMates;
            set => _sourceMates = value ?? new Mate[0];
        }

        public Mate[] GetSourceMates()
        {
            return _sourceMates;
        }
    }

    public class Cabinet : Function3D
    {
    }

    public class InstallationSpace : Function3D
    {
    }

    public class RoutingAccessory : Function3D
    {
    }

    public class RoutingSegment : Function3D
    {
    }

    public class Duct : Function3D
    {
    }

    public class MountingPanel : Function3D
    {
    }

    public class MountingRail : Function3D
    {
    }

    public class BusBar : Function3D
    {
    }

    public class Component : Function3D
    {
        public FunctionDefinition FunctionDefinition { get; set; }
    }

    public class Connection3D : Connection
    {
    }
}
