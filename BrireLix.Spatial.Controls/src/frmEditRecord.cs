/*
 * A record-editing dialog around an embedded ucEditRecord. Its properties and the NewRow event
 * pass straight through to that control, so callers set the manager, layer, record and mode before
 * showing it. Save closes with OK when the control's Save returns false. If saving throws, the
 * user can Retry, which leaves the form open, or cancel, which cancels the edit and closes with
 * Abort. Every way of closing runs the control's Cleanup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
namespace BrireLix.Spatial.Controls
{
	public class frmEditRecord : Form
	{
		private IContainer components = null;
		private ucEditRecord ctlEdit;
		private DevExpress.XtraEditors.SimpleButton cmdSave;
		public frmEditRecord()
		{
			InitializeComponent();
		}
		public object Data
		{
			get
			{return ctlEdit.Data;}
			set
			{ctlEdit.Data = value;}
		}
		public SceneManager Manager
		{
			get	{return ctlEdit.Manager;}
			set	{ctlEdit.Manager = value;}
		}
		public Layer Layer
		{
			get	{return ctlEdit.Layer;}
			set	{ctlEdit.Layer = value;}
		}
		public bool AddingMode
		{
			get{return ctlEdit.AddingMode;}
			set{ctlEdit.AddingMode = value;}
		}
		public int CurrentRecordIndex
		{
			get{return ctlEdit.CurrentRecordIndex;}
			set{ctlEdit.CurrentRecordIndex = value;}
		}
		private void cmdSave_Click(object sender, EventArgs e)
		{
			try
			{
				// Only a false result closes the dialog; true leaves it open without any message.
				if(ctlEdit.Save() == false)
				{					
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			catch(Exception exc)
			{
				// Any answer other than Retry, including dismissing the box, cancels the edit and
				// closes with Abort instead of OK.
				if(MessageBox.Show(exc.Message, "Error Saving", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Retry)
				{				
					ctlEdit.Cancel();
					DialogResult = DialogResult.Abort;
					Close();
				}				
			}			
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

		public event ucEditRecord.NewRowDelegate NewRow
		{
			add
			{
				ctlEdit.NewRow += value;
			}
			remove
			{
				ctlEdit.NewRow -= value;
			}
		}		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditRecord));
			this.ctlEdit = new BrireLix.Spatial.Controls.ucEditRecord();
			this.cmdSave = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// ctlEdit
			// 
			this.ctlEdit.AddingMode = false;
			this.ctlEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlEdit.Data = null;
			this.ctlEdit.Layer = null;
			this.ctlEdit.Location = new System.Drawing.Point(1, 1);
			this.ctlEdit.Manager = null;
			this.ctlEdit.Name = "ctlEdit";
			this.ctlEdit.Size = new System.Drawing.Size(637, 261);
			this.ctlEdit.TabIndex = 0;
			// 
			// cmdSave
			// 
			this.cmdSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdSave.Location = new System.Drawing.Point(552, 268);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Size = new System.Drawing.Size(75, 23);
			this.cmdSave.TabIndex = 1;
			this.cmdSave.Text = "Save";
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			// 
			// frmEditRecord
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(639, 296);
			this.Controls.Add(this.cmdSave);
			this.Controls.Add(this.ctlEdit);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmEditRecord";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Editing";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEditRecord_FormClosing);
			this.ResumeLayout(false);

		}
		

		/// <summary>
		/// Runs on every close path, whether OK, Abort or the window's own close button.
		/// </summary>
		private void frmEditRecord_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			ctlEdit.Cleanup();
		}
		#endregion
	}
}
