using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using BrireLix.Instruments;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>
    /// A CutAndFillJob contains a list of new surfaces and a list
    /// of base surfaces, each held as a TIN surface block.
    /// The base surfaces are the original surface and the new
    /// surfaces are the proposed surface, usually built from a DTM.
    /// The perimeter acts as a Shape to delimit the working area.
    /// The job results in a list of slices, each of which has the
    /// vertical position of the slice and the cut and fill values
    /// of the job between this slice level and the next above.
    /// The Perimeter determines the area and extent over which
    /// the calculations take place.
    /// CellSize, expressed as a double precision floating point
    /// number, determines the resolution of the results.
    /// the CutAndFillJob class has a simple API based on properties.
    /// </summary>
    public class CutAndFillJob : SurveyJob
    {
        public const string JobName = "CutAndFillJob";
        public const string TemplateName = "CutAndFillJob";

        /// <summary>
        /// A single TinZ surface, either a new surface
        /// to be dug or a base surface
        /// </summary>
        public class CutAndFillItem
        {
            private object them;
            /// <summary>
            /// The ExternalGeometry is an object, which is used
            /// when the items are stored in a list and need also
            /// to be added to a graphics system
            /// </summary>
            public object ExternalGeometry
            {
                get { return them; }
                set { them = value; }
            }

            private long idee;
            /// <summary>
            /// ID is a long which is often used to identify the
            /// associated source data in some other object
            /// </summary>
            public long ID
            {
                get { return idee; }
                set { idee = value; }
            }

            private long lynk;
            /// <summary>
            /// Link is a long which is often used to identify the
            /// associated data item in some other object
            /// </summary>
            public long Link
            {
                get { return lynk; }
                set { lynk = value; }
            }

            private TinZ tiN;
            /// <summary>
            /// the surface is a property that returns a TinZ
            /// </summary>
            public TinZ Surface
            {
                get { return tiN; }
                set { tiN = value; }
            }

            /// <summary>
            /// Area is a read-only property that returns the area
            /// of the underlying TIN as a double precision
            /// floating point number
            /// </summary>
            public double Area
            {
                get
                {
                    if (this.tiN != null)
                        return this.tiN.Area();
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// A list of CutAndFillItems holding the new surfaces,
        /// usually a proposed or in progress excavation.
        /// This private member is exposed via the property
        /// NewSurfaces.
        /// </summary>
        private List<CutAndFillItem> ons = new List<CutAndFillItem>();

        /// <summary>
        /// Public read-only property exposing the private member ons
        /// </summary>
        public List<CutAndFillItem> NewSurfaces { get { return this.ons; } }
        
        private List<CutAndFillItem> onb = new List<CutAndFillItem>();
        public List<CutAndFillItem> BaseSurfaces { get { return onb; } }

        /// <summary>
        /// This is an optional LineString which defines a
        /// boundary to the area within which the calculations
        /// and resultant CAFmap takes place.
        /// The exposing property is writeable.
        /// </summary>
        private Geometry lnstr;

        /// <summary>
        /// Public property exposing the private member lnstr
        /// </summary>
        public Geometry Perimeter
        {
            get { return this.lnstr; }
            set { this.lnstr = value; }
        }

        /// <summary>
        /// The CellSize property determines the granularity of the
        /// calculations, as well as the resolution of the resultant
        /// CAFMap. The smaller the CellSize property value,
        /// the higher the resolution and the longer the CAF calculation
        /// will take.
        /// </summary>
        private double cs = 10;

        /// <summary>
        /// the public property exposing the private member cs
        /// </summary>
        public double CellSize { get { return this.cs; } set { this.cs = value; } }
        
        /// <summary>
        /// The CutAndFillLevelList stores a result
        /// Each item in the list has a vertical position and the 
        /// amounts of cut and fill for the job at that level.
        /// </summary>
        private CutAndFillLevelBindingList cfls = new CutAndFillLevelBindingList ();

        /// <summary>
        /// The public read-only property exposing the private member cfls
        /// </summary>
        public CutAndFillLevelList Levels { get { return this.cfls; } }

        /// <summary>
        /// The public read-only property TotalCut exposing the TotalCut property of the CutAndFillLevelList member cfls
        /// </summary>
        public double TotalCut
        {
            get
            {
                return cfls.TotalCut;
            }
        }

        /// <summary>
        /// The public read-only property TotalFill exposing the TotalFill property of the CutAndFillLevelList member cfls
        /// </summary>
        public double TotalFill
        {
            get
            {
                return cfls.TotalFill;
            }
        }

        /// <summary>
        /// The method Bounds returns the BoundingBox of the
        /// tins referenced in the CutAndFillItems in the
        /// NewSurfaces and BaseSurfaces lists, i.e. all of the
        /// Implied Surfaces of the job.
        /// </summary>
        /// <returns>A BoundingBox that spans the area of the CutAndFillJob</returns>
        public BoundingBox Bounds()
        {
            // Start from an empty box so that the first union takes the extent of the first
            // surface.
            BoundingBox bb = BoundingBox.Null;
            foreach (CutAndFillItem cafi in ons)
            {
                // Each surface is cast to Geometry and its Bounds are read. An item whose Surface
                // is null, as ReadXML leaves it for empty text, is reported as a missing surface.
                if (cafi.Surface == null)
                    throw new Exception("Missing surfaces for calculation");
                bb.UnionWithBox((cafi.Surface as Geometry).Bounds());
            }
            foreach (CutAndFillItem cafi in onb)
            {
                if (cafi.Surface == null)
                    throw new Exception("Missing surfaces for calculation");
                bb.UnionWithBox((cafi.Surface as Geometry).Bounds());
            }

            return bb;
        }

        /// <summary>
        /// Calculates the cut and fill volumes per level
        /// </summary>
        public void Calculate()
        {
            BoundingBox boundsBox = Bounds();
            // CellSize is checked before it is used as a divisor. At zero the division yields
            // infinity or NaN, and the cast to int then gives an undefined row count.
            if (cs <= 0.0)
                throw new Exception("CellSize cannot be zero or negative.");
            // numRows is taken from the X extent and numCols from the Y extent, matching the X
            // step and Y step vectors passed to GridZ below. Counts are rounded up, so a 105 wide
            // extent with CellSize 10 gives 11 rows covering the whole extent.
            int numRows = (int)Math.Ceiling(boundsBox.Width() / this.cs);
            int numCols = (int)Math.Ceiling(boundsBox.Height() / this.cs);
            // The product is computed in long, so very large counts do not overflow before the
            // comparison is made. 10,000 by 10,000 cells equals the limit and is still accepted.
            if (((long)numRows * numCols) > 100000000)
                throw new Exception("Too Fine a CAF Cell width");
            // The surface lists are checked only after the grid size has been computed. A job with
            // no surfaces therefore reports its missing surfaces here and not at the grid size
            // check.
            if ((ons.Count == 0) ||
                (this.onb.Count == 0))
                throw new Exception("Missing surfaces for calculation");

            GridZ gridz = new GridZ(
                    boundsBox.Lower,
                    new SPoint3D(cs, 0.0, 0.0),
                    new SPoint3D(0.0, cs, 0.0),
                    default(SPoint3D),
                    numRows, numCols, 1);
            
            gridz.AddVariable("surfaceGrids", "NewSurface");
            (gridz.Variables["NewSurface"] as GridVariable<double>).SetValue(double.NaN);

            gridz.AddVariable("surfaceGrids", "BaseSurface");
            (gridz.Variables["BaseSurface"] as GridVariable<double>).SetValue(double.NaN);

            foreach (CutAndFillItem cafi in ons)
            {
                // New surfaces are added in list order. Where two surfaces overlap, the result in
                // the shared cells depends on how AddSurfaceSide merges them.
                gridz.AddSurfaceSide("NewSurface", cafi.Surface as Geometry, true);
            }

            foreach (CutAndFillItem cafi in this.onb)
            {
                gridz.AddSurfaceSide("BaseSurface", cafi.Surface as Geometry, true);
            }

            if (lnstr != null)
            {
                // Only the NewSurface variable is cleared outside the perimeter. BaseSurface keeps
                // its values there, so cells outside the perimeter lack one of the two surfaces.
                gridz.ClearOutsidePerimeter(lnstr, "NewSurface");
            }

            // Existing levels are reused, so a second Calculate keeps the banding from the first
            // run or from the loaded XML. Clear Levels first to rebuild the bands from the current
            // bounds.
            if (cfls.Count == 0)
            {
                // The bands start at the lowest Z of all surfaces and span the full depth in steps
                // of 1. For example, Z from 100 to 112.5 gives about 13 bands.
                cfls.CreateFixedWidth(boundsBox.Lower.Z, boundsBox.Depth(), 1);
            }

            gridz.CutAndFill("NewSurface", "BaseSurface", cfls);
        }

        public override void ReadXML(XmlNode xn)
        {
            XmlNode base_xn = xn.SelectSingleNode("Base");
            if (base_xn != null)
            {
                // The base SurveyJob data is read from its own child element named "Base".
                // WriteXML writes the base data inline through base.WriteXML, so the two formats
                // must agree.
                base.ReadXML(base_xn);
            }

            // properties
            XmlNode properties_xn = xn.SelectSingleNode("Properties");
            if (properties_xn != null)
            {
                // A missing Properties element or a missing attribute falls back to the default
                // cell size of 10.
                this.cs = XmlHelper.AttributeDouble(properties_xn, "CellSize", 10);
            }
            else
            {
                this.cs = 10;
            }

            ons.Clear();

            XmlNode surfaces_xn = xn.SelectSingleNode("NewSurfaces");
            if (surfaces_xn != null)
            {
                foreach (XmlNode surface_xn in surfaces_xn.SelectNodes("CutAndFillItem"))
                {
                    CutAndFillItem cafi = new CutAndFillItem();
                    // ID and Link are longs but are read with AttributeInt, so values outside the
                    // int range do not load back as written.
                    cafi.ID = XmlHelper.AttributeInt(surface_xn, "ID", -1);
                    cafi.Link = XmlHelper.AttributeInt(surface_xn, "Link", -1);
                    string sf = surface_xn.InnerText.Trim();
                    if (sf != string.Empty)
                    {
                        // Text that is not a TIN gives null here through the as cast, not an
                        // exception.
                        cafi.Surface = Geometry.FromWKT(sf) as TinZ;
                    }
                    else
                    {
                        cafi.Surface = null;
                    }
                    ons.Add(cafi);
                }
            }

            onb.Clear();
            XmlNode baseSurfaces_xn = xn.SelectSingleNode("BaseSurfaces");
            if (baseSurfaces_xn != null)
            {
                foreach (XmlNode surface_xn in baseSurfaces_xn.SelectNodes("CutAndFillItem"))
                {
                    CutAndFillItem cafi = new CutAndFillItem();
                    cafi.ID = XmlHelper.AttributeInt (surface_xn, "ID", -1);
                    cafi.Link = XmlHelper.AttributeInt (surface_xn, "Link", -1);
                    string sf = surface_xn.InnerText.Trim();
                    if (sf != string.Empty)
                    {
                        cafi.Surface = Geometry.FromWKT(sf) as TinZ;
                    }
                    else
                    {
                        cafi.Surface = null;
                    }
                    onb.Add(cafi);
                }
            }

            XmlNode perimeter_xn = xn.SelectSingleNode("Perimeter");
            if (perimeter_xn == null)
            {
                lnstr = null;
            }
            else
            {
                string sf = perimeter_xn.InnerText.Trim();
                if (sf != string.Empty)
                {
                    // The perimeter geometry is read back as it was written.
                    lnstr = Geometry.FromWKT(sf);
                }
                else
                {
                  
                    lnstr = null;
                }

            }

            // The results are replaced from the file. The loaded levels then fix the banding for
            // the next Calculate.
            cfls.Clear();
            
            XmlNode results_xn = xn.SelectSingleNode("Results");
            if (results_xn != null)
            {
                foreach (XmlNode result_xn in results_xn.SelectNodes("Level"))
                {
                    CutAndFillLevel value = new CutAndFillLevel();
                    value.From = XmlHelper.AttributeDouble (result_xn, "From", 0.0);
                    value.To = XmlHelper.AttributeDouble (result_xn, "To", 0.0);
                    value.Cut = XmlHelper.AttributeDouble (result_xn, "Cut", 0.0);
                    value.Fill = XmlHelper.AttributeDouble (result_xn, "Fill", 0.0);
                    cfls.Add(value);
                }
            }

        }

        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("CutAndFillJob");

            base.WriteXML(xw);
            // Properties
            xw.WriteStartElement("Properties");
            // The double is written with the current culture's ToString, so a file saved under a
            // comma-decimal culture may not parse the same way elsewhere.
            xw.WriteAttributeString("CellSize", this.cs.ToString());
            xw.WriteEndElement();

            // NewSurfaces
            xw.WriteStartElement("NewSurfaces");
            foreach (CutAndFillJob.CutAndFillItem cafi in ons)
            {
                xw.WriteStartElement("CutAndFillItem");
                xw.WriteAttributeString("ID", cafi.ID.ToString());
                xw.WriteAttributeString("Link", cafi.Link.ToString());
                // A null surface writes an empty element, and ReadXML reads that back as a null
                // Surface.
                if(cafi.Surface!=null) xw.WriteString(cafi.Surface.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();

            // BaseSurfaces
            xw.WriteStartElement("BaseSurfaces");
            foreach (CutAndFillJob.CutAndFillItem cafi in onb)
            {
                xw.WriteStartElement("CutAndFillItem");
                xw.WriteAttributeString("ID", cafi.ID.ToString());
                xw.WriteAttributeString("Link", cafi.Link.ToString());
                if(cafi.Surface!=null) xw.WriteString(cafi.Surface.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();

            // The Perimeter element is left out when there is no perimeter, and ReadXML treats a
            // missing element as null.
            if (this.lnstr != null)
            {
              xw.WriteStartElement("Perimeter");
              xw.WriteString(lnstr.ToString());
              xw.WriteEndElement();
            }


            // Results
            xw.WriteStartElement("Results");
            foreach (CutAndFillLevel data in cfls)
            {
                xw.WriteStartElement("Level");
                xw.WriteAttributeString("From", data.From.ToString());
                xw.WriteAttributeString("To", data.To.ToString());
                xw.WriteAttributeString("Cut", data.Cut.ToString());
                xw.WriteAttributeString("Fill", data.Fill.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        /// <summary>
        /// the class CutAndFillLevelBindingList is implemented in order
        /// to serialize the vertical positions and volumes of the results.
        /// </summary>
        public class CutAndFillLevelBindingList : CutAndFillLevelList, System.ComponentModel.IBindingList
        {
            System.ComponentModel.ListChangedEventHandler listeners;

            public void AddIndex(System.ComponentModel.PropertyDescriptor property)
            {
                throw new NotSupportedException();
            }

            public object AddNew()
            {
                CutAndFillLevel era = new CutAndFillLevel();
                base.Add(era);
                if (this.listeners != null)
                {
                    listeners(this, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, this.Count - 1));
                }
                return era;
            }

            public bool AllowEdit
            {
                get { return true; }
            }

            public bool AllowNew
            {
                get { return true; }
            }

            public bool AllowRemove
            {
                get { return true; }
            }

            public void ApplySort(System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
            {
                throw new NotSupportedException();
            }

            public int Find(System.ComponentModel.PropertyDescriptor property, object key)
            {
                throw new NotSupportedException();
            }

            public bool IsSorted
            {
                get { return false; }
            }

            public event System.ComponentModel.ListChangedEventHandler ListChanged
            {
                add { listeners += value; }
                remove { listeners -= value; }
            }

            public void RemoveIndex(System.ComponentModel.PropertyDescriptor property)
            {
                throw new NotSupportedException();
            }

            public void RemoveSort()
            {
                throw new NotSupportedException();
            }

            public System.ComponentModel.ListSortDirection SortDirection
            {
                get { throw new NotSupportedException(); }
            }

            public System.ComponentModel.PropertyDescriptor SortProperty
            {
                get { throw new NotSupportedException(); }
            }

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

            public int Add(object value)
            {
                int i = base.Add(value as CutAndFillLevel);
                if (this.listeners != null)
                {
                    listeners(this, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, this.Count - 1));
                }
                return i;
            }

            public bool Contains(object value)
            {
                return base.Contains(value as CutAndFillLevel);
            }

            public int IndexOf(object value)
            {
                return base.IndexOf(value as CutAndFillLevel);
            }

            public void Insert(int index, object value)
            {
                base.Insert(index, value as CutAndFillLevel);
                if (this.listeners != null)
                {
                    listeners(this, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));
                }
            }

            public bool IsFixedSize
            {
                get { return false; }
            }

            public void Remove(object value)
            {
                // The index is taken before the removal so that the ItemDeleted event can report
                // where the item was. If the item is not found, i is -1.
                int i = IndexOf(value);
                base.Remove(value as CutAndFillLevel);
                if (this.listeners != null)
                {
                    listeners(this, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, i));
                }
            }

            public new object this[int index]
            {
                get
                {
                    return base[index];
                }
                set
                {
                    // A value that is not a CutAndFillLevel is stored as null.
                    base[index] = (value as CutAndFillLevel);
                }
            }

            public void CopyTo(Array array, int index)
            {
                // The as cast gives null for any array that is not a CutAndFillLevel[].
                base.CopyTo(array as CutAndFillLevel[], index);
            }

            public bool IsSynchronized
            {
                get { return false; }
            }

            public object SyncRoot
            {
                get { return null; }
            }

        }

        /// <summary>
        /// Builds one string from the items: each item is followed by a space, and a comma goes
        /// before every item after the first. For example, 1, 2 gives "1 ,2 ".
        /// </summary>
        private string EnumerateIL(IEnumerable objects)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object o in objects)
            {
                if (sb.Length > 0) sb.Append(",");
                sb.Append(o.ToString());
                sb.Append(' ');
            }
            return sb.ToString();
        }

        /// <summary>
        /// The string IDList, a read-only property, returns a single
        /// list containing the IDs of the
        /// stored results. in this implementation the IDs
        /// are simply sequence numbers in the list of results.
        /// The IDList is intended for use in a ListBox widget
        /// where it can be used by the user to select a particular
        /// result of the job.
        /// </summary>
        public string IDList
        {
            get
            {
                // IndexOf is searched for each item, so with duplicate references the first index
                // repeats and the cost grows as the square of the count.
                return EnumerateIL(
                    from era
                    in this.cfls
                    select cfls.IndexOf(era));
            }
        }

        /// <summary>
        /// The string CutList, a read-only property, returns a single
        /// list containing the volume of material
        /// which requires excavating from the original surface site
        /// of the job. Each item refers to one level result of the
        /// job.
        /// </summary>
        public string CutList
        {
            get
            {
                return EnumerateIL(
                    from era
                    in this.cfls
                    select era.Cut.ToString(WidgetHelpers.FormatSpecifierGeneralNumber));
            }
        }

        /// <summary>
        /// The string FillList, a read-only property, returns a single
        /// list containing the volume of material
        /// which requires depositing on the original surface site
        /// of the job to achieve the proposed or goal topography.
        /// Each item refers to one level result of the job.
        /// </summary>
        public string FillList
        {
            get
            {
                return EnumerateIL(
                    from era
                    in this.cfls
                    select era.Fill.ToString(WidgetHelpers.FormatSpecifierGeneralNumber));
            }
        }

        /// <summary>
        /// The string FromList, a read-only property, returns a single
        /// list containing the vertical position
        /// of each level of the result of the job.
        /// Each item refers to one level result of the job.
        /// </summary>
        public string FromList
        {
            get
            {
                return EnumerateIL(
                    from era
                    in this.cfls
                    select era.From.ToString(WidgetHelpers.FormatSpecifierGeneralNumber));
            }
        }

        /// <summary>
        /// The string ToList, a read-only property, returns a single
        /// list containing the upper vertical position
        /// of each item in the result of the job.
        /// Each item refers to one level result of the job.
        /// </summary>
        public string ToList
        {
            get
            {
                return EnumerateIL(
                    from era
                    in this.cfls
                    select era.To.ToString(WidgetHelpers.FormatSpecifierGeneralNumber));
            }
        }

        /// <summary>
        /// From, a read-only property, returns the lowest level
        /// of the result.
        /// </summary>
        public string From
        {
            get
            {
                if(cfls.Count>0)
                {
                    // Assumes the level list is ordered from low to high, as CreateFixedWidth
                    // builds it. Levels loaded from XML keep whatever order the file had.
                    return (cfls[0] as CutAndFillLevel).From.ToString(WidgetHelpers.FormatSpecifierDistance);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// To, a read-only property, returns the to level of
        /// the last item in the result,
        /// i.e. the highest level with integrated volume data.
        /// </summary>
        public string To
        {
            get
            {
                if(cfls.Count>0)
                {
                    // Returns an empty string when there are no levels, rather than throwing.
                    return (cfls[cfls.Count-1] as CutAndFillLevel).To.ToString(WidgetHelpers.FormatSpecifierDistance);
                }
                return string.Empty;
            }
        }
    }
}
