using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// The layer tree: an ordered set of layers under one scene manager, keyed by Layer.Key; each
	/// layer's Children is another LayerSet whose AssociatedLayer is that layer.
	/// </summary>
	public partial class LayerSet : IEnumerable<Layer>, IModifyDetectable
	{
		private readonly List<Layer> items = new List<Layer>();
		private SceneManager engine;
		private readonly Layer associatedLayer;
		private bool modified;

		public LayerSet(SceneManager engine, Layer associatedLayer)
		{
			this.engine = engine;
			this.associatedLayer = associatedLayer;
		}

		public event EventHandler<LayerEventArgs> LayerAdded;
		public event EventHandler<LayerEventArgs> LayerDeleted;

		public SceneManager Engine => engine;

		/// <summary>A new layer under the key, joined to this set (the loaders' child layers per drawing table).</summary>
		public Layer Add(string key, bool fireEvents) => new Layer(engine, key, this, fireEvents);

		/// <summary>The layer whose children these are; null for the top-level set.</summary>
		public Layer AssociatedLayer => associatedLayer;

		public int Count => items.Count;

		public Layer this[int index] => items[index];

		public Layer this[string key] => Lookup(key);

		/// <summary>Layers may not be added, removed or edited through the viewer.</summary>
		public bool IsReadOnly { get; set; }

		/// <summary>Layer data may be copied out of the viewer.</summary>
		public bool AllowDataCopy { get; set; } = true;

		public string ClientLogo { get; set; } = string.Empty;

		public string PublisherLogo { get; set; } = string.Empty;

		/// <summary>Machine name the set is locked to; empty for none.</summary>
		public string MachineLock { get; set; } = string.Empty;

		/// <summary>Named connection strings the layers of this set may use.</summary>
		public Dictionary<string, string> ConnectionStrings { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Named projections (WKT) the layers of this set may use.</summary>
		public Dictionary<string, string> Projections { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The layers selected in the layer list, in this set or (recursive) anywhere below it.</summary>
		public IEnumerable<Layer> GetSelected(bool recursive) => (recursive ? ItemsPlusDescendents : items).Where(l => l.IsSelected).ToList();

		/// <summary>Every layer of the tree, parents before their children.</summary>
		public IEnumerable<Layer> ItemsPlusDescendents
		{
			get
			{
				foreach (Layer l in items.ToArray())
				{
					yield return l;
					if (l.Children != null)
					{
						foreach (Layer c in l.Children.ItemsPlusDescendents)
						{
							yield return c;
						}
					}
				}
			}
		}

		/// <summary>Every layer of the tree in drawing order: last layer first, children before their parent.</summary>
		public IEnumerable<Layer> ItemsPlusDescendentsReverse
		{
			get
			{
				for (int i = items.Count - 1; i >= 0; i--)
				{
					Layer l = items[i];
					if (l.Children != null)
					{
						foreach (Layer c in l.Children.ItemsPlusDescendentsReverse)
						{
							yield return c;
						}
					}
					yield return l;
				}
			}
		}

		public IEnumerable<Layer> FilterItemsPlusDescendentsReverse(Func<Layer, bool> filter)
		{
			return ItemsPlusDescendentsReverse.Where(filter);
		}

		/// <summary>As above, but only the children of layers that pass descend are walked.</summary>
		public IEnumerable<Layer> FilterItemsPlusDescendentsReverse(Func<Layer, bool> filter, Func<Layer, bool> descend)
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				Layer l = items[i];
				if (l.Children != null && descend(l))
				{
					foreach (Layer c in l.Children.FilterItemsPlusDescendentsReverse(filter, descend))
						yield return c;
				}
				if (filter(l))
					yield return l;
			}
		}

		public IEnumerator<Layer> GetEnumerator() => items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();

		internal void AttachEngine(SceneManager mgr)
		{
			engine = mgr;
			foreach (Layer l in items)
			{
				l.SetEngine(mgr);
			}
		}

		public bool ContainsKey(string key) => items.Any(l => string.Equals(l.Key, key, StringComparison.OrdinalIgnoreCase));

		public bool Contains(Layer layer) => items.Contains(layer);

		public int IndexOf(Layer layer) => items.IndexOf(layer);

		/// <summary>Finds a layer by key in this set or, by a "/"-joined full key or plain key, anywhere below it.</summary>
		public Layer Lookup(string key)
		{
			if (string.IsNullOrEmpty(key))
			{
				return null;
			}
			Layer l = items.FirstOrDefault(a => string.Equals(a.Key, key, StringComparison.OrdinalIgnoreCase));
			if (l != null)
			{
				return l;
			}
			int slash = key.IndexOf('/');
			if (slash > 0)
			{
				Layer parent = Lookup(key.Substring(0, slash));
				return parent?.Children?.Lookup(key.Substring(slash + 1));
			}
			return ItemsPlusDescendents.FirstOrDefault(a => string.Equals(a.FullKey(), key, StringComparison.OrdinalIgnoreCase) || string.Equals(a.Key, key, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>Finds a layer by its description (the name shown to the user).</summary>
		public Layer LookupDescription(string description)
		{
			return ItemsPlusDescendents.FirstOrDefault(a => string.Equals(a.Description, description, StringComparison.OrdinalIgnoreCase));
		}

		public void Add(Layer layer) => Add(layer, false, true);

		public void Add(Layer layer, bool suppressModify, bool fireEvents) => Insert(items.Count, layer, fireEvents, suppressModify);

		public void Insert(int index, Layer layer, bool fireEvents) => Insert(index, layer, fireEvents, false);

		private void Insert(int index, Layer layer, bool fireEvents, bool suppressModify)
		{
			if (items.Contains(layer))
			{
				return;
			}
			if (string.IsNullOrEmpty(layer.Key) || ContainsKey(layer.Key))
			{
				layer.Key = UniqueKey(string.IsNullOrEmpty(layer.Key) ? "Layer" : layer.Key);
			}
			layer.ParentSet?.items.Remove(layer);
			layer.SetParentSet(this);
			items.Insert(Math.Max(0, Math.Min(index, items.Count)), layer);
			Reindex();
			if (!suppressModify)
			{
				modified = true;
			}
			if (fireEvents)
			{
				LayerAdded?.Invoke(this, new LayerEventArgs(associatedLayer, null, layer) { AddedPosition = items.IndexOf(layer) });
			}
		}

		private string UniqueKey(string stem)
		{
			string key = stem;
			for (int i = 1; ContainsKey(key); i++)
			{
				key = stem + i;
			}
			return key;
		}

		/// <summary>Moves the layer at oldIndex to newIndex (drawing order).</summary>
		public void Move(int oldIndex, int newIndex)
		{
			Layer l = items[oldIndex];
			items.RemoveAt(oldIndex);
			items.Insert(Math.Max(0, Math.Min(newIndex, items.Count)), l);
			Reindex();
			modified = true;
		}

		public bool Remove(Layer layer)
		{
			int i = items.IndexOf(layer);
			if (i < 0)
			{
				return false;
			}
			RemoveAt(i);
			return true;
		}

		public void RemoveAt(int index)
		{
			Layer l = items[index];
			items.RemoveAt(index);
			Reindex();
			modified = true;
			LayerDeleted?.Invoke(this, new LayerEventArgs(associatedLayer, l, null));
		}

		public void Clear()
		{
			while (items.Count > 0)
			{
				RemoveAt(items.Count - 1);
			}
		}

		/// <summary>Removes the dependent (generated) layers of this set.</summary>
		public void ClearDependentChildren()
		{
			foreach (Layer l in items.Where(a => a.IsDependent).ToList())
			{
				Remove(l);
			}
		}

		/// <summary>Keeps the set keyed by the new key of a layer being renamed.</summary>
		internal void Rename(string oldKey, string newKey)
		{
			modified = true;
		}

		private void Reindex()
		{
			for (int i = 0; i < items.Count; i++)
			{
				items[i].SetIndex(i);
			}
		}

		public void ClearInputData(bool recursive)
		{
			foreach (Layer l in recursive ? ItemsPlusDescendents : items)
			{
				l.ClearInputData();
			}
		}

		/// <summary>Makes every layer drop its data projected for the old coordinate system, so it is projected again.</summary>
		public void RefreshCoordinateTransforms(bool recursive)
		{
			ClearInputData(recursive);
		}

		/// <summary>Loads the layers that are not loaded automatically, telling the notifier each layer's key (it answers false to stop); returns the first failure, or null.</summary>
		public Exception LoadNonAutoLoad(bool recursive, Func<string, bool> notifier)
		{
			Exception first = null;
			foreach (Layer l in (recursive ? ItemsPlusDescendents : items).Where(a => !a.AutoLoad && a.Loader != null).ToList())
			{
				if (notifier != null && !notifier(l.Key)) break;
				try
				{
					l.Loader.Load();
					if (l.Loader.Error != null && first == null)
					{
						first = l.Loader.Error;
					}
				}
				catch (Exception ex)
				{
					first = first ?? ex;
				}
			}
			return first;
		}

		/// <summary>A set locked to a machine opens only there.</summary>
		public bool VerifyMachine()
		{
			return string.IsNullOrEmpty(MachineLock) || string.Equals(MachineLock, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The layers read from a project are shown only under a valid product licence (the machine lock is checked apart).</summary>
		public bool CheckLicense() => BrireLix.Spatial.Parameters.TheParameters.IsLicensed();

		public bool IsModified() => modified || items.Any(l => l.IsModified());

		public void SetBaseline(bool recursive)
		{
			modified = false;
			if (recursive)
			{
				foreach (Layer l in items)
				{
					l.SetBaseline(true);
				}
			}
		}

		public void WriteXML(XmlWriter xw, bool serializeData, Func<Layer, bool> layerFilter = null)
		{
			xw.WriteStartElement("layers");
			xw.WriteAttributeString("readOnly", IsReadOnly.ToString());
			xw.WriteAttributeString("allowDataCopy", AllowDataCopy.ToString());
			xw.WriteAttributeString("machineLock", MachineLock ?? string.Empty);
			xw.WriteAttributeString("clientLogo", ClientLogo ?? string.Empty);
			xw.WriteAttributeString("publisherLogo", PublisherLogo ?? string.Empty);
			if (HasPassword) xw.WriteAttributeString("passwordHash", passwordHash);
			if (HasExpiry) xw.WriteAttributeString("expiryDate", ExpiryDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
			foreach (Layer l in items)
			{
				if (layerFilter == null || layerFilter(l))
				{
					l.WriteXML(xw, serializeData);
				}
			}
			xw.WriteEndElement();
		}

		public void ReadXML(XmlNode xn)
		{
			IsReadOnly = XmlHelper.AttributeBool(xn, "readOnly", false);
			AllowDataCopy = XmlHelper.AttributeBool(xn, "allowDataCopy", true);
			MachineLock = XmlHelper.Attribute(xn, "machineLock", string.Empty);
			ClientLogo = XmlHelper.Attribute(xn, "clientLogo", string.Empty);
			PublisherLogo = XmlHelper.Attribute(xn, "publisherLogo", string.Empty);
			passwordHash = XmlHelper.Attribute(xn, "passwordHash", string.Empty);
			HasExpiry = DateTime.TryParseExact(XmlHelper.Attribute(xn, "expiryDate", string.Empty), "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime expiry);
			ExpiryDate = HasExpiry ? expiry : DateTime.MaxValue;
			foreach (XmlNode n in xn.ChildNodes)
			{
				if (n.Name == "layer")
				{
					Layer l = new Layer(engine, XmlHelper.Attribute(n, "key", string.Empty), this, true);
					l.ReadXML(n);
				}
			}
		}
	}
}
