/*
 * Builds a triangulated surface spanning two highlighted line strings and adds it to the drawing.
 * GetLinestring lifts 2D lines to 3D, and both lines go to the TinZ constructor. All work runs in
 * OnStartup, which shows a message box for a wrong selection or an exception and ends the command
 * in its finally block either way.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.SurfaceIQ.Commands
{
    public class CreateSurfaceBetweenStringsCommand : VU.Commands.DrawCommandBase
    {

        public CreateSurfaceBetweenStringsCommand() : base()
        { }
        public override string Name
        {
            get { return "CreateSurfaceBetweenStrings"; }
        }

        /// <summary>
        /// Returns a 3D line string unchanged, lifts a 2D one with Project3D, and returns null for
        /// any other type or when the lifted result is not a LineStringZ. Unlike the closed-string
        /// command, the line is not closed here.
        /// </summary>
        LineStringZ GetLinestring(Geometry geom)
        {
            
            var line = geom as LineStringZ;
            if (line == null)
            {
                var l = geom as LineString;
                if (l != null)
                    line = l.Project3D() as LineStringZ;
                
            }
            return line; 
        }

        protected override void OnStartup()
        {

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Other highlighted objects are filtered out first, so exactly two line strings
                // must remain; one line or three lines both stop here.
                var selected = Manager.HighlightedGeometries().Where(geom => geom is LineString || geom is LineStringZ).ToList();
                if (selected.Count != 2)
                {
                    MessageBox.Show("Please choose two linsetrings");
                    return;
                }

                var line1 = GetLinestring(selected[0]);
                var line2 = GetLinestring(selected[1]);
                if (line1 == null || line2 == null)
                {
                    MessageBox.Show("Please choose two linestrings");
                    return;
                }
                // The two lines are passed in the order they appear in the selection, with no
                // reordering.
                var surf = new TinZ(line1, line2);

                AddNewGeometry(surf, "Surface between Linestrings");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }
            finally
            {
                FireOnEnded();
                Cursor.Current = Cursors.Default;
            }
        }

        protected override void OnCleanup()
        {
        }
    }
}
