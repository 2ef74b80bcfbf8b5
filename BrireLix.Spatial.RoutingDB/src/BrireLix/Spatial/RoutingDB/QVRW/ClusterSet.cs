/*
 * Holds clusters in a bindable list with a lazily built, case-insensitive dictionary from Key to
 * cluster. Any list change and every AddingNew discard the dictionary, and ReIndex rebuilds it,
 * removing clusters whose key repeats. Pool forces that rebuild on each call before looking up a
 * key. Binary Read and Write carry the column count along with the items, while XML carries only
 * the clusters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace BrireLix.Spatial.RoutingDB.QVRW;
    public class ClusterSet : BindingList<Cluster>
    {
        private Dictionary<string, Cluster> _index;

        private int columns;

        public ClusterSet()
        {
            ListChanged += clusterSet_ListChanged;
            AddingNew += clusterSet_AddingNew;
        }

        public int ColumnCount
        {
            get
            {
                return columns;
            }
            set
            {
                // Changing the column count empties the list, because existing clusters were sized
                // for the old count; setting the same value only drops the index.
                this._index = null;
                if (columns != value)
                {
                    Clear();
                }
                columns = value;
            }
        }

        private void clusterSet_AddingNew(object sender, AddingNewEventArgs e)
        {
            _index = null;
            // Items created through AddNew get a Values array of length columns, with every entry
            // null.
            e.NewObject = new Cluster() { Values = new string[columns] };
        }

        public void ReIndex(bool force = false)
        {
            if ((_index == null) | force)
            {
                Dictionary<string, Cluster> newIndex = new Dictionary<string, Cluster>(new CaseInsensitiveComparer());
                List<Cluster> toRemove = new List<Cluster>();
                // Scanning from the end keeps the last-positioned cluster for each key and removes
                // earlier duplicates. Example: keys A, b, a at positions 0 to 2 keep the cluster
                // at 2 and remove A.
                for (int i = Count - 1; i >= 0; i--)
                {
                    Cluster cluster = this[i];
                    if (newIndex.ContainsKey(cluster.Key))
                    {
                        toRemove.Add(cluster);
                    }
                    else
                    {
                        newIndex.Add(cluster.Key, cluster);
                    }
                }
                foreach (Cluster rc in toRemove)
                {
                    this.Remove(rc);
                }
                // Assigned after the removals, because each Remove raises ListChanged, which nulls
                // _index; an earlier assignment would be lost.
                _index = newIndex;
            }
        }

        public string Pool(string clusname)
        {
            // Forced on every call, so each lookup costs a full rebuild and may remove duplicate
            // clusters as a side effect; an unknown name gives an empty string.
            ReIndex(true);
            Cluster clus;
            if (_index.TryGetValue(clusname, out clus))
            {
                return clus.Pool;
            }
            return string.Empty;
        }


        public void WriteXml(XmlWriter xw)
        {
            // this element
            xw.WriteStartElement("ClusterSet");
            foreach (Cluster reg in this)
            {
                reg.WriteXml(xw);
            }
            xw.WriteEndElement();
        }

        public void ReadXml(XmlElement elt)
        {
            if (elt.Name != "ClusterSet")
            {
                throw new Exception("expected " + "ClusterSet" + " element");
            }
            // Replaces the contents but leaves columns unchanged, since the XML has no column
            // count.
            Clear();
            foreach (XmlElement child in elt.SelectNodes("Cluster"))
            {
                Cluster reg = new Cluster();
                reg.ReadXml(child);
                Add(reg);
            }
        }

        public void Read(BinaryReader br)
        {
            Clear();
            int version = br.ReadInt32();
            int itemcount = br.ReadInt32();
            // Version 1 streams carry no column count, so columns keeps its previous value; the
            // field is set directly so the setter's Clear does not run.
            if (version > 1)
            {
                columns = br.ReadInt32();
            }
            for (int i = 0; i < itemcount; i++)
            {
                Cluster reg = new Cluster();
                reg.Read(br);
                Add(reg);
            }
            // Rebuilds the index and drops clusters with duplicate keys read from the stream.
            ReIndex(true);
        }

        public void Write(BinaryWriter bw)
        {
            // Version 2 layout: version, item count, column count, then each cluster.
            bw.Write(2);
            bw.Write(Count);
            bw.Write(columns);
            foreach (Cluster reg in this)
            {
                reg.Write(bw);
            }
        }

        private void clusterSet_ListChanged(object sender, ListChangedEventArgs e)
        {
            _index = null;
        }
    }
