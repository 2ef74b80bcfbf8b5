/*
 * Shows a resizable dialog around a color picker control and returns the chosen color. Callers set
 * Color before showing it and read it back after DialogResult.OK; OK, Enter or a double-clicked
 * color confirm, while Cancel or Escape cancel.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
	public class frmColorPicker : Form
	{
		private IContainer components;

		private ucColorPicker colorPicker;

		private Panel buttonPanel;

		private SimpleButton cancelButton;

		private SimpleButton okButton;

		/// <summary>
		/// Reads and writes the embedded picker directly, so the form keeps no separate copy.
		/// </summary>
		public Color Color
		{
			get
			{
				return colorPicker.Color;
			}
			set
			{
				colorPicker.Color = value;
			}
		}

		public frmColorPicker()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A double-click commits the color at once, just as pressing OK would.
		/// </summary>
		private void OnColorDoubleClicked(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
			Close();
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
			Close();
		}

		private void OnCancelClick(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			Close();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Controls.frmColorPicker));
			buttonPanel = new System.Windows.Forms.Panel();
			cancelButton = new DevExpress.XtraEditors.SimpleButton();
			okButton = new DevExpress.XtraEditors.SimpleButton();
			colorPicker = new Controls.ucColorPicker();
			buttonPanel.SuspendLayout();
			SuspendLayout();
			buttonPanel.Controls.Add(cancelButton);
			buttonPanel.Controls.Add(okButton);
			buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			buttonPanel.Location = new System.Drawing.Point(0, 312);
			buttonPanel.Name = global::StringTable.alp(-136129698);
			buttonPanel.Size = new System.Drawing.Size(656, 50);
			buttonPanel.TabIndex = 1;
			cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cancelButton.Location = new System.Drawing.Point(569, 15);
			cancelButton.Name = global::StringTable.alp(-136147053);
			cancelButton.Size = new System.Drawing.Size(75, 23);
			cancelButton.TabIndex = 1;
			cancelButton.Text = global::StringTable.alp(-136126960);
			cancelButton.Click += new System.EventHandler(OnCancelClick);
			okButton.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			okButton.Location = new System.Drawing.Point(488, 15);
			okButton.Name = global::StringTable.alp(-136139294);
			okButton.Size = new System.Drawing.Size(75, 23);
			okButton.TabIndex = 0;
			okButton.Text = global::StringTable.alp(-136126471);
			okButton.Click += new System.EventHandler(OnOkClick);
			colorPicker.Color = System.Drawing.Color.FromArgb(255, 255, 255);
			colorPicker.Dock = System.Windows.Forms.DockStyle.Fill;
			colorPicker.Location = new System.Drawing.Point(0, 0);
			colorPicker.Name = global::StringTable.alp(-136059934);
			colorPicker.Size = new System.Drawing.Size(656, 312);
			colorPicker.TabIndex = 0;
			colorPicker.ColorDoubleClicked += new System.EventHandler(OnColorDoubleClicked);
			AcceptButton = okButton;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = cancelButton;
			ClientSize = new System.Drawing.Size(656, 362);
			base.Controls.Add(colorPicker);
			base.Controls.Add(buttonPanel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			Icon = (System.Drawing.Icon)resources.GetObject(global::StringTable.alp(-136130261));
			Name = global::StringTable.alp(-136059917);
			ShowIcon = false;
			ShowInTaskbar = false;
			Text = global::StringTable.alp(-136060402);
			buttonPanel.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
