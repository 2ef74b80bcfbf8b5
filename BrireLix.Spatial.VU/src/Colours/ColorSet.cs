using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ColorMine.ColorSpaces;
using ColorMine.ColorSpaces.Comparisons;

namespace BrireLix.Spatial.VU.Colours
{
    /// <summary>
    /// List of colours. Possibly Named.
    /// </summary>
    public class ColorSet : BindingList<Color>, IXmlPersistable
    {
        private string fName = string.Empty;
        /// <summary>
        /// Seeded from the clock ticks, so sets created in the same tick produce the same random
        /// sequence.
        /// </summary>
        private Random fRnd = new Random((int)DateTime.Now.Ticks);

        public ColorSet()
        {
            AddingNew += new AddingNewEventHandler(AddNew);
        }

        // CIEDE2000 implementation 
        static CieDe2000Comparison fComparer = new CieDe2000Comparison();

        /// <summary>
        /// Supplies the value for BindingList.AddNew, which is Color.Empty.
        /// </summary>
        void AddNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = new Color();
        }

        /// <summary>
        /// Name of the colour set
        /// </summary>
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

        /// <summary>
        /// Clones the colourset.
        /// </summary>
        /// <returns>The clone.</returns>
        public ColorSet Clone()
        {
            ColorSet res = new ColorSet();
            res.Name = this.Name;
            foreach (Color col in this)
                res.Add(col);
            return res;
        }

        /// <summary>
        /// Shuffle the list
        /// </summary>
        public void Randomize()
        {
            List<Color> cols = new List<Color>(this);
            this.Clear();
            // The shuffle uses its own clock-seeded Random, so two calls within the same tick
            // repeat the same order.
            Random rnd = new Random((int)DateTime.Now.Ticks);
            while (cols.Count > 0)
            {
                int idx = rnd.Next(cols.Count);
                this.Add(cols[idx]);
                cols.RemoveAt(idx);
            }
        }

        public bool AnyColourCloseTo(Color col, double tol)
        {
            foreach (var col2 in this)
            {
                // Distance returns double.MaxValue for Color.Empty, so empty entries never count
                // as close.
                if (Distance(col2, col) < tol)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Throws when the set is empty.
        /// </summary>
        public Color Last => this[Count - 1];

        /// <summary>
        /// Tries up to maxIterations random colours at the given L and adds the first one whose
        /// CIEDE2000 distance to every existing colour is at least tolerance. Returns false if none
        /// is found, and the set is then unchanged.
        /// </summary>
        public bool AddUniqueColour(double luminosity, double tolerance = 5, int maxIterations = 10000)
        {
            for (int i = 0; i < maxIterations; i++)
            {
                var col = RandomColor(luminosity);
                if (!AnyColourCloseTo(col, tolerance))
                {
                    Add(col);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Read from XML.
        /// </summary>
        /// <param name="xn">The XML node pointing at Colorset</param>
        public void ReadXML(XmlNode xn)
        {
            // Only a Colorset element is accepted. The set is cleared only after this check, so a
            // wrong node leaves the contents intact.
            if (xn.Name != "Colorset")
                throw new SpatialVUException("Invalid colorset definition");
            Clear();
            fName = XmlHelper.Attribute(xn, "name", string.Empty);
            XmlNodeList nl = xn.SelectNodes("Color");
            foreach (XmlNode xeCol in nl)
            {
                // A missing A attribute means opaque, and missing channels mean 0.
                Add(Color.FromArgb(XmlHelper.AttributeInt(xeCol, "A", 255), XmlHelper.AttributeInt(xeCol, "R", 0), XmlHelper.AttributeInt(xeCol, "G", 0), XmlHelper.AttributeInt(xeCol, "B", 0)));
            }
        }

        /// <summary>
        /// Write as XML
        /// </summary>
        /// <param name="xw">The writer.</param>
        public void WriteXML(XmlWriter xw, bool serializeData = true)
        {
            xw.WriteStartElement("Colorset");
            xw.WriteAttributeString("name", fName);
            foreach (Color col in this)
            {
                xw.WriteStartElement("Color");
                xw.WriteAttributeString("A", col.A.ToString());
                xw.WriteAttributeString("R", col.R.ToString());
                xw.WriteAttributeString("G", col.G.ToString());
                xw.WriteAttributeString("B", col.B.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
        }

        /// <summary>
        /// Read from an XML colorset.
        /// </summary>
        /// <param name="st">Colorset XML.</param>
        public void FromString(string st)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(st);
            // Reading applies to the root element, so the string must have Colorset as its root.
            ReadXML(xd.DocumentElement);
        }

        /// <summary>
        /// Convert to an xml string
        /// </summary>
        /// <returns>XML</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter xw = XmlWriter.Create(sb))
            {
                WriteXML(xw, true);
                xw.Close();
            }
            return sb.ToString();
        }

        public static ColorSet UniqueColours()
        {
            ColorSet res = new ColorSet();
            res.Name = "UniqueColours";
            foreach (SVUColor clr in SVUColor.UniqueColours)
                res.Add(clr.Color());
            return res;
        }

        public static ColorSet BoldColours()
        {
            ColorSet res = new ColorSet();
            res.Name = "Bold";
            foreach (SVUColor clr in SVUColor.BoldColours)
                res.Add(clr.Color());
            return res;
        }

        public static Color FromLab(double L, double a, double b)
        {
            var lab = new Lab(L, a, b);
            var rgb = lab.ToRgb();
            // Lab values outside the RGB gamut are not clamped here, so Color.FromArgb throws if a
            // channel leaves the 0..255 range.
            return Color.FromArgb((int)rgb.R, (int)rgb.G, (int)rgb.B);
        }

        /// <summary>
        /// Generate a random color with L between 0 and Luminosity
        /// </summary>
        public Color RandomColor(double luminosity)
        {
            // Random.Next has an exclusive upper bound, so a and b fall in the range -128..126.
            return FromLab(luminosity, fRnd.Next(-128, 127), fRnd.Next(-128, 127));
        }

        /// <summary>
        /// Compute the distance between two colours
        /// </summary>
        /// 
        public static double Distance(Color c1, Color c2)
        {
            if (c1.IsEmpty || c2.IsEmpty)
                return double.MaxValue;
            // Only RGB is compared; alpha is ignored.
            return fComparer.Compare(new Rgb() { B = c1.B, G = c1.G, R = c1.R }, new Rgb() { B = c2.B, G = c2.G, R = c2.R });
        }

        /// <summary>
        /// Compute the distance between two colours using Lab values
        /// </summary>
        /// 
        public static double Distance(Lab c1, Lab c2)
        {
            var dv = c1.L - c2.L;
            var da = c1.A - c2.A;
            var db = c1.B - c2.B;
            // Plain Euclidean distance in Lab (CIE76). This is not the CIEDE2000 measure used for
            // Color values.
            return Math.Sqrt(dv * dv + da * da + db * db);
        }

        /// <summary>
        /// Does DataObject contain a SVUColor
        /// </summary>
        public static bool HasColour(IDataObject data)
        {
            return data.GetDataPresent("SpatialViewerColourSet") || data.GetDataPresent("UniqueID");
        }

        /// <summary>
        /// Convert the data to an SVUColor, returns SVUColor.Empty if not valid
        /// </summary>
        public static Color GetColour(IDataObject data)
        {
            if (data.GetDataPresent("SpatialViewerColourSet"))
                return (Color)data.GetData("SpatialViewerColourSet");
            else if (data.GetDataPresent("UniqueID"))
                return SVUColor.FromString(data.GetData("UniqueID") as string).Color();
            else return Color.Empty;
        }

        /// <summary>
        /// Fast indexed lookup for colors in LAB space
        /// </summary>
        public class LabColorSetIndex
        {
            private int fCount;
            /// <summary>
            /// Bins are 4 L units wide (25 bins) and 8 units wide for a and b (32 bins each,
            /// covering -128..127).
            /// </summary>
            List<Lab>[,,] fBins = new List<Lab>[25, 32, 32];

            public LabColorSetIndex() { }

            private void TranslateLab(Lab color, out int lBin, out int aBin, out int bBin)
            {
                // L is capped at bin 24, so L of 100 goes into the last bin.
                lBin = (int)Math.Min(Math.Floor(color.L / 4), 24);
                // An a or b value outside -128..127 gives an index outside 0..31, and the array
                // access then throws.
                aBin = (int)(color.A + 128) / 8;
                bBin = (int)(color.B + 128) / 8;
            }

            /// <summary>
            /// Does the set contain the color?
            /// </summary>
            public bool Contains(Lab color)
            {
                TranslateLab(color, out int lBin, out int aBin, out int bBin);
                var list = fBins[lBin, aBin, bBin];
                if (list == null)
                    return false;
                // Uses exact Lab equality, so colours that differ only by rounding are treated as
                // different.
                return list.Contains(color);
            }

            /// <summary>
            /// How many colors in the set?
            /// </summary>
            public int Count { get { return fCount; } }

            /// <summary>
            /// Add the color to the set.
            /// </summary>
            /// <returns>true if the color was not added as it already exists</returns>
            public bool Add(Lab color)
            {
                TranslateLab(color, out int lBin, out int aBin, out int bBin);
                var list = fBins[lBin, aBin, bBin];
                if( list==null )
                {
                    list = new List<Lab>();
                    list.Add(color);
                    fBins[lBin, aBin, bBin] = list;
                    fCount++;
                    return true;    
                }
                else if( !list.Contains(color) )
                {
                    list.Add(color);
                    fCount++;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Does the set contain a color that is close to the specified color?
            /// </summary>
            public bool AnyColorCloseTo(Lab color, double delta)
            {
                TranslateLab(color, out int lBin, out int aBin, out int bBin);
                // The search reaches tol bins in every direction, although a and b bins are 8
                // units wide. A delta of 5 searches 5 bins, or 40 a units each way. A delta below
                // 1 still searches the neighbouring bins.
                var tol = (int)Math.Ceiling(delta);

                var x1 = Math.Max(lBin - tol, 0);
                var x2 = Math.Min(lBin + tol, 24);
                var y1 = Math.Max(aBin - tol, 0);
                var y2 = Math.Min(aBin + tol, 31);
                var z1 = Math.Max(bBin - tol, 0);
                var z2 = Math.Min(bBin + tol, 31);

                for (lBin = x1; lBin<=x2; lBin++)
                {
                    for (aBin = y1; aBin<=y2; aBin++)
                    {
                        for (bBin = z1; bBin<=z2; bBin++)
                        {
                            var list = fBins[lBin, aBin, bBin];
                            if (list != null)
                            {
                                foreach (var col in list)
                                    if (Distance(col, color) < delta)
                                        return true;
                            }
                        }
                    }
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Named list of colorsets
    /// </summary>
    public class ColorSetList : List<ColorSet>, IXmlPersistable
    {
        private string fName = string.Empty;
        /// <summary>
        /// A value of -1 means no set is active. It is not checked against Count.
        /// </summary>
        private int fActiveIndex = -1;

        public ColorSetList()
        {

        }

        public string Name { get { return fName; } set { fName = value; } }
        public int ActiveIndex { get { return fActiveIndex; } set { fActiveIndex = value; } }

        /// <summary>
        /// Read from XML.
        /// </summary>
        /// <param name="xn">The XML node pointing at Colorset</param>
        public void ReadXML(XmlNode xn)
        {
            // Only a ColorsetList element is accepted, and the list is cleared after this check.
            if (xn.Name != "ColorsetList")
                throw new SpatialVUException("Invalid colorset definition");
            Clear();
            fName = XmlHelper.Attribute(xn, "name", string.Empty);
            fActiveIndex = XmlHelper.AttributeInt(xn, "activeindex", -1);
            XmlNodeList nl = xn.SelectNodes("Colorset");
            foreach (XmlNode xeCol in nl)
            {
                ColorSet cs = new ColorSet();
                cs.ReadXML(xeCol);
                Add(cs);
            }
        }

        /// <summary>
        /// Write as XML
        /// </summary>
        /// <param name="xw">The writer.</param>
        public void WriteXML(XmlWriter xw, bool serializeData = true)
        {
            xw.WriteStartElement("ColorsetList");
            xw.WriteAttributeString("name", fName);
            xw.WriteAttributeString("activeindex", this.ActiveIndex.ToString());
            foreach (ColorSet cs in this)
                cs.WriteXML(xw);
            xw.WriteEndElement();
        }

        /// <summary>
        /// Read from an XML colorset.
        /// </summary>
        /// <param name="st">Colorset XML.</param>
        public void FromString(string st)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(st);
            ReadXML(xd.DocumentElement);
        }

        /// <summary>
        /// Convert to an xml string
        /// </summary>
        /// <returns>XML</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter xw = XmlWriter.Create(sb))
            {
                WriteXML(xw, true);
                xw.Close();
            }
            return sb.ToString();
        }
    }
}
