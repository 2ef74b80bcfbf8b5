using System;
using System.ComponentModel;
using System.Xml;

namespace BrireLix.Spatial.VU.Columns
{
    /// <summary>
    /// Holds the display and lookup settings for one column, and is shown as expandable in a
    /// property grid.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ColumnProperties : IXmlPersistable
    {
        public ColumnProperties()
        {
        }

        private string fColumnName = string.Empty;
        private ColumnPropertiesList fContainer;

        public string ColumnName
        {
            get { return fColumnName; }
            set { fColumnName = value; }
        }

        [Browsable(false)]
        public ColumnPropertiesList Container => fContainer;

        internal void SetContainer(ColumnPropertiesList container)
        {
            fContainer = container;
        }

        private Layer fLookupLayer;
        private string fLookupLayerKey = string.Empty;

        /// <summary>
        /// The Layer that is going to lookup values when displaying the grid. Given the LookupLayerKey of a layer
        /// this member can null. In this case the layer is looked up in the LayerSet of whatever layer owns this ColumnPropertiesList
        /// instance. 
        /// </summary>
        public Layer LookupLayer
        {
            get
            {
                // The layer is resolved lazily from the key on first use and then cached. Changing
                // the key afterwards has no effect until LookupLayer is set to null.
                if (fLookupLayer == null)
                {
                    // The key starts as an empty string, not null, so for a key that was never set
                    // this resolves through LookupLayerKeyToLayer. That call throws if there is no
                    // container.
                    if( fLookupLayerKey == null)
                        return null;
                    fLookupLayer = LookupLayerKeyToLayer(fLookupLayerKey);
                }
                return fLookupLayer;
            }
            set
            {
                fLookupLayer = value;
            }
        }

        /// <summary>
        /// The key of the layer that will do lookups
        /// </summary>
        public string LookupLayerKey
        {
            get
            {
                // A resolved layer takes precedence over the stored key.
                if (fLookupLayer != null)
                    return fLookupLayer.Key;
                return fLookupLayerKey;
            }

            set
            {
                fLookupLayerKey = value;
            }
        }

        private Layer LookupLayerKeyToLayer(string layerKey)
        {
            // Lookups need the owning list, whose Owner gives the engine's layer set.
            if (fContainer == null)
                throw new SpatialVUException("ColumnProperties has no Container");
            if (layerKey == string.Empty)
                return null;
            return fContainer.Owner.Engine.LayerSet.Lookup(layerKey);
        }

        private string fValueColumnName = string.Empty;
        /// <summary>
        /// When doing a lookup, the column in the table that is used to compare against the records value
        /// </summary>
        public string ValueColumnName
        {
            get
            {
                return fValueColumnName;
            }
            set
            {
                fValueColumnName = value;
            }
        }

        private string fDisplayColumnName = string.Empty;
        /// <summary>
        /// When doing a lookup, the column in the table that is going to be displayed 
        /// </summary>
        public string DisplayColumnName
        {
            get
            {
                return fDisplayColumnName;
            }
            set
            {
                fDisplayColumnName = value;
            }
        }


        private LookupItemList fLookupList = new LookupItemList();

        public LookupItemList LookupList
        {
            get { return fLookupList; }
        }

        #region	I/Ou	--------------------------------------------------------
        public void ReadXML(XmlNode xn)
        {
            // Both the short and the long element names are accepted, but WriteXML always writes
            // ColumnProperties.
            if (xn.Name != "ColumnProps" && xn.Name != "ColumnProperties")
                throw new SpatialVUException("Invalid column definition");
            fColumnName = XmlHelper.Attribute(xn, "key", string.Empty);
            fValueColumnName = XmlHelper.Attribute(xn, "lookupvaluecolumnname", string.Empty);
            fDisplayColumnName = XmlHelper.Attribute(xn, "lookupdisplaycolumnname", string.Empty);
            // Format is stored in the "tags" attribute.
            fFormat = XmlHelper.Attribute(xn, "tags", string.Empty);
            fVisible = XmlHelper.AttributeBool(xn, "visible", true);
            fLookupLayerKey = XmlHelper.Attribute(xn, "lookuplayerkey", string.Empty);
            // Older files store the key under "lookupseries".
            if (fLookupLayerKey == string.Empty)
                fLookupLayerKey = XmlHelper.Attribute(xn, "lookupseries", string.Empty);
            // Resolved straight away, so the container must be set before ReadXML is called, or
            // this throws.
            fLookupLayer = LookupLayerKeyToLayer(fLookupLayerKey);

            XmlNode xnLookupItems = xn.SelectSingleNode("LookupValues");
            if( xnLookupItems != null )
                fLookupList.ReadXML(xnLookupItems);
        }

        public void WriteXML(XmlWriter xw, bool serializeData = true)
        {
            xw.WriteStartElement("ColumnProperties");
            xw.WriteAttributeString("key", fColumnName);
            if (fValueColumnName != string.Empty)
                xw.WriteAttributeString("lookupvaluecolumnname", fValueColumnName);
            if (fDisplayColumnName != string.Empty)
                xw.WriteAttributeString("lookupdisplaycolumnname", fDisplayColumnName);
            if (LookupLayerKey != string.Empty)
                xw.WriteAttributeString("lookuplayerkey", LookupLayerKey);
            if (fFormat != string.Empty)
                xw.WriteAttributeString("tags", fFormat);
            // Visible is written only when it is false, because reading defaults it to true.
            if( !fVisible )
                xw.WriteAttributeString("visible", fVisible.ToString());
            if (fLookupList.Count > 0)
                fLookupList.WriteXML(xw);
            
            xw.WriteEndElement();
        }
        #endregion

        private bool fVisible=true;
        public bool Visible
        {
            get
            {
                return fVisible;
            }
            set
            {
                fVisible = value;
            }
        }

        private string fFormat = string.Empty;
        /// <summary>
        /// If the column is numeric or a date time you can provide a format string to style 1 - the number or date time
        /// </summary>
        public string Format
        {
            get
            {
                return fFormat;
            }
            set
            {
                fFormat = value;
            }
        }

        /// <summary>
        /// Make this instance have the same properties as another
        /// </summary>
        /// <param name="props">The props object to copy from</param>
        public void Copy(ColumnProperties props)
        {
            fColumnName = props.ColumnName;
            fDisplayColumnName = props.DisplayColumnName;
            fFormat = props.Format;
            // The key is copied rather than the layer, so this instance resolves its own layer
            // lazily.
            fLookupLayerKey = props.LookupLayerKey;
            fLookupLayer = null;
            // The list is copied, but the LookupItem objects inside it are shared with the source.
            fLookupList = new LookupItemList(props.LookupList);
            fValueColumnName = props.ValueColumnName;

            fVisible = props.Visible;
            fContainer = props.Container; //copy the reference to the container across.
        }
    }
}
