/*
 * Adds the boundary of each highlighted triangulated surface to the drawing as new geometry. With
 * Explode false, each surface's whole boundary is added as one object. With Explode true, the
 * boundary is treated as a MultiLineStringZ and each of its line strings is added separately. All
 * work runs in OnStartup, which shows a message box for an empty selection or an exception and
 * ends the command in its finally block either way.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.SurfaceIQ.Commands
{
    public class ExtractBoundaryCommand : VU.Commands.DrawCommandBase
    {

        public ExtractBoundaryCommand() : base()
        { }
        public override string Name
        {
            get { return "ExtractBoundary"; }
        }

        /// <summary>
        /// Must be set before the command starts; the default adds each boundary as a single
        /// object.
        /// </summary>
        public bool Explode { set; get; } = false;
        protected override void OnStartup()
        {

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var surfaces = Manager.HighlightedGeometries().Where(geom => geom is TinZ).Select(geom=>geom as TinZ).ToList();
                if (surfaces.Count == 0)
                {
                    MessageBox.Show("Please select some surfaces");
                    return;
                }
                foreach (var surf in surfaces)
                {
                    if (surf != null)
                    {
                        var bdry = surf.Boundary();
                        if (!Explode)
                            AddNewGeometry(bdry, "Extracted Boundary");
                        else
                        {
                            // Each member line string of the boundary is added as its own geometry
                            // under the item label.
                            foreach (var item in bdry as MultiLineStringZ)
                            {
                                AddNewGeometry(item, "Extracted Boundary item");
                            }
                        }
                        
                        
                    }
                }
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


    }
}
