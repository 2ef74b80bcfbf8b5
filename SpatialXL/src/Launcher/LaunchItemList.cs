using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace SpatialXL.Launcher
{
    /// <summary>
    /// A web address the user can start from the ribbon's launch menu. The url may hold
    /// substitutions that the add-in fills from the active sheet before it starts it.
    /// </summary>
    public class LaunchItem
    {
        public string Label { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
        public Image Image { get; set; }
    }

    /// <summary>
    /// The add-in's launch items, saved in the workbook's custom XML part as a "LaunchItems" element
    /// with one "LaunchItem" per item (the image as base-64 PNG).
    /// </summary>
    public class LaunchItemList : List<LaunchItem>
    {
        public void ToXml(XmlWriter xw)
        {
            xw.WriteStartElement("LaunchItems");
            foreach (var item in this)
            {
                xw.WriteStartElement("LaunchItem");
                xw.WriteAttributeString("label", item.Label ?? "");
                xw.WriteAttributeString("description", item.Description ?? "");
                xw.WriteAttributeString("url", item.Url ?? "");
                if (item.Image != null)
                {
                    using (var ms = new MemoryStream())
                    {
                        item.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        xw.WriteAttributeString("image", Convert.ToBase64String(ms.ToArray()));
                    }
                }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
        }

        /// <summary>Replaces the items by those of the element.</summary>
        public void FromXml(XmlNode node)
        {
            Clear();
            foreach (XmlNode n in node.SelectNodes("LaunchItem"))
            {
                var item = new LaunchItem
                {
                    Label = n.Attributes["label"]?.Value,
                    Description = n.Attributes["description"]?.Value,
                    Url = n.Attributes["url"]?.Value
                };
                var image = n.Attributes["image"]?.Value;
                if (!string.IsNullOrEmpty(image))
                    item.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(image)));
                Add(item);
            }
        }
    }

    /// <summary>
    /// Edits the launch items in place: one row per item (label, description, url).
    /// </summary>
    public class frmLaunchItems : Form
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private LaunchItemList items;

        public frmLaunchItems()
        {
            Text = "Launch items";
            Width = 600;
            Height = 300;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(grid);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public LaunchItemList Items
        {
            get => items;
            set { items = value; grid.DataSource = new BindingSource { DataSource = value }; }
        }
    }
}
