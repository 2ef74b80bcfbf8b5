using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>A vector stored by index; unset entries read as the default value.</summary>
    public class SparseArray<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public new TValue this[TKey key]
        {
            get { TValue v; return TryGetValue(key, out v) ? v : default(TValue); }
            set { base[key] = value; }
        }

        public static SparseArray<int, double> From(IEnumerable<double> values)
        {
            var a = new SparseArray<int, double>();
            int i = 0;
            foreach (double v in values) a[i++] = v;
            return a;
        }
    }

    /// <summary>A matrix stored by (row, column); unset entries read as the default value.</summary>
    public class Sparse2DMatrix<TRow, TCol, TValue> : Dictionary<KeyValuePair<TRow, TCol>, TValue>
    {
        public TValue this[TRow row, TCol col]
        {
            get { TValue v; return TryGetValue(new KeyValuePair<TRow, TCol>(row, col), out v) ? v : default(TValue); }
            set { this[new KeyValuePair<TRow, TCol>(row, col)] = value; }
        }

        /// <summary>A matrix whose column j holds the values of columns[j].</summary>
        public static Sparse2DMatrix<int, int, double> From(IEnumerable<double>[] columns)
        {
            var m = new Sparse2DMatrix<int, int, double>();
            for (int j = 0; j < columns.Length; j++)
            {
                int i = 0;
                foreach (double v in columns[j]) m[i++, j] = v;
            }
            return m;
        }
    }

    public static class LinearSolver
    {
        /// <summary>
        /// Solves A x = b for n unknowns in the least-squares sense (normal equations, Gaussian
        /// elimination with partial pivoting). Returns 0 on success, 1 where A^T A is singular.
        /// </summary>
        public static int PseudoInverse(int n, Sparse2DMatrix<int, int, double> A, SparseArray<int, double> b, SparseArray<int, double> x)
        {
            int rows = 0;
            foreach (var k in A.Keys) rows = Math.Max(rows, k.Key + 1);
            var m = new double[n, n + 1];
            for (int i = 0; i < n; i++)
                for (int r = 0; r < rows; r++)
                {
                    double ari = A[r, i];
                    if (ari == 0) continue;
                    for (int j = 0; j < n; j++) m[i, j] += ari * A[r, j];
                    m[i, n] += ari * b[r];
                }
            for (int c = 0; c < n; c++)
            {
                int p = c;
                for (int r = c + 1; r < n; r++) if (Math.Abs(m[r, c]) > Math.Abs(m[p, c])) p = r;
                if (Math.Abs(m[p, c]) < 1e-300) return 1;
                for (int j = 0; j <= n; j++) { double t = m[c, j]; m[c, j] = m[p, j]; m[p, j] = t; }
                for (int r = 0; r < n; r++)
                {
                    if (r == c) continue;
                    double f = m[r, c] / m[c, c];
                    for (int j = c; j <= n; j++) m[r, j] -= f * m[c, j];
                }
            }
            for (int i = 0; i < n; i++) x[i] = m[i, n] / m[i, i];
            return 0;
        }
    }

    /// <summary>Refuses an image whose format is not given.</summary>
    internal static class ImageFormatGuard
    {
        public static void EnsureSupported(string format)
        {
            if (string.IsNullOrEmpty(format)) throw new SpatialVUException("Image format not given");
        }

        public static void LoadFile(string format) { EnsureSupported(format); }
    }
}
