/*
 * Opens folder or file dialogs for a layer's path text boxes, seeding each dialog from the box's
 * trimmed text. Paths pass through the Layer in both directions: ExpandPath or GetFullFilePath
 * turns the stored text into the dialog's starting path, and ContractPath or GetPartialPath turns
 * the selection back into the stored form.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    public static class FileBrowseHandler
    {
        public static void BrowseFolder(string description, BrireLix.Spatial.VU.Layer layer, TextBox control)
        {
            using (FolderBrowserDialog g = new FolderBrowserDialog())
            {
                g.Description = description;
                g.SelectedPath = layer.ExpandPath(control.Text.Trim());
                // The text box is written only when the user confirms with OK, so Cancel leaves
                // its text unchanged.
                if (g.ShowDialog() == DialogResult.OK)
                {
                    control.Text = layer.ContractPath(g.SelectedPath);
                }
            }

        }
        
        /// <summary>
        /// Both conversions also take baseControl's trimmed text, so the stored result depends on
        /// what that box holds at the moment of browsing.
        /// </summary>
        public static void BrowseFile(string description, string filter, BrireLix.Spatial.VU.Layer layer, TextBox control, TextBox baseControl)
        {
            using (OpenFileDialog g = new OpenFileDialog())
            {
                g.Title = description;
                g.FileName = layer.GetFullFilePath(baseControl.Text.Trim(), control.Text.Trim());
                g.Filter = filter;
                if (g.ShowDialog() == DialogResult.OK)
                {
                    control.Text = layer.GetPartialPath(baseControl.Text.Trim(), g.FileName);
                }
            }
        }
        
        
        
        public static void BrowseFile(string description, string filter, BrireLix.Spatial.VU.Layer layer, TextBox control)
        {
            using (OpenFileDialog g = new OpenFileDialog())
            {
                g.Title = description;
                g.FileName = layer.ExpandPath(control.Text.Trim());
                g.Filter = filter;
                if (g.ShowDialog() == DialogResult.OK)
                {
                    control.Text = layer.ContractPath(g.FileName);
                }
            }
        }
    }
}
