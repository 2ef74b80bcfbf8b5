/*
 * A legend is held in two levels: a list of named sets, each holding name and colour pairs. Both
 * lists come back as live IList references, so callers fill the legend by adding to them directly,
 * since no add methods exist.
 */
using System.Collections.Generic;
using System.Drawing;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.Scripting;

namespace BrireLix.Spatial.VU
{
    public class ChartLegend
    {
        private List<ChartLegendSet> fItems = new List<ChartLegendSet>();

        public ChartLegend()
        {
        }

        public IList<ChartLegendSet> Items
        {
            get
            {
                return fItems;
            }
        }

        /// <summary>
        /// This is a value type, so items[i] returns a copy. Setting Name or Color on that copy
        /// leaves the list entry unchanged, and the changed item must be assigned back with
        /// items[i] = item.
        /// </summary>
        public struct ChartLegendItem
        {
            private string fName;
            private Color fColor;

            public string Name
            {
                get
                {
                    return fName;
                }

                set
                {
                    fName = value;
                }
            }

            public Color Color
            {
                get
                {
                    return fColor;
                }

                set
                {
                    fColor = value;
                }
            }
        }

        /// <summary>
        /// A reference type, so a set taken from the legend's Items can be edited in place.
        /// </summary>
        public class ChartLegendSet
        {
            private string fName;
            private List<ChartLegendItem> fItems = new List<ChartLegendItem>();

            public ChartLegendSet()
            {
            }

            public string Name
            {
                get
                {
                    return fName;
                }

                set
                {
                    fName = value;
                }
            }

            public IList<ChartLegendItem> Items
            {
                get
                {
                    return fItems;
                }
            }
        }
    }
}
