// The pieces of the Oracle SDO geometry decoder (OracleGeometryDecoder/) that exist nowhere, written from their callers:
// the base of its Oracle object types (attribute values by index through OracleUdt, mapped from and to the object by the
// subclass) and SDOPoint, the MDSYS.SDO_POINT_TYPE of a geometry (X, Y, Z as Oracle numbers, XD, YD, ZD as doubles).
using System;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace BrireLix.Spatial.VU.OracleGeometryDecoder
{
    [Serializable]
    public abstract class OracleCustomTypeBase<T> : INullable, IOracleCustomType, IOracleCustomTypeFactory
        where T : OracleCustomTypeBase<T>, new()
    {
        [NonSerialized] private OracleConnection connection;
        [NonSerialized] private object udt;
        private bool isNull;

        public virtual bool IsNull { get { return isNull; } }

        /// <summary>An object of the type that stands for an Oracle NULL.</summary>
        public static T Null { get { T t = new T(); t.isNull = true; return t; } }

        public IOracleCustomType CreateObject() { return new T(); }

        /// <summary>Writes this object's attributes (SetValue) into the Oracle object.</summary>
        public abstract void MapFromCustomObject();

        /// <summary>Reads this object's attributes (GetValue) from the Oracle object.</summary>
        public abstract void MapToCustomObject();

        public void FromCustomObject(OracleConnection con, object pUdt)
        {
            connection = con;
            udt = pUdt;
            MapFromCustomObject();
        }

        public void ToCustomObject(OracleConnection con, object pUdt)
        {
            connection = con;
            udt = pUdt;
            MapToCustomObject();
        }

        /// <summary>Sets an attribute; a null value leaves it NULL.</summary>
        protected void SetValue(int oracleAttributeIndex, object value)
        {
            if (value != null)
                OracleUdt.SetValue(connection, udt, oracleAttributeIndex, value);
        }

        protected U GetValue<U>(int oracleAttributeIndex)
        {
            object value = OracleUdt.GetValue(connection, udt, oracleAttributeIndex);
            return value == null || value is DBNull ? default(U) : (U)value;
        }
    }

    [OracleCustomTypeMapping("MDSYS.SDO_POINT_TYPE")]
    public class SDOPoint : OracleCustomTypeBase<SDOPoint>
    {
        [OracleObjectMapping(0)]
        public decimal? X { get; set; }

        [OracleObjectMapping(1)]
        public decimal? Y { get; set; }

        [OracleObjectMapping(2)]
        public decimal? Z { get; set; }

        public double? XD { get { return (double?)X; } set { X = ToNumber(value); } }
        public double? YD { get { return (double?)Y; } set { Y = ToNumber(value); } }
        public double? ZD { get { return (double?)Z; } set { Z = ToNumber(value); } }

        /// <summary>A missing ordinate (NaN, as a 2D point's Z) is NULL.</summary>
        private static decimal? ToNumber(double? value) { return value == null || double.IsNaN(value.Value) ? (decimal?)null : (decimal)value.Value; }

        public override void MapFromCustomObject()
        {
            SetValue(0, X);
            SetValue(1, Y);
            SetValue(2, Z);
        }

        public override void MapToCustomObject()
        {
            X = GetValue<decimal?>(0);
            Y = GetValue<decimal?>(1);
            Z = GetValue<decimal?>(2);
        }
    }
}
