/*
 * Graphic source whose geometry values pass through unchanged: ConvertFromGeo returns the Geometry
 * as-is, ConvertToGeo casts back and yields null for any object that is not a Geometry, and IsGeo
 * accepts only the exact Geometry type, not subclasses.
 */
namespace BrireLix.Survey.MineModellerDAL {
    using System;
    using BrireLix.Spatial;
    using static LookupTables;

    public class SpatialBaseGraphicsSource : SqlServerGraphicSource {
        public SpatialBaseGraphicsSource() {
        }

        public override string Name {
            get {
                return bo(-611507152); //$NON-NLS-1$
            }
        }

        protected override object ConvertFromGeo(Geometry geo) {
            return geo;
        }

        protected override Geometry ConvertToGeo(object obj) {
            return obj as Geometry;
        }

        protected override bool IsGeo(Type type) {
            return (type == typeof(Geometry));
        }
    }
}
