/*
 * A dialog that asks for a palette name and, when creating, an optional existing ColorSet to copy
 * from. The caller fills the combo box through CopyColours, may switch to renaming through
 * EditMode, shows the form, and after an OK result reads PaletteName, CopyFrom and CopyFromSet.
 * The check box drives the combo box's visibility, and the OK handler checks the selection and the
 * trimmed name before closing with OK.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Colours;
using System.Collections.Generic;
using System;
using DevExpress.XtraEditors;


namespace BrireLix.Spatial.Controls.Forms {
	public class frmNewPalette : System.Windows.Forms.Form {

		/// <summary>
		/// The list bound to the combo box; only the CopyColours setter replaces it, and that
		/// setter rebinds at once.
		/// </summary>
		IList<ColorSet> listCopyColours;

		#region Initialise and Dispose

		public frmNewPalette() {
			InitializeComponent();
			// The combo box is visible in the designer, but its visibility follows this check box.
			// Setting Checked to false does not raise CheckedChanged when it is already false,
			// so the combo box visibility is set here as well.
			ckCopyFrom.Checked = false;
			cboPalette.Visible = ckCopyFrom.Checked;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Properties

		public string PaletteName {
			get { return txtName.Text.Trim(); }
			set { txtName.Text = value; }
		}

		public bool CopyFrom {
			get { return ckCopyFrom.Checked; }
			set { ckCopyFrom.Checked = value; }
		}

		public ColorSet CopyFromSet {
			// The "as" cast yields null when nothing is selected, which is what the OK handler
			// tests for.
			get { return cboPalette.SelectedItem as ColorSet; }
			set { cboPalette.SelectedItem = value; }
		}

		bool editMode;

		public bool EditMode {
			// Edit mode is kept in its own field, because a control's visibility reads false
			// until the form is shown.
			get { return editMode; }
			set {
				editMode = value;
				ckCopyFrom.Visible = !value;
				cboPalette.Visible = !value && ckCopyFrom.Checked;
				this.Text = value ? "Edit Template Name" : "Create a new Colour Template";
			}
		}

		public IList<ColorSet> CopyColours {
			get { return listCopyColours; }
			set {
				listCopyColours = value;
				LoadData();
			}
		}
		#endregion


		void LoadData() {
			cboPalette.DataSource = listCopyColours;
			// Each ColorSet is shown by its Name property.
			cboPalette.DisplayMember = "Name";
		}

		#region Events

		void CheckBox1CheckedChanged(object sender, EventArgs e) {
			cboPalette.Visible = ckCopyFrom.Checked;
		}

		void cmdOK_Click(object sender, EventArgs e) {

			// The palette check applies only when creating, because edit mode hides the check box.
			// It runs before the name check, so the focus moves to the combo box first.
			if (ckCopyFrom.Visible && ckCopyFrom.Checked && CopyFromSet == null) {
				MessageBox.Show("Please select a palette to copy from.");
				cboPalette.Focus();
				return;
			}

			// The name is trimmed, so a name of only spaces counts as empty and is rejected.
			if (PaletteName == string.Empty) {
				MessageBox.Show("Please give your new palette a name.");
				txtName.Focus();
				return;
			}

			// Setting DialogResult marks the outcome the caller sees; the properties above stay
			// readable after Close.
			DialogResult = DialogResult.OK;
			this.Close();
		}

		void CmdCancelClick(object sender, EventArgs e) {
			// The designer also gives this button DialogResult Cancel and makes it the form's
			// CancelButton, so Escape ends here too.
			DialogResult = DialogResult.Cancel;
			this.Close();
		}
		#endregion

		#region Component Designer

		#region Windows Form Designer generated code
		void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNewPalette));
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.cboPalette = new System.Windows.Forms.ComboBox();
			this.cmdOK = new DevExpress.XtraEditors.SimpleButton();
			this.cmdCancel = new DevExpress.XtraEditors.SimpleButton();
			this.ckCopyFrom = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(13, 13);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(74, 25);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Name";
			// 
			// txtName
			// 
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtName.Location = new System.Drawing.Point(110, 10);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(429, 31);
			this.txtName.TabIndex = 1;
			// 
			// cboPalette
			// 
			this.cboPalette.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cboPalette.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPalette.FormattingEnabled = true;
			this.cboPalette.Location = new System.Drawing.Point(172, 65);
			this.cboPalette.Name = "cboPalette";
			this.cboPalette.Size = new System.Drawing.Size(367, 33);
			this.cboPalette.TabIndex = 3;
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdOK.Location = new System.Drawing.Point(186, 120);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(157, 48);
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(382, 120);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(157, 48);
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.CmdCancelClick);
			// 
			// ckCopyFrom
			// 
			this.ckCopyFrom.AutoSize = true;
			this.ckCopyFrom.Location = new System.Drawing.Point(18, 67);
			this.ckCopyFrom.Name = "ckCopyFrom";
			this.ckCopyFrom.Size = new System.Drawing.Size(148, 29);
			this.ckCopyFrom.TabIndex = 6;
			this.ckCopyFrom.Text = "Copy From";
			this.ckCopyFrom.UseVisualStyleBackColor = true;
			this.ckCopyFrom.CheckedChanged += new System.EventHandler(this.CheckBox1CheckedChanged);
			// 
			// frmNewPalette
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(562, 189);
			this.Controls.Add(this.ckCopyFrom);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cboPalette);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmNewPalette";
			this.ShowInTaskbar = false;
			this.Text = "Create a new Colour Template";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion

		System.ComponentModel.IContainer components;
		Label lblName;
		TextBox txtName;
		ComboBox cboPalette;
		SimpleButton cmdOK;
		SimpleButton cmdCancel;
		CheckBox ckCopyFrom;
	}
}
