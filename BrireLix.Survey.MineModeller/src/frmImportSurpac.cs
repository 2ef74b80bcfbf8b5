/*
 * Presents a dialog in which the user picks a Surpac file, an import type, a target layer and a
 * source projection, and hands them back through public properties. SetContainer supplies the
 * application name used as the caption of the validation message, and SetLayers fills the layer
 * list. After OK the caller reads FileName, ImportType and ProjectionWKT. The layer and projection
 * persist in application settings: the constructor and SetLayers load them, and only the OK
 * handler writes them back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModeller
{
	/// <summary>
	/// Summary description for frmImportSurpac.
	/// </summary>
	public class frmImportSurpac : System.Windows.Forms.Form
	{
		/// <summary>
		/// Used only for its AppName, as the caption of the empty-layer message, so SetContainer
		/// must be called before the user can press OK with no layer.
		/// </summary>
		private IEditContainer _ic;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ComboBox comboType;
		private System.Windows.Forms.Button btnChooseFile;
		private System.Windows.Forms.TextBox txtFilename;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboLayer;
		private ucShowProjection ucProjection;
		
		/// <summary>
		/// Dialog for choosing a Surpac file, its import type, the target layer and the source
		/// projection. The layer and projection are remembered in settings between uses.
		/// </summary>
		public frmImportSurpac()
		{
			InitializeComponent();
			// Select the first entry so ImportType always has a value to parse before the user
			// picks one.
			comboType.SelectedIndex = 0;
			// This must follow InitializeComponent, which sets ProjectionWKT to an empty string
			// and would otherwise overwrite the remembered projection.
			ucProjection.ProjectionWKT = Properties.Settings.GetInstance().ImportSurpacProj;
		}
		
		private void BtnChooseFile_Click(object sender, EventArgs e)
		{
			OpenFileDialog of = new OpenFileDialog();
			of.Title = "Select Surpac file";
			// The dialog is seeded with the current text, so reopening it starts from the earlier
			// choice.
			of.FileName = txtFilename.Text;
			// The wireframe filter also offers "All files", and the design filter does not.
			if (ImportType == SurpacFile.DataTypeEnum.DTM)
				of.Filter = "Surpac wireframe files|*.bwf;*.msd;*.dtm;*.str|All files|*.*";
			else
				of.Filter = "Surpac design files|*.str;*.dtm;*.str;*.msd;*.bwf;*.lay;*.dtb;*.0tm";
			// The text box changes only on OK, so cancelling the file dialog keeps the earlier
			// name.
			if (of.ShowDialog(this) == DialogResult.OK)
			{
				txtFilename.Text = of.FileName;
			}
		}
		
		public void SetContainer(IEditContainer ic)
		{
			_ic = ic;
		}
		
		/// <summary>
		/// This wraps the text box directly, so a value set before showing the dialog appears as
		/// the pre-filled file name.
		/// </summary>
		public string FileName
		{
			get
			{
				return txtFilename.Text;
			}
			set
			{
				txtFilename.Text = value;
			}
		}
		
		public SurpacFile.DataTypeEnum ImportType
		{
			get
			{
				// Parses the combo text, so each combo entry must spell an enum member name
				// exactly. Renaming either side makes this throw.
				return (SurpacFile.DataTypeEnum) Enum.Parse(typeof(SurpacFile.DataTypeEnum), comboType.Text);
			}
		}
		
		public void SetLayers(IGraphics graphics)
		{
			// The list is cleared first, so calling SetLayers again does not duplicate entries.
			comboLayer.Items.Clear();
			for (int i=0;i<graphics.Layers.Count;i++)
			{
				comboLayer.Items.Add(graphics.Layers[i].Name);
			}
			// Restores the last layer used even if it is not in the list, because the combo
			// accepts typed text.
			comboLayer.Text = Properties.Settings.GetInstance().SurpacImportLayer;
		}
		
		/// <summary>
		/// Setting this replaces the projection loaded from settings in the constructor. Whatever
		/// it holds when OK is pressed is saved as the remembered projection.
		/// </summary>
		public string ProjectionWKT
		{
			get
			{
				return ucProjection.ProjectionWKT;
			}
			set
			{
				ucProjection.ProjectionWKT = value;
			}
		}
		
		private void BtnOK_Click(object sender, EventArgs e)
		{
			// The layer is the only input checked here. The file name and projection may still be
			// empty when OK returns.
			if (string.IsNullOrEmpty(comboLayer.Text))
			{
				System.Windows.Forms.MessageBox.Show("You must specify the layer to import the file into", _ic.AppName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			// Settings are saved only on OK, so Cancel leaves the remembered layer and projection
			// unchanged.
			Properties.Settings.GetInstance().ImportSurpacProj = ucProjection.ProjectionWKT;
			Properties.Settings.GetInstance().SurpacImportLayer = comboLayer.Text;
			Properties.Settings.GetInstance().Save();
			// DialogResult is set before Close, so the caller of ShowDialog sees OK.
			DialogResult = DialogResult.OK;
			Close();
		}
		
		private void Cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            button2 = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            comboType = new System.Windows.Forms.ComboBox();
            btnChooseFile = new System.Windows.Forms.Button();
            txtFilename = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            comboLayer = new System.Windows.Forms.ComboBox();
            ucProjection = new ucShowProjection();
            SuspendLayout();
            // 
            // button2
            // 
            button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            button2.Location = new System.Drawing.Point(273, 134);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(75, 23);
            button2.TabIndex = 17;
            button2.Text = "Cancel";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new System.EventHandler(Cancel_Click);
            // 
            // btnOK
            // 
            btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnOK.Location = new System.Drawing.Point(192, 134);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 16;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(BtnOK_Click);
            // 
            // comboType
            // 
            comboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboType.FormattingEnabled = true;
            comboType.Items.AddRange(new object[] { "Design", "String", "Wireframe" });
            comboType.Location = new System.Drawing.Point(113, 39);
            comboType.Name = "comboType";
            comboType.Size = new System.Drawing.Size(156, 21);
            comboType.TabIndex = 12;
            // 
            // btnChooseFile
            // 
            btnChooseFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            btnChooseFile.Location = new System.Drawing.Point(324, 69);
            btnChooseFile.Name = "btnChooseFile";
            btnChooseFile.Size = new System.Drawing.Size(24, 21);
            btnChooseFile.TabIndex = 11;
            btnChooseFile.Text = "...";
            btnChooseFile.UseVisualStyleBackColor = true;
            btnChooseFile.Click += new System.EventHandler(BtnChooseFile_Click);
            // 
            // txtFilename
            // 
            txtFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            txtFilename.Location = new System.Drawing.Point(113, 70);
            txtFilename.Name = "txtFilename";
            txtFilename.Size = new System.Drawing.Size(205, 20);
            txtFilename.TabIndex = 10;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(9, 72);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(60, 13);
            label2.TabIndex = 9;
            label2.Text = "File to import";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(12, 42);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(66, 13);
            label4.TabIndex = 18;
            label4.Text = "Type of import";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 15);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(33, 13);
            label1.TabIndex = 22;
            label1.Text = "Layer";
            // 
            // comboLayer
            // 
            comboLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            comboLayer.FormattingEnabled = true;
            comboLayer.Location = new System.Drawing.Point(113, 12);
            comboLayer.Name = "comboLayer";
            comboLayer.Size = new System.Drawing.Size(237, 21);
            comboLayer.TabIndex = 21;
            // 
            // ucProjection
            // 
            ucProjection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            ucProjection.Location = new System.Drawing.Point(8, 96);
            ucProjection.MaximumSize = new System.Drawing.Size(500, 32);
            ucProjection.MinimumSize = new System.Drawing.Size(200, 32);
            ucProjection.Name = "ucProjection";
            ucProjection.ProjectionWKT = "";
            ucProjection.Size = new System.Drawing.Size(342, 32);
            ucProjection.TabIndex = 23;
            // 
            // frmImportSurpac
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(360, 161);
            Controls.Add(ucProjection);
            Controls.Add(label1);
            Controls.Add(comboLayer);
            Controls.Add(label4);
            Controls.Add(button2);
            Controls.Add(btnOK);
            Controls.Add(comboType);
            Controls.Add(btnChooseFile);
            Controls.Add(txtFilename);
            Controls.Add(label2);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Name = "frmImportSurpac";
            Text = "Import Surpac DTM, STR, BWF or MSD file";
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
	}
}
