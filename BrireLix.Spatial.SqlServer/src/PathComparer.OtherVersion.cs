/*
 * Measures how far an actual path strays from a planned one, as a maximum and a length-weighted
 * average distance. Both point sequences are wrapped in PathNode records. Process pairs each plan
 * node with an actual vertex, or with a new node placed at the nearest location on the actual path
 * and inserted into the actual list. It then does the same for actual nodes still unpaired,
 * inserting into the plan list. The constructors that take paths run Process at once; setting
 * PlanPoints or ActualPoints later rebuilds the lists, and Process must run again for new figures.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// This class compares planned vertices with actual vertices.
    /// <para>
    /// Each plan point is associated with the nearest actual point (or the actual line segment that is closest).
    /// </para>
    /// <para>
    /// The deviated point is a perpendicular crossing on the actual path.  The deviated portion of the path is inserted into the plan path at the appropriate location.
    /// </para>
    /// </summary>
    public class PathComparer
    {
        /// <summary>
        /// _NearestPoint links to the partner node in the other list and is set on both sides when
        /// a pair is made. _Id is the input index, the actual index i for nodes inserted into the
        /// actual list, or −1 for nodes inserted into the plan list.
        /// </summary>
        private sealed class PathNode
        {
            public int _Id;
            public SPoint2D _PathVertex;
            public PathNode _NearestPoint;
            public double _Deviation;
        }
        private readonly List<PathNode> _Plans = new List<PathNode>();
        private readonly List<PathNode> _Actuals = new List<PathNode>();
        double _AverageRouteDeviation;
        double _MaxRouteDeviation;

        public PathComparer()
        {
        }

        public PathComparer(IEnumerable<SPoint2D> plan, IEnumerable<SPoint2D> actual)
        {
            PlanPoints = plan;
            ActualPoints = actual;
            Process();
        }

        public PathComparer(Geometry plan, Geometry actual)
        {
            // A geometry that is not an IVertexEnumerable2D gives null, which the setter treats as
            // an empty path.
            PlanPoints = (plan as IVertexEnumerable2D)?.Vertices2D;
            ActualPoints = (actual as IVertexEnumerable2D)?.Vertices2D;
            Process();
        }

        public IEnumerable<SPoint2D> PlanPoints
        {
            // Evaluated lazily over _Plans, so after Process it also returns the inserted nodes,
            // giving the densified path.
            get => _Plans.Where(p => p._PathVertex != null).Select(p => p._PathVertex);
            set
            {
                _Plans.Clear();
                if (value == null) return;
                var n = 0;
                foreach (var v in value)
                {
                    _Plans.Add(new PathNode { _PathVertex = v, _Id = n });
                    n++;
                }

            }
        }

        /// <summary>
        /// Both Compare overloads ignore this instance and return a new, already processed
        /// comparer.
        /// </summary>
        public PathComparer Compare(Geometry plan, Geometry actual)
        {
            return new PathComparer(plan, actual);
        }

        public PathComparer Compare(IEnumerable<SPoint2D> plan, IEnumerable<SPoint2D> actual)
        {
            return new PathComparer(plan, actual);
        }

        public IEnumerable<SPoint2D> ActualPoints
        {
            get => _Actuals.Where(p => p._PathVertex != null).Select(p => p._PathVertex);
            set
            {
                _Actuals.Clear();
                if (value == null) return;
                var n = 0;
                foreach (var v in value)
                {
                    _Actuals.Add(new PathNode { _PathVertex = v, _Id = n });
                    n++;
                }
            }
        }

        /// <summary>
        /// Getter for Average planned route deviation attribute.
        /// </summary>
        public double AverageRouteDeviation => _AverageRouteDeviation;

        /// <summary>
        /// Getter for Max Route Deviation attribute.
        /// 
        /// <para>
        /// Deviation is 2D distance betwwen the planned and actual path.
        /// </para>
        /// </summary>
        public double MaxRouteDeviation => _MaxRouteDeviation;

        /// <summary>
        /// Reset target points.
        /// </summary>
        public void Reset()
        {
            // Rebuilds both lists from the current, densified vertices. This clears pairings and
            // deviations but does not bring back the original inputs, and the statistics stay
            // until Process runs again.
            ActualPoints = ActualPoints.ToArray();
            PlanPoints = PlanPoints.ToArray();
        }

        /// <summary>
        /// Insert 1 path into the other to make up an even discretisation.
        /// </summary>
        public void Process()
        {
            // compare the two paths to ensure vertices exist on both
            // simply walk the planned points determining the nearest actual vertex.
            var plans = (from p in _Actuals select p._PathVertex).ToList();

            for (var n = 0; n < _Plans.Count; n++)
            {
                var p = _Plans[n];
                // A returned index of −1 leaves the plan node with its deviation but no partner.
                var d = Math.Sqrt(GeometryOps.SquareDistanceBetween(p._PathVertex, plans, out var v, out var i));
                p._Deviation = d;
                if (i != -1)
                {
                    var q = plans[i];

                    // If the nearest location lies within TOLERANCE3D of vertex i or i+1, the
                    // existing actual node is paired and its deviation replaced with the plan
                    // node's; a new node is inserted only otherwise.
                    if (q.DistanceTo(v) < Parameters.TheParameters.TOLERANCE3D)
                    {
                        p._NearestPoint = _Actuals[i];
                        p._NearestPoint._NearestPoint = p;
                        p._NearestPoint._Deviation = p._Deviation;
                    }
                    else
                    {
                        if (i < plans.Count - 1)
                        {
                            var l = plans[i + 1];
                            if (l.DistanceTo(v) < Parameters.TheParameters.TOLERANCE3D)
                            {
                                p._NearestPoint = _Actuals[i + 1];
                                p._NearestPoint._NearestPoint = p;
                                p._NearestPoint._Deviation = p._Deviation;
                                continue;
                            }
                        }

                        p._NearestPoint = new PathNode { _Id = i, _PathVertex = v, _Deviation = p._Deviation, _NearestPoint = p };
                        // Inserting after i keeps the actual path in order. The vertex list is
                        // rebuilt so that indices for the next plan point line up with _Actuals.
                        _Actuals.Insert(i + 1, p._NearestPoint);
                        plans = (from u in _Actuals select u._PathVertex).ToList();
                    }
                }
            }

            // The second pass visits only actual nodes with no partner. Nodes inserted by the
            // first pass already link to their plan node, so they are skipped, and this loop
            // changes only _Plans, leaving the filtered _Actuals enumeration intact.
            var actPlans = (from p in _Plans select p._PathVertex).ToList();
            foreach (var p in _Actuals.Where(p => p._NearestPoint == null))
            {
                p._Deviation = Math.Sqrt(GeometryOps.SquareDistanceBetween(p._PathVertex, actPlans, out var v, out var i));
                if (i == -1) continue;
                if (actPlans[i].DistanceTo(v) < Parameters.TheParameters.TOLERANCE3D)
                {
                    p._NearestPoint = _Plans[i];
                    p._NearestPoint._NearestPoint = p;
                    p._NearestPoint._Deviation = p._Deviation;
                }
                else
                {

                    if (i < actPlans.Count - 1)
                    {
                        var l = actPlans[i + 1];
                        if (l.DistanceTo(v) < Parameters.TheParameters.TOLERANCE3D)
                        {
                            p._NearestPoint = _Plans[i + 1];
                            p._NearestPoint._NearestPoint = p;
                            p._NearestPoint._Deviation = p._Deviation;
                            continue;
                        }
                    }

                    p._NearestPoint = new PathNode { _Id = -1, _PathVertex = v, _Deviation = p._Deviation, _NearestPoint = p};
                    _Plans.Insert(i + 1, p._NearestPoint);
                    actPlans = (from u in _Plans select u._PathVertex).ToList();

                }

            }

            // Each plan node is weighted by half the distance to its previous neighbour plus half
            // the distance to its next one. For example, nodes at x = 0, 10, 30 with deviations 1,
            // 2, 4 get weights 5, 15, 10, so the average is 75/30 = 2.5 and the maximum is 4.
            _MaxRouteDeviation = 0.0;
            _AverageRouteDeviation = 0.0;
            var td = 0.0;
            for (var n = 0; n < _Plans.Count; n++)
            {
                var d = 0.0;
                var p = _Plans[n];
                if (n > 0)
                    d += p._PathVertex.DistanceTo(_Plans[n - 1]._PathVertex) / 2.0;
                if (n < _Plans.Count - 1)
                    d += p._PathVertex.DistanceTo(_Plans[n + 1]._PathVertex) / 2.0;
                td += d;
                _AverageRouteDeviation += p._Deviation * d;

                if (p._Deviation > _MaxRouteDeviation)
                    _MaxRouteDeviation = p._Deviation;
            }
            // With a single node, or with every node in the same place, every weight is 0, so td
            // stays 0 and the average stays 0.
            if (td > 0.0)
                _AverageRouteDeviation /= td;
        }
    }
}
