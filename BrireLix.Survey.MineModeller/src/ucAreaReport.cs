/*
 * Builds an area report from a drawing: the user picks perimeter outlines in the graphics window,
 * then searches for pillar and text elements inside them, and the results are shown in three grids
 * and a template-filled report. The graphics, cancel handling and application name all come from
 * the IEditContainer passed to SetContainer. Most button and menu handlers use that container
 * without a null check, so SetContainer must run before they are used. All three grids are bound
 * to the BindingLists of one AreaReportJob, which the handlers edit directly. Layer choices, the
 * fixed height and the grid layouts are saved through the settings singleton and the registry when
 * the close button runs save, and read back by the constructor and SetContainer.
 */
namespace BrireLix.Survey.MineModeller
{
  using System.ComponentModel;
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Data;
  using System.Text;
  using System.Windows.Forms;
  using System.IO;

  using DevExpress.Data;
  using DevExpress.XtraGrid;
  using DevExpress.XtraGrid.Columns;
  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraGrid.Views.Grid;
  using DevExpress.XtraRichEdit;
  using DevExpress.Utils;

  using BrireLix.Spatial;
  using BrireLix.Spatial.Extensions;
  using BrireLix.Survey.MineModellerSurveyCalcs;
  using BrireLix.Survey.MineModellerGAL;
  using BrireLix.Survey.TemplateManager;

  /// <summary>
  /// Control to look at area report.
  /// </summary>
  public class ucAreaReport : System.Windows.Forms.UserControl, IEditorDocument 
  {
    #region Member Variables
    /// <summary>
    /// Root registry key for the grid layouts. RestoreLayout and SaveLayout append one subkey per
    /// grid view.
    /// </summary>
    private string m_registryPath = "Software\\BrireLix\\Mine Modeller Engineer\\5\\AreaReport";

    /// <summary>
    /// Created when the field is initialised, so the constructor can set its fixed height before
    /// the Job setter binds the grids. Assigning Job later replaces it and rebinds.
    /// </summary>
    private AreaReportJob m_surveyJob = new AreaReportJob();

    /// <summary>
    /// Percentage runs from 0 to 100. A cancelled run sends an empty status with 0, which clears
    /// the progress display.
    /// </summary>
    public delegate void ProgressDelegate(string status, int percentage);
    public event ProgressDelegate Progress;

    /// <summary>
    /// Null until SetContainer is called. Only save checks it for null.
    /// </summary>
    private IEditContainer m_view;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button btnClear;
    private System.Windows.Forms.Button btnClose;
    private GridControl pillars;
    private GridView pillarView;
    private GridColumn pillarPlotArea;
    private GridColumn pillarID;
    private System.Windows.Forms.Button btnReport;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.Windows.Forms.ToolStripMenuItem copyToClipboardToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
    private GridColumn pillarLevel;
    private GridColumn pillarType;
    private GridColumn pillarPlotLength;
    private System.Windows.Forms.ToolStripMenuItem unselectToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem zoomToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripMenuItem selectToolStripMenuItem;
    private System.Windows.Forms.TabControl tabPages;
    private System.Windows.Forms.TabPage tabPerimeters;
    private System.Windows.Forms.TabPage tabPillars;
    private GridControl perimeters;
    private GridView perimeterView;
    private GridColumn perimeterLevel;
    private GridColumn perimeterType;
    private GridColumn perimeterID;
    private GridColumn perimeterPlotLength;
    private GridColumn perimeterPlotArea;
    private System.Windows.Forms.Button findPillars;
    private System.Windows.Forms.TabPage tabResults;
    private System.Windows.Forms.Label txtTitle;
    private System.Windows.Forms.TabPage tabOptions;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ComboBox txtHeightLayer;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ComboBox txtCentrelineLayer;
    private System.Windows.Forms.NumericUpDown txtHeight;
    private System.Windows.Forms.CheckBox chkFixedHeight;
    private RichEditControl txtResults;
    private System.Windows.Forms.TabPage tabText;
    private GridControl texts;
    private GridView textView;
    private GridColumn textLayer;
    private GridColumn textType;
    private GridColumn textID;
    private GridColumn textPlotLength;
    private GridColumn pillarVolume;
    private GridColumn perimeterVolume;
    private System.Windows.Forms.Button btnPrintResults;
    private System.Windows.Forms.NumericUpDown txtMinPillarArea;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.NumericUpDown txtDensity;
    private System.Windows.Forms.CheckBox chkDensity;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Panel panel5;
    #endregion

    /// <summary>
    /// Order matters: the designer builds the controls, the stored height is applied to the job,
    /// the Job setter binds the grids and sets the height controls, and only then are saved layouts
    /// applied.
    /// </summary>
    public ucAreaReport()
    {
      InitializeComponent();

      // The stored height is applied first and then cleared when fixed height was off. The Job
      // setter below then sets the checkbox from whether the height has a value.
      m_surveyJob.FixedHeight = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().LastAreaReportHeight;

      // The height is always read from settings, even when the fixed-height flag was off. That
      // value is discarded here, so the checkbox starts unchecked.
      if (!BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().LastAreaReportFixedHeight)
        m_surveyJob.FixedHeight = null;

      // Assigning through the property binds the three grids to the job's lists and syncs the
      // height controls.
      Job = m_surveyJob;

      // Layouts are applied after the grids already have their data sources.
      RestoreLayout();
    }

    /// <summary>
    /// Restore dialog layout.
    /// </summary>
    public void RestoreLayout()
    {
      // Any exception is swallowed, so the panel opens with its designer layout. A failure on one
      // view also skips the views after it.
      try
      {
        perimeterView.RestoreLayoutFromRegistry(m_registryPath + "\\Pillars");
        pillarView.RestoreLayoutFromRegistry(m_registryPath + "\\Perimeters");
        textView.RestoreLayoutFromRegistry(m_registryPath + "\\Text");
      }
      catch {}
    }

    /// <summary>
    /// Save dialog layout.
    /// </summary>
    public void SaveLayout()
    {
      // No exception handling here, so a registry failure reaches save after the settings have
      // already been written.
      perimeterView.SaveLayoutToRegistry(m_registryPath + "\\Pillars");
      pillarView.SaveLayoutToRegistry(m_registryPath + "\\Perimeters");
      textView.SaveLayoutToRegistry(m_registryPath + "\\Text");
    }

    /// <summary>
    /// Raising the event is skipped when no handler is attached.
    /// </summary>
    private void OnProgress(string status, int i)
    {
      if (Progress != null)
        Progress(status, i);
    }

    /// <summary>
    /// These IEditorDocument members report success and do nothing else. Settings and layouts are
    /// written only by save, which is reached from the close button.
    /// </summary>
    public bool Close()
    {
      return true;
    }

    public bool Save()
    {
      return true;
    }

    public bool CanClose()
    {
      return true;
    }

    /// <summary>
    /// Each layer list comes from the container's graphics. Calling this again rebuilds both combos
    /// and reselects the remembered layers by name.
    /// </summary>
    public void SetContainer(IEditContainer ic)
    {
      m_view = ic;

      // Each combo gets its own list copy, so that selecting in one does not move the other
      // through a shared binding.
      IList<IGraphicLayer> layers = GraphicHelpers.GetAllLayers(m_view.Graphics);
      txtHeightLayer.DataSource = new List<IGraphicLayer>(layers);
      // Setting Text after DataSource selects the remembered layer by its display text if it is
      // present.
      txtHeightLayer.Text = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().LastAreaPlotHeightsLayer;
      txtCentrelineLayer.DataSource = new List<IGraphicLayer>(layers);
      txtCentrelineLayer.Text = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().LastAreaPlotPillarLayer;
    }

    /// <summary>
    /// Wired to btnClose in InitializeComponent. Closing the panel therefore saves the options
    /// first.
    /// </summary>
    private void btnFixedHeight_Click(object sender, EventArgs e)
    {
      save();
    }

    /// <summary>
    /// Persists the options and grid layouts, then releases this panel as the current editor.
    /// </summary>
    private void save()
    {
      // The layers are stored by display text, not as objects. SetContainer selects them again by
      // setting Text, so a layer that has been renamed is not found.
      BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().LastAreaPlotHeightsLayer = txtHeightLayer.Text;
      BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().LastAreaPlotPillarLayer = txtCentrelineLayer.Text;
      BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().LastAreaReportFixedHeight = chkFixedHeight.Checked;
      // The height is saved even when fixed height is off. The constructor uses the saved flag to
      // decide whether to keep it.
      BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().LastAreaReportHeight = (double)txtHeight.Value;
      BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().Save();

      SaveLayout();

      // Clearing the current editor comes last, after the settings and layouts are written.
      if (m_view != null)
        m_view.SetCurrentEditor(null);
    }

    /// <summary>
    /// Uses the same print path as the Results tab's print button.
    /// </summary>
    public void Print()
    {
      printResults();
    }

    /// <summary>
    /// Gets or sets the job being viewed.
    /// </summary>
    public AreaReportJob Job
    {
      get { return m_surveyJob; }
      set
      { 
        // Rebinding the grids is needed whenever the job object changes, since they hold the old
        // lists otherwise.
        m_surveyJob = value;
        perimeters.DataSource = m_surveyJob.Perimeters;
        texts.DataSource = m_surveyJob.TextFields;
        pillars.DataSource = m_surveyJob.Pillars;

        if (!m_surveyJob.FixedHeight.HasValue)
        {
          chkFixedHeight.Checked = false;
        }
        else
        {
          chkFixedHeight.Checked = true;
          // The decimal conversion throws if the height lies outside txtHeight's Minimum and
          // Maximum.
          txtHeight.Value = (decimal)m_surveyJob.FixedHeight.Value;
        }
        // Setting Checked to the value it already has raises no CheckedChanged, so the enabled
        // state is set explicitly here.
        enableDisableCentreline();
      }
    }

    private void setDefaults()
    {
      if (!m_surveyJob.FixedHeight.HasValue)
      {
        chkFixedHeight.Checked = true;
      }
      else
      {
        txtHeight.Value = (decimal)m_surveyJob.FixedHeight.Value;
      }
    }

    /// <summary>
    /// Adds each selected drawing element that has a geometry to the perimeter list, or refreshes
    /// the row that already holds its ID. Pillars and text are cleared afterwards because they were
    /// found against the previous perimeters.
    /// </summary>
    private void btnReport_Click(object sender, EventArgs e)
    {
      // The selection is read once, and its count is the divisor for progress. An empty selection
      // never enters the loop, so that division is never reached with a zero count.
      IList<IGraphicElement> selObj = m_view.Graphics.GetSelectedElements();
      OnProgress("Selecting Perimeters", 0);
      int i = 0;
      // Grid repaints are held back until EndUpdate. Both the cancel path and the normal path call
      // it.
      perimeters.BeginUpdate();
      // The cancel state is reset before the loop, which then polls CheckCancel once per element.
      m_view.ResetCancel();
      foreach (IGraphicElement ge in selObj)
      {
        i++;
        // Progress is reported every tenth element to limit event traffic. With 50 selected
        // elements, the report at i = 10 gives (10 + 1) * 100 / 50 = 22 percent.
        if (i % 10 == 0)
          OnProgress("Selecting Perimeters", ((i + 1) * 100 / selObj.Count));

        // Checked before the element is processed, so a cancel leaves the elements already handled
        // in the list. EndUpdate is still called so the grid repaints.
        if (m_view.CheckCancel())
        {
          perimeters.EndUpdate();
          OnProgress("", 0);
          return;
        }
        m_view.ShowCancel();


        // Elements that give no geometry are skipped and do not add or refresh any row.
        Geometry g = ge.AsGeometry();
        if (g != null)
        {
          // A fresh item has ID 0, and the ID stays 0 only when no existing row matched. Zero
          // therefore marks a new perimeter that still needs adding.
          AreaReportJob.MeasureItem rv = new AreaReportJob.MeasureItem();
          foreach (AreaReportJob.MeasureItem il in m_surveyJob.Perimeters)
          {
            // Rows are matched by element ID only, with a linear scan of the current perimeters
            // for each selected element.
            if (il.ID == ge.ID) { rv = il; break; }
          }

          if (rv.ID == 0)
          {
            rv.ID = ge.ID;
            m_surveyJob.Perimeters.Add(rv);
          }
          // Geometry, type and layer are overwritten even for an existing row, so re-selecting a
          // moved or edited outline picks up its current shape.
          rv.Geometry = g;
          rv.ExternalGeometry = ge;
          rv.Type = g.GeometryType;
          rv.Level = ge.Layer.Name;
        }
      }
      perimeters.EndUpdate();

      // Pillars and text depend on the perimeter set, so they are emptied here and must be found
      // again.
      m_surveyJob.Pillars.Clear();
      m_surveyJob.TextFields.Clear();
      OnProgress("Selecting Perimeters", 100);

      // Checks the whole perimeter list, not just this selection, so an empty selection passes
      // when earlier perimeters remain.
      if (m_surveyJob.Perimeters.Count == 0)
        MessageBox.Show("Please select at least on perimeter object in the graphics window.");
    }

    private void btnClear_Click(object sender, EventArgs e)
    {
      m_surveyJob.Perimeters.Clear();
      m_surveyJob.Pillars.Clear();
      m_surveyJob.TextFields.Clear();
    }

    private void txtSnapToEdges_CheckedChanged(object sender, EventArgs e)
    {
      txtDensity.Enabled = chkDensity.Checked;
    }

  #region Sub-routines

    /// <summary>
    /// Builds a CSV of the active tab's rows plus a "Total" row and puts it on the clipboard.
    /// Length and area of the total are the sums of the rows written.
    /// </summary>
    private void printResults_Click(object sender, EventArgs e)
    {
      StringBuilder sb = new StringBuilder();
      StringWriter sw = new StringWriter(sb);

      DataTable dt = new DataTable();
      dt.Columns.Add("Level", typeof(string));
      dt.Columns.Add("Type", typeof(string));
      dt.Columns.Add("ID", typeof(string));
      dt.Columns.Add("Length (m)", typeof(double));
      dt.Columns.Add("Area (m^2)", typeof(double));

      // Column indexes into dt, in the order they were added: Level, Type, ID, Length, Area.
      int[] cols = new int[] { 0, 1, 2, 3, 4 };

      // The list follows the selected tab, not the grid that was right-clicked. With the Options
      // or Results tab selected, nothing is copied and no message is shown.
      BindingList<AreaReportJob.MeasureItem> items = getLevelItems();
      if (items == null)
        return;
      // Running sums for the total row. They are written only into that row.
      double totalLength = 0, totalArea = 0;

      foreach (AreaReportJob.MeasureItem mi in items)
      {
        DataRow dr = dt.NewRow();
        dr["Level"] = mi.Level;
        dr["Type"] = mi.Type;
        dr["ID"] = mi.ID.ToString();
        dr["Length (m)"] = mi.Length;
        dr["Area (m^2)"] = mi.Area;
        dt.Rows.Add(dr);
        totalLength += Convert.ToDouble(mi.Length);
        totalArea += Convert.ToDouble(mi.Area);
      }
      // The header is written from the table's columns, before any data rows are written.
      BrireLix.Spatial.SqlServer.DataSetExtensions.WriteCSVHeader(dt, cols, sw);

      // The total row is added after the data rows so it is written last. Its Level and Type cells
      // are left unset.
      DataRow dr2 = dt.NewRow();
      dr2["ID"] = "Total";
      dr2["Length (m)"] = totalLength;
      dr2["Area (m^2)"] = totalArea;
      dt.Rows.Add(dr2);

      // Every row in the table is written, including the total row.
      for (int j = 0; j < dt.Rows.Count; j++)
      {
        BrireLix.Spatial.SqlServer.DataSetExtensions.WriteCSV(dt.Rows[j], cols, sw);
      }

      Clipboard.SetText(sb.ToString());
      // The count includes the total row. For 3 items the message reads "4 rows copied".
      MessageBox.Show(dt.Rows.Count + " rows copied to clipboard.", m_view.AppName);

      //remove the total row
      dt.Rows.Remove(dr2);
    }

    /// <summary>
    /// Keep this mapping in step with getLevelItems. delete_Click pairs the view from one with the
    /// list from the other.
    /// </summary>
    private GridView getActiveView()
    {
      if (tabPages.SelectedTab == tabPerimeters)
        return perimeterView;
      if (tabPages.SelectedTab == tabPillars)
        return pillarView;
      if (tabPages.SelectedTab == tabText)
        return textView;
      return null;
    }

    /// <summary>
    /// Returns the job list that backs the selected tab's grid. The Options and Results tabs give
    /// null.
    /// </summary>
    private BindingList<AreaReportJob.MeasureItem> getLevelItems()
    {
      // Returns the live bound lists, so changes made by callers appear in the grids at once.
      if (tabPages.SelectedTab == tabPerimeters)
        return m_surveyJob.Perimeters;
      if (tabPages.SelectedTab == tabPillars)
        return m_surveyJob.Pillars;
      if (tabPages.SelectedTab == tabText)
        return m_surveyJob.TextFields;
      return null;
    }

    /// <summary>
    /// The report text is rebuilt after a delete so it matches the remaining rows.
    /// </summary>
    private void delete_Click(object sender, EventArgs e)
    {
      // On a tab without a grid the view is null, and deleteSelectedRows returns before it touches
      // the null list.
      deleteSelectedRows(getActiveView(), getLevelItems());
      fillInformation();
    }

    private void zoom_Click(object sender, EventArgs e)
    {
      zoomToSelectedRows(getActiveView(), m_view.Graphics);
    }

    private void select_Click(object sender, EventArgs e)
    {
      selectOrUnselectRows(getActiveView(), m_view.Graphics);
    }

    private void unSelect_Click(object sender, EventArgs e)
    {
      unselectSelectedRows(getActiveView(), m_view.Graphics);
    }

    /// <summary>
    /// Selected rows are collected first and removed afterwards. Removing from the bound list while
    /// reading by row handle would shift the handles of the remaining rows.
    /// </summary>
    private static void deleteSelectedRows(GridView view, BindingList<AreaReportJob.MeasureItem> z)
    {
      if (view == null)
        return;

      // Selected row handles are read from the view. A row that is not a MeasureItem gives null
      // from the cast and is skipped.
      int[] rows = view.GetSelectedRows();

      List<AreaReportJob.MeasureItem> mis = new List<AreaReportJob.MeasureItem>();

      foreach (int rhq in rows)
      {
        AreaReportJob.MeasureItem mi = view.GetRow(rhq) as AreaReportJob.MeasureItem;
        if (mi != null)
          mis.Add(mi);
      }

      foreach (AreaReportJob.MeasureItem mi in mis)
      {
        // Items are removed by reference from the bound list, and the grid updates through its
        // binding.
        z.Remove(mi);
      }
    }

    /// <summary>
    /// Joins the bounds of all selected items and zooms to them with 30 percent margin. Nothing
    /// happens when the combined size is 0.1 or less, for example when no row is selected.
    /// </summary>
    private static void zoomToSelectedRows(GridView view, IGraphics graphics)
    {
      if (view == null)
        return;

      // Starts from an empty box. Only rows whose ExternalGeometry is set add to the union.
      int[] rows = view.GetSelectedRows();
      AreaReportJob.MeasureItem mi;
      BoundingBox bounds = BoundingBox.Null;
      foreach (int rhq in rows)
      {
        mi = view.GetRow(rhq) as AreaReportJob.MeasureItem;
        if (mi != null && mi.ExternalGeometry != null)
        {
          bounds.UnionWithBox(mi.Geometry.Bounds());
        }
      }
      // Applied once to the union, so the margin scales with the whole selection rather than with
      // each item.
      bounds = bounds.ExpandByFactor(0.3);

      // The zoom goes to the view stored in the ActiveView setting and uses all three axes of the
      // box.
      if (bounds.Size() > 0.1)
        graphics.ZoomTo(BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().ActiveView,
            bounds.Lower.X, bounds.Lower.Y, bounds.Lower.Z, bounds.Upper.X, bounds.Upper.Y, bounds.Upper.Z);
    }

    /// <summary>
    /// Each selected row's drawing element is selected in the graphics. This code does not clear
    /// the existing graphics selection first.
    /// </summary>
    private static void selectOrUnselectRows(GridView view, IGraphics graphics)
    {
      if (view == null)
        return;

      int[] rows = view.GetSelectedRows();
      AreaReportJob.MeasureItem mi;
      foreach (int rhq in rows)
      {
        mi = view.GetRow(rhq) as AreaReportJob.MeasureItem;
        if (mi != null && mi.ExternalGeometry != null)
        {
          // ExternalGeometry holds the drawing element saved when the row was created, so this
          // selects that same element.
          graphics.Select(mi.ExternalGeometry as IGraphicElement);
        }
      }
    }

    /// <summary>
    /// Mirror of selectOrUnselectRows. Rows without a stored element are ignored.
    /// </summary>
    private static void unselectSelectedRows(GridView view, IGraphics graphics)
    {
      if (view == null)
        return;

      int[] rows = view.GetSelectedRows();
      AreaReportJob.MeasureItem mi;
      foreach (int rhq in rows)
      {
        mi = view.GetRow(rhq) as AreaReportJob.MeasureItem;
        if (mi != null && mi.ExternalGeometry != null)
        {
          graphics.UnSelect(mi.ExternalGeometry as IGraphicElement);
        }
      }
    }

    #endregion

    #region "Find Data"

    /// <summary>
    /// Also raised when the Job setter changes the checkbox, which keeps the height box and layer
    /// combo consistent.
    /// </summary>
    private void chkFixedHeight_CheckedChanged(object sender, EventArgs e)
    {
      enableDisableCentreline();
    }

    /// <summary>
    /// Fixed height and height layer are exclusive: exactly one of the two controls is enabled.
    /// </summary>
    private void enableDisableCentreline()
    {
      // txtHeight is usable only when fixed height is checked, and the height layer combo only
      // when it is not.
      txtHeight.Enabled = chkFixedHeight.Checked;
      txtHeightLayer.Enabled = !chkFixedHeight.Checked;
    }

    /// <summary>
    /// Lookup the pillars inside the area bounded by the perimeter and height of the area
    /// </summary>
    private void findPillars_Click(object sender, EventArgs e)
    {
      // Copies the option controls into the job before the search, because the job and the report
      // template read these values rather than the controls.
      if (chkFixedHeight.Checked)
        m_surveyJob.FixedHeight = (double)txtHeight.Value;
      else
        m_surveyJob.FixedHeight = null;

      if (chkDensity.Checked)
        m_surveyJob.Density = Convert.ToDouble(txtDensity.Value);
      else
        m_surveyJob.Density = null;

      // The minimum area has no checkbox and is copied on every search.
      m_surveyJob.MinimumPillarArea = Convert.ToDouble(txtMinPillarArea.Value);

      //empty the pillar table
      m_surveyJob.Pillars.Clear();
      m_surveyJob.TextFields.Clear();

      //setup the perimeter for the first pass.
      m_surveyJob.StartTestWithin();

      OnProgress("Selecting Pillars", 0);

      // Only elements inside the combined perimeter bounds are fetched. WithinPerimeters then does
      // the exact test on each.
      IList<IGraphicElement> all = m_view.Graphics.GetElementsInBounds(m_surveyJob.Bounds);

      // Element counter for progress reporting only.
      int i = 0;

      // SelectedIndex -1 means no layer was picked. A null layer turns filtering off, so every
      // layer is searched.
      IGraphicLayer filterOnLayer = txtCentrelineLayer.SelectedIndex == -1 ? null : txtCentrelineLayer.Items[txtCentrelineLayer.SelectedIndex] as IGraphicLayer;
      IGraphicLayer textOnLayer = txtHeightLayer.SelectedIndex == -1 ? null : txtHeightLayer.Items[txtHeightLayer.SelectedIndex] as IGraphicLayer;

      // Grid repaints are held back during the search. The cancel path and the normal path both
      // call EndUpdate.
      pillars.BeginUpdate();
      foreach (IGraphicElement n2 in all)
      {
        i++;
        // Here the percentage is i * 100 / all.Count, so the last report before completion stays
        // below 100. The explicit 100 is sent after the loop.
        if (i % 10 == 0)
          OnProgress("Selecting Pillars", (i * 100 / all.Count));

        if (m_view.CheckCancel())
        {
          pillars.EndUpdate();
          OnProgress("", 0);
          return;
        }

        // Elements on a layer with a blank or whitespace name are skipped entirely.
        if (!string.IsNullOrEmpty(n2.Layer.Name.Trim()))
        {
          // The cancel button is shown only for elements on named layers.
          m_view.ShowCancel();

          //validate whether this is a text object on the required text layer
          if (textOnLayer == null || n2.Layer.Equals(textOnLayer))
          {
            // A text element on the text layer is tested on its boundary with the second argument
            // false, and pillars are tested with true. It is then added only to TextFields, and
            // continue keeps it out of the pillar list. A non-text element on the text layer falls
            // through to the pillar test.
            if (n2.IsText())
            {
              Geometry g1 = n2.AsGeometry();
              //verify this is within the bounds, if so add it.
              if (g1 == null || !m_surveyJob.WithinPerimeters(g1.Boundary(), false))
                continue;

              m_surveyJob.TextFields.Add(new AreaReportJob.MeasureItem()
                                           { Level = n2.Layer.Name, ID = n2.ID, Geometry = g1, Type = g1.GeometryType, ExternalGeometry = n2 });
              continue;
            }
          }

          if (filterOnLayer == null || n2.Layer.Equals(filterOnLayer))
          {
            Geometry g = n2.AsGeometry();
            if (g != null && m_surveyJob.WithinPerimeters(g, true))
            {

              // No check against existing rows is made, because both lists were cleared at the
              // start of this search.
              m_surveyJob.Pillars.Add(new AreaReportJob.MeasureItem()
                                        { Level = n2.Layer.Name, ID = n2.ID, Geometry = g, Type = g.GeometryType, ExternalGeometry = n2 });
            }
          }
        }
      }
      // Only the pillars grid was put in update mode. The text grid updates through its binding as
      // rows are added.
      pillars.EndUpdate();
      // Refreshes the results tab from the template after the lists are rebuilt, so the report
      // reflects this search.
      fillInformation();
      // The Results tab is shown even when no pillars were found, alongside the error message
      // below.
      tabPages.SelectedTab = tabResults;

      // Sent after the results are shown. The loop itself never reports 100 before the search
      // completes.
      OnProgress("Selecting Pillars", 100);

      // Height is checked only when no fixed height was given, because then the job must have
      // derived it from the height layer during the search.
      if (m_surveyJob.Pillars.Count == 0)
      {
        MessageBox.Show("Error finding pillars.\r\n\r\nPlease check that the pillars field is set to a valid layer.");
      }
      else if (!m_surveyJob.FixedHeight.HasValue)
      {
        // The height is read from the job here, which fills it during the search when no fixed
        // height is set.
        if (!m_surveyJob.Height.HasValue)
        {
          MessageBox.Show("Error finding height.\r\n\r\nPlease check that the archived data field is set to a valid height layer.");
        }
      }
    }

    /// <summary>
    /// Fill the text output control with the RTF contents from the report template
    /// </summary>
    private void fillInformation()
    {
      // When no template is found, the results text is left as it was.
      Syncfusion.DocIO.DLS.WordDocument template = TemplateFunctions.GetTemplate(m_view, "AreaReportJob");

      // A null template leaves the old report text in place, including after a delete.
      if (template != null)
      {
        TemplateFiller tf = new TemplateFiller(template);
        // The whole document is replaced by the template rendered against the job's current lists
        // and options.
        txtResults.Document.RtfText = tf.GetRtfText(m_surveyJob);
      }
    }

    private void printResults_Click_1(object sender, EventArgs e)
    {
        printResults();
    }

    private void printResults()
    {
      // Prints through the shared template path using the same "AreaReportJob" template name as
      // fillInformation.
      IEditContainerFunctions.PrintJobAsRtf("AreaReportJob", m_surveyJob, "Area Report: " + m_surveyJob.DateCreated.ToString(), m_view, this);
    }

  #endregion

    /// <summary>
    /// components owns the context menu and the tooltip, which are both created with it in
    /// InitializeComponent, so disposing it releases both.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer setup. All three grids and the tab control share one context menu, so its items act
    /// on the selected tab's grid through getActiveView and getLevelItems. btnClose runs
    /// btnFixedHeight_Click, and the copy item runs printResults_Click. chkDensity's CheckedChanged
    /// is wired to txtSnapToEdges_CheckedChanged, which enables txtDensity. Both layer combos are
    /// sorted and use the same DisplayMember. The Results editor is read-only.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      btnReport = new System.Windows.Forms.Button();
      btnClose = new System.Windows.Forms.Button();
      pillars = new GridControl();
      contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
      copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      selectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      unselectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      pillarView = new GridView();
      pillarLevel = new GridColumn();
      pillarType = new GridColumn();
      pillarID = new GridColumn();
      pillarPlotLength = new GridColumn();
      pillarPlotArea = new GridColumn();
      pillarVolume = new GridColumn();
      btnClear = new System.Windows.Forms.Button();
      tabPages = new System.Windows.Forms.TabControl();
      tabPerimeters = new System.Windows.Forms.TabPage();
      panel3 = new System.Windows.Forms.Panel();
      perimeters = new GridControl();
      perimeterView = new GridView();
      perimeterLevel = new GridColumn();
      perimeterType = new GridColumn();
      perimeterID = new GridColumn();
      perimeterPlotLength = new GridColumn();
      perimeterPlotArea = new GridColumn();
      perimeterVolume = new GridColumn();
      tabOptions = new System.Windows.Forms.TabPage();
      label4 = new System.Windows.Forms.Label();
      findPillars = new System.Windows.Forms.Button();
      txtMinPillarArea = new System.Windows.Forms.NumericUpDown();
      label1 = new System.Windows.Forms.Label();
      txtDensity = new System.Windows.Forms.NumericUpDown();
      chkDensity = new System.Windows.Forms.CheckBox();
      txtHeight = new System.Windows.Forms.NumericUpDown();
      chkFixedHeight = new System.Windows.Forms.CheckBox();
      label3 = new System.Windows.Forms.Label();
      txtHeightLayer = new System.Windows.Forms.ComboBox();
      label2 = new System.Windows.Forms.Label();
      txtCentrelineLayer = new System.Windows.Forms.ComboBox();
      tabPillars = new System.Windows.Forms.TabPage();
      tabText = new System.Windows.Forms.TabPage();
      texts = new GridControl();
      textView = new GridView();
      textLayer = new GridColumn();
      textType = new GridColumn();
      textID = new GridColumn();
      textPlotLength = new GridColumn();
      tabResults = new System.Windows.Forms.TabPage();
      txtResults = new RichEditControl();
      panel4 = new System.Windows.Forms.Panel();
      btnPrintResults = new System.Windows.Forms.Button();
      txtTitle = new System.Windows.Forms.Label();
      toolTip = new System.Windows.Forms.ToolTip(components);
      panel1 = new System.Windows.Forms.Panel();
      panel2 = new System.Windows.Forms.Panel();
      panel5 = new System.Windows.Forms.Panel();
      ((System.ComponentModel.ISupportInitialize)pillars).BeginInit();
      contextMenuStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)pillarView).BeginInit();
      tabPages.SuspendLayout();
      tabPerimeters.SuspendLayout();
      panel3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)perimeters).BeginInit();
      ((System.ComponentModel.ISupportInitialize)perimeterView).BeginInit();
      tabOptions.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)txtMinPillarArea).BeginInit();
      ((System.ComponentModel.ISupportInitialize)txtDensity).BeginInit();
      ((System.ComponentModel.ISupportInitialize)txtHeight).BeginInit();
      tabPillars.SuspendLayout();
      tabText.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)texts).BeginInit();
      ((System.ComponentModel.ISupportInitialize)textView).BeginInit();
      tabResults.SuspendLayout();
      panel4.SuspendLayout();
      panel1.SuspendLayout();
      panel2.SuspendLayout();
      panel5.SuspendLayout();
      SuspendLayout();
      // 
      // btnReport
      // 
      btnReport.Image = ImageResources.GetBitmap28();
      btnReport.Location = new System.Drawing.Point(3, 3);
      btnReport.Name = StringTable.ip(-1571719432);
      btnReport.Size = new System.Drawing.Size(110, 23);
      btnReport.TabIndex = 18;
      btnReport.Text = StringTable.ip(-1571719549);
      btnReport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      btnReport.UseVisualStyleBackColor = true;
      btnReport.Click += new System.EventHandler(btnReport_Click);
      // 
      // btnClose
      // 
      btnClose.Image = ImageResources.GetBitmap34();
      btnClose.Location = new System.Drawing.Point(3, 2);
      btnClose.Name = StringTable.ip(-1571686259);
      btnClose.Size = new System.Drawing.Size(60, 24);
      btnClose.TabIndex = 20;
      btnClose.Text = StringTable.ip(-1571686244);
      btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      btnClose.UseVisualStyleBackColor = true;
      btnClose.Click += new System.EventHandler(btnFixedHeight_Click);
      // 
      // pillars
      // 
      pillars.ContextMenuStrip = contextMenuStrip1;
      pillars.Dock = System.Windows.Forms.DockStyle.Fill;
      pillars.Location = new System.Drawing.Point(3, 3);
      pillars.MainView = pillarView;
      pillars.Name = StringTable.ip(-1571719508);
      pillars.Size = new System.Drawing.Size(313, 371);
      pillars.TabIndex = 0;
      pillars.ViewCollection.AddRange(new BaseView[] { pillarView });
      // 
      // contextMenuStrip1
      // 
      contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        copyToClipboardToolStripMenuItem,
        toolStripSeparator1,
        zoomToolStripMenuItem,
        selectToolStripMenuItem,
        unselectToolStripMenuItem,
        toolStripSeparator2,
        deleteToolStripMenuItem });
      contextMenuStrip1.Name = StringTable.ip(-1571687386);
      contextMenuStrip1.Size = new System.Drawing.Size(182, 126);
      // 
      // copyToClipboardToolStripMenuItem
      // 
      copyToClipboardToolStripMenuItem.Image = ImageResources.GetBitmap30();
      copyToClipboardToolStripMenuItem.Name = StringTable.ip(-1571719492);
      copyToClipboardToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
      copyToClipboardToolStripMenuItem.Text = StringTable.ip(-1571711054);
      copyToClipboardToolStripMenuItem.Click += new System.EventHandler(printResults_Click);
      // 
      // toolStripSeparator1
      // 
      toolStripSeparator1.Name = StringTable.ip(-1571704266);
      toolStripSeparator1.Size = new System.Drawing.Size(178, 6);
      // 
      // zoomToolStripMenuItem
      // 
      zoomToolStripMenuItem.Image = ImageResources.GetBitmap89();
      zoomToolStripMenuItem.Name = StringTable.ip(-1571701527);
      zoomToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
      zoomToolStripMenuItem.Text = StringTable.ip(-1571686238);
      zoomToolStripMenuItem.Click += new System.EventHandler(zoom_Click);
      // 
      // selectToolStripMenuItem
      // 
      selectToolStripMenuItem.Image = ImageResources.GetBitmap28();
      selectToolStripMenuItem.Name = StringTable.ip(-1571701619);
      selectToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
      selectToolStripMenuItem.Text = StringTable.ip(-1571701595);
      selectToolStripMenuItem.Click += new System.EventHandler(select_Click);
      // 
      // unselectToolStripMenuItem
      // 
      unselectToolStripMenuItem.Image = ImageResources.GetBitmap15();
      unselectToolStripMenuItem.Name = StringTable.ip(-1571700918);
      unselectToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
      unselectToolStripMenuItem.Text = StringTable.ip(-1571700896);
      unselectToolStripMenuItem.Click += new System.EventHandler(unSelect_Click);
      // 
      // toolStripSeparator2
      // 
      toolStripSeparator2.Name = StringTable.ip(-1571702055);
      toolStripSeparator2.Size = new System.Drawing.Size(178, 6);
      // 
      // deleteToolStripMenuItem
      // 
      deleteToolStripMenuItem.Image = ImageResources.GetBitmap80();
      deleteToolStripMenuItem.Name = StringTable.ip(-1571720883);
      deleteToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
      deleteToolStripMenuItem.Text = StringTable.ip(-1571720868);
      deleteToolStripMenuItem.Click += new System.EventHandler(delete_Click);
      // 
      // pillarView
      // 
      pillarView.Columns.AddRange(new GridColumn[] {
        pillarLevel,
        pillarType,
        pillarID,
        pillarPlotLength,
        pillarPlotArea,
        pillarVolume });
      pillarView.GridControl = pillars;
      pillarView.GroupSummary.AddRange(new GridSummaryItem[] {
        new GridGroupSummaryItem(SummaryItemType.Count, "ID", pillarID, StringTable.ip(-1571720857)),
        new GridGroupSummaryItem(SummaryItemType.Sum, "Length (m)", pillarPlotLength, StringTable.ip(-1571720835)),
        new GridGroupSummaryItem(SummaryItemType.Sum, "Area (m^2)", pillarPlotArea, StringTable.ip(-1571720835)) });
      pillarView.Name = StringTable.ip(-1571720946);
      pillarView.OptionsSelection.MultiSelect = true;
      pillarView.OptionsView.EnableAppearanceEvenRow = true;
      pillarView.OptionsView.EnableAppearanceOddRow = true;
      pillarView.OptionsView.ShowAutoFilterRow = true;
      pillarView.OptionsView.ShowFooter = true;
      // 
      // pillarLevel
      // 
      pillarLevel.Caption = "Level";
      pillarLevel.FieldName = "Level";
      pillarLevel.Name = StringTable.ip(-1571720930);
      pillarLevel.Visible = true;
      pillarLevel.VisibleIndex = 0;
      // 
      // pillarType
      // 
      pillarType.Caption = "Type";
      pillarType.FieldName = "Type";
      pillarType.Name = StringTable.ip(-1571720913);
      pillarType.Visible = true;
      pillarType.VisibleIndex = 1;
      // 
      // pillarID
      // 
      pillarID.Caption = "ID";
      pillarID.FieldName = "ID";
      pillarID.Name = StringTable.ip(-1571720897);
      pillarID.OptionsColumn.AllowEdit = false;
      pillarID.Summary.AddRange(new GridSummaryItem[] {
        new GridColumnSummaryItem(SummaryItemType.Count) });
      pillarID.Visible = true;
      pillarID.VisibleIndex = 2;
      // 
      // pillarPlotLength
      // 
      pillarPlotLength.Caption = "Length (m)";
      pillarPlotLength.DisplayFormat.FormatString = StringTable.ip(-1571720911);
      pillarPlotLength.DisplayFormat.FormatType = FormatType.Numeric;
      pillarPlotLength.FieldName = "Length (m)";
      pillarPlotLength.GroupFormat.FormatType = FormatType.Numeric;
      pillarPlotLength.Name = StringTable.ip(-1571720762);
      pillarPlotLength.Summary.AddRange(new GridSummaryItem[] {
        new GridColumnSummaryItem(SummaryItemType.Sum, "Length (m)", StringTable.ip(-1571720835)) });
      pillarPlotLength.Visible = true;
      pillarPlotLength.VisibleIndex = 3;
      // 
      // pillarPlotArea
      // 
      pillarPlotArea.Caption = "Area (m^2)";
      pillarPlotArea.DisplayFormat.FormatString = StringTable.ip(-1571720911);
      pillarPlotArea.DisplayFormat.FormatType = FormatType.Numeric;
      pillarPlotArea.FieldName = "Area (m^2)";
      pillarPlotArea.GroupFormat.FormatString = StringTable.ip(-1571720911);
      pillarPlotArea.GroupFormat.FormatType = FormatType.Numeric;
      pillarPlotArea.Name = StringTable.ip(-1571720748);
      pillarPlotArea.OptionsColumn.AllowEdit = false;
      pillarPlotArea.Summary.AddRange(new GridSummaryItem[] {
        new GridColumnSummaryItem(SummaryItemType.Sum, "Area (m^2)", StringTable.ip(-1571720835)) });
      pillarPlotArea.Visible = true;
      pillarPlotArea.VisibleIndex = 4;
      // 
      // pillarVolume
      // 
      pillarVolume.Caption = StringTable.ip(-1571720732);
      pillarVolume.DisplayFormat.FormatString = StringTable.ip(-1571720911);
      pillarVolume.DisplayFormat.FormatType = FormatType.Numeric;
      pillarVolume.FieldName = StringTable.ip(-1571720719);
      pillarVolume.GroupFormat.FormatString = StringTable.ip(-1571720911);
      pillarVolume.GroupFormat.FormatType = FormatType.Numeric;
      pillarVolume.Name = StringTable.ip(-1571720803);
      pillarVolume.Summary.AddRange(new GridSummaryItem[] {
        new GridColumnSummaryItem(SummaryItemType.Sum, StringTable.ip(-1571720719), StringTable.ip(-1571720835)) });
      pillarVolume.Visible = true;
      pillarVolume.VisibleIndex = 5;
      // 
      // btnClear
      // 
      btnClear.Image = ImageResources.GetBitmap38();
      btnClear.Location = new System.Drawing.Point(119, 3);
      btnClear.Name = StringTable.ip(-1571720791);
      btnClear.Size = new System.Drawing.Size(110, 23);
      btnClear.TabIndex = 21;
      btnClear.Text = StringTable.ip(-1571721138);
      btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      btnClear.UseVisualStyleBackColor = true;
      btnClear.Click += new System.EventHandler(btnClear_Click);
      // 
      // tabPages
      // 
      tabPages.ContextMenuStrip = contextMenuStrip1;
      tabPages.Controls.Add(tabPerimeters);
      tabPages.Controls.Add(tabOptions);
      tabPages.Controls.Add(tabPillars);
      tabPages.Controls.Add(tabText);
      tabPages.Controls.Add(tabResults);
      tabPages.Dock = System.Windows.Forms.DockStyle.Fill;
      tabPages.Location = new System.Drawing.Point(0, 0);
      tabPages.Name = StringTable.ip(-1571687326);
      tabPages.SelectedIndex = 0;
      tabPages.Size = new System.Drawing.Size(327, 403);
      tabPages.TabIndex = 1;
      // 
      // tabPerimeters
      // 
      tabPerimeters.Controls.Add(panel3);
      tabPerimeters.Controls.Add(perimeters);
      tabPerimeters.Location = new System.Drawing.Point(4, 22);
      tabPerimeters.Name = StringTable.ip(-1571721127);
      tabPerimeters.Padding = new System.Windows.Forms.Padding(3);
      tabPerimeters.Size = new System.Drawing.Size(319, 377);
      tabPerimeters.TabIndex = 0;
      tabPerimeters.Text = StringTable.ip(-1571721116);
      tabPerimeters.UseVisualStyleBackColor = true;
      // 
      // panel3
      // 
      panel3.Controls.Add(btnReport);
      panel3.Controls.Add(btnClear);
      panel3.Dock = System.Windows.Forms.DockStyle.Top;
      panel3.Location = new System.Drawing.Point(3, 3);
      panel3.Name = StringTable.ip(-1571721099);
      panel3.Size = new System.Drawing.Size(313, 30);
      panel3.TabIndex = 2;
      // 
      // perimeters
      // 
      perimeters.ContextMenuStrip = contextMenuStrip1;
      perimeters.Dock = System.Windows.Forms.DockStyle.Fill;
      perimeters.Location = new System.Drawing.Point(3, 3);
      perimeters.MainView = perimeterView;
      perimeters.Name = StringTable.ip(-1571721194);
      perimeters.Size = new System.Drawing.Size(313, 371);
      perimeters.TabIndex = 1;
      perimeters.ViewCollection.AddRange(new BaseView[] { perimeterView });
      // 
      // perimeterView
      // 
      perimeterView.Columns.AddRange(new GridColumn[] {
        perimeterLevel,
        perimeterType,
        perimeterID,
        perimeterPlotLength,
        perimeterPlotArea,
        perimeterVolume });
      perimeterView.GridControl = perimeters;
      perimeterView.GroupSummary.AddRange(new GridSummaryItem[] {
        new GridGroupSummaryItem(SummaryItemType.Count, "ID", perimeterID, StringTable.ip(-1571720857)),
        new GridGroupSummaryItem(SummaryItemType.Sum, "Length (m)", perimeterPlotLength, StringTable.ip(-1571720835)),
        new GridGroupSummaryItem(SummaryItemType.Sum, "Area (m^2)", perimeterPlotArea, StringTable.ip(-1571720835)) });
      perimeterView.Name = StringTable.ip(-1571721179);
      perimeterView.OptionsSelection.MultiSelect = true;
      perimeterView.OptionsView.EnableAppearanceEvenRow = true;
      perimeterView.OptionsView.EnableAppearanceOddRow = true;
      perimeterView.OptionsView.ShowAutoFilterRow = true;
      perimeterView.OptionsView.ShowFooter = true;
      // 
      // perimeterLevel
      // 
      perimeterLevel.Caption = "Level";
      perimeterLevel.FieldName = "Level";
      perimeterLevel.Name = StringTable.ip(-1571721168);
      perimeterLevel.Visible = true;
      perimeterLevel.VisibleIndex = 0;
      // 
      // perimeterType
      // 
      perimeterType.Caption = "Type";
      perimeterType.FieldName = "Type";
      perimeterType.Name = StringTable.ip(-1571721000);
      perimeterType.Visible = true;
      perimeterType.VisibleIndex = 1;
      // 
      // perimeterID
      // 
      perimeterID.Caption = "ID";
      perimeterID.FieldName = "ID";
      perimeterID.Name = StringTable.ip(-1571720989);
      perimeterID.OptionsColumn.AllowEdit = false;
      perimeterID.Summary.AddRange(new GridSummaryItem[] {
        new GridColumnSummaryItem(SummaryItemType.Count) });
      perimeterID.Visible = true;
      perimeterID.VisibleIndex = 2;
      // 
      // perimeterPlotLength
      // 
      perimeterPlotLength.Caption = "Length (m)";
      perimeterPlotLength.DisplayFormat.FormatString = StringTable.ip(-1571720911);
      perimeterPlotLength.DisplayFormat.FormatType = FormatType.Numeric;
      perimeterPlotLength.FieldName = "Length (m)";
      perimeterPlotLength.GroupFormat.FormatType = FormatType.Numeric;
      perimeterPlotLength.Name = StringTable.ip(-1571721076);
      perimeterPlotLength.Summary.AddRange(new GridSummaryItem[] {
        new GridColumnSummaryItem(SummaryItemType.Sum, "Length (m)", StringTable.ip(-1571720835)) });
      perimeterPlotLength.Visible = true;
      perimeterPlotLength.VisibleIndex = 3;
      // 
      // perimeterPlotArea
      // 
      perimeterPlotArea.Caption = "Area (m^2)";
      perimeterPlotArea.DisplayFormat.FormatString = StringTable.ip(-1571720911);
      perimeterPlotArea.DisplayFormat.FormatType = FormatType.Numeric;
      perimeterPlotArea.FieldName = "Area (m^2)";
      perimeterPlotArea.GroupFormat.FormatString = StringTable.ip(-1571720911);
      perimeterPlotArea.GroupFormat.FormatType = FormatType.Numeric;
      perimeterPlotArea.Name = StringTable.ip(-1571721067);
      perimeterPlotArea.OptionsColumn.AllowEdit = false;
      perimeterPlotArea.Summary.AddRange(new GridSummaryItem[] {
        new GridColumnSummaryItem(SummaryItemType.Sum, "Area (m^2)", StringTable.ip(-1571720835)) });
      perimeterPlotArea.Visible = true;
      perimeterPlotArea.VisibleIndex = 4;
      // 
      // perimeterVolume
      // 
      perimeterVolume.Caption = StringTable.ip(-1571720732);
      perimeterVolume.DisplayFormat.FormatString = StringTable.ip(-1571720911);
      perimeterVolume.DisplayFormat.FormatType = FormatType.Numeric;
      perimeterVolume.FieldName = StringTable.ip(-1571720719);
      perimeterVolume.GroupFormat.FormatString = StringTable.ip(-1571720911);
      perimeterVolume.GroupFormat.FormatType = FormatType.Numeric;
      perimeterVolume.Name = StringTable.ip(-1571721028);
      perimeterVolume.Summary.AddRange(new GridSummaryItem[] {
        new GridColumnSummaryItem(SummaryItemType.Sum, StringTable.ip(-1571720719), StringTable.ip(-1571720835)) });
      perimeterVolume.Visible = true;
      perimeterVolume.VisibleIndex = 5;
      // 
      // tabOptions
      // 
      tabOptions.Controls.Add(label4);
      tabOptions.Controls.Add(findPillars);
      tabOptions.Controls.Add(txtMinPillarArea);
      tabOptions.Controls.Add(label1);
      tabOptions.Controls.Add(txtDensity);
      tabOptions.Controls.Add(chkDensity);
      tabOptions.Controls.Add(txtHeight);
      tabOptions.Controls.Add(chkFixedHeight);
      tabOptions.Controls.Add(label3);
      tabOptions.Controls.Add(txtHeightLayer);
      tabOptions.Controls.Add(label2);
      tabOptions.Controls.Add(txtCentrelineLayer);
      tabOptions.Location = new System.Drawing.Point(4, 22);
      tabOptions.Name = StringTable.ip(-1571720382);
      tabOptions.Padding = new System.Windows.Forms.Padding(3);
      tabOptions.Size = new System.Drawing.Size(319, 377);
      tabOptions.TabIndex = 3;
      tabOptions.Text = StringTable.ip(-1571720363);
      tabOptions.UseVisualStyleBackColor = true;
      // 
      // label4
      // 
      label4.AutoSize = true;
      label4.Location = new System.Drawing.Point(6, 167);
      label4.Name = StringTable.ip(-1571685990);
      label4.Size = new System.Drawing.Size(45, 13);
      label4.TabIndex = 22;
      label4.Text = StringTable.ip(-1571720345);
      // 
      // findPillars
      // 
      findPillars.Image = ImageResources.GetBitmap12();
      findPillars.Location = new System.Drawing.Point(6, 6);
      findPillars.Name = StringTable.ip(-1571720330);
      findPillars.Size = new System.Drawing.Size(80, 23);
      findPillars.TabIndex = 22;
      findPillars.Text = StringTable.ip(-1571689273);
      findPillars.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      findPillars.UseVisualStyleBackColor = true;
      findPillars.Click += new System.EventHandler(findPillars_Click);
      // 
      // txtMinPillarArea
      // 
      txtMinPillarArea.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      txtMinPillarArea.DecimalPlaces = 2;
      txtMinPillarArea.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
      txtMinPillarArea.Location = new System.Drawing.Point(145, 65);
      txtMinPillarArea.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
      txtMinPillarArea.Name = StringTable.ip(-1571720443);
      txtMinPillarArea.Size = new System.Drawing.Size(142, 20);
      txtMinPillarArea.TabIndex = 24;
      toolTip.SetToolTip(txtMinPillarArea, StringTable.ip(-1571720404));
      txtMinPillarArea.Value = new decimal(new int[] { 90, 0, 0, 131072 });
      // 
      // label1
      // 
      label1.Location = new System.Drawing.Point(6, 67);
      label1.Name = StringTable.ip(-1571720306);
      label1.Size = new System.Drawing.Size(133, 13);
      label1.TabIndex = 25;
      label1.Text = StringTable.ip(-1571720295);
      // 
      // txtDensity
      // 
      txtDensity.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      txtDensity.DecimalPlaces = 2;
      txtDensity.Enabled = false;
      txtDensity.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
      txtDensity.Location = new System.Drawing.Point(145, 165);
      txtDensity.Name = StringTable.ip(-1571720268);
      txtDensity.Size = new System.Drawing.Size(142, 20);
      txtDensity.TabIndex = 21;
      // 
      // chkDensity
      // 
      chkDensity.AutoSize = true;
      chkDensity.Location = new System.Drawing.Point(9, 142);
      chkDensity.Name = StringTable.ip(-1571720635);
      chkDensity.Size = new System.Drawing.Size(101, 17);
      chkDensity.TabIndex = 20;
      chkDensity.Text = StringTable.ip(-1571720621);
      chkDensity.UseVisualStyleBackColor = true;
      chkDensity.CheckedChanged += new System.EventHandler(txtSnapToEdges_CheckedChanged);
      // 
      // txtHeight
      // 
      txtHeight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      txtHeight.DecimalPlaces = 2;
      txtHeight.Location = new System.Drawing.Point(145, 118);
      txtHeight.Name = StringTable.ip(-1571720579);
      txtHeight.Size = new System.Drawing.Size(142, 20);
      txtHeight.TabIndex = 19;
      // 
      // chkFixedHeight
      // 
      chkFixedHeight.AutoSize = true;
      chkFixedHeight.Location = new System.Drawing.Point(9, 119);
      chkFixedHeight.Name = StringTable.ip(-1571720698);
      chkFixedHeight.Size = new System.Drawing.Size(110, 17);
      chkFixedHeight.TabIndex = 18;
      chkFixedHeight.Text = StringTable.ip(-1571720658);
      chkFixedHeight.UseVisualStyleBackColor = true;
      chkFixedHeight.CheckedChanged += new System.EventHandler(chkFixedHeight_CheckedChanged);
      // 
      // label3
      // 
      label3.AutoSize = true;
      label3.Location = new System.Drawing.Point(6, 94);
      label3.Name = StringTable.ip(-1571686088);
      label3.Size = new System.Drawing.Size(75, 13);
      label3.TabIndex = 17;
      label3.Text = StringTable.ip(-1571720650);
      // 
      // txtHeightLayer
      // 
      txtHeightLayer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      txtHeightLayer.DisplayMember = StringTable.ip(-1571720509);
      txtHeightLayer.FormattingEnabled = true;
      txtHeightLayer.Location = new System.Drawing.Point(87, 91);
      txtHeightLayer.Name = StringTable.ip(-1571720494);
      txtHeightLayer.Size = new System.Drawing.Size(200, 21);
      txtHeightLayer.Sorted = true;
      txtHeightLayer.TabIndex = 16;
      // 
      // label2
      // 
      label2.AutoSize = true;
      label2.Location = new System.Drawing.Point(6, 41);
      label2.Name = StringTable.ip(-1571691424);
      label2.Size = new System.Drawing.Size(66, 13);
      label2.TabIndex = 15;
      label2.Text = StringTable.ip(-1571720449);
      // 
      // txtCentrelineLayer
      // 
      txtCentrelineLayer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      txtCentrelineLayer.DisplayMember = StringTable.ip(-1571720509);
      txtCentrelineLayer.FormattingEnabled = true;
      txtCentrelineLayer.Location = new System.Drawing.Point(87, 38);
      txtCentrelineLayer.Name = StringTable.ip(-1571720568);
      txtCentrelineLayer.Size = new System.Drawing.Size(200, 21);
      txtCentrelineLayer.Sorted = true;
      txtCentrelineLayer.TabIndex = 14;
      // 
      // tabPillars
      // 
      tabPillars.Controls.Add(pillars);
      tabPillars.Location = new System.Drawing.Point(4, 22);
      tabPillars.Name = StringTable.ip(-1571720555);
      tabPillars.Padding = new System.Windows.Forms.Padding(3);
      tabPillars.Size = new System.Drawing.Size(319, 377);
      tabPillars.TabIndex = 1;
      tabPillars.Text = StringTable.ip(-1571720539);
      tabPillars.UseVisualStyleBackColor = true;
      // 
      // tabText
      // 
      tabText.Controls.Add(texts);
      tabText.Location = new System.Drawing.Point(4, 22);
      tabText.Name = StringTable.ip(-1571720521);
      tabText.Padding = new System.Windows.Forms.Padding(3);
      tabText.Size = new System.Drawing.Size(319, 377);
      tabText.TabIndex = 4;
      tabText.Text = StringTable.ip(-1571721913);
      tabText.UseVisualStyleBackColor = true;
      // 
      // texts
      // 
      texts.ContextMenuStrip = contextMenuStrip1;
      texts.Dock = System.Windows.Forms.DockStyle.Fill;
      texts.Location = new System.Drawing.Point(3, 3);
      texts.MainView = textView;
      texts.Name = StringTable.ip(-1571721895);
      texts.Size = new System.Drawing.Size(313, 371);
      texts.TabIndex = 2;
      texts.ViewCollection.AddRange(new BaseView[] { textView });
      // 
      // textView
      // 
      textView.Columns.AddRange(new GridColumn[] {
        textLayer,
        textType,
        textID,
        textPlotLength });
      textView.GridControl = texts;
      textView.GroupSummary.AddRange(new GridSummaryItem[] {
        new GridGroupSummaryItem(SummaryItemType.Count, "ID", textID, StringTable.ip(-1571720857)),
        new GridGroupSummaryItem(SummaryItemType.Sum, "Length (m)", textPlotLength, StringTable.ip(-1571720835)) });
      textView.Name = StringTable.ip(-1571721879);
      textView.OptionsSelection.MultiSelect = true;
      textView.OptionsView.EnableAppearanceEvenRow = true;
      textView.OptionsView.EnableAppearanceOddRow = true;
      textView.OptionsView.ShowAutoFilterRow = true;
      textView.OptionsView.ShowFooter = true;
      // 
      // textLayer
      // 
      textLayer.Caption = "Level";
      textLayer.FieldName = "Level";
      textLayer.Name = StringTable.ip(-1571721863);
      textLayer.Visible = true;
      textLayer.VisibleIndex = 0;
      // 
      // textType
      // 
      textType.Caption = "Type";
      textType.FieldName = "Type";
      textType.Name = StringTable.ip(-1571721982);
      textType.Visible = true;
      textType.VisibleIndex = 1;
      // 
      // textID
      // 
      textID.Caption = "ID";
      textID.FieldName = "ID";
      textID.Name = StringTable.ip(-1571721938);
      textID.OptionsColumn.AllowEdit = false;
      textID.Summary.AddRange(new GridSummaryItem[] {
        new GridColumnSummaryItem(SummaryItemType.Count) });
      textID.Visible = true;
      textID.VisibleIndex = 2;
      // 
      // textPlotLength
      // 
      textPlotLength.Caption = StringTable.ip(-1571721924);
      textPlotLength.DisplayFormat.FormatString = StringTable.ip(-1571720911);
      textPlotLength.DisplayFormat.FormatType = FormatType.Numeric;
      textPlotLength.FieldName = StringTable.ip(-1571721935);
      textPlotLength.GroupFormat.FormatType = FormatType.Numeric;
      textPlotLength.Name = StringTable.ip(-1571721791);
      textPlotLength.Summary.AddRange(new GridSummaryItem[] {
        new GridColumnSummaryItem(SummaryItemType.Sum, "Length (m)", StringTable.ip(-1571720835)) });
      textPlotLength.Visible = true;
      textPlotLength.VisibleIndex = 3;
      // 
      // tabResults
      // 
      tabResults.Controls.Add(txtResults);
      tabResults.Controls.Add(panel4);
      tabResults.Location = new System.Drawing.Point(4, 22);
      tabResults.Name = StringTable.ip(-1571721749);
      tabResults.Padding = new System.Windows.Forms.Padding(3);
      tabResults.Size = new System.Drawing.Size(319, 377);
      tabResults.TabIndex = 2;
      tabResults.Text = StringTable.ip(-1571721733);
      tabResults.UseVisualStyleBackColor = true;
      // 
      // txtResults
      // 
      txtResults.Dock = System.Windows.Forms.DockStyle.Fill;
      txtResults.Location = new System.Drawing.Point(3, 33);
      txtResults.Name = StringTable.ip(-1571721843);
      txtResults.Options.Behavior.Printing = DocumentCapability.Enabled;
      txtResults.Options.Behavior.SaveAs = DocumentCapability.Enabled;
      txtResults.Options.Behavior.ShowPopupMenu = DocumentCapability.Enabled;
      txtResults.Options.Behavior.Zooming = DocumentCapability.Enabled;
      txtResults.Options.Fields.UseCurrentCultureDateTimeFormat = false;
      txtResults.Options.HorizontalRuler.Visibility = RichEditRulerVisibility.Hidden;
      txtResults.Options.MailMerge.KeepLastParagraph = false;
      txtResults.Options.VerticalRuler.Visibility = RichEditRulerVisibility.Hidden;
      txtResults.ReadOnly = true;
      txtResults.Size = new System.Drawing.Size(313, 341);
      txtResults.TabIndex = 3;
      txtResults.Views.PrintLayoutView.PageHorizontalAlignment = RichEditPageHorizontalAlignment.Left;
      // 
      // panel4
      // 
      panel4.Controls.Add(btnPrintResults);
      panel4.Dock = System.Windows.Forms.DockStyle.Top;
      panel4.Location = new System.Drawing.Point(3, 3);
      panel4.Name = StringTable.ip(-1571721827);
      panel4.Size = new System.Drawing.Size(313, 30);
      panel4.TabIndex = 4;
      // 
      // btnPrintResults
      // 
      btnPrintResults.Image = ImageResources.GetBitmap76();
      btnPrintResults.Location = new System.Drawing.Point(3, 3);
      btnPrintResults.Name = StringTable.ip(-1571686215);
      btnPrintResults.Size = new System.Drawing.Size(65, 23);
      btnPrintResults.TabIndex = 23;
      btnPrintResults.Text = StringTable.ip(-1571685560);
      btnPrintResults.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      btnPrintResults.UseVisualStyleBackColor = true;
      btnPrintResults.Click += new System.EventHandler(printResults_Click_1);
      // 
      // txtTitle
      // 
      txtTitle.Dock = System.Windows.Forms.DockStyle.Fill;
      txtTitle.Font = new System.Drawing.Font(StringTable.ip(-1571686377), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      txtTitle.Location = new System.Drawing.Point(0, 0);
      txtTitle.Name = StringTable.ip(-1571721821);
      txtTitle.Size = new System.Drawing.Size(260, 28);
      txtTitle.TabIndex = 23;
      txtTitle.Text = StringTable.ip(-1571703121);
      txtTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // panel1
      // 
      panel1.Controls.Add(tabPages);
      panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      panel1.Location = new System.Drawing.Point(0, 28);
      panel1.Name = StringTable.ip(-1571707392);
      panel1.Size = new System.Drawing.Size(327, 403);
      panel1.TabIndex = 23;
      // 
      // panel2
      // 
      panel2.Controls.Add(txtTitle);
      panel2.Controls.Add(panel5);
      panel2.Dock = System.Windows.Forms.DockStyle.Top;
      panel2.Location = new System.Drawing.Point(0, 0);
      panel2.Name = StringTable.ip(-1571684667);
      panel2.Size = new System.Drawing.Size(327, 28);
      panel2.TabIndex = 24;
      // 
      // panel5
      // 
      panel5.Controls.Add(btnClose);
      panel5.Dock = System.Windows.Forms.DockStyle.Right;
      panel5.Location = new System.Drawing.Point(260, 0);
      panel5.Name = StringTable.ip(-1571722163);
      panel5.Size = new System.Drawing.Size(67, 28);
      panel5.TabIndex = 24;
      // 
      // ucAreaReport
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      Controls.Add(panel1);
      Controls.Add(panel2);
      Name = StringTable.ip(-1571722156);
      Size = new System.Drawing.Size(327, 431);
      ((System.ComponentModel.ISupportInitialize)pillars).EndInit();
      contextMenuStrip1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)pillarView).EndInit();
      tabPages.ResumeLayout(false);
      tabPerimeters.ResumeLayout(false);
      panel3.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)perimeters).EndInit();
      ((System.ComponentModel.ISupportInitialize)perimeterView).EndInit();
      tabOptions.ResumeLayout(false);
      tabOptions.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)txtMinPillarArea).EndInit();
      ((System.ComponentModel.ISupportInitialize)txtDensity).EndInit();
      ((System.ComponentModel.ISupportInitialize)txtHeight).EndInit();
      tabPillars.ResumeLayout(false);
      tabText.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)texts).EndInit();
      ((System.ComponentModel.ISupportInitialize)textView).EndInit();
      tabResults.ResumeLayout(false);
      panel4.ResumeLayout(false);
      panel1.ResumeLayout(false);
      panel2.ResumeLayout(false);
      panel5.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
