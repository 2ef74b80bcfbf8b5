// Stand-in for the ColorMine library (not served): colour spaces with conversions through sRGB and
// CIE XYZ (D65); only the members that the suite calls.
using System;
using ColorMine.ColorSpaces.Conversions;

namespace ColorMine.ColorSpaces
{
    public interface IColorSpace
    {
        IRgb ToRgb();
    }

    public interface IRgb : IColorSpace
    {
        double R { get; set; }
        double G { get; set; }
        double B { get; set; }
    }

    /// <summary>RGB, each channel 0..255.</summary>
    public class Rgb : IRgb
    {
        public double R { get; set; }
        public double G { get; set; }
        public double B { get; set; }
        public IRgb ToRgb() { return new Rgb { R = R, G = G, B = B }; }
    }

    /// <summary>Hue 0..360, saturation and brightness 0..1.</summary>
    public class Hsb : IColorSpace
    {
        public Hsb() { }
        public Hsb(double h, double s, double b) { H = h; S = s; B = b; }
        public double H { get; set; }
        public double S { get; set; }
        public double B { get; set; }

        public IRgb ToRgb()
        {
            double c = B * S, h = ((H % 360) + 360) % 360 / 60.0;
            double x = c * (1 - Math.Abs(h % 2 - 1)), m = B - c;
            double r = 0, g = 0, b = 0;
            switch ((int)h)
            {
                case 0: r = c; g = x; break;
                case 1: r = x; g = c; break;
                case 2: g = c; b = x; break;
                case 3: g = x; b = c; break;
                case 4: r = x; b = c; break;
                default: r = c; b = x; break;
            }
            return new Rgb { R = (r + m) * 255, G = (g + m) * 255, B = (b + m) * 255 };
        }
    }

    /// <summary>CIE L*a*b* under D65: L 0..100, a and b about -128..127.</summary>
    public class Lab : IColorSpace
    {
        public Lab() { }
        public Lab(double l, double a, double b) { L = l; A = a; B = b; }
        public double L { get; set; }
        public double A { get; set; }
        public double B { get; set; }

        public IRgb ToRgb() { return LabConverter.ToRgb(this); }

        public override bool Equals(object obj)
        {
            var o = obj as Lab;
            return o != null && o.L == L && o.A == A && o.B == B;
        }

        public override int GetHashCode() { return L.GetHashCode() ^ (A.GetHashCode() * 31) ^ (B.GetHashCode() * 17); }
    }
}

namespace ColorMine.ColorSpaces.Conversions
{
    /// <summary>Lab to and from sRGB through XYZ (D65 white).</summary>
    public static class LabConverter
    {
        const double Xn = 95.047, Yn = 100.0, Zn = 108.883;

        public static Lab ToLab(IRgb rgb)
        {
            double r = Lin(rgb.R / 255), g = Lin(rgb.G / 255), b = Lin(rgb.B / 255);
            double x = (r * 0.4124 + g * 0.3576 + b * 0.1805) * 100;
            double y = (r * 0.2126 + g * 0.7152 + b * 0.0722) * 100;
            double z = (r * 0.0193 + g * 0.1192 + b * 0.9505) * 100;
            double fx = F(x / Xn), fy = F(y / Yn), fz = F(z / Zn);
            return new Lab(116 * fy - 16, 500 * (fx - fy), 200 * (fy - fz));
        }

        public static IRgb ToRgb(Lab lab)
        {
            double fy = (lab.L + 16) / 116, fx = fy + lab.A / 500, fz = fy - lab.B / 200;
            double x = Xn * FInv(fx) / 100, y = Yn * FInv(fy) / 100, z = Zn * FInv(fz) / 100;
            double r = x * 3.2406 + y * -1.5372 + z * -0.4986;
            double g = x * -0.9689 + y * 1.8758 + z * 0.0415;
            double b = x * 0.0557 + y * -0.2040 + z * 1.0570;
            return new Rgb { R = Channel(r), G = Channel(g), B = Channel(b) };
        }

        static double Lin(double c) { return c > 0.04045 ? Math.Pow((c + 0.055) / 1.055, 2.4) : c / 12.92; }
        static double F(double t) { return t > 216.0 / 24389 ? Math.Pow(t, 1.0 / 3) : (24389.0 / 27 * t + 16) / 116; }
        static double FInv(double t) { return t * t * t > 216.0 / 24389 ? t * t * t : (116 * t - 16) / (24389.0 / 27); }

        static double Channel(double c)
        {
            c = c > 0.0031308 ? 1.055 * Math.Pow(c, 1 / 2.4) - 0.055 : 12.92 * c;
            return Math.Max(0, Math.Min(255, c * 255));
        }
    }
}

namespace ColorMine.ColorSpaces.Comparisons
{
    public interface IColorSpaceComparison
    {
        double Compare(IColorSpace a, IColorSpace b);
    }

    /// <summary>CIEDE2000 colour difference (kL = kC = kH = 1).</summary>
    public class CieDe2000Comparison : IColorSpaceComparison
    {
        public double Compare(IColorSpace colorA, IColorSpace colorB)
        {
            Lab a = colorA as Lab ?? LabConverter.ToLab(colorA.ToRgb());
            Lab b = colorB as Lab ?? LabConverter.ToLab(colorB.ToRgb());
            double c1 = Math.Sqrt(a.A * a.A + a.B * a.B), c2 = Math.Sqrt(b.A * b.A + b.B * b.B);
            double cm = (c1 + c2) / 2, cm7 = Math.Pow(cm, 7);
            double g = 0.5 * (1 - Math.Sqrt(cm7 / (cm7 + Math.Pow(25, 7))));
            double a1 = a.A * (1 + g), a2 = b.A * (1 + g);
            double c1p = Math.Sqrt(a1 * a1 + a.B * a.B), c2p = Math.Sqrt(a2 * a2 + b.B * b.B);
            double h1 = Hue(a.B, a1), h2 = Hue(b.B, a2);
            double dL = b.L - a.L, dC = c2p - c1p, dh = 0;
            if (c1p * c2p != 0)
            {
                dh = h2 - h1;
                if (dh > 180) dh -= 360; else if (dh < -180) dh += 360;
            }
            double dH = 2 * Math.Sqrt(c1p * c2p) * Math.Sin(Rad(dh / 2));
            double lm = (a.L + b.L) / 2, cmp = (c1p + c2p) / 2, hm = h1 + h2;
            if (c1p * c2p != 0)
            {
                if (Math.Abs(h1 - h2) <= 180) hm = (h1 + h2) / 2;
                else hm = (h1 + h2 < 360) ? (h1 + h2 + 360) / 2 : (h1 + h2 - 360) / 2;
            }
            double t = 1 - 0.17 * Math.Cos(Rad(hm - 30)) + 0.24 * Math.Cos(Rad(2 * hm)) + 0.32 * Math.Cos(Rad(3 * hm + 6)) - 0.20 * Math.Cos(Rad(4 * hm - 63));
            double dTheta = 30 * Math.Exp(-Math.Pow((hm - 275) / 25, 2));
            double cmp7 = Math.Pow(cmp, 7);
            double rc = 2 * Math.Sqrt(cmp7 / (cmp7 + Math.Pow(25, 7)));
            double sl = 1 + 0.015 * Math.Pow(lm - 50, 2) / Math.Sqrt(20 + Math.Pow(lm - 50, 2));
            double sc = 1 + 0.045 * cmp, sh = 1 + 0.015 * cmp * t;
            double rt = -Math.Sin(Rad(2 * dTheta)) * rc;
            return Math.Sqrt(Math.Pow(dL / sl, 2) + Math.Pow(dC / sc, 2) + Math.Pow(dH / sh, 2) + rt * (dC / sc) * (dH / sh));
        }

        static double Hue(double b, double a)
        {
            if (a == 0 && b == 0) return 0;
            double h = Math.Atan2(b, a) * 180 / Math.PI;
            return h < 0 ? h + 360 : h;
        }

        static double Rad(double d) { return d * Math.PI / 180; }
    }
}
