/*
 * Applies a saved palette entry to the owning layer-properties control by parsing its XML and
 * copying font, colour and numeric settings into the owner's editors. The palette host reads from
 * a PalletteItem and writes straight into the owner's controls. A small format/description pair
 * type is also declared.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.Pallette;

namespace BrireLix.Spatial.Controls {
    /// <summary>
    /// The ucLayerProperties class is used to show properties about a selected layer, and has a plethora of options for configuring the look and feel of a layer
    /// </summary>
    public partial class ucLayerProperties : UserControl {

        private sealed partial class ComposedLegendPaletteHost : IPallet{

			/// <summary>
			/// Returns true once every value is applied. Any exception, such as malformed XML,
			/// returns false, and controls already set before the failure keep their new values.
			/// </summary>
			public bool SetValues(PalletteItem e) {
				try {
					System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
					xmlDocument.LoadXml(e.Xml);
					XmlElement documentElement = xmlDocument.DocumentElement;
					// The child node is optional: without it, the label's font and colour stay as
					// they are.
					XmlNode xmlNode = documentElement.SelectSingleNode(StringTable.alp(-136108846));
					if (xmlNode != null)
					{
						// Each true flag adds its style bit to the font style. A missing size
						// attribute gives 0, which the Font constructor rejects, so the call
						// returns false.
						owner.generalLabelThree.Font = new Font(XmlHelper.Attribute(xmlNode, StringTable.alp(-136179446), StringTable.alp(-136109276)), (float)XmlHelper.AttributeDouble(xmlNode, StringTable.alp(-136108825), 0.0), (XmlHelper.AttributeBool(xmlNode, StringTable.alp(-136108801), false) ? FontStyle.Bold : FontStyle.Regular) | (XmlHelper.AttributeBool(xmlNode, StringTable.alp(-136108824), false) ? FontStyle.Italic : FontStyle.Regular) | (XmlHelper.AttributeBool(xmlNode, StringTable.alp(-136109312), false) ? FontStyle.Underline : FontStyle.Regular));
						owner.generalLabelThree.ForeColor = Helpers.AttributeColor(xmlNode, StringTable.alp(-136109296), System.Drawing.Color.SandyBrown);
					}
					owner.colorPickThree.Color = Helpers.ColorFromString(XmlHelper.Attribute(documentElement, StringTable.alp(-136108178), string.Empty));
					owner.dataScaleSpin.Value = (decimal)XmlHelper.AttributeInt(documentElement, StringTable.alp(-136108883), 0);
					owner.splashSpin.Value = (decimal)XmlHelper.AttributeInt(documentElement, StringTable.alp(-136108877), 0);
					owner.dataSizeSpin.Value = (decimal)XmlHelper.AttributeInt(documentElement, StringTable.alp(-136108137), 0);
					owner.splashColorPick.Color = Helpers.ColorFromString(XmlHelper.Attribute(documentElement, StringTable.alp(-136108861), string.Empty));
					// Forces the label to repaint with its new font and colour.
					owner.generalLabelThree.Invalidate();
					return true;
				}
				catch {
					return false;
				}
			}
		}

		/// <summary>
		/// Pairs a format string with a readable description.
		/// </summary>
		private class TextFormatItem {
            public TextFormatItem(string fmt, string desc) {
                Format = fmt;
                Description = desc;
            }

            public string Format { get; set; }
            public string Description { get; set; }
        }

    }
}
