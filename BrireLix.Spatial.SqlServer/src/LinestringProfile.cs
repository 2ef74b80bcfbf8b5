/*
 * Measures a 3D polyline segment by segment and returns the profile entry at a given distance
 * along it, measured either in 3D or in 2D. Constructing or setting Points rebuilds the segment
 * list, storing each segment's starting distance in both measures so lookups can binary-search
 * segments by position. ProfilesAt and ProfilesAt2D sample the line at fixed steps by calling the
 * single-distance lookup until it returns null.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public partial class LinestringProfile
    {
        /// <summary>
        /// Holds a new list copied from the input enumerable, so later changes to the caller's
        /// collection do not alter the built segments.
        /// </summary>
        private IList<SPoint3D> points;
        private List<SegmentProfile> segments = new List<SegmentProfile>();
        private double totalLength;
        private double totalLength2d;

        public LinestringProfile()
        {
            InitSegments(new SPoint3D[0]);
        }
        public LinestringProfile(IEnumerable<SPoint3D> points)
        {
            InitSegments(points);
        }

        public double Length { get { return totalLength; } }
        public double Length2d { get { return totalLength2d; } }

        public IEnumerable<SPoint3D> Points
        {
            set
            {
                InitSegments(value);
            }
        }

        /// <summary>
        /// Each segment gets the cumulative 3D and 2D lengths of all earlier segments as its base
        /// positions, and the totals then grow by its own lengths. For points A, B, C with AB 3
        /// long and BC 4 long, the second segment starts at 3 and Length ends at 7. With fewer than
        /// two points no segments are built and both lengths stay 0.
        /// </summary>
        private void InitSegments(IEnumerable<SPoint3D> p)
        {
            points = new List<SPoint3D>(p);
            segments.Clear();
            totalLength = 0;
            totalLength2d = 0;
            for (int i = 0; i < points.Count - 1; i++)
            {
                SegmentProfile prof = new SegmentProfile(points[i],points[i+1], totalLength,totalLength2d);
                segments.Add(prof);
                totalLength += prof.Length;
                totalLength2d += prof.Length2d;
            }
        }

        public SegmentProfile.Entry ProfileAt(double distance)
        {
            // A line with no segments has no profile, and ProfilesAt relies on this null to stop.
            if (segments.Count == 0)
            {
                return null;
            }
            else
            {
                int index0 = 0;
                int indexn = segments.Count - 1;
                SegmentProfile first = segments[0];
                SegmentProfile last = segments[indexn];
                SegmentProfile current;
                
                // Distances up to the first segment's end, including negative ones, go to the
                // first segment, and distances from the last segment's start onward go to the
                // last. What those segments return outside their own range decides the result.
                if (distance <= first.EndPosition)
                {
                    return first.ProfileAt(distance);
                }
                else if (distance >= last.BasePosition)
                {
                    return last.ProfileAt(distance);
                }
                else
                {
                    // The target segment lies strictly between index0 and indexn here. index0
                    // moves only onto segments ending at or before the distance, and indexn only
                    // onto segments starting after it, so the midpoint keeps narrowing the range
                    // until it lands on the containing segment. A distance equal to a shared
                    // endpoint goes to the later segment.
                    while (true)
                    {
                        int indexi = (index0 + indexn) / 2;
                        current = segments[indexi];
                        if (index0 == indexn)
                        {
                            return current.ProfileAt(distance);
                        }
                        else if (distance >= current.EndPosition)
                        {
                            index0 = indexi;
                        }
                        else if (distance < current.BasePosition)
                        {
                            indexn = indexi;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                return current.ProfileAt(distance);
            }
        }

        /// <summary>
        /// Same search as ProfileAt, but on the 2D base and end positions of each segment.
        /// </summary>
        public SegmentProfile.Entry ProfileAt2D(double distance)
        {
            if (segments.Count == 0)
            {
                return null;
            }
            else
            {
                int index0 = 0;
                int indexn = segments.Count - 1;
                SegmentProfile first = segments[0];
                SegmentProfile last = segments[indexn];
                SegmentProfile current;

                if (distance <= first.EndPosition2D)
                {
                    return first.ProfileAt2D(distance);
                }
                else if (distance >= last.BasePosition2D)
                {
                    return last.ProfileAt2D(distance);
                }
                else
                {
                    while (true)
                    {
                        int indexi = (index0 + indexn) / 2;
                        current = segments[indexi];
                        if (index0 == indexn)
                        {
                            return current.ProfileAt2D(distance);
                        }
                        else if (distance >= current.EndPosition2D)
                        {
                            index0 = indexi;
                        }
                        else if (distance < current.BasePosition2D)
                        {
                            indexn = indexi;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                return current.ProfileAt2D(distance);
            }
        }

        /// <summary>
        /// Samples at multiples of interval, starting two steps before zero at -2*interval. When a
        /// sample returns null, it retries once half a step back: with interval 10 and null at 50,
        /// the retry is at 45. If the retry gives an entry, the loop still goes on to 60. The
        /// sequence ends only when both tries return null, so it is empty for a line with no
        /// segments.
        /// </summary>
        public IEnumerable<SegmentProfile.Entry> ProfilesAt(double interval)
        {
            for(int i = -2; true; i++)
            {
                SegmentProfile.Entry e = ProfileAt(i * interval);
                if(e != null)
                {
                    yield return e;
                }
                else
                {
                    e = ProfileAt(i * interval-interval/2.0);
                    if (e != null)
                    {
                        yield return e;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 2D counterpart of ProfilesAt using ProfileAt2D, with the same start at -2*interval,
        /// half-step retry and stopping rule.
        /// </summary>
        public IEnumerable<SegmentProfile.Entry> ProfilesAt2D(double interval)
        {
            for (int i = -2; true; i++)
            {
                SegmentProfile.Entry e = ProfileAt2D(i * interval);
                if (e != null)
                {
                    yield return e;
                }
                else
                {
                    e = ProfileAt2D(i * interval - interval / 2.0);
                    if (e != null)
                    {
                        yield return e;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }
}
