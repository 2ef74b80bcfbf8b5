using System;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerGAL
{
    public enum TextAlignment
    {
        LeftTop, LeftCenter, LeftBottom,
        CenterTop, CenterCenter, CenterBottom,
        RightTop, RightCenter, RightBottom,
        // The names the hosts and screens write, for the same nine placements; the baseline row
        // sits under the bottom row.
        TopLeft = LeftTop, MiddleLeft = LeftCenter, BottomLeft = LeftBottom, Left = LeftCenter,
        TopCenter = CenterTop, MiddleCenter = CenterCenter, BottomCenter = CenterBottom, Center = CenterCenter,
        TopRight = RightTop, MiddleRight = RightCenter, BottomRight = RightBottom,
        BaselineLeft, BaselineCenter, BaselineRight
    };
    /// <summary>
    /// Text settings such as height, font and alignment are only meaningful when IsText returns
    /// true.
    /// </summary>
    public interface IGraphicElement : IDisposable  //Abstract definition of a graphic element
    {
        Geometry AsGeometry();
        bool IsText();
        double TextHeight { get; set; }
        double TextWidth { get; set; }
        string FontFamily { get; set; }
        TextAlignment TextAlignment { get; set; }
        double InterCharacterSpacing { get; set; }
        string Description { get; set; }
        /// <summary>
        /// ID is read-only and assigned by the component. Link is settable and can hold an external
        /// key, such as a database row ID.
        /// </summary>
        long ID { get; }
        long Link { get; set; }
        System.Drawing.Color Color { get; set; }
        float Width { get; set; }
        IGraphicLayer Layer { get; set; }
    };


}
