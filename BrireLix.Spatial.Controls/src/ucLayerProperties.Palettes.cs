/*
 * Holds the panel's fixed tables of layer loaders and chart providers, a few helper types, and a
 * set of IPallet implementations that turn parts of the panel's current state into reusable
 * presets and back. Each pallet keeps a reference to the owning panel. GetValues reads the panel's
 * Layer or its controls, writes them as an XML string through an XmlWriter over a StringBuilder,
 * and attaches a preview image from one of the panel's swathe helpers. SetValues parses such a
 * string, pushes the values back onto the layer or controls, calls the panel's matching refresh
 * method where there is one, and turns any exception into a false return. Values are applied one
 * by one as they are read, so a failure part way leaves the earlier ones already changed.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BrireLix.Spatial.Controls.Pallette;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerProperties : UserControl
    {
        #region Loaders and Chart Providers

        /// <summary>
        /// One instance of every loader, held in a static array, so all panels share the same
        /// loader objects and any state a loader keeps is shared between them.
        /// </summary>
        private static ILayerLoader[] StandardLoaders =
        {
            new SqlLayerLoader(),
            new SqliteLayerLoader(),
            new SqliteTileLayerLoader(),
            new OracleLayerLoader(),
            new CsvLayerLoader(),
            new AvroFileLayerLoader(),
            new XyzLayerLoader(),
            new ShapeFileLayerLoader(),
            new MapFileLayerLoader(),
            new SurpacFileLayerLoader(),
            new DataminePointFileLayerLoader(),
            new DatamineStringFileLayerLoader(),
            new DatamineWireframeFileLayerLoader(),
            new DatamineBlockModelLayerLoader(),
            new DXFLayerLoader(),
            new DWGFileLayerLoader(),
            new DGNFileLayerLoader(),
            new GRDFileLayerLoader(),
            new MsAccessLayerLoader(),
            new ImageFileLayerLoader(),
            new DBaseFileDataLoader(),
            new OleDBLayerLoader(),
            new JSLayerLoader(),
            new PSLayerLoader(),
            new NullLayerLoader(),
            new SVUFileLayerLoader(),
            new KmlFileLayerLoader(),
            new LandXmlLayerLoader(),
            new BingLayerLoader(),
            new GoogleLayerLoader(),
            new WebTileLayerLoader(),
            new OpenStreetMapsLayerLoader(),
            new WMSLayerLoader(),
            new SurferGridLayerLoader(),
            new ModelMakerPointFileLayerLoader(),
            new ModelMakerDTMFileLayerLoader(),
            new ExternalExcelLayerLoader(),
            new WhittleBlockModelLayerLoader(),
            new PostgreSQLLayerLoader(),
            new VDrawLayerLoader(),
            new OffFileLayerLoader(),
            new ObjFileLayerLoader(),
            new HsfFileLayerLoader(),
            new LasFileLayerLoader(),
            new LogASCIILayerLoader(),
            new RowSetLayerLoader(),
            new GeoJsonFileLayerLoader(),
            new GpxLayerLoader()
        };

        /// <summary>
        /// The two chart displays available to the panel, likewise static and shared by every
        /// instance.
        /// </summary>
        private static IChartProvider[] ChartProviders =
        {
            new BarChartDisplay(),
            new PieChartDisplay()
        };

        #endregion

        #region Helper Classes

        /// <summary>
        /// Holds a format string with its description; it only stores the two values passed to its
        /// constructor and checks neither.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private class TextFormatItem
        {
            public TextFormatItem(string fmt, string desc)
            {
                Format = fmt;
                Description = desc;
            }

            public string Format { get; set; }

            public string Description { get; set; }
        }

        /// <summary>
        /// Orders theme items by NumberMapped, smallest first; equal values return 0, and since
        /// List.Sort is not stable, ties end up in no particular order. A null item throws
        /// NullReferenceException.
        /// </summary>
        private class NumberMapComparer : IComparer<LayerThemeItem>
        {
            public int Compare(LayerThemeItem x, LayerThemeItem y)
            {
                if (x.NumberMapped < y.NumberMapped) return -1;
                if (x.NumberMapped > y.NumberMapped) return 1;
                return 0;
            }
        }

        #endregion

        #region Palette
        #region Compact Palette Extra Chars

        /// <summary>
        /// Walks through symbol characters one font at a time, producing strings made of font name,
        /// size and character code joined by commas, and returns null once every font has been
        /// used.
        /// </summary>
        private class SymbolCharIterator
        {
            private int currFont;
            /// <summary>
            /// NextChar increments before it returns, so the first call yields 34 for the first
            /// font, while each later font starts at 33 after the wrap.
            /// </summary>
            private int currInd = 33;
            private string fontSize = "14pt";

            private string[] fonts =
            {
                "Wingdings",
                "Wingdings 2",
                "Wingdings 3",
                "Webdings"
            };

            /// <summary>
            /// Replacing the array mid-iteration takes effect on the next call; a shorter array can
            /// end the sequence early because currFont is compared against the new length.
            /// </summary>
            public string[] Fonts
            {
                get { return fonts; }
                set { fonts = value; }
            }

            /// <summary>
            /// The size text is put into each returned string exactly as given, without any check.
            /// </summary>
            public string FontSize
            {
                get { return fontSize; }
                set { fontSize = value; }
            }

            /// <summary>
            /// Example: after Wingdings has returned code 255, the next call resets to 33 and moves
            /// to Wingdings 2, giving "Wingdings 2,14pt,33". Once Webdings passes 255, currFont
            /// becomes 4, past the array, and because currFont never goes down, this and every
            /// later call return null.
            /// </summary>
            public string NextChar()
            {
                if (currInd == 255)
                {
                    currInd = 33;
                    currFont++;
                }
                else
                {
                    currInd++;
                }

                if (currFont >= fonts.Length) return null;
                return fonts[currFont] + "," + fontSize + "," + currInd;
            }
        }
        #endregion
        #region Pallette Definitions
        /// <summary>
        /// Saves and restores the layer's StringColourMapper, using the mapper's own string form as
        /// the preset XML.
        /// </summary>
        private class ThematicColourTextPallete : IPallet
        {
            private readonly ucLayerProperties lp;

            public ThematicColourTextPallete(ucLayerProperties layP)
            {
                lp = layP;
            }

            #region IPallet Members

            public string Extension => "ThemeColourText";

            public string Name => "Thematic Colours Text";

            /// <summary>
            /// The XML and the preview both come from the same mapper object, so they describe the
            /// same state.
            /// </summary>
            public void GetValues(PalletteItem item)
            {
                item.Xml = lp.Layer.StringColourMapper.ToString();
                item.Image = GetSwathe(lp.Layer.StringColourMapper, 200, 32);
            }

            public bool SetValues(PalletteItem item)
            {
                try
                {
                    // FromString updates the existing mapper object in place rather than replacing
                    // it; any exception it throws becomes a false return.
                    lp.Layer.StringColourMapper.FromString(item.Xml);
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            #endregion
        }

        /// <summary>
        /// Saves and restores the layer's NumberColourMapper; unlike the text mapper, restoring
        /// builds a new mapper and swaps it in.
        /// </summary>
        private class ThematicColourNumberPallete : IPallet
        {
            private readonly ucLayerProperties lp;

            public ThematicColourNumberPallete(ucLayerProperties layP)
            {
                lp = layP;
            }

            #region IPallet Members

            public string Extension => "ThemeColourNumber";

            public string Name => "Thematic Colours Numbers";

            public void GetValues(PalletteItem item)
            {
                item.Xml = lp.Layer.NumberColourMapper.ToString();
                item.Image = GetSwathe(lp.Layer.NumberColourMapper, 200, 32);
            }

            public bool SetValues(PalletteItem item)
            {
                try
                {
                    // The new mapper is assigned only after ReadNumberMapper returns, so if
                    // parsing throws, the layer keeps its previous mapper and the controls are
                    // left alone.
                    lp.Layer.NumberColourMapper = LayerTheme.ReadNumberMapper(lp.Layer, item.Xml);
                    // Runs only once the new mapper is in place, so the controls are refreshed
                    // after a successful swap and never after a failed read.
                    lp.UpdateControlsBasedOnNumberMapper();
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            #endregion
        }

        /// <summary>
        /// Saves and restores Layer.HeatMapColours as a heatmap element that holds one colour
        /// element per entry, in list order.
        /// </summary>
        private class ThematicHeatMapPallete : IPallet
        {
            private readonly ucLayerProperties lp;

            public ThematicHeatMapPallete(ucLayerProperties layP)
            {
                lp = layP;
            }

            #region IPallet Members

            public string Extension => "ThemeHeatMap";

            public string Name => "Thematic Heatmap colours";

            public void GetValues(PalletteItem item)
            {
                var sb = new StringBuilder();
                using (var xo = XmlWriter.Create(sb))
                {
                    xo.WriteStartElement("heatmap");
                    foreach (var tcl in lp.Layer.HeatMapColours)
                    {
                        xo.WriteStartElement("colour");
                        // The colour goes through SVUColor by its ARGB value, so the attribute
                        // uses SVUColor's string form, which AttributeSVUColor reads back on
                        // restore; visibility is written with bool.ToString, giving True or False.
                        xo.WriteAttributeString("value", SVUColor.FromArgb(tcl.Color.ToArgb()).ToString());
                        xo.WriteAttributeString("visible", tcl.Visible.ToString());
                        // The description becomes the element's text content, and XmlWriter
                        // escapes any markup characters in it.
                        xo.WriteString(tcl.Description);
                        xo.WriteEndElement();
                    }

                    xo.WriteEndElement();
                }

                // The StringBuilder is read only after the using block has disposed the writer,
                // which flushes it; reading it inside the block could give incomplete XML. Every
                // GetValues here keeps this order.
                item.Xml = sb.ToString();
                item.Image = GetSwathe(lp.Layer.HeatMapColours, 200, 32);
            }

            public bool SetValues(PalletteItem item)
            {
                try
                {
                    // The list is emptied before the XML is parsed, so if LoadXml or a later step
                    // throws, the layer is left with no entries or with only those added before
                    // the exception.
                    lp.Layer.HeatMapColours.Clear();
                    var xd = new XmlDocument();
                    xd.LoadXml(item.Xml);
                    // Only direct colour children of the root are taken and other elements are
                    // ignored; an empty heatmap element leaves the list empty.
                    foreach (XmlNode xn in xd.DocumentElement.SelectNodes("colour"))
                    {
                        // Missing attributes fall back to red and visible, so a bare colour
                        // element still adds an entry.
                        lp.Layer.HeatMapColours.Add(new LayerThemeItem(lp.Layer)
                            {
                                Color = ColourExtensions.Color(XmlHelper.AttributeSVUColor(xn, "value", SVUColor.Red)),
                                Visible = XmlHelper.AttributeBool(xn, "visible", true),
                                Description = XmlHelper.InnerText(xn, "", "")
                            }
                        );
                    }

                    return true;
                }
                catch
                {
                    return false;
                }
            }

            #endregion
        }

        /// <summary>
        /// Saves and restores Layer.ImageMap, a keyed collection of theme items that each carry an
        /// image, as an imagemap element with one entry per key.
        /// </summary>
        private class ThematicImagePallete : IPallet
        {
            private readonly ucLayerProperties lp;

            public ThematicImagePallete(ucLayerProperties layP)
            {
                lp = layP;
            }

            #region IPallet Members

            public string Extension => "ThemeImageMap";

            public string Name => "Thematic Image map";

            public void GetValues(PalletteItem item)
            {
                var sb = new StringBuilder();
                // Called before the map is enumerated, so the XML written reflects the map as it
                // stands after LoadThemeFromImageMap has run.
                lp.LoadThemeFromImageMap();
                using (var xo = XmlWriter.Create(sb))
                {
                    xo.WriteStartElement("imagemap");
                    foreach (var d in lp.Layer.ImageMap)
                    {
                        xo.WriteStartElement("entry");
                        xo.WriteAttributeString("value", d.Key);
                        xo.WriteAttributeString("visible", d.Value.Visible.ToString());
                        // Each entry's ImageWrapper writes its image as child content of the entry
                        // element, and ImageWrapper.ReadXML reads it back from that same node.
                        d.Value.ImageWrapper.WriteXML(xo, true);
                        xo.WriteEndElement();
                    }

                    xo.WriteEndElement();
                }

                item.Xml = sb.ToString();
                item.Image = GetSwathe(lp.Layer.ImageMap, 200, 32);
            }

            public bool SetValues(PalletteItem item)
            {
                try
                {
                    var xd = new XmlDocument();
                    xd.LoadXml(item.Xml);
                    var nl = xd.DocumentElement.SelectNodes("entry");
                    // The existing map is cleared before any entry is read, so a failure part way
                    // leaves only the entries added so far.
                    lp.Layer.ImageMap.Clear();

                    foreach (XmlNode xn in nl)
                    {
                        var tl = new LayerThemeItem(lp.Layer);
                        tl.ImageWrapper = new ImageWrapper();
                        tl.ImageWrapper.ReadXML(xn);
                        // The value attribute is the key; a missing one gives an empty-string key.
                        tl.StringMapped = XmlHelper.Attribute(xn, "value", "");
                        tl.Visible = XmlHelper.AttributeBool(xn, "visible", true);
                        // The preset does not store a description; it is rebuilt from the key.
                        tl.Description = tl.StringMapped;
                        // When keys repeat, the first entry in document order is kept and later
                        // ones are dropped without error.
                        if (!lp.Layer.ImageMap.ContainsKey(tl.StringMapped))
                            lp.Layer.ImageMap.Add(tl.StringMapped, tl);
                    }

                    // The display is refreshed once, after all entries are in.
                    lp.UpdateDisplayOfImageMap();
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            #endregion
        }

        /// <summary>
        /// Saves and restores the text style controls: border and halo colours, padding, the halo
        /// and border widths, and the font and colour of the sample label.
        /// </summary>
        private class ThematicTextPallete : IPallet
        {
            private readonly ucLayerProperties lp;

            public ThematicTextPallete(ucLayerProperties layP)
            {
                lp = layP;
            }

            #region IPallet Members

            public string Extension => "TextStyle";

            public string Name => "Text Style";

            public void GetValues(PalletteItem item)
            {
                var sb = new StringBuilder();
                using (var xo = XmlWriter.Create(sb))
                {
                    xo.WriteStartElement("textsettings");
                    xo.WriteAttributeString("bordercolour", VU.Helpers.ColorToString(lp.cpTextBorderColour.Color));
                    xo.WriteAttributeString("padding", NumberFormatter.ToString(lp.numPadding.Value));
                    xo.WriteAttributeString("halowidth", NumberFormatter.ToString(lp.numHaloWidth.Value));
                    xo.WriteAttributeString("borderwidth", NumberFormatter.ToString(lp.numBW.Value));
                    xo.WriteAttributeString("halocolour", VU.Helpers.ColorToString(lp.cpTextHaloColour.Color));
                    // Font details sit in a nested font element, which restoring treats as
                    // optional.
                    xo.WriteStartElement("font");
                    xo.WriteAttributeString("name", lp.lblFontExample.Font.Name);
                    // Size is written as a double; SetValues casts it back to float for the Font
                    // constructor.
                    xo.WriteAttributeString("size", NumberFormatter.ToString((double) lp.lblFontExample.Font.Size));
                    xo.WriteAttributeString("italic", lp.lblFontExample.Font.Italic.ToString());
                    xo.WriteAttributeString("bold", lp.lblFontExample.Font.Bold.ToString());
                    xo.WriteAttributeString("underline", lp.lblFontExample.Font.Underline.ToString());
                    xo.WriteAttributeString("color", VU.Helpers.ColorToString(lp.lblFontExample.ForeColor));
                    xo.WriteEndElement();
                    xo.WriteEndElement();
                }

                item.Xml = sb.ToString();
                item.Image = GetTextSwathe(lp, 250, 32);
            }

            public bool SetValues(PalletteItem item)
            {
                try
                {
                    var xd = new XmlDocument();
                    xd.LoadXml(item.Xml);
                    var xn = xd.DocumentElement;
                    var fn = xn.SelectSingleNode("font");

                    // Without a font element the sample label keeps its current font and colour,
                    // and only the outer attributes are applied.
                    if (fn != null)
                    {
                        // The style flags are OR-ed together, and FontStyle.Regular is 0, so a
                        // false flag adds nothing: bold and italic true gives Bold | Italic, all
                        // false gives Regular. A missing size reads as 0, which the Font
                        // constructor rejects with an exception, so the whole call returns false.
                        lp.lblFontExample.Font =
                            new Font(
                                XmlHelper.Attribute(fn, "name", "Arial"),
                                (float) XmlHelper.AttributeDouble(fn, "size", 0d),
                                (XmlHelper.AttributeBool(fn, "bold", false) ? FontStyle.Bold : FontStyle.Regular) |
                                (XmlHelper.AttributeBool(fn, "italic", false) ? FontStyle.Italic : FontStyle.Regular) |
                                (XmlHelper.AttributeBool(fn, "underline", false) ? FontStyle.Underline : FontStyle.Regular));
                        // A missing color attribute falls back to SandyBrown.
                        lp.lblFontExample.ForeColor = VU.Helpers.AttributeColor(fn, "color", Color.SandyBrown);
                    }

                    lp.cpTextBorderColour.Color =
                        VU.Helpers.ColorFromString(XmlHelper.Attribute(xn, "bordercolour", ""));
                    // Padding and the widths are read as integers into NumericUpDown controls,
                    // whose Value setter throws when the number is outside Minimum to Maximum;
                    // that also becomes a false return, with the font and border colour already
                    // changed.
                    lp.numPadding.Value = XmlHelper.AttributeInt(xn, "padding", 0);
                    lp.numHaloWidth.Value = XmlHelper.AttributeInt(xn, "halowidth", 0);
                    lp.numBW.Value = XmlHelper.AttributeInt(xn, "borderwidth", 0);
                    lp.cpTextHaloColour.Color =
                        VU.Helpers.ColorFromString(XmlHelper.Attribute(xn, "halocolour", ""));
                    // Repaints the sample label so it shows the restored style.
                    lp.lblFontExample.Invalidate();
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            #endregion
        }

        /// <summary>
        /// Saves and restores the line drawing controls: colour, pattern, line width, dash and
        /// space lengths for the line and its border, border colour and width, and selection
        /// colour, width and fill.
        /// </summary>
        private class BasicStylingPallette : IPallet
        {
            private readonly ucLayerProperties lp;

            public BasicStylingPallette(ucLayerProperties layP)
            {
                lp = layP;
            }

            #region IPallet Members

            public string Extension => "Style";

            public string Name => "Drawing Style";

            public void GetValues(PalletteItem item)
            {
                var sb = new StringBuilder();
                using (var xo = XmlWriter.Create(sb))
                {
                    xo.WriteStartElement("stylesettings");
                    xo.WriteAttributeString("colour", VU.Helpers.ColorToString(lp.cpDefault.Color));
                    // Patterns are stored as the combo box text rather than its index, so a preset
                    // is unaffected if the list entries are reordered.
                    xo.WriteAttributeString("linepattern", lp.cbLinePattern.Text);
                    // Widths are cast to int before writing, so a fractional control value is
                    // truncated toward zero in the preset; for example 2.7 is saved as 2.
                    xo.WriteAttributeString("linewidth", NumberFormatter.ToString((int) lp.numLineWidth.Value));
                    // Dash and space lengths keep their fractions by going through float.
                    xo.WriteAttributeString("dashlength", NumberFormatter.ToString((float) lp.numDashLength.Value));
                    xo.WriteAttributeString("spacelength", NumberFormatter.ToString((float) lp.numSpaceLength.Value));
                    xo.WriteAttributeString("borderdash", NumberFormatter.ToString((float) lp.numBorderDash.Value));
                    xo.WriteAttributeString("borderspace", NumberFormatter.ToString((float) lp.numBorderSpace.Value));
                    xo.WriteAttributeString("bordercolour", VU.Helpers.ColorToString(lp.cpBorderColour.Color));
                    xo.WriteAttributeString("borderpattern", lp.cbBorderPattern.Text);
                    xo.WriteAttributeString("borderwidth", NumberFormatter.ToString((int) lp.numLineBorderWidth.Value));
                    xo.WriteAttributeString("selectedcolour", VU.Helpers.ColorToString(lp.cpSelected.Color));
                    xo.WriteAttributeString("selectedwidth", NumberFormatter.ToString((int) lp.numSelectedThickness.Value));
                    xo.WriteAttributeString("fillselected", lp.chkFillSelected.Checked.ToString());
                    xo.WriteEndElement();
                }

                item.Xml = sb.ToString();
                item.Image = GetGeometrySwathe(lp, 250, 32);
            }

            public bool SetValues(PalletteItem item)
            {
                try
                {
                    var xd = new XmlDocument();
                    xd.LoadXml(item.Xml);
                    var xn = xd.DocumentElement;
                    // Each control is set from its attribute in turn; missing numbers default to 0
                    // and missing text to the empty string, and a value outside a NumericUpDown's
                    // range throws, leaving the controls before it already changed.
                    lp.cpDefault.Color = VU.Helpers.ColorFromString(XmlHelper.Attribute(xn, "colour", ""));
                    lp.cbLinePattern.Text = XmlHelper.Attribute(xn, "linepattern", "");
                    lp.numLineWidth.Value = XmlHelper.AttributeInt(xn, "linewidth", 0);
                    // The float read back is converted to decimal, the type NumericUpDown.Value
                    // takes.
                    lp.numDashLength.Value = (decimal) XmlHelper.AttributeSingle(xn, "dashlength", 0f);
                    lp.numSpaceLength.Value = (decimal) XmlHelper.AttributeSingle(xn, "spacelength", 0f);
                    lp.numBorderDash.Value = (decimal) XmlHelper.AttributeSingle(xn, "borderdash", 0f);
                    lp.numBorderSpace.Value = (decimal) XmlHelper.AttributeSingle(xn, "borderspace", 0f);
                    lp.cpBorderColour.Color = VU.Helpers.ColorFromString(XmlHelper.Attribute(xn, "bordercolour", ""));
                    lp.cbBorderPattern.Text = XmlHelper.Attribute(xn, "borderpattern", "");
                    lp.numLineBorderWidth.Value = XmlHelper.AttributeInt(xn, "borderwidth", 0);
                    lp.cpSelected.Color = VU.Helpers.ColorFromString(XmlHelper.Attribute(xn, "selectedcolour", ""));
                    lp.numSelectedThickness.Value = XmlHelper.AttributeInt(xn, "selectedwidth", 0);
                    lp.chkFillSelected.Checked = XmlHelper.AttributeBool(xn, "fillselected", false);
                    // Repaints the geometry sample once all style controls are set.
                    lp.lblGeometryExample.Invalidate();
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            #endregion
        }

        /// <summary>
        /// Saves and restores the layer's current theme as a whole, leaving the XML format to the
        /// theme's own WriteXML and ReadXML.
        /// </summary>
        private class ThemePallette : IPallet
        {
            private readonly ucLayerProperties lp;

            public ThemePallette(ucLayerProperties layP)
            {
                lp = layP;
            }

            #region IPallet Members

            public string Extension => "Theme";

            public string Name => "Theme";

            public void GetValues(PalletteItem item)
            {
                var sb = new StringBuilder();
                using (var xo = XmlWriter.Create(sb))
                {
                    // The theme writes its own root element; nothing is added around it.
                    lp.Layer.CurrentTheme.WriteXML(xo, true);
                    // Close ends the document before the using block disposes the writer, and the
                    // StringBuilder is read only afterwards.
                    xo.Close();
                }

                item.Xml = sb.ToString();
                item.Image = GetThemeSwathe(lp, 250, 32);
            }

            public bool SetValues(PalletteItem item)
            {
                try
                {
                    var xd = new XmlDocument();
                    xd.LoadXml(item.Xml);
                    var xn = xd.DocumentElement;
                    // Reads into the existing CurrentTheme object rather than replacing it.
                    lp.Layer.CurrentTheme.ReadXML(xn, false);
                    // Controls are refreshed from the theme only after ReadXML succeeds; if it
                    // throws, the method returns false without refreshing.
                    lp.RefreshControlFromTheme();
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            #endregion
        }

        /// <summary>
        /// Saves and restores the start and end images drawn on lines, together with the three
        /// flags that control them.
        /// </summary>
        private class LineImagesPallete : IPallet
        {
            private readonly ucLayerProperties lp;

            public LineImagesPallete(ucLayerProperties layP)
            {
                lp = layP;
            }

            #region IPallet Members

            public string Extension => "ThemeLineImages";

            public string Name => "Line Images";

            public void GetValues(PalletteItem item)
            {
                var sb = new StringBuilder();
                lp.LoadThemeFromImageMap();
                using (var xo = XmlWriter.Create(sb))
                {
                    xo.WriteStartElement("lineimages");
                    xo.WriteAttributeString("showendimageifclosed", lp.chkShowEndImage.Checked.ToString());
                    xo.WriteAttributeString("alignstartimage", lp.chkAlignStart.Checked.ToString());
                    xo.WriteAttributeString("alignendimage", lp.chkAlignEnd.Checked.ToString());
                    xo.WriteStartElement("startimage");
                    // Each image is wrapped together with its path text box, so ImageWrapper
                    // writes both inside the startimage or endimage element.
                    new ImageWrapper(lp.pbStartImage.Image, lp.txtStartImage.Text).WriteXML(xo, true);
                    xo.WriteEndElement();
                    xo.WriteStartElement("endimage");
                    new ImageWrapper(lp.pbEndImage.Image, lp.txtEndImage.Text).WriteXML(xo, true);
                    xo.WriteEndElement();

                    xo.WriteEndElement();
                }

                item.Xml = sb.ToString();
                item.Image = GetLineImageSwathe(lp, 200, 32);
            }

            public bool SetValues(PalletteItem item)
            {
                try
                {
                    var xd = new XmlDocument();
                    xd.LoadXml(item.Xml);
                    var xn = xd.DocumentElement;
                    // Missing flags default to unchecked.
                    lp.chkShowEndImage.Checked = XmlHelper.AttributeBool(xn, "showendimageifclosed", false);
                    lp.chkAlignStart.Checked = XmlHelper.AttributeBool(xn, "alignstartimage", false);
                    lp.chkAlignEnd.Checked = XmlHelper.AttributeBool(xn, "alignendimage", false);
                    // A missing startimage or endimage element leaves that picture and path
                    // unchanged rather than clearing them.
                    var xr = xn.SelectSingleNode("startimage");
                    if (xr != null)
                    {
                        var ii = new ImageWrapper();
                        ii.ReadXML(xr);
                        // Path and image both come from the same wrapper, so the text box and
                        // picture box stay paired.
                        lp.txtStartImage.Text = ii.Path;
                        lp.pbStartImage.Image = ii.Image;
                    }

                    xr = xn.SelectSingleNode("endimage");
                    if (xr != null)
                    {
                        var ii = new ImageWrapper();
                        ii.ReadXML(xr);
                        lp.txtEndImage.Text = ii.Path;
                        lp.pbEndImage.Image = ii.Image;
                    }

                    return true;
                }
                catch
                {
                    return false;
                }
            }

            #endregion
        }

        /// <summary>
        /// Saves and restores the default and selected icon images with their placement options:
        /// alignment, whether images follow the object or fill it, and the gap between them.
        /// </summary>
        private class ImageIconPallete : IPallet
        {
            private readonly ucLayerProperties lp;

            public ImageIconPallete(ucLayerProperties layP)
            {
                lp = layP;
            }

            #region IPallet Members

            public string Extension => "ThemeImagesIcon";

            public string Name => "Images and Icons";

            public void GetValues(PalletteItem item)
            {
                var sb = new StringBuilder();
                lp.LoadThemeFromImageMap();
                using (var xo = XmlWriter.Create(sb))
                {
                    xo.WriteStartElement("imageicons");
                    // Alignments are stored as combo box positions, so reordering the items in
                    // cbHorizontal or cbVertical changes what existing presets mean.
                    xo.WriteAttributeString("horizontalalignment", lp.cbHorizontal.SelectedIndex.ToString());
                    xo.WriteAttributeString("verticalalignment", lp.cbVertical.SelectedIndex.ToString());
                    xo.WriteAttributeString("align", lp.chkAlignImageAlongObject.Checked.ToString());
                    xo.WriteAttributeString("fill", lp.chkUseImageAsFill.Checked.ToString());
                    xo.WriteAttributeString("gap", lp.numImageGap.Value.ToString());
                    xo.WriteStartElement("image");
                    new ImageWrapper(lp.pbDefaultImage.Image, lp.txtDefaultImage.Text).WriteXML(xo, true);
                    xo.WriteEndElement();
                    xo.WriteStartElement("selimage");
                    new ImageWrapper(lp.pbSelectedImage.Image, lp.txtSelectedImage.Text).WriteXML(xo, true);
                    xo.WriteEndElement();
                    xo.WriteEndElement();
                }

                item.Xml = sb.ToString();
                item.Image = GetImageIconSwathe(lp, 200, 32);
            }

            public bool SetValues(PalletteItem item)
            {
                try
                {
                    var xd = new XmlDocument();
                    xd.LoadXml(item.Xml);
                    var xn = xd.DocumentElement;
                    // A missing alignment reads as -1, which clears the combo box selection; an
                    // index past the item count throws and the method returns false.
                    lp.cbHorizontal.SelectedIndex = XmlHelper.AttributeInt(xn, "horizontalalignment", -1);
                    lp.cbVertical.SelectedIndex = XmlHelper.AttributeInt(xn, "verticalalignment", -1);
                    lp.chkAlignImageAlongObject.Checked = XmlHelper.AttributeBool(xn, "align", false);
                    lp.chkUseImageAsFill.Checked = XmlHelper.AttributeBool(xn, "fill", false);
                    // Gap is read as an integer into a NumericUpDown, so a value outside its range
                    // throws as well.
                    lp.numImageGap.Value = XmlHelper.AttributeInt(xn, "gap", 0);
                    // As with line images, an absent image or selimage element keeps the current
                    // picture and path.
                    var xr = xn.SelectSingleNode("image");
                    if (xr != null)
                    {
                        var ii = new ImageWrapper();
                        ii.ReadXML(xr);
                        lp.txtDefaultImage.Text = ii.Path;
                        lp.pbDefaultImage.Image = ii.Image;
                    }

                    xr = xn.SelectSingleNode("selimage");
                    if (xr != null)
                    {
                        var ii = new ImageWrapper();
                        ii.ReadXML(xr);
                        lp.txtSelectedImage.Text = ii.Path;
                        lp.pbSelectedImage.Image = ii.Image;
                    }

                    return true;
                }
                catch
                {
                    return false;
                }
            }

            #endregion
        }
        #endregion
        #endregion
    }
}
