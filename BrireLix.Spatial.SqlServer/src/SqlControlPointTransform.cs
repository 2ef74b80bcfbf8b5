/*
 * Exposes a ControlPointTransform to SQL Server as a user-defined type. The mutators Add, LoadCSV,
 * Clear and ReIndex change the held collection of from/to point pairs, and GetTransform2D4Par
 * turns it into a SqlAffineTransform for given bounds. Read creates the inner object when
 * BaseObject is still null, because SQL Server builds the value with the parameterless constructor
 * and then calls Read.
 */
using System;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// MaxByteSize -1 lifts the 8000-byte limit, so the serialized value can grow up to 2 GB as
    /// point pairs are added.
    /// </summary>
    [Serializable]
    [Microsoft.SqlServer.Server.SqlUserDefinedType(Microsoft.SqlServer.Server.Format.UserDefined, MaxByteSize = -1 )]
    public sealed class SqlControlPointTransform : IBinarySerialize, INullable
    {
        public ControlPointTransform BaseObject;
        public SqlControlPointTransform() { }
        public SqlControlPointTransform(ControlPointTransform ctx) { BaseObject = ctx; }

        /// <summary>
        /// One shared instance built from ControlPointTransform.Null, which Null returns every
        /// time, so setting MinPoints or MaxPoints on it changes it for every caller.
        /// </summary>
        public static readonly SqlControlPointTransform _Null = new SqlControlPointTransform(ControlPointTransform.Null);

        /// <summary>
        /// A settable UDT property can be assigned in T-SQL with SET col.MinPoints = value, and the
        /// setter writes straight through to BaseObject.
        /// </summary>
        public int MinPoints
        {
            get { return BaseObject.MinPoints; }
            set { BaseObject.MinPoints = value; }
        }

        public int MaxPoints
        {
            get { return BaseObject.MaxPoints; }
            set { BaseObject.MaxPoints = value; }
        }

        // IBinarySerialize methods
        public void Read(System.IO.BinaryReader r) { if (BaseObject == null) BaseObject = new ControlPointTransform(); BaseObject.Read(r); }
        /// <summary>
        /// Write expects BaseObject to be set, either by the wrapping constructor or by Read, which
        /// creates it when it is missing.
        /// </summary>
        public void Write(System.IO.BinaryWriter w) { BaseObject.Write(w); }

        public int Count { get { return BaseObject.Count; } }

        [SqlMethod(IsMutator = true)]
        public void Clear()
        {
            BaseObject.Clear();
        }

        /// <summary>
        ///  Actual Bounds
        /// </summary>
        public SqlBoundingBox ActualBounds  // Bounds of source points
        {
            get { return new SqlBoundingBox(BaseObject.ActualBounds); }
        }

        [SqlMethod(IsMutator = true)]
        public void Add(SqlPoint3D from, SqlPoint3D to)
        {
            BaseObject.Add(from.BaseObject, to.BaseObject);
        }
        [SqlMethod(IsMutator = true)]
        public void ReIndex()
        {
            BaseObject.ReIndex();
        }
        /// <summary>
        /// Passes the inner box of bounds to BaseObject and wraps the returned transform in a new
        /// SqlAffineTransform; a null bounds reference throws before the call.
        /// </summary>
        public SqlAffineTransform GetTransform2D4Par(SqlBoundingBox bounds)
        {
            return new SqlAffineTransform(BaseObject.GetTransform2D4Par(bounds.BaseObject));
        }

        /// <summary>
        /// Not marked IsMutator, so a query can call it without an UPDATE; the path goes straight
        /// to BaseObject.SaveCSV.
        /// </summary>
        public void SaveCSV(string path)
        {
            BaseObject.SaveCSV(path);
        }

        /// <summary>
        /// The path argument and all column names, including znCol, are passed on in order.
        /// </summary>
        [SqlMethod(IsMutator = true)]
        public void LoadCSV(string path, string xCol = "X", string yCol = "Y", string zCol = "Z", string xnCol = "X1", string ynCol = "Y1", string znCol = "Z1")
        {
            BaseObject.LoadCSV(path, xCol, yCol, zCol, xnCol, ynCol, znCol);
        }

        public static SqlControlPointTransform Parse(SqlString s)
        {
            return new SqlControlPointTransform(ControlPointTransform.Parse(s));
        }

        public override string ToString()
        {
            return BaseObject.ToString();
        }

        public static SqlControlPointTransform Null { get { return _Null ;} }
        public Boolean IsNull { get { return BaseObject.IsNull; } }
    }
}
