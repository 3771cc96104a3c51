// Stand-in for DevExpress.Utils.PointFloat (DevExpress Utils): a float point that report layouts use for control locations.
using System.Drawing;

namespace DevExpress.Utils
{
    public struct PointFloat
    {
        public float X { get; set; }
        public float Y { get; set; }
        public PointFloat(float x, float y) { X = x; Y = y; }
        public static implicit operator PointF(PointFloat p) { return new PointF(p.X, p.Y); }
        public static implicit operator PointFloat(PointF p) { return new PointFloat(p.X, p.Y); }
        public override string ToString() { return X.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + Y.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static PointFloat Parse(string s)
        {
            string[] p = s.Split(';');
            return new PointFloat(float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
