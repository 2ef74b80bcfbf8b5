using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Schema;


namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// This class describes the sets of workplaces along a centre line of a production stope or drive.
    /// </summary>
    /// <remarks>Mining</remarks>
    [Serializable]
    [XmlSchemaProvider("MySchema")]
    [Description("WorkplaceSet object")]
    [SpatialType(IsMining=true)]
    public class WorkplaceSet : IBinarySerialize, IXmlSerializable, INullable, IList<Workplace>, IBindingList
    {
        /// <summary>
        /// Owning stope. Calculate never reads it; AddNew uses it only when the set is empty, to
        /// seed the new workplace's panel lengths.
        /// </summary>
        private Stope owner;
        /// <summary>
        /// List order is significant: Calculate lays the workplaces out along the access line in
        /// exactly this order, each one starting where the previous one ended.
        /// </summary>
        private List<Workplace> panels = new List<Workplace>();
        /// <summary>
        /// Default pattern; ReadXml falls back to the same "%w-%p" when the attribute is absent,
        /// and PanelName expands the %w and %p tokens.
        /// </summary>
        private string namePattern = "%w-%p";

        /// <summary>
        /// Creates a new <code>WorkplaceSet</code>
        /// </summary>
        public WorkplaceSet()
        {	
        }

        /// <summary>
        /// Shared instance handed out by Null. It holds no workplaces, so IsNull reports true for
        /// it.
        /// </summary>
        private static readonly WorkplaceSet nullValue = new WorkplaceSet();

        //--------------------------- mining properties ----------------------	

        /// <summary>
        /// The <see cref="Stope"/> that owns this set of <see cref="Workplace"/>s. The object may also have its own indepdendent existence.
        /// </summary>
        public Stope Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        /// <summary>
        /// The pattern used for automatically naming the panels.
        /// </summary>
        public string NamePattern
        {
            get { return namePattern; }
            set { namePattern = value; }
        }

		// ----------------------- xml serialization  ----------------------

		/// <summary>
		/// Reads the schema as an embedded resource without processes that run into process allocation problems when used 
		/// within a SQLCLR object seen by SQL Server 2000.
		/// </summary>
		/// <param name="xs">Unused parameter (is required by SQLCLR mechanism)</param>
		/// <returns></returns>
		public static XmlQualifiedName MySchema(System.Xml.Schema.XmlSchemaSet xs)
		{
			// The schema is read from an embedded resource through XmlSerializer rather than
			// loaded from a file or URL.
			XmlSerializer  xser = new XmlSerializer(typeof(XmlSchema));

            // The resource name must match the embedded resource exactly, including its namespace
            // prefix. The lookup goes through the assembly that holds Geometry.
            XmlSchema newschema;
            using (Stream s = typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Pit.WorkplaceSet.xsd"))
            using (XmlTextReader xr = new XmlTextReader(s))
            {
                newschema = (XmlSchema)xser.Deserialize(xr);
            }

			xs.XmlResolver = new XmlUrlResolver();
			xs.Add(newschema);
			// The qualified name has no namespace and must match the type name declared in the
			// embedded schema.
			return new XmlQualifiedName("WorkplaceSet");
		}

		/// <summary>
		/// For <code>IXmlSerializable</code> implementations: do not use
		/// </summary>
		/// <returns>nothing</returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Override for reading objects from XML streams
		/// </summary>
		/// <param name="reader">The <code>XmlReader</code> to read from</param>
		public void ReadXml(XmlReader reader)
		{
			// The whole subtree is loaded into a DOM so the XmlNode overload can select child
			// elements with XPath.
			XmlDocument xml = new XmlDocument();
			xml.Load(reader);
			XmlElement elt = xml.DocumentElement;
            ReadXml(elt);
		}

		/// <summary>
		/// Override for reading objects from XML streams
		/// </summary>
		/// <param name="elt">The <code>XmlNode</code> to read from</param>
		public void ReadXml(XmlNode elt) 
		{
            // The root element name is compared exactly and case-sensitively; any other element is
            // rejected before any state changes.
            if (elt.Name != "WorkplaceSet")
                throw new SpatialVUException("Invalid WorkplaceSet XML node");

            // A missing attribute resets the pattern to the default instead of keeping the current
            // value.
            namePattern = XmlHelper.Attribute(elt, "namePattern", "%w-%p");

			// The list field is cleared directly rather than through Clear, so no ListChanged
			// events are raised while loading.
			panels.Clear();
			foreach (XmlNode pn in elt.SelectNodes("Workplace"))
			{
				Workplace p = new Workplace();
				p.ReadXml(pn);
                // Each workplace is re-parented to this set after its own contents have been read.
                p.Owner = this;
                panels.Add(p);
			}
		}

		static Geometry ReadGeometry(XmlNode eltParent, string name) 
		{
			XmlNode elt = eltParent.SelectSingleNode(name);
			if (elt == null) {
				return null;
			}
			return Geometry.FromWKT(elt.InnerText);
		}

		/// <summary>
		/// Override for writing objects to XML streams.
		/// </summary>
		/// <param name="writer">The <code>XmlWriter</code> to write to</param>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("WorkplaceSet");
			writer.WriteAttributeString("namePattern", namePattern);
			foreach (Workplace w in panels) 
			{
				w.WriteXml(writer);
			}
			writer.WriteEndElement();
		}

		//--------------------------- binary formatting ----------------------

		/// <summary>
		/// Reads the binary information from the structure into memory.
		/// </summary>
		/// <param name="r"></param>
		public void Read(BinaryReader r)
		{
			// The version must be consumed to keep the stream positioned on the pattern. The value
			// itself is not used.
			int version = r.ReadInt32();

            // Field order must mirror Write exactly: version, pattern, workplace count, then each
            // workplace.
            namePattern = r.ReadString();

			// A count of zero leaves the set empty, which IsNull then reports as SQL NULL.
			int nwp = r.ReadInt32();
			panels.Clear();
			for (int ia = 0 ; ia < nwp ; ia++ )
			{
				Workplace p = new Workplace();
				p.Read(r);
                p.Owner = this;
				panels.Add(p);
			}
		}

		/// <summary>
		/// Writes a boolean presence flag before the geometry so a null geometry still takes up one
		/// byte.
		/// </summary>
		void WriteGeometry(BinaryWriter w, Geometry g) 
		{
			if (g == null)
			{
				w.Write(false);
			}
			else
			{
				w.Write(true);
				g.Write(w);
			}
		}

		/// <summary>
		/// Reads the presence flag first; geometry data follows only when the flag is true.
		/// </summary>
		Geometry ReadGeometry(BinaryReader r) 
		{
			if (r.ReadBoolean()) {
				return Geometry.FromBinary(r);
			} else {
				return null;
			}
		}

		/// <summary>
		/// Writes the geometry in the supplied stream.
		/// </summary>
		/// <param name="w"></param>
		public void Write(BinaryWriter w)
		{
			// Always written as version 0; Read expects an Int32 in this position.
			w.Write(0); // version
            w.Write(namePattern);
            w.Write(Count);
			foreach (Workplace p in panels)
			{
				p.Write(w);
			}
		}

		//------------------------ boring crap --------------------
  
		/// <summary>
		/// Required by INullable
		/// </summary>
		public bool IsNull
		{
			get
			{
				// An empty set is treated as SQL NULL, so a set with no workplaces cannot be told
				// apart from a null value.
				return panels.Count == 0;
			}
		}

		/// <summary>
		/// Required by INullable
		/// </summary>
		[Browsable(false)]
		public static WorkplaceSet Null
		{
			get
			{
                return nullValue;
			}
		}

		/// <summary>
		/// Returns the OpenGIS well known text.
		/// </summary>
		/// <returns>Well known text</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			ToStringBuilder(sb);
			return sb.ToString();
		}

        /// <summary>
        /// Equivalent to ToString(), but returns a <code>SqlChars</code>
        /// </summary>
        /// <returns>Well known text</returns>
		public SqlChars AsText()
		{
			return new SqlChars(ToString());
		}

        /// <summary>
        /// Converts the the passed stringbuilder the well known text representation
        /// </summary>
        /// <param name="sb"></param>
		public void ToStringBuilder(StringBuilder sb)
		{
			sb.Append("WorkplaceSet(");
            sb.Append("namePattern=");
            sb.Append('"');
            // Embedded double quotes are doubled. For example, the pattern a"b is written as
            // "a""b".
            sb.Append(namePattern.Replace("\"", "\"\""));
            sb.Append('"');
            // Every workplace is preceded by a comma, which matches FromStringParser: it reads one
            // workplace after each comma.
            for (int ia = 0; ia < Count; ia++)
            {
                if (Count > 0)
                    sb.Append(',');
                this.panels[ia].ToStringBuilder(sb);
            }
			sb.Append(')');
		}

		/// <summary>
		/// Static method for the <see cref="StringParser"/> that parses the well known text representation returning the item removed from the string.
		/// </summary>
		/// <param name="sp">The <see cref="StringParser"/> giving the string.</param>
		/// <returns>The <see cref="Workplace"/>.</returns>
		/// <exception cref="SpatialVUException">If the stream cannot be parsed.</exception>
		public static WorkplaceSet FromStringParser(StringParser sp)
		{
            // WorkplaceSet(namePattern="%w-%p", Workplace(...), Workplace())

			if (!sp.Pass("WorkplaceSet"))
				throw new SpatialVUException("Expected 'WorkplaceSet'");
			if (!sp.Pass("("))
				throw new SpatialVUException("Expected '(' after 'WorkplaceSet'");
            WorkplaceSet result = new WorkplaceSet();

            // The namePattern clause is optional; without it the result keeps the "%w-%p" default.
            if (sp.Pass("namePattern"))
            {
                if (!sp.Pass("=") || !sp.PassQuotedString(ref result.namePattern))
                    throw new SpatialVUException("Expected a quoted string for namePattern in WorkPlaceSet'");
            }
            // The loop ends at the first token that is not a comma, which must then be the closing
            // bracket.
            while (sp.Pass(","))
            {
                Workplace wp = Workplace.FromStringParser(sp);
                wp.Owner = result;
                result.panels.Add(wp);
            }
			if (!sp.Pass(")"))
				throw new SpatialVUException("Expected ')' ending 'WorkplaceSet'");
			return result;
		}

		/// <summary>
		/// Static method for the SQLCLR parser for <see cref="Workplace"/> objects.
		/// </summary>
		/// <param name="s">Workplace well known text representation</param>
		/// <returns>A <see cref="Workplace"/>.</returns>
		public static WorkplaceSet Parse(SqlString s)
		{
			// Parse grammar:
			// "WorkplaceSet(" [ <worplace> {, <workplace> } ] ")"
			return FromStringParser(new StringParser(s.Value));
		}

        /// <summary>
        /// Turns the null-point result of the plane intersection into a nullable value so callers
        /// can test it with == null.
        /// </summary>
        private SPoint3D? ExtremeIntersection(LineStringZ line, SPoint3D normal, SPoint3D point, SPoint3D direction)
        {
            SPoint3D intersection = line.ExtremePlaneIntersection(normal, point, direction);
            if (intersection.IsNull)
                return null;
            return intersection;
        }

        /// <summary>
        /// For this panel, works out the position of the backends and sides.
        /// </summary>
        /// <param name="perimeter">Outline string of object it is constrained to</param>
        /// <param name="accessLine">Line string giving direction for panels</param>
        /// <param name="directionAngle">Direction which panels are "normal" to</param> 
        public void Calculate(LineStringZ  perimeter, LineStringZ accessLine, double directionAngle)
        {
            // An empty set has nothing to lay out; no boundaries change.
            if (this.Count == 0)
                return;

            // Unit vector along the given azimuth. The normal lies 90 degrees anticlockwise in
            // azimuth; for example, a direction of 90 gives a normal at azimuth 0.
            SPoint3D access = SPoint2D.FromAzimuthDegrees(directionAngle, 1.0).Project3D();
            SPoint3D normal = SPoint2D.FromAzimuthDegrees(directionAngle - 90.0, 1.0).Project3D();

            // Running distance along the access line. StartOffset is the gap before each workplace
            // and Width is its extent. For example, start offsets 2 and 3 with widths 10 place the
            // first workplace at 2..12 and the second at 15..25.
            double offset = 0.0;
            foreach (Workplace wp in this)
            {
                offset += wp.StartOffset;
                wp.ActualOffsetFromStart = offset;

                // Centre-line point at the start of the workplace; the start side boundary is cut
                // where a plane through it meets the perimeter.
                SPoint3D c1 = accessLine.PointAtDistanceAlong(offset).UnderlyingPoint;
                SPoint3D? l1 = ExtremeIntersection(perimeter, normal, c1, access);

                offset += wp.Width;

                SPoint3D c2 = accessLine.PointAtDistanceAlong(offset).UnderlyingPoint;
                SPoint3D? l2 = ExtremeIntersection(perimeter, normal, c2, access);

                // Neither side meets the perimeter, so both boundaries are cleared; wp.Calculate
                // still runs below.
                if (l1 == null && l2 == null)
                {
                    wp.LeftBoundary = null;
                    wp.RightBoundary = null;
                }
                else
                {
                    // Handle case where only 1 extreme point intersection.
                    // This is an exception which means that one side or the other of the panel is not clipped to the perimeter
                    // of the stope. In this instance, we project the available point to match the 0 length of the normal.

                    SPoint3D offsetNormal;
                    // Only one side met the perimeter. The missing end is the found end shifted by
                    // the chord c2-c1, so both sides stay parallel and equal in length.
                    if (l1 == null)
                    {
                        offsetNormal = c2 - c1;
                        l1 = l2 - offsetNormal;
                    }
                    else if (l2 == null)
                    {
                        offsetNormal = c2 - c1;
                        l2 = l1 + offsetNormal;
                    }
                    else
                    {
                        // We have an X shaped panel (in plan)
                        SPoint3D c22 = l2.Value - c2;
                        // Both sides met the perimeter. The dot products compare how far each
                        // intersection reaches along the access direction.
                        double dot2 = c22.Dot(access);

                        SPoint3D c11 = l1.Value - c1;
                        double dot1 = c11.Dot(access);

                        // The side reaching farther is kept, and the other side is rebuilt from it
                        // by translating along the chord. Both sides therefore end up parallel.
                        if (dot2 > dot1)
                        {
                            offsetNormal = c2 - c1;
                            l1 = l2 - offsetNormal;
                        }
                        else
                        {
                            offsetNormal = c2 - c1;
                            l2 = l1 + offsetNormal;
                        }
                    }


                    // If the boundary from c1 points along the access direction, the start side is
                    // the left one; otherwise the roles swap.
                    if (access.Dot(l1.Value - c1) > 0)
                    {
                        wp.LeftBoundary = new LineStringZ(new SPoint3D[] { c1, l1.Value });
                        wp.RightBoundary = new LineStringZ(new SPoint3D[] { c2, l2.Value });
                    }
                    else
                    {
                        wp.RightBoundary = new LineStringZ(new SPoint3D[] { c1, l1.Value });
                        wp.LeftBoundary = new LineStringZ(new SPoint3D[] { c2, l2.Value });
                    }
                }
                // Runs for every workplace, including those left with null boundaries.
                wp.Calculate();
            }
        }

        /// <summary>
        /// Returns the surface formed by the panel objects
        /// </summary>
        /// <returns></returns>
        public Geometry ToSurface()
        {
            return Geometry.Null;
        }

        #region IList<Workplace> Members

        /// <summary>
        /// Indexer for the IList interface
        /// </summary>
        /// <param name="index">The index of the length to set/get 0 indexed</param>
        /// <returns>The length of panel at position index</returns>
        public Workplace this[int index]
        {
            get { return panels[index]; }
            set
            {
                panels[index] = value;
                // Raises ItemChanged after replacing the item; the new item's Owner is not changed
                // here.
                RaiseListChanged(ListChangedType.ItemChanged, index);
            }
        }

        /// <summary>
        /// IList implementation: Returns the index of the length member
        /// </summary>
        /// <param name="item">Workplace to find the position of</param>
        /// <returns>the index of the member 0 indexed</returns>
        public int IndexOf(Workplace item)
        {
            return panels.IndexOf(item);
        }

        /// <summary>
        /// IList implementation: Inserts a member into the IList
        /// </summary>
        /// <param name="index">Position to put the item in</param>
        /// <param name="item">Item to add</param>
        public void Insert(int index, Workplace item)
        {
            // Owner is set before the insert, so listeners already see the item parented to this
            // set.
            item.Owner = this;
            panels.Insert(index, item);
            RaiseListChanged(ListChangedType.ItemAdded, index);
        }

        /// <summary>
        /// IList implementation: Removes a member from the list by index.
        /// </summary>
        /// <param name="index">Index of the member to remove</param>
        public void RemoveAt(int index)
        {
            panels.RemoveAt(index);
            RaiseListChanged(ListChangedType.ItemDeleted, index);
        }

        #endregion

        #region ICollection<Workplace> Members

        /// <summary>
        /// IList implementation: Adds an item into the set.
        /// </summary>
        /// <param name="item">Workplace to add</param>
        public void Add(Workplace item)
        {
            panels.Add(item);
            item.Owner = this;
            // The new item is always last, so its index is Count - 1 after the add.
            RaiseListChanged(ListChangedType.ItemAdded, this.Count - 1);
        }

        /// <summary>
        /// IList implmentation: Removes all items from the list
        /// </summary>
        public void Clear()
        {
            panels.Clear();
            // Reset is raised with index -1 because no single position applies.
            RaiseListChanged(ListChangedType.Reset, -1);
        }

        /// <summary>
        /// IList implementation: Returns if teh supplied member is in the list or not
        /// </summary>
        /// <param name="item">Item to search for</param>
        /// <returns>true if the item is found</returns>
        public bool Contains(Workplace item)
        {
            return panels.Contains(item);
        }

        /// <summary>
        /// IList implementation: Copys the list to a passed array starting at position arrayIndex and working until
        /// the array is full, or items are exhausted.
        /// </summary>
        /// <param name="array">Array to copy to</param>
        /// <param name="arrayIndex">Position in array to start the copying at 0 indexed</param>
        public void CopyTo(Workplace[] array, int arrayIndex)
        {
            panels.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// IList implementation, returns the number of members in the list
        /// </summary>
        public int Count
        {
            get { return panels.Count; }
        }

        /// <summary>
        /// IList implementation returns true if the list is readonly
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// IList implementation: Attempts to remove the specified item, returning true if sucessful
        /// </summary>
        /// <param name="item">ITem to attempt to remove</param>
        /// <returns>true if the object was removed, or false otherwise</returns>
        public bool Remove(Workplace item)
        {
            int ind = panels.IndexOf(item);
            if (ind < 0)
            {
                return false;
            }
            else
            {
                // Removal goes through RemoveAt so that the ItemDeleted event fires.
                RemoveAt(ind);
                return true;
            }
        }

        #endregion

        #region IEnumerable<Workplace> Members

        /// <summary>
        /// IList implmentation: return an emumerator to iterate over the members of the list
        /// </summary>
        /// <returns>An emumerator over the list members</returns>
        public IEnumerator<Workplace> GetEnumerator()
        {
            return panels.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return panels.GetEnumerator();
        }

        #endregion

        #region IBindingList Members

        /// <summary>
        /// IBindingList: Adds a search index for this list.
        /// </summary>
        /// <param name="property">Property to search upon</param>
        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// IBindingList: Add's a new member to the list, by populating a new length from the current one.
        /// </summary>
        /// <returns>A reference to the newly created object.</returns>
        public object AddNew()
        {
            // A new workplace copies depth, height, panel lengths and split script from the last
            // one. When the set is empty it takes its panel lengths from the owner's PanelSplit
            // instead, or keeps its defaults if there is no owner.
            Workplace wp = new Workplace();
            if (Count > 0)
            {
                Workplace last = this[Count - 1];
                wp.Depth = last.Depth;
                wp.Height = last.Height;
                wp.PanelLengths = last.PanelLengths;
                wp.SplitScriptText = last.SplitScriptText;
            }
            else if (owner != null)
            {
                wp.PanelLengths = owner.PanelSplit;
            }
            Add(wp);
            return wp;
        }

        /// <summary>
        /// Returns true if members of the set can be edited, always true
        /// </summary>
        public bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true if new members can be added to the set
        /// </summary>
        public bool AllowNew
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true is panel members can be removed from the set
        /// </summary>
        public bool AllowRemove
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// IBindingList: sorts the list on the specified property
        /// </summary>
        /// <param name="property">Property to sort on</param>
        /// <param name="direction">Direction to sort in</param>
        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// IBindingList: Finds a member with the specified property = key combination.
        /// </summary>
        /// <param name="property">Property to check</param>
        /// <param name="key">Key to match on</param>
        /// <returns>The index of the matching member, or -1 if not found</returns>
        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// IBindingList: true if the list is sorted
        /// </summary>
        public bool IsSorted
        {
            get { return false; }
        }

        /// <summary>
        /// IBindingList: Called when the collection changes
        /// </summary>
        public event ListChangedEventHandler ListChanged;

        internal void RaiseListChanged(ListChangedType lt, int index)
        {
            if (ListChanged != null)
            {
                ListChanged(this, new ListChangedEventArgs(lt, index));
            }
        }

        /// <summary>
        /// IBindingList: removes a search index for a property
        /// </summary>
        /// <param name="property">Property to remove the index for </param>
        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// IBindingList: Removes the current sort
        /// </summary>
        public void RemoveSort()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// IBindingList: Return the current sort direction
        /// </summary>
        public ListSortDirection SortDirection
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// IBindingList: Retr the member property the list is sorted on.
        /// </summary>
        public PropertyDescriptor SortProperty
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// IBindingList: returns true if we support change notifications, which is always
        /// true here.
        /// </summary>
        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        /// <summary>
        /// IBindingList: returns if the set can be searched
        /// </summary>
        public bool SupportsSearching
        {
            get { return false; }
        }

        /// <summary>
        /// IBindingList: returns true if the set can be sorted
        /// </summary>
        public bool SupportsSorting
        {
            get { return false; }
        }

        #endregion

        #region IList Members

        /// <summary>
        /// IList (not IBindindList) implementation, where the members are manipulated as objects.
        /// </summary>
        /// <param name="value">Item to add, must be a Workplace</param>
        /// <returns>the position of the item in the set</returns>
        public int Add(object value)
        {
            // Returns the index of the appended item, which is always the last position.
            Add(value as Workplace);
            return Count - 1;
        }

        /// <summary>
        /// IList implementation: checks if the set contains the supplied item. It is not added 
        /// if not a workplace.
        /// </summary>
        /// <param name="value">Item to search for</param>
        /// <returns>true if found</returns>
        public bool Contains(object value)
        {
            return Contains(value as Workplace);
        }

        /// <summary>
        /// IList implementation: returns the index of the supplied object, it is not added
        /// to the set if it is not a workplace.
        /// </summary>
        /// <param name="value">Object to find the index for</param>
        /// <returns>index of the object</returns>
        public int IndexOf(object value)
        {
            return IndexOf(value as Workplace);
        }

        /// <summary>
        /// IList implementation: Inserts an item into the set at the specified position
        /// </summary>
        /// <param name="index">Position to insert at 0 indexed</param>
        /// <param name="value">Item to insert, not added if not a workplace</param>
        public void Insert(int index, object value)
        {
            Insert(index, value as Workplace);
        }

        /// <summary>
        /// IList implementation, returns true if the list has a fixed size
        /// </summary>
        public bool IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// IList implementation: Removes the specified item, works if item is a workplace
        /// </summary>
        /// <param name="value">Item to remove</param>
        public void Remove(object value)
        {
            Remove(value as Workplace);
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = value as Workplace;
            }
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// ICollectiotn implementation: Copys the set into the passed array starting at the supplied indes until
        /// the array is full e.g. if there are 10 members in the set and the index is 12, then the array will be 12 long and
        /// the last 10 will be in it.
        /// </summary>
        /// <param name="array">Array to store the list in</param>
        /// <param name="index">Position in the array to start writing to, 0 indexed position</param>
        public void CopyTo(Array array, int index)
        {
            // Copies a snapshot array, so the target array type must accept Workplace elements.
            panels.ToArray().CopyTo(array, index);
        }

        /// <summary>
        /// ICollection implementation: returns false as there is no synchronisation capability.
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// ICollection implementation: not supported, as there is no synchronisation capability.
        /// </summary>
        public object SyncRoot
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        /// <summary>
        /// Returns a reference to the requested Workplace set
        /// </summary>
        /// <param name="index">Index of the workplace to return, or 0 if this is the only one</param>
        /// <returns>A reference to the work panel</returns>
        public Workplace Bench(int index)
        {
            return panels[index];
        }

        /// <summary>
        /// Similar to add, will be removed in time.
        /// </summary>
        /// <param name="p"></param>
        public void AddPanel(Workplace p)
        {
            Add(p);
        }

        /// <summary>
        /// Generates a panel name from the passed indicies and the specified pattern.
        /// </summary>
        /// <param name="wpNo">Workplace 0 indexed</param>
        /// <param name="panelNo">Panel 0 indexed</param>
        /// <returns>The (ore,orv or wp) panel name as a string.</returns>
        public string PanelName(int wpNo, int panelNo)
        {
            // %p is replaced before %w, and both are zero-padded to two digits. For example,
            // "%w-%p" with wpNo 3 and panelNo 7 gives "03-07"; a value of 100 gives "100".
            return NamePattern.Replace("%p", panelNo.ToString("00")).Replace("%w", wpNo.ToString("00"));
        }

    }
}
