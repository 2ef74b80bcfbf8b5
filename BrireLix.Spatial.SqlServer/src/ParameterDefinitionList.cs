/*
 * Holds the parameter collections passed to and from SQL Server: a list of ParameterDefinition
 * items, a name-indexed set of Parameter items, and a positional array of values.
 * ParameterDefinitionList raises ListChanged for data binding and can be read and written as XML,
 * as binary data through IBinarySerialize, and as a parenthesised text form. Its GetValues method
 * takes each definition's current Value, in list order, into a ParameterValueList, which has the
 * same three formats. Both list types pass the handling of each item to ParameterDefinition's
 * instance or static methods. ParameterSet is a List<Parameter> that keeps a dictionary keyed by
 * name in step with the list.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Reflection;
using System.ComponentModel;

using BrireLix.Spatial;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// List of parameter definitions
    /// </summary>
    [Serializable]
    [XmlSchemaProvider("MySchema")]
    [Description("List of parameter definitions")]
    public class ParameterDefinitionList : IBinarySerialize, IXmlSerializable, IList<ParameterDefinition>, IBindingList, IList, INullable
    {
        /// <summary>
        /// Backing store in list order. The IList members and AddNew change it and raise
        /// ListChanged, but SetItem and the XML and binary readers' Clear-then-Add sequence also go
        /// through here.
        /// </summary>
        List<ParameterDefinition> parameters = new List<ParameterDefinition>();
        /// <summary>
        /// Optional array of values being edited, kept separately from the definitions' own Value
        /// properties.
        /// </summary>
        object[] _EditValues;

        public ParameterDefinitionList()
        { }

        /// <summary>
        /// Shared empty instance returned by Null. It counts as null because IsNull only tests for
        /// zero items.
        /// </summary>
        private static readonly ParameterDefinitionList _Null = new ParameterDefinitionList();

        public object[] EditValues
        {
            get { return this._EditValues; }
            set
            {
                // A null array is always accepted. A non-null array must have one slot per
                // definition: with 3 definitions, an array of 2 throws. The check runs only when
                // the array is assigned, so adding or removing definitions afterwards does not
                // re-check it.
                if (value != null && value.Length != this.parameters.Count)
                {
                    throw new SpatialVUException("Editvalues count does not match parameter list count");
                }
                this._EditValues = value;
            }
        }

        #region IXmlSerializable Members

        /// <summary>
        /// Named by the XmlSchemaProvider attribute. Loads an .xsd embedded as a manifest resource
        /// in the assembly that defines Geometry, deserializes it into an XmlSchema, adds it to the
        /// caller's set, and returns the type name with no namespace.
        /// </summary>
        public static XmlQualifiedName MySchema(XmlSchemaSet xs)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(XmlSchema));
            XmlSchema schema;
            using (Stream stream = typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Scripting.ParameterDefinitionList.xsd"))
            using (XmlTextReader xr = new XmlTextReader(stream))
            {
                schema = (XmlSchema)serializer.Deserialize(xr, null);
            }
            // Gives the schema set a resolver so that references inside the added schema can be
            // resolved when the set is compiled.
            xs.XmlResolver = new XmlUrlResolver();
            xs.Add(schema);
            return new XmlQualifiedName("ParameterDefinitionList");
        }

        public XmlSchema GetSchema()
        {
            // schema already supplied.
            return null;
        }

        /// <summary>
        /// Loads the element at the reader into an XmlDocument so the node-based overload can use
        /// SelectNodes. The reader is left positioned after that element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            XmlElement elt = doc.DocumentElement;
            this.ReadXml(elt);
        }
        public void ReadXml(XmlNode elt)
        {
            // Exact, case-sensitive match on the element name. Any other root element throws
            // before the list is touched.
            if (elt.Name != "ParameterDefinitionList")
            {
                throw new SpatialVUException("Invalid ParameterDefinitionList XML node");
            }
            // Reading replaces the contents rather than appending. Clear raises a Reset
            // notification first.
            this.parameters.Clear();
            // Only direct children named ParameterDefinition are read; other children are ignored.
            // Each item goes through Add, so its Owner becomes this list and ItemAdded is raised.
            foreach (XmlNode paramNode in elt.SelectNodes("ParameterDefinition"))
            {
                ParameterDefinition pd = new ParameterDefinition();
                pd.ReadXml(paramNode);
                this.Add(pd);
            }
        }

        /// <summary>
        /// Writes the wrapper element and lets each definition write its own element inside it, in
        /// list order. ReadXml expects this same shape.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ParameterDefinitionList");
            foreach (ParameterDefinition p in this.parameters)
            {
                p.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        #endregion


        #region IBinarySerialize Members

        /// <summary>
        /// Binary layout is an int32 version, an int32 count, and then that many definitions in
        /// ParameterDefinition's own binary format. Write must produce the fields in this order.
        /// </summary>
        public void Read(System.IO.BinaryReader r)
        {
            int version = r.ReadInt32();
            int count = r.ReadInt32();
            this.parameters.Clear();
            // A count of zero or less reads no items and leaves the list empty.
            for (int i = 0; i < count; i++)
            {
                ParameterDefinition pd = new ParameterDefinition();
                pd.Read(r);
                this.Add(pd);
            }
        }

        public void Write(System.IO.BinaryWriter w)
        {
            // Version slot that Read consumes before the count.
            w.Write((int)0); // version
            w.Write(this.Count);
            foreach (ParameterDefinition p in this.parameters)
            {
                p.Write(w);
            }
        }

        #endregion

        #region INullable Members

        /// <summary>
        /// An empty list is reported as SQL NULL, so a list with no definitions and a null value
        /// look the same to callers.
        /// </summary>
        public bool IsNull
        {
            get
            {
                return this.Count == 0;
            }
        }

        [Browsable(false)]
        public static ParameterDefinitionList Null
        {
            get
            {
                return _Null;
            }
        }

        #endregion

        #region String round trip

        /// <summary>
        /// Convert the list to its string representation.
        /// </summary>
        /// <returns>string representation of this list</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            this.ToStringBuilder(sb);
            return sb.ToString();
        }

        public SqlChars AsText()
        {
            return new SqlChars(this.ToString());
        }

        /// <summary>
        /// Produces "ParameterDefinitionList(" followed by each definition's own text, separated by
        /// commas, and then ")". An empty list gives "ParameterDefinitionList()". FromStringParser
        /// reads this format back.
        /// </summary>
        public void ToStringBuilder(StringBuilder sb)
        {
            sb.Append("ParameterDefinitionList(");
            for (int i = 0; i < Count; i++)
            {
                if (i > 0) sb.Append(',');
                this[i].ToStringBuilder(sb);
            }
            sb.Append(')');
        }

        /// <summary>
        /// Reading Value on a null SqlString throws SqlNullValueException, so a NULL input fails
        /// here instead of producing Null.
        /// </summary>
        public static ParameterDefinitionList Parse(SqlString s)
        {
            return FromStringParser(new StringParser(s.Value));
        }

        /// <summary>
        /// Requires the keyword and an opening parenthesis, each checked with Pass. Each loop pass
        /// first tries a comma, ignores whether one was there, and stops on ")". Otherwise it reads
        /// one definition and adds it, which sets its Owner.
        /// </summary>
        public static ParameterDefinitionList FromStringParser(StringParser sp)
        {
            if (!sp.Pass("ParameterDefinitionList"))
            {
                throw new SpatialVUException("Expected 'ParameterDefinitionList'");
            }
            if (!sp.Pass("("))
            {
                throw new SpatialVUException("Expected '(' after 'ParameterDefinitionList'");
            }
            ParameterDefinitionList result = new ParameterDefinitionList();

            while (true)
            {
                sp.Pass(",");
                if (sp.Pass(")")) break;
                ParameterDefinition p = ParameterDefinition.FromStringParser(sp);
                result.Add(p);
            }
            return result;
        }

        #endregion

        #region IList<ParameterDefinition> Members

        public int IndexOf(ParameterDefinition item)
        {
            return this.parameters.IndexOf(item);
        }

        /// <summary>
        /// Unlike Add, Insert raises ItemAdded at the given index but does not set the item's
        /// Owner.
        /// </summary>
        public void Insert(int index, ParameterDefinition item)
        {
            this.parameters.Insert(index, item);
            RaiseListChanged(ListChangedType.ItemAdded, index);
        }

        public void RemoveAt(int index)
        {
            // Passes the removed position to listeners; items after it shift down by one.
            this.parameters.RemoveAt(index);
            RaiseListChanged(ListChangedType.ItemDeleted, index);
        }

        public ParameterDefinition this[int index]
        {
            get
            {
                return this.parameters[index];
            }
            set
            {
                // Replacement raises ItemChanged but, like Insert, leaves the new item's Owner
                // unchanged.
                this.parameters[index] = value;
                RaiseListChanged(ListChangedType.ItemChanged, index);
            }
        }

        #endregion

        #region ICollection<ParameterDefinition> Members

        /// <summary>
        /// Appends the item, points its Owner at this list, and reports the new last index. With 2
        /// items before the call, ItemAdded carries index 2.
        /// </summary>
        public void Add(ParameterDefinition item)
        {
            this.parameters.Add(item);
            item.Owner = this;
            RaiseListChanged(ListChangedType.ItemAdded, this.Count - 1);
        }

        public void Clear()
        {
            this.parameters.Clear();
            // Reset with index -1 tells bound controls to reload the whole list.
            RaiseListChanged(ListChangedType.Reset, -1);
        }

        public bool Contains(ParameterDefinition item)
        {
            return this.parameters.Contains(item);
        }

        public void CopyTo(ParameterDefinition[] array, int arrayIndex)
        {
            this.parameters.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return this.parameters.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Finds the first match using List.IndexOf equality and removes it through RemoveAt so
        /// ItemDeleted is raised with its old index. Returns false and raises nothing when the item
        /// is absent.
        /// </summary>
        public bool Remove(ParameterDefinition item)
        {
            int index = this.parameters.IndexOf(item);
            if (index >= 0)
            {
                this.RemoveAt(index);
                return true;
            }
            return false;
        }

        #endregion

        #region IEnumerable<ParameterDefinition> Members

        public IEnumerator<ParameterDefinition> GetEnumerator()
        {
            return this.parameters.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.parameters.GetEnumerator();
        }

        #endregion

        #region IBindingList Members

        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Binding support: creates a default definition and appends it through Add so it is owned
        /// and announced. It is returned so the editor can fill it in.
        /// </summary>
        public object AddNew()
        {
            ParameterDefinition pd = new ParameterDefinition();
            this.Add(pd);
            return pd;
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

        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Does nothing when no handler is attached. Internal, so other code in the assembly can
        /// also raise change notifications for this list.
        /// </summary>
        internal void RaiseListChanged(ListChangedType ct, int index)
        {
            if (ListChanged != null)
            {
                ListChanged(this, new ListChangedEventArgs(ct, index));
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

        /// <summary>
        /// The non-generic add casts with "as" and forwards to the typed Add. It returns Count - 1,
        /// the index where that Add placed the item.
        /// </summary>
        public int Add(object value)
        {
            this.Add(value as ParameterDefinition);
            return Count - 1;
        }

        public bool Contains(object value)
        {
            return this.Contains(value as ParameterDefinition);
        }

        public int IndexOf(object value)
        {
            return this.IndexOf(value as ParameterDefinition);
        }

        public void Insert(int index, object value)
        {
            this.Insert(index, value as ParameterDefinition);
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public void Remove(object value)
        {
            this.Remove(value as ParameterDefinition);
        }

        /// <summary>
        /// Forwards to the typed indexer so that writes through IList also raise ItemChanged.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = value as ParameterDefinition;
            }
        }

        #endregion

        #region ICollection Members

        public void CopyTo(Array array, int index)
        {
            // Copies through a ToArray snapshot so the target may be any Array whose element type
            // accepts ParameterDefinition.
            this.parameters.ToArray().CopyTo(array, index);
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

        #region Parameter editing support

        /// <summary>
        /// True when LookupName finds a definition whose name matches, ignoring case.
        /// </summary>
        public bool ContainsName(string name)
        {
            return this.LookupName(name) != null;
        }
        /// <summary>
        /// Linear scan using a case-insensitive String.Compare. The first match in list order wins,
        /// and null means no definition has that name.
        /// </summary>
        public ParameterDefinition LookupName(string name)
        {
            foreach (ParameterDefinition pd in this.parameters)
            {
                if (String.Compare(pd.Name, name, true) == 0)
                    return pd;
            }
            return null;
        }

        /// <summary>
        /// Same comparison as LookupName but returns the position, or -1 when nothing matches.
        /// </summary>
        public int LookupIndex(string name)
        {
            for (int i = 0; i < this.parameters.Count; i++)
            {
                if (String.Compare(this.parameters[i].Name, name, true) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Sets the Value of the first definition whose name matches, ignoring case. An unknown
        /// name is ignored without error.
        /// </summary>
        public void SetValue(string name, object value)
        {
            ParameterDefinition pd = this.LookupName(name);
            if (pd != null)
            {
                pd.Value = value;
            }
        }

        /// <summary>
        /// Copies each definition's current Value into a new array in list order, so entry i of the
        /// result belongs to definition i. Later changes to the definitions do not alter this
        /// array, but the values themselves are shared.
        /// </summary>
        public BrireLix.Spatial.SqlServer.ParameterValueList GetValues()
        {
            object[] values = new object[this.Count];
            for (int i = 0; i < this.Count; i++)
            {
                values[i] = this.parameters[i].Value;
            }
            ParameterValueList pvl = new ParameterValueList(values);
            return pvl;
        }
        public BrireLix.Spatial.SqlServer.ParameterDefinition GetItem(int index)
        {
            return this.parameters[index];
        }

        /// <summary>
        /// Replaces the entry directly. Unlike the indexer, it raises no ListChanged event and does
        /// not set Owner.
        /// </summary>
        public void SetItem(int index,BrireLix.Spatial.SqlServer.ParameterDefinition item)
        {
            this.parameters[index] = item;
        }

        /// <summary>
        /// Clears this list and adds the same definition objects that lst holds, not copies, so
        /// each one's Owner now points here. EditValues is rebuilt from the copied definitions'
        /// current Values and is not taken from lst. The array on lst decides only whether the
        /// result is null or not.
        /// </summary>
        public void CloneFrom(BrireLix.Spatial.SqlServer.ParameterDefinitionList lst)
        {
            this.Clear();
            foreach (ParameterDefinition pd in lst)
            {
                this.Add(pd);
            }
            if (lst.EditValues != null)
            {
                this._EditValues = this.GetValues().Values;
            }
            else
            {
                this._EditValues = null;
            }
            
        }

        #endregion
    }


   
        #region ParameterSet

        /// <summary>
        /// ExpandableObjectConverter lets property grids expand the set to show its members.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class ParameterSet  : List<Parameter>
        {
            /// <summary>
            /// Name index kept in step with the base list by every mutator declared here. Because
            /// these members hide the base methods with "new", calls made through a
            /// List&lt;Parameter&gt; reference bypass the index.
            /// </summary>
            Dictionary<string, Parameter> items = new Dictionary<string, Parameter>(new CaseInsensitiveStringComparer());
            public ParameterSet() 
            {
            }

            public Dictionary<string, Parameter> Items
            {
                get { return this.items; }
            }

            /// <summary>
            /// The duplicate check runs before anything changes, so a throw leaves both the list
            /// and the index untouched. The item gets a back-reference to this set.
            /// </summary>
            public new void Insert(int index, Parameter item)
            {
                if (this.Items.ContainsKey(item.Name))
                {
                    throwdup();
                }
                item.parameterSet = this;
                base.Insert(index, item);
                this.Items.Add(item.Name, item);
            }

            private static void throwdup()
            {
                throw new SpatialVUException("Item with name already exists in collection");
            }
            
            /// <summary>
            /// Reads the name and clears the back-reference on the item at the index before it is
            /// removed from the list.
            /// </summary>
            public new void RemoveAt(int index)
            {
                this.Items.Remove(base[index].Name);
                base[index].parameterSet = null;
                base.RemoveAt(index);
            }

            public new Parameter this[int index]
            {
                get
                {
                    return base[index];
                }
                // Removes the old name first so that a parameter can be replaced by one with the
                // same name. Example: with "a" and "b" in the set, assigning a new "b" at index 0
                // removes "a", finds "b" taken, puts "a" back and throws, leaving the set
                // unchanged.
                set
                {
                    this.Items.Remove(base[index].Name);
                    if (this.Items.ContainsKey(value.Name))
                    {
                        this.Items.Add(base[index].Name, base[index]);
                        throwdup();
                    }
                    value.parameterSet = this;
                    base[index] = value;
                    this.Items.Add(base[index].Name, base[index]);
                }
            }

            /// <summary>
            /// Same order of steps as Insert: the duplicate check, then the back-reference, then
            /// the list, then the index.
            /// </summary>
            public new void Add(Parameter item)
            {
                if (this.Items.ContainsKey(item.Name))
                {
                    throwdup();
                }
                item.parameterSet = this;
                base.Add(item);
                this.Items.Add(item.Name, item);
            }

            /// <summary>
            /// Empties both the list and the index. Removed parameters keep their parameterSet
            /// references.
            /// </summary>
            public new void Clear()
            {
                base.Clear();
                this.Items.Clear();
            }

            /// <summary>
            /// Clears the back-reference and the index entry for the item's name, then removes the
            /// item from the list. The return value reflects only the list removal.
            /// </summary>
            public new bool Remove(Parameter item)
            {
                item.parameterSet = null;
                this.Items.Remove(item.Name);
                return base.Remove(item);
            }

            /// <summary>
            /// The index entry is keyed by the key argument, and the new Parameter is built from
            /// key and value. Duplicate keys throw before anything is created.
            /// </summary>
            public void Add(string key, string value)
            {
                if (this.Items.ContainsKey(key))
                {
                    throwdup();
                }
                Parameter item = new Parameter(key, value);
                item.parameterSet = this;
                base.Add(item);
                this.Items.Add(key,item);

            }

            /// <summary>
            /// Builds the parameter property by property and returns it so the caller can set
            /// further properties on it.
            /// </summary>
            public Parameter Add(string key, string typeName, object value)
            {
                if (this.Items.ContainsKey(key))
                {
                    throwdup();
                }
                Parameter item = new Parameter();
                item.Name = key;
                item.TypeName = typeName;
                item.Value = value;
                item.parameterSet = this;
                base.Add(item);
                this.Items.Add(key,item);
                return item;
            }

            public bool ContainsKey(string key)
            {
                return this.Items.ContainsKey(key);
            }

            /// <summary>
            /// Alias of ContainsKey, so names are compared using the index's comparer.
            /// </summary>
            public bool Exists(string name)
            {
                return ContainsKey(name);
            }

            public System.Collections.Generic.ICollection<string> Keys
            {
                get 
                { 
                    return this.Items.Keys;
                }
            }

            public bool Remove(string key)
            {
                Parameter value;
                if (this.Items.TryGetValue(key, out value))
                {
                    value.parameterSet = null;
                    base.Remove(value);
                    this.Items.Remove(key);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// On a miss, value is set to null and the method returns false. On a hit, it receives
            /// the parameter's StringValue, which may itself be null.
            /// </summary>
            public bool TryGetStringValue(string key, out string value)
            {
                Parameter p;
                if (this.Items.TryGetValue(key, out p))
                {
                    value = p.StringValue;
                    return true;
                }
                value = null;
                return false;
            }

            /// <summary>
            /// This accessor and the others below it return null when the name is absent, and
            /// otherwise whatever the parameter's own typed property returns.
            /// </summary>
            public Nullable<bool> BooleanValue(string name)
            {
                Parameter value;
                if (this.Items.TryGetValue(name, out value))
                {
                    return value.BooleanValue;
                }
                return null;
            }

            public Parameter Parameter(string name)
            {
                Parameter value;
                if (this.Items.TryGetValue(name, out value))
                {
                    return value;
                }
                return null;
            }

            public string StringValue(string name)
            {
                Parameter value;
                if (this.Items.TryGetValue(name, out value))
                {
                    return value.StringValue;
                }
                return null;
            }

            public Nullable<double> NumberValue(string name)
            {
                Parameter value;
                if (this.Items.TryGetValue(name, out value))
                {
                    return value.NumberValue;
                }
                return null;
            }

            public Nullable<int> IntegerValue(string name)
            {
                Parameter value;
                if (this.Items.TryGetValue(name, out value))
                {
                    return value.IntegerValue;
                }
                return null;
            }

            /// <summary>
            /// Get returns null both for a missing name and for a parameter whose Value is null.
            /// Set updates an existing parameter, or otherwise creates one from the key and an
            /// empty second argument, sets its Value, and adds it to the index and the list.
            /// </summary>
            public object this[string key]
            {
                get
                {
                    Parameter p;
                    if (this.Items.TryGetValue(key, out p))
                    {
                        return p.Value;
                    }
                    return null;
                }
                set
                {
                    Parameter p;
                    if (this.Items.TryGetValue(key, out p))
                    {
                        p.Value = value;
                    }
                    else
                    {
                        p = new Parameter(key, "");
                        p.parameterSet = this;
                        p.Value = value;
                        Items.Add(key, p);
                        base.Add(p);
                    }
                }
            }
            /// <summary>
            /// Deep copy: each parameter is cloned and added through Add in list order, so the
            /// clones get a back-reference to the new set and duplicate names still throw.
            /// </summary>
            public ParameterSet Clone()
            {
                ParameterSet newSet = new ParameterSet();
                foreach (Parameter source in this)
                {
                    newSet.Add(source.Clone());
                }
                return newSet;
            }

            /// <summary>
            /// Iterates the name index rather than the list, so element order follows the
            /// dictionary's enumeration, which is not specified to match list order.
            /// </summary>
            public void WriteXml(XmlWriter xw)
            {
                xw.WriteStartElement("ParameterSet");
                foreach ( Parameter p in this.items.Values)
                {
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("Name", p.Name);
                    xw.WriteAttributeString("TypeName",p.TypeName);
                    xw.WriteAttributeString("StringValue",p.StringValue);
                    // Required is written as "True" or "False". Minimum and Maximum go through
                    // NumberFormatter, and Choices become one child element per string.
                    xw.WriteAttributeString("Required",p.Required.ToString());
                    xw.WriteAttributeString("Minimum", NumberFormatter.ToString(p.Minimum));
                    xw.WriteAttributeString("Maximum", NumberFormatter.ToString(p.Maximum));
                    xw.WriteStartElement("Choices");
                    foreach (string s in p.Choices)
                    {
                        xw.WriteStartElement("choice");
                        xw.WriteAttributeString("value", s);
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                }

                xw.WriteEndElement();
            }

            /// <summary>
            /// Clear runs before the name check, so passing the wrong node empties the set and then
            /// throws.
            /// </summary>
            public void ReadXml(XmlNode node)
            {
                this.Clear();
                if (node.Name != "ParameterSet")
                {
                    throw new Exception("Expected ParameterSet but got " + node.Name + " in deserializing");
                }
                // Missing attributes default to an empty name, the "String" type name, an empty
                // string value and Required false. Each parameter is added through Add, so two
                // elements with the same name throw part-way through the read.
                foreach ( XmlElement el in node.SelectNodes("Parameter"))
                {
                    Parameter p = new Parameter();
                    p.Name = XmlHelper.Attribute(el,"Name","");
                    p.TypeName = XmlHelper.Attribute(el, "TypeName", "String");
                    p.StringValue = XmlHelper.Attribute(el, "StringValue", "");
                    p.Required = XmlHelper.AttributeBool(el, "Required", false);
                    p.Minimum = XmlHelper.AttributeDouble(el, "Minimum");
                    p.Maximum = XmlHelper.AttributeDouble(el, "Maximum");
                    foreach (XmlNode n in el.SelectNodes("Choices/choice"))
                    {
                        p.Choices.Add(XmlHelper.Attribute(n, "value", ""));
                    }
                    this.Add(p);
                }

            }
        }
        #endregion

    /// <summary>
    /// List of parameter values
    /// </summary>
    [Serializable]
    [XmlSchemaProvider("MySchema")]
    [Description("List of parameter values")]
    public class ParameterValueList : IBinarySerialize, IXmlSerializable, IEnumerable, INullable
    {
        /// <summary>
        /// May be null when the default constructor is used. Count, IsNull and the writers treat a
        /// null array as empty.
        /// </summary>
        object[] values;
        public ParameterValueList()
        { }

        public ParameterValueList(object[] vals)
        {
            // Keeps a reference to the caller's array; it is not copied, so later edits through
            // either reference are visible to both.
            this.values = vals;
        }
        private static readonly ParameterValueList _Null = new ParameterValueList();

        public object[] Values
        {
            get { return values; }
            set { values = value; }
        }

        #region IXmlSerializable Members

        /// <summary>
        /// Same scheme as ParameterDefinitionList.MySchema, loading this type's own embedded .xsd
        /// resource.
        /// </summary>
        public static XmlQualifiedName MySchema(XmlSchemaSet xs)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(XmlSchema));
            XmlSchema schema = (XmlSchema)serializer.Deserialize(
                new XmlTextReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Scripting.ParameterValueList.xsd")), null);
            xs.XmlResolver = new XmlUrlResolver();
            xs.Add(schema);
            return new XmlQualifiedName("ParameterValueList");
        }

        public XmlSchema GetSchema()
        {
            // schema already supplied.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            XmlElement elt = doc.DocumentElement;
            this.ReadXml(elt);
        }

        /// <summary>
        /// Maps each ParameterValue element's "type" attribute to a Type through LookupType, with
        /// null when the attribute is missing. It then reads the element's value with ReadXmlValue
        /// and replaces the whole array with the values in document order.
        /// </summary>
        public void ReadXml(XmlNode elt)
        {
            if (elt.Name != "ParameterValueList")
            {
                throw new SpatialVUException("Invalid ParameterValueList XML node");
            }
            List<object> values = new List<object>();
            foreach (XmlNode valueNode in elt.SelectNodes("ParameterValue"))
            {
                Type t = ParameterDefinition.LookupType(XmlHelper.Attribute(valueNode, "type", null));
                values.Add(ParameterDefinition.ReadXmlValue(valueNode, t));
            }
            this.values = values.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ParameterValueList");
            // A null array writes an empty ParameterValueList element.
            foreach (object o in this.values ?? new object[0]) {
                writer.WriteStartElement("ParameterValue");
                if (o != null)
                {
                    // A non-null entry records its looked-up type name and its ToString text in a
                    // value child. A null entry gets the type "null" and no child.
                    writer.WriteAttributeString("type", ParameterDefinition.LookupType(o.GetType()));
                    writer.WriteStartElement("value");
                    writer.WriteString(o.ToString());
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteAttributeString("type", "null");
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }


        #endregion


        #region IBinarySerialize Members

        /// <summary>
        /// Layout is an int32 version, an int32 count, and then count values in
        /// ParameterDefinition's value format. The type that ReadValue reports is not kept; only
        /// the value is stored.
        /// </summary>
        public void Read(System.IO.BinaryReader r)
        {
            int version = r.ReadInt32();
            int i;
            int count = r.ReadInt32();
            List<object> vals = new List<object>();
            for (i = 0; i < count; i++)
            {
                object val;
                Type valType;
                ParameterDefinition.ReadValue(r,out valType,out val);
                vals.Add(val);
            }
            this.values = vals.ToArray();
        }

        public void Write(System.IO.BinaryWriter w)
        {
            w.Write((int)0); // version
            w.Write(this.Count);
            // A null entry passes a null type to WriteValue. Count above is 0 for a null array, so
            // the count and the entries written always agree.
            foreach (object v in this.values ?? new object[0])
            {
                Type t = null;
                if (v != null)
                {
                    t = v.GetType();
                }
                ParameterDefinition.WriteValue(w, t, v);
            }
        }

        #endregion

        #region INullable Members

        /// <summary>
        /// True both for a missing array and for a zero-length one.
        /// </summary>
        public bool IsNull
        {
            get
            {
                return this.values == null || this.Count == 0;
            }
        }

        [Browsable(false)]
        public static ParameterValueList Null
        {
            get
            {
                return _Null;
            }
        }

        #endregion

        #region String round trip

        /// <summary>
        /// Convert the list to its string representation.
        /// </summary>
        /// <returns>string representation of this list</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            this.ToStringBuilder(sb);
            return sb.ToString();
        }

        public SqlChars AsText()
        {
            return new SqlChars(this.ToString());
        }

        /// <summary>
        /// A null entry is written as "null"; any other entry is written as its looked-up type
        /// name, a colon and its ToString text in double quotes. A null followed by one value gives
        /// "ParameterValueList(null," then the type name, colon and quoted text, then ")".
        /// </summary>
        public void ToStringBuilder(StringBuilder sb)
        {
            sb.Append("ParameterValueList(");
            for (int i = 0; i < Count; i++)
            {
                if (i > 0) sb.Append(',');
                object o = this.values[i];
                if (o == null)
                {
                    sb.Append("null");
                }
                else
                {
                    sb.Append(ParameterDefinition.LookupType(o.GetType()));
                    sb.Append(':');
                    sb.Append('"');
                    sb.Append(o.ToString());
                    sb.Append('"');
                }
            }
            sb.Append(')');
        }

        public static ParameterValueList Parse(SqlString s)
        {
            return FromStringParser(new StringParser(s.Value));
        }

        /// <summary>
        /// Mirrors ToStringBuilder: a null type from TypeFromStringParser adds a null entry and
        /// skips the colon check. Any other type must be followed by ":" before its value is read.
        /// </summary>
        public static ParameterValueList FromStringParser(StringParser sp)
        {
            if (!sp.Pass("ParameterValueList"))
            {
                throw new SpatialVUException("Expected 'ParameterValueList'");
            }
            if (!sp.Pass("("))
            {
                throw new SpatialVUException("Expected '(' after 'ParameterValueList'");
            }
            ParameterValueList result = new ParameterValueList();
            List<object> vals = new List<object>();
            while (true)
            {
                sp.Pass(",");
                if (sp.Pass(")")) break;
                Type t = ParameterDefinition.TypeFromStringParser(sp);
                if (t == null)
                {
                    vals.Add(null);
                    continue;
                }
                if (!sp.Pass(":"))
                {
                    throw new SpatialVUException("Expected ':' after value type in 'ParameterValueList'");
                }
                object v = ParameterDefinition.ValueFromStringParser(sp, t,true);
                vals.Add(v);
            }
            result.Values = vals.ToArray();
            return result;
        }

        #endregion

        #region IList<object> Members

        /// <summary>
        /// Indexes the array directly, so a null array or an out-of-range index throws the usual
        /// runtime exceptions.
        /// </summary>
        public object this[int index]
        {
            get
            {
                return this.values[index];
            }
            set
            {
                this.values[index] = value;
            }
        }


        #endregion

        #region IList Members

        /// <summary>
        /// Nulls each entry but keeps the length, so Count is unchanged and a non-empty array still
        /// reports IsNull as false.
        /// </summary>
        public void Clear()
        {
            if (this.values != null)
            {
                for (int i = 0; i < this.values.Length; i++)
                {
                    this.values[i] = null;
                }
            }
        }

        #endregion

        #region ICollection Members

        public int Count
        {
            get {
                if (this.values == null) return 0;
                return this.values.Length; 
            }
        }    

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Enumerates the array itself and needs it to be non-null.
            return this.values.GetEnumerator();
        }

        #endregion

        #region Parameter access

        public object Value(int index)
        {
            return this[index];
        }

        /// <summary>
        /// Returns null when the entry is not a Geometry, whereas the two point accessors below use
        /// a direct cast and throw InvalidCastException on another type.
        /// </summary>
        public Geometry GeometryValue(int index)
        {
            return this[index] as Geometry;
        }

        public SPoint3D SPoint3DValue(int index)
        {
            return (SPoint3D)this[index];
        }

        public SPoint2D SPoint2DValue(int index)
        {
            return (SPoint2D)this[index];
        }

        /// <summary>
        /// The setters write into an existing slot and never grow the array, so the index must
        /// already be in range.
        /// </summary>
        public void SetValue(int index, object value)
        {
            this[index] = value;
        }

        public void SetGeometryValue(int index, Geometry value)
        {
            this[index] = value;
        }

        public void SetSPoint3DValue(int index, SPoint3D value)
        {
            this[index] = value;
        }

        public void SetSPoint2DValue(int index, SPoint2D value)
        {
            this[index] = value;
        }
        #endregion
    }
}
