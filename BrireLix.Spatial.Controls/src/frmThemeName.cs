/*
 * Dialog that collects a name in a text box and closes with OK or Cancel. ThemeName then returns
 * the entered text with surrounding whitespace trimmed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
	/// <summary> 
	/// Summary description for frmThemeName.
	/// </summary>
	public class frmThemeName : global::System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textName;
		private DevExpress.XtraEditors.SimpleButton cmdOK;
		private DevExpress.XtraEditors.SimpleButton cmdCancel;

		
		public frmThemeName()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Setting stores the text as given, but reading trims it, so an entry of only spaces reads
		/// back as an empty string.
		/// </summary>
		public string ThemeName
		{
			get{return textName.Text.Trim();}
			set{textName.Text = value;}
		}

		/// <summary>
		/// Also runs when Enter is pressed, since this button is the form's AcceptButton.
		/// </summary>
		private void cmdOK_Click(object e, global::System.EventArgs g)
		{
			DialogResult = global::System.Windows.Forms.DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Escape also reaches this handler through CancelButton, and the button carries
		/// DialogResult.Cancel itself.
		/// </summary>
		private void cmdCancel_Click(object e, global::System.EventArgs g)
		{
			DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			Close();
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// components is never assigned in InitializeComponent, so it stays null here.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(frmThemeName));
			this.label1 = new global::System.Windows.Forms.Label();
			this.textName = new global::System.Windows.Forms.TextBox();
			this.cmdOK = new DevExpress.XtraEditors.SimpleButton();
			this.cmdCancel = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new global::System.Drawing.Point(2, 9);
			this.label1.Name = StringTable.alp(-136127094);
			this.label1.Size = new global::System.Drawing.Size(74, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = StringTable.alp(-136093568);
			// 
			// textName
			// 
			this.textName.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
			this.textName.Location = new global::System.Drawing.Point(82, 6);
			this.textName.Name = StringTable.alp(-136125029);
			this.textName.Size = new global::System.Drawing.Size(200, 20);
			this.textName.TabIndex = 1;
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right)));
			this.cmdOK.Location = new global::System.Drawing.Point(126, 33);
			this.cmdOK.Name = StringTable.alp(-136139294);
			this.cmdOK.Size = new global::System.Drawing.Size(75, 23);
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = StringTable.alp(-136126471);
			this.cmdOK.Click += new global::System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right)));
			this.cmdCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new global::System.Drawing.Point(206, 33);
			this.cmdCancel.Name = StringTable.alp(-136126960);
			this.cmdCancel.Size = new global::System.Drawing.Size(75, 23);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = StringTable.alp(-136126960);
			this.cmdCancel.Click += new global::System.EventHandler(this.cmdCancel_Click);
			// 
			// frmThemeName
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new global::System.Drawing.Size(294, 81);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.textName);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((global::System.Drawing.Icon)(resources.GetObject(StringTable.alp(-136130261))));
			this.Name = StringTable.alp(-136093550);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
