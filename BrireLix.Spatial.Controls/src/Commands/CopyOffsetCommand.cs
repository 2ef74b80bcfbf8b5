/*
 * Copies the highlighted features using either a simple shift transform or a composed transform
 * group, chosen on a modeless form that stays open so the user can copy repeatedly. Startup
 * creates the form once, restores the last transforms and options from user settings, and keeps
 * the command running. Each Copy click transforms the current selection and adds the copies.
 * Closing the form saves the settings back and ends the command, and cleanup closes the form if it
 * is still visible.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Windows.Forms;

using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public class CopyOffsetCommand : DrawCommandBase
    {
        /// <summary>
        /// Non-null while the form is open, so startup reuses it instead of opening a second one.
        /// </summary>
        private frmCopyOffset poForm;

        public override string Name => "CopyWithOffsetOrTransform";

        protected override void OnStartup()
        {
            if (poForm == null)
            {
                poForm = new frmCopyOffset();
                poForm.FormClosed += form_FormClosed;
                poForm.CopyClicked += PoForm_CopyClicked;
                poForm.ShiftXForm = new BrireLix.Spatial.AffineTransform(0, 0, 0);

                // Saved transforms are stored as text produced by ToString and read back through
                // Parse. An empty setting keeps the default assigned just above.
                string xform = Properties.Settings.Default.LastShiftTransform;
                if (!string.IsNullOrWhiteSpace(xform))
                {
                    poForm.ShiftXForm = BrireLix.Spatial.AffineTransform.Parse(new SqlString(xform));
                }

                poForm.GeneralXForm = new BrireLix.Spatial.VU.AffineTransformGroup();
                string gpxfrom = Properties.Settings.Default.LastTransformGroup;
                if (!string.IsNullOrWhiteSpace(gpxfrom))
                {
                    poForm.GeneralXForm = Spatial.VU.AffineTransformGroup.Parse(new SqlString(gpxfrom));
                }

                poForm.SelectCopied=Properties.Settings.Default.LastSelectCopy;

                poForm.IsShiftTransform=Properties.Settings.Default.LastWasShift;

                poForm.Manager = this.Manager;
                poForm.Show(Manager.ActiveScene);
            }

            // Keeps the command active after startup returns; it ends only from the form's
            // FormClosed handler.
            this.AutoEnd = false;
        }

        private void PoForm_CopyClicked(object sender, EventArgs e)
        {
            BrireLix.Spatial.AffineTransform tx;
            if (poForm.IsShiftTransform)
            {
                tx = poForm.ShiftXForm;
            }
            else
            { 
                // The group is recomputed on every click so that Result reflects its current
                // entries.
                poForm.GeneralXForm.ComputeResult();
                tx= poForm.GeneralXForm.Result;
            }

            // The selection is read fresh at each click, so the same form can copy different
            // features each time. For example, two highlighted lines yield two transformed copies.
            List<VU.Geometry> cc = this.Manager.HighlightedGeometries().Select(g => g.Transform(tx)).ToList();
            cc.ForEach(g => g.Tag = null); // removing parent link to original item
            if (poForm.SelectCopied)
            {
                // Originals are deselected before the copies are highlighted, so only the new
                // features stay selected.
                this.Manager.UnSelectAll();
                cc.ForEach(g => g.Highlighted = true);
            }
            this.AddNewGeometries(cc, "Copy with offset/Transform");

            Manager.RefreshScenes();
            if (poForm.SelectCopied)
            {
                // The change is announced only when the selection was actually replaced above.
                Manager.FireHighlightedChanged();
            }
        }

        private void form_FormClosed(object sender, FormClosedEventArgs e)
        {
            // These strings are what OnStartup parses next time, so ToString and Parse must stay
            // matched.
            Properties.Settings.Default.LastTransformGroup = poForm.GeneralXForm.ToString();
            Properties.Settings.Default.LastShiftTransform = poForm.ShiftXForm.ToString();
            Properties.Settings.Default.LastSelectCopy = poForm.SelectCopied;
            Properties.Settings.Default.LastWasShift = poForm.IsShiftTransform;
            Properties.Settings.Default.Save();

            FireOnEnded();
        }

        protected override void OnCleanup()
        {
            if (poForm != null && poForm.Visible)
            {
                // Closing the form runs form_FormClosed, which saves the settings and fires
                // OnEnded before the reference is cleared.
                poForm.Close();
            }
            poForm = null;
        }
    }
}
