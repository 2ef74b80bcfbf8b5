/*
 * Builds a polygon around the geometries caught inside a ring the user draws. Startup turns on the
 * manager's filled tracked line string. A double click takes that ring, extrudes it along the view
 * direction into a closed selection volume, and tests each visible geometry of each visible,
 * selectable layer against it. The vertices inside the volume, or the base points of point
 * geometries, are joined by the shortest line string through them into one polygon. That polygon
 * is added to the new-object layer with an undo entry. Any 3D geometry among the hits makes the
 * result 3D; otherwise a 2D polygon is built.
 */
using BrireLix.Spatial;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class PolyFromIntersectedLinesAndPointsCommand : CommandHandlerBase
    {
        private Brush _polyBrush = new SolidBrush(Color.FromArgb(128, Color.DarkGray));
        private Cursor _polyCursor = new Cursor(typeof(SelectPolyCommand), "Poly.cur");
        private Cursor _savedCursor;

        private SPoint3D _initialMouseLocation;
        private SPoint3D _currentMouseLocation;
        private Cursor Cursor
        {
            get { return _polyCursor; }
        }

        public PolyFromIntersectedLinesAndPointsCommand() { }

        protected override void OnStartup()
        {
            _savedCursor = Manager.Cursor;
            Manager.Cursor = Cursor;
            Manager.TrackingLineStringActive = true;
            Manager.TrackedLineString = new LineStringZ();
            Manager.FillTrackLineString = true;

            Manager.Prompt(Strings.SelectPolyAndSurroundingPointsText_aspx);
        }

        protected override void OnCleanup()
        {
            Manager.Cursor = _savedCursor;
            Manager.TrackingLineStringActive = false;
        }

        /// <summary>
        /// _handled blocks a second double click that arrives while the pass pumps messages with
        /// DoEvents. The finally block clears it.
        /// </summary>
        private bool _handled = false;

        protected override void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (_handled)
            {
                return;
            }
            // Without a target layer the command ends here, before _handled is set.
            if (Manager.NewObjectlayer == null)
            {
                MessageBox.Show(Strings.NewObjectLayerRequired_aspx);
                FireOnEnded();
                return;
            }
            _handled = true;
            try
            {
                Manager.Cursor = Cursors.WaitCursor;
                var lineString = Manager.TrackedLineString;
                // The ring's area vector gives its winding relative to the view. Reversing it when
                // it points along ViewZVector gives every ring the same orientation before the
                // surface is built.
                var polyVector = lineString.AreaVector();
                if (polyVector.Dot(Manager.ActiveScene.ViewZVector) > 0)
                {
                    lineString.Reverse();
                }
                Manager.TrackingLineStringActive = false;

                // Generate 3D poly to select 3D geometries within
                var tin = TinZ.BuildFromRingAndPoints(lineString, new MultiPointZ());
                // The front surface is shifted in Z only, by ViewZVector.Z times -0.01. A flipped
                // copy is then moved the full depth along ViewZVector, and stitching the two gives
                // a closed volume.
                var surfaceFront = tin.Transform(AffineTransform.FromOffset(0, 0, Manager.ActiveScene.ViewZVector.Z * -0.01));
                var surfaceBack = surfaceFront.FlipTriangulatedSurface();
                // The depth is at least 0.02, so a zero view depth still yields a thin slab.
                var surfaceDepth = Math.Max(Manager.ActiveScene.ViewDepth, .02);
                var surfaceOffset = surfaceBack.Transform(AffineTransform.FromOffset(Manager.ActiveScene.ViewZVector.X * surfaceDepth, Manager.ActiveScene.ViewZVector.Y * surfaceDepth, Manager.ActiveScene.ViewZVector.Z * surfaceDepth));
                var selectionArea = Geometry.StitchTins(surfaceFront, surfaceOffset);

                // Do selection
                Manager.EscapeKeyCancelRequested = false;
                var n = 0;
                var geometriesToProcess = new List<Geometry>();
                var isAll2D = true;
                // Nested layers are included; each visible, selectable layer is searched in every
                // scene of its engine.
                foreach (var layer in Manager.LayerSet.ItemsPlusDescendents)
                {
                    if (layer.ActuallyVisible() && layer.Selectable)
                    {
                        foreach (var scene in layer.Engine.SceneList)
                        {
                            var geometries = layer.DisplayedGeometries[scene.SceneSettings];
                            if (geometries != null)
                            {
                                foreach (var geometry in geometries)
                                {
                                    if (geometry != null && geometry.Visible)
                                    {
                                        n++;
                                        // Every 1000 geometries the UI is pumped so Escape can
                                        // cancel; the checks after each loop end the whole pass.
                                        if ((n % 1000) == 0)
                                        {
                                            Application.DoEvents();

                                            if (Manager == null || Manager.EscapeKeyCancelRequested)
                                            {
                                                break;
                                            }
                                        }

                                        selectionArea.SRID = geometry.SRID;
                                        var handled = false;
                                        // Only the twelve listed simple and multi types are
                                        // tested, and any other code is skipped. Any Z type clears
                                        // isAll2D, which later sends every hit through the 3D
                                        // path.
                                        switch (geometry.GeometryCode)
                                        {
                                            case GeometryTypeCode.POINT:
                                            case GeometryTypeCode.LINESTRING:
                                            case GeometryTypeCode.POLYGON:
                                            case GeometryTypeCode.MULTIPOINT:
                                            case GeometryTypeCode.MULTILINESTRING:
                                            case GeometryTypeCode.MULTIPOLYGON:
                                                handled = true;
                                                break;
                                            case GeometryTypeCode.POINT_Z:
                                            case GeometryTypeCode.LINESTRING_Z:
                                            case GeometryTypeCode.POLYGON_Z:
                                            case GeometryTypeCode.MULTIPOINT_Z:
                                            case GeometryTypeCode.MULTILINESTRING_Z:
                                            case GeometryTypeCode.MULTIPOLYGON_Z:
                                                handled = true;
                                                isAll2D = false;
                                                break;
                                        }
                                        if (handled)
                                        {
                                            try
                                            {
                                                // Only an Intersects result of 1 counts as a hit,
                                                // and a geometry whose test throws is skipped.
                                                if (selectionArea.Intersects(geometry) == 1)
                                                {
                                                    geometriesToProcess.Add(geometry);
                                                }
                                            }
                                            catch { }
                                        }
                                    }
                                }
                            }
                            if (Manager == null || Manager.EscapeKeyCancelRequested)
                            {
                                break;
                            }
                        }
                    }
                    if (Manager == null || Manager.EscapeKeyCancelRequested)
                    {
                        break;
                    }
                }

                // A cancelled pass returns without building anything; the finally block still
                // turns tracking off and ends the command.
                if (Manager == null || Manager.EscapeKeyCancelRequested)
                {
                    return;
                }

                // With no hits the user is told, and the finally block ends the command.
                if (geometriesToProcess.Count == 0)
                {
                    MessageBox.Show(Strings.NoGeometriesFound_aspx);
                    return;
                }

                if (!isAll2D)
                {
                    var selectedPoints = new List<SPoint3D>();
                    foreach (var geometry in geometriesToProcess)
                    {
                        // In the 3D path a non-point geometry adds the vertices where its
                        // line-string form meets the volume. A POINT_Z adds its own 3D base point.
                        // A plain 2D POINT is not POINT_Z, so it goes through the line-string
                        // branch here.
                        if (geometry.GeometryCode != GeometryTypeCode.POINT_Z)
                        {
                            if (geometry.ToLineString().Intersection(selectionArea) is IVertexEnumerable points)
                            {
                                selectedPoints.AddRange(points.Vertices);
                            }
                        }
                        else
                        {
                            selectedPoints.Add(geometry.BasePoint3D);
                        }
                    }

                    // The collected points are joined by ShortestLineStringBetweenPoints into the
                    // polygon's only ring.
                    var poly = new PolygonZ(new LineStringZ[] { Geometry.ShortestLineStringBetweenPoints(new MultiPointZ(selectedPoints.ToArray()), true) as LineStringZ });
                    Manager.NewObjectlayer.AddGeometry(poly, null);
                    Manager.SetUndoRow(UndoItem.State.Added, poly, Strings.NewPolyCreated_aspx);
                }
                else
                {
                    var selectedPoints = new List<SPoint2D>();
                    foreach (var geometry in geometriesToProcess)
                    {
                        if (geometry.GeometryCode != GeometryTypeCode.POINT)
                        {
                            // In the 2D path each geometry is lifted to 3D to meet the volume, and
                            // the result is projected back to 2D vertices. POINT geometries add
                            // their 2D base point directly.
                            if (geometry.Project3D().Intersection(selectionArea).Project2D() is IVertexEnumerable2D points)
                            {
                                selectedPoints.AddRange(points.Vertices2D);
                            }
                        }
                        else
                        {
                            selectedPoints.Add(geometry.BasePoint);
                        }
                    }

                    var poly = new Polygon(new LineString[] { Geometry.ShortestLineStringBetweenPoints(new MultiPoint(selectedPoints.ToArray()), true) as LineString });
                    Manager.NewObjectlayer.AddGeometry(poly, null);
                    Manager.SetUndoRow(UndoItem.State.Added, poly, Strings.NewPolyCreated_aspx);
                }
                Manager.RefreshScenes();
            }
            catch (Exception)
            {
                MessageBox.Show(Strings.ProblemSelectingWithPoly_aspx);
                Manager.RefreshScenes();
            }
            finally
            {
                // This runs on every exit, including the early returns above, so tracking is off,
                // the reentry flag is cleared and the command is ended.
                Manager.TrackingLineStringActive = false;
                _handled = false;
                FireOnEnded();
            }
        }

        public override string Name => "SelectPolyAndPoints_aspx";
    }
}
