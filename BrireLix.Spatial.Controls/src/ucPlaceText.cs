/*
 * Edits one text element through fields for font, X and Y scale, angle, placement and text.
 * Setting Manager or Element, or a view change in the manager, copies the element's values into
 * the fields. Each field's change handler then calls UpdateElement, which writes every field back
 * to the element and raises Changed. FIgnoreEvents is raised while the fields are filled, so those
 * handlers don't write half-loaded values back. A GraphicText keeps its angle in its X vector,
 * while a GraphicTextZ is rebuilt from the active scene's view X and Y vectors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrireLix.Spatial;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU;
using DevExpress.XtraEditors;

namespace BrireLix.Spatial.Controls
{
	public class ucPlaceText : UserControl
  {
    private Label label1;
    private FontEdit cbFonts;
    private Label label2;
    private NumericUpDown edLengthX;
    private Label label3;
    private NumericUpDown edLengthY;
    private Label label4;
    private NumericUpDown edRotation;
    private Label label5;
    private ComboBox cbHPlace;
    private ComboBox cbVPlace;
    private TextBox edText;
    private IContainer components;

    private SceneManager FManager;
    private Geometry FWall;
    /// <summary>
    /// True while fields are filled from the element; without it, setting edLengthX would write the
    /// old Y scale and angle back before they are loaded.
    /// </summary>
    private bool FIgnoreEvents;
    private System.EventHandler FChanged;

    public ucPlaceText()
    {
      InitializeComponent();

      edLengthX.SelectAllOnFocus();
      edLengthY.SelectAllOnFocus();
      edRotation.SelectAllOnFocus();
      edText.SelectAllOnFocus();
    }

    public SceneManager Manager 
    { 
      get
      {
        return FManager;
      }
      set
      {
        // The old manager is unhooked first so that it stops calling into this control after a
        // swap.
        if (FManager != null)
        {
          FManager.OnViewChanged -= FManager_OnViewChanged;
        }

        FManager = value;

        if (FManager != null)
        {
          FManager.OnViewChanged += FManager_OnViewChanged;
        }

        // Refreshes the fields at once, even when the new manager is null.
        FManager_OnViewChanged();
      }
    }

    private void FManager_OnViewChanged(SpatialVUScene e)
    {
      // A 3D label stores no angle, so reloading would reset the rotation to 0; it is turned to the
      // new view with the panel's rotation instead.
      if (FWall is GraphicTextZ)
        UpdateElement();
      else
        FManager_OnViewChanged();
    }

    public Geometry Element 
    { 
      get
      {
        return FWall;
      }
      set
      {
        FWall = value;
        FManager_OnViewChanged();
      }
    }

    /// <summary>
    /// Loads the element into the fields; an element of neither text type is left untouched.
    /// </summary>
    private void FManager_OnViewChanged()
    {
      if (FManager != null)
      {
        edText.BackColor = FManager.ActiveScene.BackColor;
      }

      if (FWall != null)
      {
        if (FWall is GraphicText gt)
        {
          FIgnoreEvents = true;

          // Scale is the length of each axis vector and the angle is the X vector's azimuth, the
          // reverse of what UpdateElement builds.
          edLengthX.Value = (decimal) gt.Vx.Length();
          edLengthY.Value = (decimal) gt.Vy.Length();
          edRotation.Value = (decimal) gt.Vx.AzimuthDegrees();

          cbHPlace.SelectedIndex = (int) gt.HorizontalPlacement;
          cbVPlace.SelectedIndex = (int) gt.VerticalPlacement;
          cbFonts.SelectedItem = gt.FontName;
          edText.Text = gt.Text;
          FIgnoreEvents = false;
        }
        else if (FWall is GraphicTextZ gtz)
        {
          FIgnoreEvents = true;

          edLengthX.Value = (decimal)gtz.Vx3D.Length();
          edLengthY.Value = (decimal)gtz.Vy3D.Length();
          // A 3D label is reloaded at angle 0 and then re-laid on the current view below, so its X
          // and Y vectors become view X and view Y times their scales.
          edRotation.Value = 0;

          cbHPlace.SelectedIndex = (int)gtz.HorizontalPlacement;
          cbVPlace.SelectedIndex = (int)gtz.VerticalPlacement;
          cbFonts.SelectedItem = gtz.FontName;
          edText.Text = gtz.Text;
          FIgnoreEvents = false;

          // Runs after FIgnoreEvents is cleared, otherwise UpdateElement would return without
          // writing.
          UpdateElement();

        }
      }
    }

    private double GetDegrees()
    {
      // Turns the spinner's degrees into radians: 90 gives pi/2.
      return ((double)edRotation.Value) / 180 * Math.PI;
    }

    /// <summary>
    /// Writes every field to the element, not only the one that changed. The 3D branch reads
    /// FManager.ActiveScene, so Manager must be set before a GraphicTextZ is edited.
    /// </summary>
    private void UpdateElement()
    {
      if (FIgnoreEvents)
        return;

      if (FWall != null)
      {
        if (FWall is GraphicText gt)
        {
          double r = GetDegrees();
          // Unit vector at the angle: 0° gives (1,0), 90° gives (0,1).
          SPoint2D v = new SPoint2D(Math.Cos(r), Math.Sin(r));

          gt.FontName = cbFonts.SelectedItem == null ? string.Empty : cbFonts.SelectedItem.ToString();
          gt.Text = edText.Text;
          gt.Vx = v * (double)edLengthX.Value;
          // Y axis is kept perpendicular to X, so the angle turns the text as a whole.
          gt.Vy = v.Rotate90CCW() * (double)edLengthY.Value;
          // The combo index is cast straight to the enum, so the item order must match the enum
          // values.
          gt.HorizontalPlacement = (HorizontalPlacement)cbHPlace.SelectedIndex;
          gt.VerticalPlacement = (VerticalPlacement)cbVPlace.SelectedIndex;

          if (FChanged != null)
            FChanged(this, new EventArgs());
        }
        else if (FWall is GraphicTextZ gtz)
        {
          double r = GetDegrees();
          double c = Math.Cos(r);
          double s = Math.Sin(r);

          // Rotates within the plane of the view vectors: at 0° Vx3D is ViewXVector times scale X,
          // and at 90° it becomes ViewYVector times scale X.
          gtz.Vx3D = (FManager.ActiveScene.ViewXVector * c + FManager.ActiveScene.ViewYVector * s) * (double)edLengthX.Value;
          gtz.Vy3D = (FManager.ActiveScene.ViewXVector * -s + FManager.ActiveScene.ViewYVector * c) * (double)edLengthY.Value;
          gtz.FontName = cbFonts.SelectedItem == null ? string.Empty : cbFonts.SelectedItem.ToString();
          gtz.Text = edText.Text;
          gtz.HorizontalPlacement = (HorizontalPlacement)cbHPlace.SelectedIndex;
          gtz.VerticalPlacement = (VerticalPlacement)cbVPlace.SelectedIndex;

          if (FChanged != null)
            FChanged(this, new EventArgs());
        }
      }
    }

    private void ucPlaceWall_Resize(object sender, EventArgs e)
    {
      // Keeps equal margins on both sides: a 460-wide control with Left 7 gives a width of 446.
      edText.Width = ClientRectangle.Width - 2 * edText.Left;
      edText.Height = ClientRectangle.Height - edText.Top - 5;
    }

    public event EventHandler Changed
    {
      add
      {
        FChanged = (EventHandler)Delegate.Combine(FChanged, value);
      }
      remove 
      {
        FChanged = (EventHandler)Delegate.Remove(FChanged, value);
      }

    }

    protected override void Dispose(bool disposing)
    {
      // Unhooks from the manager so the manager's event no longer references a disposed control.
      if (disposing && FManager != null)
      {
        FManager.OnViewChanged -= FManager_OnViewChanged;
      }
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Forms Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this.cbFonts = new DevExpress.XtraEditors.FontEdit();
      this.label2 = new System.Windows.Forms.Label();
      this.edLengthX = new System.Windows.Forms.NumericUpDown();
      this.label3 = new System.Windows.Forms.Label();
      this.edLengthY = new System.Windows.Forms.NumericUpDown();
      this.label4 = new System.Windows.Forms.Label();
      this.edRotation = new System.Windows.Forms.NumericUpDown();
      this.label5 = new System.Windows.Forms.Label();
      this.cbHPlace = new System.Windows.Forms.ComboBox();
      this.cbVPlace = new System.Windows.Forms.ComboBox();
      this.edText = new System.Windows.Forms.TextBox();
      ((System.ComponentModel.ISupportInitialize)(this.cbFonts.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.edLengthX)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.edLengthY)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.edRotation)).BeginInit();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(4, 6);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(31, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Font";
      // 
      // cbFonts
      // 
      this.cbFonts.Location = new System.Drawing.Point(41, 3);
      this.cbFonts.Name = "cbFonts";
      this.cbFonts.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.cbFonts.Size = new System.Drawing.Size(168, 20);
      this.cbFonts.TabIndex = 1;
      this.cbFonts.SelectedIndexChanged += new System.EventHandler(this.cbFonts_SelectedIndexChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(6, 31);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(38, 13);
      this.label2.TabIndex = 2;
      this.label2.Text = "Scale X";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // edLengthX
      // 
      this.edLengthX.AutoSize = true;
      this.edLengthX.DecimalPlaces = 3;
      this.edLengthX.Location = new System.Drawing.Point(50, 28);
      this.edLengthX.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
      this.edLengthX.Name = "edLengthX";
      this.edLengthX.Size = new System.Drawing.Size(98, 20);
      this.edLengthX.TabIndex = 3;
            this.edLengthX.ValueChanged += new System.EventHandler(this.edLengthX_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(167, 32);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(41, 13);
      this.label3.TabIndex = 4;
      this.label3.Text = "Scale Y";
      this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // edLengthY
      // 
      this.edLengthY.AutoSize = true;
      this.edLengthY.DecimalPlaces = 3;
      this.edLengthY.Location = new System.Drawing.Point(214, 29);
      this.edLengthY.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
      this.edLengthY.Name = "edLengthY";
      this.edLengthY.Size = new System.Drawing.Size(98, 20);
      this.edLengthY.TabIndex = 5;
      this.edLengthY.ValueChanged += new System.EventHandler(this.edLengthY_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(321, 32);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(37, 13);
      this.label4.TabIndex = 6;
      this.label4.Text = "Angle";
      this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // edRotation
      // 
      this.edRotation.AutoSize = true;
      this.edRotation.DecimalPlaces = 1;
      this.edRotation.Increment = new decimal(new int[] {
            45,
            0,
            0,
            0});
      this.edRotation.Location = new System.Drawing.Point(364, 29);
      this.edRotation.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
      this.edRotation.Minimum = new decimal(new int[] {
            360,
            0,
            0,
            -2147483648});
      this.edRotation.Name = "edRotation";
      this.edRotation.Size = new System.Drawing.Size(50, 20);
      this.edRotation.TabIndex = 7;
      this.edRotation.ValueChanged += new System.EventHandler(this.edRotation_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(6, 57);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(60, 13);
      this.label5.TabIndex = 8;
      this.label5.Text = "Placement";
      // 
      // cbHPlace
      // 
      this.cbHPlace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbHPlace.FormattingEnabled = true;
      this.cbHPlace.Items.AddRange(new object[] {
            "Left",
            "Center",
            "Right"});
      this.cbHPlace.Location = new System.Drawing.Point(72, 54);
      this.cbHPlace.Name = "cbHPlace";
      this.cbHPlace.Size = new System.Drawing.Size(76, 21);
      this.cbHPlace.TabIndex = 9;
            this.cbHPlace.SelectedIndexChanged += new System.EventHandler(this.cbHPlace_SelectedIndexChanged);
            // 
            // cbVPlace
            // 
            this.cbVPlace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbVPlace.FormattingEnabled = true;
      this.cbVPlace.Items.AddRange(new object[] {
            "Bottom",
            "Center",
            "Top"});
      this.cbVPlace.Location = new System.Drawing.Point(154, 54);
      this.cbVPlace.Name = "cbVPlace";
      this.cbVPlace.Size = new System.Drawing.Size(77, 21);
      this.cbVPlace.TabIndex = 10;
      this.cbVPlace.SelectedIndexChanged += new System.EventHandler(this.cbVPlace_SelectedIndexChanged);
            // 
            // edText
            // 
            this.edText.Location = new System.Drawing.Point(7, 81);
            this.edText.Multiline = true;
            this.edText.Name = "edText";
            this.edText.Size = new System.Drawing.Size(430, 135);
            this.edText.TabIndex = 11;
            this.edText.WordWrap = false;
            this.edText.TextChanged += new System.EventHandler(this.edText_TextChanged);
            // 
            // ucPlaceText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.edText);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.edLengthX);
      this.Controls.Add(this.cbVPlace);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.cbHPlace);
      this.Controls.Add(this.edLengthY);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.edRotation);
      this.Controls.Add(this.cbFonts);
      this.Controls.Add(this.label1);
      this.Name = "ucPlaceText";
      this.Size = new System.Drawing.Size(460, 240);
      this.Resize += new System.EventHandler(this.ucPlaceWall_Resize);
      ((System.ComponentModel.ISupportInitialize)(this.cbFonts.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.edLengthX)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.edLengthY)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.edRotation)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }


    #endregion

        private void edText_TextChanged(object sender, EventArgs e)
        {
            // Make sure the visibility of the text matches the background and foreground.
            if (edText.BackColor.ToArgb() == edText.ForeColor.ToArgb())
            {
                // Inverts each channel when the text colour equals the background: a black
                // background gives white text.
                edText.ForeColor = Color.FromArgb(255 - edText.BackColor.R, 255 - edText.BackColor.G, 255 - edText.BackColor.B);
            }

            UpdateElement();
        }

        private void cbHPlace_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateElement();

            // Mirrors the horizontal placement in the editor's own alignment; indices outside 0 to
            // 2 leave it unchanged.
            if (cbHPlace.SelectedIndex == 0)
            {
                edText.TextAlign = HorizontalAlignment.Left;
            }
            else if (cbHPlace.SelectedIndex == 1)
            {
                edText.TextAlign = HorizontalAlignment.Center;
            }
            else if (cbHPlace.SelectedIndex == 2)
            {
                edText.TextAlign = HorizontalAlignment.Right;
            }
        }

        private void cbVPlace_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateElement();
        }

        private void cbFonts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbFonts.SelectedItem != null)
            {
                // The preview uses the chosen family at a fixed size 10; the element gets only the
                // name.
                var font = new Font(cbFonts.SelectedItem.ToString(), 10);
                var oldFont = edText.Font;
                edText.Font = font;
                // Compares against this control's Font because an edText without its own font
                // returns the inherited one, which must not be disposed here.
                if (!ReferenceEquals(oldFont, Font))
                    oldFont.Dispose();
            }
        
            UpdateElement();
        }

        private void edLengthX_ValueChanged(object sender, EventArgs e)
        {
            UpdateElement();
        }

        private void edRotation_ValueChanged(object sender, EventArgs e)
        {
            UpdateElement();
        }

        private void edLengthY_ValueChanged(object sender, EventArgs e)
        {
            UpdateElement();
        }
    }
}
