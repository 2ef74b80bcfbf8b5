/*
 * Exposes a ParameterValueList to SQL Server as a user-defined type by forwarding each call to the
 * BaseObject field. A value is fetched by index, either as a plain object or wrapped as a
 * SqlGeometry, SqlPoint3D or SqlPoint2D. The Set methods carry IsMutator so that SQL Server lets
 * them change a stored value. SQL Server constructs an instance with the parameterless constructor
 * and then calls Read, which creates the inner list on demand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;
using BrireLix.Spatial;
using BrireLix.Spatial.SqlServer.Scripting;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// List of parameter values
    /// </summary>
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, MaxByteSize = -1),
     XmlSchemaProvider("MySchema")]
    [Description("List of parameter values")]
    public class SqlParameterValueList : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        /// <summary>
        /// The base object wrapped by this class
        /// </summary>
        public ParameterValueList BaseObject = null;

        /// <summary>
        /// Leaves BaseObject null until Read fills it in.
        /// </summary>
        public SqlParameterValueList() : base()
        {         
        }

        public SqlParameterValueList(ParameterValueList lst) : base()
        {
            BaseObject = lst;
        } // SqlParameterValueList

        /// <summary>
        /// Built once from ParameterValueList.Null and returned by the Null property on every call.
        /// </summary>
        private static readonly SqlParameterValueList _Null = new SqlParameterValueList(ParameterValueList.Null);

        #region IBinarySerialize Members

        public void Read(BinaryReader r)
        {
            // Needed because the instance arrives here from the parameterless constructor with no
            // inner list.
            if (this.BaseObject == null) this.BaseObject = new ParameterValueList();
            this.BaseObject.Read(r);
        } // Read

        public void Write(BinaryWriter w)
        {
            if (this.BaseObject != null) this.BaseObject.Write(w);
        } // Write

        #endregion

        public bool IsNull
        {
            get
            {
                return this.BaseObject == null ? false : this.BaseObject.IsNull;
            }
        } // IsNull


        /// <summary>
        /// Null (singleton)
        /// </summary>
        [Browsable(false)]
        public static SqlParameterValueList Null
        {
            get
            {
                return _Null;
            }
        } // Null


        public override string ToString()
        {
            return this.BaseObject.ToString();
        } // ToString

        public SqlChars AsText()
        {
            return this.BaseObject.AsText();
        } // AsText

        public static SqlParameterValueList Parse(SqlString s)
        {
            return new SqlParameterValueList(ParameterValueList.Parse(s));
        }

        public object Value(int index)
        {
            // Returns null when there is no inner list. Any checking of the index is left to
            // ParameterValueList.
            return (this.BaseObject == null) ? null : this.BaseObject.Value(index);
        } // Value

        public SqlGeometry GeometryValue(int index)
        {
            // With no inner list the result is a SqlGeometry wrapping null, not a null reference.
            return new SqlGeometry((this.BaseObject == null) ? null : this.BaseObject.GeometryValue(index)); 
        } // GeometryValue

        public SqlPoint3D SPoint3DValue(int index)
        {
            // When BaseObject is null, ?. yields null and ?? substitutes SPoint3D.Null, so a
            // wrapper object is returned in place of a null reference. SPoint2DValue follows the
            // same pattern.
            return new SqlPoint3D(this.BaseObject?.SPoint3DValue(index) ?? SPoint3D.Null);
        } // SPoint3DValue


        public SqlPoint2D SPoint2DValue(int index)
        {
            return new SqlPoint2D(this.BaseObject?.SPoint2DValue(index) ?? SPoint2D.Null);
        } // SPoint2DValue


        /// <summary>
        /// IsMutator marks a method that changes the instance, which SQL Server requires before it
        /// will let the method update a stored value.
        /// </summary>
        [SqlMethod(IsMutator = true)]
        public void SetValue(int index, object value)
        {
            this.BaseObject.SetValue(index, value);
        }

        [SqlMethod(IsMutator = true)]
        public void SetGeometryValue(int index, SqlGeometry value)
        {
            // Takes the geometry's inner object from its BaseObject() method. The point setters
            // instead read the BaseObject field and go through the general SetValue.
            this.BaseObject.SetGeometryValue(index, value.BaseObject());
        }

        [SqlMethod(IsMutator = true)]
        public void SetSPoint3DValue(int index, SqlPoint3D value)
        {
            this.BaseObject.SetValue(index, value.BaseObject);
        }

        [SqlMethod(IsMutator = true)]
        public void SetSPoint2DValue(int index, SqlPoint2D value)
        {
            this.BaseObject.SetValue(index, value.BaseObject);
        }
    } // SqlParameterValueList
}
