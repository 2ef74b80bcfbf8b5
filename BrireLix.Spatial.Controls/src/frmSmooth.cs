/*
 * Smooths the geometries highlighted through the scene manager in place, using a tolerance and an
 * order taken from two spin boxes. Manager must be set before the button is clicked, because the
 * handler uses it to fetch the geometries, record an undo step and refresh the scenes. The handler
 * also flags each linked unchanged DataRow as modified.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
	/// <summary> 
	/// Summary description for frmSmooth.
	/// </summary>
	public class frmSmooth : global::System.Windows.Forms.Form
	{
		private BrireLix.Spatial.VU.SceneManager m_Manager;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Tolerance passed to SmoothInPlace. The designer limits it to 0 through 1 in steps of
		/// 0.1, starting at 0.
		/// </summary>
		private System.Windows.Forms.NumericUpDown m_UpDownMaxDelta;
		private DevExpress.XtraEditors.SimpleButton m_CommandSmooth;
		private System.Windows.Forms.Label m_StatusLabel;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Order passed to SmoothInPlace, with a designer minimum of 2 and a starting value of 10.
		/// </summary>
		private System.Windows.Forms.NumericUpDown m_Order;


		public frmSmooth()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public BrireLix.Spatial.VU.SceneManager Manager
		{
			get{return m_Manager;}
			set{m_Manager = value;}
		}

		private void m_CommandSmooth_Click(object e, global::System.EventArgs g)
		{
			global::System.Collections.Generic.IList<Geometry> list = global::BrireLix.Spatial.VU.Scene.Functions.GetHighlightedEditableGeometries(Manager);
			// With nothing highlighted, a message is shown and the handler returns before it
			// touches the status label or the cursor.
			if (list.Count == 0)
			{
				global::System.Windows.Forms.MessageBox.Show(StringTable.alp(-136132433));

				return;
			}
			m_StatusLabel.Text = string.Empty;
			global::System.Windows.Forms.Cursor.Current = global::System.Windows.Forms.Cursors.WaitCursor;

			
			// Get the input params
			global::System.Double maxDelta = (double)m_UpDownMaxDelta.Value;
		    global::System.Int32 order = (Int32)m_Order.Value;

			try
			{
				// Undo rows are recorded for the whole list before any geometry is changed.
				Manager.SetUndoRows(UndoItem.State.Modified, list, StringTable.alp(-136119252));

				foreach(Geometry g2 in list)
				{                    
					// Smooth each Geometry in place
					g2.SmoothInPlace(maxDelta,order);

					// Check if this geom is linked to a row as we need to update the row
					global::System.Data.DataRow dataRow = g2.Tag as global::System.Data.DataRow;

					// Rows already Added or Modified keep their state, and a Tag that is not a
					// DataRow is skipped.
					if (dataRow!=null && dataRow.RowState == global::System.Data.DataRowState.Unchanged)
					{			
						dataRow.SetModified();
					}                   
				}
				m_StatusLabel.Text = string.Format(StringTable.alp(-136093259), list.Count);
				Manager.RefreshScenes();
			}
			catch(global::System.Exception ex)
			{
				
				// An exception stops the loop midway, so earlier geometries stay smoothed and the
				// scenes are not refreshed.
				global::System.Windows.Forms.MessageBox.Show(StringTable.alp(-136132570) + ex.Message);
			}
			
			// Reached after success or a caught exception, so the wait cursor is cleared either
			// way.
			global::System.Windows.Forms.Cursor.Current = global::System.Windows.Forms.Cursors.Default;	
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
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
            this.components = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(frmSmooth));
            this.label1 = new global::System.Windows.Forms.Label();
            this.m_UpDownMaxDelta = new global::System.Windows.Forms.NumericUpDown();
            this.m_CommandSmooth = new DevExpress.XtraEditors.SimpleButton();
            this.m_StatusLabel = new global::System.Windows.Forms.Label();
            this.toolTip1 = new global::System.Windows.Forms.ToolTip(this.components);
            this.label2 = new global::System.Windows.Forms.Label();
            this.m_Order = new global::System.Windows.Forms.NumericUpDown();
            ((global::System.ComponentModel.ISupportInitialize)(this.m_UpDownMaxDelta)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.m_Order)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new global::System.Drawing.Point(12, 9);
            this.label1.Name = StringTable.alp(-136127094);
            this.label1.Size = new global::System.Drawing.Size(72, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = StringTable.alp(-136093236);
            // 
            // m_UpDownMaxDelta
            // 
            this.m_UpDownMaxDelta.DecimalPlaces = 4;
            this.m_UpDownMaxDelta.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.m_UpDownMaxDelta.Location = new global::System.Drawing.Point(90, 7);
            this.m_UpDownMaxDelta.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_UpDownMaxDelta.Name = StringTable.alp(-136086455);
            this.m_UpDownMaxDelta.Size = new global::System.Drawing.Size(65, 20);
            this.m_UpDownMaxDelta.TabIndex = 1;
            this.toolTip1.SetToolTip(this.m_UpDownMaxDelta, StringTable.alp(-136093221));
            // 
            // m_CommandSmooth
            // 
            this.m_CommandSmooth.Location = new global::System.Drawing.Point(175, 4);
            this.m_CommandSmooth.Name = StringTable.alp(-136099724);
            this.m_CommandSmooth.Size = new global::System.Drawing.Size(118, 23);
            this.m_CommandSmooth.TabIndex = 2;
            this.m_CommandSmooth.Text = StringTable.alp(-136093644);
            this.m_CommandSmooth.Click += new global::System.EventHandler(this.m_CommandSmooth_Click);
            // 
            // m_StatusLabel
            // 
            this.m_StatusLabel.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
            this.m_StatusLabel.Location = new global::System.Drawing.Point(12, 64);
            this.m_StatusLabel.Name = StringTable.alp(-136057408);
            this.m_StatusLabel.Size = new global::System.Drawing.Size(281, 18);
            this.m_StatusLabel.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new global::System.Drawing.Point(12, 39);
            this.label2.Name = StringTable.alp(-136127604);
            this.label2.Size = new global::System.Drawing.Size(133, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = StringTable.alp(-136093630);
            // 
            // m_Order
            // 
            this.m_Order.Location = new global::System.Drawing.Point(175, 37);
            this.m_Order.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.m_Order.Name = StringTable.alp(-136093587);
            this.m_Order.Size = new global::System.Drawing.Size(53, 20);
            this.m_Order.TabIndex = 5;
            this.m_Order.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // frmSmooth
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(305, 87);
            this.Controls.Add(this.m_Order);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_StatusLabel);
            this.Controls.Add(this.m_CommandSmooth);
            this.Controls.Add(this.m_UpDownMaxDelta);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject(StringTable.alp(-136130261))));
            this.Name = StringTable.alp(-136093584);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.Manual;
            this.Text = StringTable.alp(-136119252);
            ((global::System.ComponentModel.ISupportInitialize)(this.m_UpDownMaxDelta)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.m_Order)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
