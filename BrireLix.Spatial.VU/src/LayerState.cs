/*
 * Captures a layer's display state (visibility, label visibility, publish flag, current theme and
 * per-item theme visibility) and moves it between a live Layer, XML and strings. FromLayer or From
 * take a snapshot of a layer, Apply pushes a snapshot back onto a layer, and ReadXML/WriteXML
 * (wrapped by FromString/ToString) persist it as a single Layer element. The three Use flags
 * travel with the snapshot and decide which parts Apply restores.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace BrireLix.Spatial.VU
{
    public class LayerState
    {
        string layerKey;
        bool publish;
        bool visible;
        bool textVisible;
        string theme;
        /// <summary>
        /// Keyed by theme item description, so two items sharing a description share one entry.
        /// </summary>
        Dictionary<string, bool> themeItemVisible = new Dictionary<string, bool>();

        /// <summary>
        /// Apply restores a part only when its flag is set. The flags are stored and serialized
        /// with the state.
        /// </summary>
        bool useTheme = true;
        bool useLayer = true;
        bool usePublish = true;

        public LayerState()
        {
        }
        
        public string LayerKey
        {
            get { return layerKey; }
            set { layerKey = value; }
        }

        public bool Publish
        {
            get { return publish; }
            set { publish = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public bool TextVisible
        {
            get { return textVisible; }
            set { textVisible = value; }
        }

        public string Theme
        {
            get { return theme; }
            set { theme = value; }
        }

        public IDictionary<string, bool> ThemeItemVisible
        {
            get { return themeItemVisible; }
        }

        public bool UseTheme { get => useTheme; set => useTheme = value; }
        public bool UseLayer { get => useLayer; set => useLayer = value; }
        public bool UsePublish { get => usePublish; set => usePublish = value; }

        public void ReadXML (XmlNode xn)
        {
            // Only a Layer element is accepted, matching what WriteXML produces.
            if (xn.Name != "Layer")
                throw new SpatialVUException("Invalid State format");

            LayerKey = XmlHelper.Attribute(xn, "lyrKey", (string)null);
            // Missing boolean attributes fall back to true, while a missing lyrKey or currentTheme
            // leaves the property null.
            Visible = XmlHelper.AttributeBool(xn, "visible", true);
            TextVisible = XmlHelper.AttributeBool(xn, "textVisible", true);
            Publish = XmlHelper.AttributeBool(xn, "publish", true);
            Theme = XmlHelper.Attribute(xn, "currentTheme", (string)null);

            UseTheme = XmlHelper.AttributeBool(xn, "useTheme", true);
            UseLayer = XmlHelper.AttributeBool(xn, "useLayer", true);
            UsePublish = XmlHelper.AttributeBool(xn, "usePublish", true);

            var xl = xn.SelectNodes("ThemeItems/Item");

            // Clearing first makes a read replace the item map rather than merge into it. A
            // repeated description keeps the last value, and an item without a description is
            // stored under the empty-string key.
            themeItemVisible.Clear();
            foreach (XmlElement xe in xl)
            {
                themeItemVisible[XmlHelper.Attribute(xe, "description", string.Empty)] =
                   XmlHelper.AttributeBool(xe, "visible", true);
            }
        }

        public void WriteXML (XmlWriter xw, bool serializeData = true, Func<Layer,bool> layerFilter = null)
        {
            xw.WriteStartElement("Layer");
            xw.WriteAttributeString("lyrKey", LayerKey);
            // bool.ToString writes "True" or "False", which the reader parses back.
            xw.WriteAttributeString("visible", Visible.ToString());
            xw.WriteAttributeString("textVisible", TextVisible.ToString());
            xw.WriteAttributeString("publish", Publish.ToString());
            xw.WriteAttributeString("currentTheme", Theme);

            xw.WriteAttributeString("useTheme", UseTheme.ToString());
            xw.WriteAttributeString("useLayer", UseLayer.ToString());
            xw.WriteAttributeString("usePublish", UsePublish.ToString());

            xw.WriteStartElement("ThemeItems");

            foreach (var kv in themeItemVisible)
            {
                xw.WriteStartElement("Item");
                xw.WriteAttributeString("description", kv.Key);
                xw.WriteAttributeString("visible", kv.Value.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();

            xw.WriteEndElement();
        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            // Writing into the StringBuilder lets FromString rebuild the same state from the
            // result.
            using (var xw = XmlWriter.Create(sb))
            {
                WriteXML(xw);
                xw.Flush();
            }
            return sb.ToString();
        }
        public static LayerState FromString (string st)
        {
            var rv = new LayerState();

            var doc = new System.Xml.XmlDocument();
            // With no resolver, LoadXml does not fetch external resources referenced by the text.
            doc.XmlResolver = null;
            doc.LoadXml(st);
            rv.ReadXML(doc.DocumentElement);
            return rv;
        }

        public void Apply (Layer layer)
        {
            if (UseTheme)
            {
                // The theme is looked up by name. It is switched only when found and different,
                // and the source is refreshed only when HeatMapColumn is exactly the empty string.
                var lt = layer.Themes[Theme];
                if ((lt != null) && (layer.CurrentTheme != lt))
                {
                    layer.CurrentTheme = lt;
                    if (layer.HeatMapColumn == string.Empty)
                    {
                        layer.RefreshSource();
                    }
                }
            }
            if (UseLayer)
            {
                layer.Visible = this.Visible;
                layer.TextVisible = this.TextVisible;
            }
            if (UsePublish)
            {
                layer.Publish = this.Publish;
            }
            // This runs after the theme switch so the saved visibilities land on the newly current
            // theme's items. For example, with the map {"Roads": false} and active items Roads and
            // Rivers, Roads is hidden and Rivers keeps its current setting.
            if (UseTheme)
            {
                foreach (var lti in layer.CurrentTheme.ActiveThemeItems)
                {
                    if (themeItemVisible.TryGetValue(lti.Description, out bool value))
                    {
                        lti.Visible = value;
                    }
                }
                // The filtering manager is told to recompute layer visibility only when theme
                // items may have changed.
                BrireLix.Spatial.VU.Filtering.Manager.UpdateLayerVisibility(layer);
            }
        }
        /// <summary>
        /// Reads every value from the layer but takes the Use flags from the arguments, so the
        /// snapshot can later be applied in part.
        /// </summary>
        public void FromLayer (Layer layer, bool useThemes = true, bool useLayers = true, bool usePublish = true)
        {
            LayerKey = layer.Key;
            Visible = layer.Visible;
            Theme = layer.CurrentTheme.Name;
            Publish = layer.Publish;

            themeItemVisible.Clear();
            foreach (var lti in layer.CurrentTheme.ActiveThemeItems)
            {
                themeItemVisible[lti.Description] = lti.Visible;
            }
            TextVisible = layer.TextVisible;

            UseLayer = useLayers;
            UseTheme = useThemes;
            UsePublish = usePublish;
        }

        public static LayerState From (Layer layer, bool useThemes = true, bool useLayers = true, bool usePublish = true)
        {
            var rv = new LayerState();
            rv.FromLayer(layer, useThemes, useLayers, usePublish);
            return rv;
        }
    }
}
