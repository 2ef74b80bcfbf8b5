/*
 * Flattens the tape set into one ordered row sequence for a data grid, and decides which row types
 * may be placed at a grid position. GridEntries walks each tape in order. It yields the tape's
 * Tape, Start and End rows, then its start ties and end ties, then its point sets. Each point set
 * appears as a Plane row followed by its points and their extra ties. Every row carries tape, set,
 * point and tie indices so it can be traced back to its object. AllowedEntryTypes looks only at
 * the row before a position, and its rules follow this same row order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlTypes;
using System.Xml.Serialization;
using ProjNet.CoordinateSystems;
using Ionic.Zlib;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A set of geomatic tapes with ties and points
    /// </summary>
    public partial class GeoTapeSet : IBinarySerialize, IXmlSerializable, INullable
    {
        /// <summary>
        /// Gets an enumerator for use in a data grid
        /// </summary>
        public IEnumerable<GridEntry> GridEntries
        {
            // The getter is an iterator, so nothing is read until the grid enumerates it, and each
            // enumeration rebuilds every row from the current tapes.
            get
            {
                foreach (GeoTape T in _Tapes)
                {
                    // IndexOf gives the position of the first tape equal to T; with distinct tapes
                    // this is T's own position. The set, point and tie indices below are found the
                    // same way.
                    int ti = _Tapes.IndexOf(T);
                    // Grid columns are reused per row type: here LengthY holds the tape length,
                    // PositionX the start offset's X and DZ the end offset's X.
                    yield return new GridEntry()
                    {
                        Type = GridEntryEnum.Tape,
                        Name = T.Name,
                        Description = T.Description,
                        LengthY = T.Length,
                        Error = T.TieError,
                        TapeIndex = ti,
                        PositionX = T.StartPoint.Offset.X,
                        DZ = T.EndPoint.Offset.X
                    };
                    // Start and End rows put the base location into PositionX, LengthY and Z, and
                    // the offset's Z into DZ; their TieIndex is left unset.
                    yield return new GridEntry()
                    {
                        Type = GridEntryEnum.Start,
                        Name = T.StartPoint.ReferencedPoint,
                        PositionX = T.StartPoint.BaseLocation.X,
                        LengthY = T.StartPoint.BaseLocation.Y,
                        Z = T.StartPoint.BaseLocation.Z,
                        DZ = T.StartPoint.Offset.Z,
                        TapeIndex = ti
                    };
                    yield return new GridEntry()
                    {
                        Type = GridEntryEnum.End,
                        Name = T.EndPoint.ReferencedPoint,
                        PositionX = T.EndPoint.BaseLocation.X,
                        LengthY = T.EndPoint.BaseLocation.Y,
                        Z = T.EndPoint.BaseLocation.Z,
                        DZ = T.EndPoint.Offset.Z,
                        TapeIndex = ti
                    };
                    // Start ties become LeftTie rows and end ties RightTie rows, each indexed
                    // within its own list, so one tape can have a LeftTie and a RightTie that both
                    // have TieIndex 0.
                    foreach (GeoTape.Tie tie1 in T.StartTies)
                        yield return new GridEntry()
                        {
                            Type = GridEntryEnum.LeftTie,
                            PositionX = tie1.TapePos,
                            LengthY = tie1.Length,
                            TapeIndex = ti,
                            TieIndex = T.StartTies.IndexOf(tie1)
                        };

                    foreach (GeoTape.Tie tie2 in T.EndTies)
                        yield return new GridEntry()
                        {
                            Type = GridEntryEnum.RightTie,
                            PositionX = tie2.TapePos,
                            LengthY = tie2.Length,
                            TapeIndex = ti,
                            TieIndex = T.EndTies.IndexOf(tie2)
                        };

                    // Each point set opens with a Plane row, and the point and tie rows after it
                    // carry the same SetIndex.
                    foreach (GeoTapePointSet set in T.PointSets)
                    {
                        int setindex = T.PointSets.IndexOf(set);
                        yield return new GridEntry()
                        {
                            Type = GridEntryEnum.Plane,
                            Name = set.PlanePoint.ReferencedPoint,
                            DZ = set.PlanePoint.Offset.Z,
                            PositionX = set.PlanePoint.BaseLocation.X,
                            LengthY = set.PlanePoint.BaseLocation.Y,
                            Z = set.PlanePoint.BaseLocation.Z,
                            TapeIndex = ti,
                            SetIndex = setindex
                        };
                        foreach (GeoTapePoint point in set.Points)
                        {
                            int pointindex = set.Points.IndexOf(point);
                            // A point with ties shows its first tie inline on the Point row with
                            // TieIndex 0, and each further tie gets its own Tie row; three ties
                            // give one Point row plus Tie rows with TieIndex 1 and 2. A point
                            // without ties gets a Point row with only its name, indices and an
                            // Error of 0.
                            if (point.Ties.Count > 0)
                            {
                                yield return new GridEntry()
                                {
                                    Type = GridEntryEnum.Point,
                                    Name = point.Name,
                                    Description = point.Description,
                                    PositionX = point.Ties[0].TapePos,
                                    LengthY = point.Ties[0].Length,
                                    DZ = point.DZ,
                                    Error = point.TieError,
                                    TapeIndex = ti,
                                    SetIndex = setindex,
                                    PointIndex = pointindex,
                                    TieIndex = 0
                                };
                                // Skip(1) leaves out the first tie because it is already shown on
                                // the Point row.
                                foreach (GeoTapePoint.Tie tie3 in point.Ties.Skip(1))
                                    yield return new GridEntry()
                                    {
                                        Type = GridEntryEnum.Tie,
                                        PositionX = tie3.TapePos,
                                        LengthY = tie3.Length,
                                        TapeIndex = ti,
                                        SetIndex = setindex,
                                        PointIndex = pointindex,
                                        TieIndex = point.Ties.IndexOf(tie3)
                                    };
                            }
                            else
                                yield return new GridEntry()
                                {
                                    Type = GridEntryEnum.Point,
                                    Name = point.Name,
                                    TapeIndex = ti,
                                    SetIndex = setindex,
                                    PointIndex = pointindex,
                                    Error = 0.0f
                                };
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the entry types that may be placed at a position of the grid,
        /// judged by the entry before it
        /// </summary>
        public static IEnumerable<GridEntryEnum> AllowedEntryTypes(int index, IList<GridEntry> entries)
        {
            // An index outside the list yields an empty sequence instead of throwing.
            if (index < 0 || index >= entries.Count)
                yield break;
            // The first row has no predecessor and may only be a tape, so a valid grid always
            // starts with a Tape row.
            if (index == 0)
            {
                yield return GridEntryEnum.Tape;
                yield break;
            }
            // Only the row before is checked.
            switch (entries[index - 1].Type)
            {
                // For entries [Tape, Start] and index 2, the previous row is Start, so all seven
                // types listed below are offered. Tie is not among them, because a Tie row may
                // only follow a Point or another Tie. A previous type that matches no case yields
                // no types.
                case GridEntryEnum.Tape:
                case GridEntryEnum.Start:
                case GridEntryEnum.End:
                case GridEntryEnum.LeftTie:
                case GridEntryEnum.RightTie:
                    // A plane may follow tape rows to start a point set.
                    yield return GridEntryEnum.End;
                    yield return GridEntryEnum.LeftTie;
                    yield return GridEntryEnum.Point;
                    yield return GridEntryEnum.RightTie;
                    yield return GridEntryEnum.Start;
                    yield return GridEntryEnum.Tape;
                    yield return GridEntryEnum.Plane;
                    break;
                // After a plane row a point, a new plane or a new tape may follow.
                case GridEntryEnum.Plane:
                    // Start, End, LeftTie and RightTie are not offered after a Plane row or a
                    // point row, so once a point set begins, the tape's own rows cannot return
                    // until a new Tape row.
                    yield return GridEntryEnum.Point;
                    yield return GridEntryEnum.Plane;
                    yield return GridEntryEnum.Tape;
                    break;
                // After a point or tie row only ties, a new point, a new plane or a new tape may
                // follow, which keeps ties grouped under their point.
                case GridEntryEnum.Point:
                case GridEntryEnum.Tie:
                    yield return GridEntryEnum.Tie;
                    yield return GridEntryEnum.Point;
                    yield return GridEntryEnum.Plane;
                    yield return GridEntryEnum.Tape;
                    break;
            }
        }

    }
}
