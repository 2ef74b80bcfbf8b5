/*
 * A Windows Forms panel gathers inputs for a per-area route calculation and runs it in the
 * background. The inputs are a scene layer whose data is a DataTable, which of the router's two
 * measures to total, a field name and maximum for each, and a user-access option. Calculate checks
 * these inputs, then runs RouteDataPerAreaCalculator.FindTotals on a thread-pool task. Meanwhile a
 * 500 ms UI timer copies the calculator's status into this control and reports either success or
 * the error text when the task ends. Assigning Router passes the same instance to the calculator
 * and relabels the measure controls from the router's variable names and units. The layer list
 * stays empty until SceneManager is set.
 */
using BrireLix.Routing.Network;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RoutingDBControls
{
    public class ucCalcRoutesPerArea : UserControl, IRoutingControl
    {
        private SpatialVUScene mScene;
        /// <summary>
        /// Does the actual totalling; its Busy, StatusText and Progress are what the host sees
        /// through GetStatusText and GetProgress.
        /// </summary>
        private RouteDataPerAreaCalculator mObj = new RouteDataPerAreaCalculator();
        /// <summary>
        /// True from the start of a validated calculation until the timer sees the task complete;
        /// hosts poll it through GetCancelVisibility.
        /// </summary>
        private bool mCancelVisibility = false;
        /// <summary>
        /// mProgress and mStatusText are written by the timer on the UI thread and keep their last
        /// values after the calculation ends.
        /// </summary>
        private int mProgress;
        /// <summary>
        /// Source of the layers offered in the drop-down; while null the drop-down stays empty.
        /// </summary>
        private SceneManager mSceneManager;
        /// <summary>
        /// A fresh Router is created here, but this control hands it to mObj only when the Router
        /// setter runs.
        /// </summary>
        private Router mRouter = new Router();
        private string mStatusText = string.Empty;

        private System.ComponentModel.IContainer components;
        private Button btnTcnDestinations;
        private ToolTip ToolTip1;
        private Panel Panel1;
        private Panel pnlMessage;
        private CheckBox chkUserAccess;
        private Label lblArea;
        private ComboBox cboMapLayers;
        private TableLayoutPanel tableLayoutPanel1;
        private CheckBox chkTotalVolume;
        private CheckBox chkTotalLength;
        private TextBox txtTotalVolField;
        private TextBox txtTotalLenField;
        private NumericUpDown numTotalVol;
        private NumericUpDown numTotalLen;
        private Label lblTotalVolField;
        private Label lblTotalLenField;
        private Label lblTotalLenMax;

        public ucCalcRoutesPerArea()
        {
            InitializeComponent();
        }

        public string Heading
        {
            get
            {
                return "Area calcs";
            }
        }

        public SpatialVUScene Scene
        {
            get
            {
                return mScene;
            }
            set
            {
                mScene = value;
            }
        }

        /// <summary>
        /// The user-access option is read from and written to the tick box directly, so the two
        /// overloads always agree with the screen.
        /// </summary>
        private bool CalcUserAccess()
        {
            return chkUserAccess.Checked;
        }

        private void CalcUserAccess(bool p)
        {
            chkUserAccess.Checked = p;
        }

        public Router Router
        {
            get
            {
                return mRouter;
            }
            set
            {
                mRouter = value;
                // mObj must use the same router as this panel, so both are set together.
                mObj.Router = value;
                DisplayRouterSettings();
            }
        }

        public void DisplayRouterSettings()
        {
            // With no router, the labels keep whatever text they had.
            if (Router == null)
                return;

            // For example, a first variable named "Length" with units "km" gives "Length (km)";
            // blank or whitespace units leave just the name. The first variable labels the length
            // controls and the second the volume controls.
            var totalLenName = Router.FirstVariableName;
            if (!string.IsNullOrWhiteSpace(Router.FirstVariableUnits))
                totalLenName = totalLenName +
                               " (" +
                               Router.FirstVariableUnits +
                               ")";
            chkTotalLength.Text = totalLenName;

            var totalVolName = Router.SecondVariableName;
            if (!string.IsNullOrWhiteSpace(Router.SecondVariableUnits))
                totalVolName = totalVolName +
                               " (" +
                               Router.SecondVariableUnits +
                               ")";
            chkTotalVolume.Text = totalVolName;

            // The field boxes are reset to the same labels as the tick boxes, so any field names
            // typed earlier are overwritten whenever the router changes.
            txtTotalLenField.Text = totalLenName;
            txtTotalVolField.Text = totalVolName;
        }

        /// <summary>
        /// Only records the flag; nothing on this control changes, so a host must poll
        /// GetCancelVisibility.
        /// </summary>
        private void SetCancelVisible(bool visible)
        {
            mCancelVisibility = visible;
        }

        public bool GetCancelVisibility()
        {
            return mCancelVisibility;
        }

        private void SetStatusText(string text, int amount)
        {
            mStatusText = text;
            mProgress = amount;
        }

        /// <summary>
        /// Status and progress are read straight from mObj while it is busy; otherwise an idle
        /// panel reports empty text and zero.
        /// </summary>
        public string GetStatusText()
        {
            if (mObj.Busy)
                return mObj.StatusText;
            return string.Empty;
        }

        public int GetProgress()
        {
            if (mObj.Busy)
                return mObj.Progress;
            return 0;
        }

        /// <summary>
        /// Cancels both the router and mObj, since FindTotals may be inside a routing call or in
        /// its own loop.
        /// </summary>
        public void Cancel()
        {
            Router.CancelRouting();
            mObj.Cancel();
        }

        /// <summary>
        /// Wired to the Calculate button in InitializeComponent.
        /// </summary>
        private void btnCalc_Click(object sender, EventArgs e)
        {
            Calculate();
        }

        /// <summary>
        /// Each failed check shows a message and returns without starting anything. Once the checks
        /// pass, this method returns right after queuing the work, and the outcome arrives later
        /// through the timer.
        /// </summary>
        public void Calculate()
        {
            // Calculation needs a loaded routing network; an empty router stops here before any
            // input is read.
            if (Router.NodeCount == 0)
            {
                ucRoutingPresentation.ShowError("Please import a routing database first.");
                return;
            }

            // The combo box is filled only with layers whose Data is a DataTable, but the cast is
            // checked again because the selection may predate a refresh.
            var layer = cboMapLayers.SelectedItem as Layer;
            if (layer == null)
            {
                MessageBox.Show("Please select a layer.");
                return;
            }

            var table = layer.Data as DataTable;
            if (table == null)
            {
                MessageBox.Show("The selected layer is not a data table.");
                return;
            }

            if (!chkTotalVolume.Checked && !chkTotalLength.Checked)
            {
                MessageBox.Show("Please select at least one type of data to be calculated.");
                return;
            }

            // Set only after every check has passed, so an early return leaves the cancel state as
            // it was.
            SetCancelVisible(true);

            // All control values are read here on the UI thread, because the worker task must not
            // touch Windows Forms controls.
            var optionChecked = CalcUserAccess();

            var firstVariableFilter = txtTotalLenField.Text.Trim();
            var secondVariableFilter = txtTotalVolField.Text.Trim();
            // The limits come from spin boxes with two decimals, from the designer default of 1 up
            // to 1,000,000.
            var firstLimit = Convert.ToDouble(numTotalLen.Value);
            var secondLimit = Convert.ToDouble(numTotalVol.Value);

            // A null field name tells FindTotals to skip that measure; at least one stays non-null
            // because of the check above.
            if (!chkTotalVolume.Checked)
                secondVariableFilter = null;
            if (!chkTotalLength.Checked)
                firstVariableFilter = null;

            // Started before the timer so the 10-second time-out status counts from the moment the
            // work was set up.
            var stopwatch = Stopwatch.StartNew();
            var finished = false;
            string resultText = null;
            // Still null when the timer starts; a tick that runs during DoEvents, before StartNew
            // returns, sees null and skips the completion check.
            Task work = null;

            // A Windows Forms Timer ticks on the UI thread, so the handler may show message boxes
            // and touch controls; it polls every 500 ms until the calculation task has completed.
            var timer = new Timer {Interval = 500};
            timer.Tick += delegate
                          {
                              // Each tick first mirrors mObj's current status and progress into
                              // this control.
                              SetStatusText(mObj.StatusText, mObj.Progress);
                              mProgress = mObj.Progress;
                              // The finished flag makes the time-out status fire at most once;
                              // later ticks still overwrite it with mObj's own status and
                              // progress.
                              if (stopwatch.Elapsed.TotalSeconds >= 10.0 && !finished)
                              {
                                  finished = true;
                                  SetStatusText("Apparent time-out", 99);
                                  mProgress = 99;
                              }
                              if (work != null && work.IsCompleted)
                              {
                                  // Completion is handled once, because stopping the timer
                                  // prevents any further ticks.
                                  stopwatch.Stop();
                                  SetCancelVisible(false);
                                  timer.Stop();
                                  // The timer is stopped and disposed on both paths.
                                  timer.Dispose();
                                  // resultText stays null unless the task's catch block ran.
                                  if (resultText != null)
                                  {
                                      MessageBox.Show(resultText, "Error during calculation");
                                  }
                                  else
                                  {
                                      SetStatusText("Operation completed successfully", 100);
                                      mProgress = 100;
                                  }
                              }
                          };
            timer.Start();
            // Lets the timer start and pending UI messages run before the work is queued.
            Application.DoEvents();

            // Runs on a thread-pool thread; the Tick handler on the UI thread picks up the outcome
            // only through resultText and the completion of this task.
            work = Task.Factory.StartNew(
                                  delegate
                                  {
                                      try
                                      {
                                          // The second limit comes before the first here, the
                                          // reverse of the filter order; keep the pairing exactly
                                          // as it stands when changing either order.
                                          mObj.FindTotals(
                                                          layer,
                                                          firstVariableFilter,
                                                          secondVariableFilter,
                                                          secondLimit,
                                                          firstLimit,
                                                          optionChecked);
                                      }
                                      catch (Exception ex)
                                      {
                                          // Sets resultText, so the next Tick that sees the task
                                          // completed shows this message instead of the success
                                          // status.
                                          resultText = ex.Message;
                                          if (ex.InnerException != null)
                                              resultText = resultText + "\n\nInner exception:\n" + ex.InnerException.Message;
                                      }
                                  });
        }

        /// <summary>
        /// Rebinds the drop-down to the scene's layers that carry DataTable data, in the order
        /// LayerSet.ItemsPlusDescendentsReverse gives.
        /// </summary>
        private void RefreshCboLayers()
        {
            // Clearing DataSource first forces the combo box to rebind, even when the new list
            // holds the same layers.
            cboMapLayers.DataSource = null;
            // Each entry shows the layer's Name property.
            cboMapLayers.DisplayMember = "Name";
            // Without a scene manager the combo box is left unbound and therefore empty.
            if (mSceneManager == null)
                return;
            // Layers are copied into a fresh list and filtered back to front so RemoveAt does not
            // shift entries still to be checked.
            var list = new List<Layer>(mSceneManager.LayerSet.ItemsPlusDescendentsReverse);
            for (var i = list.Count - 1; i >= 0; i--)
            {
                // For example, with five layers where layers 1 and 3 are not tables, the loop
                // removes index 3 and then index 1, and the entries below each removal keep their
                // positions.
                if (!(list[i].Data is DataTable))
                    list.RemoveAt(i);
            }
            cboMapLayers.DataSource = list;
        }

        /// <summary>
        /// Setting this does not refresh the drop-down by itself; the list is rebuilt the next time
        /// it opens.
        /// </summary>
        public SceneManager SceneManager
        {
            get
            {
                return mSceneManager;
            }
            set
            {
                mSceneManager = value;
            }
        }

        /// <summary>
        /// The layer list is rebuilt each time the drop-down opens, so layers added to the scene
        /// since the last opening appear.
        /// </summary>
        private void cboMapLayers_DropDown(object sender, EventArgs e)
        {
            RefreshCboLayers();
        }

        private void cboMapLayers_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The designer container is disposed only on an explicit Dispose call, then the base class
        /// releases the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: Panel1 is docked at the top and holds the area combo box and a
        /// four-row, three-column table, with pnlMessage filling the rest. Row labels sit in column
        /// 0, the length controls in column 1 and the volume controls in column 2. Both spin boxes
        /// start at 1, with two decimals and a maximum of 1,000,000. The tick box texts set here
        /// are replaced by DisplayRouterSettings once a router is assigned.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnTcnDestinations = new System.Windows.Forms.Button();
            this.ToolTip1 = new System.Windows.Forms.ToolTip();
            this.chkUserAccess = new System.Windows.Forms.CheckBox();
            this.cboMapLayers = new System.Windows.Forms.ComboBox();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.chkTotalVolume = new System.Windows.Forms.CheckBox();
            this.chkTotalLength = new System.Windows.Forms.CheckBox();
            this.txtTotalVolField = new System.Windows.Forms.TextBox();
            this.txtTotalLenField = new System.Windows.Forms.TextBox();
            this.numTotalVol = new System.Windows.Forms.NumericUpDown();
            this.numTotalLen = new System.Windows.Forms.NumericUpDown();
            this.lblTotalLenMax = new System.Windows.Forms.Label();
            this.lblTotalLenField = new System.Windows.Forms.Label();
            this.lblTotalVolField = new System.Windows.Forms.Label();
            this.lblArea = new System.Windows.Forms.Label();
            this.pnlMessage = new System.Windows.Forms.Panel();
            this.Panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTotalVol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTotalLen)).BeginInit();
            this.SuspendLayout();
            // 
            // btnTcnDestinations
            // 
            this.btnTcnDestinations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTcnDestinations.Location = new System.Drawing.Point(251, 78);
            this.btnTcnDestinations.Name = "btnTcnDestinations";
            this.btnTcnDestinations.Size = new System.Drawing.Size(98, 22);
            this.btnTcnDestinations.TabIndex = 49;
            this.btnTcnDestinations.Text = "Calculate";
            this.ToolTip1.SetToolTip(this.btnTcnDestinations, "Begin calculation");
            this.btnTcnDestinations.UseVisualStyleBackColor = true;
            this.btnTcnDestinations.Click += new System.EventHandler(this.btnCalc_Click);
            // 
            // chkUserAccess
            // 
            this.chkUserAccess.AutoSize = true;
            this.chkUserAccess.Location = new System.Drawing.Point(120, 78);
            this.chkUserAccess.Name = "chkUserAccess";
            this.chkUserAccess.Size = new System.Drawing.Size(90, 17);
            this.chkUserAccess.TabIndex = 57;
            this.chkUserAccess.Text = "User access";
            this.ToolTip1.SetToolTip(this.chkUserAccess, "Tick if maximums applicable for user access JTs, otherwise only applies to route " +
        "JTs");
            this.chkUserAccess.UseVisualStyleBackColor = true;
            // 
            // cboMapLayers
            // 
            this.cboMapLayers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMapLayers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMapLayers.FormattingEnabled = true;
            this.cboMapLayers.Location = new System.Drawing.Point(42, 10);
            this.cboMapLayers.Name = "cboMapLayers";
            this.cboMapLayers.Size = new System.Drawing.Size(316, 21);
            this.cboMapLayers.TabIndex = 59;
            this.ToolTip1.SetToolTip(this.cboMapLayers, "Select map layer contaiing data records");
            this.cboMapLayers.DropDown += new System.EventHandler(this.cboMapLayers_DropDown);
            this.cboMapLayers.SelectedIndexChanged += new System.EventHandler(this.cboMapLayers_SelectedIndexChanged);
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.tableLayoutPanel1);
            this.Panel1.Controls.Add(this.lblArea);
            this.Panel1.Controls.Add(this.cboMapLayers);
            this.Panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.Panel1.Location = new System.Drawing.Point(0, 0);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(366, 178);
            this.Panel1.TabIndex = 56;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.chkTotalVolume, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.chkTotalLength, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtTotalVolField, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtTotalLenField, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.numTotalVol, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.numTotalLen, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblTotalVolField, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblTotalLenField, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblTotalLenMax, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnTcnDestinations, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.chkUserAccess, 1, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(7, 39);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(352, 112);
            this.tableLayoutPanel1.TabIndex = 62;
            // 
            // chkTotalVolume
            // 
            this.chkTotalVolume.AutoSize = true;
            this.chkTotalVolume.Location = new System.Drawing.Point(237, 3);
            this.chkTotalVolume.Name = "chkTotalVolume";
            this.chkTotalVolume.Size = new System.Drawing.Size(80, 17);
            this.chkTotalVolume.TabIndex = 59;
            this.chkTotalVolume.Text = "Total hours";
            this.chkTotalVolume.UseVisualStyleBackColor = true;
            // 
            // chkTotalLength
            // 
            this.chkTotalLength.AutoSize = true;
            this.chkTotalLength.Location = new System.Drawing.Point(120, 3);
            this.chkTotalLength.Name = "chkTotalLength";
            this.chkTotalLength.Size = new System.Drawing.Size(80, 17);
            this.chkTotalLength.TabIndex = 58;
            this.chkTotalLength.Text = "Total length";
            this.chkTotalLength.UseVisualStyleBackColor = true;
            // 
            // txtTotalVolField
            // 
            this.txtTotalVolField.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTotalVolField.Location = new System.Drawing.Point(237, 26);
            this.txtTotalVolField.Name = "txtTotalVolField";
            this.txtTotalVolField.Size = new System.Drawing.Size(112, 20);
            this.txtTotalVolField.TabIndex = 63;
            // 
            // txtTotalLenField
            // 
            this.txtTotalLenField.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTotalLenField.Location = new System.Drawing.Point(120, 26);
            this.txtTotalLenField.Name = "txtTotalLenField";
            this.txtTotalLenField.Size = new System.Drawing.Size(111, 20);
            this.txtTotalLenField.TabIndex = 62;
            // 
            // numTotalVol
            // 
            this.numTotalVol.DecimalPlaces = 2;
            this.numTotalVol.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numTotalVol.Location = new System.Drawing.Point(237, 52);
            this.numTotalVol.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numTotalVol.Name = "numTotalVol";
            this.numTotalVol.Size = new System.Drawing.Size(112, 20);
            this.numTotalVol.TabIndex = 61;
            this.numTotalVol.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numTotalLen
            // 
            this.numTotalLen.DecimalPlaces = 2;
            this.numTotalLen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numTotalLen.Location = new System.Drawing.Point(120, 52);
            this.numTotalLen.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numTotalLen.Name = "numTotalLen";
            this.numTotalLen.Size = new System.Drawing.Size(111, 20);
            this.numTotalLen.TabIndex = 60;
            this.numTotalLen.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblTotalLenMax
            // 
            this.lblTotalLenMax.AutoSize = true;
            this.lblTotalLenMax.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTotalLenMax.Location = new System.Drawing.Point(3, 49);
            this.lblTotalLenMax.Name = "lblTotalLenMax";
            this.lblTotalLenMax.Size = new System.Drawing.Size(111, 26);
            this.lblTotalLenMax.TabIndex = 66;
            this.lblTotalLenMax.Text = "Maximum value";
            this.lblTotalLenMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTotalLenField
            // 
            this.lblTotalLenField.AutoSize = true;
            this.lblTotalLenField.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTotalLenField.Location = new System.Drawing.Point(3, 23);
            this.lblTotalLenField.Name = "lblTotalLenField";
            this.lblTotalLenField.Size = new System.Drawing.Size(111, 26);
            this.lblTotalLenField.TabIndex = 65;
            this.lblTotalLenField.Text = "Route time";
            this.lblTotalLenField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTotalVolField
            // 
            this.lblTotalVolField.AutoSize = true;
            this.lblTotalVolField.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTotalVolField.Location = new System.Drawing.Point(3, 0);
            this.lblTotalVolField.Name = "lblTotalVolField";
            this.lblTotalVolField.Size = new System.Drawing.Size(111, 23);
            this.lblTotalVolField.TabIndex = 64;
            this.lblTotalVolField.Text = "Route total JTs";
            this.lblTotalVolField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblArea
            // 
            this.lblArea.AutoSize = true;
            this.lblArea.Location = new System.Drawing.Point(4, 13);
            this.lblArea.Name = "lblArea";
            this.lblArea.Size = new System.Drawing.Size(36, 13);
            this.lblArea.TabIndex = 58;
            this.lblArea.Text = "Area:";
            // 
            // pnlMessage
            // 
            this.pnlMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMessage.Location = new System.Drawing.Point(0, 178);
            this.pnlMessage.Name = "pnlMessage";
            this.pnlMessage.Size = new System.Drawing.Size(366, 32);
            this.pnlMessage.TabIndex = 57;
            // 
            // ucCalcRoutesPerArea
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMessage);
            this.Controls.Add(this.Panel1);
            this.Name = "ucCalcRoutesPerArea";
            this.Size = new System.Drawing.Size(366, 210);
            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTotalVol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTotalLen)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
