/*
 * A control with one text label. Status can be called from any thread: off the label's UI thread
 * it queues itself onto that thread and sets the text there.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Instruments
{
	public partial class LeicaProgressUI : UserControl
	{
		public LeicaProgressUI()
		{
			InitializeComponent();
		}

		public void Status(String txt)
		{
			if (label.InvokeRequired)
			{
				// BeginInvoke does not wait, so Status returns before the label text changes.
				label.BeginInvoke((Action)(() => { this.Status(txt); }));
				return;
			}
			label.Text = txt;
		}

		private void InitializeComponent()
		{
			label = new Label();
			this.SuspendLayout();
			label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			label.Location = new System.Drawing.Point(3, 0);
			label.Name = "label";
			label.Padding = new Padding(5);
			label.Size = new System.Drawing.Size(225, 62);
			label.TabIndex = 0;
			label.Text = "Waiting for calculations to complete";
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label);
			this.Name = "LeicaProgressUI";
			this.Size = new System.Drawing.Size(231, 215);
			this.Load += new System.EventHandler(LeicaProgressUI_Load);
			this.ResumeLayout(false);
		}

		private void SetStatusText(String s)
		{
			label.Text = s;
		}

		private void LeicaProgressUI_Load(object s, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
