using System;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;

namespace BrireLix.Spatial.VU
{
    public static class GridZExtensions
    {
        /// <summary>
        /// Build an image representation from the grid.  This is the input to some API functions
        /// </summary>
        public static unsafe void BuildImage(this GridZ grid, int zIndex = 0)
        {
            var gridVariable = grid.ColourVariable as GridVariable<int>;
            if (gridVariable == null)
            {
                // A grid without an int colour variable ends up with no image rather than keeping
                // an old one.
                grid.Image = null;
                return;
            }
            var bmp = new System.Drawing.Bitmap(grid.NX, grid.NY, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var data = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            for (int j = 0; j < grid.NY; j++)
            {
                // Grid row j is written to bitmap row NY-1-j, because grid rows count upward while
                // bitmap rows count down from the top. With NY 10, grid row 0 lands on bitmap row
                // 9.
                var row = (int*)(data.Scan0 + (grid.NY - j - 1) * data.Stride).ToPointer();
                for (int i = 0; i < grid.NX; i++)
                    *row++ = gridVariable.Data[i, j, zIndex];
            }
            bmp.UnlockBits(data);
            grid.Image = bmp;
        }
        /// <summary>
        /// Save the image representation as an actual file
        /// </summary>
        /// <param name="fileName">destination file name, note that the format is inferred by the extension, e.g. filename.bmp will be saved as BMP format</param>
        public static void SaveAsImage(this GridZ grid, string fileName)
        {
            var image = grid.Image as System.Drawing.Image;
            if (image == null)
                throw new SpatialVUException("No image available");
            image.Save(fileName);
            // The reference point is moved by one grid row vector per row count, and by half a
            // cell in x and in y, so it lands on a cell centre and not on a corner.
            SaveLocationData(fileName, grid.BasePoint3D + grid.Vy3D * grid.NY + (grid.Vx3D / 2) - grid.Vy3D / 2, grid.Vx3D, grid.Vy3D);
        }
        /// <summary>
        /// GUI function to save an image representation as an actual file
        /// </summary>
        public static void PromptAndSave(this GridZ grid)
        {
            var dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.AutoUpgradeEnabled = true;
            dlg.Filter = "Bitmaps (*.bmp, *.gif, *.jpg, *.png, *.tif)|*.bmp;*.gif;*.jpg;*.png;*.tif|" + "All files (*.*)|*.*";
            dlg.DefaultExt = "jpg";
            dlg.Title = "Save block model as image";
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                using (var wc = new WaitCursor(null))
                {
                    try
                    {
                        grid.SaveAsImage(dlg.FileName);
                    }
                    catch (Exception ex)
                    {
                        // Save errors are shown to the user and not rethrown, so the caller cannot
                        // tell whether the save succeeded.
                        System.Windows.Forms.MessageBox.Show("Error saving image: " + ex.Message);
                    }
                }
            }
        }

        public static string InfoFile(string path)
        {
            string ext = string.Empty;
            // The extension is matched after lowercasing. An unlisted extension makes this return
            // null.
            switch (System.IO.Path.GetExtension(path.ToLower()))
            {
                case ".jpg":
                case ".jpeg": ext = ".jwx"; break;
                case ".bmp": ext = ".bwx"; break;
                case ".gif": ext = ".gwx"; break;
                case ".png": ext = ".pwx"; break;
                case ".tif":
                case ".tiff": ext = ".twx"; break;
            }
            return ext == string.Empty ? null : System.IO.Path.ChangeExtension(path, ext);
        }
        /// <summary>
        /// Save the location data used by MapInfo to geo-reference an image
        /// </summary>
        /// <param name="imagePath">path to image</param>
        /// <param name="p">physical world coordinates of the base corner of the image (i.e. the (0,0) pixel)</param>
        /// <param name="vx">physical world width of an image pixel</param>
        /// <param name="vy">physical world height of an image pixel</param>
        public static void SaveLocationData(string imagePath, SPoint3D p, SPoint3D vx, SPoint3D vy)
        {
            var infoFilePath = InfoFile(imagePath);
            // When every Z is zero and the extension is listed, a six-value file is written, with the Y terms negated to suit
            // image rows that increase downwards. Otherwise the full 3D points go to a ".wxp" file
            // beside the image.
            if (p.Z == 0 && vx.Z == 0 && vy.Z == 0)
            {
                if (infoFilePath != null)
                    File.WriteAllText(infoFilePath, vx.X.ToString(CultureInfo.InvariantCulture) + ", " + (-vx.Y).ToString(CultureInfo.InvariantCulture) + ", " + vy.X.ToString(CultureInfo.InvariantCulture) + ", " + (-vy.Y).ToString(CultureInfo.InvariantCulture) + ", " + p.X.ToString(CultureInfo.InvariantCulture) + ", " + p.Y.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                infoFilePath = imagePath + ".wxp";
                File.WriteAllText(infoFilePath, p.ToString() + ", " + vx.ToString() + ", " + vy.ToString());
            }
        }
    }
}
