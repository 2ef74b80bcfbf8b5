/*
 * Drives the routing panel's problem lifecycle and map display: loading and saving problem files,
 * solving the selected points against the current vehicle pool, assigning cluster values to
 * highlighted points, and keeping the route and cluster layers in step with the stored results.
 * Most handlers share the `problem` object, `problemFilename` and three guard flags.
 * `inOptimizeSolution` blocks re-entry into a solve, `inMruLoad` mutes combo handlers while a file
 * is loading, and `inUpdatingDepotFirst` mutes the depot-first toggle while it is set from code.
 * The solve path clears old results, validates, solves, copies the results into `problem.Results`,
 * and then rebuilds the layers from that collection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls;
using System.IO;
using System.Collections;
using DevExpress.Utils;
using DevExpress.XtraBars;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.VU.Filtering;
using FastColoredTextBoxNS;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System.Data;
using DevExpress.Spreadsheet;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using BrireLix.Routing.Network;
using System.ComponentModel;
using BrireLix.Spatial.VU;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Data;
using Result = BrireLix.Spatial.RoutingDB.QVRW.Result;

namespace RoutingDBControls
{
  public partial class ucQVRW : UserControl, IRoutingControl
  {
    #region Load & Save
    /// <summary>
    /// The order matters: editors are closed and `UpdateProblemFromDisplay` runs before
    /// `problem.Save`, so the file holds what the grids show. `problemFilename` and the
    /// recent-files list change only after `Save` returns, so a failed save keeps the old name. The
    /// wait form is closed in `finally` in every case, and `DoEvents` then lets pending UI messages
    /// run.
    /// </summary>
    private void SaveProblem(string filename)
    {
      CloseEditors();

      string name = Path.GetFileName(filename);

      try
      {
        waitFormManager.ShowWaitForm();
        waitFormManager.SetWaitFormDescription(t.gf(1463224073) + name);

        UpdateProblemFromDisplay();

        problem.Save(filename);

        problemFilename = filename;
        SetStatus(t.gf(1463224167), 0);
        UpdateMRU(filename);
      }
      catch (Exception ex)
      {
        MessageBox.Show(t.gf(1463224147) + ex.Message);
        SetStatus(t.gf(1463224143), 0);
      }
      finally
      {
        waitFormManager.CloseWaitForm();
        Application.DoEvents();
      }
    }

    /// <summary>
    /// Optionally do not allow empty fields
    /// </summary>
    private bool Validate(bool disallowEmptyFields)
    {
      CloseEditors();
      try
      {
        problem.Validate(disallowEmptyFields);
        return true;
      }
      catch (Exception ex)
      {
        MessageBox.Show(t.gf(1463223993) + ex.Message);
      }
      return false;
    }

    /// <summary>
    /// Handle the calculation of custom columns that aren't directly bound to the
    /// data source.
    /// </summary>
    private void gridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
    {
      if (e.IsGetData)
      {
        if (problem?.PointTable == null)
          return;

        // Get the necessary row and column objects
        Result result = e.Row as Result;
        if (result != null)
        {
          if (e.Column.Tag != null)
          {
            var idx = Convert.ToInt32(e.Column.Tag);

            if (idx >= 0)
            {
              // Cluster value
              if (result.Cluster != null && idx < result.Cluster.Length)
                e.Value = result.Cluster[idx];
            }
            else
            {
              // Vehicle key value
              idx = -idx - 1;
              var vkeys = problem.GetVehicleKeys(result.VehicleIndex);
              if (idx >= 0 && idx < vkeys.Length)
                e.Value = vkeys[idx];
            }
          }
          else if (e.Column == colDemand)
            e.Value = problem.GetDemand(result.PointIndex) / problem.GetPointVisits(result.PointIndex);
          else if (e.Column == colDelay)
            e.Value = problem.GetDelay(result.PointIndex);
          else if (e.Column == colPool)
            e.Value = problem.GetVehiclePool(result.VehicleIndex);
          else if (e.Column == colPointKey)
            e.Value = problem.GetPointKey(result.PointIndex);
          else if (e.Column == colX)
            e.Value = problem.GetX(result.PointIndex);
          else if (e.Column == colY)
            e.Value = problem.GetY(result.PointIndex);
          else if (e.Column == colLegTime && result.Sequence > 1)
          {
            // Leg value is the matrix entry from the previous grid row's point to this row's
            // point. A Sequence of 1 is the first stop and has no previous leg, so it gets no
            // value.
            var prev = problem.Results[e.ListSourceRowIndex - 1];
            e.Value = problem.Times[prev.PointIndex, result.PointIndex];
          }
        }
      }
    }

    #endregion 

    #region Control Properties
    /// <summary>
    /// Empty string when no pool is chosen, so callers never see null.
    /// </summary>
    public string CurrentPool
    {
      get
      {
        return cbPools.EditValue?.ToString() ?? string.Empty;
      }
    }

    /// <summary>
    /// Mirrors the toolbar check item. `GraphicSelectionChange` solves only while this is true.
    /// </summary>
    public bool DynamicOptimize
    {
      get
      {
        return ibDynamicOptimization.Checked;
      }
      set
      {
        ibDynamicOptimization.Checked = value;
      }
    }
    #endregion 

    #region Optimize
    /// <summary>
    /// Re-solves the selected points whenever the selection changes. `ibSolve_ItemClick` also goes
    /// through here, so it too solves only while DynamicOptimize is checked. The returns at the
    /// flag check and after validation happen before the try, so no layer refresh runs for them.
    /// The returns inside the try still reach `finally`, which refreshes the visible layers, closes
    /// the wait form and clears the re-entry flag.
    /// </summary>
    public void GraphicSelectionChange()
    {
      if (DynamicOptimize)
      {
        // A selection change raised while a solve is already running is ignored.
        if (inOptimizeSolution)
          return;

        // Old status and results are cleared before validating, so a failed validation leaves no
        // stale routes behind.
        SetSolved(string.Empty, false);
        ResetUnsolvedCells();
        Problem.Results.Clear();

        if (!Validate(false))
          return;

        try
        {
          BindingList<Result> results = null;
          QvrwProblem.Subset subset;

          using (new WaitCursor(null))
          {
            inOptimizeSolution = true;
            waitFormManager.ShowWaitForm();
            waitFormManager.SetWaitFormDescription(t.gf(1463223955));

            subset = GetSubset();
            var poolSet = problem.GetPoolSet(CurrentPool);

            // Points are selected but the current pool has no vehicles, so the panel reports it
            // and does not solve.
            if (subset.Count > 0 && poolSet.Count == 0)
            {
              SetSolved(t.gf(1463223951), true);
              return;
            }

            // Calculate
            if (subset.Count > 0 && poolSet.Count > 0)
            {
              // The solved list is copied into `problem.Results` because the layer builders read
              // the problem, not the local list.
              results = problem.Solve(subset, poolSet);

              problem.Results.Clear();
              foreach (var result in results)
                problem.Results.Add(result);

              SetResults(results, problem.ToDataTable(results, null, false, null, true));

              UpdateResultMap();

              Logging.Log(string.Empty, string.Format(t.gf(1463224031), results.Count ));

              // An empty solution still ends with the layer refresh in `finally`, which then
              // clears the map.
              if (results.Count() == 0)
              {
                SetSolved(t.gf(1463224011), true);
                return;
              }
            }
            else
            {
              // Nothing is selected, so the result grid is emptied.
              SetResults(null, null);
            }
          }
        }
        catch (Exception ex)
        {
          Logging.Log(string.Empty,t.gf(1463254825)+ ErrorToString(ex));
          SetSolved(t.gf(1463229058) + ErrorToString(ex), true);
        }
        finally
        {
          // Runs on success, error and the in-try early returns alike, so the map always matches
          // `problem.Results`.
          if (ibShowRoutes.Checked)
          {
            UpdateRoutesLayer();
            Logging.Log(string.Empty, t.gf(1463223845));
          }
          if (ibShowClusters.Checked)
          {
            UpdateClustersLayer();
            Logging.Log(string.Empty, t.gf(1463223826));

          }

          waitFormManager.CloseWaitForm();

          Logging.Log(string.Empty, t.gf(1463223925));
          inOptimizeSolution = false;
        }
      }
    }

    /// <summary>
    /// Walks the InnerException chain from the outermost exception inward, appending each message
    /// followed by the separator. A wrapper with one inner exception gives "outer, separator,
    /// inner, separator".
    /// </summary>
    private static string ErrorToString(Exception ex)
    {
      // Go through the inner exception looking for the information we need.
      StringBuilder sb = new StringBuilder();
      do
      {
        sb.Append(ex.Message);
        sb.Append(t.gf(1463240439));
        ex = ex.InnerException;
      } while (ex != null);
      return sb.ToString();
    }

    /// <summary>
    /// When the layer already holds a DataTable, that same table is emptied and refilled. This
    /// keeps the object the layer is bound to, but copying by ItemArray needs the results table's
    /// columns in the same order. Otherwise the new results table is simply assigned. Errors are
    /// shown rather than thrown, so callers carry on.
    /// </summary>
    private void UpdateRoutesLayer()
    {
      try
      {

        Layer layer = GetRouteLayer();

        if (layer != null)
        {
          DataTable dt = layer.Data as DataTable;

          if (dt != null)
          {
            // Get rid of any old data that lingers already
            dt.BeginLoadData();
            // BeginLoadData suspends notifications and constraints during the bulk clear-and-copy,
            // and EndLoadData restores them before the table is handed back.
            dt.Rows.Clear();

            // Give the layer its data
            DataTable resultsTable = GetResultsTable();
            if (resultsTable != null)
            {
              foreach (DataRow row in resultsTable.Rows)
                dt.Rows.Add(row.ItemArray);
            }

            // Let the datatable onto the layer. 
            dt.EndLoadData();
            // The table is reassigned even though it is the same object, so the layer picks up the
            // new rows.
            layer.Data = dt;
          }
          else
          {
            // The cover data is a custom object, so just assign the table to it.
            layer.Data = GetResultsTable();
          }
        }

        sceneControl?.RefreshScenes();
      }
      catch (Exception ex)
      {
        MessageBox.Show(t.gf(1463223911) + ex.Message + t.gf(1463223887) + ex.InnerException?.Message);
      }
    }

    /// <summary>
    /// Same refill-in-place pattern as `UpdateRoutesLayer`, but with no catch, so exceptions reach
    /// the caller. `ibApplyFilterAsCluster_ItemClick` catches them, while the distance editor
    /// handler does not.
    /// </summary>
    private void UpdateClustersLayer()
    {
      Layer layer = GetClusterLayer();

      if (layer != null)
      {
        DataTable dt = layer.Data as DataTable;

        if (dt != null)
        {
          // Get rid of any old data that lingers already
          dt.BeginLoadData();
          dt.Rows.Clear();

          // Give the layer its data
          DataTable clusterTable = GetClustersTable();
          if (clusterTable != null)
          {
            foreach (DataRow row in clusterTable.Rows)
              dt.Rows.Add(row.ItemArray);
          }

          // Let the datatable onto the layer. 
          dt.EndLoadData();
          layer.Data = dt;
        }
        else
        {
          // The cover data is a custom object, so just assign the table to it.
          layer.Data = GetClustersTable();
        }
      }

      sceneControl?.RefreshScenes();
    }

    /// <summary>
    /// Passes the inverse of the kilometres toggle along with the router's projection.
    /// </summary>
    private DataTable GetResultsTable()
    {
      return problem.ResultsAsDataTable(router.ProjectionWKT, !ibUseKilometers.Checked, router);
    }

    /// <summary>
    /// Treats the distance editor value as metres. In a projected scene it is used as is. Otherwise
    /// a value d becomes d / MetersPerDegree, so it is in the same degree units as the coordinates.
    /// </summary>
    private DataTable GetClustersTable()
    {
      double dist;

      if (sceneControl.ProjectionData.IsProjected)
        dist = Convert.ToDouble(peClusterDistance.EditValue);
      else
        dist = Convert.ToDouble(peClusterDistance.EditValue) / CoordinateTransformation.MetersPerDegree;

      return problem.GetClustersTable(router.ProjectionWKT, dist, problem.Results);
    }

    /// <summary>
    /// A cleared combo stores an empty string rather than null. The vehicle-key editors and the
    /// order count column are then refreshed for the new column.
    /// </summary>
    private void cbVehicleKey_SelectedIndexChanged(object sender, EventArgs e)
    {
      problem.VehicleKeyColumn = (cbVehicleKey.EditValue ?? string.Empty).ToString();
      EnableVehicleKey();
      RevaluateOrderListCountCol();
    }

    /// <summary>
    /// Configuration changes and selection changes both mark the solution as modified. They differ
    /// only in the flag passed to `SetSolved`.
    /// </summary>
    private void mclControl_ConfigurationChanged(object sender, EventArgs e)
    {
      SetSolved(strModified, true);
    }

    private void selectionTool_AfterSelection(object sender, EventArgs e)
    {
      SetSolved(strModified, false);
    }

    /// <summary>
    /// Exports the results without a projection or router.
    /// </summary>
    private void ibExportCsv_ItemClick(object sender, EventArgs e)
    {
      SaveCsv(problem.ResultsAsDataTable(null, false, null), t.gf(1463225732));
    }

    /// <summary>
    /// The single unbound points column reports whether the row's geometry is highlighted. Rows
    /// past the end of PointTable and deleted rows are skipped, and a row with no geometry stays
    /// empty.
    /// </summary>
    private void gvPoints_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
    {
      if (e.IsGetData && e.Column.FieldName == t.gf(1463223735))
      {
        if (problem.PointTable != null && e.ListSourceRowIndex < problem.PointTable.Rows.Count)
        {
          var dr = problem.PointTable.Rows[e.ListSourceRowIndex];

          if (dr.RowState != DataRowState.Deleted)
          {
            Geometry geo = dr.GetGeometry();
            if (geo != null)
            {
              e.Value = geo.Highlighted;
            }
          }
        }
      }
    }

    /// <summary>
    /// The row is relative to the worksheet's data range: row 2 of a range starting at worksheet
    /// row 5 checks worksheet row 7. A negative row always counts as visible.
    /// </summary>
    private bool IsRowVisible(int row)
    {
      if (row < 0)
        return true;
      var ws = GetWorksheet(t.gf(1463225678));
      var r = ws.DataRange;
      return r.Worksheet.Rows[r.TopRowIndex + row].Visible;
    }

    /// <summary>
    /// Only Yes proceeds; No and Cancel leave everything untouched. The filename is cleared last,
    /// so the next Save goes through SaveAs.
    /// </summary>
    private void ibNewProblem_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (MessageBox.Show(t.gf(1463223716), Application.ProductName,
        MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
      {
        return;
      }

      Problem.Clear();

      spreadsheetControl.CreateNewDocument();

      UpdateDisplayForNewProblem();

      problemFilename = null;

      SetStatus(t.gf(1463223800), 0);

      UpdateTitle();
    }


    /// <summary>
    /// The caption and tooltip are cleared first, so an unnamed problem shows nothing. A named one
    /// shows the file name in the caption and the full path in the tooltip.
    /// </summary>
    private void UpdateTitle()
    {
      BarButtonItemFileName.Caption = string.Empty;
      BarButtonItemFileName.ResetSuperTip();
      if (!string.IsNullOrEmpty(problemFilename))
      {
        BarButtonItemFileName.Caption = Path.GetFileName(problemFilename);
        BarButtonItemFileName.SuperTip = new SuperToolTip();
        BarButtonItemFileName.SuperTip.Items.AddTitle(problemFilename ?? t.gf(1463223786));
      }
    }

    /// <summary>
    /// Rebuilds the recent-files submenu from the MRUQvrFiles setting. Each delegate captures its
    /// own loop variable `s`, so every link opens its own file.
    /// </summary>
    private void ResetMruMenu()
    {
      BarCustomContainerItemFiles.ItemLinks.Clear();
      foreach (string s in RoutingDBControls.Properties.Settings.rd().MRUQvrFiles)
      {
        BarButtonItem biLink = new BarButtonItem { Caption = s, Tag = s };
        biLink.ItemClick += delegate (object con, ItemClickEventArgs e)
             {
               LoadProblemFromFile(s);
             };
        BarCustomContainerItemFiles.ItemLinks.Add(biLink);
      }
    }

    /// <summary>
    /// Removing the name first keeps a single entry per file and moves a reopened file to the
    /// front. For example, reopening b from [a, b, c] gives [a, c] and then [b, a, c]. At most one
    /// trailing entry is dropped per call, and the setting is saved and the menu rebuilt straight
    /// away.
    /// </summary>
    private void UpdateMRU(string filename)
    {
      // Remove it, then add it to the front.
      RoutingDBControls.Properties.Settings.rd().MRUQvrFiles.Remove(filename);  // only one entry
      if (RoutingDBControls.Properties.Settings.rd().MRUQvrFiles.Count >= RoutingDBControls.Properties.Settings.rd().NumMRUFiles)
        RoutingDBControls.Properties.Settings.rd().MRUQvrFiles.RemoveAt(RoutingDBControls.Properties.Settings.rd().MRUQvrFiles.Count - 1);

      RoutingDBControls.Properties.Settings.rd().MRUQvrFiles.Insert(0, filename);   // put it at the front
      RoutingDBControls.Properties.Settings.rd().Save();

      ResetMruMenu();
    }

    /// <summary>
    /// The dialog starts at the current problem file; only OK loads anything.
    /// </summary>
    private void ibOpenSolution_ItemClick(object sender, ItemClickEventArgs e)
    {
      OpenFileDialog ofd = new OpenFileDialog()
      {
        Title = t.gf(1463224273),
        DefaultExt = t.gf(1463224265),
        Filter = t.gf(1463224114)
      };

      ofd.FileName = problemFilename;

      if (ofd.ShowDialog() == DialogResult.OK)
      {
        string p = ofd.FileName;
        LoadProblemFromFile(p);
      }
    }

    /// <summary>
    /// `inMruLoad` is set for the whole load so `cbItemRequested_SelectedIndexChanged` ignores
    /// combo changes raised while the display is rebuilt. `finally` clears it and closes the wait
    /// form even when loading fails. The filename, title and recent-files list change only after a
    /// successful load.
    /// </summary>
    private void LoadProblemFromFile(string filename)
    {
      string name = Path.GetFileName(filename);

      try
      {
        inMruLoad = true;
        waitFormManager.ShowWaitForm();
        waitFormManager.SetWaitFormDescription(t.gf(1463223775) + name);

        problem.Load(filename);

        UpdateDisplayForNewProblem();

        RefreshEditors();

        UpdateFromOptimizer(true);

        CreateRoutesLayerIfRequired();
        ResetProjectedRoutesLayer();

        // All option toggles are switched off after loading. Any exception while doing so is
        // ignored so the load still completes.
        try
        {
          // Do a quick refrshing of the options.
          ibShowClusters.Checked = false;
          ibUseKilometers.Checked = false;
          ibDynamicOptimization.Checked = false;
          ibUseDepotFirst.Checked = false;
          ibShowRoutes.Checked = false;

        }
        catch
        {
        }

        problemFilename = filename;
        SetStatus(t.gf(1463223604), 0);
        UpdateTitle();
        UpdateMRU(filename);
      }
      catch (Exception ex)
      {
        MessageBox.Show(t.gf(1463223587) + ex.Message);
        SetStatus(t.gf(1463223583), 0);
      }
      finally
      {
        inMruLoad = false;
        waitFormManager.CloseWaitForm();
      }
    }

    #endregion // Toolbar

    #region Action bar
    private void ibSave_ItemClick(object sender, ItemClickEventArgs e)
    {
      Save();
    }

    /// <summary>
    /// Save the current solution.
    /// </summary>
    private void Save()
    {
      if (string.IsNullOrWhiteSpace(problemFilename))
      {
        SaveAs();
        return;
      }

      SaveProblem(problemFilename);
    }

    private void ibSaveAs_ItemClick(object sender, ItemClickEventArgs e)
    {
      SaveAs();
    }

    /// <summary>
    /// Success is reported both in a dialog and in the status bar; failure was already shown by
    /// Validate.
    /// </summary>
    private void ibValidate_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (Validate(false))
      {
        MessageBox.Show(t.gf(1463223665));
        SetStatus(t.gf(1463223665), 0);
      }
    }

    /// <summary>
    /// Weights need a loaded routing network; with zero nodes the user is told and nothing is
    /// calculated.
    /// </summary>
    private void OpenWeightsTool_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (Router.NodeCount == 0)
      {
        MessageBox.Show(t.gf(1463230004));
        return;
      }
      CalculateWeights();
    }
    #endregion Action Bar

    #region EDA info
    /// <summary>
    /// Collects the packed cluster values of visible points. The HashSet makes two points with the
    /// same values give one entry. Returns an empty set when there is no point table.
    /// </summary>
    private IEnumerable<string> GetClusters()
    {
      HashSet<string> items = new HashSet<string>();

      if (problem.PointTable != null)
      {
        foreach (DataRow row in problem.PointTable.Rows)
        {
          Geometry geo = row.GetGeometry();
          if (geo != null && geo.Visible)
          {
            items.Add(QvrwProblem.Pack(problem.GetClusterValues(row)));
          }
        }
      }
      return items;
    }

    private void ibClusterHistogram_ItemClick(object sender, ItemClickEventArgs e)
    {
      ShowClusterHistogram(GetClusters());
    }

    /// <summary>
    /// Passes null instead of a cluster list, where the histogram button passes the visible
    /// clusters.
    /// </summary>
    private void ibClusterStatistics_ItemClick(object sender, ItemClickEventArgs e)
    {
      ShowClusterHistogram(null);
    }

    /// <summary>
    /// Both the times and the distance matrices must exist, and the problem must validate, before
    /// the progress report is shown.
    /// </summary>
    private void ShowClusterHistogram(IEnumerable<string>items)
    {
      if (problem.Times == null || problem.Distances == null)
      {
        MessageBox.Show(t.gf(1463223658));
        return;
      }

      if (!Validate(false))
        return;

      SetStatus(t.gf(1463223474), 1);
      ShowSolvingProgress(true);
      ShowProgressReport(items);
    }

    #endregion

    #region Show Option

    private void ibSolve_ItemClick(object sender, ItemClickEventArgs e)
    {
      GraphicSelectionChange();
    }

    /// <summary>
    /// Switching on validates first and unchecks itself on failure. It then applies depot-first
    /// with `inUpdatingDepotFirst` set, so `ibUseDepotFirst_ItemClick` does nothing while the check
    /// state is set here. Results are then cleared and a solve runs at once. Switching off shows
    /// the stored results again. Either way, the routes layer is refreshed if it is shown.
    /// </summary>
    private void ibDynamicOptimization_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (ibDynamicOptimization.Checked)
      {
        if (!Validate(false))
        {
          ibDynamicOptimization.Checked = false;
          return;
        }

        try
        {
          inUpdatingDepotFirst = true;

          if (!ApplyPointDepotFirst())
          {
            MessageBox.Show(t.gf(1463223455));
            ibUseDepotFirst.Checked = false;
          }
          else
          {
            ibUseDepotFirst.Checked = true;
          }
        }
        finally
        {
          inUpdatingDepotFirst = false;
        }
        SetResults(null, null);
        GraphicSelectionChange();
      }
      else
      {
        SetResults(problem.Results, problem.ResultsAsDataTable());
      }

      if (ibShowRoutes.Checked)
      {
        CloseEditors();
        if (!ShowRoutesLayer())
        {
          MessageBox.Show(t.gf(1463223455));
          ibShowRoutes.Checked = false;
          return;
        }
        UpdateRoutesLayer();
      }
    }

    private void ibRefreshRoutes_ItemClick(object sender, ItemClickEventArgs e)
    {
      UpdateRoutesLayer();
    }

    /// <summary>
    /// If the layer cannot be shown, the toggle is unchecked again so it matches the map.
    /// </summary>
    private void ibShowRoutes_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (ibShowRoutes.Checked)
      {
        CloseEditors();
        if (!ShowRoutesLayer())
        {
          MessageBox.Show(t.gf(1463223455));
          ibShowRoutes.Checked = false;
        }
        else
        {
          UpdateRoutesLayer();
        }
      }
      else
      {
        HideRoutesLayer();
      }

      sceneControl?.RefreshScenes();
    }

    /// <summary>
    /// Ignored while `ibDynamicOptimization_ItemClick` sets the check state. Checking applies
    /// depot-first and unchecks again on failure; unchecking resets the first depot row.
    /// </summary>
    private void ibUseDepotFirst_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (!inUpdatingDepotFirst)
      {
        if (ibUseDepotFirst.Checked)
        {
          CloseEditors();
          if (!ApplyPointDepotFirst())
          {
            MessageBox.Show(t.gf(1463223455));
            ibUseDepotFirst.Checked = false;
          }
        }
        else
        {
          ResetFirstDepotRow();
        }
        sceneControl?.RefreshScenes();
      }
    }

    #endregion Options

    #region clusters
    /// <summary>
    /// One value per cluster editor, in editor order; an editor with no value gives null.
    /// </summary>
    private string[] GetConfiguredCluster()
    {
      string[] values = new string[clusters.Count];
      for (int i = 0; i < clusters.Count; i++)
      {
        values[i] = clusters[i].EditValue?.ToString();
      }
      return values;
    }

    /// <summary>
    /// Apply the filters as cluster names to the selected rows.
    /// </summary>
    private void ibApplyFilterAsCluster_ItemClick(object sender, ItemClickEventArgs e)
    {
      var values = GetConfiguredCluster();
      var pool = CurrentPool;

      if (values.Length == 0)
      {
        MessageBox.Show(t.gf(1463223539));
        return;
      }

      try
      {
        var depotIndices = problem.DepotRowIndices();

        // Check for empties.
        foreach (DataRow dr in problem.PointTable.Rows)
        {
          // Depot rows are found by their index in PointTable and never receive cluster values.
          if (!depotIndices.Contains(dr.Table.Rows.IndexOf(dr)))
          {
            var geo = dr.GetGeometry();
            if (geo != null && geo.Highlighted && geo.Visible)
            {
              var vals = problem.GetClusterValues(dr);
              var found = false;

              // `found` becomes true when any value is blank; only points with every value filled
              // trigger the overwrite prompt.
              foreach (var s in vals)
                if (string.IsNullOrWhiteSpace(s))
                {
                  found = true;
                  break;
                }

              if (!found)
              {
                if (MessageBox.Show(t.gf(1463223494) + QvrwProblem.Pack(vals),t.gf(1463223325), MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                  break;
                return;
              }
            }
          }
        }

        // Packed values make the duplicate check compare whole value combinations, not single
        // fields.
        if (problem.GetPackedClusterValuesSet().Contains(QvrwProblem.Pack(values)))
        {
          if (MessageBox.Show(
            QvrwProblem.Pack(values) + t.gf(1463223412),
            t.gf(1463223191),
            MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            return;
        }

        // Actually set the values
        var changedIndices = new HashSet<int>();
        foreach (DataRow dr in problem.PointTable.Rows)
        {
          if (!depotIndices.Contains(dr.Table.Rows.IndexOf(dr)))
          {
            var geo = dr.GetGeometry();
            if (geo != null && geo.Highlighted && geo.Visible)
            {
              problem.SetClusters(dr, values);
              changedIndices.Add(dr.Table.Rows.IndexOf(dr));
            }
          }
        }

        problem.Clusters.Add(new Cluster() { Values = values, Pool = pool });

        // ReIndex runs before the columns and editors are rebuilt, so they see the new cluster.
        problem.Clusters.ReIndex(true);
        UpdateClusterColumns();

        // Refresh the point layer source
        GetPointLayer()?.RefreshSource();

        if (problem.Results != null)
        {
          foreach (var result in problem.Results)
            if (changedIndices.Contains(result.PointIndex))
              result.Cluster = values;

          RevaluateOrderListCountCol();
        }

        // Do a quick complete refresh of the clusters.
        RefreshClusterEditorsAndComboBoxes();

        // Check for the layer between routes and points
        Layer pointLayer = GetPointLayer();
        if (pointLayer != null)
          Manager.UpdateLayerVisibility(pointLayer);

        UpdateClustersLayer();

        sceneControl?.FireFilteredChanged();
        sceneControl.RefreshScenes();
      }
      catch (Exception ex)
      {
        MessageBox.Show(t.gf(1463223181) + ex.Message);
      }
    }

    /// <summary>
    /// Clears every Cluster record and blanks the values of all points, depots included, using an
    /// all-null array sized to the number of cluster editors. The selection is cleared and the
    /// point layer refreshed.
    /// </summary>
    private void ibRemoveCluster_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (clusters.Count == 0)
      {
        MessageBox.Show(t.gf(1463223539));
        return;
      }

      if (MessageBox.Show(t.gf(1463223273),t.gf(1463223076),MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
        return;

      try
      {
        problem.Clusters.Clear();
        // Actually set the values
        foreach (DataRow dr in problem.PointTable.Rows)
        {
          problem.SetClusters(dr, new string[clusters.Count]);
        }

        UpdateClusterColumns();

        sceneControl.UnSelectAll();

        // Refresh the point layer source
        GetPointLayer()?.RefreshSource();

        // Check for the layer between routes and points
        Layer pointLayer = GetPointLayer();
        if (pointLayer != null)
          Manager.UpdateLayerVisibility(pointLayer);

        sceneControl.RefreshScenes();
      }
      catch (Exception ex)
      {
        MessageBox.Show(t.gf(1463223069) + ex.Message);
      }
    }

    #endregion 

    #region Schaedule

    /// <summary>
    /// The dialog starts with the problem's and the scene's projection; only OK changes the
    /// problem's projection.
    /// </summary>
    private void ibProjection_ItemClick(object sender, ItemClickEventArgs e)
    {
      frmChooseProjection fcp = new frmChooseProjection();
      fcp.Text = t.gf(1463223162);
      fcp.Prompt = t.gf(1463223122);
      fcp.ProjectionWKT = problem.ProjectionWKT;
      fcp.SceneProjectionWkt = sceneControl.ProjectionWKT;

      if (fcp.ShowDialog() == DialogResult.OK)
      {
        problem.ProjectionWKT = fcp.ProjectionWKT;
      }
    }

    /// <summary>
    /// Each click adds a new layer under a fresh Guid name holding the current results table, so
    /// repeated clicks add more layers.
    /// </summary>
    private void ibDisplayResults_ItemClick(object sender, ItemClickEventArgs e)
    {
      DataTable toload = GetResultsTable();

      if (sceneControl != null)
      {
        Layer cl = new Layer(sceneControl, Guid.NewGuid().ToString(), sceneControl.LayerSet, false);
        cl.Description = t.gf(1463222973);
        cl.Data = toload;
        mclControl.LayerControl.RefreshData();
        sceneControl.RefreshScenes();

        SetStatus(t.gf(1463222958), 0);
        MessageBox.Show(t.gf(1463222938));
      }
    }


    #endregion 

    #region layers
    /// <summary>
    /// Unchecking resets the clusters instead of hiding a layer; a failed show unchecks the toggle
    /// again.
    /// </summary>
    private void ibShowClusters_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (ibShowClusters.Checked)
      {
        CloseEditors();
        if (!ShowClustersLayer())
        {
          MessageBox.Show(t.gf(1463223455));
          ibShowClusters.Checked = false;
        }
        else
        {
          UpdateClustersLayer();
        }
      }
      else
      {
        ResetClusters();
      }

      sceneControl?.RefreshScenes();
    }

    /// <summary>
    /// Every change to the distance rebuilds the cluster layer with the new distance.
    /// </summary>
    private void peClusterDistance_EditValueChanged(object sender, EventArgs e)
    {
      UpdateClustersLayer();
    }

    /// <summary>
    /// Convert.ToInt32 turns a null edit value into 0.
    /// </summary>
    private void seAllowedTrips_EditValueChanged(object sender, EventArgs e)
    {
      problem.MaxTrips = Convert.ToInt32(seAllowedTrips.EditValue);
    }

    #endregion

    #region form

    /// <summary>
    /// Theme settings are copied into the problem first, so changed layer themes alone make it
    /// Dirty and bring up the prompt. Answering No clears Dirty.
    /// </summary>
    private void ucQVRW_FormClosing(object sender, FormClosingEventArgs e)
    {
      SaveAllSettings();
      if (problem.Dirty)
      {
        if (MessageBox.Show(t.gf(1463223030), t.gf(1463244939),
          MessageBoxButtons.YesNo) ==
        DialogResult.Yes)
        {
          Save();
          e.Cancel = false;
        }
        else
        {
          problem.Dirty = false;
          e.Cancel = false;
        }
      }
    }

    /// <summary>
    /// Each layer's theme string is compared with the one stored in the problem. Dirty is set only
    /// when a theme actually differs, so closing with unchanged themes adds no prompt.
    /// </summary>
    private void SaveAllSettings()
    {
      if (problem != null)
      {
        Layer layer = GetPointLayer();
        Layer layerRoute = GetRouteLayer();
        Layer clusterLayer = GetClusterLayer();

        if (layer != null)
        {
          string settings = layer.Themes.ToString();
          if (problem.PointThemeSettings != settings)
          {
            problem.PointThemeSettings = settings;
            problem.Dirty = true;
          }
        }

        if (layerRoute != null)
        {
          string settings = layerRoute.Themes.ToString();
          if (problem.RouteThemeSettings != settings)
          {
            problem.RouteThemeSettings = settings;
            problem.Dirty = true;
          }
        }

        if (clusterLayer != null)
        {
          string settings = clusterLayer.Themes.ToString();
          if (problem.ClusterThemeSettings != settings)
          {
            problem.ClusterThemeSettings = settings;
            problem.Dirty = true;
          }
        }
      }

    }

    /// <summary>
    /// The closing handler is attached only if the control already has a parent form when it loads.
    /// </summary>
    private void ucQVRW_Load(object sender, EventArgs e)
    {
      if (this.ParentForm != null)
      {
        ParentForm.FormClosing += new FormClosingEventHandler(ucQVRW_FormClosing);
      }
    }

    /// <summary>
    /// After confirmation, results are cleared and both layers rebuilt, so the map stops showing
    /// the old routes and clusters.
    /// </summary>
    private void btnUnSolve_ItemClick(object sender, EventArgs e)
    {
      if (MessageBox.Show(t.gf(1463222832), t.gf(1463222786), MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
      {
        problem.Results.Clear();
        UpdateClustersLayer();
        UpdateRoutesLayer();
      }
    }
    #endregion 

    #region spreadsheets & grids
    #region grid event handlers
    /// <summary>
    /// The mediator binding, display, recent-files menu and deep-logging toggle are all set up when
    /// the sheet loads.
    /// </summary>
    private void PointSheetForm_Load(object sender, EventArgs e)
    {
      bsMediator.DataSource = mediator;
      InitializeDisplay();
      ResetMruMenu();
      btnDeepLogging.Checked = RoutingDBControls.Properties.Settings.rd().DeepQvrLogging;
    }

    /// <summary>
    /// The saved setting and the static `QvrwProblem.DeepLogging` switch are kept in step, and the
    /// setting is saved at once.
    /// </summary>
    private void ibDeepLogging_ItemClick(object sender, ItemClickEventArgs e)
    {
      RoutingDBControls.Properties.Settings.rd().DeepQvrLogging = btnDeepLogging.Checked;
      QvrwProblem.DeepLogging = btnDeepLogging.Checked;
      RoutingDBControls.Properties.Settings.rd().Save();
    }
    #endregion
    #region Grid Events
    private void gvMatrix_ColumnWidthChanged(object sender, EventArgs e)
    {
      gvMatrix.RefreshData();
    }

    /// <summary>
    /// Clears the matrix only after a Yes; the grid is then rebound to show the emptied matrix.
    /// </summary>
    private void biClearMatrix_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (MessageBox.Show(t.gf(1463222910), t.gf(1463222767), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
        return;
      problem.ClearMatrix();
      gridMatrix.RefreshDataSource();
    }

    /// <summary>
    /// Skipped during a file load so the loaded ClusterColumn is not overwritten by combo events.
    /// </summary>
    private void cbItemRequested_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (inMruLoad)
        return;

      problem.ClusterColumn = (cbItemRequested.EditValue)?.ToString();
      RevaluateRequestedCountCol();
      UpdateClusterColumns();
    }

    #region Mediator
    private void gvMediator_RowUpdated(object sender, RowObjectEventArgs e)
    {
      UpdateRoutesLayerIfRequired();
    }
    #endregion 
    #region Cluster

    private void cbVehiclePool_SelectedIndexChanged(object sender, EventArgs e)
    {
      problem.VehiclePoolColumn = (cbVehiclePool.SelectedItem)?.ToString();
      UpdateRoutesLayerIfRequired();
    }

    /// <summary>
    /// Unlike the results grid, this grid edits through its unbound columns. On set, the edited
    /// value is written into `cluster.Values`, with null stored as an empty string. A tag outside
    /// the values array is ignored both ways.
    /// </summary>
    private void gvCluster_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
    {
      Cluster cluster = e.Row as Cluster;
      if (cluster == null)
        return;
      if (e.Column.Tag != null)
      {
        var idx = Convert.ToInt32(e.Column.Tag);
        if (idx >= 0 && idx < cluster.Values.Length)
        {
          if (e.IsGetData)
            e.Value = cluster.Values[idx];
          else
            cluster.Values[idx] = (e.Value)?.ToString() ?? string.Empty;
        }
      }
    }

    /// <summary>
    /// Selected rows are first turned into Cluster objects and removed afterwards. Removing by
    /// position one at a time would shift the positions of the rows still to be removed.
    /// </summary>
    private void ibDeleteCluster_ItemClick(object sender, EventArgs e)
    {
      if (MessageBox.Show(t.gf(1463222723), t.gf(1463222539), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
        return;

      // Gather the indices of the rows to be deleted.
      var r = gridViewClusters.GetSelectedRows();
      List<Cluster> l = new List<Cluster>();
      foreach (var row in r)
      {
        l.Add(gridViewClusters.GetRow(row) as Cluster);
      }

      // Delete them.
      foreach (Cluster c in l)
        problem.Clusters.Remove(c);
    }
    #endregion

    #endregion
    #endregion

  }
}
