/*
 * Holds a list of slope regions plus a default slope, and converts the whole set to and from XML
 * and a binary layout for database storage. Every list interface (generic, non-generic and
 * binding) forwards to the one inner BindingList, and that list's ListChanged events are re-raised
 * with this set as sender, so a bound control sees edits made through any path. XML input always
 * ends in ReadXml(XmlNode): the reader overload, LoadFromXmlFile and Parse load a document first
 * and pass its root element on, while SaveXmlFile and ToString both go through WriteXml. Each
 * region serializes itself in both formats, so the set's layouts nest the region layouts inside
 * their own.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Data.SqlTypes;
using System.Linq;
using System.Globalization;

using BrireLix.Spatial;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Collection of slope regions plus a default slope used where no region applies. It exposes
	/// the regions through generic, binding and non-generic list interfaces, all backed by one
	/// BindingList.
	/// </summary>
	[Serializable, XmlSchemaProvider("MySchema"), Description("Set of regions defining minimum slopes"),SpatialType(IsMining=true)]
    public class SlopeRegionSet : IBinarySerialize, IXmlSerializable, System.Data.SqlTypes.INullable, IList<SlopeRegion>, IBindingList, IList, ICollection
    {
		/// <summary>
		/// The subscription made here is to the list created by the field initializer; the Regions
		/// setter moves it whenever the list is replaced, so the set always relays events from the
		/// list it currently holds.
		/// </summary>
		public SlopeRegionSet()
		{
			_Regions.ListChanged += Regions_ListChanged;
		}
        #region Constants

        private const string SlopeSettingsKey = "SlopeSettings";
        private const string SlopeRegionListKey = "Regions";
        private const string DefaultSlopeKey = "DefaultSlope";

        private const string XsdName = "BrireLix.Spatial.OptimumShell.SlopeSettings.SlopeSettings.xsd";
        private const string XmlName = "SlopeRegionSet";

        #endregion Constants
        #region Properties

        BindingList<SlopeRegion> _Regions = new BindingList<SlopeRegion>();
        public BindingList<SlopeRegion> Regions
        {
            get { return _Regions;}
            // Unsubscribes from the old list before the swap, so a list that is replaced and kept
            // elsewhere no longer raises this set's ListChanged; a null value is stored with no
            // subscription.
            set
            {
                if (_Regions != null) _Regions.ListChanged -= Regions_ListChanged;
                _Regions = value;
                if (_Regions != null) _Regions.ListChanged += Regions_ListChanged;
            }
        }

        /// <summary>
        /// A new set starts with a default slope of 20, not 0, so a fresh set is not null.
        /// </summary>
        double _DefaultSlope = 20;

        /// <summary>
        /// A plain value: changing it raises no ListChanged event, so bound views are not told
        /// about it.
        /// </summary>
        public double DefaultSlope
        {
            get { return _DefaultSlope; }
            set { _DefaultSlope = value; }

        }

        #endregion Properties
        #region Public Methods
        /// <summary>
        /// Replaces the current regions, because ReadXml clears them, and the file's root element
        /// must be SlopeSettings or the read throws before anything changes.
        /// </summary>
        public void LoadFromXmlFile(string fileName)
        {
            using (FileStream fs = System.IO.File.OpenRead(fileName))
            {
                XmlTextReader xr = new XmlTextReader(fs);
                // A null resolver stops the reader from fetching external DTDs or entities while
                // loading the file.
                xr.XmlResolver = null;
                ReadXml(xr);
            }
        }

        /// <summary>
        /// CreateText overwrites an existing file; the element layout is the one WriteXml emits,
        /// which LoadFromXmlFile reads back.
        /// </summary>
        public void SaveXmlFile(string fileName)
        {
            using(StreamWriter sw = System.IO.File.CreateText(fileName))
            {
                XmlTextWriter xw = new XmlTextWriter(sw);
                WriteXml(xw);
            }
        }

        #endregion Public Methods
        #region IXmlSerializable

        /// <summary>
        /// Named by the XmlSchemaProvider attribute, so XmlSerializer calls it to get the type's
        /// schema; the XSD is read from a resource in the assembly that holds Geometry, and the
        /// returned name carries no namespace.
        /// </summary>
        public static XmlQualifiedName MySchema(XmlSchemaSet xs) 
        {
            XmlSerializer s = new XmlSerializer(typeof(XmlSchema));     
            XmlSchema sch;
            using (Stream rs = typeof(Geometry).Assembly.GetManifestResourceStream(XsdName))
            using (XmlTextReader tr = new XmlTextReader(rs))
            {
                sch = (XmlSchema)s.Deserialize(tr, null);
            }

            xs.XmlResolver = new XmlUrlResolver();

            xs.Add(sch);

            return new XmlQualifiedName(XmlName);
        }

        /// <summary>
        /// Returns null because the schema is supplied by MySchema instead.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Loads the reader's current element and its subtree into a document so the node overload
        /// can search children with SelectSingleNode and SelectNodes.
        /// </summary>
        public void ReadXml(XmlReader xr) 
        { 
            XmlDocument xd = new XmlDocument();
            xd.Load(xr);
            XmlElement element = xd.DocumentElement;
            ReadXml(element);
        }

        /// <summary>
        /// For example, a SlopeSettings root whose Regions child holds two Region elements and a
        /// DefaultSlope of 30 yields two regions and a default slope of 30; elements under Regions
        /// with other names are ignored.
        /// </summary>
        public void ReadXml(XmlNode xn)
        {
            if (xn.Name != SlopeSettingsKey) throw new SpatialVUException("Invalid SlopeRegionSet XML node");

            // A plain name in SelectSingleNode matches direct child elements only, so a Regions
            // element nested deeper is not found.
            XmlNode nodeRegions = xn.SelectSingleNode(SlopeRegionSet.SlopeRegionListKey);

            // A missing Regions element throws before the current regions are cleared, so the set
            // keeps its content on that error.
            if (nodeRegions == null) throw new SpatialVUException("Regions XML node not found.");

            // Clear raises a Reset ListChanged and each later Add raises ItemAdded, so a bound
            // list sees one reset followed by one addition per region.
            _Regions.Clear();
            foreach(XmlNode regionNode in nodeRegions.SelectNodes(SlopeRegion.SlopeRegionKey))
            {
                 SlopeRegion region = new SlopeRegion();
                 region.ReadXml(regionNode);
                _Regions.Add(region);
            }

            XmlNode nodeDefaultSlope = xn.SelectSingleNode(SlopeRegionSet.DefaultSlopeKey) ?? nodeRegions.SelectSingleNode(SlopeRegionSet.DefaultSlopeKey);
            
            // DefaultSlope is optional; when absent the previous value is kept rather than reset
            // to 20.
            if (nodeDefaultSlope != null)
            {
                this.DefaultSlope = XmlHelper.InnerDouble(nodeDefaultSlope, ".", this.DefaultSlope);
            }
        }

        /// <summary>
        /// Produces SlopeSettings containing Regions, which holds each Region element followed by
        /// DefaultSlope. The default slope uses the invariant culture, so 20.5 is written as "20.5"
        /// under any current culture.
        /// </summary>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement(SlopeSettingsKey);

            xw.WriteStartElement(SlopeRegionListKey);
            foreach (SlopeRegion region in this._Regions)
            {
                region.WriteXml(xw);
            }
            // DefaultSlope is written inside Regions; ReadXml looks for it directly under
            // SlopeSettings and then inside Regions.
            xw.WriteElementString(DefaultSlopeKey, _DefaultSlope.ToString(CultureInfo.InvariantCulture));
            xw.WriteEndElement();

            xw.WriteEndElement();
        }

        /// <summary>
        /// Builds a fresh set, so when the XML has no DefaultSlope the result keeps the new-set
        /// value of 20. The null resolver keeps LoadXml from loading external resources, and a Null
        /// SqlString throws when its Value is read.
        /// </summary>
        public static SlopeRegionSet Parse(SqlString s)
        {
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            xd.LoadXml(s.Value);
            SlopeRegionSet srs = new SlopeRegionSet();
            srs.ReadXml(xd.DocumentElement);
            return srs;
        }

        /// <summary>
        /// XmlWriter.Create with default settings starts the text with an XML declaration; LoadXml
        /// in Parse accepts it, so ToString and Parse round-trip.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriter xw = XmlWriter.Create(sb);
            this.WriteXml(xw);
            xw.Close();
            return sb.ToString();
            
        }

        #endregion IXmlSerializable

        #region IBinarySerialize
        /// <summary>
        /// Replaces the whole content; each region is read in its own layout by SlopeRegion.Read,
        /// so the bytes must come from Write in the same order.
        /// </summary>
        public void Read(System.IO.BinaryReader r)
        {

            // Leading Int32 is skipped; default slope comes before the count and the regions,
            // mirroring Write.
            int dummy = r.ReadInt32();
            this._DefaultSlope = r.ReadDouble();

            // A count of zero or less skips the loop and leaves the set empty.
            int count = r.ReadInt32();

            this._Regions.Clear();
            for (int i = 0; i < count; i++)
            {
                SlopeRegion sr = new SlopeRegion();
                sr.Read(r);
                this._Regions.Add(sr);

            }

        }

        /// <summary>
        /// For a default slope of 20 and one region, the output is 4 bytes of zero, 8 bytes for
        /// 20.0, 4 bytes for the count 1, then that region's own bytes.
        /// </summary>
        public void Write(System.IO.BinaryWriter w)
        {

            // Binary layout: Int32 0, DefaultSlope double, Int32 region count, then each region in
            // its own layout.
            w.Write(0);
            w.Write(this._DefaultSlope);
            w.Write(this._Regions.Count);

            foreach (SlopeRegion sr in this._Regions)
            {
                sr.Write(w);
            }
        }
        #endregion

        #region INullable
        public bool IsNull
        {
            get
            {
                // Null only when the default slope is 0 and there are no regions; the shared Null
                // instance itself has slope 0.
                return (this.DefaultSlope == 0 && this.Count == 0);
            }
        }

        /// <summary>
        /// One shared instance for every caller; setting DefaultSlope to 0 is what makes its IsNull
        /// true, because a new set starts at 20.
        /// </summary>
        private static readonly SlopeRegionSet _Null = new SlopeRegionSet() { DefaultSlope = 0 };
        [Browsable(false)]
        public static SlopeRegionSet Null
        {
            get
            {
                return _Null;
            }
        }
        #endregion

        #region IList<SlopeRegion> Members

        /// <summary>
        /// Each IList&lt;SlopeRegion&gt; member passes straight to the inner list, so every change
        /// made through them raises the inner ListChanged, which Regions_ListChanged relays.
        /// </summary>
        public int IndexOf(SlopeRegion item)
        {
            return this._Regions.IndexOf(item);
        }

        public void Insert(int index, SlopeRegion item)
        {
            this._Regions.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            this._Regions.RemoveAt(index);
        }

        /// <summary>
        /// Setting an index replaces the element in place, which the inner BindingList reports as
        /// an ItemChanged at that index.
        /// </summary>
        public SlopeRegion this[int index]
        {
            get
            {
                return this._Regions[index];
            }
            set
            {
                this._Regions[index] = value;
            }
        }

        #endregion

        #region ICollection<SlopeRegion> Members

        public void Add(SlopeRegion item)
        {
            this._Regions.Add(item);
        }

        public void Clear()
        {
            this._Regions.Clear();
        }

        public bool Contains(SlopeRegion item)
        {
            return this._Regions.Contains(item);
        }

        /// <summary>
        /// Copies through a temporary array, so the destination must have room from arrayIndex for
        /// every region.
        /// </summary>
        public void CopyTo(SlopeRegion[] array, int arrayIndex)
        {
            // Copies through a temporary array, so the destination must have room from arrayIndex
            // for every region.
            this._Regions.ToArray<SlopeRegion>().CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return this._Regions.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(SlopeRegion item)
        {
           return this._Regions.Remove(item);
        }

        #endregion

        #region IEnumerable<SlopeRegion> Members

        /// <summary>
        /// Returns the inner list's enumerator, so adding or removing regions during a foreach over
        /// the set throws InvalidOperationException.
        /// </summary>
        public IEnumerator<SlopeRegion> GetEnumerator()
        {
            return this._Regions.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this._Regions.GetEnumerator();
        }

        #endregion

        #region IBindingList Members

        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The new region has an empty index, zero direction and zero slope, which
        /// SlopeRegion.IsNull counts as null; it is added at once through Add, raising ItemAdded.
        /// </summary>
        public object AddNew()
        {
            SlopeRegion region = new SlopeRegion();
            this.Add(region);
            return region;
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

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotImplementedException();
        }

        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotImplementedException();
        }

        public bool IsSorted
        {
            get { return false; }
        }

        /// <summary>
        /// This event is raised through OnListChanged and for changes to the inner BindingList.
        /// </summary>
        public event ListChangedEventHandler ListChanged;
        /// <summary>
        /// Lets code in the same assembly raise ListChanged with a chosen type and index, without
        /// touching the inner list.
        /// </summary>
        internal void OnListChanged(ListChangedType type, int index)
        {
            if(this.ListChanged != null)
            {
                this.ListChanged(this, new ListChangedEventArgs(type, index));
            }
        }

        /// <summary>
        /// Passes the inner list's event arguments unchanged, so types and indexes match this set's
        /// own positions, and only the sender is replaced with the set.
        /// </summary>
        private void Regions_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (this.ListChanged != null)
            {
                this.ListChanged(this, e);
            }
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        public void RemoveSort()
        {
            throw new NotImplementedException();
        }

        public ListSortDirection SortDirection
        {
            get { throw new NotImplementedException(); }
        }

        public PropertyDescriptor SortProperty
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// True because Regions_ListChanged relays every inner-list change through this set's
        /// ListChanged.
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

        #region IList Members

        public int Add(object value)
        {
            // A value that is not a SlopeRegion becomes a null entry rather than throwing. The
            // returned index assumes the item went at the end.
            this.Add(value as SlopeRegion);
            return this.Count - 1;
        }

        /// <summary>
        /// A value that is not a SlopeRegion is looked up as null, so it matches only a null entry.
        /// </summary>
        public bool Contains(object value)
        {
            return this.Contains(value as SlopeRegion);
        }

        public int IndexOf(object value)
        {
            return this.IndexOf(value as SlopeRegion);
        }

        public void Insert(int index, object value)
        {
            this.Insert(index, value as SlopeRegion);
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public void Remove(object value)
        {
            this.Remove(value as SlopeRegion);
        }

        /// <summary>
        /// Assigning a value that is not a SlopeRegion stores null at that index rather than
        /// throwing.
        /// </summary>
        object System.Collections.IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = value as SlopeRegion;
            }
}

        #endregion

        #region ICollection Members

        /// <summary>
        /// The destination's element type must accept SlopeRegion, and it needs room from index for
        /// every region.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            this._Regions.ToArray<SlopeRegion>().CopyTo(array, index);
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { throw new NotImplementedException(); }
        }

        #endregion
    }
}
