using System;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;
using System.IO;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// The SqlBorehole type is a Microsoft "User Defined Type" (UDT), which
    /// allows Microsoft SQL server 2008 to support retrieving and storing
    /// borehole data into SQL Server objects.
    /// 
    /// The SqlBorehole object contains a collar position, a SRID, and a set
    /// of angle survey objects.  The survey objects are stored
    /// in an array in the SqlBorehole object, so the user does not need to
    /// manage any aspect of the survey order or the number of surveys.
    /// 
    /// The user can iterate over the surveys in the user
    /// defined type (using functions like NumSurveys and SurveyN) to 
    /// write queries that access the survey data.
    /// </summary>
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, MaxByteSize = -1)]
    [SpatialType(IsMining = true)]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification="This class is instantiated via reflection in SQL Server.")]
    public sealed class SqlBorehole :
        IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        /// <summary>
        /// The underlying object for this SQL Server type
        /// </summary>
        public Borehole BaseObject;

        /// <summary>
        /// Construct a null borehole object
        /// </summary>
        public SqlBorehole()
        { 
        }

        /// <summary>
        /// Construct a borehole object wrapping another borehole object
        /// </summary>
        /// <param name="bh">The borehole object to wrap</param>
        public SqlBorehole(Borehole bh)
        {
            // The borehole is kept by reference, not copied.
            BaseObject = bh;
        }

        /// <summary>
        /// Gets/Sets the collar point for the borehole
        /// </summary>
        public SqlPoint3D Collar
        {
            get
            {
                // Each get returns a new wrapper around the current collar.
                return new SqlPoint3D(BaseObject.Collar);
            }
            set
            {
                // Only the wrapped point is stored, so a null value throws here.
                BaseObject.Collar = value.BaseObject;
            }
        }

        /// <summary>
        /// Gets/Sets the Spatial Identifier (which space does this object live in)
        /// </summary>
        [Category("Open GIS")]
        [Description("Spatial Reference System ID")]
        public int SRID
        {
            get
            {
                return BaseObject.SRID;
            }
            set
            {
                BaseObject.SRID = value;
            }
        }

        /// <summary>
        /// Gets/sets the data object associated with this borehole
        /// </summary>
        [Category("Misc")]
        [Description("Data associated with this borehole")]
        [Browsable(false)]
        public Object Tag
        {
            get
            {
                return BaseObject.Tag;
            }
            set
            {
                BaseObject.Tag = value;
            }
        }

        /// <summary>
        /// Read a borehole from the specified stream.  Does not close the stream.
        /// </summary>
        /// <param name="rr">The input stream to read the object from</param>
        public void Read(System.IO.BinaryReader rr)
        {
            // Reads into the existing BaseObject, creating one first when the wrapper was built
            // with the parameterless constructor.
            if (BaseObject == null)
                BaseObject = new Borehole();
            BaseObject.Read(rr);
        }

        /// <summary>
        /// Write a borehole to the specified stream.  Does not close the stream.
        /// </summary>
        /// <param name="ww">The output stream to write the borehole to</param>
        public void Write(System.IO.BinaryWriter ww)
        {
            BaseObject.Write(ww);
        }

        /// <summary>
        /// Returns if this sql borehole object references a real borehole
        /// </summary>
        public bool IsNull
        {
            get
            {
                // A missing BaseObject counts as null.
                return BaseObject == null || BaseObject.IsNull;
            }
        }

        /// <summary>
        /// Figure out the number of surveys that are stored in this borehole
        /// </summary>
        /// <returns>The number of surveys this borehole contains.</returns>
        public int NumSurveys()
        {
            return BaseObject.NumSurveys();
        }

        /// <summary>
        /// Return the Nth survey in the array of surveys that 
        /// this borehole contains
        /// </summary>
        /// <param name="n">Index indicating the survey we're 
        /// interested in</param>
        /// <returns>The survey object that's nth in the array</returns>
        public SqlAngleSurvey SurveyN(int n)
        {
            // The returned survey wraps the element from the borehole, so changes made through it
            // may reach the borehole as well.
            return new SqlAngleSurvey(BaseObject.SurveyN(n));
        }

        /// <summary>
        /// Parse a borehole from a string representation of it
        /// </summary>
        /// <param name="s">The string representation of the borehole object</param>
        /// <returns>A new borehole object built using the string</returns>
        public static SqlBorehole Parse(SqlString s)
        {
            return new SqlBorehole(Borehole.Parse(s));
        }

        /// <summary>
        /// Output this borehole object as a string
        /// </summary>
        /// <returns>The borehole object string representation</returns>
        public override string ToString()
        {
            return BaseObject.ToString();
        }

        /// <summary>
        /// The null borehole object.
        /// </summary>
        public static SqlBorehole Null
        {
            // A new wrapper is built on every call, unlike the shared Null instances of the other
            // types.
            get { return new SqlBorehole(Borehole.Null); }
        }

        /// <summary>
        /// Add a new survey to the end of the array of surveys this borehole has
        /// </summary>
        /// <param name="a">The survey object to add to the end of the array</param>
        [SqlMethod(IsMutator = true, IsDeterministic = true)]
        public void Add(SqlAngleSurvey a)
        {
            // The argument is unwrapped, so a null argument throws.
            BaseObject.Add(a.BaseObject);
        }

        /// <summary>
        /// Return the number of survey objecst this object has
        /// </summary>
        public int SurveyCount
        {
            get
            {
                return BaseObject.SurveyCount;
            }
        }

        /// <summary>
        /// Insert a new survey object in the array of survey objects in this borehole at the
        /// spot specified by Index
        /// </summary>
        /// <param name="Index">0 based index where the object should be inserted into the array of objects</param>
        /// <param name="s">The survey object to insert</param>
        [SqlMethod(IsMutator = true, IsDeterministic = true)]
        public void Insert(int Index, SqlAngleSurvey s)
        {
            BaseObject.Insert(Index, s.BaseObject);
        }

        /// <summary>
        /// Remove an element from the array of survey objects contained in this borehole
        /// at the specified index (0 based index)
        /// </summary>
        /// <param name="Index">0 based index indicating the objet that should be removed</param>
        [SqlMethod(IsMutator = true, IsDeterministic = true)]
        public void RemoveAt(int Index)
        {
            BaseObject.RemoveAt(Index);
        }

        /// <summary>
        /// Remove items from the survey
        /// </summary>
        [SqlMethod(IsMutator = true, IsDeterministic = true)]
        public void Clear()
        {
            BaseObject.Clear();
        }

        /// <summary>
        /// Return the length of this borehole
        /// </summary>
        public double Length()
        {
            return BaseObject.Length();
        }

        /// <summary>
        /// Return the survey at the specified index
        /// </summary>
        public SqlAngleSurvey GetAt(int index)
        {
            return new SqlAngleSurvey(BaseObject.GetAt(index));
        }

        /// <summary>
        /// Set the survey at the specified index to the specified value
        /// </summary>
        /// <param name="index">The index (0 based)</param>
        /// <param name="value">The new survey to put there</param>
        [SqlMethod(IsMutator = true, IsDeterministic = true)]
        public void SetAt(int index, SqlAngleSurvey value)
        {
            BaseObject.SetAt(index, value.BaseObject);
        }

        /// <summary>
        /// Create a linestring from the collar to the bit of this borehole
        /// </summary>
        /// <returns>A Linestring representation of this borehole</returns>
        public SqlGeometry ToLineString()
        {
            return new SqlGeometry(BaseObject.ToLineString());
        }

        /// <summary>
        /// Create a multicurve from the collar to the bit of this borehole
        /// </summary>
        /// <returns>A set of curves representation of this borehole</returns>
        public SqlGeometry ToMultiCurve()
        {
            return new SqlGeometry(BaseObject.ToMultiCurve());
        }
    }
}
