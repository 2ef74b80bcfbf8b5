/*
 * Handlers on the layer-properties control edit the current layer's theme list and its image
 * drapes, and nested palette hosts turn groups of control settings or layer mappings into an XML
 * string plus a preview image and back. Theme handlers change currentLayer.Themes in place and
 * then rebind filterGrid, setting DataSource to null first so the grid rereads the reordered list.
 * Drape handlers load georeferenced images through ImageFileLayerLoader into Layer.DrapeSet,
 * remove or clear them, and save one back as a PNG with a world file. Each palette host holds the
 * owning control; GetValues fills a PalletteItem's Xml and Image from the current state, and
 * SetValues parses Xml back, reporting any exception as false. Three of the GetValues methods call
 * RebuildImageMapFromGrid before writing, so grid edits reach the layer first.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using BrireLix.Spatial.Controls.Pallette;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.ViewRenderer;
using DevExpress.XtraEditors.Controls;
using BrireLix.Spatial;

namespace BrireLix.Spatial.Controls
{

    public partial class ucLayerProperties : UserControl
    {

        /// <summary>
        /// toIndex is a position in the list as it was before the removal, so the theme ends up
        /// just before the item that sat at toIndex. Example with A,B,C,D moving 0 to 3: removing A
        /// gives B,C,D, toIndex drops to 2, and inserting gives B,C,A,D.
        /// </summary>
        private void MoveTheme(int fromIndex, int toIndex)
        {
            LayerTheme theme = this.currentLayer.Themes[fromIndex];
            this.currentLayer.Themes.RemoveAt(fromIndex);
            // Removing at fromIndex shifts every later item left by one, so a target after the
            // source must shift too; a target before it is unaffected.
            if (toIndex > fromIndex) toIndex--;
            this.currentLayer.Themes.Insert(toIndex, theme);
            // Clearing DataSource before reassigning the same list makes the grid rebuild its
            // rows; reassigning the same instance alone may not show the new order.
            this.filterGrid.DataSource = (object)null;
            this.filterGrid.DataSource = (object)this.currentLayer.Themes;
        }
        /// <summary>
        /// Walks the exception chain from the loader's Error through each InnerException, so the
        /// outermost message comes first. Each message is followed by a newline, the last one
        /// included; with no error the result is an empty string.
        /// </summary>
        private string GetLoaderErrors()
        {
            StringBuilder builder = new StringBuilder();
            for (System.Exception error = this.currentLayer.Loader.Error; error != null; error = error.InnerException)
            {
                builder.Append(error.Message);
                builder.Append(Environment.NewLine);
            }
            return builder.ToString();
        }
        private void SortThemesAscending(object sender, EventArgs e)
        {
            // Sorts the list in place by Name using string.CompareTo, then rebinds the grid the
            // same way MoveTheme does.
            this.currentLayer.Themes.Sort((System.Comparison<BrireLix.Spatial.VU.LayerTheme>)((x, y) => x.Name.CompareTo(y.Name)));
            this.filterGrid.DataSource = (object)null;
            this.filterGrid.DataSource = (object)this.currentLayer.Themes;
        }
        private void SortThemesDescending(object sender, EventArgs e)
        {
            // Swapping the comparison arguments reverses the order, giving Z to A by Name.
            this.currentLayer.Themes.Sort((System.Comparison<BrireLix.Spatial.VU.LayerTheme>)((x, y) => y.Name.CompareTo(x.Name)));
            this.filterGrid.DataSource = (object)null;
            this.filterGrid.DataSource = (object)this.currentLayer.Themes;
        }
        /// <summary>
        /// The selected themes are collected into a list before anything is removed, so the grid's
        /// row handles are read while they still match the unchanged list.
        /// </summary>
        private void RemoveSelectedThemes2(object sender, EventArgs e)
        {
            int[] selectedRows = this.filterGridView.GetSelectedRows();
            List<BrireLix.Spatial.VU.LayerTheme> themes = new List<BrireLix.Spatial.VU.LayerTheme>();
            foreach (int rowHandle in selectedRows)
            {
                themes.Add(this.filterGridView.GetRow(rowHandle) as BrireLix.Spatial.VU.LayerTheme);
            }
            // The guard runs before the confirmation and refuses any removal that would leave the
            // layer with no theme. Example: 3 themes with 3 selected gives 3 - 3 = 0, which is
            // below 1, so nothing is removed; with 2 selected, 1 remains and the removal may go
            // ahead.
            if (this.currentLayer.Themes.Count - themes.Count < 1)
            {
                MessageBox.Show("You need to have at least 1 theme assigned on each layer.", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Only Yes continues; No, Cancel or closing the box leaves the themes untouched.
            if (MessageBox.Show("Are you sure that you want to remove the selected themes?", string.Empty, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation) != DialogResult.Yes)
            {
                return;
            }
            foreach (BrireLix.Spatial.VU.LayerTheme theme in themes)
            {
                this.currentLayer.Themes.Remove(theme);
            }
            // The removed theme may have been the current one, so the first remaining theme
            // becomes current; the count guard above is what keeps index 0 present.
            this.currentLayer.CurrentTheme = this.currentLayer.Themes[0];
            this.PopulateStyleControls();
        }
        /// <summary>
        /// Lets the user pick an image file, reads it together with its placement and projection,
        /// and appends it to the layer's drape set as a new DrapeItem.
        /// </summary>
        private void AddImageDrape(object sender, EventArgs e)
        {

            // The filter begins with one combined entry listing every pattern, followed by one
            // entry per pattern whose label and pattern are the same text. Example with patterns
            // *.png and *.tif: "All supported images|*.png;*.tif|*.png|*.png|*.tif|*.tif".
            OpenFileDialog dialog = new OpenFileDialog()
            {
                AddExtension = true,
                CheckFileExists = true,
                CheckPathExists = true,
                Filter = "All supported images|" +
                string.Join(";", BrireLix.Spatial.LayerLoaders.ImageFileLayerLoader.ImageFilePatterns)
                + "|" + string.Join("|", System.Linq.Enumerable.Select(BrireLix.Spatial.LayerLoaders.ImageFileLayerLoader.ImageFilePatterns, pattern => pattern + "|" + pattern))
            };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    (Image3D image, string projection) = BrireLix.Spatial.LayerLoaders.ImageFileLayerLoader.GetImage(dialog.FileName);
                    // The drape takes the projection WKT, the file name without its folder, and
                    // the image's location and 3D axis vectors, which give its placement in the
                    // view.
                    BrireLix.Spatial.ViewRenderer.DrapeItem drape = new BrireLix.Spatial.ViewRenderer.DrapeItem()
                    {
                        Image = image.Image as Image,
                        ProjectionWKT = projection,
                        Name = Path.GetFileName(dialog.FileName),
                        Location = image.Location,
                        Vx = image.Vx3D,
                        Vy = image.Vy3D
                    };
                    // The drape is added only after GetImage returned without an exception; any
                    // failure skips this line and shows the exception message instead.
                    Layer.DrapeSet.Add(drape);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "OnImageDropUrl", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// Removes every selected drape after a confirmation; with nothing selected it returns
        /// without asking.
        /// </summary>
        private void RemoveSelectedDrapes(object sender, EventArgs e)
        {
            int[] selectedRows = this.drapeGridView.GetSelectedRows();
            List<BrireLix.Spatial.ViewRenderer.DrapeItem> drapes = new List<BrireLix.Spatial.ViewRenderer.DrapeItem>();
            foreach (int rowHandle in selectedRows)
            {
                drapes.Add(this.drapeGridView.GetRow(rowHandle) as BrireLix.Spatial.ViewRenderer.DrapeItem);
            }
            if (drapes.Count > 0)
            {
                // The caption includes the count, for example "You have selected 3 to clear"; any
                // answer but Yes leaves the drape set unchanged.
                if (MessageBox.Show("Are you sure that you want to delete all the selected images?", string.Format("You have selected {0} to clear", drapes.Count), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                    return;
                // The items are taken from the grid first and removed from Layer.DrapeSet
                // afterwards, so removals cannot shift the row handles still being read.
                foreach (BrireLix.Spatial.ViewRenderer.DrapeItem drape in drapes.ToList())
                {
                    Layer.DrapeSet.Remove(drape);
                }

            }
        }

        private void ClearDrapes(object sender, EventArgs e)
        {
            // Empties the drape set in one call and, unlike RemoveSelectedDrapes, asks for no
            // confirmation.
            Layer.DrapeSet.Clear();
        }
        /// <summary>
        /// Acts on the focused row only, not the whole selection; the pattern match skips
        /// everything when the focused row is not a DrapeItem.
        /// </summary>
        private void SaveSelectedDrape(object sender, EventArgs e)
        {
            if (this.drapeGridView.GetFocusedRow() is DrapeItem drape)
            {
                SaveFileDialog dialog = new SaveFileDialog() { Filter = "PNG Image (*.PNG)|*.png" };
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // The PNG is written first and the world file second, so a failure in the
                        // second step leaves the PNG on disk while the message box reports the
                        // error.
                        drape.Image.Save(dialog.FileName, ImageFormat.Png);
                        // The drape's Location, Vx and Vy are wrapped in an Image3D because
                        // WriteWorldFile takes its placement from that type, the reverse of how
                        // AddImageDrape read them.
                        BrireLix.Spatial.LayerLoaders.ImageFileLayerLoader.WriteWorldFile(
                        new Image3D() { BasePoint3D = drape.Location, Vx3D = drape.Vx, Vy3D = drape.Vy }, dialog.FileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "OnImageDropUrl", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Orders theme items by NumberMapped, smallest first. Example: 2 against 5 gives -1, 5
        /// against 2 gives 1, and equal values give 0.
        /// </summary>
        private sealed class LayerThemeItemComparer : System.Collections.Generic.IComparer<BrireLix.Spatial.VU.LayerThemeItem>
        {
            public LayerThemeItemComparer()
            {
            }
            public int Compare(LayerThemeItem first, LayerThemeItem second)
            {
                if (first.NumberMapped < second.NumberMapped)
                    return -1;
                else
                {
                    if (first.NumberMapped > second.NumberMapped)
                        return 1;
                    else
                        return 0;
                }

            }
        }

        /// <summary>
        /// Stores and restores the whole current theme of the owner's layer. Extension and Name
        /// return the same "*.SCH" text.
        /// </summary>
        private sealed class ImagePaletteHost : BrireLix.Spatial.Controls.Pallette.IPallet
        {

            /// <summary>
            /// Set once by the constructor; every read and write in this host goes through this
            /// control and its Layer.
            /// </summary>
            private ucLayerProperties owner;
            public ImagePaletteHost(ucLayerProperties owner)
            {
                this.owner = owner;
            }
            public string Extension
            {
                get { return "*.SCH"; }
            }
            public string Name
            {
                get { return "*.SCH"; }
            }
            public void GetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                StringBuilder builder = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(builder))
                {
                    // The theme writes itself into the string-backed writer, so Xml holds the
                    // theme's full XML as produced by WriteXML with true.
                    owner.Layer.CurrentTheme.WriteXML(writer, true);
                    writer.Close();
                }
                item.Xml = builder.ToString();
                // The preview is a 250 by 32 image drawn from the owner's state.
                item.Image = RenderSplitLegend(owner, 250, 32);
            }
            public bool SetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                try
                {
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(item.Xml);
                    XmlElement root = document.DocumentElement;
                    // The parsed root goes straight into the current theme, and the style controls
                    // are then refilled so they show the loaded values.
                    owner.Layer.CurrentTheme.ReadXML(root, false);
                    owner.PopulateStyleControls();
                    return true;
                }
                catch
                {
                    return false;
                }

            }
        }

        /// <summary>
        /// Saves and restores the node falloff settings: two combo indices, two check boxes, a
        /// distance and two images with their paths, all held on the owner's controls.
        /// </summary>
        private sealed class ImageSettingsPallet : BrireLix.Spatial.Controls.Pallette.IPallet
        {

            private ucLayerProperties owner;
            public ImageSettingsPallet(ucLayerProperties owner)
            {
                this.owner = owner;
            }
            public string Extension
            {
                get { return "*.SNODE"; }
            }
            public string Name
            {
                get { return "Node Falloff (*.SNODE)"; }
            }
            public void GetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                StringBuilder builder = new StringBuilder();
                // Folds pending grid edits into the layer's image map before the values are
                // written.
                owner.RebuildImageMapFromGrid();
                using (XmlWriter w = XmlWriter.Create(builder))
                {
                    // The element names written here (NodeFalloff, Mask, NodeImage) and the
                    // attribute names must match the ones SetValues reads, or a saved item loads
                    // back with defaults.
                    w.WriteStartElement("NodeFalloff");
                    w.WriteAttributeString("DisplayMode", owner.chartComboFour.SelectedIndex.ToString());
                    w.WriteAttributeString("FalloffMode", owner.chartComboThree.SelectedIndex.ToString());
                    w.WriteAttributeString("BackRender", owner.chartCheckFour.Checked.ToString());
                    w.WriteAttributeString("FrontRender", owner.chartCheckThree.Checked.ToString());
                    w.WriteAttributeString("Distance", owner.chartSpinThree.Value.ToString());
                    w.WriteStartElement("Mask");
                    // Each image is written with its path through ImageWrapper, nested inside its
                    // own named element so SetValues can find it with SelectSingleNode.
                    new ImageWrapper(owner.chartPictureTwo.Image, owner.chartTextBoxTwo.Text).WriteXML(w, true);

                    w.WriteEndElement();
                    w.WriteStartElement("NodeImage");
                    new ImageWrapper(owner.chartPictureOne.Image, owner.chartTextBox.Text).WriteXML(w, true);

                    w.WriteEndElement();
                    w.WriteEndElement();
                }

                item.Xml = builder.ToString();
                item.Image = RenderPatternLegend(owner, 200, 32);
            }
            public bool SetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                try
                {
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(item.Xml);
                    XmlElement root = document.DocumentElement;
                    // A missing attribute falls back to -1 for the combo indices, false for the
                    // check boxes and 0 for the distance.
                    owner.chartComboFour.SelectedIndex = XmlHelper.AttributeInt(root, "DisplayMode", -1);
                    owner.chartComboThree.SelectedIndex = XmlHelper.AttributeInt(root, "FalloffMode", -1);
                    owner.chartCheckFour.Checked = XmlHelper.AttributeBool(root, "BackRender", false);
                    owner.chartCheckThree.Checked = XmlHelper.AttributeBool(root, "FrontRender", false);
                    owner.chartSpinThree.Value = XmlHelper.AttributeInt(root, "Distance", 0);
                    XmlNode maskNode = root.SelectSingleNode("Mask");
                    // A missing Mask or NodeImage element leaves that picture and its text box as
                    // they were, rather than clearing them.
                    if (maskNode != null)
                    {
                        ImageWrapper wrapper = new ImageWrapper();
                        wrapper.ReadXML(maskNode);
                        owner.chartTextBoxTwo.Text = wrapper.Path;
                        owner.chartPictureTwo.Image = wrapper.Image;
                    }

                    XmlNode imageNode = root.SelectSingleNode("NodeImage");
                    if (imageNode != null)
                    {
                        ImageWrapper wrapper = new ImageWrapper();
                        wrapper.ReadXML(imageNode);
                        owner.chartTextBox.Text = wrapper.Path;
                        owner.chartPictureOne.Image = wrapper.Image;
                    }


                    return true;
                }
                catch
                {
                    return false;
                }

            }
        }

        /// <summary>
        /// Saves and restores the layer's image map, in which each rule string is the key of a
        /// theme item with its own image and visibility.
        /// </summary>
        private sealed class DictionaryPaletteHost : BrireLix.Spatial.Controls.Pallette.IPallet
        {

            private ucLayerProperties owner;
            public DictionaryPaletteHost(ucLayerProperties owner)
            {
                this.owner = owner;
            }
            public string Extension
            {
                get { return "*.SIMGMAP"; }
            }
            public string Name
            {
                get { return "Map Themes (*.SIMGMAP)"; }
            }
            public void GetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                StringBuilder builder = new StringBuilder();
                owner.RebuildImageMapFromGrid();
                using (XmlWriter writer = XmlWriter.Create(builder))
                {
                    writer.WriteStartElement("ImageMap");
                    // One Map element is written per entry, with the key as Rule, the Visible
                    // flag, and the item's ImageWrapper XML inside the same element.
                    foreach (var entry in owner.Layer.ImageMap)
                    {
                        writer.WriteStartElement("Map");
                        writer.WriteAttributeString("Rule", entry.Key);
                        writer.WriteAttributeString("Visible", entry.Value.Visible.ToString());
                        entry.Value.ImageWrapper.WriteXML(writer, true);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                item.Xml = builder.ToString();
                item.Image = RenderDictionaryLegend(owner.Layer.ImageMap, 200, 32);
            }
            public bool SetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                try
                {
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(item.Xml);
                    // The XML is parsed and the Map nodes selected before the map is cleared, so a
                    // string that fails to parse returns false with the existing map untouched.
                    var nodes = document.DocumentElement.SelectNodes("Map");
                    owner.Layer.ImageMap.Clear();
                    foreach (XmlNode node in nodes)
                    {
                        LayerThemeItem themeItem = new LayerThemeItem(owner.Layer);
                        themeItem.ImageWrapper = new ImageWrapper();
                        themeItem.ImageWrapper.ReadXML(node);
                        // A missing Rule gives an empty key, and the Description is set to the
                        // rule text itself.
                        themeItem.StringMapped = XmlHelper.Attribute(node, "Rule", string.Empty);
                        themeItem.Visible = XmlHelper.AttributeBool(node, "Visible", true);
                        themeItem.Description = themeItem.StringMapped;
                        // When rules repeat, the first Map element with a given rule is kept and
                        // later ones are skipped, so Add never meets a duplicate key.
                        if (!owner.Layer.ImageMap.ContainsKey(themeItem.StringMapped))
                        {
                            owner.Layer.ImageMap.Add(themeItem.StringMapped, themeItem);
                        }
                    }

                    // The grid is refilled from the rebuilt map so it shows the loaded entries.
                    this.owner.PopulateImageMapGrid();
                    return true;
                }
                catch
                {
                    return false;
                }

            }
        }
        /// <summary>
        /// Saves and restores the layer's string colour mapper through its own ToString and
        /// FromString, so the XML layout is whatever the mapper produces.
        /// </summary>
        private sealed class StringColourMapperPallet : BrireLix.Spatial.Controls.Pallette.IPallet
        {

            private ucLayerProperties owner;
            public StringColourMapperPallet(ucLayerProperties owner)
            {

                this.owner = owner;
            }
            public string Extension
            {
                get { return "*.SSM"; }
            }
            public string Name
            {
                get { return "String Mapping (*.SSM)"; }
            }
            public void GetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                item.Xml = owner.Layer.StringColourMapper.ToString();
                item.Image = RenderStringLegend(owner.Layer.StringColourMapper, 200, 32);
            }
            public bool SetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                try
                {
                    // The loaded text is read into the existing mapper object; no owner controls
                    // are refreshed afterwards.
                    owner.Layer.StringColourMapper.FromString(item.Xml);
                    return true;
                }
                catch
                {
                    return false;
                }

            }
        }

        /// <summary>
        /// Saves and restores the layer's number colour mapper, using its ToString for output and
        /// LayerTheme.ReadNumberMapper for input.
        /// </summary>
        private sealed class NumberColourMapperPallet : BrireLix.Spatial.Controls.Pallette.IPallet
        {

            private ucLayerProperties owner;
            public NumberColourMapperPallet(ucLayerProperties owner)
            {

                this.owner = owner;
            }
            public string Extension
            {
                get { return "*.SNM"; }
            }
            public string Name
            {
                get { return "Number Mapping (*.SNM)"; }
            }
            public void GetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                item.Xml = owner.Layer.NumberColourMapper.ToString();
                item.Image = RenderNumberLegend(owner.Layer.NumberColourMapper, 200, 32);
            }
            public bool SetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                try
                {
                    // A new mapper replaces the old one only when ReadNumberMapper returns; if it
                    // throws, the layer keeps its previous mapper and SetValues returns false.
                    owner.Layer.NumberColourMapper = LayerTheme.ReadNumberMapper(owner.Layer, item.Xml);
                    owner.PopulateColourMapperChoice();
                    return true;
                }
                catch
                {
                    return false;
                }

            }
        }

        /// <summary>
        /// Saves and restores the heatmap style settings, reading each value from an owner control
        /// and writing it back to the same control on load.
        /// </summary>
        private sealed class ColourStylePallet : BrireLix.Spatial.Controls.Pallette.IPallet
        {

            private ucLayerProperties owner;
            public ColourStylePallet(ucLayerProperties owner)
            {
                this.owner = owner;
            }
            public string Extension
            {
                get { return "*.SHM"; }
            }
            public string Name
            {
                get { return "Heatmap (*.SHM)"; }
            }
            public void GetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                StringBuilder builder = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(builder))
                {
                    writer.WriteStartElement("Heatmap");
                    writer.WriteAttributeString("Color", this.owner.colorPickTwo.Color.ColorToString());
                    writer.WriteAttributeString("Name", this.owner.fontComboTwo.Text);
                    // Step counts pass through an int cast first, which drops any fraction: a spin
                    // value of 7.9 is written as "7". Other numeric fields go through float, so
                    // they keep their fraction only to single precision.
                    writer.WriteAttributeString("Steps", NumberFormatter.ToString((double)(int)this.owner.chartSpinFive.Value));
                    writer.WriteAttributeString("GradientSpread", NumberFormatter.ToString((double)(float)this.owner.fontSpinThree.Value));
                    writer.WriteAttributeString("MinAltitude", NumberFormatter.ToString((double)(float)this.owner.fontSpinFour.Value));
                    writer.WriteAttributeString("MinValue", NumberFormatter.ToString((double)(float)this.owner.masterSpin.Value));
                    writer.WriteAttributeString("MaxValue", NumberFormatter.ToString((double)(float)this.owner.fontSpinTwo.Value));
                    writer.WriteAttributeString("FreeColor", this.owner.splashColorPickTwo.Color.ColorToString());
                    writer.WriteAttributeString("FreeName", this.owner.fontComboOne.Text);
                    writer.WriteAttributeString("FreeSteps", NumberFormatter.ToString((double)(int)this.owner.fontSpinOne.Value));
                    writer.WriteAttributeString("TopColor", this.owner.colorPickOne.Color.ColorToString());
                    writer.WriteAttributeString("TopSteps", NumberFormatter.ToString((double)(int)this.owner.chartSpinFour.Value));
                    writer.WriteAttributeString("Solid", this.owner.propertyCheck.Checked.ToString());
                    writer.WriteEndElement();
                }
                item.Xml = builder.ToString();
                item.Image = RenderLineLegend(this.owner, 250, 32);
            }
            public bool SetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                try
                {
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(item.Xml);
                    XmlElement root = document.DocumentElement;
                    // Values are assigned one after another, so an exception partway through
                    // leaves the earlier controls already changed while the method returns false.
                    this.owner.colorPickTwo.Color = XmlHelper.Attribute(root, "Color", string.Empty).ColorFromString();
                    this.owner.fontComboTwo.Text = XmlHelper.Attribute(root, "Name", string.Empty);
                    // Missing step counts default to 0, and missing spread, altitude and value
                    // limits default to 0.0.
                    this.owner.chartSpinFive.Value = (decimal)XmlHelper.AttributeInt(root, "Steps", 0);
                    this.owner.fontSpinThree.Value = (decimal)XmlHelper.AttributeSingle(root, "GradientSpread", 0.0f);
                    this.owner.fontSpinFour.Value = (decimal)XmlHelper.AttributeSingle(root, "MinAltitude", 0.0f);
                    this.owner.masterSpin.Value = (decimal)XmlHelper.AttributeSingle(root, "MinValue", 0.0f);
                    this.owner.fontSpinTwo.Value = (decimal)XmlHelper.AttributeSingle(root, "MaxValue", 0.0f);
                    this.owner.splashColorPickTwo.Color = XmlHelper.Attribute(root, "FreeColor", string.Empty).ColorFromString();
                    this.owner.fontComboOne.Text = XmlHelper.Attribute(root, "FreeName", string.Empty);
                    this.owner.fontSpinOne.Value = (decimal)XmlHelper.AttributeInt(root, "FreeSteps", 0);
                    this.owner.colorPickOne.Color = XmlHelper.Attribute(root, "TopColor", string.Empty).ColorFromString();
                    this.owner.chartSpinFour.Value = (decimal)XmlHelper.AttributeInt(root, "TopSteps", 0);
                    this.owner.propertyCheck.Checked = XmlHelper.AttributeBool(root, "Solid", false);
                    // The label is invalidated so it repaints with the settings just loaded.
                    this.owner.fontLabelEight.Invalidate();
                    return true;
                }
                catch
                {
                    return false;
                }

            }
        }

        /// <summary>
        /// Saves and restores the layer's heatmap colour list, one Color element per item in list
        /// order.
        /// </summary>
        private sealed class HeatMapPallet : BrireLix.Spatial.Controls.Pallette.IPallet
        {

            private ucLayerProperties owner;
            public HeatMapPallet(ucLayerProperties owner)
            {
                this.owner = owner;
            }
            public string Extension
            {
                get { return "*.SHMP"; }
            }
            public string Name
            {
                get { return "Heatmap (*.SHMP)"; }
            }
            public void GetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                StringBuilder builder = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(builder))
                {
                    writer.WriteStartElement("HeatmapPallette");
                    foreach (LayerThemeItem colourItem in this.owner.Layer.HeatMapColours)
                    {
                        writer.WriteStartElement("Color");
                        // The Rule attribute holds the item's colour, converted to an SVUColor
                        // through its ARGB value, and the description is written as the element's
                        // text content.
                        writer.WriteAttributeString("Rule", SVUColor.FromArgb(colourItem.Color.ToArgb()).ToString());
                        writer.WriteAttributeString("Visible", colourItem.Visible.ToString());
                        writer.WriteString(colourItem.Description);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                item.Xml = builder.ToString();
                item.Image = RenderListLegend(owner.Layer.HeatMapColours, 200, 32);
            }
            public bool SetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                try
                {
                    // The list is cleared before the XML is parsed, so input that fails to parse
                    // leaves the layer with an empty colour list while the method returns false.
                    owner.Layer.HeatMapColours.Clear();
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(item.Xml);
                    var nodes = document.DocumentElement.SelectNodes("Color");
                    foreach (XmlNode node in nodes)
                    {
                        BrireLix.Spatial.VU.LayerThemeItem colourItem = new BrireLix.Spatial.VU.LayerThemeItem(this.owner.Layer);
                        {
                            // A missing or unreadable Rule falls back to red; a missing Visible
                            // counts as visible and a missing text gives an empty description.
                            colourItem.Color = XmlHelper.AttributeSVUColor(node, "Rule", SVUColor.Red).Color();
                            colourItem.Visible = XmlHelper.AttributeBool(node, "Visible", true);
                            colourItem.Description = XmlHelper.InnerText(node, string.Empty, string.Empty);
                        }
                        owner.Layer.HeatMapColours.Add(colourItem);
                    }
                    return true;
                }
                catch
                {
                    return false;
                }

            }
        }

        /// <summary>
        /// Saves and restores the tile set options: three check boxes plus a mask image and a tile
        /// image, each with its path.
        /// </summary>
        private sealed class OptionsPallet : BrireLix.Spatial.Controls.Pallette.IPallet
        {

            private ucLayerProperties owner;
            public OptionsPallet(ucLayerProperties owner)
            {
                this.owner = owner;
            }
            public string Extension
            {
                get { return "*.STS"; }
            }
            public string Name
            {
                get { return "TileSet (*.STS)"; }
            }
            public void GetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                StringBuilder builder = new StringBuilder();
                // Folds pending grid edits into the layer's image map before writing, as
                // ImageSettingsPallet does.
                owner.RebuildImageMapFromGrid();
                using (XmlWriter writer = XmlWriter.Create(builder))
                {
                    writer.WriteStartElement("TileSet");
                    writer.WriteAttributeString("Active", this.owner.chartCheckSeven.Checked.ToString());
                    writer.WriteAttributeString("Shift", this.owner.chartCheckFive.Checked.ToString());
                    writer.WriteAttributeString("Loop", this.owner.chartCheckSix.Checked.ToString());
                    writer.WriteStartElement("Mask");
                    // The mask and tile images sit in their own Mask and TileImage elements, the
                    // names SetValues looks up when reading.
                    new ImageWrapper(this.owner.chartPictureFour.Image, this.owner.chartTextBoxFive.Text).WriteXML(writer, true);
                    writer.WriteEndElement();
                    writer.WriteStartElement("TileImage");
                    new ImageWrapper(this.owner.chartPictureThree.Image, this.owner.chartTextBoxFour.Text).WriteXML(writer, true);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                item.Xml = builder.ToString();
                item.Image = RenderImageLegend(this.owner, 200, 32);
            }
            public bool SetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                try
                {
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(item.Xml);
                    XmlElement root = document.DocumentElement;
                    // Missing flags default to false; a missing Mask or TileImage element leaves
                    // that picture and its path text as they were.
                    this.owner.chartCheckSeven.Checked = XmlHelper.AttributeBool(root, "Active", false);
                    this.owner.chartCheckFive.Checked = XmlHelper.AttributeBool(root, "Shift", false);
                    this.owner.chartCheckSix.Checked = XmlHelper.AttributeBool(root, "Loop", false);
                    XmlNode maskNode = root.SelectSingleNode("Mask");
                    if (maskNode != null)
                    {
                        ImageWrapper wrapper = new ImageWrapper();
                        wrapper.ReadXML(maskNode);
                        this.owner.chartTextBoxFive.Text = wrapper.Path;
                        this.owner.chartPictureFour.Image = wrapper.Image;
                    }

                    XmlNode imageNode = root.SelectSingleNode("TileImage");
                    if (imageNode != null)
                    {
                        ImageWrapper wrapper = new ImageWrapper();
                        wrapper.ReadXML(imageNode);
                        this.owner.chartTextBoxFour.Text = wrapper.Path;
                        this.owner.chartPictureThree.Image = wrapper.Image;
                    }


                    return true;
                }
                catch
                {
                    return false;
                }

            }
        }

        private sealed partial class ComposedLegendPaletteHost : BrireLix.Spatial.Controls.Pallette.IPallet
        {

            private ucLayerProperties owner;
            public ComposedLegendPaletteHost(ucLayerProperties owner)
            {
                this.owner = owner;
            }
            public string Extension
            {
                get { return "*.SV"; }
            }
            public string Name
            {
                get { return "Value Mapping (*.SV)"; }
            }
            /// <summary>
            /// Writes a Value element with colour, range and step settings, and a nested Font
            /// element copied from the label's font and fore colour.
            /// </summary>
            public void GetValues(BrireLix.Spatial.Controls.Pallette.PalletteItem item)
            {
                StringBuilder builder = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(builder))
                {
                    writer.WriteStartElement("Value");
                    writer.WriteAttributeString("FreeColor", this.owner.colorPickThree.Color.ColorToString());
                    // These spin values go to NumberFormatter unchanged, without the int or float
                    // casts used in ColourStylePallet, so their full value is kept.
                    writer.WriteAttributeString("Maximum", NumberFormatter.ToString(this.owner.dataScaleSpin.Value));
                    writer.WriteAttributeString("Minimum", NumberFormatter.ToString(this.owner.splashSpin.Value));
                    writer.WriteAttributeString("FreeSteps", NumberFormatter.ToString(this.owner.dataSizeSpin.Value));
                    writer.WriteAttributeString("BackColor", this.owner.splashColorPick.Color.ColorToString());
                    writer.WriteStartElement("Font");
                    writer.WriteAttributeString("Name", this.owner.generalLabelThree.Font.Name);
                    writer.WriteAttributeString("Size", NumberFormatter.ToString(this.owner.generalLabelThree.Font.Size));
                    writer.WriteAttributeString("Italic", this.owner.generalLabelThree.Font.Italic.ToString());
                    writer.WriteAttributeString("Bold", this.owner.generalLabelThree.Font.Bold.ToString());
                    writer.WriteAttributeString("Underline", this.owner.generalLabelThree.Font.Underline.ToString());
                    writer.WriteAttributeString("ForeColor", this.owner.generalLabelThree.ForeColor.ColorToString());
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                item.Xml = builder.ToString();
                // The preview is 250 by 32, drawn from the owner's state.
                item.Image = RenderComposedLegend(this.owner, 250, 32);
            }
        }
    }
}
