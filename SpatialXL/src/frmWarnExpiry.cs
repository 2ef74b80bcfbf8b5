/*
 * Warns that the licence expires soon and offers links to email a licence request or to open the
 * vendor site. Callers set ExpiryDays and the identity properties before showing the form; Load
 * puts the day count into the label's {d} placeholder, and the mail link URL-encodes the identity
 * values into the message body.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net;

namespace SpatialXL
{
	public partial class frmWarnExpiry : Form
	{
		public frmWarnExpiry()
		{
			InitializeComponent();
		}

		private void lnkMail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string company = WebUtility.UrlEncode(this.Company);
			string machine = WebUtility.UrlEncode(this.Machine);
			string serial = WebUtility.UrlEncode(this.Serial);
			string edition = WebUtility.UrlEncode(this.Edition);

			Process.Start("mailto://licensing@spatial-vendor.example?subject=SpatialXL%20License%20request&body=Company:" + company + ",%20Machine:" + machine + ",%20Edition:" + edition + ",%20Serial:" + serial);
		}

		private void lnkSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("https://spatial-vendor.example");
		}

		public int ExpiryDays { get; set; }

		public string Company { get; set; }
		public string Machine { get; set; }
		public string Serial { get; set; }
		public string Edition { get; set; }
		private void frmWarnExpiry_Load(object sender, EventArgs e)
		{
			// With ExpiryDays set to 14, the label reads "...will expire in 14 days."
			lblMessage.Text = lblMessage.Text.Replace("{d}", this.ExpiryDays.ToString());
		}
	}
}
