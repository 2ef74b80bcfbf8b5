/*
 * Holds a cut-and-fill job: lists of new and base TIN surfaces, an optional perimeter, a grid cell
 * size and a list of elevation bands. Calculate takes the combined bounds of all surfaces and lays
 * square cells over them. It samples new surfaces into one grid variable and base surfaces into
 * another, clears cells outside the perimeter, then hands both variables and the bands to the
 * grid's cut-and-fill routine; TotalCut and TotalFill read their totals from those bands. ReadXML
 * and WriteXML store the settings, surfaces and band values, and the string properties at the end
 * format the bands for display.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using BrireLix.Spatial;
using System.ComponentModel;
using System.Linq;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class CutAndFillJob : SurveyJob
    {
        public const string JobName = "CutAndFillJob";
        public const string TemplateName = "CutAndFillJob";

        #region Fields & Properties

        /// <summary>
        /// Typed as Geometry, but ReadXML only ever restores a LineStringZ here; any other parsed
        /// type becomes null through the as cast.
        /// </summary>
        private Geometry perimeter;
        public Geometry Perimeter
        {
            get { return perimeter; }
            set { perimeter = value; }
        }

        /// <summary>
        /// One surface entry with the ID and Link read from and written to XML; both default to -1
        /// when the attributes are missing.
        /// </summary>
        public class CutAndFillItem
        {
            // example: object attached to a geometry
            //  - could be dimensions, value
            //  - or whatever geometry the user wants
            private object externalGeometry;
            public object ExternalGeometry
            {
                get { return externalGeometry; }
                set { externalGeometry = value; }
            }

            private long id;
            public long ID
            {
                get { return id; }
                set { id = value; }
            }

            private long link;
            public long Link
            {
                get { return link; }
                set { link = value; }
            }

            private TinZ surface;
            public TinZ Surface
            {
                get { return surface; }
                set { surface = value; }
            }

            /// <summary>
            /// Computed on every read from the current surface, and 0 when no surface is attached.
            /// </summary>
            public double Area
            {
                get
                {
                    if (surface != null)
                    {
                        return surface.Area();
                    }
                    return 0;
                }
            }
        }

        /// <summary>
        /// Wraps the level list for data binding by hiding the base list members with new versions
        /// that take object and raise ListChanged. Because the members are hidden rather than
        /// overridden, calls made through a CutAndFillLevelList reference, such as levels.Add and
        /// levels.Clear in ReadXML, reach the base list directly and raise no event.
        /// </summary>
        public class CutAndFillLevelBindingList : CutAndFillLevelList, IBindingList
        {
            public CutAndFillLevelBindingList() : base()
            {
            }

            public void AddIndex(PropertyDescriptor property)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Appends a default CutAndFillLevel so a binding grid can create a row; the event
            /// index Count - 1 is the slot just filled.
            /// </summary>
            public object AddNew()
            {
                CutAndFillLevel result = new CutAndFillLevel();
                base.Add(result);

                //fire the ItemAdded event
                if (ListChanged != null)
                {
                    ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, base.Count - 1));
                }

                return result;
            }

            /// <summary>
            /// A value that is not a CutAndFillLevel is passed to the base list as null by the as
            /// cast, and the event still reports the last index.
            /// </summary>
            public new int Add(object value)
            {
                base.Add(value as CutAndFillLevel);
                int result = base.Count - 1;
                //fire the ItemAdded event
                if (ListChanged != null)
                {
                    ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, base.Count - 1));
                }
                return result;
            }

            /// <summary>
            /// As with Add, a non-level argument becomes null, so the base list searches for null
            /// instead.
            /// </summary>
            new public bool Contains(object value)
            {
                return base.Contains(value as CutAndFillLevel);
            }

            public new int IndexOf(object value)
            {
                return base.IndexOf(value as CutAndFillLevel);
            }

            public new void Insert(int index, object value)
            {
                base.Insert(index, value as CutAndFillLevel);

                //fire the ItemAdded event
                if (ListChanged != null)
                {
                    ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
                }
            }

            /// <summary>
            /// The index must be taken before removal, because afterwards IndexOf would no longer
            /// find the value and the ItemDeleted event would carry a wrong position.
            /// </summary>
            public new void Remove(object value)
            {
                int index = this.IndexOf(value);
                base.Remove(value as CutAndFillLevel);

                //fire the ItemDeleted event
                if (ListChanged != null)
                {
                    ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
                }
            }

            #region IList Members

            public new object this[int index]
            {
                get
                {
                    return base[index];
                }
                // Replacing an item raises no ListChanged event, so bound views are not told about
                // the change; a non-level value is stored as null.
                set
                {
                    base[index] = value as CutAndFillLevel;
                }
            }

            #endregion

            #region ICollection Members

            /// <summary>
            /// Only a CutAndFillLevel[] survives the cast; an array of any other type reaches the
            /// base CopyTo as null.
            /// </summary>
            new public void CopyTo(Array array, int index)
            {
                base.CopyTo(array as CutAndFillLevel[], index);
            }

            public bool IsSynchronized { get { return false; } }
            /// <summary>
            /// The list is not synchronized, and no lock object is offered.
            /// </summary>
            public object SyncRoot { get { return null; } }

            #endregion

            #region IBindingList Members

            #region AddNew etc

            public bool AllowEdit { get { return true; } }
            public bool AllowNew { get { return true; } }
            public bool AllowRemove { get { return true; } }

            #endregion

            #region Searching, Sorting etc

            /// <summary>
            /// Sorting, searching and indexes are not supported; the Supports flags below report
            /// false so binders should not call these members.
            /// </summary>
            public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
            {
                throw new NotSupportedException();
            }

            public int Find(PropertyDescriptor property, object key)
            {
                throw new NotSupportedException();
            }

            public bool IsSorted { get { return false; } }

            public void RemoveIndex(PropertyDescriptor property)
            {
                throw new NotSupportedException();
            }

            public void RemoveSort()
            {
                throw new NotSupportedException();
            }

            public ListSortDirection SortDirection
            {
                get { throw new NotSupportedException(); }
            }

            public PropertyDescriptor SortProperty
            {
                get { throw new NotSupportedException(); }
            }

            /// <summary>
            /// True because Add, AddNew, Insert and Remove raise ListChanged.
            /// </summary>
            public bool SupportsChangeNotification
            {
                get { return true; }
            }

            public bool SupportsSearching
            {
                get { return false; }
            }

            public bool SupportsSorting
            {
                get { return false; }
            }

            #endregion

            #region IList members

            public bool IsFixedSize
            {
                get { return false; }
            }

            #endregion
            
            #region Events

            public event ListChangedEventHandler ListChanged;

            #endregion
            #endregion
        }

        /// <summary>
        /// Each entry's surface is sampled into the grid's NewValue variable by Calculate.
        /// </summary>
        private List<CutAndFillItem> newSurfaces = new List<CutAndFillItem>();
        public List<CutAndFillItem> NewSurfaces
        {
            get { return newSurfaces; }
        }

        /// <summary>
        /// Each entry's surface is sampled into the grid's OldValue variable by Calculate.
        /// </summary>
        private List<CutAndFillItem> baseSurfaces = new List<CutAndFillItem>();
        public List<CutAndFillItem> BaseSurfaces
        {
            get { return baseSurfaces; }
        }

        /// <summary>
        /// Edge length of a grid cell in the surfaces' horizontal units; Calculate rejects values
        /// of zero or less, and ReadXML falls back to 10.
        /// </summary>
        private double cellSize = 10.0;
        public double CellSize
        {
            get { return cellSize; }
            set { cellSize = value; }
        }

        /// <summary>
        /// Created as the binding list so a UI bound to Levels gets change events from the
        /// binding-list members.
        /// </summary>
        private CutAndFillLevelList levels = new CutAndFillLevelBindingList();
        public CutAndFillLevelList Levels
        {
            get { return levels; }
        }

        /// <summary>
        /// Totals come from the levels, so they show the last Calculate run or the values loaded by
        /// ReadXML.
        /// </summary>
        public double TotalCut { get { return this.levels.TotalCut; } }
        public double TotalFill { get { return this.levels.TotalFill; } }

        #endregion

        /// <summary>
        /// Starts from BoundingBox.Null and unions every new and base surface; items without a
        /// surface are skipped.
        /// </summary>
        public BoundingBox Bounds()
        {
            BoundingBox result = BoundingBox.Null;
            foreach(CutAndFillItem item in newSurfaces)
            {
                if (item.Surface != null)
                {
                    result.UnionWithBox(item.Surface.Bounds());
                }
            }
            foreach (CutAndFillItem item in baseSurfaces)
            {
                if (item.Surface != null)
                {
                    result.UnionWithBox(item.Surface.Bounds());
                }
            }
            return result;
        }

        #region Calculate

        /// <summary>
        /// The levels list is both input and output: existing bands are kept and reused, and only
        /// an empty list gets default bands.
        /// </summary>
        public void Calculate()
        {
            BoundingBox bb = Bounds();

            // initialize the grid
            if(cellSize <= 0)
            {
                throw new Exception("Invalid cell size");
            }

            // Counts are rounded up, e.g. bounds 250 wide and 95 high with cell size 10 give 25
            // columns and 10 rows, so the cells from the lower corner span 250 by 100 and cover
            // the whole bounds.
            int cols = (int)Math.Ceiling(bb.Width() / cellSize);
            int rows = (int)Math.Ceiling(bb.Height() / cellSize);

            // A 10,000 by 10,000 grid is exactly the limit and still passes; one more column or
            // row is rejected.
            if((long)cols*rows>100000000)
            {
                throw new Exception("Too many cells, more than 100 million");
            }

            if(newSurfaces.Count==0 || baseSurfaces.Count==0)
            {
                throw new Exception("Need surfaces");
            }

            // The grid origin is the lower corner of the combined bounds, with cell steps of
            // cellSize along X and Y.
            GridZ grid = new GridZ(
                bb.Lower,
                new SPoint3D(cellSize, 0, 0),
                new SPoint3D(0, cellSize, 0),
                default(SPoint3D),
                cols,
                rows,
                1
                );

            // Both variables start as NaN, so cells no surface reaches hold NaN rather than a real
            // elevation.
            grid.AddVariable(GridProperties.SourceValue, GridProperties.NewValue);
            (grid.Variables[GridProperties.NewValue] as GridVariable<double>).SetValue(double.NaN);

            grid.AddVariable(GridProperties.SourceValue, GridProperties.OldValue);
            (grid.Variables[GridProperties.OldValue] as GridVariable<double>).SetValue(double.NaN);

            // All new surfaces write into the same NewValue variable and all base surfaces into
            // OldValue, in list order.
            foreach(CutAndFillItem item in newSurfaces)
            {
                // add the new surfaces
                if (item.Surface != null)
                    grid.AddSurfaceSide(GridProperties.NewValue, item.Surface, true);
            }
            foreach (CutAndFillItem item in baseSurfaces)
            {
                // add the base surfaces
                if (item.Surface != null)
                    grid.AddSurfaceSide(GridProperties.OldValue, item.Surface, true);
            }

            // optionally clear outside perimeter
            if(perimeter != null)
            {
                // Only the NewValue variable is cleared outside the perimeter; OldValue keeps its
                // samples.
                grid.ClearOutsidePerimeter(perimeter, GridProperties.NewValue);
            }

            // define the cut & fill levels if there are none
            if(levels.Count == 0)
            {
                // Default bands are built from the lowest elevation of the combined bounds and the
                // bounds' depth, with 1 as the last argument.
                levels.CreateFixedWidth(bb.Lower.Z, bb.Depth(), 1);
            }

            // Do the cut and fill calculation
            grid.CutAndFill(GridProperties.NewValue, GridProperties.OldValue, levels);

        }

        #endregion

        /// <summary>
        /// Expects xn to hold the job's child elements; each section replaces the current state,
        /// and a missing section resets it to its default.
        /// </summary>
        public override void ReadXML(XmlNode xn)
        {
            // The base job settings are read from their own child element, matching what
            // base.WriteXML writes inside the job element.
            XmlNode node = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            if (node != null)
            {
                base.ReadXML(node);
            }

            XmlNode surfacesNode = xn.SelectSingleNode("Properties");
            if (surfacesNode != null)
            {
                cellSize = XmlHelper.AttributeDouble(surfacesNode, "CellSize", 10);
            }
            else
            {
                cellSize = 10;
            }

            newSurfaces.Clear();
            XmlNode newSurfacesNode = xn.SelectSingleNode("NewSurfaces");
            if (newSurfacesNode != null)
            {
                XmlNodeList xnl = newSurfacesNode.SelectNodes("Surface");
                foreach (XmlNode child in xnl)
                {
                    CutAndFillItem item = new CutAndFillItem();
                    item.ID = XmlHelper.AttributeInt(child, "ID", -1);
                    item.Link = XmlHelper.AttributeInt(child, "Link", -1);
                    // An empty text body gives an item without a surface; text that parses to a
                    // geometry other than TinZ also ends as null through the as cast.
                    string ogc = child.InnerText.Trim();
                    if (ogc != String.Empty)
                    {
                        item.Surface = Geometry.FromWKT(ogc) as TinZ;
                    }
                    else
                    {
                        item.Surface = null;
                    }
                    newSurfaces.Add(item);
                }
            }

            baseSurfaces.Clear();
            XmlNode baseSurfacesNode = xn.SelectSingleNode("BaseSurfaces");
            if (baseSurfacesNode != null)
            {
                XmlNodeList xnl = baseSurfacesNode.SelectNodes("Surface");
                foreach (XmlNode child in xnl)
                {
                    CutAndFillItem item = new CutAndFillItem();
                    item.ID = XmlHelper.AttributeInt(child, "ID", -1);
                    item.Link = XmlHelper.AttributeInt(child, "Link", -1);
                    string ogc = child.InnerText.Trim();
                    if (ogc != String.Empty)
                    {
                        item.Surface = Geometry.FromWKT(ogc) as TinZ;
                    }
                    else
                    {
                        item.Surface = null;
                    }
                    baseSurfaces.Add(item);
                }
            }

            // A missing Perimeter element and an empty one both mean no perimeter, matching
            // WriteXML, which omits the element when the perimeter is null.
            XmlNode perimeterNode = xn.SelectSingleNode("Perimeter");
            if (perimeterNode == null)
            {
                perimeter = null;
            }
            else
            {
                string ogc = perimeterNode.InnerText.Trim();
                if (ogc != String.Empty)
                {
                    perimeter = Geometry.FromWKT(ogc) as LineStringZ;
                }
                else
                {
                    perimeter = null;
                }
            }

            // and the levels
            levels.Clear();
            XmlNode levelsNode = xn.SelectSingleNode("Levels");
            if (levelsNode != null)
            {
                XmlNodeList xnl = levelsNode.SelectNodes("Level");
                foreach (XmlNode child in xnl)
                {
                    CutAndFillLevel level = new CutAndFillLevel();
                    level.From = XmlHelper.AttributeDouble(child, "From", 0);
                    level.To = XmlHelper.AttributeDouble(child, "To", 0);
                    level.Cut = XmlHelper.AttributeDouble(child, "Cut", 0);
                    level.Fill = XmlHelper.AttributeDouble(child, "Fill", 0);
                    levels.Add(level);
                }
            }
        }


        /// <summary>
        /// Writes everything inside one CutAndFillJob element, in the order Properties,
        /// NewSurfaces, BaseSurfaces, the optional Perimeter, then Levels.
        /// </summary>
        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("CutAndFillJob");

            // active & comment
            base.WriteXML(xw);

            xw.WriteStartElement("Properties");
            xw.WriteAttributeString("CellSize", cellSize.ToString());
            xw.WriteEndElement();

            // the new surfaces with their key
            xw.WriteStartElement("NewSurfaces");
            foreach (var p in newSurfaces)
            {
                xw.WriteStartElement("Surface");
                xw.WriteAttributeString("ID", p.ID.ToString());
                xw.WriteAttributeString("Link", p.Link.ToString());
                // An item without a surface writes an empty Surface element, which ReadXML turns
                // back into a null surface.
                if (p.Surface != null)
                {
                    // The surface text is what ReadXML later parses back through Geometry.FromWKT.
                    xw.WriteString(p.Surface.ToString());
                }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();

            // the base surfaces with their key
            xw.WriteStartElement("BaseSurfaces");
            foreach (var p in baseSurfaces)
            {
                xw.WriteStartElement("Surface");
                xw.WriteAttributeString("ID", p.ID.ToString());
                xw.WriteAttributeString("Link", p.Link.ToString());
                if (p.Surface != null)
                {
                    xw.WriteString(p.Surface.ToString());
                }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();

            // the perimeter 
            if (perimeter != null)
            {
                xw.WriteStartElement("Perimeter");
                xw.WriteString(perimeter.ToString());
                xw.WriteEndElement();
            }

            // and the levels
            xw.WriteStartElement("Levels");
            foreach (CutAndFillLevel level in levels)
            {
                xw.WriteStartElement("Level");
                xw.WriteAttributeString("From", level.From.ToString());
                xw.WriteAttributeString("To", level.To.ToString());
                xw.WriteAttributeString("Cut", level.Cut.ToString());
                xw.WriteAttributeString("Fill", level.Fill.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement(); // end levels


            // end CutAndFillJob
            xw.WriteEndElement();
        }

        #region ListAccessors

        /// <summary>
        /// Joins items with ", " and adds a space after each item, e.g. items 1 and 2 give "1 "
        /// then "1 , 2 "; an empty list gives an empty string.
        /// </summary>
        private string ConcatenateList(System.Collections.IEnumerable list)
        {
            StringBuilder result = new StringBuilder();
            foreach (object o in list)
            {
                if (result.Length > 0)
                {
                    result.Append(", ");
                }
                result.Append(o.ToString());
                result.Append(" ");
            }
            return result.ToString();
        }


        /// <summary>
        /// One entry per level in list order, like the other list properties below.
        /// </summary>
        public string IDList
        {
            get { return ConcatenateList(levels.Select(lev => lev.Index)); }
        }

        public string CutList
        {
            get { return ConcatenateList(levels.Select(lev => lev.Cut.ToString())); }
        }

        public string FillList
        {
            get { return ConcatenateList(levels.Select(lev => lev.Fill.ToString())); }
        }

        public string FromList
        {
            get { return ConcatenateList(levels.Select(lev => lev.From.ToString())); }
        }

        public string ToList
        {
            get { return ConcatenateList(levels.Select(lev => lev.To.ToString())); }
        }

        /// <summary>
        /// Lowest bound taken from the first level in list order and formatted to three decimals,
        /// e.g. 12.5 gives "12.500"; empty when there are no levels.
        /// </summary>
        public string From
        {
            get
            {
                if (levels.Count > 0)
                {
                    return (levels[0] as CutAndFillLevel).From.ToString("0.000");
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Upper bound taken from the last level in list order, formatted to three decimals; empty
        /// when there are no levels.
        /// </summary>
        public string To
        {
            get
            {
                if (levels.Count > 0)
                {
                    return (levels[levels.Count - 1] as CutAndFillLevel).To.ToString("0.000");
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        #endregion
    }
}
