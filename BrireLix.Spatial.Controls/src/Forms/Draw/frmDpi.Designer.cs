using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Properties;

namespace BrireLix.Spatial.Controls.Forms.Draw
{

	public class frmDpi : Form
	{
		private IContainer components;

		private Label label1;

		private ComboBox cbDpi;

		private DevExpress.XtraEditors.SimpleButton sbOK;

		private DevExpress.XtraEditors.SimpleButton sbCancel;

		private DevExpress.XtraEditors.SimpleButton sbUseSystem;

		public frmDpi()
		{
			InitializeComponent();
			int num = Settings.Default.LastImageDPI;
			if (num == 0)
			{
				num = (int)CreateGraphics().DpiX;
			}
			DPI = num;
		}

		public int DPI
		{
			get
			{
				if (!int.TryParse(cbDpi.Text, out var result))
				{
					return 96;
				}
				return result;
			}
			set
			{
				cbDpi.Text = value.ToString();
			}
		}

		private void sbOK_Click(object sender, EventArgs e)
		{
			if (string.IsNullOrWhiteSpace(cbDpi.Text))
			{
				MessageBox.Show("Please select a valid number or enter a new value.");
				cbDpi.Focus();
				return;
			}
			if (!int.TryParse(cbDpi.Text, out var result))
			{
				MessageBox.Show("Please select a valid number or enter a valid new value.");
				cbDpi.Focus();
				return;
			}
			Settings.Default.LastImageDPI = result;
			Settings.Default.Save();
			base.DialogResult = DialogResult.OK;
			Close();
		}

		private void sbCancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void sbUseSystem_Click(object sender, EventArgs e)
		{
			cbDpi.Text = ((int)CreateGraphics().DpiX).ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmDpi));
			label1 = new Label();
			cbDpi = new ComboBox();
			sbOK = new DevExpress.XtraEditors.SimpleButton();
			sbCancel = new DevExpress.XtraEditors.SimpleButton();
			sbUseSystem = new DevExpress.XtraEditors.SimpleButton();
			SuspendLayout();
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(28, 37);
			label1.Margin = new Padding(4, 0, 4, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(145, 25);
			label1.TabIndex = 0;
			label1.Text = "Image DPI";
			cbDpi.FormattingEnabled = true;
			cbDpi.Items.AddRange(new object[6] { "72", "96", "120", "150", "300", "600" });
			cbDpi.Location = new System.Drawing.Point(190, 35);
			cbDpi.Margin = new Padding(4);
			cbDpi.Name = "cbDpi";
			cbDpi.Size = new System.Drawing.Size(174, 33);
			cbDpi.TabIndex = 1;
			sbOK.Location = new System.Drawing.Point(218, 133);
			sbOK.Margin = new Padding(6);
			sbOK.Name = "sbOK";
			sbOK.Size = new System.Drawing.Size(150, 44);
			sbOK.TabIndex = 2;
			sbOK.Text = "OK";
			sbOK.Click += sbOK_Click;
			sbCancel.DialogResult = DialogResult.Cancel;
			sbCancel.Location = new System.Drawing.Point(34, 133);
			sbCancel.Margin = new Padding(6);
			sbCancel.Name = "sbCancel";
			sbCancel.Size = new System.Drawing.Size(150, 44);
			sbCancel.TabIndex = 3;
			sbCancel.Text = "Cancel";
			sbCancel.Click += sbCancel_Click;
			sbUseSystem.Location = new System.Drawing.Point(188, 77);
			sbUseSystem.Margin = new Padding(6);
			sbUseSystem.Name = "sbUseSystem";
			sbUseSystem.Size = new System.Drawing.Size(180, 44);
			sbUseSystem.TabIndex = 4;
			sbUseSystem.Text = "Use System DPI";
			sbUseSystem.Click += sbUseSystem_Click;
			base.AcceptButton = this.sbOK;
			base.AutoScaleDimensions = new SizeF(12f, 25f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.sbCancel;
			base.ClientSize = new System.Drawing.Size(396, 198);
			base.Controls.Add(sbUseSystem);
			base.Controls.Add(sbCancel);
			base.Controls.Add(sbOK);
			base.Controls.Add(cbDpi);
			base.Controls.Add(label1);
			base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.Margin = new Padding(4);
			base.Name = "frmDpi";
			Text = "Dots Per Inch";
			ResumeLayout(performLayout: false);
			PerformLayout();
		}
	}
}
