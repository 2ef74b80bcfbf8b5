/*
 * Collects a survey layer and an extrapolation layer, the key column of each, the survey value
 * columns to average and the string segmentation columns, then runs the table's Extrapolate on a
 * worker thread. Choosing a layer refills the key, value and segmentation lists from that layer's
 * DataTable columns, filtered by exact column type. The Extrapolate button works as a toggle:
 * while task is null it validates the choices and starts the run, and otherwise it cancels it. The
 * worker writes progressPercentage, which the timer copies to the progress bar, and stores the
 * result in means. Its finally step marshals back to the UI thread to reattach the data, clear the
 * busy state and rebuild the averages grid.
 */
using BrireLix.Spatial.Controls.Forms.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class frmExtrapolateSurvey : Form
    {
        Spatial.VU.SceneManager _Manager;

        public Spatial.VU.SceneManager Manager
        {
            get => _Manager;
            // Both layer choosers get the same manager, so set this before the user can pick
            // layers.
            set
            {
                _Manager = value;
                cbSurveyLayer.Manager = value;
                cbExtrapolateLayer.Manager = value;
            }
        }

        /// <summary>
        /// Column types are matched exactly, so types not listed here, such as uint or bool
        /// columns, never appear as area keys.
        /// </summary>
        static readonly Type[] linkTypes = new[] { typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal), typeof(string) };
        static readonly Type[] valueTypes = new[] { typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal) };
        /// <summary>
        /// Only string columns can segment the data.
        /// </summary>
        static readonly Type[] segmentationTypes = new[] { typeof(string) };

        /// <summary>
        /// Clears the box first, so a null layer or non-table data leaves it empty and the later
        /// key check in cmdExtrapolate_Click then fails.
        /// </summary>
        private void UpdateLinkColumns(ComboBox cb, Spatial.VU.Layer layer)
        {
            cb.Items.Clear();
            if (layer != null)
            {
                if (layer.Data is DataTable dt)
                {
                    foreach (var dc in dt.Columns.Cast<DataColumn>())
                    {
                        if (linkTypes.Contains(dc.DataType))
                        {
                            cb.Items.Add(dc.ColumnName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any previous checks are lost because the items are rebuilt.
        /// </summary>
        private void UpdateValueColumns(CheckedListBox cb, Spatial.VU.Layer layer)
        {
            cb.Items.Clear();
            if (layer != null)
            {
                if (layer.Data is DataTable dt)
                {
                    foreach (var dc in dt.Columns.Cast<DataColumn>())
                    {
                        if (valueTypes.Contains(dc.DataType))
                        {
                            cb.Items.Add(dc.ColumnName);
                        }
                    }
                }
            }
        }

        private void UpdateSegmentationColumns(CheckedListBox cb, Spatial.VU.Layer layer)
        {
            cb.Items.Clear();
            if (layer != null)
            {
                if (layer.Data is DataTable dt)
                {
                    foreach (var dc in dt.Columns.Cast<DataColumn>())
                    {
                        if (segmentationTypes.Contains(dc.DataType))
                        {
                            cb.Items.Add(dc.ColumnName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// StartNew with the default scheduler runs Process on a thread-pool thread.
        /// </summary>
        TaskFactory taskFactory = new TaskFactory();

        public Spatial.VU.Layer SurveyLayer
        {
            get => cbSurveyLayer.SelectedLayer;
            set => cbSurveyLayer.SelectedLayer = value;
        }

        public Spatial.VU.Layer ExtrapolationLayer
        {
            get => cbExtrapolateLayer.SelectedLayer;
            set => cbExtrapolateLayer.SelectedLayer = value;
        }

        public frmExtrapolateSurvey()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Checked items come back in list order, and this order is the index into each
        /// SegmentData.Means used by the grid.
        /// </summary>
        string[] ValueColumns => clbValueColumns.CheckedItems.Cast<string>().ToArray();
        string[] SegmentationColumns => cbSegmentationColumns.CheckedItems.Cast<string>().ToArray();

        private void cmdExtrapolate_Click(object sender, EventArgs e)
        {
            // A non-null task means a run is active, and SetBusy has relabelled this button as
            // Cancel.
            if (task == null)
            {
                var surveyLayer = SurveyLayer;
                if (surveyLayer == null)
                {
                    MessageBox.Show("No survey selected");
                    cbSurveyLayer.Focus();
                    return;
                }
                var extrapolateLayer = ExtrapolationLayer;
                if (extrapolateLayer == null)
                {
                    MessageBox.Show("No extrapolation layer selected");
                    cbExtrapolateLayer.Focus();
                    return;
                }
                var surveyKey = cbSurveyAreaKey.SelectedItem?.ToString();
                if (surveyKey == null)
                {
                    MessageBox.Show("No survey layer key column selected");
                    cbSurveyAreaKey.Focus();
                    return;
                }
                var extrapolationKey = cbExtrapolationAreaKey.SelectedItem?.ToString();
                if (extrapolationKey == null)
                {
                    MessageBox.Show("No extrapolation layer key column selected");
                    cbExtrapolationAreaKey.Focus();
                    return;
                }
                var valueColumns = ValueColumns;
                if (valueColumns.Length == 0)
                {
                    MessageBox.Show("No survey value columns selected");
                    clbValueColumns.Focus();
                    return;
                }

                // Segmentation is optional, so an empty array is passed on unchecked.
                var segmentColumns = SegmentationColumns;

                if (!(surveyLayer.Data is DataTable surveyTable))
                {
                    MessageBox.Show("Survey Layer has no compatible data loaded");
                    return;
                }
                if (!(extrapolateLayer.Data is DataTable extrapolateTable))
                {
                    MessageBox.Show("Extrapolation Layer has no compatible data loaded");
                    return;
                }

                // Each value column must already exist in the extrapolation table unless Calculate
                // only is ticked; the Add Value Columns button can create the missing ones.
                if (!chkCalculateOnly.Checked)
                {
                    foreach (var valueColumn in valueColumns)
                    {
                        if (!extrapolateTable.Columns.Contains(valueColumn))
                        {
                            MessageBox.Show($"Extrapolation layer does not contain value column {valueColumn}. Please add it or remove from choice.");
                            clbValueColumns.Focus();
                            return;
                        }
                    }
                }


                // The order matters: the token source must exist before the lambda reads its
                // Token, and the detached UI list is kept in dataUIs so Process can reattach it to
                // the same table afterwards.
                SetBusy(true);
                tokenSource = new CancellationTokenSource();
                dataUIs = DataUIManager.DetachData(extrapolateTable);
                // Unbinds the grid so it does not show the previous run's means while the new run
                // is in progress.
                UpdateMeansGrid(true);
                task = taskFactory.StartNew(() => Process(surveyTable, surveyKey, extrapolateTable, extrapolationKey, valueColumns, segmentColumns, chkCalculateOnly.Checked, tokenSource.Token), CancellationToken.None);
            }
            else
            {
                tokenSource.Cancel();
            }
        }

        /// <summary>
        /// Written from the UI thread at start and read back in Process's finally step.
        /// </summary>
        IEnumerable<IDataUI> dataUIs;
        /// <summary>
        /// Holds the last successful result; if a run throws, it keeps the previous value.
        /// </summary>
        IDictionary<string, DataSetExtensions.SegmentData> means;
        string[] meansValueColumns;
        string[] meansSegmentColumns;
        Task task;
        /// <summary>
        /// Written by the worker and read by the timer once per tick.
        /// </summary>
        int progressPercentage;
        CancellationTokenSource tokenSource;

        /// <summary>
        /// Runs on the worker thread, so every UI action is queued with BeginInvoke. The progress
        /// callback receives a percentage, and its return value tells Extrapolate whether to keep
        /// going: it returns false once cancellation is requested.
        /// </summary>
        private void Process(DataTable dts, string skey, DataTable dte, string ekey, string[] valueCols, string[] segCols, bool calculateOnly, CancellationToken cancellationToken)
        {
            try
            {
                // Reset so the bar does not show the previous run's final value.
                progressPercentage = 0;
                means = dte.Extrapolate(ekey, dts, skey, valueCols, segCols, calculateOnly, (isp) =>
                {
                    progressPercentage = isp;
                    return !cancellationToken.IsCancellationRequested;
                });
                meansValueColumns = valueCols;
                meansSegmentColumns = segCols;
                // Whatever Extrapolate returned after a cancel is still assigned to means; this
                // step only tells the user.
                BeginInvoke((Action)(() =>
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        MessageBox.Show("Cancelled");
                        return;
                    }
                }));
            }
            catch (Exception ex)
            {
                BeginInvoke((Action)(() =>
                {
                    // Only the first inner exception's message is shown when several are wrapped.
                    if (ex is AggregateException aggregateException)
                    {
                        MessageBox.Show($"Failed: {aggregateException.InnerExceptions[0].Message}");
                    }
                    else
                    {
                        MessageBox.Show($"Failed: {ex.Message}");
                    }
                }));
            }
            finally
            {
                // Always queued, whether the run succeeded, failed or was cancelled, so the form
                // returns to idle and the data is reattached each time.
                BeginInvoke((Action)(() =>
                {
                    SetBusy(false);
                    task = null;
                    DataUIManager.AttachData(dte, dataUIs);
                    UpdateMeansGrid(false);
                }));
            }
        }

        /// <summary>
        /// Only the layer choosers are disabled. The key and column lists stay editable, and the
        /// grid built at the end uses the columns of the run that produced the means.
        /// </summary>
        private void SetBusy(bool isBusy)
        {
            cbSurveyLayer.Enabled = !isBusy;
            cbExtrapolateLayer.Enabled = !isBusy;
            cmdExtrapolate.Text = isBusy ? "Cancel" : "Extrapolate";
            pgMain.Visible = isBusy;
            // The designer sets a 1000 ms interval, so progress updates once per second while the
            // dialog is busy.
            tmrProgress.Enabled = isBusy;
        }

        private void tmrProgress_Tick(object sender, EventArgs e)
        {
            if (pgMain.Enabled)
            {
                // The ProgressBar keeps its default range of 0 to 100, so the callback's value
                // must stay within that range or this assignment throws
                // ArgumentOutOfRangeException.
                pgMain.Value = progressPercentage;
            }
        }

        /// <summary>
        /// Survey layer columns feed both the key list and the value list.
        /// </summary>
        private void cbSurveyLayer_SelectedLayerChanged(object sender, EventArgs e)
        {
            UpdateLinkColumns(cbSurveyAreaKey, SurveyLayer);
            UpdateValueColumns(clbValueColumns, SurveyLayer);
        }

        private void frmExtrapolateSurvey_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Extrapolation layer columns feed its key list and the segmentation list.
        /// </summary>
        private void cbExtrapolateLayer_SelectedLayerChanged(object sender, EventArgs e)
        {
            UpdateLinkColumns(cbExtrapolationAreaKey, ExtrapolationLayer);
            UpdateSegmentationColumns(cbSegmentationColumns, ExtrapolationLayer);
        }

        private void cmdCreateValueColumns_Click(object sender, EventArgs e)
        {
            // No and Cancel both abort; only Yes continues.
            if (MessageBox.Show("Are you sure you want to add value columms from the survey into the extrapolation layer?", "Add columns", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                return;
            }

            if (!(ExtrapolationLayer?.Data is DataTable extrapolateTable))
            {
                MessageBox.Show("No extrapolation layer selected or it has no data");
                return;
            }

            var valueColumns = ValueColumns;

            // All names are checked before any column is added, so a single clash aborts without
            // adding anything.
            foreach (var valueColumn in valueColumns)
            {
                if (extrapolateTable.Columns.Contains(valueColumn))
                {
                    MessageBox.Show($"Extrapolation already has a column {valueColumn}");
                    return;
                }
            }

            try
            {
                foreach (var valueColumn in valueColumns)
                {
                    // Every new column is typed double, whatever the survey column's type. If an
                    // Add throws partway through, the columns already added stay in the table.
                    extrapolateTable.Columns.Add(valueColumn, typeof(Double));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Failed: {ex.Message}");
            }
        }

        /// <summary>
        /// With clear set, this removes all columns and unbinds the grid. Otherwise it builds a
        /// bound Count column, one unbound string column per segmentation column and one unbound
        /// decimal column per value column. It then maps each name to its position for
        /// grdvAverages_CustomUnboundColumnData. For example, segments [Region, Sex] and values
        /// [Income] give segMap Region→0, Sex→1 and valMap Income→0, so a row with SegKey [North,
        /// F] and Means [42.5] shows North, F, 42.5.
        /// </summary>
        private void UpdateMeansGrid(bool clear)
        {
            grdvAverages.Columns.Clear();
            if (clear)
            {
                grdAverages.DataSource = null;
                return;
            }

            var segmentColumns = meansSegmentColumns ?? SegmentationColumns;

            // Bound by field name to the Count member of SegmentData.
            grdvAverages.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn() { Caption = "Count", FieldName = "Count", Visible = true });

            foreach (var seg in segmentColumns)
            {
                grdvAverages.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn() { Caption = seg, FieldName = seg, UnboundType = DevExpress.Data.UnboundColumnType.String, Tag = "Seg", Visible = true });
            }

            var valueColumns = meansValueColumns ?? ValueColumns;
            foreach (var vc in valueColumns)
            {
                grdvAverages.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn() { Caption = vc, FieldName = vc, UnboundType = DevExpress.Data.UnboundColumnType.Decimal, Tag = "Val", Visible = true });
            }

            valMap.Clear();
            for (var i = 0; i < valueColumns.Length; i++)
            {
                valMap[valueColumns[i]] = i;
            }

            segMap.Clear();
            for (var i = 0; i < segmentColumns.Length; i++)
            {
                segMap[segmentColumns[i]] = i;
            }

            // The grid stays empty if no run has produced means yet.
            grdAverages.DataSource = means?.Values;
        }

        /// <summary>
        /// Rebuilt on each grid build and valid only for the columns created then.
        /// </summary>
        Dictionary<string, int> valMap = new Dictionary<string, int>();
        Dictionary<string, int> segMap = new Dictionary<string, int>();

        /// <summary>
        /// The grid calls this for each unbound cell. The column's Tag selects whether the value
        /// comes from the segment key or the means, and the maps convert the column name to an
        /// array index.
        /// </summary>
        private void grdvAverages_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            if (e.IsGetData)
            {
                if (e.Row is DataSetExtensions.SegmentData segmentData)
                {
                    if (e.Column.Tag.ToString() == "Seg")
                    {
                        e.Value = segmentData.SegKey[segMap[e.Column.FieldName]];
                    }
                    else if (e.Column.Tag.ToString() == "Val")
                    {
                        e.Value = segmentData.Means[valMap[e.Column.FieldName]];
                    }
                }
            }
        }

        /// <summary>
        /// These three handlers act only on the value column list, which owns the context menu.
        /// </summary>
        private void checkAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (var i = 0; i < clbValueColumns.Items.Count; i++)
            {
                clbValueColumns.SetItemChecked(i, true);
            }
        }

        private void unCheckAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (var i = 0; i < clbValueColumns.Items.Count; i++)
            {
                clbValueColumns.SetItemChecked(i, false);
            }
        }

        private void flipToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (var i = 0; i < clbValueColumns.Items.Count; i++)
            {
                // Flip inverts each item's checked state individually.
                clbValueColumns.SetItemChecked(i, !clbValueColumns.GetItemChecked(i));
            }
        }
    }
}
