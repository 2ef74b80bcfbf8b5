/*
 * Column settings are kept in a dictionary keyed by column name, ignoring case. Every entry added
 * through Add, the indexer or ReadXML gets this list set as its container. ColumnProperties needs
 * that container to reach the owning layer's engine and resolve its lookup layer. Enumeration and
 * WriteXML both follow the dictionary's value order.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;

namespace BrireLix.Spatial.VU.Columns
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ColumnPropertiesList : IEnumerable<ColumnProperties>, IXmlPersistable
    {
        /// <summary>
        /// With this comparer, "Name" and "NAME" are the same key.
        /// </summary>
        private Dictionary<string, ColumnProperties> fDictionary = new Dictionary<string, ColumnProperties>(new CaseInsensitiveComparer());
        private Layer fOwner;

        internal ColumnPropertiesList(Layer owner)
        {
            fOwner = owner;
        }

        public Layer Owner => fOwner;

        public void Add(ColumnProperties cp)
        {
            // The key is taken from ColumnName at the time of adding, so renaming the column later
            // does not rekey it. An existing entry with the same name is replaced.
            fDictionary[cp.ColumnName] = cp;
            cp.SetContainer(this);
        }

        public void Clear()
        {
            fDictionary.Clear();
        }

        public void RemoveAt(string colName)
        {
            fDictionary.Remove(colName);
        }

        /// <summary>
        /// Reading an unknown name creates and stores a new entry with that name, so this getter
        /// can grow Count. Use ContainsColumn to test without adding.
        /// </summary>
        public ColumnProperties this[string colName]
        {
            get
            {
                ColumnProperties result;
                if (!fDictionary.TryGetValue(colName, out result))
                {
                    result = new ColumnProperties() { ColumnName = colName };
                    Add(result);
                }
                return result;
            }
            set
            {
                // The entry is keyed by colName, not value.ColumnName, so the two can differ.
                fDictionary[colName] = value;
                value.SetContainer(this);
            }
        }

        public bool Contains(ColumnProperties item)
        {
            // Scans every value, so this costs time linear in Count, unlike the keyed lookups.
            return fDictionary.ContainsValue(item);
        }

        public bool ContainsColumn(string colName)
        {
            return fDictionary.ContainsKey(colName);
        }

        public int Count
        {
            get
            {
                return fDictionary.Count;
            }
        }

        public bool Remove(string colName)
        {
            return fDictionary.Remove(colName);
        }

        public IEnumerator<ColumnProperties> GetEnumerator()
        {
            return fDictionary.Values.GetEnumerator();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return fDictionary.Values.GetEnumerator();
        }

        public void ReadXML(XmlNode xn)
        {
            if (xn.Name != "ColumnPropertiesList" && xn.Name != "ColumnProps")
                throw new SpatialVUException("Invalid ColumnPropertiesList definition");
            // Children named ColumnProps are preferred. Only when there are none are
            // ColumnProperties children read.
            XmlNodeList nodes = xn.SelectNodes("ColumnProps");
            if (nodes == null || nodes.Count == 0)
                nodes = xn.SelectNodes("ColumnProperties");
            fDictionary.Clear();
            if (nodes != null)
            {
                foreach (XmlNode xnCol in nodes)
                {
                    ColumnProperties column = new ColumnProperties();
                    // The container must be set before ReadXML, because ColumnProperties.ReadXML
                    // resolves the lookup layer key and throws when it has no container.
                    column.SetContainer(this);
                    column.ReadXML(xnCol);
                    // If two nodes share a key, ignoring case, the later one replaces the earlier.
                    this.Add(column);
                }
            }
        }

        public void WriteXML(XmlWriter xw, bool serializeData = true)
        {
            xw.WriteStartElement("ColumnPropertiesList");
            foreach (ColumnProperties col in fDictionary.Values)
                col.WriteXML(xw);
            xw.WriteEndElement();
        }
    }
}
