using System;
using System.Collections.Generic;
using System.Drawing;

namespace BrireLix.Spatial.VU
{
    /// <summary>
    /// The images a line layer repeats along a polyline in device coordinates (its legend swatch): the
    /// layer places them from the start every image gap (Layer.GetImageItems); those whose position lies
    /// outside the drawing clip, widened by the image margin, are dropped.
    /// </summary>
    internal class ImagePolyline
    {
        internal readonly List<ImageItem> items_ = new List<ImageItem>();

        public ImagePolyline(Layer layer, System.Drawing.Point[] coords, ImageWrapper image, Rectangle graphicsClip, double dpi, float imageMargin)
        {
            if (coords == null || coords.Length == 0)
                return;
            var clip = RectangleF.Inflate(graphicsClip, imageMargin, imageMargin);
            var points = Array.ConvertAll(coords, p => new System.Windows.Point(p.X, p.Y));
            foreach (ImageItem ii in layer.GetImageItems(points, image, graphicsClip, dpi, imageMargin))
            {
                if (clip.Contains(ii.Position))
                    items_.Add(ii);
            }
        }
    }
}
