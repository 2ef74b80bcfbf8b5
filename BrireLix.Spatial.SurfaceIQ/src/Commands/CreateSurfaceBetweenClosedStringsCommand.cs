/*
 * Builds a surface from exactly two highlighted line strings or polygons by using them as the two
 * rings of one polygon. GetLinestring turns each selection into a closed 3D line string. The ring
 * with the larger area is passed first, and the polygon's ToSurface result is added to the
 * drawing. All work runs in OnStartup, which shows a message box for an invalid selection or an
 * exception and ends the command in its finally block either way.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.SurfaceIQ.Commands
{
    public class CreateSurfaceBetweenClosedStringsCommand : VU.Commands.DrawCommandBase
    {

        public CreateSurfaceBetweenClosedStringsCommand() : base()
        { }
        public override string Name
        {
            get { return "CreateSurfaceBetweenClosedStrings"; }
        }

        /// <summary>
        /// Reduces a geometry to a 3D line string. 3D lines are used directly, 2D lines are lifted
        /// with Project3D, and polygons give their exterior ring, lifted the same way when the
        /// polygon is 2D. Any other type yields null.
        /// </summary>
        LineStringZ GetLinestring(Geometry geom)
        {
            LineStringZ line;
            var lz = geom as LineStringZ;
            if (lz != null)
                line = lz;
            else
            {
                var l = geom as LineString;
                if (l != null)

                    line = l.Project3D() as LineStringZ;
                else
                {
                    var pz = geom as PolygonZ;
                    if (pz != null)
                        line = (pz.ExteriorRing() as LineStringZ);
                    else
                    {
                        var p = geom as Polygon;
                        if (p != null)
                            line = ((p.ExteriorRing() as LineString).Project3D() as LineStringZ);
                        else
                            return null;
                    }

                }
            }

            // Closing makes an open line string usable as a polygon ring; a closed copy is
            // returned, so the selected geometry is left as it was.
            return line.Close() as LineStringZ;
        }

        protected override void OnStartup()
        {

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Only the four line or polygon types are kept, so other highlighted objects do
                // not count toward the two required.
                var selected = Manager.HighlightedGeometries().Where(geom => (geom is LineString) || (geom is Polygon) || (geom is LineStringZ) || (geom is PolygonZ)).ToList();
                if (selected.Count != 2)
                {
                    MessageBox.Show("Please choose two linestrings/polygons");
                    return;
                }

                var line1 = GetLinestring(selected[0]);
                var line2 = GetLinestring(selected[1]);
                // A null from GetLinestring means that geometry could not be reduced to a closed
                // 3D line string, so both results must be present.
                if (line1 == null || line2 == null)
                {
                    MessageBox.Show("Please choose two linestrings/polygons");
                    return;
                }
                // Orders the rings so that the larger one is first in the array given to PolygonZ.
                // For example, areas 100 and 25 keep the order, while areas 25 and 100 swap the
                // two rings.
                if (line1.Area() < line2.Area())
                {
                    var temp = line1;
                    line1 = line2;
                    line2 = temp;
                }
                var poly = new PolygonZ(new LineStringZ[] { line1, line2 });
                AddNewGeometry(poly.ToSurface(), "Surface between closed Linestrings");


            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }
            finally
            {
                // Because this is in finally, the early returns and the exception path also end
                // the command; the wait cursor is reset afterwards.
                FireOnEnded();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// There is nothing to restore here: the command changes only Cursor.Current, which the
        /// finally block resets.
        /// </summary>
        protected override void OnCleanup()
        {
        }
    }
}
