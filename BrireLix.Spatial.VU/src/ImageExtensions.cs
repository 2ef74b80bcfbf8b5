/*
 * Links the Image2D and Image3D geometries to System.Drawing. The static constructor puts
 * CheckImage(ref …) in slot 0 of each type's ImageToBufferConverter, which turns a decoded image
 * object into encoded bytes or bytes back into an image. The extension methods first decode any
 * pending ImageData into Image through the private CheckImage overloads, then report bits per
 * pixel, save, crop or paste. Crop and paste return a new geometry whose base point and axis
 * vectors come from the source, so the result stays geo-referenced.
 */
using System.Drawing;

namespace BrireLix.Spatial.VU
{
    public static class ImageExtensions
    {
        /// <summary>
        /// Runs before any member of this class is first used, so the converters are in place once
        /// any extension method is called.
        /// </summary>
        static ImageExtensions()
        {
            SetupDelegates();
        }

        public static void SetupDelegates()
        {
            // Slot 0 is overwritten, so calling SetupDelegates again replaces these entries and
            // does not add new ones.
            Image3D.ImageToBufferConverter[0] = new Image3D.ImageToBufferDelegate(CheckImage);
            Image2D.ImageToBufferConverter[0] = new Image2D.ImageToBufferDelegate(CheckImage);
        }

        /// <summary>
        /// Each call works in one direction. If an image exists but there are no bytes, the image
        /// is encoded into data. If bytes exist, they are decoded into a new image, and format,
        /// width and height are set from it, even when an image was already present. With both
        /// null, nothing changes.
        /// </summary>
        private static void CheckImage(ref object image, ref byte[] data, ref string format, ref int width, ref int height)
        {
            if (image != null && data == null)
            {
                using (var memStream = new System.IO.MemoryStream())
                {
                    // format is taken from the source image, while the bytes written below are
                    // always PNG.
                    if (string.IsNullOrEmpty(format))
                    {
                        format = ImageHelper.GetImageFormat(image as System.Drawing.Image);
                    }
                    // The temporary copy is disposed at once; the source image is not disposed
                    // here.
                    using (var bm = new Bitmap(image as System.Drawing.Image))
                    {
                        bm.Save(memStream, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    // ToArray copies only the bytes of the PNG that was written.
                    data = memStream.ToArray();
                }
            }
            else if (data != null)
            {
                var memStream = new System.IO.MemoryStream(data);
                {
                    // Image.FromStream expects its stream to stay open for the image's lifetime,
                    // so this stream is left open for the image to use.
                    image = System.Drawing.Image.FromStream(memStream);
                    // width and height are set only in this decoding branch; the encoding branch
                    // leaves them as passed.
                    format = ImageHelper.GetImageFormat(image as System.Drawing.Image);
                    width = (image as System.Drawing.Image).Width;
                    height = (image as System.Drawing.Image).Height;
                }
            }
        }

        #region Image3D methods
        /// <summary>
        /// Any pending ImageData is decoded before the pixel format is read.
        /// </summary>
        public static int GetBitsPerPixel(this Image3D theImage)
        {
            CheckImage(theImage);
            return ImageHelper.GetBitsPerPixel(theImage.Image as System.Drawing.Image);
        }

        /// <summary>
        /// Width and height come from the given image. CheckFormat's return value is discarded
        /// here, and storeFormat is stored exactly as given.
        /// </summary>
        public static Image3D LoadImage(string storeFormat, SPoint3D location, SPoint3D vx, SPoint3D vy, System.Drawing.Image image, int srid)
        {
            var g = new Image3D
            {
                BasePoint3D = location, Vx3D = vx, Vy3D = vy, SRID = srid,
                ImageWidth = image.Width, ImageHeight = image.Height,
                Image = image
            };
            ImageHelper.CheckFormat(storeFormat);
            g.ImageType = storeFormat;
            return g;
        }

        /// <summary>
        /// Save the image component to an external file
        /// </summary>
        /// <param name="storeFormat"></param>
        /// <param name="path"></param>
        /// <returns>Whether the format was valid</returns>
        public static bool SaveImage(this Image3D theImage, string storeFormat, string path)
        {
            CheckImage(theImage);
            // A blank or whitespace-only format falls back to the image's own detected format.
            if(string.IsNullOrWhiteSpace(storeFormat))
            {
                storeFormat = ImageHelper.GetImageFormat(theImage.Image as System.Drawing.Image);
            }
            (theImage.Image as System.Drawing.Image).Save(path, ImageHelper.CheckFormat(storeFormat));
            return true;
        }
        /// <summary>
        /// Decodes ImageData once and clears it, so Image becomes the only copy and later calls do
        /// nothing. Either Image or ImageData must be set, because a null ImageData makes the
        /// MemoryStream constructor throw. The stream stays open, as Image.FromStream needs.
        /// </summary>
        private static void CheckImage(this Image3D image)
        {
            if(image.Image == null)
            {
                var img = System.Drawing.Image.FromStream(new System.IO.MemoryStream(image.ImageData));
                image.ImageData = null;
                image.Image = img;
            }
        }
        /// <summary>
        /// right and bottom are exclusive pixel edges, with row 0 at the top, while Vy runs up from
        /// the base point. For that reason the base moves along Vy by the share of rows below the
        /// crop. For a 100×200 source cropped to (10,50)-(60,150), the result is 50×100 with base
        /// Location + Vx·0.1 + Vy·0.25 and axes Vx·0.5 and Vy·0.5.
        /// </summary>
        public static Image3D CropImage(this Image3D theImage, int left, int top, int right, int bottom)
        {
            CheckImage(theImage);
            var bm = new Image3D
            {
                Image = ImageHelper.CropImage(theImage.Image as System.Drawing.Image, left, top, right - left, bottom - top)
                ,
                ImageData = null
            };
            bm.ImageWidth = (bm.Image as System.Drawing.Image).Width;
            bm.ImageHeight = (bm.Image as System.Drawing.Image).Height;
            bm.ImageType = theImage.ImageType;
            bm.SRID = theImage.SRID;

            // The scale factors use the result's actual dimensions, as returned by
            // ImageHelper.CropImage.
            var rx = (double)bm.ImageWidth / (double)theImage.ImageWidth;
            var ry = (double)bm.ImageHeight / (double)theImage.ImageHeight;

            bm.BasePoint3D = theImage.Location
                + theImage.Vx3D * ((double)left / (double)theImage.ImageWidth)
                + theImage.Vy3D * ((double)(theImage.ImageHeight - bottom) / (double)theImage.ImageHeight);
            bm.Vx3D = theImage.Vx3D * rx;
            bm.Vy3D = theImage.Vy3D * ry;

            return bm;
        }

        /// <summary>
        /// rhs must be an Image3D. alpha on a 0 to 255 scale is mapped to 0 to 1 for
        /// ImageHelper.PasteImage, so 128 becomes about 0.502. The result copies the target's SRID,
        /// type, base point and axis vectors, so it covers the same ground as the target.
        /// </summary>
        public static Image3D PasteImage(this Image3D theImage, Geometry rhs, int left, int top, int alpha, System.Drawing.Color keyFrom, System.Drawing.Color keyTo)
        {
            if ( !(rhs is Image3D) )
                throw new SpatialVUException("Trying to paste unknown image type onto Image3D");
            var sourceImage = rhs as Image3D;
            CheckImage(theImage);
            CheckImage(sourceImage);
            var bm = new Image3D
            {
                Image = ImageHelper.PasteImage(sourceImage.Image as System.Drawing.Image, theImage.Image as System.Drawing.Image, left, top, (float)alpha / 255.0f, keyFrom, keyTo)
            };
            bm.ImageWidth = (bm.Image as System.Drawing.Image).Width;
            bm.ImageHeight = (bm.Image as System.Drawing.Image).Height;
            bm.ImageType = theImage.ImageType;
            bm.SRID = theImage.SRID;
            bm.BasePoint3D = theImage.BasePoint3D;
            bm.Vx3D = theImage.Vx3D;
            bm.Vy3D = theImage.Vy3D;
            return bm;
        }
        #endregion

        #region Image2D methods
        public static int GetBitsPerPixel(this Image2D theImage)
        {
            CheckImage(theImage);
            return ImageHelper.GetBitsPerPixel(theImage.Image as System.Drawing.Image);
        }

        /// <summary>
        /// Same as the Image3D overload, using 2D points.
        /// </summary>
        public static Image2D LoadImage(string storeFormat, SPoint2D location, SPoint2D vx, SPoint2D vy, System.Drawing.Image image, int srid)
        {
            var g = new Image2D
            {
                BasePoint = location, Vx = vx, Vy = vy, SRID = srid,
                ImageWidth = image.Width, ImageHeight = image.Height,
                Image = image
            };
            ImageHelper.CheckFormat(storeFormat);
            g.ImageType = storeFormat;
            return g;
        }

        /// <summary>
        /// Save the image component to an external file
        /// </summary>
        /// <param name="storeFormat"></param>
        /// <param name="path"></param>
        /// <returns>Whether the format was valid</returns>
        public static bool SaveImage(this Image2D theImage, string storeFormat, string path)
        {
            // Unlike the Image3D overload, a blank storeFormat is passed to CheckFormat as it is,
            // with no fallback to the image's own format.
            CheckImage(theImage);
            (theImage.Image as System.Drawing.Image).Save(path, ImageHelper.CheckFormat(storeFormat));
            return true;
        }
        /// <summary>
        /// Same lazy decode as the Image3D overload, with the same need for Image or ImageData to
        /// be set.
        /// </summary>
        private static void CheckImage(this Image2D image)
        {
            if (image.Image == null)
            {
                var img = System.Drawing.Image.FromStream(new System.IO.MemoryStream(image.ImageData));
                image.ImageData = null;
                image.Image = img;
            }
        }
        public static Image2D CropImage(this Image2D theImage, int left, int top, int right, int bottom)
        {
            CheckImage(theImage);
            var bm = new Image2D();
            var img = ImageHelper.CropImage(theImage.Image as System.Drawing.Image, left, top, right - left, bottom - top);
            bm.ImageData = null;
            bm.Image = img;
            bm.ImageWidth = img.Width;
            bm.ImageHeight = img.Height;
            bm.ImageType = theImage.ImageType;
            bm.SRID = theImage.SRID;

            var rx = (double)bm.ImageWidth / (double)theImage.ImageWidth;
            var ry = (double)bm.ImageHeight / (double)theImage.ImageHeight;

            // Location is projected to 2D; the offsets and scaling follow the Image3D crop.
            bm.BasePoint = theImage.Location.Project()
                + theImage.Vx * ((double)left / (double)theImage.ImageWidth)
                + theImage.Vy * ((double)(theImage.ImageHeight - bottom) / (double)theImage.ImageHeight);
            bm.Vx = theImage.Vx * rx;
            bm.Vy = theImage.Vy * ry;

            return bm;
        }

        public static Image2D PasteImage(this Image2D theImage, Geometry rhs, int left, int top, int alpha, System.Drawing.Color keyFrom, System.Drawing.Color keyTo)
        {
            // The type check below throws for a null rhs or any non-Image2D, before src is used.
            Image2D src = rhs as Image2D;
            if (!(rhs is Image2D))
                throw new SpatialVUException("Trying to paste unknown image type onto Image2D");
            CheckImage(theImage);
            CheckImage(src);
            var bm = new Image2D();
            var img = ImageHelper.PasteImage(src.Image as System.Drawing.Image, theImage.Image as System.Drawing.Image, left, top, (float)alpha / 255.0f, keyFrom, keyTo);
            bm.ImageData = null;
            bm.Image = img;
            bm.ImageWidth = img.Width;
            bm.ImageHeight = img.Height;
            bm.ImageType = theImage.ImageType;
            bm.SRID = theImage.SRID;
            bm.BasePoint = theImage.BasePoint;
            bm.Vx = theImage.Vx;
            bm.Vy = theImage.Vy;
            return bm;
        }
        #endregion
    }
}
