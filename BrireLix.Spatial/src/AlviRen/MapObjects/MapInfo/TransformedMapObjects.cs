using System.Linq;
using BrireLix.Spatial;

namespace AlviRen.MapObjects.MapInfo
{
    /// <summary>
    /// Specifies the type of geometric object for a MapInfo feature.
    /// </summary>
    /// <remarks>
    /// <para>TABFC_Region and TABFC_Rectangle are similar, as are TABFC_Ellipse and
    /// TABFC_Arc.  The spec doesn't make clear the difference between these pairs,
    /// although the data format shows that TABFC_Rectangle and TABFC_Ellipse include
    /// asscociated corner rounding values.  For other possible implementation
    /// differences, it appears that these two types are meant to be used as the
    /// results as selection, when the user want to know their  bounding
    /// polygon or region.  So a region results when selecting a rectangle (and
    /// its information would be stored in the rectangle object).  The actual
    /// implementation of these two will necessarily be based upon the
    /// implementation of TABFC_Polyline and TABFC_Region, so we can get that
    /// right by ignoring these indications from OGR for now.</para>
    /// </remarks>
    public enum FeatureType
    {
      /// <summary>
      /// Values are fixed codes for MapInfo feature types and must not be renumbered.
      /// </summary>
      TABFC_NoGeom        = 0,
      TABFC_Point         = 1,
      TABFC_FontPoint     = 2,
      TABFC_CustomPoint   = 3,
      TABFC_Text          = 4,
      TABFC_Polyline      = 5,
      TABFC_Arc           = 6,
      TABFC_Region        = 7,
      TABFC_Rectangle     = 8,
      TABFC_Ellipse       = 9,
      TABFC_MultiPoint    = 10
    }

    /// <summary>
    /// Field in a feature descriptor.
    /// </summary>
    public enum FieldType
    {
      /// <summary>
      /// Field widths determine length
      /// </summary>
      TABFT_Char = 1,
      /// <summary>
      /// 4-byte signed int
      /// </summary>
      TABFT_Integer = 2,
      /// <summary>
      /// 2-byte signed int
      /// </summary>
      TABFT_SmallInt = 3,
      /// <summary>
      /// Field widths determine length
      /// </summary>
      TABFT_Decimal = 4,
      /// <summary>
      /// 8-byte IEEE-754 double
      /// </summary>
      TABFT_Float = 5, 
      /// <summary>
      /// Standard Access 4-byte date format
      /// </summary>
      TABFT_Date = 6, 
      /// <summary>
      /// 1-byte boolean
      /// </summary>
      TABFT_Logical = 7
    }

    public enum Justification
    {
      /// <summary>
      /// The three text enums each start at 0, so an unset value means left, no line, or single
      /// spacing.
      /// </summary>
      TABTJ_Left = 0,
      TABTJ_Center = 1,
      TABTJ_Right = 2
    }

    public enum LineSpacing
    {
      TABTL_NoLine = 0,
      TABTL_Simple = 1,
      TABTL_Arrow = 2
    }

    public enum TextSpacing
    {
      TABTS_Single = 0,
      TABTS_1_5 = 1,
      TABTS_Double = 2
    }
}
