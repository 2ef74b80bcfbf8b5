using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils.Serializing;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Design;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Paint;
using DevExpress.Utils.Paint;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Menu;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Saving
{
    /// <summary>
    /// A method to tell the workspace to synchronize its open views and datasets with the files
    /// </summary>
    public static class Saving
    {
        /// <summary>
        /// A method that can be called to refresh view members
        /// </summary>
        /// <param name="fileName"></param>
        public delegate void NotifySavedDelegate(string fileName);

        /// <summary>
        /// An event that will be fired when a value is saved with a new file name
        /// </summary>
        public static event NotifySavedDelegate FileSaved;

        public static void FireFileSaved(string fileName)
        {
            FileSaved?.Invoke(fileName);
        }

        /// <summary>
        /// A utility method to prompt a user to save this data layer wherever they like, and in the format they want, 
        /// then perform the actual saving process to the selected file name
        /// </summary>
        /// <param name="ds">The dataset that is being saved to disk</param>
        /// <param name="targetIndex">The initial index to set Filters at </param>
        /// <param name="bounds">The filtering bounding box for this save</param>
        public static void PromptAndSaveAsData(int targetIndex, BrireLix.Spatial.VU.Layer ds, BoundingBox? bounds, string projectionWKT = "")
        {
            var sfd = new System.Windows.Forms.SaveFileDialog();
            var filename = ds.Description;
            // A trailing ".rvt" is removed from the suggested name so the extension of the chosen
            // format can be added instead.
            if (filename.Length > 4 && filename.IndexOf(".rvt") == filename.Length - 4) filename = filename.Substring(0, filename.Length - 4);
            sfd.FileName = filename;
            sfd.AutoUpgradeEnabled = true;


            // Filter indices here are 1-based, so Targets is read at index minus one throughout.
            int filterIndex = BrireLix.Spatial.VU.Saving.FilterIndex("All Files (*.*)|*.*");
            // A protected layer is offered only the single "All Files" target, and the user cannot
            // pick another format.
            if (ds.Protection.IsProtected)
            {
                sfd.Filter = BrireLix.Spatial.VU.Saving.Targets[filterIndex - 1].FilterString();
                sfd.FilterIndex = 0;
            }
            else
            {
                sfd.Filter = BrireLix.Spatial.VU.Saving.FilterString();
                sfd.FilterIndex = targetIndex;
            }

            sfd.AddExtension = true;
            sfd.Title = "Select the Output File";
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string selectedFile = sfd.FileName;
                int fIndex = sfd.FilterIndex;
                // For a protected layer the translator always comes from the "All Files" target,
                // whatever the dialog returned.
                if (ds.Protection.IsProtected) fIndex = filterIndex; // force use of the filter index for the traqnslator, regardless of the User selection on the Save Dialog

                // An index outside 1..Targets.Count means no translator exists for the choice, and
                // nothing is saved.
                if (fIndex >= 1 && fIndex <= BrireLix.Spatial.VU.Saving.Targets.Count)
                {
                    var dlg = new frmSaveFileDataAs() { ShowPrimaryKey = false };
                    // The target's mandatory field list is reset and rebound to this layer before
                    // the options dialog reads it, so fields from an earlier save do not carry
                    // over.
                    BrireLix.Spatial.VU.Saving.Targets[fIndex - 1].MandatoryFields.Reset();
                    BrireLix.Spatial.VU.Saving.Targets[fIndex - 1].MandatoryFields.DataSource = ds;
                    dlg.TargetFields = BrireLix.Spatial.VU.Saving.Targets[fIndex - 1].MandatoryFields;

                    dlg.Text = "Save Data Options: " + BrireLix.Spatial.VU.Saving.Targets[fIndex - 1].Description;
                    var dlgResult = dlg.ShowDialog();
                    dlg.Dispose();
                    if (dlgResult == DialogResult.OK)
                    {
                       
                        if (BrireLix.Spatial.VU.Saving.Targets[fIndex - 1].Handler == null)
                        {
                            System.Windows.Forms.MessageBox.Show("Missing Save Target, contact send supplier",
                                "Save Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            sfd.Dispose();
                            return;
                        }
                        else
                        {
                            try
                            {
                                Cursor.Current = Cursors.WaitCursor;
                                BrireLix.Spatial.VU.Saving.Targets[fIndex - 1].Handler.Invoke(selectedFile, BrireLix.Spatial.VU.Saving.Targets[fIndex - 1], ds, bounds, projectionWKT);
                                // Listeners hear of the save only after the handler returns
                                // without throwing.
                                if (FileSaved != null) FileSaved(selectedFile);
                            }
                            catch (System.Exception ex)
                            {
                                // A failed save is shown to the user and not rethrown, and the
                                // wait cursor is still restored in finally.
                                System.Windows.Forms.MessageBox.Show("Problem saving file: " + ex.Message, "Save Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                            }
                            finally
                            {
                                Cursor.Current = Cursors.Default;

                            }
                        }

                    }

                    // The last used format is remembered even if the options dialog was cancelled.
                    Properties.Settings.Default.LastSaveIndex = sfd.FilterIndex;
                    Properties.Settings.Default.Save();
                }
                else System.Windows.Forms.MessageBox.Show("Selected file format not currently supported");
            }
            sfd.Dispose();
        }



    }
}
