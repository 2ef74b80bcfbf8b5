/*
 * Thins the geometries highlighted through the scene manager, using one tolerance from a spin box.
 * Thin returns a new geometry, which the handler swaps into the layer that holds the original.
 * Manager must be set first, because it supplies the geometries, the undo step and the scene
 * refresh.
 */
using System;
using System.Collections;
using System.ComponentModel;
using BrireLix.Spatial.VU;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
	/// <summary> 
	/// Summary description for frmThin.
	/// </summary>
	public class frmThin : global::System.Windows.Forms.Form
	{
		private BrireLix.Spatial.VU.SceneManager m_Manager;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Tolerance passed to Thin. The designer limits it to 0 through 1 in steps of 0.1,
		/// starting at 0.3.
		/// </summary>
		private System.Windows.Forms.NumericUpDown m_UpDownMaxDelta;
		private DevExpress.XtraEditors.SimpleButton m_CommandThin;
		private System.Windows.Forms.Label m_StatusLabel;
		private System.Windows.Forms.ToolTip toolTip1;

		public frmThin()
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

		private void m_CommandThin_Click(object e, global::System.EventArgs g)
		{
			global::System.Collections.Generic.IList<Geometry> list = global::BrireLix.Spatial.VU.Scene.Functions.GetHighlightedEditableGeometries(Manager);
			// With nothing highlighted, a message is shown and the handler returns before the
			// cursor changes.
			if (list.Count == 0)
			{
				global::System.Windows.Forms.MessageBox.Show(StringTable.alp(-136132433));

				return;
			}
			m_StatusLabel.Text = string.Empty;
			global::System.Windows.Forms.Cursor.Current = global::System.Windows.Forms.Cursors.WaitCursor;
			

			// Get the input params
			global::System.Double num = (double)m_UpDownMaxDelta.Value;

			try
			{
				// Undo rows are recorded for the original geometries before any of them is
				// replaced.
				Manager.SetUndoRows(UndoItem.State.Modify, list, StringTable.alp(-136120400));

				foreach(Geometry item in list)
				{
                    // Call the Thin method on each Geometry
					Geometry thinned = item.Thin(num);

					// Now find the layer holding the original geom and replace it
					Layer layer = Layer.FromObject(item);
					
					// If no layer holds the original, the thinned result is discarded and the
					// original stays in place.
					if(layer!=null)
						layer.ReplaceGeometry(item, thinned);
				}
				m_StatusLabel.Text = string.Format(StringTable.alp(-136093521), list.Count);
				Manager.RefreshScenes();
			}
			catch(global::System.Exception ex)
			{
				
				// An exception stops the loop midway, so geometries already replaced stay replaced
				// and the scenes are not refreshed.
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
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(frmThin));
			this.label1 = new global::System.Windows.Forms.Label();
			this.m_UpDownMaxDelta = new global::System.Windows.Forms.NumericUpDown();
			this.m_CommandThin = new DevExpress.XtraEditors.SimpleButton();
			this.m_StatusLabel = new global::System.Windows.Forms.Label();
			this.toolTip1 = new global::System.Windows.Forms.ToolTip(this.components);
			((global::System.ComponentModel.ISupportInitialize)(this.m_UpDownMaxDelta)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new global::System.Drawing.Point(16, 11);
			this.label1.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label1.Name = StringTable.alp(-136127094);
			this.label1.Size = new global::System.Drawing.Size(102, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = StringTable.alp(-136093497);
			// 
			// m_UpDownMaxDelta
			// 
			this.m_UpDownMaxDelta.DecimalPlaces = 4;
			this.m_UpDownMaxDelta.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.m_UpDownMaxDelta.Location = new global::System.Drawing.Point(147, 9);
			this.m_UpDownMaxDelta.Margin = new global::System.Windows.Forms.Padding(4);
			this.m_UpDownMaxDelta.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.m_UpDownMaxDelta.Name = StringTable.alp(-136085023);
			this.m_UpDownMaxDelta.Size = new global::System.Drawing.Size(109, 22);
			this.m_UpDownMaxDelta.TabIndex = 1;
			this.toolTip1.SetToolTip(this.m_UpDownMaxDelta, StringTable.alp(-136093476));
			this.m_UpDownMaxDelta.Value = new decimal(new int[] {
            3,
            0,
            0,
            65536});
			// 
			// m_CommandThin
			// 
			this.m_CommandThin.Location = new global::System.Drawing.Point(264, 5);
			this.m_CommandThin.Margin = new global::System.Windows.Forms.Padding(4);
			this.m_CommandThin.Name = StringTable.alp(-136085005);
			this.m_CommandThin.Size = new global::System.Drawing.Size(127, 28);
			this.m_CommandThin.TabIndex = 2;
			this.m_CommandThin.Text = StringTable.alp(-136089739);
			this.m_CommandThin.Click += new global::System.EventHandler(this.m_CommandThin_Click);
			// 
			// m_StatusLabel
			// 
			this.m_StatusLabel.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
			this.m_StatusLabel.Location = new global::System.Drawing.Point(16, 39);
			this.m_StatusLabel.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
			this.m_StatusLabel.Name = StringTable.alp(-136057408);
			this.m_StatusLabel.Size = new global::System.Drawing.Size(375, 22);
			this.m_StatusLabel.TabIndex = 3;
			// 
			// frmThin
			// 
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new global::System.Drawing.Size(407, 70);
			this.Controls.Add(this.m_StatusLabel);
			this.Controls.Add(this.m_CommandThin);
			this.Controls.Add(this.m_UpDownMaxDelta);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((global::System.Drawing.Icon)(resources.GetObject(StringTable.alp(-136130261))));
			this.Margin = new global::System.Windows.Forms.Padding(4);
			this.Name = StringTable.alp(-136089727);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.Manual;
			this.Text = StringTable.alp(-136120400);
			((global::System.ComponentModel.ISupportInitialize)(this.m_UpDownMaxDelta)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
