/*
 * Drives one Tiler across a range of zoom levels, either over the configured extent or over the
 * whole-world Bing tile grid. Setting a positive zoom level recomputes the tiler's scale by
 * halving the top scale once for each level below level 1. Nearly every other property reads or
 * writes the wrapped tiler directly, so the tiler is the one shared state. Without wholeWorld,
 * NumberOfTiles and GenerateTiles step CurrentZoomLevel through the requested range and then put
 * the previous level and scale back. With wholeWorld they ask the tiler for each level's grid
 * bounds and never touch CurrentZoomLevel. WriteXML and ReadXML handle the same fifteen
 * attributes.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial;
using System.Drawing.Imaging;

namespace BrireLix.Spatial.VU
{
	public class MultiTiler
	{
        /// <summary>
        /// Starts at -1, and the setter rejects values under 1, so -1 stays until a positive level
        /// is assigned; the restore steps in NumberOfTiles and GenerateTiles write it back directly
        /// for that reason.
        /// </summary>
        int mCurrentZoomLevel = -1;
		/// <summary>
		/// Created here and never replaced, so every forwarding property and both tile methods act
		/// on this same tiler.
		/// </summary>
		Tiler mTiler = new Tiler();
        /// <summary>
        /// Scale at zoom level 1; each deeper level halves it, as ScaleAt shows.
        /// </summary>
        double mTopScale = 100000;

		public MultiTiler()
		{
		}

        public int CurrentZoomLevel
        {
            get
            {
                return mCurrentZoomLevel;
            }
            set
            {
                // Zero and negative levels are ignored without error, leaving both the field and
                // the tiler's scale unchanged.
                if(value > 0)
                {
                    mCurrentZoomLevel = value;
                    // ScaleAt is called without wholeWorld, so the tiler's scale follows TopScale
                    // and not the Bing scale table.
                    mTiler.Scale = ScaleAt(mCurrentZoomLevel);
                    mTiler.ZoomLevel = value;
                }
            }
        }

        /// <summary>
        /// With wholeWorld the level is clamped to 1..23 and read from the Bing scale table;
        /// otherwise the top scale is divided by 2 to the power (level - 1), so the level is
        /// expected to be 1 or more.
        /// </summary>
        public double ScaleAt(int zoomLevel, bool wholeWorld = false)
        {
            if (wholeWorld)
            {
                int i = zoomLevel;
                if (i > 23)
                    i = 23;
                if (i < 1)
                    i = 1;
                return BingTileSystem.Scales[i];
            }
            // Example: TopScale 100000 at level 3 gives 100000 / (1 << 2) = 25000; level 1 returns
            // TopScale itself.
            return mTopScale / (1 << (zoomLevel - 1));
        }

        public Tiler Tiler
        {
            get
            {
                return mTiler;
            }
        }

        public double TopScale 
		{ 
			get
			{
				return mTopScale;
			}
			set
			{
				mTopScale = value;
                // Before any level is chosen there is no level to rescale for, so the tiler keeps
                // its current scale until a level is set.
                if (mCurrentZoomLevel > 0)
                {
                    mTiler.Scale = ScaleAt(mCurrentZoomLevel);
                }
            }
		}

		public double Dpi
		{
			get { return mTiler.Dpi; }
			set { mTiler.Dpi = value; }
		}

		public double XMin
		{
			get { return mTiler.XMin; }
			set { mTiler.XMin = value; }
		}

		public double XMax
		{
			get { return mTiler.XMax; }
			set { mTiler.XMax = value; }
		}

		public double YMin
		{
			get { return mTiler.YMin; }
			set { mTiler.YMin = value; }
		}

		public double YMax
		{
			get { return mTiler.YMax; }
			set { mTiler.YMax = value; }
		}

        public double ActualXMax
        {
            get { return this.Tiler.ActualXMax; }
        }
        public double ActualYMax
        {
            get { return this.Tiler.ActualYMax; }
        }

        public int TileWidth
		{
			get { return mTiler.TileWidth; }
			set { mTiler.TileWidth = value; }
		}

		public int TileHeight
		{
			get { return mTiler.TileHeight; }
			set { mTiler.TileHeight = value; }
		}

		public int XCaptureCount
		{
			get { return mTiler.XCaptureCount; }
			set { mTiler.XCaptureCount = value; }
		}

		public int YCaptureCount
		{
			get { return mTiler.YCaptureCount; }
			set { mTiler.YCaptureCount = value; }
		}

		public int XOverlapPixels
		{
			get { return mTiler.XOverlapPixels; }
			set { mTiler.XOverlapPixels = value; }
		}

		public int YOverlapPixels
		{
			get { return mTiler.YOverlapPixels; }
			set { mTiler.YOverlapPixels = value; }
		}

		public int Srid
		{
			get { return mTiler.Srid; }
			set { mTiler.Srid = value; }
		}

		public bool Transparent
		{
			get { return mTiler.Transparent; }
			set { mTiler.Transparent = value; }
		}

		public SpatialVUScene Scene
		{
			get { return mTiler.Scene; }
			set { mTiler.Scene = value; }
		}

		public string ImageType
		{
			get { return mTiler.ImageType; }
			set { mTiler.ImageType = value; }
		}

		public int NumXTileSets
		{
			get { return mTiler.NumXTileSets; }
		}

		public int NumYTileSets
		{
			get { return mTiler.NumYTileSets; }
		}

		public int NumTileSets
		{
			get { return mTiler.NumTileSets; }
		}

		public int NumXTiles
		{
			get { return mTiler.NumXTiles; }
		}

		public int NumYTiles
		{
			get { return mTiler.NumYTiles; }
		}

		public int NumTiles
		{
			get { return mTiler.NumTiles; }
		}

		public double WorldCaptureWidth
		{
			get { return mTiler.WorldCaptureWidth; }
		}

		public double WorldCaptureHeight
		{
			get { return mTiler.WorldCaptureHeight; }
		}

		public double TileAreaWidth
		{
			get { return mTiler.TileAreaWidth; }
		}

		public double TileAreaHeight
		{
			get { return mTiler.TileAreaHeight; }
		}

		public double WorldTileWidth
		{
			get { return mTiler.WorldTileWidth; }
		}

		public double WorldTileHeight
		{
			get { return mTiler.WorldTileHeight; }
		}

		public void BeginInit()
		{
			mTiler.BeginInit();
		}

		public void EndInit()
		{
			mTiler.EndInit();
		}

        /// <summary>
        /// Counts across levelFrom..levelTo inclusive; if levelFrom is greater than levelTo the
        /// loop never runs and 0 is returned.
        /// </summary>
        public long NumberOfTiles(int levelFrom, int levelTo, bool wholeWorld = false)
        {
            int from, to;
            long n;
            int x0;
            if (wholeWorld)
            {
                // Both ends are clamped to 1..23, the range the Bing scale table is indexed by, so
                // levelFrom 0 and levelTo 30 count levels 1 through 23.
                from = levelFrom;
                if (from > 23)
                    from = 23;
                if (from < 1)
                    from = 1;

                to = levelTo;
                if (to > 23)
                    to = 23;
                if (to < 1)
                    to = 1;

                n = 0;
                for (int i = from; i <= to; i++)
                {
                    int xmin, xmax, ymin, ymax;
                    SPoint2D origin, scale;
                    // x0 and y0 come back as the step between visited positions, and each visited
                    // position adds x0 * y0. Example: a step of 4 over bounds 0..7 in both axes
                    // visits 2 by 2 positions and adds 4 * 16 = 64.
                    mTiler.GetBingBounds(i, out origin, out scale,
                                        out xmin, out ymin, out xmax, out ymax,
                                        out x0, out int y0);
                    int xsz = x0;
                    int ysz = y0;
                    for (int y = ymin; y <= ymax; y += ysz)
                    {
                        for (int x = xmin; x <= xmax; x += xsz)
                        {
                            n = n + (xsz * ysz);
                        }
                    }
                }

                return n;
            }

            // Without wholeWorld the count comes from the tiler itself, so the level and scale are
            // saved before the loop changes them.
            int cz = CurrentZoomLevel;
            double cs = mTiler.Scale;

            long numTiles = 0;

            for (int i = levelFrom; i <= levelTo; i++)
            {
                // Each assignment rescales the tiler before NumTiles is read; a level under 1 is
                // ignored by the setter, so the tiler is read at whatever level it last had.
                CurrentZoomLevel = i;

                numTiles += mTiler.NumTiles;
            }

            // Restoring through the setter works only for a positive saved level. When none had
            // been set (-1), the setter ignores it, so the field and the saved scale are written
            // back directly.
            CurrentZoomLevel = cz ;
            if (cz <= 0)
            {
                mCurrentZoomLevel = cz;
                mTiler.Scale = cs;
            }

            return numTiles ;
        }

        /// <summary>
        /// Lazy iterator: nothing runs until enumeration starts. With wholeWorld false, the zoom
        /// level changes while the caller enumerates, so anything reading the tiler meanwhile sees
        /// the level being generated.
        /// </summary>
        public IEnumerable<TileItem> GenerateTiles(int levelFrom, int levelTo, bool wholeWorld = false)
        {
            if (wholeWorld)
            {
                int from = levelFrom;
                if (from > 23)
                    from = 23;
                if (from < 1)
                    from = 1;

                int to = levelTo;
                if (to > 23)
                    to = 23;
                if (to < 1)
                    to = 1;

                // Whole-world tiles are emitted row by row (y outer, x inner) for each clamped
                // level, one item per step position, with the step used as the item's width and
                // height.
                for (int i = from; i <= to; i++)
                {
                    int xmin, xmax, ymin, ymax;
                    SPoint2D origin, scale;
                    mTiler.GetBingBounds(i, out origin, out scale,
                                        out xmin, out ymin, out xmax, out ymax,
                                        out int x0, out int y0);
                    double wx = scale.X;
                    double wy = scale.Y;
                    int xsz = x0;
                    int ysz = y0;
                    for (int y = ymin; y <= ymax; y += ysz)
                    {
                        for (int x = xmin; x <= xmax; x += xsz)
                        {
                            TileItem tileItem = new TileItem();
                            tileItem.X = x;
                            tileItem.Y = y;
                            tileItem.Wx = wx;
                            tileItem.Wy = wy;
                            // Same "x,y" form that GenerateTiles(string) parses; X 12 and Y 7 give
                            // "12,7".
                            tileItem.Key = $"{tileItem.X},{tileItem.Y}";
                            tileItem.Level = i;
                            tileItem.TileNo = 0;
                            tileItem.X0 = x;
                            tileItem.Y0 = y;
                            tileItem.Width = xsz;
                            tileItem.Height = ysz;
                            yield return tileItem;
                        }
                    }
                }

                yield break;
            }

            int yz = mCurrentZoomLevel;
            double ys = mTiler.Scale;

            for (int i = levelFrom; i <= levelTo; i++)
            {
                CurrentZoomLevel = i;

                long nx = mTiler.NumXTileSets;
                long ny = mTiler.NumYTileSets;

                // Tile sets here are emitted column by column (x outer, y inner), the opposite
                // order to the whole-world branch.
                for (int x = 0; x < nx; x++)
                {
                    for (int y = 0; y < ny; y++)
                    {
                        var item = new TileItem(x, y, mTiler);

                        yield return item;
                    }
                }
            }

            // This restore runs only when the caller enumerates to the end; a foreach that breaks
            // early leaves the tiler at the last level reached.
            CurrentZoomLevel = yz;
            if (yz <= 0)
            {
                mCurrentZoomLevel = yz;
                mTiler.Scale = ys;
            }
        }

		/// <summary>
		/// Yields one item for an "x,y" key at the tiler's current level; because this is an
		/// iterator, a malformed key throws only when enumeration starts, not at the call.
		/// </summary>
		public IEnumerable<TileItem> GenerateTiles(string key) 
		{
			// Only the first comma splits the key: "3,4,5" gives x 3, then fails on y because
			// "4,5" is not an integer.
			int n = key.IndexOf(',');
			if (n < 0)
			{
				throw new ApplicationException("Invalid key");
			}
			int m;
			if (!int.TryParse(key.Substring(0,n), out m))
			{
				throw new ApplicationException("Invalid key - bad x");
			}
			int x = m;

			if (!int.TryParse(key.Substring(n+1), out m)) 
			{
				throw new ApplicationException("Invalid key - bad y");
			}
			int y = m;
				
			var item = new TileItem(x, y, mTiler);
			yield return item;
		}

		/// <summary>
		/// Writes the settings that ReadXML reads back; the zoom level and the scene are not
		/// stored.
		/// </summary>
		public void WriteXML(System.Xml.XmlWriter w)
		{
			w.WriteStartElement("MultiTiler");
			w.WriteAttributeString("Dpi",Dpi.ToString());
			w.WriteAttributeString("ImageType",ImageType);
			w.WriteAttributeString("Srid",Srid.ToString());
			w.WriteAttributeString("TileHeight",TileHeight.ToString());
			w.WriteAttributeString("TileWidth",TileWidth.ToString());
            w.WriteAttributeString("TopScale", TopScale.ToString());
			w.WriteAttributeString("Transparent", Transparent.ToString());
			w.WriteAttributeString("XCaptureCount",XCaptureCount.ToString());
			w.WriteAttributeString("YCaptureCount", YCaptureCount.ToString());
			w.WriteAttributeString("XMin", XMin.ToString());
			w.WriteAttributeString("YMin", YMin.ToString());
			w.WriteAttributeString("XMax", XMax.ToString());
			w.WriteAttributeString("YMax", YMax.ToString());
			w.WriteAttributeString("XOverlapPixels",XOverlapPixels.ToString());
			w.WriteAttributeString("YOverlapPixels",YOverlapPixels.ToString());

			w.WriteEndElement();
		}

		/// <summary>
		/// Values go through the property setters, so assigning TopScale also rescales the tiler if
		/// a zoom level is already set.
		/// </summary>
		public void ReadXML(System.Xml.XmlNode node)
		{
            Dpi = XmlHelper.AttributeDouble(node, "Dpi", 96);
			ImageType = XmlHelper.Attribute(node, "ImageType", ".png");
			Srid = XmlHelper.AttributeInt(node, "Srid", 0);
			TileHeight = XmlHelper.AttributeInt(node, "TileHeight", 256);
			TileWidth = XmlHelper.AttributeInt(node, "TileWidth", 256);
            TopScale = XmlHelper.AttributeDouble(node, "TopScale", 10000000);
			Transparent = XmlHelper.AttributeBool(node,"Transparent",true);
			XCaptureCount = XmlHelper.AttributeInt(node,"XCaptureCount",16);
			YCaptureCount = XmlHelper.AttributeInt(node,"YCaptureCount",16);
			XMin = XmlHelper.AttributeDouble(node,"XMin",0);
			XMax = XmlHelper.AttributeDouble(node,"XMax",10);
			YMin = XmlHelper.AttributeDouble(node,"YMin",0);
			YMax = XmlHelper.AttributeDouble(node,"YMax",10);
			XOverlapPixels = XmlHelper.AttributeInt(node,"XOverlapPixels",1);
			YOverlapPixels = XmlHelper.AttributeInt(node,"YOverlapPixels",1);
		}
	}
}
