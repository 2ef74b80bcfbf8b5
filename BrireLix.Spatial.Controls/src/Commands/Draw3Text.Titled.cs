/*
 * Runs an interactive command that places 3D text, the same way the 2D text command does but with
 * GraphicTextZ and full 3D points. Startup restores the last text from settings, hands it to a
 * placement form and tracks it at its 3D base point. Form edits update the tracked geometry, each
 * click adds a copy at the mouse, and closing the form saves the element and ends the command.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Controls;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public class Draw3Text : DrawCommandBase
    {
        private frmPlaceText frmPlaceText;

        public Draw3Text()
        {

        }

        public override string Name
        {
            get => "3D Text";
        }

        protected override void OnStartup()
        {
            if (frmPlaceText == null)
            {
                frmPlaceText = new frmPlaceText();
                frmPlaceText.FormClosed += FrmPlaceText_FormClosed;
                frmPlaceText.Changed += FrmPlaceText_FormClosed;
            }

            GraphicTextZ text;

            try
            {
                // Settings store the text as WKT; a parse exception or a result that is not
                // GraphicTextZ both give a blank GraphicTextZ from default values.
                text = Geometry.FromWKT(Properties.Settings.Default.Last3DText) as GraphicTextZ;

                if (text == null)
                {
                    text = new GraphicTextZ(string.Empty, new SPoint3D(), 20);
                }
            }
            catch (Exception ex)
            {
                text = new GraphicTextZ(string.Empty, new SPoint3D(), 20);
            }

            frmPlaceText.Manager = this.Manager;
            frmPlaceText.Element = text;
            // Reading the element back makes tracking use the object the form's Element now
            // returns rather than the local value.
            text = frmPlaceText.Element as GraphicTextZ;

            Manager.TrackedGeometryBasePoint = text.BasePoint3D;
            Manager.TrackedGeometry = text;
            Manager.TrackingGeometryActive = true;

            frmPlaceText.Show(Manager.ActiveScene);
            Manager.Prompt("Enter new 3D text at required location..");

            // Stops the command ending after one click; FireOnEnded in the form-closed handler
            // ends it.
            this.AutoEnd = false;
        }

        /// <summary>
        /// Raised for form edits, this checks the manager rather than the form before swapping the
        /// tracked geometry for the form's current element.
        /// </summary>
        private void FrmPlaceText_FormClosed(object e, EventArgs g)
        {
            if (Manager != null)
            {
                Manager.TrackedGeometry = frmPlaceText.Element;
            }
        }

        /// <summary>
        /// FormClosed binds to this overload as the closer match; the saved WKT is what the next
        /// startup parses.
        /// </summary>
        private void FrmPlaceText_FormClosed(object e, FormClosedEventArgs g)
        {
            Properties.Settings.Default.Last3DText = frmPlaceText.Element.ToString();
            Properties.Settings.Default.Save();
            FireOnEnded();
        }

        protected override void OnCleanup()
        {
            if (frmPlaceText != null)
            {
                if (frmPlaceText.Visible)
                {
                    // Closing raises FormClosed, so the element is saved and the command ended
                    // before cleanup continues.
                    frmPlaceText.Close();
                }
            }

            frmPlaceText = null;

            if (Manager != null)
            {
                Manager.TrackingGeometryActive = false;
                Manager.TrackedGeometry = null;
            }
        }

        protected override void OnClick(object sender, EventArgs e)
        {
            GraphicTextZ newText = frmPlaceText.Element as GraphicTextZ;

            if (newText != null)
            {
                // The clone keeps the form's element as a template; the unprojected mouse world
                // location becomes the 3D base point.
                newText = (newText.Clone() as GraphicTextZ);
                ((Geometry)newText).BasePoint3D = this.Manager.MouseWorldLocation();
            }

            base.AddNewGeometry(newText);
        }
    }
}
