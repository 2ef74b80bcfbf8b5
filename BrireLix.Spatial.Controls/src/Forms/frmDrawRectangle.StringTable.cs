/*
 * A tool window that holds the options for a rectangle drawing command: left and right offsets, an
 * optional fixed length, a 3D flag and one of four draw modes. Offsets, 3D and mode are restored
 * from user settings at construction and saved again when the form closes. Checking the Draw box
 * builds a DrawRectangleCommand from the current control values and makes it the manager's current
 * command. While that command exists, each control's change handler pushes its new value straight
 * into it. The command reports back through OnEnded, which clears it and unchecks Draw, and
 * LengthChanged, which copies its length into the Length box.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.Controls.Properties;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.CmdHelpers;
using BrireLix.Spatial.VU.ApplicationCore.ScriptHelpers;
using BrireLix.Spatial.Extensions.QWL.Extensions;

namespace BrireLix.Spatial.Controls.Forms
{
	public class frmDrawRectangle : Form
	{
		private SceneManager manager;

		/// <summary>
		/// Non-null only while a command started by this form is running. Every change handler
		/// tests it, so edits made before Draw is checked only change the controls and are read
		/// when the command is built.
		/// </summary>
		private DrawRectangleCommand drawCommand;

		private System.ComponentModel.IContainer components;

		private Label lblLeftOffset;

		private Label lblRightOffset;

		private NumericUpDown numLeftOffset;

		private NumericUpDown numRightOffset;

		private CheckBox chk3D;

		private ToolTip toolTip;

		private CheckBox chkDraw;

		private Label lblLength;

		private NumericUpDown numLength;

		private CheckBox chkFixedLength;

		private RadioButton rbPolygon;

		private RadioButton rbClosed;

		private RadioButton rb2Lines;

		private RadioButton rb3Lines;

		/// <summary>
		/// A plain field setter with no event wiring, so assigning a new manager does not move a
		/// running command to it.
		/// </summary>
		public SceneManager Manager
		{
			get
			{
				return manager;
			}
			set
			{
				manager = value;
			}
		}

		/// <summary>
		/// The getter and setter convert between the box's decimal and double, so every offset the
		/// command receives comes from the control's range and decimal places.
		/// </summary>
		public double LeftOffset
		{
			get
			{
				return (double)numLeftOffset.Value;
			}
			set
			{
				numLeftOffset.Value = (decimal)value;
			}
		}

		public double RightOffset
		{
			get
			{
				return (double)numRightOffset.Value;
			}
			set
			{
				numRightOffset.Value = (decimal)value;
			}
		}

		public double Length
		{
			get
			{
				return (double)numLength.Value;
			}
			set
			{
				numLength.Value = (decimal)value;
			}
		}

		public bool Is3D
		{
			get
			{
				return chk3D.Checked;
			}
			set
			{
				chk3D.Checked = value;
			}
		}

		public bool DrawPolygon
		{
			get
			{
				return rbPolygon.Checked;
			}
			set
			{
				rbPolygon.Checked = value;
			}
		}

		public bool DrawClosed
		{
			get
			{
				return rbClosed.Checked;
			}
			set
			{
				rbClosed.Checked = value;
			}
		}

		public bool Draw2Lines
		{
			get
			{
				return rb2Lines.Checked;
			}
			set
			{
				rb2Lines.Checked = value;
			}
		}

		public bool Draw3Lines
		{
			get
			{
				return rb3Lines.Checked;
			}
			set
			{
				rb3Lines.Checked = value;
			}
		}

		public frmDrawRectangle()
		{
			InitializeComponent();
			// Assigning a NumericUpDown value outside its Minimum to Maximum range throws, so a
			// stored offset outside that range stops construction here.
			LeftOffset = Settings.Default.LastLeftOffset;
			RightOffset = Settings.Default.LastRightOffset;
			Is3D = Settings.Default.LastRect3D;
			// drawCommand is still null, so the CheckedChanged handlers fired by these assignments
			// change nothing. Checking one radio button unchecks the others in the same container,
			// so if more than one stored flag is true, the last one assigned wins. If all are
			// false, no mode is selected.
			DrawPolygon = Settings.Default.LastRectDrawPolygon;
			DrawClosed = Settings.Default.LastRectDrawClosed;
			Draw2Lines = Settings.Default.LastRectDraw2Lines;
			Draw3Lines = Settings.Default.LastRectDraw3Lines;
			numLeftOffset.SelectAllOnFocus(); numRightOffset.SelectAllOnFocus(); numLength.SelectAllOnFocus(); 
			// Runs after the restore so the Length box is enabled only when the fixed-length box,
			// which keeps its designer state, is checked.
			UpdateLengthEnabled();
		}

		/// <summary>
		/// Saves the settings the constructor restores. The fixed-length flag and Length are not
		/// saved, so they start from the designer values each session.
		/// </summary>
		private void frmDrawRectangle_FormClosing(object e, FormClosingEventArgs g)
		{
			Settings.Default.LastLeftOffset = LeftOffset;
			Settings.Default.LastRightOffset = RightOffset;
			Settings.Default.LastRect3D = Is3D;
			Settings.Default.LastRectDrawPolygon = DrawPolygon;
			Settings.Default.LastRectDrawClosed = DrawClosed;
			Settings.Default.LastRectDraw2Lines = Draw2Lines;
			Settings.Default.LastRectDraw3Lines = Draw3Lines;
			Settings.Default.Save();
			// The handlers are detached before the manager's command is cleared, so nothing the
			// command raises afterwards reaches this closing form.
			if (drawCommand != null)
			{
				drawCommand.OnEnded -= drawCommand_OnEnded;
				drawCommand.LengthChanged -= drawCommand_LengthChanged;
				Manager.CurrentCommand = null;
				drawCommand = null;
			}
		}

		/// <summary>
		/// Manager must be assigned before the box is checked, because both branches dereference
		/// it.
		/// </summary>
		private void chkDraw_CheckedChanged(object e, EventArgs g)
		{
			if (chkDraw.Checked)
			{
				// The null check keeps a second check event from replacing a command that is
				// already running.
				if (drawCommand == null)
				{
					drawCommand = new DrawRectangleCommand
					{
						LeftOffset = LeftOffset,
						RightOffset = RightOffset,
						Is3D = Is3D,
						DrawPolygon = DrawPolygon,
						DrawClosed = DrawClosed,
						Draw3Lines = Draw3Lines,
						Draw2Lines = Draw2Lines,
						FixedLength = chkFixedLength.Checked,
						Length = Length
					};
					drawCommand.OnEnded += drawCommand_OnEnded;
					drawCommand.LengthChanged += drawCommand_LengthChanged;
					Manager.CurrentCommand = drawCommand;
				}
			}
			else
			{
				// The command is forgotten after it leaves the manager, so the next check builds a
				// new one from the values the controls hold at that moment.
				if (drawCommand != null)
				{
					Manager.CurrentCommand = null;
					drawCommand = null;
				}
			}
		}

		private void chkFixedLength_CheckedChanged(object e, EventArgs g)
		{
			if (drawCommand != null)
			{
				drawCommand.FixedLength = chkFixedLength.Checked;
			}
			// Runs whether or not a command exists, so the Length box follows the check box at all
			// times.
			UpdateLengthEnabled();
		}

		private void chk3D_CheckedChanged(object e, EventArgs g)
		{
			if (drawCommand != null)
			{
				drawCommand.Is3D = chk3D.Checked;
			}
		}

		/// <summary>
		/// Every radio button shares this handler, and all four flags are copied each time.
		/// Unchecking the old mode and checking the new one each fire this handler, so the command
		/// ends with one flag set.
		/// </summary>
		private void DrawMode_CheckedChanged(object e, EventArgs g)
		{
			if (drawCommand != null)
			{
				drawCommand.DrawPolygon = rbPolygon.Checked;
				drawCommand.DrawClosed = rbClosed.Checked;
				drawCommand.Draw2Lines = rb2Lines.Checked;
				drawCommand.Draw3Lines = rb3Lines.Checked;
			}
		}

		private void numLeftOffset_ValueChanged(object e, EventArgs g)
		{
			if (drawCommand != null)
			{
				drawCommand.LeftOffset = LeftOffset;
			}
		}

		private void numRightOffset_ValueChanged(object e, EventArgs g)
		{
			if (drawCommand != null)
			{
				drawCommand.RightOffset = RightOffset;
			}
		}

		/// <summary>
		/// A typed length reaches the command only while fixed length is on. Otherwise the command
		/// keeps the length it was created with.
		/// </summary>
		private void numLength_ValueChanged(object e, EventArgs g)
		{
			if (drawCommand != null && chkFixedLength.Checked)
			{
				drawCommand.Length = Length;
			}
		}

		private void UpdateLengthEnabled()
		{
			// Disabling the box stops the user from typing a length, but drawCommand_LengthChanged
			// can still write to it.
			numLength.Enabled = chkFixedLength.Checked;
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
		/// Builds the controls by hand. Names, captions and tooltips are looked up through
		/// StringTable.alp by number. All four radio buttons sit directly on the form, so they form
		/// one exclusive group, and they share DrawMode_CheckedChanged.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			lblLeftOffset = new Label();
			lblRightOffset = new Label();
			numLeftOffset = new NumericUpDown();
			numRightOffset = new NumericUpDown();
			chk3D = new CheckBox();
			chkDraw = new CheckBox();
			toolTip = new ToolTip(components);
			numLength = new NumericUpDown();
			chkFixedLength = new CheckBox();
			lblLength = new Label();
			rbPolygon = new RadioButton();
			rbClosed = new RadioButton();
			rb2Lines = new RadioButton();
			rb3Lines = new RadioButton();
			((System.ComponentModel.ISupportInitialize)numLeftOffset).BeginInit();
			((System.ComponentModel.ISupportInitialize)numRightOffset).BeginInit();
			((System.ComponentModel.ISupportInitialize)numLength).BeginInit();
			SuspendLayout();
			lblLeftOffset.AutoSize = true;
			lblLeftOffset.Location = new System.Drawing.Point(4, 9);
			lblLeftOffset.Margin = new Padding(1, 0, 1, 0);
			lblLeftOffset.Name = global::StringTable.alp(-136127094);
			lblLeftOffset.Size = new System.Drawing.Size(59, 13);
			lblLeftOffset.TabIndex = 0;
			lblLeftOffset.Text = global::StringTable.alp(-136146763);
			lblRightOffset.AutoSize = true;
			lblRightOffset.Location = new System.Drawing.Point(4, 34);
			lblRightOffset.Margin = new Padding(1, 0, 1, 0);
			lblRightOffset.Name = global::StringTable.alp(-136127604);
			lblRightOffset.Size = new System.Drawing.Size(66, 13);
			lblRightOffset.TabIndex = 1;
			lblRightOffset.Text = global::StringTable.alp(-136146746);
			lblRightOffset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			numLeftOffset.DecimalPlaces = 5;
			numLeftOffset.Location = new System.Drawing.Point(75, 8);
			numLeftOffset.Margin = new Padding(1, 1, 1, 1);
			numLeftOffset.Maximum = new decimal(new int[4]
			{
				1410065408,
				2,
				0,
				0
			});
			numLeftOffset.Name = global::StringTable.alp(-136146734);
			numLeftOffset.Size = new System.Drawing.Size(106, 20);
			numLeftOffset.TabIndex = 2;
			toolTip.SetToolTip(numLeftOffset, global::StringTable.alp(-136146720));
			numLeftOffset.ValueChanged += numLeftOffset_ValueChanged;
			numRightOffset.DecimalPlaces = 5;
			numRightOffset.Location = new System.Drawing.Point(75, 33);
			numRightOffset.Margin = new Padding(1, 1, 1, 1);
			numRightOffset.Maximum = new decimal(new int[4]
			{
				1410065408,
				2,
				0,
				0
			});
			numRightOffset.Name = global::StringTable.alp(-136143087);
			numRightOffset.Size = new System.Drawing.Size(106, 20);
			numRightOffset.TabIndex = 3;
			toolTip.SetToolTip(numRightOffset, global::StringTable.alp(-136143066));
			numRightOffset.ValueChanged += numRightOffset_ValueChanged;
			chk3D.AutoSize = true;
			chk3D.Location = new System.Drawing.Point(99, 86);
			chk3D.Margin = new Padding(1, 1, 1, 1);
			chk3D.Name = global::StringTable.alp(-136143020);
			chk3D.Size = new System.Drawing.Size(40, 17);
			chk3D.TabIndex = 5;
			chk3D.Text = global::StringTable.alp(-136143016);
			toolTip.SetToolTip(chk3D, global::StringTable.alp(-136143005));
			chk3D.UseVisualStyleBackColor = true;
			chk3D.CheckedChanged += chk3D_CheckedChanged;
			chkDraw.AutoSize = true;
			chkDraw.Location = new System.Drawing.Point(194, 86);
			chkDraw.Margin = new Padding(1, 1, 1, 1);
			chkDraw.Name = global::StringTable.alp(-136142989);
			chkDraw.Size = new System.Drawing.Size(51, 17);
			chkDraw.TabIndex = 6;
			chkDraw.Text = global::StringTable.alp(-136122666);
			toolTip.SetToolTip(chkDraw, global::StringTable.alp(-136142975));
			chkDraw.UseVisualStyleBackColor = true;
			chkDraw.CheckedChanged += chkDraw_CheckedChanged;
			numLength.DecimalPlaces = 5;
			numLength.Location = new System.Drawing.Point(75, 57);
			numLength.Margin = new Padding(1, 1, 1, 1);
			numLength.Maximum = new decimal(new int[4]
			{
				1410065408,
				2,
				0,
				0
			});
			numLength.Name = global::StringTable.alp(-136142940);
			numLength.Size = new System.Drawing.Size(106, 20);
			numLength.TabIndex = 8;
			toolTip.SetToolTip(numLength, global::StringTable.alp(-136142924));
			numLength.ValueChanged += numLength_ValueChanged;
			chkFixedLength.AutoSize = true;
			chkFixedLength.Location = new System.Drawing.Point(194, 57);
			chkFixedLength.Margin = new Padding(1, 1, 1, 1);
			chkFixedLength.Name = global::StringTable.alp(-136142898);
			chkFixedLength.Size = new System.Drawing.Size(50, 17);
			chkFixedLength.TabIndex = 9;
			chkFixedLength.Text = global::StringTable.alp(-136142875);
			toolTip.SetToolTip(chkFixedLength, global::StringTable.alp(-136142866));
			chkFixedLength.UseVisualStyleBackColor = true;
			chkFixedLength.CheckedChanged += chkFixedLength_CheckedChanged;
			lblLength.AutoSize = true;
			lblLength.Location = new System.Drawing.Point(4, 57);
			lblLength.Margin = new Padding(1, 0, 1, 0);
			lblLength.Name = global::StringTable.alp(-136127580);
			lblLength.Size = new System.Drawing.Size(43, 13);
			lblLength.TabIndex = 7;
			lblLength.Text = global::StringTable.alp(-136142856);
			rbPolygon.AutoSize = true;
			rbPolygon.Location = new System.Drawing.Point(7, 85);
			rbPolygon.Name = global::StringTable.alp(-136143346);
			rbPolygon.Size = new System.Drawing.Size(63, 17);
			rbPolygon.TabIndex = 10;
			rbPolygon.TabStop = true;
			rbPolygon.Text = global::StringTable.alp(-136143330);
			toolTip.SetToolTip(rbPolygon, global::StringTable.alp(-136143316));
			rbPolygon.UseVisualStyleBackColor = true;
			rbPolygon.CheckedChanged += DrawMode_CheckedChanged;
			rbClosed.AutoSize = true;
			rbClosed.Location = new System.Drawing.Point(7, 108);
			rbClosed.Name = global::StringTable.alp(-136143296);
			rbClosed.Size = new System.Drawing.Size(57, 17);
			rbClosed.TabIndex = 11;
			rbClosed.TabStop = true;
			rbClosed.Text = global::StringTable.alp(-136143279);
			toolTip.SetToolTip(rbClosed, global::StringTable.alp(-136143260));
			rbClosed.UseVisualStyleBackColor = true;
			rbClosed.CheckedChanged += DrawMode_CheckedChanged;
			rb2Lines.AutoSize = true;
			rb2Lines.Location = new System.Drawing.Point(75, 108);
			rb2Lines.Name = global::StringTable.alp(-136143227);
			rb2Lines.Size = new System.Drawing.Size(59, 17);
			rb2Lines.TabIndex = 12;
			rb2Lines.TabStop = true;
			rb2Lines.Text = global::StringTable.alp(-136143222);
			toolTip.SetToolTip(rb2Lines, global::StringTable.alp(-136143208));
			rb2Lines.UseVisualStyleBackColor = true;
			rb2Lines.CheckedChanged += DrawMode_CheckedChanged;
			rb3Lines.AutoSize = true;
			rb3Lines.Location = new System.Drawing.Point(141, 108);
			rb3Lines.Name = global::StringTable.alp(-136143158);
			rb3Lines.Size = new System.Drawing.Size(59, 17);
			rb3Lines.TabIndex = 13;
			rb3Lines.TabStop = true;
			rb3Lines.Text = global::StringTable.alp(-136143141);
			toolTip.SetToolTip(rb3Lines, global::StringTable.alp(-136143127));
			rb3Lines.UseVisualStyleBackColor = true;
			rb3Lines.CheckedChanged += DrawMode_CheckedChanged;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(253, 133);
			Controls.Add(rb3Lines);
			Controls.Add(rb2Lines);
			Controls.Add(rbClosed);
			Controls.Add(rbPolygon);
			Controls.Add(chkFixedLength);
			Controls.Add(numLength);
			Controls.Add(lblLength);
			Controls.Add(chkDraw);
			Controls.Add(chk3D);
			Controls.Add(numRightOffset);
			Controls.Add(numLeftOffset);
			Controls.Add(lblLeftOffset);
			Controls.Add(lblRightOffset);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			Margin = new Padding(1, 1, 1, 1);
			base.Name = global::StringTable.alp(-136143562);
			Text = global::StringTable.alp(-136143537);
			base.FormClosing += frmDrawRectangle_FormClosing;
			((System.ComponentModel.ISupportInitialize)numLeftOffset).EndInit();
			((System.ComponentModel.ISupportInitialize)numRightOffset).EndInit();
			((System.ComponentModel.ISupportInitialize)numLength).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// drawCommand is cleared before chkDraw is unchecked. The CheckedChanged handler that
		/// follows then sees null and does not reset Manager.CurrentCommand a second time.
		/// </summary>
		private void drawCommand_OnEnded(object e, EventArgs g)
		{
			drawCommand = null;
			Manager.CurrentCommand = null;
			chkDraw.Checked = false;
		}

		/// <summary>
		/// Writing Length raises numLength_ValueChanged. With fixed length on, that handler sends
		/// the same value back to the command.
		/// </summary>
		private void drawCommand_LengthChanged(object e, EventArgs g)
		{
			// This assignment throws if the command's length falls outside numLength's Minimum to
			// Maximum range, because the property writes NumericUpDown.Value directly.
			Length = drawCommand.Length;
		}
	}
}
