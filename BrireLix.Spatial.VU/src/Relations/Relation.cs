/*
 * Describes a named parent/child link between two layers, identified by key, plus an ordered list
 * of column pairs. The relation is read from and written to XML and turned into a System.Data
 * DataRelation. Layers are resolved lazily from their keys through the owning RelationList: a key
 * matches either the owner layer or one of its children. The container must be set first, because
 * lookupLayer throws without it. MakeDataRelation hands tables that have no DataSet to the
 * engine's DataSet, then pairs parent and child columns by position.
 */
namespace BrireLix.Spatial.VU.Relations {
	using System;
	using System.Data;
	using System.Collections.Generic;
	using System.Xml;
	using System.ComponentModel;
	using BrireLix.Spatial;

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Relation : IXmlPersistable {
		private string _name = string.Empty;
		/// <summary>
		/// Key text kept for the child layer, used while no layer object is resolved; _parentKey
		/// plays the same role for the parent.
		/// </summary>
		private string _childKey;
		private Layer _child;
		private string _parentKey;
		private Layer _parent;
		private List<ColumnPair> _columns = new List<ColumnPair>();
		private RelationList _container;

		public Relation() {
		}

		[Description("Name of relation")]
		public string Name {
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// A resolved layer is cached. A lookup that returns null is retried on the next read. A
		/// null key returns null without touching the container, while a non-null key with no
		/// container throws.
		/// </summary>
		public Layer Parent {
			get {
				if (_parent == null) {
					if (_parentKey == null) {
						return null;
					}
					_parent = lookupLayer(_parentKey);
				}
				return _parent;
			}
			// Setting the layer leaves _parentKey unchanged, so clearing the layer later makes
			// ParentKey fall back to the old key text.
			set { _parent = value; }
		}

		public Layer Child {
			get {
				if (_child == null) {
					if (_childKey == null) {
						return null;
					}
					_child = lookupLayer(_childKey);
				}
				return _child;
			}
			set { _child = value; }
		}

		/// <summary>
		/// A resolved layer's Key takes precedence over the stored text, so WriteXML writes the
		/// layer's current key.
		/// </summary>
		public string ChildKey {
			get {
				if (_child != null) {
					return _child.Key;
				}
				return _childKey;
			}
			set { _childKey = value; }
		}

		public string ParentKey {
			get {
				if (_parent != null) {
					return _parent.Key;
				}
				return _parentKey;
			}
			set { _parentKey = value; }
		}

		[Description("List of columns involved in relation")]
		public IList<ColumnPair> Columns {
			get { return _columns; }
		}

		[Browsable(false)]
		public RelationList Container {
			get { return _container; }
		}

		internal void SetContainer(RelationList Container) {
			_container = Container;
		}

		/// <summary>
		/// The container check comes before the empty-key check, so even an empty key throws when
		/// no container is set. An empty key gives null, the owner's own key gives the owner, and
		/// any other key is looked up among the owner's children.
		/// </summary>
		private Layer lookupLayer(string gid) {
			if (_container == null) {
				throw new SpatialVUException(StringTable.apa(-488135755));
			}

			if (gid == string.Empty) {
				return null;
			}

			if (_container.Owner.Key == gid) {
				return _container.Owner;
			}
			return _container.Owner.Children.Lookup(gid);
		}

		public DataRelation MakeDataRelation() {
			// Returns null rather than throwing when a layer is unresolved, when either layer's
			// Data is not a DataTable, or when any listed column is missing.
			if (Parent == null || Child == null) {
				return null;
			}

			DataTable dP = Parent.Data as DataTable;
			DataTable dC = Child.Data as DataTable;
			if (dP == null || dC == null) {
				return null;
			}
			// Tables already in a DataSet are left where they are; only tables with no DataSet are
			// handed to the engine's DataSet.
			if (dP.DataSet == null) {
				_container.Owner.Engine.DataSet.AddTable(dP);
			}

			if (dC.DataSet == null) {
				_container.Owner.Engine.DataSet.AddTable(dC);
			}

			// Index i keeps the i-th parent column aligned with the i-th child column, in the
			// order of Columns.
			DataColumn[] aP = new DataColumn[Columns.Count];
			DataColumn[] aC = new DataColumn[Columns.Count];

			int i = 0;
			foreach (ColumnPair cols in Columns) {
				if (!dP.Columns.Contains(cols.ParentColumn) || !dC.Columns.Contains(cols.ChildColumn)) {
					return null;
				}
				aP[i] = dP.Columns[cols.ParentColumn];
				aC[i] = dC.Columns[cols.ChildColumn];
				i++;
			}

			// With createConstraints set to true, adding this relation to a DataSet also creates a
			// unique constraint on the parent columns and a foreign key on the child columns.
			return new DataRelation(_name, aP, aC, true);
		}

		public void ReadXML(XmlNode xn) {
			if (xn.Name != StringTable.apa(-488122954)) {
				throw new SpatialVUException(StringTable.apa(-488122969));
			}

			// Missing attributes read as empty strings, which lookupLayer maps to a null layer
			// instead of an error. A container must already be set, because both keys are resolved
			// right away.
			_name = XmlHelper.Attribute(xn, StringTable.apa(-488139338), string.Empty);
			_childKey = XmlHelper.Attribute(xn, StringTable.apa(-488122998), string.Empty);
			// A key that does not resolve yet leaves _child null while _childKey is kept, so the
			// Child getter retries the lookup later.
			_child = lookupLayer(_childKey);
			_parentKey = XmlHelper.Attribute(xn, StringTable.apa(-488122882), string.Empty);
			_parent = lookupLayer(_parentKey);

			XmlNodeList xnl = xn.SelectNodes(StringTable.apa(-488122895));
			// Existing pairs are replaced, not appended to.
			_columns.Clear();
			if (xnl != null) {
				foreach (XmlNode xncp in xnl) {
					// Reads each pair with the same StringTable attribute entries used for the
					// relation's parent and child keys, matching what WriteXML writes for each
					// pair.
					_columns.Add(new ColumnPair(XmlHelper.Attribute(xncp, StringTable.apa(-488122882), string.Empty),
						XmlHelper.Attribute(xncp, StringTable.apa(-488122998), string.Empty)));
				}
			}
		}

		public void WriteXML(XmlWriter xw, bool serializeData = true) {
			xw.WriteStartElement(StringTable.apa(-488122954));
			xw.WriteAttributeString(StringTable.apa(-488139338), _name);
			xw.WriteAttributeString(StringTable.apa(-488122998), this.ChildKey);
			xw.WriteAttributeString(StringTable.apa(-488122882), this.ParentKey);
			// A wrapper element holds one element per column pair; the three WriteEndElement calls
			// close a pair, the wrapper and the relation.
			xw.WriteStartElement(StringTable.apa(-488122916));
			foreach (ColumnPair cp in _columns) {
				xw.WriteStartElement(StringTable.apa(-488136131));
				xw.WriteAttributeString(StringTable.apa(-488122882), cp.ParentColumn);
				xw.WriteAttributeString(StringTable.apa(-488122998), cp.ChildColumn);
				xw.WriteEndElement();
			}
			xw.WriteEndElement();
			xw.WriteEndElement();
		}

		#region ColumnPair

		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class ColumnPair {
			private string _ParentColumn;
			private string _ChildColumn;

			public ColumnPair(string ParentColumn, string ChildColumn) {
				_ParentColumn = ParentColumn;
				_ChildColumn = ChildColumn;
			}

			[Description("Column on parent side of relation")]
			public string ParentColumn {
				get { return _ParentColumn; }
				set { _ParentColumn = value; }
			}

			[Description("Child column of relation")]
			public string ChildColumn {
				get { return _ChildColumn; }
				set { _ChildColumn = value; }
			}
		}

		#endregion
	}
}
