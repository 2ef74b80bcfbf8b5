/*
 * Pastes geometries parsed from clipboard text at a point the user clicks. Startup parses the text
 * and hands the geometries to the manager's tracking display, anchored at the centroid of the
 * first geometry. The next mouse down moves every geometry by the offset from that anchor to the
 * mouse world location, adds them and ends the command. If parsing yields nothing or throws, the
 * command ends during startup with a message and no tracking starts.
 */
using BrireLix.Spatial;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class PasteAtCursorCommand : DrawCommandBase
    {
        private IEnumerable<Geometry> _geometries;

        public PasteAtCursorCommand() { }

        public override string Name => "PasteAtCursor_aspx";

        protected override void OnStartup()
        {
            using (var wait = new WaitCursor(Manager.FocusedScene))
            {
                var xml = Clipboard.GetText();
                try 
                { 
                    _geometries = Geometry.ManyFromString(xml);
                    // Count() enumerates the parsed sequence. An empty result ends the command and
                    // clears it from the manager before the message is shown.
                    if (_geometries.Count() == 0)
                    {
                        FireOnEnded();
                        Manager.CurrentCommand = null;
                        MessageBox.Show(Strings.NoGeometriesInClipboard_aspx);
                        return;
                    }
                    var basePoint = _geometries.First().Centroid().UnderlyingPoint;
                    Manager.TrackedGeometryBasePoint = basePoint;
                    Manager.TrackedGeometries = _geometries;
                    Manager.TrackingGeometryActive = true;
                }
                catch (Exception ex)
                {
                    FireOnEnded();
                    Manager.CurrentCommand = null;
                    MessageBox.Show(Strings.ErrorPastingGeometries_aspx + ex.Message);
                }
            }
        }
        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            Manager.TrackingGeometryActive = false;
            Manager.TrackedGeometry = null;

            var basePoint = _geometries.First().Centroid().UnderlyingPoint;
            // Moving by mouse location minus anchor puts the first geometry's centroid under the
            // cursor, and the others keep their positions relative to it.
            var actualGeometries = _geometries.Select((g) => { return g.Transform(AffineTransform.FromOffset(Manager.MouseWorldLocation() - basePoint)); });
            AddNewGeometries(actualGeometries, Strings.PasteGeometriesText_aspx + actualGeometries.Count().ToString() + Strings.PasteGeometriesText2_aspx);
            Manager.RefreshScenes();
            FireOnEnded();
            Manager.CurrentCommand = null;
        }

        /// <summary>
        /// Cleanup also switches the tracking display off, so it does not linger when the command
        /// ends without a click.
        /// </summary>
        protected override void OnCleanup()
        {
            Manager.TrackingGeometryActive = false;
            Manager.TrackedGeometry = null;
        }
    }
}
