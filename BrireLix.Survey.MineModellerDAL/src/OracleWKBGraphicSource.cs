/*
 * Stores geometry as well-known binary: a byte[] column counts as geometry, is read with
 * Geometry.FromBinary and written with ToWKB. Loading and saving are inherited unchanged.
 */
using System;
using BrireLix.Spatial;
using Oracle.ManagedDataAccess.Types;

namespace BrireLix.Survey.MineModellerDAL
{
    public class OracleWKBGraphicSource : OracleGraphicSource
    {
        public OracleWKBGraphicSource()
        {
        }

        public override string Name
        {
            get
            {
                return "Oracle WKB";
            }
        }

        protected override object ConvertFromGeo(Geometry geo)
        {
            return geo.ToWKB();
        }

        protected override Geometry ConvertToGeo(object obj)
        {
            return Geometry.FromBinary(obj as byte[]);
        }

        protected override bool IsGeo(Type type)
        {
            // The first byte[] column found is taken as geometry.
            return type == typeof(byte[]);
        }
    }
}
