using System.Diagnostics;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.About
{
    /// <summary>
    /// Tells that a newer version of the product is published (the About box's update check), with
    /// links to its download and to the products page; a link opens in the default browser.
    /// </summary>
    public class frmNewVersion : Form
    {
        public frmNewVersion(string product, string productLink, string productsPageLink)
        {
            Text = "New version";
            StartPosition = FormStartPosition.CenterParent;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(10) };
            panel.Controls.Add(new Label { AutoSize = true, Text = "A newer version of " + product + " is available." });
            panel.Controls.Add(Link("Download " + product, productLink));
            panel.Controls.Add(Link("All products", productsPageLink));
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            panel.Controls.Add(ok);
            AcceptButton = ok;
            Controls.Add(panel);
            Size = new System.Drawing.Size(360, 170);
        }

        private static LinkLabel Link(string text, string url)
        {
            var link = new LinkLabel { AutoSize = true, Text = text, Enabled = !string.IsNullOrEmpty(url) };
            link.LinkClicked += (s, e) => Process.Start(url);
            return link;
        }
    }
}
