/*
 * Places 2D text on the scene. A modeless text form edits the text, the manager tracks it as the
 * geometry being placed, and each scene click adds a copy at the mouse position. The last text is
 * saved to user settings when the form closes and restored at the next startup, and only closing
 * the form ends the command.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Draw 2d text object
    /// </summary>
    public class Draw2Text:DrawCommandBase
    {
        private frmPlaceText textForm;

        public override string Name => "Draw2DText";

        protected override void OnStartup()
        {
            if (textForm == null)
            {
                textForm = new frmPlaceText();
                textForm.FormClosed += textForm_FormClosed;
                textForm.Changed += textForm_Changed;
            }
            GraphicText gt;
            try
            {
                // Restores the previous text from its saved WKT; anything that fails to parse or
                // isn't GraphicText falls back to empty centred text of size 20.
                gt = Geometry.FromWKT(Properties.Settings.Default.Last2DText) as GraphicText;
                if (gt == null)
                    gt = new GraphicText("", new SPoint2D(), 20, HorizontalPlacement.Centre, VerticalPlacement.Middle);
            }
            catch
            {
                gt = new GraphicText("", new SPoint2D(), 20, HorizontalPlacement.Centre, VerticalPlacement.Middle);
            }

            textForm.Manager = Manager;
            textForm.Element = gt;
            Manager.TrackedGeometryBasePoint = gt.BasePoint.Project3D();
            Manager.TrackedGeometry = gt;
            Manager.TrackingGeometryActive = true;
            textForm.Show(Manager.ActiveScene);
            Manager.Prompt("Click on scene to place text");
            // Keeps the command running after a click so several texts can be placed; closing the
            // form is what ends it.
            this.AutoEnd = false;
        }
        private void textForm_Changed(Object sender, EventArgs e)
        {
            if (textForm != null)
            {
                Manager.TrackedGeometry = textForm.Element;
            }
        }

        private void textForm_FormClosed(Object sender, FormClosedEventArgs e)
        {
            BrireLix.Spatial.Controls.Properties.Settings.Default.Last2DText = textForm.Element.ToString();
            BrireLix.Spatial.Controls.Properties.Settings.Default.Save();
            FireOnEnded();
        }

        protected override void OnCleanup()
        {
            // Closing here raises FormClosed, whose handler reads textForm.Element to save the
            // text, so the field must stay set until after Close.
            if (textForm != null && textForm.Visible)
                textForm.Close();
            textForm = null;
            if (Manager != null)
            {
                Manager.TrackingGeometryActive = false;
                Manager.TrackedGeometry = null;
            }
        }

        protected override void OnClick(object sender, EventArgs e)
        {
            GraphicText gt = textForm.Element as GraphicText;
            if (gt != null)
            {
                // The clone, not the form's element, gets the clicked point projected to 2D, so
                // the form's text stays ready for the next click.
                gt = gt.Clone() as GraphicText;
                gt.BasePoint = Manager.MouseWorldLocation().Project();
            }
            AddNewGeometry(gt);
        }
    }
}
