// The offline mining screen that ucMain opens, written over 027's PillarFactorsJob and this part's OfflineMiningFunctions (the
// first commit holds both, not the screen): the selected outlines on the actual and planned layers become the job's pillars with
// their over- and under-mined parts; Calculate runs the job with the typed layout, draws those parts (and the chosen safety
// factor) on the named layers and shows each pillar and the totals.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using DevExpress.XtraGrid;

namespace BrireLix.Survey.MineModeller
{
    public class ucOfflineMining : UserControl, IEditorDocument
    {
        private IEditContainer container;
        /// <summary>
        /// The one job this screen shows; the Clear button empties it and reassigns it through Job,
        /// so the number boxes, grid and totals show the cleared values.
        /// </summary>
        private PillarFactorsJob job = new PillarFactorsJob();

        private readonly ComboBox cboActualLayer = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
        private readonly ComboBox cboPlannedLayer = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
        /// <summary>
        /// Each box has two decimals and the NumericUpDown default minimum of 0 up to 100000; the
        /// Job setter writes job values straight into Value, which throws
        /// ArgumentOutOfRangeException for any value outside that range, such as a negative depth.
        /// </summary>
        private readonly NumericUpDown txtDepthToFloor = Number(), txtPillarCentre1 = Number(), txtPillarCentre2 = Number(), txtPillarHeight = Number(), txtBlastDamageDepth = Number();
        private readonly TextBox txtOverMinedLayer = new TextBox(), txtUnderMinedLayer = new TextBox(), txtSafetyFactorLayer = new TextBox();
        private readonly ComboBox cboSafetyFactor = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly NumericUpDown txtTextSize = Number();
        private readonly GridControl pillars = ucCutAndFill.JobGrid("ID", "Area", "PlannedArea", "OverMinedArea", "UnderMinedArea", "ExtractionPercentage",
            "SalamonSafety", "BieniawskiSafety", "SquatSafety", "VanDerMerweSafety");
        private readonly Label txtTotals = new Label { Dock = DockStyle.Bottom, Height = 20 };

        public ucOfflineMining()
        {
            // Adding the grid first and the Top and Bottom panels after it lets WinForms dock the
            // panels first, so a grid that fills gets only the space left between them.
            var options = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            options.Controls.AddRange(new Control[] { Caption("Actual layer"), cboActualLayer, Caption("Planned layer"), cboPlannedLayer,
                Caption("Depth to floor"), txtDepthToFloor, Caption("Pillar centre 1"), txtPillarCentre1, Caption("Pillar centre 2"), txtPillarCentre2,
                Caption("Pillar height"), txtPillarHeight, Caption("Blast damage depth"), txtBlastDamageDepth,
                Caption("Over mined layer"), txtOverMinedLayer, Caption("Under mined layer"), txtUnderMinedLayer,
                Caption("Safety factor"), cboSafetyFactor, Caption("on layer"), txtSafetyFactorLayer, Caption("Text size"), txtTextSize,
                ucCutAndFill.JobButton("Calculate", btnCalculate_Click), ucCutAndFill.JobButton("Clear", (s, e) => { job.Clear(); Job = job; }),
                ucCutAndFill.JobButton("Close", (s, e) => container?.SetCurrentEditor(null)) });
            // Enum.GetValues returns the members sorted by value, and picking index 0 leaves
            // SelectedItem set, so the cast in btnCalculate_Click always has a value.
            foreach (var factor in Enum.GetValues(typeof(PillarFactorsJob.PillarSafetyFactorEnum)))
                cboSafetyFactor.Items.Add(factor);
            cboSafetyFactor.SelectedIndex = 0;
            Controls.Add(pillars);
            Controls.Add(options);
            Controls.Add(txtTotals);
            // Fills the number boxes, grid and totals from the new job's starting values.
            Job = job;
        }

        private static NumericUpDown Number()
        {
            return new NumericUpDown { DecimalPlaces = 2, Maximum = 100000 };
        }

        private static Label Caption(string text)
        {
            return new Label { Text = text, AutoSize = true };
        }

        public bool Close() { return true; }
        public bool Save() { return true; }
        public bool CanClose() { return true; }

        public void Print()
        {
            // Only the pillar grid is printed, not the layout values or the totals label.
            pillars.ShowRibbonPrintPreview();
        }

        /// <summary>
        /// Must run before Calculate is pressed, because btnCalculate_Click uses container for its
        /// message title and for drawing, and the layer lists stay empty until this runs.
        /// </summary>
        public void SetContainer(IEditContainer ic)
        {
            container = ic;
            IEditContainerFunctions.InitJob(job, container);
            // The lists are not cleared first, so a second call adds each layer again; both combos
            // hold the same layer objects.
            foreach (IGraphicLayer layer in GraphicHelpers.GetAllLayers(container.Graphics))
            {
                cboActualLayer.Items.Add(layer);
                cboPlannedLayer.Items.Add(layer);
            }
        }

        /// <summary>Gets or sets the job being viewed.</summary>
        public PillarFactorsJob Job
        {
            get { return job; }
            set
            {
                // The boxes are written from the job here, and btnCalculate_Click writes them back
                // into the job before calculating, so the typed layout and the job stay in step.
                job = value;
                txtDepthToFloor.Value = (decimal)job.DepthToFloor;
                txtPillarCentre1.Value = (decimal)job.PillarCentre1Distance;
                txtPillarCentre2.Value = (decimal)job.PillarCentre2Distance;
                txtPillarHeight.Value = (decimal)job.PillarHeight;
                txtBlastDamageDepth.Value = (decimal)job.BlastDamageDepth;
                // RefreshDataSource makes the grid read the list again even when the same job and
                // the same Pillars list are assigned again, as Clear and Calculate do.
                pillars.DataSource = job.Pillars;
                pillars.RefreshDataSource();
                // Areas show three decimals and extraction two, so a total of 1234.5 reads
                // "1234.500" and 62.345 reads "62.35%".
                txtTotals.Text = "Total area: " + job.TotalArea.ToString("0.000") + "   Planned: " + job.TotalPlanned.ToString("0.000") +
                    "   Over mined: " + job.TotalOverMined.ToString("0.000") + "   Under mined: " + job.TotalUnderMined.ToString("0.000") +
                    "   Extraction: " + job.ExtractionPercentage.ToString("0.00") + "%";
            }
        }

        /// <summary>
        /// Each selected actual outline becomes a pillar: its under-mined part lies outside the planned outlines, the over-mined
        /// part of a planned outline is what no actual covers (OfflineMiningFunctions, under-mined first as it makes the pillars).
        /// </summary>
        private void btnCalculate_Click(object sender, EventArgs e)
        {
            var actuals = new List<Geometry>();
            var planned = new List<Geometry>();
            var prj = OfflineMiningFunctions.GetPlannedAndActualGeometries(actuals, planned, cboActualLayer.SelectedItem as IGraphicLayer, cboPlannedLayer.SelectedItem as IGraphicLayer, container);
            // With no actual outlines the job is left as it was and nothing is drawn.
            if (actuals.Count == 0)
            {
                MessageBox.Show("Please select the actual and planned outlines in the graphics window.", container.AppName);
                return;
            }
            // The calculation functions add pillars to this list, so without clearing it the
            // pillars from the last run would be counted again in the totals.
            job.Pillars.Clear();
            job.DepthToFloor = (double)txtDepthToFloor.Value;
            job.PillarCentre1Distance = (double)txtPillarCentre1.Value;
            job.PillarCentre2Distance = (double)txtPillarCentre2.Value;
            job.PillarHeight = (double)txtPillarHeight.Value;
            job.BlastDamageDepth = (double)txtBlastDamageDepth.Value;
            OfflineMiningFunctions.CalculateUnderminedElements(actuals, planned, prj, job);
            OfflineMiningFunctions.CalculateOverMinedElements(actuals, planned, prj, job);
            // Runs after both under- and over-mined parts are in the pillars, and before drawing,
            // so the safety factors drawn below are the new ones.
            job.Calculate();
            // Over-mined parts are drawn in red and under-mined parts in blue, each on the layer
            // named in its text box.
            OfflineMiningFunctions.DrawOverMinedElements(txtOverMinedLayer.Text, container, job.Pillars, Color.Red);
            OfflineMiningFunctions.DrawUnderMinedElements(txtUnderMinedLayer.Text, container, job.Pillars, Color.Blue);
            var factor = (PillarFactorsJob.PillarSafetyFactorEnum)cboSafetyFactor.SelectedItem;
            // Choosing None draws no safety-factor labels, but the grid still shows all four
            // factors.
            if (factor != PillarFactorsJob.PillarSafetyFactorEnum.None)
                OfflineMiningFunctions.DrawSafetyFactors(container, (double)txtTextSize.Value, job.Pillars, txtSafetyFactorLayer.Text, factor);
            // Reassigning the job refreshes the boxes, grid and totals with the new results.
            Job = job;
        }
    }
}
