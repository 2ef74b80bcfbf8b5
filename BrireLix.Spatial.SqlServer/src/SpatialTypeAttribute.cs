using System;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Types with this attribute on them will not be registered as database functions
    /// and won't appear in the OGC_GEOMETRIES metadata table
    /// 
    /// You need to use this attribute on classes which you've defined in this project
    /// which are supporting types for other Sql spatial types.  Examples:
    ///     Borehole (depends upon BoreholeSurvey)
    ///     
    /// </summary>
    public class SpatialTypeAttribute
        : Attribute
    {
        /// <summary>
        /// Construct a new attribute object
        /// Default: IsMining is false
        /// </summary>
        public SpatialTypeAttribute()
        {
        }

        /// <summary>
        /// Defaults to false, which means the type is registered in OGC_GEOMETRIES unless the flag
        /// is set.
        /// </summary>
        private bool _IsMining;

        /// <summary>
        /// Gets/Sets whether this type is here for mining or not
        /// When this is set to true, the assembly registration process will not try to register
        /// this type in the OGC_GEOMETRIES table
        /// </summary>
        public bool IsMining
        {
            get
            {
                return _IsMining;
            }
            set
            {
                _IsMining = value;
            }
        }
    }

}
