/*
 * Converts text objects into polygon outlines by tracing WPF glyph geometry, once for planar
 * GraphicText and once for GraphicTextZ, with both paths following the same steps.
 * RegisterTextPolygonCreators stores both CreateTextPolygons overloads in slot 0 of the creator
 * tables, which is how the private builders are reached. Each builder resolves a glyph typeface
 * and walks the characters, tracking a pen offset and a length per line. It turns each outline
 * figure into a closed ring mapped through the object's base point and axis vectors, and sorts
 * rings into polygons and holes. Finally it shifts every line by the placement settings and merges
 * all lines into one multi-polygon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;


internal static class TextPolygonBuilder
{
    /// <summary>
    /// Used when textObject.FontName gives no glyph typeface; if this font fails too, the thrown
    /// SpatialVUException names it. Because it is a public static field, changing it affects every
    /// later call of both builders.
    /// </summary>
    public static string FallbackFontName = "Arial";
    public static void RegisterTextPolygonCreators()
    {
        // Each delegate type binds the overload whose signature matches it; calling again just
        // overwrites slot 0 with the same methods.
        BrireLix.Spatial.GraphicText.TextPolygonCreator[0] = new BrireLix.Spatial.GraphicText.TextPolygonCreatorDelegate(CreateTextPolygons);
        BrireLix.Spatial.GraphicTextZ.TextPolygonCreator[0] = new BrireLix.Spatial.GraphicTextZ.TextPolygonCreatorDelegate(CreateTextPolygons);
    }
    /// <summary>
    /// Maps a glyph outline point into text space: X plus the pen offset goes along Vx, and the
    /// negated Y, less baseline, plus the line offset goes along Vy. For baseline 0.9, point (0.25,
    /// -0.5), xOffset 1.5 and yOffset -1, the result is BasePoint + 1.75·Vx - 1.4·Vy.
    /// </summary>
    private static BrireLix.Spatial.SPoint2D TransformGlyphPoint(BrireLix.Spatial.GraphicText textObject, System.Windows.Point glyphPoint, double xOffset, double yOffset, double baseline)
    {
        return textObject.BasePoint + textObject.Vx * (xOffset + glyphPoint.X) + textObject.Vy * (-baseline - glyphPoint.Y + yOffset);
    }
    /// <summary>
    /// Builds the planar outline of textObject.Text, in em units scaled by Vx and Vy, as one
    /// MultiPolygon holding every line's polygons.
    /// </summary>
    private static BrireLix.Spatial.MultiPolygon CreateTextPolygons(BrireLix.Spatial.GraphicText textObject)
    {
        // Null or empty text returns before any font lookup, so it never throws for an unavailable
        // font.
        if (string.IsNullOrEmpty(textObject.Text))
            return new BrireLix.Spatial.MultiPolygon();
        double xo = 0;
        BrireLix.Spatial.LineString currentLS;
        double yo = 0;
        double baseline;
        System.Collections.Generic.List<BrireLix.Spatial.MultiPolygon> gs;
        System.Collections.Generic.List<double> linelengths;
        System.Windows.Media.GlyphTypeface fontg;
        // Tries the object's font first, then FallbackFontName; it throws only when both fail.
        if (!new System.Windows.Media.Typeface(textObject.FontName).TryGetGlyphTypeface(out fontg))
            if (!new System.Windows.Media.Typeface(FallbackFontName).TryGetGlyphTypeface(out fontg))
                throw new BrireLix.Spatial.SpatialVUException("Unable to create text polygons. Cannot locate font " + FallbackFontName);
        baseline = fontg.Baseline;
        BrireLix.Spatial.MultiPolygon result = new BrireLix.Spatial.MultiPolygon();
        xo = 0; yo = 0;
        gs = new System.Collections.Generic.List<BrireLix.Spatial.MultiPolygon>();
        linelengths = new System.Collections.Generic.List<double>();
        gs.Add(new BrireLix.Spatial.MultiPolygon());
        linelengths.Add(0);
        for (int charindex = 0; charindex < textObject.Text.Length; charindex++)
        {
            // A carriage return only resets the pen to the line start; in a CR-LF pair the
            // following newline starts the next line, so the pair breaks once, like a lone
            // newline.
            if (textObject.Text[charindex] == '\r')
            {
                xo = 0;
                continue;
            }
            if (textObject.Text[charindex] == '\n')
            {
                // Starts a new line entry and moves down one em: yo of -1 becomes -1·Vy in
                // TransformGlyphPoint, so line spacing is one Vy unit whatever the font's own line
                // gap.
                gs.Add(new BrireLix.Spatial.MultiPolygon());
                linelengths.Add(0);
                xo = 0; yo -= 1;
                continue;
            }
            ushort gid;
            // Characters the font has no glyph for use glyph 0, whose outline and advance width
            // are then used as for any other glyph.
            if (!fontg.CharacterToGlyphMap.TryGetValue(textObject.Text[charindex], out gid))
                gid = 0;
            // Requests the outline at em size 1 with hinting size 20, so outline points, Baseline
            // and AdvanceWidths share one unit: a full em equals one length of Vx or Vy.
            System.Windows.Media.PathGeometry outline = fontg.GetGlyphOutline(gid, 1, 20) as System.Windows.Media.PathGeometry;
            int figindex = 0;
            // outerGeom starts null but is read only after the first figure has set it, because
            // the figindex == 0 test short-circuits.
            System.Windows.Media.PathGeometry outerGeom = null;
            foreach (System.Windows.Media.PathFigure fig in outline.Figures)
            {
                {
                    currentLS = new BrireLix.Spatial.LineString();
                    // The figure's start point becomes the ring's first vertex; each segment then
                    // appends its points in order.
                    currentLS.Add(TransformGlyphPoint(textObject, fig.StartPoint, xo, yo, baseline));
                    foreach (System.Windows.Media.PathSegment seg in fig.Segments)
                    {
                        if (seg is System.Windows.Media.LineSegment)
                        {
                            System.Windows.Media.LineSegment line = (seg as System.Windows.Media.LineSegment);
                            currentLS.Add(TransformGlyphPoint(textObject, line.Point, xo, yo, baseline));
                            continue;
                        }
                        if (seg is System.Windows.Media.ArcSegment)
                        {
                            System.Windows.Media.ArcSegment arc = (seg as System.Windows.Media.ArcSegment);
                            // The arc's rotation turns from degrees to radians, and advX and adv90
                            // are the ellipse's rotated x and y axes written with Vx and Vy: a 90°
                            // rotation gives advX = Vy and adv90 = -Vx. Scaled by the arc's width
                            // and height, they join the ring's last vertex and the mapped end
                            // point to build the Arc.
                            double arad = arc.RotationAngle / 180 * Math.PI;
                            double dcos = Math.Cos(arad);
                            double dsin = Math.Sin(arad);
                            BrireLix.Spatial.SPoint2D advX = textObject.Vx * dcos + textObject.Vy * dsin;
                            BrireLix.Spatial.SPoint2D adv90 = textObject.Vx * -dsin + textObject.Vy * dcos;
                            BrireLix.Spatial.Arc newArc = new BrireLix.Spatial.Arc(currentLS.LineVertices[currentLS.LineVertices.Count - 1],
                                TransformGlyphPoint(textObject, arc.Point, xo, yo, baseline),
                                advX * arc.Size.Width, adv90 * arc.Size.Height,
                                arc.SweepDirection == System.Windows.Media.SweepDirection.Clockwise, arc.IsLargeArc);
                            // Arc vertices come from Vertices2D rather than through Add, placed
                            // after the vertex the arc started from.
                            currentLS.LineVertices.AddRange(newArc.Vertices2D);
                            continue;
                        }
                        // Curve segments add their control and end points as plain vertices
                        // without sampling the curve, so the ring follows the control polygon; the
                        // poly and quadratic branches below do the same.
                        if (seg is System.Windows.Media.BezierSegment)
                        {
                            System.Windows.Media.BezierSegment bez = (seg as System.Windows.Media.BezierSegment);
                            currentLS.Add(TransformGlyphPoint(textObject, bez.Point1, xo, yo, baseline));
                            currentLS.Add(TransformGlyphPoint(textObject, bez.Point2, xo, yo, baseline));
                            currentLS.Add(TransformGlyphPoint(textObject, bez.Point3, xo, yo, baseline));
                            continue;
                        }
                        if (seg is System.Windows.Media.PolyLineSegment)
                        {
                            foreach (System.Windows.Point pt in (seg as System.Windows.Media.PolyLineSegment).Points)
                            {
                                currentLS.Add(TransformGlyphPoint(textObject, pt, xo, yo, baseline));
                            }
                            continue;
                        }
                        if (seg is System.Windows.Media.PolyBezierSegment)
                        {
                            foreach (System.Windows.Point pt in (seg as System.Windows.Media.PolyBezierSegment).Points)
                            {
                                currentLS.Add(TransformGlyphPoint(textObject, pt, xo, yo, baseline));
                            }
                            continue;
                        }
                        if (seg is System.Windows.Media.QuadraticBezierSegment)
                        {
                            System.Windows.Media.QuadraticBezierSegment qbez = (seg as System.Windows.Media.QuadraticBezierSegment);
                            currentLS.Add(TransformGlyphPoint(textObject, qbez.Point1, xo, yo, baseline));
                            currentLS.Add(TransformGlyphPoint(textObject, qbez.Point2, xo, yo, baseline));
                            continue;
                        }
                        if (seg is System.Windows.Media.PolyQuadraticBezierSegment)
                        {
                            foreach (System.Windows.Point pt in (seg as System.Windows.Media.PolyQuadraticBezierSegment).Points)
                            {
                                currentLS.Add(TransformGlyphPoint(textObject, pt, xo, yo, baseline));
                            }
                            continue;
                        }
                    }
                    currentLS.CloseInPlace();
                    // figindex restarts at 0 for every glyph. The first figure, and any later
                    // figure starting outside the current outer figure, becomes a new polygon;
                    // other figures become holes of that polygon. If the current line
                    // has no polygon yet, those later figures are dropped.
                    if (figindex == 0 || !outerGeom.FillContains(fig.StartPoint))
                    {
                        // New outer ring: a polygon is added to the current line, and outerGeom is
                        // rebuilt from this figure in glyph coordinates. fig.StartPoint is
                        // untransformed too, so the containment test runs in glyph space, not in
                        // text space.
                        gs.Last().Add(new BrireLix.Spatial.Polygon(currentLS));
                        outerGeom = new System.Windows.Media.PathGeometry(new[] { fig.Clone() });
                    }
                    else
                    {
                        if (gs.Last().Count > 0)
                        {
                            // Within a glyph, the line's last polygon is the one from the most
                            // recent outer figure, so the hole attaches there.
                            gs.Last().Last().InteriorRings.Add(currentLS);
                        }
                    }
                }
                figindex++;
            }
            // Advances the pen by the glyph's width in em units; AdvanceWidths is indexed by the
            // possibly substituted gid.
            xo += fontg.AdvanceWidths[gid];
            // Overwritten after each glyph, so the entry ends as the pen x after the line's last
            // glyph, the sum of its advances. Glyph widths 0.6 and 0.5 give 1.1, and a line with
            // no glyphs keeps 0.
            linelengths[linelengths.Count - 1] = xo;
        }
        double yo2 = 0;
        // After the loop, yo is minus the number of newlines. Baseline shifts everything up by
        // baseline - yo, and Middle by half of that: two lines (yo -1) with baseline 0.9 give 1.9
        // and 0.95. Top, or any value not listed, keeps 0, leaving only the -baseline shift from
        // TransformGlyphPoint.
        switch (textObject.VerticalPlacement)
        {
            case BrireLix.Spatial.VerticalPlacement.Baseline:
                yo2 = -(yo - baseline);
                break;
            case BrireLix.Spatial.VerticalPlacement.Middle:
                yo2 = -(yo - baseline) / 2;
                break;
            case BrireLix.Spatial.VerticalPlacement.Top:
                break;
        }
        double maxlength = linelengths.Max();
        for (int i = 0; i < linelengths.Count; i++)
        {
            double xo2 = 0;
            // Each line is aligned by its own length, not by the widest line: Center moves a line
            // of length 1.1 by -0.55 along Vx, and Right moves it by -1.1. Left, or any value not
            // listed, keeps 0.
            switch (textObject.HorizontalPlacement)
            {
                case BrireLix.Spatial.HorizontalPlacement.Center:
                    xo2 = -linelengths[i] / 2;
                    break;
                case BrireLix.Spatial.HorizontalPlacement.Right:
                    xo2 = -linelengths[i];
                    break;
                case BrireLix.Spatial.HorizontalPlacement.Left:
                    break;
            }
            // The x and y shifts become one vector in text space, lifted to 3D for
            // AffineTransform; Transform's result is cast back with as and replaces the line's
            // entry.
            BrireLix.Spatial.AffineTransform transform2 = new BrireLix.Spatial.AffineTransform((textObject.Vx * xo2 + textObject.Vy * yo2).Project3D());
            gs[i] = gs[i].Transform(transform2) as BrireLix.Spatial.MultiPolygon;
        }
        result = new BrireLix.Spatial.MultiPolygon();
        // Lines are flattened in order into one MultiPolygon, so the per-line grouping is not kept
        // in the result.
        foreach (BrireLix.Spatial.MultiPolygon mp in gs)
            result.Objects.AddRange(mp.Objects);
        return result;
    }
    /// <summary>
    /// Same mapping as the planar overload but in 3D, with scale multiplying glyph X and Y before
    /// the offsets are added. Every call here passes 1, so both overloads place points alike; with
    /// scale 2, point (0.25, -0.5) would move 0.5 along Vx3D before the pen offset.
    /// </summary>
    private static BrireLix.Spatial.SPoint3D TransformGlyphPoint(BrireLix.Spatial.GraphicTextZ textObject, System.Windows.Point glyphPoint, double xOffset, double yOffset, double baseline, double scale)
    {
        return textObject.BasePoint3D + textObject.Vx3D * (xOffset + glyphPoint.X * scale) + textObject.Vy3D * (-baseline - glyphPoint.Y * scale + yOffset);
    }
    /// <summary>
    /// Mirrors the planar builder step for step using LineStringZ, ArcZ and PolygonZ and the
    /// object's 3D base point and axes, returning one MultiPolygonZ.
    /// </summary>
    private static BrireLix.Spatial.MultiPolygonZ CreateTextPolygons(BrireLix.Spatial.GraphicTextZ textObject)
    {
        // Null or empty text returns early here too, without needing a font.
        if (string.IsNullOrEmpty(textObject.Text))
            return new BrireLix.Spatial.MultiPolygonZ();
        double xo = 0;
        BrireLix.Spatial.LineStringZ currentLS;
        double yo = 0;
        double baseline;
        System.Collections.Generic.List<BrireLix.Spatial.MultiPolygonZ> gs;
        System.Collections.Generic.List<double> linelengths;
        System.Windows.Media.GlyphTypeface fontg;
        if (!new System.Windows.Media.Typeface(textObject.FontName).TryGetGlyphTypeface(out fontg))
            if (!new System.Windows.Media.Typeface(FallbackFontName).TryGetGlyphTypeface(out fontg))
                throw new BrireLix.Spatial.SpatialVUException("Unable to create text polygons. Cannot locate font " + FallbackFontName);
        baseline = fontg.Baseline;
        xo = 0; yo = 0;
        gs = new System.Collections.Generic.List<BrireLix.Spatial.MultiPolygonZ>();
        linelengths = new System.Collections.Generic.List<double>();
        gs.Add(new BrireLix.Spatial.MultiPolygonZ());
        linelengths.Add(0);
        for (int charindex = 0; charindex < textObject.Text.Length; charindex++)
        {
            if (textObject.Text[charindex] == '\r')
            {
                xo = 0;
                continue;
            }
            if (textObject.Text[charindex] == '\n')
            {
                gs.Add(new BrireLix.Spatial.MultiPolygonZ());
                linelengths.Add(0);
                xo = 0; yo -= 1;
                continue;
            }
            ushort gid;
            if (!fontg.CharacterToGlyphMap.TryGetValue(textObject.Text[charindex], out gid))
                gid = 0;
            // Same em-size 1 request as the planar builder, so Vx3D and Vy3D also measure one em
            // each.
            System.Windows.Media.PathGeometry outline = fontg.GetGlyphOutline(gid, 1, 20) as System.Windows.Media.PathGeometry;
            int figindex = 0;
            System.Windows.Media.PathGeometry outerGeom = null;
            foreach (System.Windows.Media.PathFigure fig in outline.Figures)
            {
                {
                    currentLS = new BrireLix.Spatial.LineStringZ();
                    currentLS.Add(TransformGlyphPoint(textObject, fig.StartPoint, xo, yo, baseline, 1));
                    foreach (System.Windows.Media.PathSegment seg in fig.Segments)
                    {
                        if (seg is System.Windows.Media.LineSegment)
                        {
                            System.Windows.Media.LineSegment line = (seg as System.Windows.Media.LineSegment);
                            currentLS.Add(TransformGlyphPoint(textObject, line.Point, xo, yo, baseline, 1));
                            continue;
                        }
                        if (seg is System.Windows.Media.ArcSegment)
                        {
                            System.Windows.Media.ArcSegment arc = (seg as System.Windows.Media.ArcSegment);
                            double arad = arc.RotationAngle / 180 * Math.PI;
                            double dcos = Math.Cos(arad);
                            double dsin = Math.Sin(arad);
                            // Same rotated ellipse axes as the planar arc, built from Vx3D and
                            // Vy3D, so the arc lies in the text's plane.
                            BrireLix.Spatial.SPoint3D advX = textObject.Vx3D * dcos + textObject.Vy3D * dsin;
                            BrireLix.Spatial.SPoint3D adv90 = textObject.Vx3D * -dsin + textObject.Vy3D * dcos;
                            BrireLix.Spatial.ArcZ newArc = new BrireLix.Spatial.ArcZ(currentLS.VertexList[currentLS.VertexList.Count - 1],
                                TransformGlyphPoint(textObject, arc.Point, xo, yo, baseline, 1),
                                advX * arc.Size.Width, adv90 * arc.Size.Height,
                                arc.SweepDirection == System.Windows.Media.SweepDirection.Clockwise, arc.IsLargeArc);
                            // Arc points are appended directly to VertexList after the arc's start
                            // vertex.
                            currentLS.VertexList.AddRange(newArc.Vertices);
                            continue;
                        }
                        if (seg is System.Windows.Media.BezierSegment)
                        {
                            System.Windows.Media.BezierSegment bez = (seg as System.Windows.Media.BezierSegment);
                            currentLS.Add(TransformGlyphPoint(textObject, bez.Point1, xo, yo, baseline, 1));
                            currentLS.Add(TransformGlyphPoint(textObject, bez.Point2, xo, yo, baseline, 1));
                            currentLS.Add(TransformGlyphPoint(textObject, bez.Point3, xo, yo, baseline, 1));
                            continue;
                        }
                        if (seg is System.Windows.Media.PolyLineSegment)
                        {
                            foreach (System.Windows.Point pt in (seg as System.Windows.Media.PolyLineSegment).Points)
                            {
                                currentLS.Add(TransformGlyphPoint(textObject, pt, xo, yo, baseline, 1));
                            }
                            continue;
                        }
                        if (seg is System.Windows.Media.PolyBezierSegment)
                        {
                            foreach (System.Windows.Point pt in (seg as System.Windows.Media.PolyBezierSegment).Points)
                            {
                                currentLS.Add(TransformGlyphPoint(textObject, pt, xo, yo, baseline, 1));
                            }
                            continue;
                        }
                        if (seg is System.Windows.Media.QuadraticBezierSegment)
                        {
                            System.Windows.Media.QuadraticBezierSegment qbez = (seg as System.Windows.Media.QuadraticBezierSegment);
                            currentLS.Add(TransformGlyphPoint(textObject, qbez.Point1, xo, yo, baseline, 1));
                            currentLS.Add(TransformGlyphPoint(textObject, qbez.Point2, xo, yo, baseline, 1));
                            continue;
                        }
                        if (seg is System.Windows.Media.PolyQuadraticBezierSegment)
                        {
                            foreach (System.Windows.Point pt in (seg as System.Windows.Media.PolyQuadraticBezierSegment).Points)
                            {
                                currentLS.Add(TransformGlyphPoint(textObject, pt, xo, yo, baseline, 1));
                            }
                            continue;
                        }
                    }
                    currentLS.CloseInPlace();
                    // The first figure of each glyph, and any later figure starting outside the
                    // current outer figure, starts a polygon; other figures become its holes.
                    // They are dropped if the current line has no polygon.
                    if (figindex == 0 || !outerGeom.FillContains(fig.StartPoint))
                    {
                        // As in the planar builder, the containment test uses untransformed glyph
                        // coordinates.
                        gs.Last().Add(new BrireLix.Spatial.PolygonZ(currentLS));
                        outerGeom = new System.Windows.Media.PathGeometry(new[] { fig.Clone() });
                    }
                    else
                    {
                        if (gs.Last().Count > 0)
                        {
                            gs.Last().Last().InteriorRings.Add(currentLS);
                        }
                    }
                }
                figindex++;
            }
            xo += fontg.AdvanceWidths[gid];
            linelengths[linelengths.Count - 1] = xo;
        }
        double yo2 = 0;
        switch (textObject.VerticalPlacement)
        {
            case BrireLix.Spatial.VerticalPlacement.Baseline:
                // Same vertical shifts as the planar builder: baseline - yo for Baseline, half of
                // that for Middle, none for Top.
                yo2 = -(yo - baseline);
                break;
            case BrireLix.Spatial.VerticalPlacement.Middle:
                yo2 = -(yo - baseline) / 2;
                break;
            case BrireLix.Spatial.VerticalPlacement.Top:
                break;
        }
        double maxlength = linelengths.Max();
        for (int i = 0; i < linelengths.Count; i++)
        {
            double xo2 = 0;
            switch (textObject.HorizontalPlacement)
            {
                case BrireLix.Spatial.HorizontalPlacement.Center:
                    xo2 = -linelengths[i] / 2;
                    break;
                case BrireLix.Spatial.HorizontalPlacement.Right:
                    xo2 = -linelengths[i];
                    break;
                case BrireLix.Spatial.HorizontalPlacement.Left:
                    break;
            }
            // The offset is already a 3D vector, so no Project3D is needed before building the
            // transform.
            BrireLix.Spatial.AffineTransform transform2 = new BrireLix.Spatial.AffineTransform((textObject.Vx3D * xo2 + textObject.Vy3D * yo2));
            gs[i] = gs[i].Transform(transform2) as BrireLix.Spatial.MultiPolygonZ;
        }
        BrireLix.Spatial.MultiPolygonZ result = new BrireLix.Spatial.MultiPolygonZ();
        foreach (BrireLix.Spatial.MultiPolygonZ mp in gs)
            result.Objects.AddRange(mp.Objects);
        return result;
    }
}
