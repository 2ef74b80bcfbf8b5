/*
 * Exports the focused scene as a raster image at a resolution the user picks. OnStartup first asks
 * for a DPI, then for a target file. It scales the scene's pixel size by the ratio of the chosen
 * DPI to the scene's current DPI, renders a picture at that size, and saves it in the format that
 * matches the file extension.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Forms.Draw;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Presentation.Commands
{
    public class ExportAsImageCommand : CommandHandlerBase
    {
        public ExportAsImageCommand() { }

        protected override void OnStartup()
        {
            var dpiForm = new frmDpi();
            if (dpiForm.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            var saveFileDialog = new SaveFileDialog
            {
                Filter     = "Bitmap(*.bmp)|*.bmp|GIF(*.gif)|*.gif|JPEG(*.jpg)|*.jpg|PNG(*.png)|*.png",
                DefaultExt = "png"
            }; // png is used as default
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                int orgDpi = (int)Manager.FocusedScene.DPIX;
                // Multiplying before dividing keeps integer precision; e.g. an 800 px wide scene
                // at 96 DPI exported at 300 DPI gives 800*300/96 = 2500 px.
                int width  = Manager.FocusedScene.Width * dpiForm.DPI / orgDpi;
                int height = Manager.FocusedScene.Height * dpiForm.DPI / orgDpi;

                var bmp = Manager.FocusedScene.GetPicture(width, height, dpiForm.DPI, dpiForm.DPI);
                try
                {
                    var ext = System.IO.Path.GetExtension(saveFileDialog.FileName).ToLowerInvariant();
                    // The extension is lower-cased first, so ".JPG" also selects Jpeg; any other
                    // extension, or none, falls back to Png.
                    var format = ext == ".bmp" ? ImageFormat.Bmp
                               : ext == ".gif" ? ImageFormat.Gif
                               : ext == ".jpg" || ext == ".jpeg" ? ImageFormat.Jpeg
                               : ImageFormat.Png;
                    bmp.Save(saveFileDialog.FileName, format);
                }
                catch (Exception x)
                {
                    System.Windows.Forms.MessageBox.Show("Error saving file: " + x.Message);
                }
                finally
                {
                    // The bitmap is disposed whether or not the save succeeded; save errors are
                    // shown in a message box and not rethrown.
                    bmp.Dispose();
                }
            }

            base.FireOnEnded();
        }
    }
}
