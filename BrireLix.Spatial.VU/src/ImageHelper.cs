/*
 * Converts between System.Drawing images and the format names, bit depths, PNG bytes and Base64
 * text that the image extension methods work with, and builds cropped or pasted copies of images.
 * GetImageFormat and CheckFormat work as a pair: a name that GetImageFormat returns, including the
 * Guid text for an unlisted format, is accepted again by CheckFormat. CropImage and PasteImage
 * return new images and leave their inputs unchanged. ImageToString and ImageFromString round-trip
 * through PNG bytes, so the original encoding is not kept.
 */
using System;
using System.Linq;
using System.Drawing;

namespace BrireLix.Spatial.VU
{
    #region Image helper
    public static class ImageHelper
    {
        #region Generic calls
        /// <summary>
        /// Reads the pixel depth from the image's PixelFormat, so Format24bppRgb gives 24 and
        /// Format8bppIndexed gives 8, whatever file format the image came from.
        /// </summary>
        public static int GetBitsPerPixel(System.Drawing.Image image)
        {
            switch(image.PixelFormat)
            {
                case System.Drawing.Imaging.PixelFormat.Format1bppIndexed: return 1;
                case System.Drawing.Imaging.PixelFormat.Format4bppIndexed: return 4;
                case System.Drawing.Imaging.PixelFormat.Format8bppIndexed: return 8;
                case System.Drawing.Imaging.PixelFormat.Format16bppArgb1555: return 16;
                case System.Drawing.Imaging.PixelFormat.Format16bppGrayScale: return 16;
                case System.Drawing.Imaging.PixelFormat.Format16bppRgb555: return 16;
                case System.Drawing.Imaging.PixelFormat.Format16bppRgb565: return 16;
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb: return 24;
                case System.Drawing.Imaging.PixelFormat.Format32bppArgb: return 32;
                case System.Drawing.Imaging.PixelFormat.Format32bppPArgb: return 32;
                case System.Drawing.Imaging.PixelFormat.Format32bppRgb: return 32;
                case System.Drawing.Imaging.PixelFormat.Format48bppRgb: return 48;
                case System.Drawing.Imaging.PixelFormat.Format64bppArgb: return 64;
                case System.Drawing.Imaging.PixelFormat.Format64bppPArgb: return 64;
            }
            // A pixel format not listed above gives 0 rather than an exception, so callers must
            // treat 0 as unknown.
            return 0;
        }
        public static System.Drawing.Imaging.ImageFormat CheckFormat(string format)
        {
            const string additionalReasonAboutValidGuids = " Only Jpeg, Bmp, Exif, Gif, Icon, Png, Tiff, and Wmf can be specified as valid image formats";
            // Names are matched case-sensitively. Any other text must parse as a format Guid,
            // which matches what GetImageFormat returns for unlisted formats.
            if (string.Compare(format, "Jpeg") == 0)
                return System.Drawing.Imaging.ImageFormat.Jpeg;
            if (string.Compare(format, "Bmp") == 0)
                return System.Drawing.Imaging.ImageFormat.Bmp;
            if (string.Compare(format, "Emf") == 0)
                return System.Drawing.Imaging.ImageFormat.Emf;
            if (string.Compare(format, "Exif") == 0)
                return System.Drawing.Imaging.ImageFormat.Exif;
            if (string.Compare(format, "Gif") == 0)
                return System.Drawing.Imaging.ImageFormat.Gif;
            if (string.Compare(format, "Icon") == 0)
                return System.Drawing.Imaging.ImageFormat.Icon;
            if (string.Compare(format, "Png") == 0)
                return System.Drawing.Imaging.ImageFormat.Png;
            if (string.Compare(format, "Tiff") == 0)
                return System.Drawing.Imaging.ImageFormat.Tiff;
            if (string.Compare(format, "Wmf") == 0)
                return System.Drawing.Imaging.ImageFormat.Wmf;
            // The name checks above fall through for null too, because string.Compare with null
            // returns nonzero, and the Guid constructor then throws. Every parse failure is
            // rethrown as SpatialVUException with the underlying message appended.
            try
            {
                return new System.Drawing.Imaging.ImageFormat(new System.Guid(format));
            }
            catch (Exception ex)
            {
                throw new SpatialVUException("Trying to create windows metafile with unknown image type" + additionalReasonAboutValidGuids + ". Original Error = " + ex.Message);
            }
        }
        /// <summary>
        /// RawFormat describes how the image was decoded, and Exif is tested before Jpeg. A Bitmap
        /// built in memory has the MemoryBmp raw format, which is not listed here, so it yields
        /// Guid text.
        /// </summary>
        public static string GetImageFormat(System.Drawing.Image image)
        {
            if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Exif))
                return "Exif";
            if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                return "Bmp";
            if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Emf))
                return "Emf";
            if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                return "Gif";
            if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
                return "Icon";
            if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                return "Jpeg";
            if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
                return "Png";
            if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Tiff))
                return "Tiff";
            if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Wmf))
                return "Wmf";
            return image.RawFormat.Guid.ToString();
        }
        /// <summary>
        /// Callers pass width and height as right minus left and bottom minus top. With a 400 by
        /// 300 image, left 350 and width 100, the width is clipped to 50.
        /// </summary>
        public static Image CropImage(Image image, int left, int top, int width, int height)
        {
            // A start point past the edge gives null. The width and height are then clipped to the
            // image.
            if (left > image.Width)
                return null;
            if (top > image.Height)
                return null;
            if (width > image.Width - left)
                width = image.Width - left;
            if (height > image.Height - top)
                height = image.Height - top;
            // A new Bitmap in an indexed source PixelFormat cannot be drawn on with
            // Graphics.FromImage.
            var img = new Bitmap(width, height, (image.PixelFormat & System.Drawing.Imaging.PixelFormat.Indexed) != 0 ? System.Drawing.Imaging.PixelFormat.Format32bppArgb : image.PixelFormat);
            // Copying the source resolution gives the crop the same DPI as the image it came from.
            img.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            var g = Graphics.FromImage(img);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;


            // The source and destination rectangles are the same size, so pixels are copied one to
            // one into the top-left of the new bitmap.
            g.DrawImage(image, new Rectangle(0, 0, width, height),
                new Rectangle(left, top, width, height), GraphicsUnit.Pixel);
            // The Graphics object is released before the bitmap is handed back; the bitmap itself
            // belongs to the caller.
            g.Dispose();
            return img;
        }

        /// <summary>
        /// Callers supply alpha as a 0 to 255 value divided by 255. The source keeps its own size,
        /// and any part that falls outside the destination is clipped by the drawing.
        /// </summary>
        public static System.Drawing.Image PasteImage(System.Drawing.Image srcImage, System.Drawing.Image destImage, int left, int top, float alpha, System.Drawing.Color keyFrom, System.Drawing.Color keyTo)
        {
            int w;
            int h;
            var imageWidth = destImage.Width;
            var imageHeight = destImage.Height;
            w = srcImage.Width;
            h = srcImage.Height;

            // An offset past the destination edge returns an untouched copy. In every case the
            // result is a clone, never destImage itself.
            if (left > imageWidth)
                return destImage.Clone() as System.Drawing.Image;
            if (top > imageHeight)
                return destImage.Clone() as System.Drawing.Image;

            // Drawing goes onto a clone, so the caller's destination image is never modified.
            var ret = destImage.Clone() as System.Drawing.Image;
            using (var g = System.Drawing.Graphics.FromImage(ret))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                var imageAttributes = new System.Drawing.Imaging.ImageAttributes();
                // The alpha value is applied as a gamma setting.
                imageAttributes.SetGamma(alpha);
                // A key is applied only when either key colour has nonzero alpha, and the key
                // range used is keyFrom to keyTo.
                if (keyFrom.A != 0 || keyTo.A != 0)
                {
                    imageAttributes.SetColorKey(keyFrom, keyTo);
                }
                // The target rectangle has the source's own size, so there is no scaling. A 50 by
                // 40 source at (10, 20) covers x 10 to 60 and y 20 to 60.
                var r = new System.Drawing.Rectangle(left, top, w, h);
                g.DrawImage(srcImage, r, 0, 0, w, h, System.Drawing.GraphicsUnit.Pixel, imageAttributes);
                imageAttributes.Dispose();
                
                return ret;
            }
        }

        /// <summary>
        /// The memory stream is not disposed, because an image read with Image.FromStream needs its
        /// stream for as long as it is used.
        /// </summary>
        public static System.Drawing.Image ImageFromBytes(byte[] imageBytes)
        {
            return System.Drawing.Image.FromStream(new System.IO.MemoryStream(imageBytes));
        }
        /// <summary>
        /// PNG is always used here, whatever format the image was loaded from.
        /// </summary>
        static public byte[] ImageToByteArray(System.Drawing.Image imageIn)
        {
            var ms = new System.IO.MemoryStream();
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            // ToArray returns only the bytes that were written, unlike GetBuffer.
            return ms.ToArray();
        }
        /// <summary>
        /// The Base64 text holds PNG bytes, so ImageFromString gives back an image whose raw format
        /// is Png.
        /// </summary>
        static public string ImageToString(System.Drawing.Image image)
        {
            var byteImage = ImageToByteArray(image);
            return Convert.ToBase64String(byteImage);
        }
        static public System.Drawing.Image ImageFromString(string imageString)
        {
            var bytes = Convert.FromBase64String(imageString);
            return ImageFromBytes(bytes);
        }
        #endregion
    }
    #endregion
}
