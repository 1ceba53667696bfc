// Stand-in for the QUADATO P8 platform API (Quadato.EplApi), a CAD application that is not rebuilt here: plain objects that hold what they are given.
namespace Quadato.EplApi.Base
{
    /// <summary>A mutable 3D point of doubles.</summary>
    public class PointD3D
    {
        public PointD3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
    }

    /// <summary>A multi-language text, held as the platform's string form (e.g. "en_US@text;de_DE@Text;").</summary>
    public class MultiLangString
    {
        private readonly string _text;

        public MultiLangString(string text)
        {
            _text = text ?? string.Empty;
        }

        public string GetAsString()
        {
            return _text;
        }
    }
}
