using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections.Generic;

namespace BrireLix.QubeXL.Objects
{
    /// <summary>
    /// PTObject the base class of an analytical object.  Each object has an associated
    /// storage set used to store the 'cached' data for the object.  Frequently, this
    /// is an 'arraydbtable'
    /// </summary>
    [Serializable]
    public partial class QubeXLObject : QubeXLBase, INamed, IBinarySerialize, ISecurable, IDependencyItem, IDocumentable
    {
        #region "Constructors"

        /// <summary>
        /// Each instance takes the next value of a static counter that starts at 1, so IDs are
        /// unique only within one process run. Read never restores an ID, so a loaded object gets a
        /// fresh one.
        /// </summary>
        public QubeXLObject(string newName)
        {
            name = newName;
            children = new ObjectCollection(null, this);
            tables = new TableCollection(this);
            dashboards = new DashboardCollection(this);
            _Annotations = new Annotations(this);
            _ID = currID;
            currID++;
            // Any edit to the script code marks the owning model dirty through up(). That handler
            // reads _Model, which has to be assigned before the script changes.
            objectScript.CodeChanged += new EventHandler(up);
        }

        /// <summary>
        /// The counter is shared by all instances and only ever increases. Objects created for
        /// loading or cloning use up IDs too.
        /// </summary>
        private static int currID = 1;

        #endregion

        #region "IQuBEQuBEObject Interface Implementation"


        /// <summary>
        /// The very unique ID of the formula.  This will be used to link a formula
        /// to its data.
        /// </summary>
        int _ID;

        public int ID
        {
            get { return _ID; }
        }


        public string Source { get; set; } = string.Empty;

        /// <summary>
        /// The Name of this Object
        /// </summary>

        public event NameChangedDelegate NameChanged;

        string name;

        public string Name
        {
            get { return name; }
            // Order matters here. The access check and the equality test come first. Then
            // NameChanged fires with the new name while Name still returns the old one. The
            // parent's collection is re-keyed before the field changes, so if Rename throws, the
            // old name is kept.
            set
            {

                if (Model.Security.AccessLevel < SecurableAccess.WRITE) throw new Exception("Security Exception");
                // The comparison is case-sensitive, so a change of case alone still counts as a
                // rename.
                if (string.Compare(name, value) == 0) return;
                if (NameChanged != null) NameChanged(this, value);
                if (parent != null)
                {
                    parent.Children.Rename(this, value);
                    name = value;
                }
                else
                {
                    name = value;
                }
                cachedFullName = string.Empty;
                foreach (QubeXLObject d in Descendents) d.cachedFullName = string.Empty;
            }
        }


        /// <summary>
        /// Gets parent's fill name
        /// </summary>
        /// <returns>empty string if there is no parent, parent's full name otherwise</returns>
        public string FullParentName
        {
            // Returns empty for a root object. Otherwise it returns the parent's dotted full name.
            get { return parent != null ? parent.FullName() : string.Empty; }
        }

        /// <summary>
        /// Gets or sets the System.Drawing.Color TreeView fore ground color of this Object.  QEL Model.  This will be converted
        /// to a darker color when assigned to the treenode representing this
        /// object.  See LogicalObjectTreeNode for more details.
        /// </summary>
        public Color Color { get; set; } = Color.Empty;

        /// <summary>
        /// Gets or sets the System.Drawing.Color TreeView back ground color of the TreeNode of this object.See LogicalObjectTreeNode for more details.
        /// </summary>
        public Color BackColor { get; set; } = Color.Empty;

        /// <summary>
        /// The description of this Object as a string.
        /// </summary>
        string _Description = string.Empty;

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }


        private Annotations _Annotations;

        /// <summary>
        /// Gets or sets the Annotations for this formula.  Annotations are
        /// used for tooltips in the Model Explorer.
        /// </summary>
        public Annotations Annotations
        {
            get { return _Annotations; }
            set { _Annotations = value; }
        }

        private string cachedFullName = string.Empty;
        /// <summary>
        /// Gets the fully qualified name of the object consisting of a standard dot delimited string with the OM Model prepended
        /// ending with the Name of this object.
        /// </summary>
        /// <returns></returns>
        public string FullName()
        {
            // An empty string marks the cache as not yet computed. It is cleared when this
            // object's Parent is assigned or its own or an ancestor's Name changes. Example: for a
            // root "M" with child "A" and grandchild "B", B gets "M.A.B".
            if (cachedFullName == string.Empty)
            {
                var sb = new StringBuilder();
                // The string is built right to left. Each ancestor's name and a dot go in front,
                // up to the root.
                sb.Insert(0, name);
                QubeXLObject p = Parent;
                while (p != null)
                {
                    sb.Insert(0, '.');
                    sb.Insert(0, p.name);
                    p = p.Parent;
                }
                cachedFullName = sb.ToString();
            }
            return cachedFullName;
        }

        Model _Model;
        /// <summary>
        /// Gets or sets the QEL Model that owns this object.
        /// </summary>
        public Model Model
        {
            get { return _Model; }
            // The new model is pushed down to the children, so a whole subtree always shares one
            // Model.
            set { _Model = value; children.ModelSetter(value); }
        }


        private QubeXLObject parent;

        public QubeXLObject Parent
        {
            get => parent;
            // Assigning a parent also registers this object in the parent's Children when that
            // name isn't already present. It clears the cached full name, which depends on the
            // ancestor chain.
            set
            {
                parent = value;
                if (parent != null && !parent.Children.Contains(Name))
                    parent.Children.Add(this);
                cachedFullName = string.Empty;
            }
        }



        public override string ToString()
        {
            return string.Format("Name: {0}, Display Name: {1}, Children: {2}, Tables: {3}", Name, DisplayName, children.Count, Tables.Count);
        }

        #endregion

        #region "Tree Structure of Logical Objects"

        private ObjectCollection children;

        public ObjectCollection Children
        {
            get { return children; }
        }

        #endregion

        #region "All accessible Tables under this object (actual datatanle objects)"
        private TableCollection tables;

        public TableCollection Tables
        {
            get { return tables; }
        }

        /// <summary>
        /// Get a table.  Throws an exception if the table doesn't exist.
        /// </summary>
        /// <param name="name">Name of the table to retreive</param>
        /// <returns>The Table associated with this object</returns>
        public Table Table(string name)
        {
            return Tables[name];
        }

        public Table Table(int index)
        {
            return Tables[index];
        }

        #endregion

        #region "Support for Dashboard objects"
        private DashboardCollection dashboards;
        public DashboardCollection Dashboards
        {
            get { return dashboards; }
        }

        public Dashboard Dashboard(string name)
        {
            return Dashboards[name];
        }

        public Dashboard Dashboard(int index)
        {
            return Dashboards[index];
        }
        #endregion


        #region "Descendent objects"
        /// <summary>
        /// Gets all of descedent objects of this object returning them as an IEnumerable.
        /// </summary>
        public IEnumerable<QubeXLObject> Descendents
        {

            // Walks the tree lazily, depth-first, each child before its own descendants. Changing
            // Children while this is being enumerated affects the walk.
            get
            {
                foreach (QubeXLObject child in Children)
                {
                    yield return child;
                    foreach (QubeXLObject descendent in child.Descendents)
                        yield return descendent;
                }
            }

        }
        #endregion

        #region "Read/Write methods"

        #region "Security object"

        internal SecurityDescriptor _Security = new SecurityDescriptor();
        public SecurityDescriptor Security { get { return _Security; } }

        #endregion

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Serialize this object to an XmlNode
        /// </summary>
        /// <param name="parent">XmlNode in which to create the child represeenting this object.</param>
        /// <returns>Newly created XmlNode that represents this object.</returns>
        public XmlNode ToXmlNode(XmlNode parent)
        {
            // The XML form holds only the name, the table nodes and the nested child objects.
            // Security, script, dashboards and the other properties are not written.
            XmlElement me = parent.OwnerDocument.CreateElement("NSSObject");

            me.SetAttribute("Name", name);

            foreach (var f in Tables)
                f.ToXmlNode(me);

            foreach (QubeXLObject f in Children)
                f.ToXmlNode(me);

            parent.AppendChild(me);

            return me;
        }


        /// <summary>
        /// Deserialize this object from an XmlNode
        /// </summary>
        /// <param name="node"></param>
        public void FromXmlNode(XmlNode node)
        {
            // Existing tables are cleared, which needs ObjIDsRW access on the model. Child objects
            // already present are kept, and the loaded ones are added to them.
            name = node.Attributes.GetNamedItem("Name").InnerText;
            tables.Clear();
            node.SelectNodes("MetaData");

            foreach (XmlNode n in node.SelectNodes("group"))
            {
                Table t = new Table(string.Empty);
                t.FromXmlNode(n);
                tables.Add(t);
            }

            foreach (XmlNode n in node.SelectNodes("NSSObject"))
            {
                // Model is assigned before recursing so the child has its model while it loads.
                QubeXLObject s = new QubeXLObject(string.Empty);
                s.Model = this.Model;
                s.FromXmlNode(n);
                Children.Add(s);
            }

        }

        /// <summary>
        /// The field order must mirror Write exactly. Each version test skips a field that older
        /// files don't contain, and the property keeps its current value.
        /// </summary>
        public void Read(BinaryReader r)
        {
            Security.Read(r);

            // ReadVersion comes from Model, so Model must be set before Read is called. Children
            // get theirs below before they recurse.
            if (Model.ReadVersion >= 10)
                ReadOnly = r.ReadBoolean();

            _Annotations.Read(r);

            if (Model.ReadVersion >= 20)
            {
                this.Color = Color.FromArgb(r.ReadInt32());
                this.BackColor = Color.FromArgb(r.ReadInt32());
                this.Description = r.ReadString();
            }

            if (Model.ReadVersion >= 8)
            {
                Index = r.ReadInt32();
            }

            // The name field is set directly, skipping the access check, the NameChanged event and
            // the parent re-keying that the Name setter performs.
            name = r.ReadString();

            if (Model.ReadVersion >= 24)
            {
                Source = r.ReadString();
            }


            // Clearing needs ObjIDsRW access and marks the model dirty and structurally changed,
            // even during a load.
            tables.Clear();

            int cnt = r.ReadInt32();
            for (int t = 0; t < cnt; t++)
            {
                // Parent is assigned before Read so the table can reach its owner while it reads
                // itself.
                Table table = new Table(string.Empty) { Parent = this };
                table.Read(r);
                table.Parent = this;
                Tables.Add(table);
            }

            if (Model.ReadVersion >= 15)
            {
                cnt = r.ReadInt32();
                for (int t = 0; t < cnt; t++)
                {
                    // Dashboards exist only from version 15. Older files go straight from tables
                    // to the script.
                    Dashboard db = new Dashboard(string.Empty) { Parent = this };
                    db.Read(r);
                    db.Parent = this;
                    Dashboards.Add(db);
                }
            }

            objectScript.Read(r);

            cnt = r.ReadInt32();

            for (int c = 0; c < cnt; c++)
            {
                // Parent and Model are assigned before the child reads, because its Read needs
                // Model.ReadVersion at once.
                QubeXLObject child = new QubeXLObject(string.Empty);
                child.Parent = this;
                child.Model = this.Model;
                child.Read(r);
                Children.Add(child);
            }


            // The documentation block is the last field of each object, after its entire child
            // subtree.
            if(_Model.ReadVersion >= 4)
                documentationRtf = r.ReadString();
        }



        /// <summary>
        /// Always writes the newest layout, with every field that Read gates by version. The field
        /// order is the file format contract with Read.
        /// </summary>
        public void Write(BinaryWriter w)
        {
            Security.Write(w);
            w.Write(ReadOnly);

            // A null Annotations gets an empty instance, so the stream always holds an annotations
            // block where Read expects one.
            if (_Annotations == null)
                _Annotations = new Annotations(this);

            _Annotations.Write(w);
            // Colours are stored as 32-bit ARGB. Color.Empty writes 0, which reads back as a
            // transparent black colour rather than Empty.
            w.Write(Color.ToArgb());
            w.Write(BackColor.ToArgb());
            w.Write(Description);
            w.Write(Index);
            w.Write(name);
            w.Write(Source);

            w.Write(tables.Count);
            foreach (Table t in tables)
            {

                t.Write(w);
            }

            w.Write(dashboards.Count);
            foreach (Dashboard db in dashboards)
            {
                db.Write(w);
            }

            objectScript.Write(w);

            // Children are written recursively, after this object's own script, matching the order
            // in which Read rebuilds the tree.
            w.Write(children.Count);
            foreach (QubeXLObject o in Children)
                o.Write(w);

            w.Write(documentationRtf);
        }

        #endregion

        #region "ISecurable"

        ISecurable ISecurable.ParentSecurityItem
        {
            // Returning null means security is not inherited through this interface. Each object's
            // descriptor stands on its own.
            get { return null; }
        }

        #endregion

        #region "Utility functions"
        
        /// <summary>
        /// Static method that tests a name for being a relative name e.g. .i.e. a name
        /// that starts with a '.'
        /// </summary>
        /// <param name="name">Name to be tested as a relative name (starting with a '.')</param>
        /// <returns>true of the name is a relative name, false otherwise</returns>
        public static bool IsRelativeReference(string name)
        {
            // An empty string is not relative.
            return name.Length > 0 && name[0] == '.';
        }

        public string ExpandName(string name)
        {
            // One leading dot means this object, and each extra dot moves up one ancestor. The
            // climb stops at the root. Only the dots count: the text after them is not appended.
            // Example: on "M.A.B", ".x" gives "M.A.B" and "..x" gives "M.A".
            if (IsRelativeReference(name))
            {
                int i;
                for (i = 0; i < name.Length && name[i] == '.'; i++) ;
                QubeXLObject o = this;
                for (; i > 1 && o.Parent != null; o = o.Parent, i--) ;
                return o.FullName();
            }
            return name;
        }

        public QubeXLObject ResolveName(string name)
        {
            // An empty name resolves to this object itself.
            if (name == string.Empty)
                return this;

            name = ExpandName(name);

            // Lookup goes through the model's global object list by full name. It returns null,
            // not an exception, when nothing matches.
            QubeXLObject parentObject = Model.Objects.Contains(name)? Model.Objects.Item(name) : null;
            return parentObject;
         }

        #endregion

        #region "Duplication (New Object)"

        /// <summary>
        /// Clones the metadata and data and returns and new object in the global
        /// object space.
        /// </summary>
        /// <param name="newName">New object name</param>
        /// <returns></returns>
        public QubeXLObject Clone(string newName)
        {
            // duplicate interal data
            var o = new QubeXLObject(newName);
            o._Annotations = _Annotations.Clone();
            o._Security = _Security.Clone();
            o.Model = _Model;

            // Assigning the same parent adds the clone to the parent's Children when its new name
            // is free there.
            o.Parent = parent;
            foreach (QubeXLObject child in Children)
            {
                // Children are cloned recursively under their own names through the one-argument
                // overload.
                o.Children.Add(child.Clone(child.Name));
            }
            o.DBID = DBID;
            o.DisplayName = DisplayName;

            return o;
        }

        /// <summary>
        /// Same as Clone(string), except the copy is attached under newParent instead of this
        /// object's parent.
        /// </summary>
        public QubeXLObject Clone(string newName, QubeXLObject newParent)
        {
            // duplicate interal data
            var o = new QubeXLObject(newName);
            o._Annotations = _Annotations.Clone();
            o._Security = _Security.Clone();
            o.Model = _Model;

            o.Parent = newParent;
            foreach (QubeXLObject child in Children)
            {
                o.Children.Add(child.Clone(child.Name));
            }

            o.DBID = DBID;
            o.DisplayName = DisplayName;

            return o;
        }


        #endregion

        #region "Scripting Capabilities"

        Script objectScript = new Script();
        public Script Script
        {
            get { return objectScript; }
        }

        #endregion

        #region "Object Level Script Execution"

        public Script ObjectScript
        {
            get { return objectScript; }
        }
        #endregion


        public int Index { get; set; }
        public int NewIndex { get; set; }


        #region "Dirty Flag -- Useful for Governing saves"
        public bool Changed { get; set; } = false;
        #endregion

        #region "Rollups and Totals"
        /// <summary>
        /// Each table's RowCount is cast to int, and the sum is int as well.
        /// </summary>
        public int TotalRows()
        {
            int c = 0;
            foreach (Table t in Tables)
            {
                c += (int)t.RowCount;
            }
            return c;
        }

        /// <summary>
        /// Recursively adds the rows of every descendant's tables to this object's own rows.
        /// </summary>
        public int TotalRowsInSubtree()
        {
            int c = TotalRows();
            foreach (QubeXLObject t in Children)
            {
                c += t.TotalRowsInSubtree();
            }

            return c;
        }

        public int TotalColumns()
        {
            int c = 0;
            foreach (Table t in Tables)
            {
                c += t.Columns.Count;
            }
            return c;
        }

        public int TotalColumnsInSubtree()
        {
            int c = TotalColumns();
            foreach (QubeXLObject t in Children)
            {
                c += t.TotalColumnsInSubtree();
            }

            return c;
        }


        /// <summary>
        /// Counts the object's own annotations plus those of each of its tables. A null Annotations
        /// gives 0, and then the tables are not counted either.
        /// </summary>
        public int TotalAnnotations()
        {
            if (_Annotations == null)
                return 0;

            int c = _Annotations.Count;
            foreach (Table t in Tables)
            {
                c += t.Annotations.Count;
            }
            return c;
        }

        public int TotalAnnotationsInSubtree()
        {
            int c = TotalAnnotations();
            foreach (QubeXLObject t in Children)
            {
                c += t.TotalAnnotationsInSubtree();
            }

            return c;
        }
        #endregion

        #region "Calculation helpers"

        /// <summary>
        /// Exception that arose from the most recent attempt to calculate the worksheet script.
        /// </summary>
        Exception _CalculationException;
        public Exception CalculationException
        {
            get { return _CalculationException; }
        }


        /// <summary>
        /// This function calculates the object's script if the script is marked
        /// as up to be calculated.  If the worksheet's parent is not yet calculated
        /// the worksheet's parent is calculated first.  Because of this recursion
        /// all Ancestors worksheets will also be calculated.
        /// </summary>
        public void Calculate()
        {
            // Cleared on entry, so a value left here belongs to this run or a later one, never to
            // an older failure.
            _CalculationException = null;

            // Ancestors with a pending script run first, through recursion, so this script sees
            // their results.
            if (parent != null && parent.Script.HasScript && parent.Script.CalculationState == Script.CalculationStateEnum.NotCalculated)
            {
                parent.Calculate();
            }

            // Objects without a script, or already calculated, return without locking.
            if (!Script.HasScript || Script.CalculationState == Script.CalculationStateEnum.Calculated)
                return;


            // Locking on the script serialises calculations of the same object across threads.
            lock (objectScript)
            {
                if (Script.CalculationState == Script.CalculationStateEnum.Calculated)
                    return;
                try
                {

                    // The object is recorded as a dependency of whatever is being calculated now,
                    // and only then becomes the current object. The pop in finally keeps the
                    // context stack balanced even when this fails.
                    Model.TheCalculationContext.AddDependencyToCurrent(this);
                    Model.TheCalculationContext.PushCurrentDependencyObject(this);

                    objectScript.ExeContext.GetThreadContext().Calculate();

                }
                catch (Exception le)
                {
                    _CalculationException = le;
                    // The exception is kept in CalculationException and then rethrown to the
                    // caller.
                    throw le;
                }
                finally
                {
                    Model.TheCalculationContext.PopCurrentDependencyObject();
                    // The state becomes Calculated even after a failure, so the script is not run
                    // again until something resets its state.
                    Script.CalculationState = Script.CalculationStateEnum.Calculated;
                }

            }

        }

        #endregion


        #region "Managed documentation for this object"
        private string documentationRtf = string.Empty;

        public string DocumentationRtf
        {
            get
            {
                return documentationRtf;
            }
            set
            {
                documentationRtf = value;
                // Setting the documentation marks the model dirty so it will be saved.
                _Model.Dirty = true;
            }
        }

        public bool DocumentationReadOnly
        {
            get { return false; }
        }
        #endregion

        #region "IDependencyItem Implementation"

        public IDependencyItem ParentItem
        {
            get { return Parent; }
        }
        #endregion

        /// <summary>
        /// Handler for Script.CodeChanged that marks the model as unsaved.
        /// </summary>
        void up(object a, EventArgs b) { _Model.Dirty = true; }

        /// <summary>
        /// An ordered, name-keyed set of the tables that belong to one object. Changes that succeed
        /// flag the model Dirty and StructureChanged.
        /// </summary>
        public class TableCollection : IEnumerable<Table>
        {
            /// <summary>
            /// The object that owns the collection
            /// </summary>
            QubeXLObject owningObject;

            /// <summary>
            /// The dictionary of tables
            /// </summary>
            ArrayStringDictionary<Table> children = new ArrayStringDictionary<Table>();

            public TableCollection(QubeXLObject newOwner)
            {
                owningObject = newOwner;
            }


            public QubeXLObject Owner
            {
                get { return owningObject; }
            }

            /// <summary>
            /// Test the Table Collection for the presence of a specific table
            /// </summary>
            /// <param name="name">Name of the table to check for</param>
            /// <returns>true if the table exists in the dictionary</returns>
            public bool Contains(string name)
            {
                return children.ContainsKey(name);
            }


            /// <summary>
            /// Remove the table from the collection and marks the model as dirty.
            /// </summary>
            /// <param name="name">Name of the table to remove.</param>
            /// <returns>True if the table was sucessfully removed, otherwise false.</returns>
            public bool Remove(string name)
            {
                // The flags are set before the removal, so they are set even when no table had
                // this name.
                if (owningObject.Model.Security.AccessLevel < SecurableAccess.WRITE) throw new Exception("Security Exception");
                owningObject.Model.Dirty = true;
                owningObject.Model.StructureChanged = true;
                return children.Remove(name);
            }

            /// <summary>
            /// Move a table in the table collection from one ordinal position to another.
            /// </summary>
            /// <param name="oldIndex">The index of the table to be moved</param>
            /// <param name="newIndex">The index of the new position for the table.</param>
            public void Move(int oldIndex, int newIndex)
            {
                // No access check is made here. Both indexes are positions in the current order.
                children.Move(oldIndex, newIndex);
                owningObject.Model.Dirty = true;
                owningObject.Model.StructureChanged = true;
            }


            /// <summary>
            /// Remove a table from the collection by its object reference.
            /// </summary>
            /// <param name="table">The Table to remove.</param>
            /// <returns>TRue if the Table object was removed from the collection, false otherwise.</returns>
            public bool Remove(Table table)
            {
                if (owningObject.Model.Security.AccessLevel < SecurableAccess.WRITE) throw new Exception("Security Exception");
                owningObject.Model.Dirty = true;
                owningObject.Model.StructureChanged = true;
                return children.Remove(table);
            }

            /// <summary>
            /// Insert a table into the table collection at a provided index.
            /// </summary>
            /// <param name="index">Position to insert at.</param>
            /// <param name="table">Table to insert</param>
            public void Insert(int index, Table table)
            {
                children.Insert(index, table);
                owningObject.Model.Dirty = true;
                owningObject.Model.StructureChanged = true;
                // The table's Parent is assigned after it is inserted, so it points at the owner
                // once it is in the collection.
                table.Parent = owningObject;
            }

            /// <summary>
            /// Returns a table at a specified index.
            /// </summary>
            /// <param name="index">Position in the table collection of the desired table.</param>
            /// <returns>Table object</returns>
            public Table this[int index]
            {
                get { return children[index]; }
            }

            /// <summary>
            /// Allow user to retrieve the original Table from this collection
            /// </summary>
            /// <param name="name">Name of the Table to retrieve</param>
            /// <returns>Table Object</returns>
            public Table this[string name]
            {
                get
                {
                    try
                    {
                        // Lookup failures are rethrown with the owner's full name and the table
                        // name added, which loses the original exception type.
                        return children[name];
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Error accessing table [" + owningObject.FullName() +
                          "." + name + "] message [" + e.Message);
                    }
                }
            }

            /// <summary>
            /// Rename a table under a new name.
            /// </summary>
            /// <param name="name">Current name of the table</param>
            /// <param name="value">New name for the table</param>
            /// <remarks>Throws if the table doesn't exist or a table already exists under the
            /// proposed new name.</remarks>
            public void Rename(string name, string value)
            {
                if (owningObject.Model.Security.AccessLevel < SecurableAccess.WRITE) throw new Exception("Security Exception");

                // Renaming to the same name does nothing. A missing source name or a taken target
                // name throws before anything is changed.
                if (string.Compare(name, value) == 0) return;
                if (!children.ContainsKey(name))
                    throw new Exception("Error accessing table [" + owningObject.FullName() + "] has no table named " + name);
                if (children.ContainsKey(value))
                    throw new Exception("Cannot rename " + name + " already exists under [" +
                      owningObject.FullName() + "] with the new name [" + value + "]");

                // The table is re-keyed by removing it and adding it again under the new name.
                Table table = children[name];
                children.Remove(name);
                children.Add(value, table);
                owningObject.Model.Dirty = true;
                owningObject.Model.StructureChanged = true;
            }

            /// <summary>
            /// Removes all Tables in the table collection
            /// </summary>
            public void Clear()
            {
                if (owningObject.Model.Security.AccessLevel < SecurableAccess.WRITE) throw new Exception("Security Exception");

                children.Clear();
                owningObject.Model.Dirty = true;
                owningObject.Model.StructureChanged = true;
            }

            /// <summary>
            /// Adds a table to the table collection
            /// </summary>
            /// <param name="child"></param>
            public void Add(Table child)
            {
                // A table whose name is already present is ignored without error, and the flags
                // stay untouched.
                if (owningObject.Model.Security.AccessLevel < SecurableAccess.WRITE)
                    throw new Exception("Security Exception");

                if (!children.ContainsKey(child.Name))
                {
                    children.Add(child.Name, child);
                    // Parent is set only when it differs, so a table that already points here is
                    // not reassigned.
                    if (child.Parent != owningObject)
                    {
                        child.Parent = owningObject;
                    }
                    owningObject.Model.Dirty = true;
                    owningObject.Model.StructureChanged = true;


                }
            }

            /// <summary>
            /// Gets the number of tables in this collection
            /// </summary>
            public int Count
            {
                get { return children.Count; }
            }

            public int IndexOf(Table table)
            {
                return children.IndexOf(table);
            }



            /// <summary>
            /// Gets a string representation of this object.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                foreach (Table t in this)
                {
                    if (sb.Length > 0)
                        sb.Append(Environment.NewLine);
                    sb.Append(t.ToString());
                }
                return sb.ToString();
            }

            /// <summary>
            /// returns a strongly typed enumerator of NSTables in this table collection 
            /// </summary>
            /// <returns></returns>
            public IEnumerator<Table> GetEnumerator()
            {
                return children.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return children.GetEnumerator();
            }
        }

        /// <summary>
        /// Same contract as TableCollection, applied to Dashboards.
        /// </summary>
        public class DashboardCollection : IEnumerable<Dashboard>
        {
            /// <summary>
            /// The object that owns the collection
            /// </summary>
            QubeXLObject owningObject;

            /// <summary>
            /// The dictionary of dashboards
            /// </summary>
            ArrayStringDictionary<Dashboard> children = new ArrayStringDictionary<Dashboard>();

            public DashboardCollection(QubeXLObject newOwner)
            {
                owningObject = newOwner;
            }


            public QubeXLObject Owner
            {
                get { return owningObject; }
            }

            /// <summary>
            /// Test the Dashboard Collection for the presence of a specific table
            /// </summary>
            /// <param name="name">Name of the table to check for</param>
            /// <returns>true if the table exists in the dictionary</returns>
            public bool Contains(string name)
            {
                return children.ContainsKey(name);
            }


            /// <summary>
            /// Remove the table from the collection and marks the model as dirty.
            /// </summary>
            /// <param name="name">Name of the table to remove.</param>
            /// <returns>True if the table was sucessfully removed, otherwise false.</returns>
            public bool Remove(string name)
            {
                if (owningObject.Model.Security.AccessLevel < SecurableAccess.WRITE) throw new Exception("Security Exception");
                owningObject.Model.Dirty = true;
                owningObject.Model.StructureChanged = true;
                return children.Remove(name);
            }

            /// <summary>
            /// Move a table in the table collection from one ordinal position to another.
            /// </summary>
            /// <param name="oldIndex">The index of the table to be moved</param>
            /// <param name="newIndex">The index of the new position for the table.</param>
            public void Move(int oldIndex, int newIndex)
            {
                children.Move(oldIndex, newIndex);
                owningObject.Model.Dirty = true;
                owningObject.Model.StructureChanged = true;
            }


            /// <summary>
            /// Remove a table from the collection by its object reference.
            /// </summary>
            /// <param name="db">The Dashboard to remove.</param>
            /// <returns>TRue if the Dashboard object was removed from the collection, false otherwise.</returns>
            public bool Remove(Dashboard db)
            {
                if (owningObject.Model.Security.AccessLevel < SecurableAccess.WRITE) throw new Exception("Security Exception");
                owningObject.Model.Dirty = true;
                owningObject.Model.StructureChanged = true;
                return children.Remove(db);
            }

            /// <summary>
            /// Insert a table into the table collection at a provided index.
            /// </summary>
            /// <param name="index">Position to insert at.</param>
            /// <param name="db">Dashboard to insert</param>
            public void Insert(int index, Dashboard db)
            {
                // Unlike TableCollection.Insert, Parent is assigned before the insertion.
                db.Parent = owningObject;
                children.Insert(index, db);
                owningObject.Model.Dirty = true;
                owningObject.Model.StructureChanged = true;

            }

            /// <summary>
            /// Returns a table at a specified index.
            /// </summary>
            /// <param name="index">Position in the table collection of the desired table.</param>
            /// <returns>Table object</returns>
            public Dashboard this[int index]
            {
                get { return children[index]; }
            }

            /// <summary>
            /// Allow user to retrieve the original Table from this collection
            /// </summary>
            /// <param name="name">Name of the Table to retrieve</param>
            /// <returns>Dashboard Object</returns>
            public Dashboard this[string name]
            {
                get
                {
                    try
                    {
                        return children[name];
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Error accessing Dashboard [" + owningObject.FullName() +
                          "." + name + "] message [" + e.Message);
                    }
                }
            }

            /// <summary>
            /// Rename a table under a new name.
            /// </summary>
            /// <param name="name">Current name of the table</param>
            /// <param name="value">New name for the table</param>
            /// <remarks>Throws if the table doesn't exist or a table already exists under the
            /// proposed new name.</remarks>
            public void Rename(string name, string value)
            {
                if (owningObject.Model.Security.AccessLevel < SecurableAccess.WRITE) throw new Exception("Security Exception");

                // Renaming to the same name does nothing. A missing source name or a taken target
                // name throws before anything changes.
                if (string.Compare(name, value) == 0) return;
                if (!children.ContainsKey(name))
                    throw new Exception("Error accessing Dashboard [" + owningObject.FullName() + "] has no dashboard named " + name);
                if (children.ContainsKey(value))
                    throw new Exception("Cannot rename " + name + " already exists under [" +
                      owningObject.FullName() + "] with the new name [" + value + "]");

                Dashboard table = children[name];
                children.Remove(name);
                children.Add(value, table);
                owningObject.Model.Dirty = true;
                owningObject.Model.StructureChanged = true;
            }

            /// <summary>
            /// Removes all Dashboards in the table collection
            /// </summary>
            public void Clear()
            {
                if (owningObject.Model.Security.AccessLevel < SecurableAccess.WRITE) throw new Exception("Security Exception");

                children.Clear();
                owningObject.Model.Dirty = true;
                owningObject.Model.StructureChanged = true;
            }

            /// <summary>
            /// Adds a table to the table collection
            /// </summary>
            /// <param name="child"></param>
            public void Add(Dashboard child)
            {
                if (owningObject.Model.Security.AccessLevel < SecurableAccess.WRITE)
                    throw new Exception("Security Exception");

                // A duplicate name is ignored without error, and the model flags stay untouched.
                if (!children.ContainsKey(child.Name))
                {
                    children.Add(child.Name, child);
                    if (child.Parent != owningObject)
                    {
                        child.Parent = owningObject;
                    }
                    owningObject.Model.Dirty = true;
                    owningObject.Model.StructureChanged = true;


                }
            }

            /// <summary>
            /// Gets the number of tables in this collection
            /// </summary>
            public int Count
            {
                get { return children.Count; }
            }

            public int IndexOf(Dashboard db)
            {
                return children.IndexOf(db);
            }


            /// <summary>
            /// Gets a string representation of this object.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                foreach (Dashboard t in this)
                {
                    if (sb.Length > 0)
                        sb.Append(Environment.NewLine);
                    sb.Append(t.ToString());
                }
                return sb.ToString();
            }

            /// <summary>
            /// returns a strongly typed enumerator of dashboards in this collection 
            /// </summary>
            /// <returns></returns>
            public IEnumerator<Dashboard> GetEnumerator()
            {
                return children.GetEnumerator();
            }


            IEnumerator IEnumerable.GetEnumerator()
            {
                return children.GetEnumerator();
            }
        }

    }
}
