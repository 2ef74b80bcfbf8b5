/*
 * Highlights features of a chosen layer by testing them against geometries from the layers checked
 * in a tree, using one spatial relation or a distance limit. OnRunClick checks the inputs, gathers
 * the input geometries and the comparison geometries into lists, and starts ComputeSelection on a
 * background task. ComputeSelection indexes the input by bounds in an Octree. It tests each
 * comparison geometry, in parallel, only against inputs whose bounds touch it, and marks each
 * match highlighted and visible. A one-second timer turns the shared processedCount and totalCount
 * into progress, and pressing the button again during a run cancels it. When the work ends,
 * SetRunState(false) is posted back to the UI thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using ColorMine.ColorSpaces.Conversions;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.UserControls;

namespace BrireLix.Spatial.Controls
{
    public partial class frmSelectByLocation : Form
    {
        /// <summary>
        /// Pairs a display name, shown through the combo box DisplayMember "Name", with a
        /// two-geometry predicate that ComputeSelection calls as Method(comparison, input).
        /// </summary>
        public class ComparisonOption
        {
            string label;
            public Func<Geometry, Geometry, bool> Method;
            /// <summary>
            /// Limit in layer units, assigned by OnRunClick before each distance run.
            /// </summary>
            public double Distance;
            public bool UsesDistance;

            /// <summary>
            /// A null method selects the distance test and sets UsesDistance, which makes the
            /// distance controls visible.
            /// </summary>
            public ComparisonOption(string name, Func<Geometry, Geometry, bool> method)
            {
                label = name;
                if (method == null)
                {
                    Method = IsWithinDistance;
                    UsesDistance = true;
                }
                else Method = method;
            }

            public string Name { get { return label; } }

            /// <summary>
            /// Reads Distance on every call, so the value set just before a run applies, and the
            /// test is inclusive: with Distance 5, a separation of exactly 5 passes.
            /// </summary>
            bool IsWithinDistance(Geometry a, Geometry b)
            {
                return a.Distance(b) <= Distance;
            }
        }

        SceneManager sceneManager;
        AffineTransform transform;
        /// <summary>
        /// Copied from optionBox in OnRunClick and read by GetCandidateGeometries to yield vertical
        /// mass polygons instead of plain geometries.
        /// </summary>
        bool useSelectionFlag;
        List<ComparisonOption> comparisonOptions = new List<ComparisonOption>();
        Task selectionTask;
        /// <summary>
        /// Incremented from the parallel workers with Interlocked and read by the UI timer.
        /// Starting totalCount at 1 keeps the divisor non-zero before any run.
        /// </summary>
        long processedCount = 0;
        long totalCount = 1;
        TaskFactory taskFactory = new TaskFactory();
        /// <summary>
        /// Created anew for every run, and cancelled when the button is pressed while a task is
        /// active.
        /// </summary>
        CancellationTokenSource cancellationSource;
        List<Layer> layers = new List<Layer>();

        private IContainer components;
        private Label layerLabel;
        private Label featureLabel;
        private TreeList featureTree;
        private Label comparisonLabel;
        private ComboBox comparisonBox;
        private CheckBox highlightedOnlyBox;
        private SimpleButton runButton;
        private ProgressBar progressBar;
        private Label distanceLabel;
        private NumericUpDown distanceInput;
        private Label highlightCountLabel;
        private System.Windows.Forms.Timer progressTimer;
        private CheckBox transformBox;
        private ToolTip toolTip;
        private CheckBox optionBox;
        private ucLayerChoices layerChoices;

        /// <summary>
        /// Most predicates compare an integer result with 1, while Covers and EqualsGeom already
        /// return bool. In each lambda x is the comparison geometry and y the input geometry.
        /// </summary>
        public frmSelectByLocation()
        {
            InitializeComponent();
            comparisonOptions.Add(new ComparisonOption("A Contains B", (x, y) => x.Contains(y) == 1));
            comparisonOptions.Add(new ComparisonOption("A Crosses B", (x, y) => x.Crosses(y) == 1));
            comparisonOptions.Add(new ComparisonOption("A Intersects B", (x, y) => x.Intersects(y) == 1));
            comparisonOptions.Add(new ComparisonOption("A Overlaps B", (x, y) => x.Overlaps(y) == 1));
            comparisonOptions.Add(new ComparisonOption("A Covers B", (x, y) => x.Covers(y)));
            comparisonOptions.Add(new ComparisonOption("A Touches B", (x, y) => x.Touches(y) == 1));
            comparisonOptions.Add(new ComparisonOption("A Equals B", (x, y) => x.EqualsGeom(y)));
            comparisonOptions.Add(new ComparisonOption("A is Within B", (x, y) => x.Within(y) == 1));
            comparisonOptions.Add(new ComparisonOption("", (x, y) => x.Disjoint(y) == 1));
            comparisonOptions.Add(new ComparisonOption("Is Within Distance", null));
            // Binding the list as the data source fills the drop-down in the order added above.
            comparisonBox.DataSource = comparisonOptions;
        }

        public Layer SelectedLayer { get { return layerChoices.SelectedLayer; } set { layerChoices.SelectedLayer = value; } }

        /// <summary>
        /// Setting the manager passes it to the layer picker and rebuilds the comparison tree, so
        /// the tree stays empty until a manager is assigned.
        /// </summary>
        public SceneManager Mananger
        {
            get
            {
                return sceneManager;
            }
            set
            {
                sceneManager = value;
                layerChoices.Manager = value;

                RefreshFeatureTree();
            }
        }

        /// <summary>
        /// Unbinds the tree, adds a Key column, then binds the flattened layer list. The tree
        /// arranges that list through the KeyFieldName "Id" and ParentFieldName "ParentId" settings
        /// in InitializeComponent. With no manager, the tree is left unbound and gets no context
        /// menu.
        /// </summary>
        void RefreshFeatureTree()
        {
            featureTree.DataSource = null;
            TreeListColumn keyColumn = featureTree.Columns.Add();
            keyColumn.Caption = "Key";
            keyColumn.FieldName = "Key";
            keyColumn.VisibleIndex = 0;
            keyColumn.Name = "Key";

            if (sceneManager == null) return;

            List<Layer> layers = new List<Layer>(sceneManager.LayerSet.ItemsPlusDescendentsReverse);

            featureTree.DataSource = layers;
            featureTree.ExpandAll();

            ContextMenuStrip strip = new ContextMenuStrip();
            strip.Items.Add("Check Selected", null, new EventHandler(CheckSelectedNodes));
            strip.Items.Add("Uncheck Selected", null, new EventHandler(UncheckSelectedNodes));
            featureTree.ContextMenuStrip = strip;
        }

        /// <summary>
        /// Acts on the whole multi-selection, which the tree allows through
        /// OptionsSelection.MultiSelect.
        /// </summary>
        void CheckSelectedNodes(object sender, EventArgs e)
        {
            foreach (TreeListNode node in featureTree.Selection)
            {
                node.Checked = true;

            }
        }

        void UncheckSelectedNodes(object sender, EventArgs e)
        {
            foreach (TreeListNode node in featureTree.Selection)
            {
                node.Checked = false;
            }
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the distance label and input only when the selected option has UsesDistance set.
        /// With no selection, both are hidden.
        /// </summary>
        private void OnComparisonChanged(object sender, EventArgs e)
        {
            ComparisonOption option = comparisonBox.SelectedItem as ComparisonOption;
            bool usesDistance = false;
            if (option != null)
            {
                if (option.UsesDistance)
                {
                    usesDistance = true;
                }
            }
            distanceLabel.Visible = usesDistance;
            distanceInput.Visible = usesDistance;
        }

        /// <summary>
        /// Handles SelectedLayerChanged, for example showing "12 Highlighted". The label is cleared
        /// when no layer is chosen.
        /// </summary>
        private void UpdateHighlightCount(object sender, EventArgs e)
        {
            Layer layer = layerChoices.SelectedLayer;
            if (layer != null)
            {
                highlightCountLabel.Text = layer.HighlightedCount.ToString() + " Highlighted";
            }
            else
            {
                highlightCountLabel.Text = string.Empty;
            }
        }

        /// <summary>
        /// A lazy iterator over the checked nodes of featureTree.Nodes that resolves each node to
        /// its Layer record. OnRunClick copies it into a list before the task starts.
        /// </summary>
        IEnumerable<Geometry> GetCandidateGeometries()
        {
            foreach (TreeListNode node in featureTree.Nodes)
            {
                if (node.Checked)
                {
                    Layer layer = node.TreeList.GetDataRecordByNode(node) as Layer;
                    if (layer != null)
                    {
                        // The factory token is checked once per checked layer before that layer's
                        // geometries are enumerated.
                        if (taskFactory.CancellationToken.IsCancellationRequested) yield break;
                        foreach (Geometry geometry in layer.AllGeometries)
                        {
                            if (useSelectionFlag)
                            {
                                foreach (Mass m in layer.VerticalMasses())
                                {
                                    yield return m.Polygon;
                                }
                            }
                            else
                            {
                                yield return geometry;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The button serves as both Go and Cancel. With no active task, each failed check shows a
        /// message and returns before anything starts.
        /// </summary>
        private void OnRunClick(object sender, EventArgs e)
        {
            if (selectionTask == null)
            {
                Layer layer = layerChoices.SelectedLayer;
                if (layer == null)
                {
                    MessageBox.Show("No input layer was selected as a destination.");
                    return;
                }

                IList<Geometry> input;
                if (highlightedOnlyBox.Checked)
                {
                    // The input is copied into a list so the worker can take Count and index it,
                    // independent of later changes to the layer.
                    input = new List<Geometry>(layer.HighlightedGeometries());
                }
                else
                {
                    input = new List<Geometry>(layer.AllGeometries);
                }

                if (input.Count == 0)
                {
                    MessageBox.Show("The input layer has nothing in it to compare.");
                    return;
                }

                List<Geometry> comparisons = new List<Geometry>(GetCandidateGeometries());
                if (comparisons.Count == 0)
                {
                    MessageBox.Show("No layers were selected for comparison.");
                    return;
                }

                ComparisonOption option = comparisonBox.SelectedItem as ComparisonOption;
                if (option == null)
                {
                    MessageBox.Show("No comparison was selected.");
                    return;
                }

                // Projected scenes use the entered metres directly. Otherwise the value is divided
                // by MetersPerDegree; for instance, 500 m over a factor of 100000 gives 0.005.
                if (option.UsesDistance)
                {
                    if (sceneManager.ProjectionData.IsProjected)
                    {
                        option.Distance = (double)distanceInput.Value;
                    }
                    else
                    {
                        option.Distance = (double)distanceInput.Value / CoordinateTransformation.MetersPerDegree;
                    }
                }

                // The transform is built from the active scene's center and view axes.
                // ComputeSelection applies it only to the input geometries.
                if (transformBox.Checked)
                {
                    transform = new AffineTransform(sceneManager.ActiveScene.Center, sceneManager.ActiveScene.ViewXVector, sceneManager.ActiveScene.ViewYVector, sceneManager.ActiveScene.ViewZVector);
                }
                else transform = null;

                useSelectionFlag = optionBox.Checked;

                // Disables the controls and starts the progress timer before the task begins.
                SetRunState(true);

                cancellationSource = new CancellationTokenSource();
                // The lambda reads the cancellationSource field, which is assigned on the line
                // above.
                selectionTask = taskFactory.StartNew(() => ComputeSelection(input, comparisons, option, cancellationSource.Token));
            }
            else
            {
                // Cancelling stops the parallel loop from starting new iterations. Matches already
                // highlighted stay highlighted.
                cancellationSource.Cancel();
            }
        }

        /// <summary>
        /// Toggles the inputs and the button caption. The highlight-changed notification fires only
        /// on stopping, so listeners see all of a run's results at once.
        /// </summary>
        void SetRunState(bool running)
        {
            layerChoices.Enabled = !running;
            comparisonBox.Enabled = !running;
            featureTree.Enabled = !running;
            highlightedOnlyBox.Enabled = !running;
            runButton.Text = running ? "Cancel" : "Go";
            distanceInput.Enabled = !running;
            progressBar.Visible = running;
            progressTimer.Enabled = running;
            if (!running)
            {
                sceneManager.FireHighlightedChanged();
            }
        }

        /// <summary>
        /// Runs on a worker thread, and every UI update goes through BeginInvoke.
        /// </summary>
        void ComputeSelection(IList<Geometry> input, IList<Geometry> comparisons, ComparisonOption option, CancellationToken token)
        {
            try
            {
                processedCount = 0;
                // Progress counts comparison geometries, not input geometries.
                totalCount = comparisons.Count;

                if (transform != null)
                {
                    List<Geometry> transformed = new List<Geometry>();
                    foreach (Geometry g in input)
                    {
                        // Each input is transformed and then flattened with Project2D, and the
                        // local list is replaced with the results.
                        transformed.Add(g.Transform(transform).Project2D());
                    }
                    input = transformed;
                }

                // The octree extent is the union of all input bounds. OnRunClick has already
                // rejected an empty input.
                BoundingBox box = BoundingBox.Null;
                foreach (Geometry g in input)
                {
                    box.UnionWithBox(g.Bounds());
                }
                Octree<Geometry> tree = new Octree<Geometry>(box);

                foreach (Geometry g in input)
                {
                    tree.Add(g.Bounds(), g);
                }

                // The octree keeps only inputs whose bounds touch the comparison's bounds, and the
                // exact predicate runs on just those. If three inputs touch and two pass, those
                // two are highlighted.
                Parallel.For(0, comparisons.Count, (i, state) =>
                {
                    Geometry comparison = comparisons[i];
                    List<Geometry> results = new List<Geometry>(tree.TouchingBounds(comparison.Bounds()));

                    foreach (Geometry result in results)
                    {
                        if (option.Method(comparison, result))
                        {
                            result.Highlighted = true;
                            result.Visible = true;
                        }
                    }
                    // The count rises before the cancel check, so a stopped iteration still counts
                    // toward progress. Iterations already running finish their work.
                    Interlocked.Increment(ref processedCount);
                    if (token.IsCancellationRequested)
                    {
                        state.Stop();
                    }
                });
                BeginInvoke(new Action(Resume));
            }
            catch (Exception ex)
            {
                // Any exception from the loop, which Parallel.For wraps in an AggregateException,
                // is shown on the UI thread.
                BeginInvoke(new Action(() => MessageBox.Show("Error:" + ex.Message)));
            }
            finally
            {
                // Runs on success, error or cancel: it restores the controls and clears
                // selectionTask so the next click starts a new run.
                BeginInvoke(new Action(() => SetRunState(false)));
                selectionTask = null;
            }
        }

        /// <summary>
        /// Ticks every 1000 ms. The percentage uses long integer arithmetic before the cast, so 250
        /// of 1000 gives 25.
        /// </summary>
        private void OnProgressTick(object sender, EventArgs e)
        {
            if (progressBar.Enabled)
            {
                if (totalCount > 0)
                {
                    progressBar.Value = (int)(processedCount * 100 / totalCount);
                }
                else progressBar.Value = 0;
            }
        }

        /// <summary>
        /// Disposing components also disposes the timer and tooltip that were created with that
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the events: SelectedIndexChanged to OnComparisonChanged,
        /// Click to OnRunClick, Tick to OnProgressTick and SelectedLayerChanged to
        /// UpdateHighlightCount. It also limits distance input to 0 through 100000 with two
        /// decimals and sets the tree's Id and ParentId fields.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmSelectByLocation));
            layerLabel = new Label();
            featureLabel = new Label();
            featureTree = new TreeList();
            comparisonLabel = new Label();
            comparisonBox = new ComboBox();
            highlightedOnlyBox = new CheckBox();
            runButton = new SimpleButton();
            progressBar = new ProgressBar();
            distanceLabel = new Label();
            distanceInput = new NumericUpDown();
            highlightCountLabel = new Label();
            progressTimer = new System.Windows.Forms.Timer(components);
            transformBox = new CheckBox();
            toolTip = new ToolTip(components);
            optionBox = new CheckBox();
            layerChoices = new ucLayerChoices();
            ((ISupportInitialize)featureTree).BeginInit();
            ((ISupportInitialize)distanceInput).BeginInit();
            SuspendLayout();
            // 
            // layerLabel
            // 
            layerLabel.AutoSize = true;
            layerLabel.Location = new Point(13, 13);
            layerLabel.Name = "layerLabel";
            layerLabel.Size = new Size(94, 13);
            layerLabel.TabIndex = 0;
            layerLabel.Text = "Select from layer:";
            // 
            // featureLabel
            // 
            featureLabel.AutoSize = true;
            featureLabel.Location = new Point(13, 63);
            featureLabel.Name = "featureLabel";
            featureLabel.Size = new Size(75, 13);
            featureLabel.TabIndex = 2;
            featureLabel.Text = "Compare with:";
            // 
            // featureTree
            // 
            featureTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            featureTree.FixedLineWidth = 1;
            featureTree.HorzScrollStep = 1;
            featureTree.KeyFieldName = "Id";
            featureTree.Location = new Point(113, 59);
            featureTree.MinWidth = 16;
            featureTree.Name = "featureTree";
            featureTree.OptionsBehavior.AutoPopulateColumns = false;
            featureTree.OptionsBehavior.Editable = false;
            featureTree.OptionsBehavior.ResizeNodes = false;
            featureTree.OptionsFilter.FilterMode = FilterMode.Extended;
            featureTree.OptionsFind.AllowIncrementalSearch = true;
            featureTree.OptionsFind.ExpandNodesOnIncrementalSearch = true;
            featureTree.OptionsSelection.MultiSelect = true;
            featureTree.OptionsView.CheckBoxStyle = DefaultNodeCheckBoxStyle.Check;
            featureTree.OptionsView.ShowHorzLines = false;
            featureTree.OptionsView.ShowIndicator = false;
            featureTree.ParentFieldName = "ParentId";
            featureTree.Size = new Size(341, 131);
            featureTree.TabIndex = 4;
            featureTree.TreeLevelWidth = 12;
            // 
            // comparisonLabel
            // 
            comparisonLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            comparisonLabel.AutoSize = true;
            comparisonLabel.Location = new Point(13, 226);
            comparisonLabel.Name = "comparisonLabel";
            comparisonLabel.Size = new Size(88, 13);
            comparisonLabel.TabIndex = 5;
            comparisonLabel.Text = "Comparison type:";
            // 
            // comparisonBox
            // 
            comparisonBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            comparisonBox.DisplayMember = "Name";
            comparisonBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comparisonBox.FormattingEnabled = true;
            comparisonBox.Location = new Point(113, 226);
            comparisonBox.Name = "comparisonBox";
            comparisonBox.Size = new Size(341, 21);
            comparisonBox.TabIndex = 6;
            comparisonBox.SelectedIndexChanged += new EventHandler(OnComparisonChanged);
            // 
            // highlightedOnlyBox
            // 
            highlightedOnlyBox.AutoSize = true;
            highlightedOnlyBox.Location = new Point(113, 37);
            highlightedOnlyBox.Name = "highlightedOnlyBox";
            highlightedOnlyBox.Size = new Size(200, 17);
            highlightedOnlyBox.TabIndex = 7;
            highlightedOnlyBox.Text = "Only compare highlighted features";
            highlightedOnlyBox.UseVisualStyleBackColor = true;
            // 
            // runButton
            // 
            runButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            runButton.Location = new Point(379, 255);
            runButton.Name = "runButton";
            runButton.Size = new Size(75, 23);
            runButton.TabIndex = 8;
            runButton.Text = "Go";
            runButton.Click += new EventHandler(OnRunClick);
            // 
            // progressBar
            // 
            progressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            progressBar.Location = new Point(13, 255);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(360, 23);
            progressBar.TabIndex = 9;
            progressBar.Visible = false;
            // 
            // distanceLabel
            // 
            distanceLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            distanceLabel.AutoSize = true;
            distanceLabel.Location = new Point(13, 202);
            distanceLabel.Name = "distanceLabel";
            distanceLabel.Size = new Size(69, 13);
            distanceLabel.TabIndex = 10;
            distanceLabel.Text = "Distance (m):";
            // 
            // distanceInput
            // 
            distanceInput.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            distanceInput.DecimalPlaces = 2;
            distanceInput.Location = new Point(113, 200);
            distanceInput.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            distanceInput.Name = "distanceInput";
            distanceInput.Size = new Size(72, 20);
            distanceInput.TabIndex = 11;
            // 
            // highlightCountLabel
            // 
            highlightCountLabel.AutoSize = true;
            highlightCountLabel.Location = new Point(328, 38);
            highlightCountLabel.Name = "highlightCountLabel";
            highlightCountLabel.Size = new Size(0, 13);
            highlightCountLabel.TabIndex = 12;
            // 
            // progressTimer
            // 
            progressTimer.Interval = 1000;
            progressTimer.Tick += new EventHandler(OnProgressTick);
            // 
            // transformBox
            // 
            transformBox.AutoSize = true;
            transformBox.Location = new Point(197, 201);
            transformBox.Name = "transformBox";
            transformBox.Size = new Size(135, 17);
            transformBox.TabIndex = 13;
            transformBox.Text = "Project to current view";
            toolTip.SetToolTip(transformBox, "Compare the features as seen in the current view.");
            transformBox.UseVisualStyleBackColor = true;
            // 
            // optionBox
            // 
            optionBox.AutoSize = true;
            optionBox.Location = new Point(338, 201);
            optionBox.Name = "optionBox";
            optionBox.Size = new Size(83, 17);
            optionBox.TabIndex = 14;
            optionBox.Text = "As blocks";
            toolTip.SetToolTip(optionBox, "Compare with the vertical masses of the checked layers.");
            optionBox.UseVisualStyleBackColor = true;
            // 
            // layerChoices
            // 
            layerChoices.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            layerChoices.ExcludeBackground = true;
            layerChoices.Location = new Point(113, 10);
            layerChoices.Manager = null;
            layerChoices.Margin = new Padding(6, 6, 6, 6);
            layerChoices.Name = "layerChoices";
            layerChoices.OnlyWithData = true;
            layerChoices.SelectedLayer = null;
            layerChoices.Size = new Size(341, 21);
            layerChoices.TabIndex = 15;
            layerChoices.SelectedLayerChanged += new EventHandler(UpdateHighlightCount);
            // 
            // frmSelectByLocation
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(466, 284);
            Controls.Add(layerChoices);
            Controls.Add(optionBox);
            Controls.Add(transformBox);
            Controls.Add(highlightCountLabel);
            Controls.Add(distanceInput);
            Controls.Add(distanceLabel);
            Controls.Add(progressBar);
            Controls.Add(runButton);
            Controls.Add(highlightedOnlyBox);
            Controls.Add(comparisonBox);
            Controls.Add(comparisonLabel);
            Controls.Add(featureTree);
            Controls.Add(featureLabel);
            Controls.Add(layerLabel);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "frmSelectByLocation";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select By Location";
            Load += new EventHandler(OnFormLoad);
            ((ISupportInitialize)featureTree).EndInit();
            ((ISupportInitialize)distanceInput).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
