/*
 * Shared helpers that let a settings panel browse for a folder or file, starting the dialog from a
 * text box and writing the choice back. Paths go to the dialog through the layer's expand or
 * full-path method and come back through the matching contract or partial-path method. The text
 * box therefore holds the layer's stored form rather than the absolute path the dialog returns.
 */
using BrireLix.Spatial.VU;
using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    public static class FileBrowseHandler
    {
        public static void BrowseFolder(string description, Layer layer, TextBox control)
        {
            using (FolderBrowserDialog cd = new FolderBrowserDialog())
            {
                cd.Description = description;
                cd.SelectedPath = layer.ExpandPath(control.Text.Trim());
                // Cancelling leaves the text box unchanged.
                if (cd.ShowDialog() == DialogResult.OK)
                {
                    control.Text = layer.ContractPath(cd.SelectedPath);
                }
            }
        }

        /// <summary>
        /// For a file stored relative to the base folder held in a second text box.
        /// </summary>
        public static void BrowseFile(string description, string filter, Layer layer, TextBox control, TextBox baseControl)
        {
            using (OpenFileDialog od = new OpenFileDialog())
            {
                od.Title = description;
                od.FileName = layer.GetFullFilePath(baseControl.Text.Trim(), control.Text.Trim());
                od.Filter = filter;
                if (od.ShowDialog() == DialogResult.OK)
                {
                    control.Text = layer.GetPartialPath(baseControl.Text.Trim(), od.FileName);
                }
            }
        }

        public static void BrowseFile(string description, string filter, Layer layer, TextBox control)
        {
            using (OpenFileDialog od = new OpenFileDialog())
            {
                od.Title = description;
                od.FileName = layer.ExpandPath(control.Text.Trim());
                od.Filter = filter;
                if (od.ShowDialog() == DialogResult.OK)
                {
                    control.Text = layer.ContractPath(od.FileName);
                }
            }
        }
    }
}
