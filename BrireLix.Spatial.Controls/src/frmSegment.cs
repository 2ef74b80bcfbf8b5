/*
 * Splits every highlighted, editable shape of the manager's scene into pieces of a length chosen
 * in the form. It acts when OK is clicked. The handler gets the shapes through Manager, records
 * one undo step, segments each shape in place and marks its data row as modified. It then shows
 * how many shapes were processed and refreshes the scenes. Manager must be set before OK is
 * clicked, since the handler calls it directly. Any exception is reported in a message box.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using BrireLix.Spatial;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU;

using System.Drawing;
using System.Data;
using ColorMine.ColorSpaces;
namespace BrireLix.Spatial.Controls
{
	public class frmSegment : Form 
    {
		private SceneManager _Manager;
		private IContainer components;
		private Label label2;
		private NumericUpDown nudSegmentLength;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private Label lblCount;
		private ToolTip toolTip1;

		public frmSegment()
		{
			InitializeComponent();
		}
		public SceneManager Manager
		{
			get { return this._Manager; }
			set { this._Manager = value; }
		}
		private void btnOK_Click(
			System.Object												sender,
			System.EventArgs											e)
		{
            // Works only on shapes that are both highlighted and editable; an empty result shows a
            // message and leaves the count label unchanged.
            IList<Geometry> geometries = VU.Scene.Functions.GetHighlightedEditableGeometries(this.Manager);
			if ( geometries.Count == 0)
			{
				MessageBox.Show(StringTable.alp(-136132433));
				return;
			}
			// Cleared before the work starts, so a failed run leaves no count from an earlier run.
			lblCount.Text = string.Empty;
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			// The control holds a decimal from 0 up to 1,000,000,000 with two decimals, stepping
			// by 0.1 and defaulting to 10. That value is passed unchanged to each shape's
			// SegmentInPlace.
			double length = (double)this.nudSegmentLength.Value;
			try
			{
				// Undo rows are recorded before any shape is segmented, so one undo step restores
				// every shape in the list.
				Manager.SetUndoRows(UndoItem.State.Modified, geometries, StringTable.alp(-136118965));

				foreach ( var geometry in geometries )
				{
					geometry.SegmentInPlace(length);

                    // A row still marked Unchanged is flagged as modified so the geometry change
                    // counts as a pending edit.
                    var dr = geometry.Tag as DataRow;
					if ( dr != null && dr.RowState == DataRowState.Unchanged )
						dr.SetModified();
					
				}
				// The count is the number of shapes processed; three highlighted shapes show 3.
				lblCount.Text = string.Format(StringTable.alp(-136086499), geometries.Count);
				Manager.RefreshScenes();
			}
			catch ( System.Exception  exc )
			{
				// Shapes segmented before the exception keep their changes, their undo rows are
				// already recorded, and the count label stays empty.
				MessageBox.Show(StringTable.alp(-136132570) + exc.Message);
				
			}
			// Runs after the catch as well, so the cursor is reset whether segmenting succeeded or
			// failed.
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

        private void frmSegment_Load(object sender, EventArgs e)
        {

        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// StartPosition is Manual, so the caller places the form; it stays out of the taskbar.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSegment));
			this.label2 = new System.Windows.Forms.Label();
			this.nudSegmentLength = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.lblCount = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.nudSegmentLength)).BeginInit();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(32, 21);
			this.label2.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
			this.label2.Name = StringTable.alp(-136127094);
			this.label2.Size = new System.Drawing.Size(292, 32);
			this.label2.TabIndex = 0;
			this.label2.Text = StringTable.alp(-136086473);
			// 
			// nudSegmentLength
			// 
			this.nudSegmentLength.DecimalPlaces = 2;
			this.nudSegmentLength.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			this.nudSegmentLength.Location = new System.Drawing.Point(340, 17);
			this.nudSegmentLength.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.nudSegmentLength.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
			this.nudSegmentLength.Name = StringTable.alp(-136086455);
			this.nudSegmentLength.Size = new System.Drawing.Size(248, 38);
			this.nudSegmentLength.TabIndex = 1;
			this.toolTip1.SetToolTip(this.nudSegmentLength, StringTable.alp(-136086440));
			this.nudSegmentLength.Value = new decimal(new int[] { 10, 0, 0, 0 });
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(624, 7);
			this.btnOK.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.btnOK.Name = StringTable.alp(-136099724);
			this.btnOK.Size = new System.Drawing.Size(315, 55);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = StringTable.alp(-136086401);
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// lblCount
			// 
			this.lblCount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblCount.Location = new System.Drawing.Point(32, 100);
			this.lblCount.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
			this.lblCount.Name = StringTable.alp(-136057408);
			this.lblCount.Size = new System.Drawing.Size(892, 43);
			this.lblCount.TabIndex = 3;
			// 
			// frmSegment
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(956, 162);
			this.Controls.Add(this.lblCount);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.nudSegmentLength);
			this.Controls.Add(this.label2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.alp(-136130261))));
			this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.Name = StringTable.alp(-136086380);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = StringTable.alp(-136118965);
			this.Load += new System.EventHandler(this.frmSegment_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudSegmentLength)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
    }
}
