/*
 * Wraps one Geometry so callers of the MineModellerGAL element interface can read and change it.
 * Colour and width go to the geometry's render attributes. Font, alignment and text size go to its
 * base object when that is a GraphicText or GraphicTextZ. Description goes to a DESCRIPTION column
 * in the geometry's data row. Layer membership is found through Layer.FromObject, so moving an
 * element takes the geometry out of one layer and adds it to another. Two private helpers convert
 * between the interface's nine alignments and a pair of horizontal and vertical placements.
 */
using BrireLix.Spatial.VU;
using System;
using System.Data;
using System.Drawing;

namespace BrireLix.Spatial.SurveyXL
{
    public class SVUGraphicElement : BrireLix.Survey.MineModellerGAL.IGraphicElement, IDisposable
    {
        /// <summary>
        /// Shared by every instance and advanced in the constructor, so the first wrapper built
        /// gets 0, the next 1, and so on.
        /// </summary>
        private static long _nextjournalkey=0;

        /// <summary>
        /// Every property reads or writes through this geometry, so changes land on the geometry
        /// itself, not on values held by the wrapper.
        /// </summary>
        private Geometry _sourceGeometry;
        /// <summary>
        /// Set once from the shared counter, so it depends on construction order and not on the
        /// geometry: wrapping the same geometry twice gives two different IDs.
        /// </summary>
        private long _id;

        public SVUGraphicElement(Geometry geo)
        {
            _sourceGeometry = geo;
            // Post-increment: this instance takes the current counter value and the counter moves
            // on by one.
            _id = _nextjournalkey++;
        }  

        public Geometry AsGeometry()
        {
            return _sourceGeometry;
        }

        public Color Color
        {
            get
            {
                // Goes through the packed integer ARGB form, with SVUColor's ToArgb result cast to
                // int before System.Drawing rebuilds the colour.
                return Color.FromArgb((int)_sourceGeometry.SourceRenderAttributes.Colour.ToArgb());
            }
            set
            {
                // Render attributes may be absent, so a fresh RenderAttributes is attached before
                // the colour is stored; any other attribute keeps whatever RenderAttributes starts
                // with. The Width setter follows the same rule.
                if (_sourceGeometry.SourceRenderAttributes==null)
                {
                    _sourceGeometry.SourceRenderAttributes = new RenderAttributes();
                }
                // The whole packed ARGB value is passed across, so alpha travels with the colour
                // channels.
                _sourceGeometry.SourceRenderAttributes.Colour = SVUColor.FromArgb(value.ToArgb());
            }
        }

        public float Width
        {
            get
            {
                return _sourceGeometry.SourceRenderAttributes.Width;
            }
            set
            {
                if (_sourceGeometry.SourceRenderAttributes == null)
                {
                    _sourceGeometry.SourceRenderAttributes = new RenderAttributes();
                }                
                _sourceGeometry.SourceRenderAttributes.Width = value;
            }
        }

        public string FontFamily
        {
            get
            {
                // Only the two text geometry kinds carry a font name; any other base object reads
                // as an empty string.
                if (_sourceGeometry.BaseObject() is GraphicText gt)
                {
                    return gt.FontName;
                }
                else if (_sourceGeometry.BaseObject() is GraphicTextZ gtz)
                {
                    return gtz.FontName;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                // For a geometry that is not text, the assignment is dropped without error.
                if (_sourceGeometry.BaseObject() is GraphicText gt)
                {
                    gt.FontName = value;
                }
                else if (_sourceGeometry.BaseObject() is GraphicTextZ gtz)
                {
                    gtz.FontName = value;
                }                
            }
        }

        public long ID
        {
            get {
                return _id;
            }
        }

        public double InterCharacterSpacing
        {
            get
            {
                return 0.0;
            }
            set
            {
                return;
            }
        }

        public bool IsText()
        {
            // Tests the base object's geometry code instead of its type, and matches the same two
            // kinds that the text properties handle with is patterns.
            var typ = _sourceGeometry.BaseObject().GeometryCode;
            return (typ == GeometryTypeCode.GRAPHICTEXT_Z || typ == GeometryTypeCode.GRAPHICTEXT);
        }

        public BrireLix.Survey.MineModellerGAL.IGraphicLayer Layer
        {
            get
            {
                // Each read builds a new SVUGraphicLayer around the owning layer, so compare
                // results with Equals, which SVUGraphicLayer overrides to compare the wrapped
                // layers.
                return new SVUGraphicLayer(Spatial.VU.Layer.FromObject(_sourceGeometry));
            }
            set
            {
                // The owner is looked up before anything moves, and both steps below are skipped
                // when it is already the target layer, so assigning the current layer does
                // nothing.
                Spatial.VU.Layer old = Spatial.VU.Layer.FromObject(_sourceGeometry);
                Spatial.VU.Layer l = (value as SVUGraphicLayer).Layer;
                if (old!=null)
                {
                    if (old!=l)
                    {
                        old.DeleteGeometry(_sourceGeometry);
                    }
                }
                // A wrapper whose Layer is null removes the geometry from its old layer and adds
                // it nowhere.
                if (l!= null)
                {
                    if (old!=l)
                    {
                        l.AddGeometry(_sourceGeometry);
                    }
                }
            }
        }

        public long Link
        {
            get
            {
                return 0;
            }
            set
            {
                return;
            }
        }

        /// <summary>
        /// Maps an interface alignment to a placement pair, e.g. BottomRight gives (Right, Bottom).
        /// A value outside the nine cases keeps the starting pair (Left, Top), which is the same as
        /// TopLeft.
        /// </summary>
        private (HorizontalPlacement, VerticalPlacement) _getPlacements(BrireLix.Survey.MineModellerGAL.TextAlignment alignment)
        {
            HorizontalPlacement hp = HorizontalPlacement.Left;
            VerticalPlacement vp = VerticalPlacement.Top;
            switch (alignment)
            {
                case BrireLix.Survey.MineModellerGAL.TextAlignment.BottomCenter:
                    {
                        hp = HorizontalPlacement.Center;
                        vp = VerticalPlacement.Bottom;
                        break;
                    }
                case BrireLix.Survey.MineModellerGAL.TextAlignment.BottomLeft:
                    {
                        hp = HorizontalPlacement.Left;
                        vp = VerticalPlacement.Bottom;
                        break;
                    }
                case BrireLix.Survey.MineModellerGAL.TextAlignment.BottomRight:
                    {
                        hp = HorizontalPlacement.Right;
                        vp = VerticalPlacement.Bottom;
                        break;
                    }
                case BrireLix.Survey.MineModellerGAL.TextAlignment.MiddleCenter:
                    {
                        hp = HorizontalPlacement.Center;
                        vp = VerticalPlacement.VCenter;
                        break;
                    }
                case BrireLix.Survey.MineModellerGAL.TextAlignment.MiddleLeft:
                    {
                        hp = HorizontalPlacement.Left;
                        vp = VerticalPlacement.VCenter;
                        break;
                    }
                case BrireLix.Survey.MineModellerGAL.TextAlignment.MiddleRight:
                    {
                        hp = HorizontalPlacement.Right;
                        vp = VerticalPlacement.VCenter;
                        break;
                    }
                case BrireLix.Survey.MineModellerGAL.TextAlignment.TopCenter:
                    {
                        hp = HorizontalPlacement.Center;
                        vp = VerticalPlacement.Top;
                        break;
                    }
                case BrireLix.Survey.MineModellerGAL.TextAlignment.TopLeft:
                    {
                        hp = HorizontalPlacement.Left;
                        vp = VerticalPlacement.Top;
                        break;
                    }
                case BrireLix.Survey.MineModellerGAL.TextAlignment.TopRight:
                    {
                        hp = HorizontalPlacement.Right;
                        vp = VerticalPlacement.Top;
                        break;
                    }
            }
            return (hp, vp);
        }

        /// <summary>
        /// Inverse of _getPlacements: the outer switch picks the column from h and the inner one
        /// picks the row from v, so (Center, VCenter) gives MiddleCenter. A pair with an unlisted
        /// value in either part breaks out of the switch and ends at the TopLeft fallback.
        /// </summary>
        private BrireLix.Survey.MineModellerGAL.TextAlignment _getTextAlignment(HorizontalPlacement h, VerticalPlacement v)
        {
            switch (h)
            {
                case HorizontalPlacement.Left:
                    {
                        switch (v)
                        {
                            case VerticalPlacement.Top:
                                {
                                    return BrireLix.Survey.MineModellerGAL.TextAlignment.TopLeft;
                                }
                            case VerticalPlacement.VCenter:
                                {
                                    return BrireLix.Survey.MineModellerGAL.TextAlignment.MiddleLeft;
                                }
                            case VerticalPlacement.Bottom:
                                {
                                    return BrireLix.Survey.MineModellerGAL.TextAlignment.BottomLeft;
                                }
                        }
                        break;
                    }
                case HorizontalPlacement.Right:
                    {
                        switch (v)
                        {
                            case VerticalPlacement.Top:
                                {
                                    return BrireLix.Survey.MineModellerGAL.TextAlignment.TopRight;
                                }
                            case VerticalPlacement.VCenter:
                                {
                                    return BrireLix.Survey.MineModellerGAL.TextAlignment.MiddleRight;
                                }
                            case VerticalPlacement.Bottom:
                                {
                                    return BrireLix.Survey.MineModellerGAL.TextAlignment.BottomRight;
                                }
                        }
                        break;
                    }
                case HorizontalPlacement.Center:
                    {
                        switch (v)
                        {
                            case VerticalPlacement.Top:
                                {
                                    return BrireLix.Survey.MineModellerGAL.TextAlignment.TopCenter;
                                }
                            case VerticalPlacement.VCenter:
                                {
                                    return BrireLix.Survey.MineModellerGAL.TextAlignment.MiddleCenter;
                                }
                            case VerticalPlacement.Bottom:
                                {
                                    return BrireLix.Survey.MineModellerGAL.TextAlignment.BottomCenter;
                                }
                        }
                        break;
                    }
            }
            return BrireLix.Survey.MineModellerGAL.TextAlignment.TopLeft;
        }

        public BrireLix.Survey.MineModellerGAL.TextAlignment TextAlignment
        {
            get
            {
                // For a geometry that is not text, alignment reads as TopLeft and writes are
                // ignored.
                if (_sourceGeometry.BaseObject() is GraphicText gt)
                {
                    return _getTextAlignment(gt.HorizontalPlacement, gt.VerticalPlacement);
                }
                else if (_sourceGeometry.BaseObject() is GraphicTextZ gtz)
                {
                    return _getTextAlignment(gtz.HorizontalPlacement, gtz.VerticalPlacement);
                }
                return BrireLix.Survey.MineModellerGAL.TextAlignment.TopLeft;
            }
            set
            {
                // Both placements come from a single mapping, so the horizontal and vertical parts
                // always match one alignment.
                if (_sourceGeometry.BaseObject() is GraphicText gt)
                {
                    (HorizontalPlacement h, VerticalPlacement v) placements = _getPlacements(value);
                    gt.HorizontalPlacement = placements.h;
                    gt.VerticalPlacement = placements.v;
                }
                else if (_sourceGeometry.BaseObject() is GraphicTextZ gtz)
                {
                    (HorizontalPlacement h, VerticalPlacement v) placements = _getPlacements(value);
                    gtz.HorizontalPlacement = placements.h;
                    gtz.VerticalPlacement = placements.v;
                }                
            }
        }

        public double TextHeight
        {
            get
            {
                // Height is the length of the text's Vy vector (Vy3D for the Z variant), and
                // TextWidth uses Vx in the same way; geometry that is not text reports 0.0.
                if (_sourceGeometry.BaseObject() is GraphicText gt)
                {
                    return gt.Vy.Length();
                }
                if (_sourceGeometry.BaseObject() is GraphicTextZ gtz)
                {
                    return gtz.Vy3D.Length();
                }
                return 0.0;
            }
            set
            {
                if (_sourceGeometry.BaseObject() is GraphicText gt)
                {
                    // Rescales the vector to the requested length and keeps its direction: Vy (0,
                    // 2) set to 5 becomes (0, 2) * 5 / 2 = (0, 5). Vx is left alone, so width does
                    // not change.
                    gt.Vy = (gt.Vy * value) / gt.Vy.Length();
                }
                if (_sourceGeometry.BaseObject() is GraphicTextZ gtz)
                {
                    gtz.Vy3D = (gtz.Vy3D * value) / gtz.Vy3D.Length();
                }
            }
        }

        public double TextWidth
        {
            get
            {
                if (_sourceGeometry.BaseObject() is GraphicText gt)
                {
                    return gt.Vx.Length();
                }
                if (_sourceGeometry.BaseObject() is GraphicTextZ gtz)
                {
                    return gtz.Vx3D.Length();
                }
                return 0.0;
            }
            set
            {
                if (_sourceGeometry.BaseObject() is GraphicText gt)
                {
                    // Same rescaling on the baseline vector: Vx (3, 4) has length 5, so setting 10
                    // gives (6, 8).
                    gt.Vx = (gt.Vx * value) / gt.Vx.Length();
                }
                if (_sourceGeometry.BaseObject() is GraphicTextZ gtz)
                {
                    gtz.Vx3D = (gtz.Vx3D * value) / gtz.Vx3D.Length();
                }                
            }
        }

        public string Description
        {
            get
            {
                // Returns null when the geometry has no data row, when its table lacks a
                // DESCRIPTION column, or when the cell is DBNull; otherwise returns the cell's
                // ToString result.
                DataRow row = _sourceGeometry.GetData();
                object val = (row != null && row.Table.Columns.Contains("DESCRIPTION")) ? row["DESCRIPTION"] : null;
                if (val == DBNull.Value || val == null)
                {
                    return null;
                }
                return val.ToString();
            }
            set
            {
                // Writes only when a row exists and its table has a DESCRIPTION column; otherwise
                // the value is discarded without error.
                DataRow dr = _sourceGeometry.GetData();
                if (dr!=null)
                {
                    if (dr.Table.Columns.Contains("DESCRIPTION"))
                    {
                        dr["DESCRIPTION"] = value;
                    }
                }
            }
        }

        public void Dispose()
        {
            return;
        }
    }
}
