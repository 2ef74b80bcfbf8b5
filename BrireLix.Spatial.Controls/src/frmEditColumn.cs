/*
 * A column-properties dialog wrapped around an embedded ucEditColumn. Every public property reads
 * and writes straight through to that control, so callers set the table, column index and
 * attributes before showing the form and read them back after it closes. The OK button sets
 * DialogResult.OK only when the name is non-blank and has no dot. When an existing column of a
 * known table is being edited, the name must also not clash with another table column or with a
 * calculated column of the table's layer.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Columns;
namespace BrireLix.Spatial.Controls
{
	public class frmEditColumn : Form
	{
		private IContainer components = null;
		private Panel pnlMain;
		private ucEditColumn ucEc;
		private DevExpress.XtraEditors.SimpleButton cmdOk;
		public frmEditColumn()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Setting Table only hands it to the embedded control; the OK check uses it together with
		/// EditColumnIndex to find the column being renamed.
		/// </summary>
		public DataTable Table
		{
			get	{return ucEc.Table;}
			set {ucEc.Table = value;}
		}
		public string ColumnName 
		{
			get	{return ucEc.ColumnName;}
			set {ucEc.ColumnName = value;}
		}
		public Type DataType
		{
			get	{return ucEc.DataType;}
			set {ucEc.DataType = value;}
		}
		public string InitialExpression
		{
			get	{return ucEc.InitialExpression;}
			set {ucEc.InitialExpression = value;}
		}
		public int EditColumnIndex 
		{
			get	{return ucEc.EditColumnIndex;}
			set {ucEc.EditColumnIndex = value;}
		}
		public bool AutoIncrement 
		{
			get	{return ucEc.AutoIncrement;}
			set {ucEc.AutoIncrement = value;}
		}
		public long AutoIncrementSeed 
		{
			get	{return ucEc.AutoIncrementSeed;}
			set {ucEc.AutoIncrementSeed = value;}
		}
		public long AutoIncrementStep 
		{
			get	{return ucEc.AutoIncrementStep;}
			set {ucEc.AutoIncrementStep = value;}
		}
		public bool ReadOnly 
		{
			get	{return ucEc.Readonly;}
			set {ucEc.Readonly = value;}
		}
		public bool Required 
		{
			get	{return ucEc.Required;}
			set {ucEc.Required = value;}
		}
		public int MaxLength
		{
			get	{return ucEc.MaxLength;}
			set {ucEc.MaxLength = value;}
		}
		public bool Unique 
		{
			get	{return ucEc.Unique;}
			set {ucEc.Unique = value;}
		}
		public bool Key 
		{
			get	{return ucEc.Key;}
			set {ucEc.Key = value;}
		}
		public ColumnProperties ColumnProperties {get{return ucEc.ColumnProperties;}}

		private void cmdOk_Click(object sender, EventArgs e)
		{			
			// Null, blank or dotted names are rejected and the dialog stays open; for example
			// "a.b" has IndexOf(".") of 1, so it fails.
			if((ColumnName == null) || (ColumnName.Trim() == "") || ColumnName.IndexOf(".") >= 0)
			{
				MessageBox.Show("Invalid column name");
				return;
			}
			// Duplicate checks run only for an index inside the table's column range, so with a
			// null Table or the designer default of -1 any otherwise valid name is accepted.
			if((Table != null) && (EditColumnIndex >= 0) && (EditColumnIndex < Table.Columns.Count))
			{
				// The comparison with the column's current name ignores case, so keeping the same
				// name in different letter case is not reported as taken.
				if((string.Compare(ColumnName, Table.Columns[EditColumnIndex].ColumnName, true) != 0) && Table.Columns.Contains(ColumnName))
				{
					MessageBox.Show("Column name is already in use");
					return;
				}
				// Calculated columns belong to the layer rather than the DataTable, so they need
				// their own check; a table with no layer skips it.
				Layer lyr = Layer.FromObject(Table);
				if(lyr != null)
				{
					if(lyr.CalculatedColumns.Contains(ColumnName))
					{
						MessageBox.Show("Column name is already in use");
						return;
					}
				}
				
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlMain = new System.Windows.Forms.Panel();
			this.cmdOk = new DevExpress.XtraEditors.SimpleButton();
			this.ucEc = new BrireLix.Spatial.Controls.ucEditColumn();
			this.pnlMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMain
			// 
			this.pnlMain.Controls.Add(this.cmdOk);
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlMain.Location = new System.Drawing.Point(0, 302);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(538, 38);
			this.pnlMain.TabIndex = 0;
			// 
			// cmdOk
			// 
			this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdOk.Location = new System.Drawing.Point(451, 6);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(75, 23);
			this.cmdOk.TabIndex = 0;
			this.cmdOk.Text = "OK";
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			// 
			// ucEc
			// 
			this.ucEc.ColumnName = "";
			this.ucEc.DataType = typeof(string);
			this.ucEc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ucEc.EditColumnIndex = -1;
			this.ucEc.Location = new System.Drawing.Point(0, 0);
			this.ucEc.Name = "ucEc";
			this.ucEc.Size = new System.Drawing.Size(538, 302);
			this.ucEc.TabIndex = 1;
			this.ucEc.Table = null;
			// 
			// frmEditColumn
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(538, 340);
			this.Controls.Add(this.ucEc);
			this.Controls.Add(this.pnlMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmEditColumn";
			this.Text = "Column Properties";
			this.pnlMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
