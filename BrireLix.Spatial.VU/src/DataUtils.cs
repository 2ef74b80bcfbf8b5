/*
 * Holds two small helpers: a case-blind string comparer, used as a dictionary key comparer, and
 * ChartItem, which pairs a data row and its screen rectangle with a layer. ChartItems sort by the
 * layer's Index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;

namespace BrireLix.Spatial.VU
{
    public class CaseInsensitiveComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            // Compares by lower-casing both strings with the current culture. A null argument
            // throws NullReferenceException.
            return x.ToLower() == y.ToLower();
        }

        public int GetHashCode(string obj)
        {
            // Hashes the lower-cased string so it agrees with Equals; strings that differ only in
            // case give the same hash.
            return obj.ToLower().GetHashCode();
        }
    }

    public class ChartItem : IComparable<ChartItem>
    {
        private Layer fLayer;
        private DataRow fDataRow;
        private Rectangle fLocation;

        /// <summary>
        /// Only this assembly creates items or changes them through the internal setters.
        /// </summary>
        internal ChartItem(Layer layer, DataRow dataRow, Rectangle location)
        {
            fLayer = layer;
            fDataRow = dataRow;
            fLocation = location;
        }

        public Layer Layer
        {
            get
            {
                return fLayer;
            }
        }

        internal void SetLayer(Layer layer)
        {
            fLayer = layer;
        }

        public DataRow DataRow
        {
            get
            {
                return fDataRow;
            }
        }

        internal void SetDataRow(DataRow dataRow)
        {
            fDataRow = dataRow;
        }

        public Rectangle Location
        {
            get
            {
                return fLocation;
            }
        }

        internal void SetLocation(Rectangle location)
        {
            fLocation = location;
        }

        public int CompareTo(ChartItem other)
        {
            // Only the layer Index counts. For example, indexes 2 and 5 give -1, and items on the
            // same layer compare equal, so their order after sorting is not fixed.
            if (fLayer.Index < other.fLayer.Index) 
                return -1; 
            if (fLayer.Index > other.fLayer.Index) 
                return 1;
            return 0;
        }
    }
}
