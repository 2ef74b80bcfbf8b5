using System;
using BrireLix.Spatial.SqlServer;

namespace BrireLix.Spatial
{
    /// <summary>
    /// A 4x4 homogeneous transform for row vectors: a point (x, y, z, 1) is multiplied on the left, so
    /// X30, X31, X32 hold the translation and X03, X13, X23 the perspective terms. A * B applies A first.
    /// Used by the Hook overrides (world to screen), the view renderers and the U3D writer.
    /// </summary>
    [Serializable]
    public class PerspectiveTransform
    {
        public double X00 = 1, X01, X02, X03;
        public double X10, X11 = 1, X12, X13;
        public double X20, X21, X22 = 1, X23;
        public double X30, X31, X32, X33 = 1;

        public PerspectiveTransform() { }

        /// <summary>A translation by (dx, dy, dz).</summary>
        public PerspectiveTransform(double dx, double dy, double dz) { X30 = dx; X31 = dy; X32 = dz; }

        /// <summary>A translation by the vector d.</summary>
        public PerspectiveTransform(SPoint3D d) : this(d.X, d.Y, d.Z) { }

        public static PerspectiveTransform Identity { get { return new PerspectiveTransform(); } }

        public void Assign(PerspectiveTransform t)
        {
            X00 = t.X00; X01 = t.X01; X02 = t.X02; X03 = t.X03;
            X10 = t.X10; X11 = t.X11; X12 = t.X12; X13 = t.X13;
            X20 = t.X20; X21 = t.X21; X22 = t.X22; X23 = t.X23;
            X30 = t.X30; X31 = t.X31; X32 = t.X32; X33 = t.X33;
        }

        public static PerspectiveTransform operator *(PerspectiveTransform a, PerspectiveTransform b)
        {
            double[] m = a.ToArray(), n = b.ToArray(), r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++) r[i * 4 + j] += m[i * 4 + k] * n[k * 4 + j];
            return new PerspectiveTransform { X00 = r[0], X01 = r[1], X02 = r[2], X03 = r[3], X10 = r[4], X11 = r[5], X12 = r[6], X13 = r[7],
                X20 = r[8], X21 = r[9], X22 = r[10], X23 = r[11], X30 = r[12], X31 = r[13], X32 = r[14], X33 = r[15] };
        }

        double[] ToArray()
        {
            return new double[] { X00, X01, X02, X03, X10, X11, X12, X13, X20, X21, X22, X23, X30, X31, X32, X33 };
        }

        public SPoint3D Apply(SPoint3D p)
        {
            ApplyRef(ref p);
            return p;
        }

        public void ApplyRef(ref SPoint3D p)
        {
            double x = p.X, y = p.Y, z = p.Z;
            double w = x * X03 + y * X13 + z * X23 + X33;
            if (w == 0.0) w = 1.0;
            p = new SPoint3D((x * X00 + y * X10 + z * X20 + X30) / w, (x * X01 + y * X11 + z * X21 + X31) / w, (x * X02 + y * X12 + z * X22 + X32) / w);
        }

        public void Apply(SPoint3D p, ref int sx, ref int sy)
        {
            ApplyRef(ref p);
            sx = (int)p.X; sy = (int)p.Y;
        }

        public SPoint2D Apply2D(SPoint2D p)
        {
            return Apply(p.Project3D()).Project();
        }

        public void Apply2D(SPoint2D p, ref int sx, ref int sy)
        {
            Apply(p.Project3D(), ref sx, ref sy);
        }

        /// <summary>Transforms a direction: the image of v less the image of the origin.</summary>
        public void ApplyZeroRelative(ref SPoint3D v)
        {
            v = Apply(v) - Apply(new SPoint3D(0, 0, 0));
        }

        /// <summary>
        /// Maps a screen point (X, Y) back onto the world plane z = 0. On return X and Y are the world
        /// coordinates and Z the depth of that plane point on screen; false where the plane is seen edge-on.
        /// </summary>
        public bool BackTransformToPlane(ref SPoint3D p)
        {
            double sx = p.X, sy = p.Y;
            double a = X00 - sx * X03, b = X10 - sx * X13, c = sx * X33 - X30;
            double d = X01 - sy * X03, e = X11 - sy * X13, f = sy * X33 - X31;
            double det = a * e - b * d;
            if (Math.Abs(det) < 1e-300) return false;
            SPoint3D w = new SPoint3D((c * e - b * f) / det, (a * f - c * d) / det, 0.0);
            p = new SPoint3D(w.X, w.Y, Apply(w).Z);
            return true;
        }

        public override string ToString()
        {
            return string.Join(" ", Array.ConvertAll(ToArray(), v => v.ToString("R", System.Globalization.CultureInfo.InvariantCulture)));
        }
    }
}
