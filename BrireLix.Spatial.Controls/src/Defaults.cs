/*
 * Keeps the default layer theme and the background layer in application settings. The theme is
 * stored as its XML string and read back into a layer's current theme. Saving a background layer
 * clears the flag on every layer in the set, flags the chosen one, and stores its XML and path.
 * Loading rebuilds a layer from that XML. It then flags and returns the set's layer with the same
 * key, or, when there is none, inserts the rebuilt layer at the front of the set.
 */
using System.Xml;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls;

namespace BrireLix.Spatial.Controls
{
    public static class Defaults
    {

        public static void SetLayerThemeDefaults(Layer layer)
        {
            string strDefLayerTheme = BrireLix.Spatial.Controls.Properties.Settings.Default.DefaultLayerThemeXML;
            // An empty setting leaves the layer's theme unchanged; malformed XML makes LoadXml
            // throw.
            if (strDefLayerTheme != "")
            {
                var xd = new XmlDocument();
                xd.LoadXml(strDefLayerTheme);
                layer.CurrentTheme.ReadXML(xd.DocumentElement);
            }

        }

        public static void SaveLayerThemeDefaults(LayerTheme theme)
        {
            // The stored string is what SetLayerThemeDefaults later parses as XML.
            Properties.Settings.Default.DefaultLayerThemeXML = theme.ToString();
            Properties.Settings.Default.Save();
        }

        public static void SaveBackgroundLayer(Layer layer, LayerSet layerSet)
        {
            //Turn off all other background settings
            foreach (Layer l in layerSet)
            {
                // Clearing every layer first leaves at most one flagged layer, including when the
                // chosen layer is already in the set.
                l.IsBackgroundLayer = false;
            }
            //Create the new background layer
            if (layer != null)
            {
                layer.IsBackgroundLayer = true;
                BrireLix.Spatial.Controls.Properties.Settings.Default.BackgroundLayer = layer.ToString(false);
                BrireLix.Spatial.Controls.Properties.Settings.Default.BackgroundLayerPath = layer.Path;
            }
            else
            {
                // A null layer blanks both settings, so LoadBackgroundLayer then returns null.
                BrireLix.Spatial.Controls.Properties.Settings.Default.BackgroundLayer = string.Empty;
                BrireLix.Spatial.Controls.Properties.Settings.Default.BackgroundLayerPath = string.Empty;
            }

            BrireLix.Spatial.Controls.Properties.Settings.Default.Save();
        }

        public static Layer LoadBackgroundLayer(SceneManager engine)
        {
            string strLayer = BrireLix.Spatial.Controls.Properties.Settings.Default.BackgroundLayer;
            // Blank or whitespace-only settings mean there is no background layer, and null is
            // returned.
            if (!string.IsNullOrWhiteSpace(strLayer))
            {
                var xd = new XmlDocument();
                xd.LoadXml(strLayer);
                var layer = new Layer(engine);
                layer.ReadXML(xd.DocumentElement);
                // A layer already in the set with the same key wins, and the freshly parsed copy
                // is discarded.
                var currentLayer = engine.LayerSet.Lookup(layer.Key);
                if (currentLayer == null)
                {
                    //Currently the background must reside in the layerset, as the core rendering code uses the position in the baseline to infer sequence
                    //Temporarily insert it into the layerset so that the core engine renders it first
                    layer.IsBackgroundLayer = true;
                    // The path comes from its own setting, not from the stored layer XML.
                    layer.Path = BrireLix.Spatial.Controls.Properties.Settings.Default.BackgroundLayerPath;
                    engine.LayerSet.Insert(0, layer, true);
                    //Copy the baseline from the underlying layer to the background.. this will prevent the core rendering engine from repopulating the grids
                    layer.SetBaseline(false);
                    return layer;
                }
                else
                {
                    currentLayer.IsBackgroundLayer = true;
                    return currentLayer;
                }
            }
            return null;
        }

    }

}
