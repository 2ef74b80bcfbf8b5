using System;
using System.Windows.Forms;
using System.ComponentModel;
using BrireLix.Spatial.Tools;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Layers;
using BrireLix.Spatial.StoryBoard;
using System.Collections.Generic;
using System.Linq;
using BrireLix.Spatial.Tabular;
using System.Data;
using System.Drawing;

namespace BrireLix.Spatial.Controls
{
  /// <summary>
  /// This control does statistical analysis
  /// </summary>
  public partial class frmLayerStats : Form, IViewState
  {
    /// <summary>
    /// Matching is by exact type, so unsigned types (uint, ushort, ulong, sbyte) and nullable
    /// wrappers do not count as numeric and are never offered as columns.
    /// </summary>
    private static readonly Type [] numericTypes = new Type [] { 
      typeof (byte), 
      typeof (short), 
      typeof (int), 
      typeof (long),
      typeof (float),
      typeof (double),
      typeof (decimal)
    };

    private Layer currentLayer; // Which layer is this for?
    /// <summary>
    /// SetVariable sets this while it assigns the bucket count, so the buckets and check box
    /// handlers skip their own rebuild and one explicit UpdateHistogram runs instead.
    /// </summary>
    private bool suppressEvents; // True while loading a layer
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.CheckBox highlightCheckBox;
    private System.Windows.Forms.Label columnLabel;
    /// <summary>
    /// This ComboBox control holds a list of available numeric columns
    /// </summary>
    ///
    private System.Windows.Forms.ComboBox columnComboBox;

    /// <summary>
    /// This is the "custom" control that does the histogram
    /// </summary>
    /// 
    private ucStats histogramView;
    private System.Windows.Forms.ProgressBar progressBar;
    private System.Windows.Forms.Label bucketsLabel;
    private System.Windows.Forms.NumericUpDown bucketsUpDown;
    private System.Windows.Forms.CheckBox filterCheckBox;

    /// <summary>
    /// Construct a new frmLayerStats.  
    /// </summary>
    /// 
    public frmLayerStats ()
    {
      InitializeComponent ();
    }

    /// <summary>
    /// This property gets or sets our concept of the current layer
    /// </summary>
    /// 
    public Layer Layer
    {
      get
      {
        return currentLayer;
      }

      set
      {
        // Unhook from the old engine before swapping layers; otherwise its highlight and filter
        // events would keep rebuilding this form against the new layer, and reassigning the same
        // layer would subscribe twice.
        if (currentLayer != null)
        {
          currentLayer.Engine.HighlightedChanged -= new EventHandler (OnHighlightedChanged);
          currentLayer.Engine.FilteredChanged -= new EventHandler(OnFilteredChanged);
        }

        currentLayer = value;
        // The column list is emptied even when the new layer is null, which leaves nothing to
        // select.
        columnComboBox.Items.Clear ();

        if (currentLayer != null)
        {
          currentLayer.Engine.HighlightedChanged += new EventHandler (OnHighlightedChanged);
          currentLayer.Engine.FilteredChanged += new EventHandler (OnFilteredChanged);

          Text = Gstr.frmLayerStats_LayerStatisticsTitleText + currentLayer.Description;

          // The data source is tried as DataTable, then GridZ, then IRowSet; any other kind leaves
          // the column list empty.
          DataTable dt = currentLayer.Data as DataTable;

          if (dt != null)
          {
            foreach (DataColumn dc in dt.Columns)
            {
              if (numericTypes.Contains<Type> (dc.DataType))
              {
                columnComboBox.Items.Add (dc.ColumnName);
              }
            }

            // Calculated columns are listed without a type check, unlike the stored columns above.
            foreach (CalculatedColumn cc in currentLayer.CalculatedColumns)
            {
              columnComboBox.Items.Add (cc.Name);
            }
          }
          else // Maybe it's a grid instead
          {
            GridZ g = currentLayer.Data as GridZ;

            if (g != null)
            {
              foreach (IGridVariable v in g.Variables)
              {
                if (numericTypes.Contains<Type> (v.ComponentType))
                {
                  columnComboBox.Items.Add (v.Name);
                }
              }
            }
            else
            {
              IRowSet rs = currentLayer.Data as IRowSet;

              if (rs != null)
              {
                foreach (IColumn ic in rs.Table.Columns)
                {
                  if (numericTypes.Contains<Type> (ic.Type))
                  {
                    columnComboBox.Items.Add (ic.Name);
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// This event handler is called when the layer filter changes, and we
    /// just refresh...
    /// </summary>
    private void OnFilteredChanged (object sender, EventArgs e)
    {
      if (filterCheckBox.Checked)
      {
        UpdateHistogram ();
      }
    }

    /// <summary>
    /// This event handler is called when the highlight column changes, and
    /// basically invalidates the stats dialog.
    /// </summary>
    private void OnHighlightedChanged (object sender, EventArgs e)
    {
      if (highlightCheckBox.Checked)
      {
        UpdateHistogram ();
      }
    }

    /// <summary>
    /// This event handler is called the user selects a new variable
    /// </summary>
    private void OnColumnChanged (object sender, EventArgs e)
    {
      UpdateHistogram ();
    }

    /// <summary>
    /// Gets the name of the selected column
    /// </summary>
    private string GetSelectedColumnName ()
    {
      return columnComboBox.SelectedItem?.ToString ();
    }

    /// <summary>
    /// Force a recalc and redisplay of the histogram...
    /// </summary>
    /// 
    private void UpdateHistogram ()
    {
      System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

      try
      {
        // Copy into a list once, because Max, Min and the fill loop each enumerate the values.
        List<double> values = new List<double> (GetValues ());

        // With no values, Max and Min would throw, so an empty selection just clears the view.
        if (values.Count == 0)
        {
          histogramView.Histogram = null;
          return;
        }

        Histogram h;

        double max = values.Max();

        // The upper bound is nudged above the maximum so the largest value still lands inside the
        // top bucket; for values from 2 to 10 the range is 2 to 10.00001. The bucket argument is
        // one less than the up-down value, so the default of 16 passes 15.
        h = new Histogram(values.Min(), max+0.00001, GetBucketCount()-1);

        foreach (double d in values)
        {
          h.Add (d);
        }

        histogramView.Histogram = h;
        // Reached only after values were found, so a column is selected here.
        histogramView.HistogramTitle = columnComboBox.SelectedItem.ToString ();
      }
      catch (Exception ex)
      {
        // Any failure while building is reported and leaves the view blank with the no-variable
        // title, rather than showing a stale histogram.
        MessageBox.Show(Gstr.frmLayerStats_ErrorWhileRebuildingStatsText + ex.Message);
        histogramView.Histogram = null;
        histogramView.HistogramTitle = Gstr.frmLayerStats_NoVariableHistogramTitleText;
      }
      finally
      {
        // Restored in finally so the wait cursor never outlives a failed rebuild.
        System.Windows.Forms.Cursor.Current = Cursors.Default;
      }
    }
    
    /// <summary>
    /// Next, we need a method to figure out how many buckets to use in our
    /// histogram.
    /// </summary>
    private int GetBucketCount ()
    {
      // The up-down is limited to 1 through 1000 by the designer, so the cast to int cannot
      // overflow.
      return (int) bucketsUpDown.Value;
    }

    /// <summary>
    /// These handlers are called when changes are made; they just
    /// call UpdateHistogram to rebuild our bitmap...
    /// </summary>
    private void OnBucketsValueChanged (object sender, EventArgs e)
    {
      if (suppressEvents)
      {
        return;
      }
      UpdateHistogram ();
    }

    private void OnHighlightCheckedChanged (object sender, System.EventArgs e)
    {
      if (suppressEvents)
      {
        return;
      }
      UpdateHistogram ();
    }
    
    private void OnFilterCheckedChanged (object sender, System.EventArgs e)
    {
      if (suppressEvents)
      {
        return;
      }
      UpdateHistogram ();
    }

    /// <summary>
    /// This method can be called to preload the layer, column name and
    /// bucket count for the first display...
    /// </summary>
    public void SetVariable (string columnName, int buckets = 16)
    {
      try
      {
        // Set before assigning the controls so their change handlers do not each rebuild; finally
        // clears it even if selection or the value assignment throws.
        suppressEvents = true;
        columnComboBox.SelectedItem = columnName;
        // A value outside 1 to 1000 makes NumericUpDown throw here.
        bucketsUpDown.Value = buckets;
        UpdateHistogram ();
      }
      finally
      {
        suppressEvents = false;
      }
    }

    /// <summary>
    /// Create a histogram and show it for a specific layer...
    /// </summary>
    /// 
    public static frmLayerStats Show (Layer layer, string columnName, int buckets, WindowPosition pos = null)
    {
      frmLayerStats frm = new frmLayerStats ();
      frm.Layer = layer;
      // Overwrites the title the Layer setter just built, using a different resource string.
      frm.Text = Gstr.frmLayerhistogram_LayerStatisticsTitleText + layer.Description;
      frm.SetVariable (columnName, buckets);
      // Position is applied before Show so the window first appears where it was saved.
      pos?.Apply (frm);
      // Owned by the engine's active scene, so it stays above and closes or minimizes with that
      // window.
      frm.Show (layer.Engine.ActiveScene);

      return frm;
    }

    #region IViewState Members
    /// <summary>
    /// This method returns a key string that can be used to uniquely identify this
    /// view from a previous session.
    /// </summary>
    ///
    public string GetViewKey ()
    {
      // The key combines layer key, column and bucket count, so two windows on the same layer
      // differ only when column or buckets differ.
      PropertyList pl = new PropertyList (Layer?.Key, GetSelectedColumnName (), GetBucketCount ().ToString ());
      return Gstr.frmLayerstats_StatsKeyRoundtrip + pl;
    }

    /// <summary>
    /// Gets a human description of the view proper.
    /// </summary>
    ///
    public string GetViewDescription ()
    {
      return Gstr.frmLayerstats_StatsTitlebarPrefix + Layer?.Description + Gstr.frmLayerstats_StatsTitlebarSuffix + columnComboBox.SelectedItem?.ToString ();
    }

    /// <summary>
    /// Gets the type of this view...
    /// </summary>
    ///
    public string GetViewType ()
    {
      return "Layer statistics";
    }

    /// <summary>
    /// Get a string that describes the non-position state of this view...
    /// </summary>
    ///
    public string GetViewStateString (ViewStateItem item)
    {
      string s = histogramView.GetLayoutString ();

      return s;
    }

    /// <summary>
    /// Restore the non-position state of this view...
    /// </summary>
    ///
    public void SetViewStateString (string state, WindowPosition pos = null)
    {
      // A null state closes the window and an empty one only hides it; neither touches position or
      // layout.
      if (state == null)
      {
        Close ();
        return;
      }

      if (state == string.Empty)
      {
        Hide ();
        return;
      }

      // SetPosition also shows the form, so a restored view becomes visible before its layout is
      // applied.
      SetPosition (pos);

      histogramView.SetLayoutString (state);
      Activate ();
    }

    /// <summary>
    /// Just do the best we can with this one...
    /// </summary>
    public Image GetThumbnail (bool useTransparentBg)
    {
      // The bitmap covers the whole window, border and caption included, and the caller receives
      // ownership of it.
      Bitmap bm = new Bitmap (Width, Height);
      DrawToBitmap (bm, new Rectangle (0, 0, Width, Height));
      return bm;
    }

    /// <summary>
    /// Get our position...
    /// </summary>
    ///
    public WindowPosition GetPosition ()
    {
      WindowPosition wp = new WindowPosition ();
      wp.GetFrom (this);
      return wp;
    }

    /// <summary>
    /// Apply the position; we should show ourselves, we're no longer a dialog...
    /// </summary>
    ///
    public void SetPosition (WindowPosition pos)
    {
      pos?.Apply (this);
      Show ();
    }

    #endregion

    private bool IsSelectedColumn (IColumn column)
    {
      return column.Name == GetSelectedColumnName ();
    }
    
    #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    ///
    protected override void Dispose (bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose (disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager (typeof (frmLayerStats));
      highlightCheckBox = new System.Windows.Forms.CheckBox ();
      columnLabel = new System.Windows.Forms.Label ();
      columnComboBox = new System.Windows.Forms.ComboBox ();
      progressBar = new System.Windows.Forms.ProgressBar ();
      histogramView = new ucStats ();
      bucketsLabel = new System.Windows.Forms.Label ();
      bucketsUpDown = new System.Windows.Forms.NumericUpDown ();
      filterCheckBox = new System.Windows.Forms.CheckBox ();
      ((System.ComponentModel.ISupportInitialize)(bucketsUpDown)).BeginInit ();
      SuspendLayout ();
      highlightCheckBox.AutoSize = true;
      highlightCheckBox.Location = new System.Drawing.Point (32, 93);
      highlightCheckBox.Margin = new System.Windows.Forms.Padding (8, 7, 8, 7);
      highlightCheckBox.Name = "chkChangeLayer";
      highlightCheckBox.Size = new System.Drawing.Size (334, 36);
      highlightCheckBox.TabIndex = 0;
      highlightCheckBox.Text = "Layer change trigger";
      highlightCheckBox.UseVisualStyleBackColor = true;
      highlightCheckBox.CheckedChanged += new System.EventHandler (OnHighlightCheckedChanged);
      columnLabel.AutoSize = true;
      columnLabel.Location = new System.Drawing.Point (29, 24);
      columnLabel.Margin = new System.Windows.Forms.Padding (8, 0, 8, 0);
      columnLabel.Name = "label1";
      columnLabel.Size = new System.Drawing.Size (128, 32);
      columnLabel.TabIndex = 1;
      columnLabel.Text = "Statistics for";
      columnComboBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
      columnComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      columnComboBox.FormattingEnabled = true;
      columnComboBox.Location = new System.Drawing.Point (173, 17);
      columnComboBox.Margin = new System.Windows.Forms.Padding (8, 7, 8, 7);
      columnComboBox.Name = "cboVariable";
      columnComboBox.Size = new System.Drawing.Size (1857, 39);
      columnComboBox.TabIndex = 2;
      columnComboBox.SelectedIndexChanged += new System.EventHandler (OnColumnChanged);
      progressBar.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
      progressBar.Location = new System.Drawing.Point (1149, 91);
      progressBar.Margin = new System.Windows.Forms.Padding (8, 7, 8, 7);
      progressBar.Name = "prgBar";
      progressBar.Size = new System.Drawing.Size (888, 55);
      progressBar.TabIndex = 4;
      progressBar.Visible = false;
      histogramView.Anchor = ((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
      histogramView.Histogram = null;
      histogramView.HistogramTitle = "Histogram";
      histogramView.Location = new System.Drawing.Point (32, 148);
      histogramView.Margin = new System.Windows.Forms.Padding (21, 17, 21, 17);
      histogramView.Name = "ucHistogram";
      histogramView.Size = new System.Drawing.Size (2013, 875);
      histogramView.TabIndex = 3;
      bucketsLabel.AutoSize = true;
      bucketsLabel.Location = new System.Drawing.Point (715, 95);
      bucketsLabel.Margin = new System.Windows.Forms.Padding (8, 0, 8, 0);
      bucketsLabel.Name = "lblBuckets";
      bucketsLabel.Size = new System.Drawing.Size (258, 32);
      bucketsLabel.TabIndex = 5;
      bucketsLabel.Text = "Number of buckets";
      bucketsUpDown.Location = new System.Drawing.Point (997, 91);
      bucketsUpDown.Margin = new System.Windows.Forms.Padding (8, 7, 8, 7);
      bucketsUpDown.Maximum = new decimal (new int [] {
            1000,
            0,
            0,
            0});
      bucketsUpDown.Minimum = new decimal (new int [] {
            1,
            0,
            0,
            0});
      bucketsUpDown.Name = "numBuckets";
      bucketsUpDown.Size = new System.Drawing.Size (136, 38);
      bucketsUpDown.TabIndex = 6;
      bucketsUpDown.Value = new decimal (new int [] {
            16,
            0,
            0,
            0});
      bucketsUpDown.ValueChanged += new System.EventHandler (OnBucketsValueChanged);
      filterCheckBox.AutoSize = true;
      filterCheckBox.Location = new System.Drawing.Point (397, 93);
      filterCheckBox.Margin = new System.Windows.Forms.Padding (8, 7, 8, 7);
      filterCheckBox.Name = "chkIncludeFilter";
      filterCheckBox.Size = new System.Drawing.Size (308, 36);
      filterCheckBox.TabIndex = 7;
      filterCheckBox.Text = "Include layer filter";
      filterCheckBox.UseVisualStyleBackColor = true;
      filterCheckBox.CheckedChanged += new System.EventHandler (OnFilterCheckedChanged);
      AutoScaleDimensions = new System.Drawing.SizeF (16.0f, 31.0f);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size (2077, 1052);
      Controls.Add (filterCheckBox);
      Controls.Add (bucketsUpDown);
      Controls.Add (bucketsLabel);
      Controls.Add (progressBar);
      Controls.Add (histogramView);
      Controls.Add (columnComboBox);
      Controls.Add (columnLabel);
      Controls.Add (highlightCheckBox);
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      Icon = ((System.Drawing.Icon)(resources.GetObject ("$this.Icon")));
      Margin = new System.Windows.Forms.Padding (8, 7, 8, 7);
      Name = "frmLayerStats";
      Text = "Layer statistics";
      ((System.ComponentModel.ISupportInitialize)(bucketsUpDown)).EndInit ();
      ResumeLayout (false);
      PerformLayout ();
    }
    #endregion
  }
}
