/*
 * Chooses a server-friendly image size for a window from a fixed list of seven sizes. Width and
 * Height each sort the list by width plus height and return the first size whose Exceeding test
 * passes against the window size. When none passes, they return the largest size, 1920 by 1440.
 * The choice is recomputed on every read. Equals compares the chosen sizes, so two windows that
 * map to the same list entry are equal.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// Constrains values to a range expected by the WMS service, 
    /// and selects a contained suitable size appropriate for the parameter supplied in the constructor.
    /// </summary>
    public partial class WMSImageSize
    {

        private int _windowWidth;
        private int _windowHeight;
        /// <summary>
        /// Listed in increasing order of width plus height: 520, 1120, 1400, 1792, 2304, 2800,
        /// 3360.
        /// </summary>
        private List<WMSSquareSize> _wmsAcceptableImageSizes = new List<WMSSquareSize>(new[] { 
            new WMSSquareSize(320,200), 
            new WMSSquareSize(640,480),
            new WMSSquareSize(800,600),
            new WMSSquareSize(1024,768),
            new WMSSquareSize(1280,1024),
            new WMSSquareSize(1600,1200),
            new WMSSquareSize(1920,1440)
        });

        private WMSSquareSize CalculateAcceptableWMSImageSize()
        {
            // The list above is already in order, so this sort changes nothing; it keeps the
            // first-match rule working if entries are ever added out of order.
            _wmsAcceptableImageSizes.Sort();
            foreach (WMSSquareSize testSize in _wmsAcceptableImageSizes)
            {
                if(testSize.Exceeding(new WMSSquareSize(_windowWidth, _windowHeight)))
                {
                    return testSize;
                }
            }
            // No entry passed the test, so the last and largest entry is returned.
            return _wmsAcceptableImageSizes[_wmsAcceptableImageSizes.Count - 1];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WMSImageSize" /> class.
        /// </summary>
        /// <param name="windowWidth">Width of the target window.</param>
        /// <param name="windowHeight">Height of the target window.</param>
        public WMSImageSize(int windowWidth, int windowHeight)
        {
            _windowWidth = windowWidth;
            _windowHeight = windowHeight;
        }
        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width
        {
            get
            {
                return CalculateAcceptableWMSImageSize().Width();
            }
        }
        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>

        public int Height
        {
            get {
                return CalculateAcceptableWMSImageSize().Height();
            }
        }

        public override bool Equals(object obj)
        {
            WMSImageSize other = obj as WMSImageSize;
            if (other == null)
                return false;
            return other.Width == Width && other.Height == Height;
        }

        private sealed partial class WMSSquareSize : IComparable<WMSSquareSize>
        {
            private int _width;
            private int _height;

            internal WMSSquareSize(int width, int height)
            {
                _width = width;
                _height = height;
            }

            /// <summary>
            /// Sizes are equal only when both dimensions match. Otherwise they are ordered by width
            /// plus height, so 800 by 600 (1400) sorts before 1024 by 768 (1792).
            /// </summary>
            public int CompareTo(WMSSquareSize other)
            {
                if (other.Width() == _width && other.Height() == _height)
                {
                    return 0;
                }
                // Using just the total size as the two scales always seemed to be different it seems.
                return _width + _height < other.Width() + other.Height() ? -1 : 1;
            }
        }
    }
}
