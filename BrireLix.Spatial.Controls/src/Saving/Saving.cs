/*
 * Runs the whole save-as flow for a layer. A file dialog chooses the name and format from the
 * registered save targets, a second form confirms that target's mandatory fields against the
 * layer, and the target's handler writes the file. Protected layers are held to the spatial
 * format, both in the dialog filter and in the index used afterwards. After a successful write the
 * static FileSaved event is raised. The dialog's filter index is stored in the user settings
 * whether or not the field form was confirmed.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Saving
{
    // Saving - A utility class to manage instances of SaveTarget
    // This class obtains the current collection of SaveTarget instances
    // that have been registered with the main form
    public static class Saving
    {

        public delegate void NotifySavedDelegate(string fileName);

        public static event NotifySavedDelegate FileSaved;

        /// <summary>
        /// This function can be devolved to the target save handlers as a call-back
        /// </summary>
        /// <param name="fileName"></param>
        public static void FireFileSaved(String fileName)
        {
            // Raising does nothing when no handler has subscribed.
            FileSaved?.Invoke(fileName);
        }

        // PromptAndSaveAsData
        // Prompts for a new file name and saves the data based on the extension of a user-selected filename
        // If the data is protected, it can only be saved in spatial format
        public static void PromptAndSaveAsData(int targetIndex, Layer ds, BoundingBox? bounds, String projectionWKT = "")
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            String originalDescription = ds.Description;
            // The suffix is cut only when the first dot sits four characters from the end:
            // "roads.shp" (length 9, dot at 5) becomes "roads", while "my.roads.shp" is left as it
            // is because its first dot is at 2.
            if (originalDescription.Length > 4)
            {
                // You will need to remove the extension if its already there
                if (originalDescription.IndexOf(".") == originalDescription.Length - 4)
                {
                    originalDescription = originalDescription.Substring(0, originalDescription.Length - 4);
                }
            }

            saveFileDialog.FileName = originalDescription;
            saveFileDialog.AutoUpgradeEnabled = true;
            // Get the filter index for spatial data (remember it's 1 based)
            int spatialFilterIndex = BrireLix.Spatial.VU.Saving.SaveTargets.FilterIndex("*.svu");

            if (ds.Protection.IsProtected)
            {
                // If the data is protected, we can't save it as anything else other than svu
                saveFileDialog.Filter = BrireLix.Spatial.VU.Saving.SaveTargets.Targets[spatialFilterIndex - 1].FilterString();
                saveFileDialog.FilterIndex = 0;
            }
            else
            {
                // If you can save as a different save type, make sure that the next save dialog uses
                // the save type previously selected by the user passed in as a parameter
                saveFileDialog.Filter = BrireLix.Spatial.VU.Saving.SaveTargets.FilterString();
                saveFileDialog.FilterIndex = targetIndex;
            }
            saveFileDialog.AddExtension = true;
            saveFileDialog.Title = "Choose file to save data to";

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                String fileName = saveFileDialog.FileName;
                int filterIndex = saveFileDialog.FilterIndex;
                // Whatever the dialog reports, a protected layer is saved through the spatial
                // target, since its dialog offered only that one filter.
                if (ds.Protection.IsProtected)
                {
                    filterIndex = spatialFilterIndex;
                }
                // Create a frmSaveFileDataAs to confirm any additional parameters that may be required for the save
                if ((filterIndex >= 1) && (filterIndex <= BrireLix.Spatial.VU.Saving.SaveTargets.Targets.Count))
                {
                    // Show a form that lets you edit the table field definitions
                    frmSaveFileDataAs frmSave = new frmSaveFileDataAs();
                    frmSave.ShowPrimaryKey = false;
                    // The target's MandatoryFields object is reused across saves; it is reset and
                    // then given this layer as its data source before the form edits it.
                    BrireLix.Spatial.VU.Saving.SaveTargets.Targets[filterIndex - 1].MandatoryFields.Reset();
                    BrireLix.Spatial.VU.Saving.SaveTargets.Targets[filterIndex - 1].MandatoryFields.DataSource = ds;
                    frmSave.TargetFields = BrireLix.Spatial.VU.Saving.SaveTargets.Targets[filterIndex - 1].MandatoryFields;
                    frmSave.Text = "Save as " + BrireLix.Spatial.VU.Saving.SaveTargets.Targets[filterIndex - 1].Description;
                    DialogResult saveResult = frmSave.ShowDialog();
                    frmSave.Dispose();
                    if (saveResult == DialogResult.OK)
                    {
                        // A target may be registered without a handler; that case is reported and
                        // returns before the last format is remembered.
                        if (BrireLix.Spatial.VU.Saving.SaveTargets.Targets[filterIndex - 1].Handler == null)
                        {
                            MessageBox.Show("This option is not supported", "Unable to save",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            saveFileDialog.Dispose();
                            return;
                        }
                        else
                        {
                            try
                            {
                                // The wait cursor is restored in finally, so it also resets when
                                // the handler throws; any exception is shown as a message rather
                                // than propagated, and FileSaved then does not fire.
                                Cursor.Current = Cursors.WaitCursor;
                                BrireLix.Spatial.VU.Saving.SaveTargets.Targets[filterIndex - 1]
                                    .Handler.Invoke(fileName,
                                                    BrireLix.Spatial.VU.Saving.SaveTargets.Targets[filterIndex - 1],
                                                    ds, bounds, projectionWKT);
                                FileSaved?.Invoke(fileName);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Error: " + ex.Message, "Unable to save",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            finally
                            {
                                Cursor.Current = Cursors.Default;
                            }
                        }
                    }
                    // The dialog's 1-based filter index is kept so that it can be passed back as
                    // targetIndex next time, as the unprotected branch above expects.
                    Properties.Settings.Default.LastSaveIndex = saveFileDialog.FilterIndex;
                    Properties.Settings.Default.Save();
                }
                else
                {
                    MessageBox.Show("Unknown file type");
                }
            }
            saveFileDialog.Dispose();
        }
    }
}
