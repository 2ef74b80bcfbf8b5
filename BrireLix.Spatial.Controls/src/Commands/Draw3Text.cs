/*
 * Places 2.5D text with a Z base point, following the same flow as the 2D text command: the form
 * edits, the manager tracks, each click adds a copy, and closing the form saves the text to
 * settings and ends the command.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Draw 2.5d text object
    /// </summary>
    public class Draw3Text:DrawCommandBase
    {
        private frmPlaceText textForm;

        public override string Name => "Draw3DText";

        protected override void OnStartup()
        {
            if (textForm == null)
            {
                textForm = new frmPlaceText();
                textForm.FormClosed += textForm_FormClosed;
                textForm.Changed += textForm_Changed;
            }
            GraphicTextZ gt;
            try
            {
                // Falls back to empty centred text of size 20 at a default 3D point when the saved
                // WKT is missing, invalid or not GraphicTextZ.
                gt = Geometry.FromWKT(BrireLix.Spatial.Controls.Properties.Settings.Default.Last3DText) as GraphicTextZ;
                if (gt==null)
                    gt= new GraphicTextZ("", new SPoint3D(), 20, HorizontalPlacement.Centre, VerticalPlacement.Middle);
            }
            catch
            {
                gt= new GraphicTextZ("", new SPoint3D(), 20, HorizontalPlacement.Centre, VerticalPlacement.Middle);
            }

            textForm.Manager = Manager;
            textForm.Element = gt;
            // Reads Element back after assigning it, so the base point and tracking use whatever
            // object the form now holds.
            gt = textForm.Element as GraphicTextZ;
            Manager.TrackedGeometryBasePoint = gt.BasePoint3D;
            Manager.TrackedGeometry = gt;
            Manager.TrackingGeometryActive = true;
            textForm.Show(Manager.ActiveScene);
            Manager.Prompt("Click on scene to place text");
            this.AutoEnd = false;
        }

        private void textForm_Changed(Object sender, EventArgs e)
        {
            // Every edit in the form is pushed to the manager, so the tracked text always matches
            // what the form shows.
            if (Manager != null)
                Manager.TrackedGeometry = textForm.Element;
        }

        private void textForm_FormClosed(Object sender, FormClosedEventArgs e)
        {
            BrireLix.Spatial.Controls.Properties.Settings.Default.Last3DText = textForm.Element.ToString();
            BrireLix.Spatial.Controls.Properties.Settings.Default.Save();
            FireOnEnded();
        }

        protected override void OnCleanup()
        {
            // Close must come before clearing the field, because the FormClosed handler reads
            // textForm.Element to save the last text.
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
            GraphicTextZ gt = textForm.Element as GraphicTextZ;
            if (gt != null)
            {
                gt = gt.Clone() as GraphicTextZ;
                // The clone takes the full 3D mouse location with no projection, and the form's
                // element is left unchanged for later clicks.
                gt.BasePoint3D= Manager.MouseWorldLocation();
            }
            AddNewGeometry(gt);
        }
    }
}
