/*
 * Runs an interactive command that places 2D text. Startup restores the last used text from
 * application settings, passes it to a placement form and makes the manager track it under the
 * cursor. Edits raised by the form replace the tracked geometry, and each click adds a copy at the
 * mouse. Closing the form saves its element and ends the command; cleanup closes a still visible
 * form and stops tracking.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Controls;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public class Draw2Text : DrawCommandBase
    {
        /// <summary>
        /// Created on the first startup after construction or cleanup, and set to null in cleanup,
        /// so a later run builds a new form and wires its events again.
        /// </summary>
        private frmPlaceText frmPlaceText;

        public Draw2Text()
        {

        }

        public override string Name
        {
            get => "2D Text";
        }

        protected override void OnStartup()
        {
            if (frmPlaceText == null)
            {
                frmPlaceText = new frmPlaceText();
                frmPlaceText.FormClosed += FrmPlaceText_FormClosed;
                frmPlaceText.Changed += FrmPlaceText_FormClosed;
            }

            GraphicText text;

            try
            {
                // Settings hold the text as WKT. A parse exception and a geometry that is not
                // GraphicText both fall back to a blank GraphicText built from default values.
                text = Geometry.FromWKT(Properties.Settings.Default.Last2DText) as GraphicText;

                if (text == null)
                {
                    text = new GraphicText(string.Empty, new SPoint2D(), 20);
                }
            }
            catch
            {
                text = new GraphicText(string.Empty, new SPoint2D(), 20);
            }

            frmPlaceText.Manager = this.Manager;
            frmPlaceText.Element = text;

            Manager.TrackedGeometryBasePoint = ((Geometry)text).BasePoint.Project3D();
            Manager.TrackedGeometry = text;
            Manager.TrackingGeometryActive = true;

            frmPlaceText.Show(Manager.ActiveScene);
            Manager.Prompt("Enter new 2D text at required location..");

            // Keeps the command running across clicks so several texts can be placed; in this
            // class it ends through FireOnEnded in the form-closed handler.
            this.AutoEnd = false;
        }

        private void FrmPlaceText_FormClosed(object e, EventArgs g)
        {
            if (frmPlaceText != null)
            {
                Manager.TrackedGeometry = frmPlaceText.Element;
            }
        }

        /// <summary>
        /// FormClosed binds to this overload because FormClosedEventArgs is the closer match. The
        /// element is saved as text so the next startup can restore it.
        /// </summary>
        private void FrmPlaceText_FormClosed(object e, FormClosedEventArgs g)
        {
            Properties.Settings.Default.Last2DText = frmPlaceText.Element.ToString();
            Properties.Settings.Default.Save();
            FireOnEnded();
        }

        protected override void OnCleanup()
        {
            if (frmPlaceText != null)
            {
                if (frmPlaceText.Visible)
                {
                    // Closing a visible form raises FormClosed, which saves the element and calls
                    // FireOnEnded before the reference is dropped below.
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
            GraphicText newText = frmPlaceText.Element as GraphicText;

            if (newText != null)
            {
                // Cloning leaves the form's element untouched, so each click adds its own copy;
                // the mouse world location is projected to 2D to give the base point.
                newText = (newText.Clone() as GraphicText);
                ((Geometry)newText).BasePoint = this.Manager.MouseWorldLocation().Project();
            }

            base.AddNewGeometry(newText);
        }
    }
}
