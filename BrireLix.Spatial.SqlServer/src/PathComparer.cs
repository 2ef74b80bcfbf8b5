/*
 * Measures how far a planned 2D path and an actual one stray from each other, giving an average
 * and a maximum deviation. Process pairs each plan point with the nearest location on the actual
 * path, then pairs each still-unpaired actual point with the nearest location on the plan path.
 * Where that location is not within TOLERANCE3D of an existing vertex, a new vertex is inserted
 * there, and the pair links both ways. The constructors call Process themselves; after setting the
 * point properties directly, Process must be called again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.SqlServer
{
    public class PathComparer
    {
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
            // A geometry that does not implement IVertexEnumerable2D gives null here, which the
            // setter treats as an empty list.
            PlanPoints = (plan as IVertexEnumerable2D)?.Vertices2D;
            ActualPoints = (actual as IVertexEnumerable2D)?.Vertices2D;
            Process();
        }

        private readonly List<matchedPoint> _pointPlan = new List<matchedPoint>();
        private readonly List<matchedPoint> _pointActual = new List<matchedPoint>();

        public IEnumerable<SPoint2D> PlanPoints
        {
            // Only points paired by Process are returned, so this is empty before Process runs and
            // afterwards includes any vertices Process inserted.
            get
            {
                return
                    this._pointPlan.Where(pp => pp.matchedTo != null).Select(pp => pp.point);
            }

            set
            {
                this._pointPlan.Clear();

                if (value != null)
                {
                    int i = 0;
                    foreach (SPoint2D p in value)
                    {
                        _pointPlan.Add(new matchedPoint() { point = p, order = i });
                        i++;
                    }
                }
            }
        }

        public IEnumerable<SPoint2D> ActualPoints
        {
            get
            {

                return
                    this._pointActual.Where(pa => pa.matchedTo != null).Select(pa => pa.point);
            }

            set
            {
                this._pointActual.Clear();

                if (value != null)
                {
                    int i = 0;
                    foreach (SPoint2D p in value)
                    {
                        _pointActual.Add(new matchedPoint() { point = p, order = i });
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// order is the input index (j for vertices inserted into the actual path, -1 for those
        /// inserted into the plan), matchedTo the partner on the other path, value the distance to
        /// it.
        /// </summary>
        private class matchedPoint
        {
            public int order;
            public SPoint2D point;
            public matchedPoint matchedTo;
            public double value;
        }

        private double Avg;
        private double Max;

        public double AverageRouteDeviation { get { return Avg; } }
        public double MaxRouteDeviation { get { return Max; } }

        /// <summary>
        /// Rebuilds both lists from the currently paired points, inserted ones included, with every
        /// pairing cleared; the point getters return nothing until Process runs again.
        /// </summary>
        public void Reset()
        {
            this.PlanPoints = this.PlanPoints.ToArray();
            this.ActualPoints = this.ActualPoints.ToArray();
        }

        public void Process()
        {
            int i;
            int j;
            int k;
            double weight;
            List<SPoint2D> MatcheActual = _pointActual.Select(a => a.point).ToList();

            foreach (matchedPoint p in this._pointPlan)
            {
                // The squared distance is rooted; q is the nearest location on the actual path and
                // j an index into that list, with -1 leaving this plan point unpaired.
                p.value = Math.Sqrt(GeometryOps.SquareDistanceBetween(p.point, MatcheActual, out SPoint2D q, out j));

                if (j != -1)
                {
                    // If q lies within TOLERANCE3D of the vertex at j, or else of the next one,
                    // that existing vertex becomes the partner and no vertex is added.
                    if (MatcheActual[j].DistanceTo(q) < Parameters.TheParameters.TOLERANCE3D)
                    {
                        p.matchedTo = _pointActual[j];
                        p.matchedTo.value = p.value;
                        p.matchedTo.matchedTo = p;
                        continue;
                    }
                    else if (j < MatcheActual.Count - 1)
                    {
                        if (MatcheActual[j + 1].DistanceTo(q) < Parameters.TheParameters.TOLERANCE3D)
                        {
                            p.matchedTo = _pointActual[j + 1];
                            p.matchedTo.value = p.value;
                            p.matchedTo.matchedTo = p;
                            continue;
                        }
                    }
                    // Otherwise q becomes a new actual vertex inserted right after index j, so the
                    // actual path stays in order.
                    p.matchedTo = new matchedPoint()
                    {
                        order = j,
                        point = q,
                        value = p.value,
                        matchedTo = p.matchedTo
                    };

                    this._pointActual.Insert(j + 1, p.matchedTo);

                    p.matchedTo.matchedTo = p;

                    // The lookup list is rebuilt so later plan points can snap to the vertex just
                    // inserted.
                    MatcheActual = this._pointActual.Select(a => a.point).ToList();
                }
            }

            List<SPoint2D> matchedSecond = this._pointPlan.Select(p => p.point).ToList();
            // Vertices inserted above are already paired, so only original actual points left
            // unpaired are measured here, against the plan path.
            foreach (matchedPoint p in this._pointActual.Where(a => a.matchedTo == null))
            {
                p.value = Math.Sqrt(GeometryOps.SquareDistanceBetween(p.point, matchedSecond, out SPoint2D q, out k));

                if (k != -1)
                {
                    if (matchedSecond[k].DistanceTo(q) < Parameters.TheParameters.TOLERANCE3D)
                    {
                        p.matchedTo = _pointPlan[k];
                        p.matchedTo.value = p.value;
                        p.matchedTo.matchedTo = p;
                        continue;
                    }
                    else if (k < matchedSecond.Count - 1)
                    {
                        if (matchedSecond[k + 1].DistanceTo(q) < Parameters.TheParameters.TOLERANCE3D)
                        {
                            p.matchedTo = _pointPlan[k + 1];
                            p.matchedTo.value = p.value;
                            p.matchedTo.matchedTo = p;
                            continue;
                        }
                    }
                    p.matchedTo = new matchedPoint()
                    {
                        order = -1,
                        point = q,
                        value = p.value,
                        matchedTo = p.matchedTo
                    };

                    // Vertices added to the plan here take part in the weighted average below.
                    this._pointPlan.Insert(k + 1, p.matchedTo);

                    p.matchedTo.matchedTo = p;

                    matchedSecond = this._pointPlan.Select(a => a.point).ToList();
                }
            }

            Max = 0;
            Avg = 0;

            double TotalWeight = 0;
            // Each plan vertex weighs half of each adjacent segment, so the weights sum to the
            // path length. Example: vertices at x = 0, 2 and 6 weigh 1, 3 and 2; deviations 0, 1
            // and 4 give (0 + 3 + 8) / 6 ≈ 1.83 and a maximum of 4.
            for (i = 0; i < this._pointPlan.Count; i++)
            {
                weight = 0;
                matchedPoint p = this._pointPlan[i];
                if (i > 0)
                {
                    weight += (p.point.DistanceTo(this._pointPlan[i - 1].point) / 2);
                }
                if (i < this._pointPlan.Count - 1)
                {
                    weight += (p.point.DistanceTo(this._pointPlan[i + 1].point) / 2);
                }
                TotalWeight += weight;
                Avg += p.value * weight;
                if (p.value > Max)
                {
                    Max = p.value;
                }
            }
            // With one plan vertex or none the total weight is 0, and the average stays 0 instead
            // of dividing by zero.
            if (TotalWeight > 0)
            {
                Avg /= TotalWeight;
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
    }
}
