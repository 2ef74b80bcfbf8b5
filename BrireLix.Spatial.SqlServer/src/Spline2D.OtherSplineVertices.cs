/*
 * Densifies the control points into a polyline; two points or fewer come back unchanged. Otherwise
 * each consecutive pair becomes a Spline2D built from a sliding four-point window and sampled
 * fragments times, and the last point is appended. The window wraps around when the ends coincide
 * and repeats the end points when they don't.
 */
using System.Collections.Generic;
using System.Xml.XPath;

using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Spatial.SqlServer;


/// <summary>
/// A spline class
/// </summary>
public partial class Spline2D
{
    /// <summary>
    /// Enumerates vertices
    /// </summary>
    public IEnumerable<SPoint2D> Vertices
    {
        get
        {
            var np = points.Count;
            switch (np)
            {
                case 0:
                    yield break;
                case 1:
                    yield return points[0];
                    yield break;
                case 2:
                    yield return points[0];
                    yield return points[1];
                    yield break;
                default:
                    // Ends that lie within 1e-06 of each other count as a closed curve.
                    var closed = points[0].PracticallyEqual(points[np - 1], 1e-06);
                    SPoint2D m1 = points[0], op = points[0], p1 = points[1], p2 = points[2];
                    if (closed)
                        m1 = points[np - 2];
                    // With np=4 and fragments=5 there are three spans and 15 samples at t from 0
                    // to 0.8, never 1, and the final point makes 16 vertices.
                    for (var pi = 2; pi <= np; pi++)
                    {
                        var spline = new Spline2D(m1, op, p1, p2, TangentMethod);
                        for (var pj = 0; pj < fragments; pj++)
                            yield return spline.Eval((double)pj / fragments);
                        m1 = op;
                        op = p1;
                        p1 = p2;
                        // A closed curve wraps to points[1] because points[np-1] duplicates
                        // points[0].
                        if (pi < np - 1)
                            p2 = points[pi + 1];
                        else if (closed)
                            p2 = points[1];
                    }
                    yield return points[np - 1];
                    yield break;
            }
        }
    }
}
