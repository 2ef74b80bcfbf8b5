/*
 * Keeps an ordered, editable list of relations owned by one layer, whose Engine supplies the
 * DataSet the relations are applied to. Add, Insert and the indexer setter attach each relation to
 * this list, so its layer keys resolve against the owner and its children. ReadXML rebuilds the
 * list from XML, and WriteXML writes each relation inside one wrapping element. ApplyToDataSet
 * replaces all DataSet relations with newly built ones, while ApplyForLayer refreshes only the
 * relations that touch one layer.
 */
namespace BrireLix.Spatial.VU.Relations {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Xml;
	using BrireLix.Spatial;
	using BrireLix.Spatial.VU;

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class RelationList : IXmlPersistable, IList<Relation> {
		private List<Relation> _list = new List<Relation>();

		private Layer _layer;

		#region IList<Relation> Members

		/// <summary>
		/// Internal, so lists are created only inside this assembly, each tied to its owning layer.
		/// </summary>
		internal RelationList(Layer lay) {
			_layer = lay;
		}

		public Layer Owner {
			get { return _layer; }
		}

		public void Add(Relation lnk) {
			_list.Add(lnk);
			lnk.SetContainer(this);
		}

		/// <summary>
		/// Clear, Remove and RemoveAt leave the removed relations' Container still pointing at this
		/// list.
		/// </summary>
		public void Clear() {
			_list.Clear();
		}

		public int IndexOf(Relation item) {
			return _list.IndexOf(item);
		}

		/// <summary>
		/// Insert and the setter both set the container, so such a relation can resolve its
		/// layers.
		/// </summary>
		public void Insert(int index, Relation item) {
			item.SetContainer(this);
			_list.Insert(index, item);
		}

		public void RemoveAt(int index) {
			_list.RemoveAt(index);
		}

		public Relation this[int index] {
			get { return _list[index]; }
			set {
				value.SetContainer(this);
				_list[index] = value;
			}
		}

		#endregion

		#region ICollection<Relation> Members

		public bool Contains(Relation item) {
			return _list.Contains(item);
		}

		public void CopyTo(Relation[] array, int arrayIndex) {
			_list.CopyTo(array, arrayIndex);
		}

		public int Count {
			get { return _list.Count; }
		}

		public bool IsReadOnly {
			get { return false; }
		}

		public bool Remove(Relation item) {
			return _list.Remove(item);
		}

		#endregion

		#region IEnumerable<Relation> Members

		public IEnumerator<Relation> GetEnumerator() {
			return _list.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return _list.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Reading Child and Parent resolves their keys, and the layers are compared by reference.
		/// </summary>
		public bool AppliesTo(Layer lay) {
			for (int i = 0; i < Count; i++) {
				Relation rel = this[i];
				if (rel.Child == lay || rel.Parent == lay) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Matching ignores case, so "roads" finds "Roads". The first match wins, and -1 means no
		/// match.
		/// </summary>
		public int LookupRelation(string relationName) {
			for (int i = 0; i < _list.Count; i++) {
				if (string.Compare(_list[i].Name, relationName, true) == 0) {
					return i;
				}
			}
			return -1;
		}

		public void ReadXML(XmlNode xn) {
			if (xn.Name != StringTable.apa(-488113363)) {
				throw new SpatialVUException(StringTable.apa(-488122930));
			}
			Relation newRel;
			XmlNodeList xnl = xn.SelectNodes(StringTable.apa(-488122954));
			// Existing relations are dropped before the XML is read.
			_list.Clear();
			if (xnl != null) {
				foreach (XmlNode xnrelation in xnl) {
					newRel = new Relation();
					// The container is set before ReadXML because Relation.ReadXML resolves layer
					// keys at once and lookupLayer throws without a container. Add then sets it
					// again.
					newRel.SetContainer(this);
					newRel.ReadXML(xnrelation);
					Add(newRel);
				}
			}
		}

		public void WriteXML(XmlWriter xw, bool serializeData = true) {
			xw.WriteStartElement(StringTable.apa(-488113363));
			foreach (Relation lnk in _list) {
				lnk.WriteXML(xw, true);
			}
			xw.WriteEndElement();
		}

		/// <summary>
		/// Relations whose DataRelation cannot be built are skipped without error.
		/// </summary>
		public void ApplyForLayer(Layer layer) {
			foreach (Relation rel in _list) {
				if (rel.Child == layer || rel.Parent == layer) {
					DataRelation drel = rel.MakeDataRelation();
					if (drel != null) {
						// An existing relation of the same name is removed first, because
						// DataRelationCollection rejects duplicate names.
						if (_layer.Engine.DataSet.Relations.Contains(drel.RelationName)) {
							_layer.Engine.DataSet.Relations.Remove(drel.RelationName);
						}
						_layer.Engine.DataSet.Relations.Add(drel);
					}
				}
			}
		}

		public void ApplyToDataSet() {
			// When constraints are disabled nothing happens, and relations already in the DataSet
			// stay in place.
			if (!_layer.Engine.EnableConstraints)
				return;
			// Clears every relation in the DataSet, including relations this list did not create.
			_layer.Engine.DataSet.Relations.Clear();
			foreach (Relation lnk in _list) {
				try {
					DataRelation rel = lnk.MakeDataRelation();
					if (rel != null) {
						_layer.Engine.DataSet.Relations.Add(rel);
					}
				}
				catch (Exception ex) {
					// The new message joins the relation's name with the original message. The
					// loop stops at the first failure, so relations added before it stay in the
					// DataSet.
					throw new Exception(StringTable.apa(-488123344) + lnk.Name + StringTable.apa(-488115873) + ex.Message);
				}
			}
		}

		/// <summary>
		/// Clears the DataSet's relations whether or not EnableConstraints is set.
		/// </summary>
		public void RemoveFromDataSet() {
			_layer.Engine.DataSet.Relations.Clear();
		}
	}
}
