/*
 * Measures how far an actual route strays from a planned one, with both routes given as 2D point
 * sequences. Process first matches each plan vertex to its nearest spot on the actual polyline.
 * When that spot lies within tolerance of an existing actual vertex, the two are linked; otherwise
 * a synthetic vertex is inserted into the actual list. A second pass does the same for actual
 * vertices that are still unmatched, checking them against the plan. The resulting plan list,
 * synthetic vertices included, yields a length-weighted average deviation and a maximum deviation.
 * Synthetic vertices carry Index -1 and are hidden by the point getters, and Reset rebuilds both
 * lists from the real vertices so that Process can run again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BrireLix.Algorithms;

namespace BrireLix.Spatial
{
    public class PathComparer
    {
        /// <summary>
        /// A vertex of one path; Node links it to its counterpart on the other path, and both ends
        /// of a link share one Deviation.
        /// </summary>
        private sealed class PathNode
        {
            /// <summary>
            /// Position in the input sequence, or -1 for a vertex inserted by Process.
            /// </summary>
            public int Index { get; set; }
            public SPoint2D Point { get; set; }
            public PathNode? Node { get; set; }
            /// <summary>
            /// Distance from this vertex to the other path, set by Process.
            /// </summary>
            public double Deviation { get; set; }
        }


        //-------------------------------------------------------------------------
        private readonly List<PathNode> m_planPoints = new List<PathNode>();

        //-------------------------------------------------------------------------
        private readonly List<PathNode> m_actualPoints = new List<PathNode>();

        //-------------------------------------------------------------------------
        private double m_averageDeviation;

        //-------------------------------------------------------------------------
        private double m_maxDeviation;

        //-------------------------------------------------------------------------
        public PathComparer()
        {
        }

        //-------------------------------------------------------------------------
        public PathComparer(IEnumerable<SPoint2D>? plan, IEnumerable<SPoint2D>? actual)
        {
            PlanPoints = plan;
            ActualPoints = actual;
            Process();
        }

        //-------------------------------------------------------------------------
        public PathComparer(Geometry? plan, Geometry? actual)
        {
            // Null, or a geometry that does not expose 2D vertices, yields null, which the setters
            // treat as an empty path.
            PlanPoints = (plan as IVertexEnumerable2D)?.Vertices2D;
            ActualPoints = (actual as IVertexEnumerable2D)?.Vertices2D;
            Process();
        }

        //-------------------------------------------------------------------------
        public IEnumerable<SPoint2D> PlanPoints
        {
            // Vertices added by Process have Index -1, so only the caller's points come back.
            get => m_planPoints.Where(n => n.Index >= 0)
                               .Select(n => n.Point);
            set
            {
                // Clearing also discards links, deviations and inserted vertices left by an
                // earlier Process.
                m_planPoints.Clear();

                if (value is not null)
                {
                    var index = 0;

                    foreach (var point in value)
                        m_planPoints.Add(new PathNode
                        {
                            Point = point,
                            Index = index++
                        });
                }
            }
        }

        //-------------------------------------------------------------------------
        public IEnumerable<SPoint2D> ActualPoints
        {
            get => m_actualPoints.Where(n => n.Index >= 0)
                                 .Select(n => n.Point);
            set
            {
                m_actualPoints.Clear();

                if (value is not null)
                {
                    var index = 0;

                    foreach (var point in value)
                        m_actualPoints.Add(new PathNode
                        {
                            Point = point,
                            Index = index++
                        });
                }
            }
        }

        //-------------------------------------------------------------------------
        public double AverageRouteDeviation => m_averageDeviation;

        //-------------------------------------------------------------------------
        public double MaxRouteDeviation => m_maxDeviation;

        //-------------------------------------------------------------------------
        public void Reset()
        {
            // ToArray is needed because the setter clears the list before reading its value;
            // passing the lazy getter would enumerate an already emptied list and leave the path
            // empty. The deviation results stay as they were until Process runs again.
            PlanPoints = PlanPoints.ToArray();
            ActualPoints = ActualPoints.ToArray();
        }

        //-------------------------------------------------------------------------
        public void Process()
        {
            // Despite its name, this list holds the actual path's points and is the polyline each
            // plan vertex is measured against.
            var planPoints = m_actualPoints.Select(n => n.Point).ToList();

            foreach (var node in m_planPoints)
            {
                // The code below treats index as the actual vertex where the nearest segment
                // starts, so index + 1 is that segment's other end.
                node.Deviation = Math.Sqrt(GeometryOps.SquareDistanceBetween(node.Point, planPoints, out var nearestPoint, out var index));

                // With index -1 the vertex keeps its deviation but gets no link.
                if (index != -1)
                {
                    var ptIndex = planPoints[index];

                    // The nearest spot coincides with an existing actual vertex within tolerance,
                    // so the two vertices are linked both ways.
                    if (ptIndex.DistanceTo(nearestPoint) < Parameters.TheParameters.TOLERANCE3D)
                    {
                        node.Node = m_actualPoints[index];

                        node.Node.Deviation = node.Deviation;
                        node.Node.Node = node;
                    }
                    else
                    {
                        // Otherwise the far end of the segment is tried, unless index is already
                        // the last vertex.
                        if (index < planPoints.Count - 1)
                        {
                            var ptPlusOne = planPoints[index + 1];

                            if (ptPlusOne.DistanceTo(nearestPoint) < Parameters.TheParameters.TOLERANCE3D)
                            {
                                node.Node = m_actualPoints[index + 1];

                                node.Node.Deviation = node.Deviation;
                                node.Node.Node = node;
                                continue;
                            }
                        }

                        // No actual vertex is close, so a synthetic counterpart is made; it is
                        // linked both ways and is therefore skipped by the second pass. Its Point
                        // is the vertex at index.
                        node.Node = new PathNode
                        {
                            Index = -1,
                            Point = ptIndex,
                            Deviation = node.Deviation,
                            Node = node
                        };

                        // Inserting between index and index + 1 keeps the actual list in path
                        // order.
                        m_actualPoints.Insert(index + 1, node.Node);

                        // The point list is rebuilt so that later indexes match positions in
                        // m_actualPoints again after the insertion.
                        planPoints = m_actualPoints.Select(n => n.Point).ToList();
                    }
                }
            }

            var actualPoints = m_planPoints.Select(n => n.Point).ToList();

            // Only actual vertices not yet linked are measured; m_planPoints may grow here without
            // disturbing this enumeration, because the filtered list is m_actualPoints.
            foreach (var node in m_actualPoints.Where(n => n.Node is null))
            {
                node.Deviation = Math.Sqrt(GeometryOps.SquareDistanceBetween(node.Point, actualPoints, out var nearestPoint, out var index));

                if (index != -1)
                {
                    if (actualPoints[index].DistanceTo(nearestPoint) < Parameters.TheParameters.TOLERANCE3D)
                    {
                        node.Node = m_planPoints[index];

                        node.Node.Deviation = node.Deviation;
                        node.Node.Node = node;
                    }
                    else
                    {
                        if (index < actualPoints.Count - 1)
                        {
                            var ptPlusOne = actualPoints[index + 1];

                            if (ptPlusOne.DistanceTo(nearestPoint) < Parameters.TheParameters.TOLERANCE3D)
                            {
                                node.Node = m_planPoints[index + 1];

                                node.Node.Deviation = node.Deviation;
                                node.Node.Node = node;
                                continue;
                            }
                        }

                        // Unlike the first pass, the synthetic plan vertex is placed at the
                        // nearest spot itself.
                        node.Node = new PathNode
                        {
                            Index = -1,
                            Point = nearestPoint,
                            Deviation = node.Deviation,
                            Node = node
                        };

                        m_planPoints.Insert(index + 1, node.Node);

                        actualPoints = m_planPoints.Select(n => n.Point).ToList();
                    }
                }
            }

            // Process does not clear links or inserted vertices, so calling it again without Reset
            // works on the already augmented lists.
            m_maxDeviation = m_averageDeviation = 0;

            double totalLength = 0;

            for (var i = 0; i < m_planPoints.Count; i++)
            {
                var length = 0.0;
                var node = m_planPoints[i];

                // Each vertex is weighted by half of each adjacent segment. Example: vertices at
                // 0, 10 and 30 along a line get weights 5, 15 and 10, for a total of 30;
                // deviations 1, 2 and 0 then average to (5 + 30 + 0) / 30 ≈ 1.17.
                if (i > 0)
                    length += node.Point.DistanceTo(m_planPoints[i - 1].Point) / 2;

                if (i < m_planPoints.Count - 1)
                    length += node.Point.DistanceTo(m_planPoints[i + 1].Point) / 2;

                totalLength += length;
                // Inserted plan vertices carry the deviation of their actual counterpart, so the
                // maximum and the average also reflect actual vertices that lie far from the plan.
                m_averageDeviation += node.Deviation * length;

                if (node.Deviation > m_maxDeviation)
                    m_maxDeviation = node.Deviation;
            }

            // With fewer than two plan vertices, or all of them at one spot, totalLength is 0 and
            // the average stays 0.
            if (totalLength > 0)
                m_averageDeviation /= totalLength;
        }

        //-------------------------------------------------------------------------
        public PathComparer Compare(Geometry? plan, Geometry? actual)
        {
            // Does not use or change this instance; the returned comparer is already processed.
            return new PathComparer(plan, actual);
        }
        //-------------------------------------------------------------------------
        public PathComparer Compare(IEnumerable<SPoint2D>? plan, IEnumerable<SPoint2D>? actual)
        {
            return new PathComparer(plan, actual);
        }
    }
}
