/*
 * Flattens the set's tapes into an ordered sequence of grid rows and checks which row type may
 * come next, so a tabular editor can show and rebuild the tapes. For each tape, Grid emits a Tape
 * row, then its Start and End rows, its left and right ties, and then each point set as a Plane
 * row followed by Point rows. Each point's extra ties follow it as Tie rows. Every row carries
 * TapeIndex, and where relevant SetIndex, PointIndex and TieIndex, so it can be mapped back to its
 * source object. CellTypes reads the Type of the row before a given index to list the types
 * allowed at that index, and Points enumerates every tape point directly.
 */
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

namespace BrireLix.Spatial
{
    [System.Xml.Serialization.XmlSchemaProviderAttribute("MySchema")]
    [System.ComponentModel.Description("GeoTapeSet")]
    [System.Serializable]
    public partial class GeoTapeSet : IBinarySerialize, System.Xml.Serialization.IXmlSerializable, System.Data.SqlTypes.INullable
    {
        /// <summary>
        /// Returns the row types allowed at index e, judged only by the type of row e - 1. An index
        /// below 0 or at or past grid.Count yields nothing.
        /// </summary>
        static IEnumerable<GridEntryEnum> CellTypes(int e, IList<GridEntry> grid)
        {
            if (e < 0 || e >= grid.Count)
                yield break;

            // Row 0 can only be a Tape row. For example, with e = 3 and grid[2] an End row, the
            // first branch below applies and yields End, LeftTie, Point, RightTie, Start and Tape.
            if (e == 0)
                yield return GridEntryEnum.Tape;
            else switch (grid[e - 1].Type)
                {
                    // Tape, Start, End and both tie kinds share one list of allowed successors.
                    case GridEntryEnum.Tape:
                    case GridEntryEnum.Start:
                    case GridEntryEnum.End:
                    case GridEntryEnum.LeftTie:
                    case GridEntryEnum.RightTie:
                        yield return GridEntryEnum.End;
                        yield return GridEntryEnum.LeftTie;
                        yield return GridEntryEnum.Point; //Actual point
                        yield return GridEntryEnum.RightTie;
                        yield return GridEntryEnum.Start;
                        yield return GridEntryEnum.Tape;
                        break;
                    // After an extra point tie, only another tie, a new point or a new tape is
                    // allowed.
                    case GridEntryEnum.Tie:
                        yield return GridEntryEnum.Tie;
                        yield return GridEntryEnum.Point;
                        yield return GridEntryEnum.Tape;
                        break;
                    // After a point, its extra ties, another point, a new plane or a new tape may
                    // follow.
                    case GridEntryEnum.Point:
                        yield return GridEntryEnum.Tie;
                        yield return GridEntryEnum.Point;
                        yield return GridEntryEnum.Plane;
                        yield return GridEntryEnum.Tape;
                        break;
                    // A plane row opens a point set, so a point follows it.
                    case GridEntryEnum.Plane:
                        yield return GridEntryEnum.Point;
                        break;
                    // Any other type of previous row allows no type at all, so the caller gets an
                    // empty sequence.
                    default:
                        break;
                }
        }

        /// <summary>
        /// Rows are built lazily on each enumeration from the current contents of _Tapes, so the
        /// sequence always reflects the latest tape state.
        /// </summary>
        IEnumerable<GridEntry> Grid
        {
            get
            {
                foreach (GeoTape t in _Tapes)
                {
                    // The tape's position is found by searching _Tapes with IndexOf. Nested
                    // indices below are found the same way in their own lists.
                    int ti = _Tapes.IndexOf(t);
                    // The tape row reuses the grid columns: PositionX holds the start point's
                    // offset X, DZ holds the end point's offset X, and LengthY holds the tape
                    // length.
                    yield return new GridEntry
                    {
                        Name = t.Name,
                        Description = t.Description,
                        LengthY = t.Length,
                        PositionX = t.StartPoint.Offset.X,
                        DZ = t.EndPoint.Offset.X,
                        Error = t.TieError,
                        Type = GridEntryEnum.Tape,
                        TapeIndex = ti,
                    };

                    // Start and End rows put the referenced point's base location into PositionX,
                    // LengthY and Z, and its Z offset into DZ.
                    yield return new GridEntry
                    {
                        Name = t.StartPoint.ReferencedPoint,
                        PositionX = t.StartPoint.BaseLocation.X,
                        LengthY = t.StartPoint.BaseLocation.Y,
                        Z = t.StartPoint.BaseLocation.Z,
                        DZ = t.StartPoint.Offset.Z,
                        Type = GridEntryEnum.Start,
                        TapeIndex = ti,
                    };

                    yield return new GridEntry
                    {
                        Name = t.EndPoint.ReferencedPoint,
                        PositionX = t.EndPoint.BaseLocation.X,
                        LengthY = t.EndPoint.BaseLocation.Y,
                        Z = t.EndPoint.BaseLocation.Z,
                        DZ = t.EndPoint.Offset.Z,
                        Type = GridEntryEnum.End,
                        TapeIndex = ti,
                    };

                    // Left ties come from StartTies and right ties from EndTies. Each tie row
                    // stores its tape position and length, plus its index in its own list.
                    foreach (GeoTape.Tie ts in t.StartTies)
                    {
                        yield return new GridEntry
                        {
                            PositionX = ts.TapePos,
                            LengthY = ts.Length,
                            Type = GridEntryEnum.LeftTie,
                            TapeIndex = ti,
                            TieIndex = t.StartTies.IndexOf(ts),
                        };
                    }

                    foreach (GeoTape.Tie te in t.EndTies)
                    {
                        yield return new GridEntry
                        {
                            PositionX = te.TapePos,
                            LengthY = te.Length,
                            Type = GridEntryEnum.RightTie,
                            TapeIndex = ti,
                            TieIndex = t.EndTies.IndexOf(te),
                        };
                    }

                    foreach (GeoTapePointSet tps in t.PointSets)
                    {
                        int si = t.PointSets.IndexOf(tps);
                        // Each point set opens with a Plane row describing its plane point, which
                        // CellTypes requires to be followed by a Point row.
                        yield return new GridEntry
                        {
                            Name = tps.PlanePoint.ReferencedPoint,
                            DZ = tps.PlanePoint.Offset.Z,
                            PositionX = tps.PlanePoint.BaseLocation.X,
                            LengthY = tps.PlanePoint.BaseLocation.Y,
                            Z = tps.PlanePoint.BaseLocation.Z,
                            Type = GridEntryEnum.Plane,
                            TapeIndex = ti,
                            SetIndex = si,
                        };

                        foreach (GeoTapePoint tp in tps.Points)
                        {
                            int pi = tps.Points.IndexOf(tp);
                            // A point's first tie is merged into its own row, with TieIndex 0. Its
                            // remaining ties become separate Tie rows.
                            if (tp.Ties.Count > 0)
                            {
                                yield return new GridEntry
                                {
                                    Name = tp.Name,
                                    Description = tp.Description,
                                    PositionX = tp.Ties[0].TapePos,
                                    LengthY = tp.Ties[0].Length,
                                    DZ = tp.DZ,
                                    Error = tp.TieError,
                                    Type = GridEntryEnum.Point,
                                    TapeIndex = ti,
                                    SetIndex = si,
                                    PointIndex = pi,
                                    TieIndex = 0,
                                };

                                // Skip(1) leaves out the tie already shown on the point row. For
                                // example, a point with three ties yields one Point row and two
                                // Tie rows, with TieIndex 1 and 2.
                                foreach (GeoTapePoint.Tie tpt in tp.Ties.Skip(1))
                                {
                                    yield return new GridEntry
                                    {
                                        PositionX = tpt.TapePos,
                                        LengthY = tpt.Length,
                                        Type = GridEntryEnum.Tie,
                                        TapeIndex = ti,
                                        SetIndex = si,
                                        PointIndex = pi,
                                        TieIndex = tp.Ties.IndexOf(tpt),
                                    };
                                }
                            }
                            else
                            {
                                // A point with no ties gets a row with only its name and indices
                                // and an error of 0. It has no position, length or DZ, and
                                // TieIndex is left at its default.
                                yield return new GridEntry
                                {
                                    Name = tp.Name,
                                    Type = GridEntryEnum.Point,
                                    TapeIndex = ti,
                                    SetIndex = si,
                                    PointIndex = pi,
                                    Error = 0,
                                };
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Yields the points of every point set of every tape, in tape, then set, then point order.
        /// Plane points and tape start and end points are not included.
        /// </summary>
        public IEnumerable<GeoTapePoint> Points
        {
            get
            {
                foreach (GeoTape t in _Tapes)
                {
                    foreach (GeoTapePointSet ps in t.PointSets)
                    {
                        foreach (GeoTapePoint p in ps.Points)
                        {
                            yield return p;
                        }
                    }
                }
            }
        }
    }
}
