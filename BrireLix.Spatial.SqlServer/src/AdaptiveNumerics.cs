using System;
using System.Collections.Generic;
using System.Numerics;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Geometric predicates for the sweep triangulation. orient2d and incircle are exact in sign: the
    /// floating-point value is used when it is clear of its rounding error bound, else the
    /// determinant is evaluated exactly on the doubles' binary values.
    /// </summary>
    internal sealed class AdaptiveNumerics
    {
        const double Eps = 1.1102230246251565e-16; // 2^-53

        public double orient2dfast(double[] pa, double[] pb, double[] pc)
        {
            return (pa[0] - pc[0]) * (pb[1] - pc[1]) - (pa[1] - pc[1]) * (pb[0] - pc[0]);
        }

        public double orient2d(double[] pa, double[] pb, double[] pc)
        {
            double l = (pa[0] - pc[0]) * (pb[1] - pc[1]), r = (pa[1] - pc[1]) * (pb[0] - pc[0]), det = l - r;
            if (Math.Abs(det) > (3.0 + 16.0 * Eps) * Eps * (Math.Abs(l) + Math.Abs(r))) return det;
            BigInteger[] a = Exact(pa, pb, pc), s;
            s = new[] { a[0] - a[4], a[1] - a[5], a[2] - a[4], a[3] - a[5] };
            return (s[0] * s[3] - s[1] * s[2]).Sign;
        }

        public double incircle(double[] pa, double[] pb, double[] pc, double[] pd)
        {
            double adx = pa[0] - pd[0], ady = pa[1] - pd[1], bdx = pb[0] - pd[0], bdy = pb[1] - pd[1], cdx = pc[0] - pd[0], cdy = pc[1] - pd[1];
            double alift = adx * adx + ady * ady, blift = bdx * bdx + bdy * bdy, clift = cdx * cdx + cdy * cdy;
            double det = alift * (bdx * cdy - cdx * bdy) + blift * (cdx * ady - adx * cdy) + clift * (adx * bdy - bdx * ady);
            double perm = alift * (Math.Abs(bdx * cdy) + Math.Abs(cdx * bdy)) + blift * (Math.Abs(cdx * ady) + Math.Abs(adx * cdy)) + clift * (Math.Abs(adx * bdy) + Math.Abs(bdx * ady));
            if (Math.Abs(det) > (10.0 + 96.0 * Eps) * Eps * perm) return det;
            BigInteger[] e = Exact(pa, pb, pc, pd);
            BigInteger ax = e[0] - e[6], ay = e[1] - e[7], bx = e[2] - e[6], by = e[3] - e[7], cx = e[4] - e[6], cy = e[5] - e[7];
            return ((ax * ax + ay * ay) * (bx * cy - cx * by) + (bx * bx + by * by) * (cx * ay - ax * cy) + (cx * cx + cy * cy) * (ax * by - bx * ay)).Sign;
        }

        /// <summary>True where the angle pa-pb-pc at pb is under a right angle and opens upwards (pb lies in a basin).</summary>
        public bool IsLessThanRightAnglePointingDownFast(double[] pa, double[] pb, double[] pc)
        {
            double ax = pc[0] - pb[0], ay = pc[1] - pb[1], bx = pa[0] - pb[0], by = pa[1] - pb[1];
            return ax * by - ay * bx > 0 && ax * bx + ay * by > 0;
        }

        /// <summary>The coordinates as integers on one common binary scale.</summary>
        static BigInteger[] Exact(params double[][] pts)
        {
            var m = new List<BigInteger>(); var ex = new List<int>();
            foreach (double[] p in pts)
                for (int k = 0; k < 2; k++)
                {
                    long bits = BitConverter.DoubleToInt64Bits(p[k]);
                    int e = (int)((bits >> 52) & 0x7FF);
                    long man = bits & 0xFFFFFFFFFFFFFL;
                    if (e == 0) e = 1; else man |= 1L << 52;
                    m.Add(bits < 0 ? -man : man); ex.Add(e - 1075);
                }
            int min = int.MaxValue;
            foreach (int e in ex) min = Math.Min(min, e);
            var r = new BigInteger[m.Count];
            for (int i = 0; i < m.Count; i++) r[i] = m[i] << (ex[i] - min);
            return r;
        }
    }

    /// <summary>An ordered map from keys to values with a floor lookup, as the sweep's advancing front needs.</summary>
    internal sealed class RedBlack<TKey, TValue> where TValue : class
    {
        private readonly SortedList<TKey, TValue> items = new SortedList<TKey, TValue>();

        public void Add(TKey key, TValue value) { items[key] = value; }

        public bool Remove(TKey key) { return items.Remove(key); }

        /// <summary>The value of the largest key not above key, or null.</summary>
        public TValue FindLessOrEqual(TKey key)
        {
            IList<TKey> keys = items.Keys;
            IComparer<TKey> cmp = items.Comparer;
            int lo = 0, hi = keys.Count - 1, found = -1;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                if (cmp.Compare(keys[mid], key) <= 0) { found = mid; lo = mid + 1; } else hi = mid - 1;
            }
            return found < 0 ? null : items.Values[found];
        }
    }
}
