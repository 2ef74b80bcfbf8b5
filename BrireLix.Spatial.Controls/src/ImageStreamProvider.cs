/*
 * Supplies PNG image streams for URIs that a DevExpress Office document refers to. A URI that
 * starts with the FileFunctions query prefix names a column of the given DataRow, and an Image
 * found in that column is encoded. Any other URI, a missing column or a value that is not an Image
 * yields the default bitmap from ImageResources.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DevExpress.Office.Services;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public class ImageStreamProvider : IUriStreamProvider
    {
        private DataRow sourceDr;

        public ImageStreamProvider(DataRow sourceDr)
        {
            this.sourceDr = sourceDr;
        }

        private static readonly string prefix = FileFunctions.QUERY_REF_CHARACTER;

        public Stream GetStream(string uri)
        {
            Image img = ImageResources.GetBitmap036();
            uri = uri.Trim();
            if (uri.StartsWith(prefix))
            {
                string colName = uri.Substring(prefix.Length).Trim();
                if (sourceDr != null && sourceDr.Table.Columns.Contains(colName))
                {
                    Image retrObj = sourceDr[colName] as Image;
                    if (retrObj != null)
                    {
                        img = retrObj;
                    }
                }
            }
            
            // The lock keeps two concurrent GetStream calls from saving the same Image instance at
            // once.
            lock (img)
            {
                // The stream is returned still open and positioned at its start; the caller owns it.
                MemoryStream content = new MemoryStream();
                img.Save(content, ImageFormat.Png);
                content.Position = 0;
                return content;
            }
        }
    }
}
