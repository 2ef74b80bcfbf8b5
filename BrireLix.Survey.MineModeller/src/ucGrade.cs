/*
 * Provides a WinForms panel that works out the elevation and chainage of a new peg from a setup
 * grade elevation, a horizontal distance and one of three calculation types. The host pushes
 * values in through properties. Setting HD or Slope, leaving an input box, or pressing Refer runs
 * Calculate. Calculate derives the slope and new elevation, writes them back to the boxes through
 * UpdateSlopeDisplays, and then sets the new chainage. Results are held both in private fields and
 * in the boxes, and the two combo boxes map their selected index straight onto the nested enums.
 * SetupGradeElevation must be set before SetupElevation, because the setup chainage is only
 * written once a grade elevation exists.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// The calculation state is held in nullable fields, so a missing input carries through as null
    /// instead of being treated as zero.
    /// </summary>
    public class ucGrade : UserControl
    {
        /// <summary>
        /// This is the setup chainage as last computed by SetupElevation or restored by Refer.
        /// Calculate subtracts it from the setup chainage box to find the user's adjustment.
        /// </summary>
        private double calculatedSetupChainage;
        private double setupElevation;
        private double? setupGradeElevation;
        private double? newGradeElevation;
        /// <summary>
        /// This is set only through HD. A null value makes the Slope-mode elevation null, and it
        /// also nulls the Manual and Offset slopes whenever the rise or offset is nonzero.
        /// </summary>
        private double? horizontalDistance;
        private double? slope;

        /// <summary>
        /// The host supplies this through the write-only NewPegElevation. Only the Slope branch of
        /// Calculate reads it.
        /// </summary>
        private double newPegElevation;
        /// <summary>
        /// The default UP is not applied to the setup chainage controls until NewPegType is
        /// assigned.
        /// </summary>
        private string newPegType = "UP";
        private System.ComponentModel.IContainer components;

        private NumericTextBox numGradeElevation;
        private NumericTextBox numNewCalcElevation;
        private NumericTextBox numSlope;
        private Label lblGradeElev;
        private Label lblNewElev;
        private ComboBox ddlCalcType;
        private Label lblCalcType;
        private Label lblUsedSlope;
        /// <summary>
        /// numSlopeAngle, numSlopePercentage and numSlope share panel1, and ddlSlopeUnit decides
        /// which one is visible.
        /// </summary>
        private NumericTextBox numSlopeAngle;
        private NumericTextBox numSlopePercentage;
        private NumericTextBox numSetupOffset;
        private Label lblSetupGradeElev;
        private ComboBox ddlSlopeUnit;
        private Label lblChainLength;
        private NumericTextBox numChainLength;
        private Label lblSetupChainLength;
        private NumericTextBox numSetupChainLength;
        private DevExpress.XtraEditors.SimpleButton cmdUpdateChainage;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;

        public ucGrade() => InitializeComponent();

        /// <summary>
        /// For example, a grade of 105, a setup of 103 and an offset of 0.5 give a setup chainage
        /// of 2.5. Because of the absolute value, a setup of 107 gives the same result.
        /// </summary>
        public double SetupElevation
        {
            get { return setupElevation; }
            set
            {
                setupElevation = value;
                // Nothing is written until a setup grade elevation is known.
                if (setupGradeElevation.HasValue)
                {
                    // The setup chainage is the vertical gap between the grade and the setup, plus
                    // the offset. A null offset counts as 0. The value is kept in
                    // calculatedSetupChainage so Calculate can measure the user's adjustment
                    // against it.
                    numSetupChainLength.WriteValue(calculatedSetupChainage = Math.Abs(setupGradeElevation.Value - setupElevation) + (!numSetupOffset.ReadValue().HasValue ? 0 : numSetupOffset.ReadValue().Value));
                }
            }
        }

        /// <summary>
        /// The value is written into numGradeElevation. numGradeElevation_TextChanged also copies
        /// typed edits back into this field.
        /// </summary>
        public double? SetupGradeElevation
        {
            get { return setupGradeElevation; }
            set
            {
                setupGradeElevation = value;
                numGradeElevation.WriteValue(value);
                // Assigning a setup grade elevation switches the panel to slope calculation and
                // unlocks the type selector.
                CalcType = CalcTypeEnum.Slope;
                ddlCalcType.Enabled = true;
            }
        }

        /// <summary>
        /// This only fills the field and the box, and nothing is recalculated. The next Calculate
        /// replaces the value in every mode, and in Manual mode it uses whatever the box then
        /// holds.
        /// </summary>
        public double? NewGradeElevation
        {
            get { return newGradeElevation; }
            set
            {
                newGradeElevation = value;
                numNewCalcElevation.WriteValue(value);
            }
        }

        /// <summary>
        /// Each assignment, including null, triggers a full recalculation with the current mode and
        /// inputs.
        /// </summary>
        public double? HD
        {
            get { return horizontalDistance; }
            set
            {
                horizontalDistance = value;
                Calculate();
            }
        }

        public double? Slope
        {
            get { return slope; }
            set
            {
                slope = value;
                Calculate();
            }
        }

        public double? ChainLength
        {
            get
            { return string.IsNullOrWhiteSpace(numChainLength.Text) ? 0 : Convert.ToDouble(numChainLength.Text); }
            set
            { numChainLength.Text = value.ToString(); }
        }

        /// <summary>
        /// This uses the same text round trip as ChainLength, but for the setup chainage box that
        /// Calculate reads to find the adjustment.
        /// </summary>
        public double? SetupChainLength
        {
            get
            { return string.IsNullOrWhiteSpace(numSetupChainLength.Text) ? 0 : Convert.ToDouble(numSetupChainLength.Text); }
            set
            { numSetupChainLength.Text = value.ToString(); }
        }

        /// <summary>
        /// This is write-only. The value becomes the reference elevation for the elevation change
        /// in Slope mode.
        /// </summary>
        public double NewPegElevation
        {
            set { newPegElevation = value; }
        }

        /// <summary>
        /// A null assignment is stored as null. Calculate then uses the UP formula for the rise,
        /// because null is not DOWN, but the non-UP branch for the chainage, because null is not
        /// UP.
        /// </summary>
        public string NewPegType
        {
            get { return newPegType; }
            set
            {
                // The value is upper-cased so that comparisons against "UP" and "DOWN" ignore
                // case. Anything other than "UP" shows the setup chainage controls.
                newPegType = value?.ToUpper();
                if (newPegType == "UP")
                {
                    lblSetupChainLength.Visible = false;
                    numSetupChainLength.Visible = false;
                    cmdUpdateChainage.Visible = false;
                }
                else
                {
                    lblSetupChainLength.Visible = true;
                    numSetupChainLength.Visible = true;
                    cmdUpdateChainage.Visible = true;
                }
            }
        }

        /// <summary>
        /// This recomputes the slope, the new elevation and the chainage according to the selected
        /// calculation type. It is called whenever an input field is left and whenever HD or Slope
        /// are set.
        /// </summary>
        private void Calculate()
        {
            // This stays 0 for any calculation type that is not handled below.
            double? elevationChange = 0;
            // CalcType reads the combo box each time, so the branch follows whatever the user last
            // selected.
            switch (CalcType)
            {
                case CalcTypeEnum.Manual:
                    // For example, a setup grade of 100, a new elevation of 102 and an HD of 20 on
                    // an UP peg give a rise of 2 and a slope of 10.
                    newGradeElevation = numNewCalcElevation.ReadValue();
                    // For DOWN pegs the rise is measured downward, so a lower new elevation still
                    // gives a positive rise.
                    double? rise = NewPegType == "DOWN" ? setupGradeElevation - newGradeElevation : newGradeElevation - setupGradeElevation;
                    // Slope is run over rise. A rise of zero is stored as slope 0, which the
                    // displays then show as flat instead of dividing by zero.
                    slope = rise == null ? (double?)null : rise == 0 ? 0 : horizontalDistance / rise;
                    UpdateSlopeDisplays();
                    elevationChange = rise;
                    break;
                case CalcTypeEnum.Offset:
                    // The offset is added with its sign, so a null offset makes the new elevation
                    // null. With an HD of 20 and an offset of 2, the elevation is the grade plus 2
                    // and the slope is 10.
                    newGradeElevation = setupGradeElevation + numSetupOffset.ReadValue();
                    slope = numSetupOffset.ReadValue() == null
                        ? (double?)null
                        : numSetupOffset.ReadValue() == 0
                            ? 0
                            : horizontalDistance / numSetupOffset.ReadValue();
                    numNewCalcElevation.WriteValue(newGradeElevation);
                    UpdateSlopeDisplays();
                    // For UP pegs this equals the offset, and for DOWN pegs it is the offset's
                    // negative. The chainage step takes the absolute value.
                    elevationChange = NewPegType == "DOWN" ? setupGradeElevation - newGradeElevation : newGradeElevation - setupGradeElevation;
                    break;
                case CalcTypeEnum.Slope:
                    switch (SlopeType)
                    {
                        case SlopeTypeEnum.Degrees:
                            // An angle of 45 gives 1/tan(45°) = 1, which is one unit of run per
                            // unit of rise. An angle of 0 is kept as the flat marker.
                            slope = numSlopeAngle.ReadValue() == null
                                ? (double?)null
                                : numSlopeAngle.ReadValue() == 0
                                    ? 0
                                    : 1 / Math.Tan(numSlopeAngle.ReadValue().Value / 180 * Math.PI);
                            break;
                        case SlopeTypeEnum.Percentage:
                            // A percentage is rise per 100 of run, so 10% becomes a slope of 10
                            // (10:1). A null percentage yields a null slope.
                            slope = numSlopePercentage.ReadValue() == 0 ? 0 : 100 / numSlopePercentage.ReadValue();
                            break;
                        case SlopeTypeEnum.Slope:
                            // X:1 input is already run per unit of rise, so it is used unchanged.
                            slope = numSlope.ReadValue();
                            break;
                    }

                    // Slope is horizontal run per unit of rise, so the rise is HD divided by
                    // slope. With HD 20 and slope 10, the new elevation is the setup grade
                    // elevation plus 2. A null slope or a null HD leaves the new elevation null.
                    newGradeElevation = slope == null
                        ? (double?)null
                        : slope == 0
                            ? (horizontalDistance == null ? (double?)null : setupGradeElevation)
                            : setupGradeElevation + (horizontalDistance / slope);
                    // A flat slope leaves the new elevation equal to the setup grade elevation,
                    // provided HD is known.
                    numNewCalcElevation.WriteValue(newGradeElevation);
                    UpdateSlopeDisplays();
                    // In this mode the change is measured from the new peg elevation supplied by
                    // the host, not from the setup grade elevation.
                    elevationChange = NewPegType == "DOWN" ? newPegElevation - newGradeElevation : newGradeElevation - newPegElevation;
                    break;
            }

            // Chainage is only rewritten when an elevation was produced. Otherwise the previous
            // chainage stays on screen.
            if (newGradeElevation != null)
            {
                if (NewPegType == "UP")
                {
                    // For UP pegs the new chainage is the absolute elevation change, rounded to
                    // millimetres. For example, a change of -2.3456 gives 2.346.
                    ChainLength = Math.Round(Math.Abs(Convert.ToDouble(elevationChange)), 3);
                }
                else
                {
                    // This is how far the user has moved the setup chainage away from the
                    // calculated value. Pressing Refer resets it to 0.
                    double av = numSetupChainLength.ReadValue() != null ? numSetupChainLength.ReadValue().Value - calculatedSetupChainage : 0;
                    double cb = Math.Abs(Convert.ToDouble(elevationChange));
                    // cc is the setup offset, or 0 when the box is blank. It is added on top of
                    // the elevation change.
                    double cc =  numSetupOffset.ReadValue() != null ? numSetupOffset.ReadValue().Value: 0;
                    // For example, an elevation change of 2, an offset of 0.5 and a setup
                    // adjustment of 1.2 give a new chainage of 3.7.
                    ChainLength = Math.Round(cb + Convert.ToDouble(cc) + av, 3);
                }
            }
        }


        /// <summary>
        /// The slope field is written into all three unit boxes, so switching ddlSlopeUnit shows
        /// the same slope in the chosen unit without recalculating. A null slope clears all three
        /// boxes.
        /// </summary>
        private void UpdateSlopeDisplays()
        {
            numSlope.WriteValue(slope);
            // Slope 0 is the flat marker used by Calculate. It is shown as 0° and 0% directly,
            // because 1/0 would give infinity.
            if (slope == 0)
            {
                numSlopeAngle.WriteValue(0);
                numSlopePercentage.WriteValue(0);
            }
            else
            {
                // The reverse of the input conversions: a slope of 10 gives about 5.711° and 10%.
                numSlopeAngle.WriteValue(slope == null ? (double?)null : Math.Atan(1 / (double)slope) / Math.PI * 180);
                numSlopePercentage.WriteValue(slope == null ? (double?)null : 1 / (double)slope * 100);
            }
        }

        /// <summary>
        /// The cast depends on the enum order Manual, Slope, Offset matching the item order in
        /// ddlCalcType. A change to the index raises SelectedIndexChanged, which updates which
        /// boxes are read-only.
        /// </summary>
        public CalcTypeEnum CalcType
        {
            // An empty selection (-1) is read as the first enum member, so an unselected list
            // behaves like Manual.
            get
            { return (CalcTypeEnum)Math.Max(ddlCalcType.SelectedIndex, 0); }
            set
            { ddlCalcType.SelectedIndex = (int)value; }
        }

        /// <summary>
        /// The enum order Degrees, Percentage, Slope matches the items Degrees, % and X:1.
        /// </summary>
        public SlopeTypeEnum SlopeType
        {
            // An empty selection is read as Degrees.
            get
            { return (SlopeTypeEnum)Math.Max(ddlSlopeUnit.SelectedIndex, 0); }
            set
            { ddlSlopeUnit.SelectedIndex = (int)value; }
        }

        /// <summary>
        /// numSetupOffset stays editable in every mode. Manual and Offset differ only in whether
        /// the new elevation box can be typed into.
        /// </summary>
        private void ddlCalcType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In Manual mode the user types the new elevation. In Offset mode it is derived and
            // locked. In Slope mode the slope inputs become editable.
            switch (CalcType)
            {
                case CalcTypeEnum.Manual:
                    numNewCalcElevation.ReadOnly = false;
                    numSetupOffset.ReadOnly = false;
                    numSlopePercentage.ReadOnly = true;
                    numSlope.ReadOnly = true;
                    numSlopeAngle.ReadOnly = true;
                    break;
                case CalcTypeEnum.Offset:
                    numNewCalcElevation.ReadOnly = true;
                    numSetupOffset.ReadOnly = false;
                    numSlopePercentage.ReadOnly = true;
                    numSlope.ReadOnly = true;
                    numSlopeAngle.ReadOnly = true;
                    break;
                case CalcTypeEnum.Slope:
                    numNewCalcElevation.ReadOnly = true;
                    numSetupOffset.ReadOnly = false;
                    numSlopePercentage.ReadOnly = false;
                    numSlope.ReadOnly = false;
                    numSlopeAngle.ReadOnly = false;
                    break;
            }
        }

        /// <summary>
        /// Changing the unit does not recalculate. The hidden boxes already hold the converted
        /// values from the last UpdateSlopeDisplays call.
        /// </summary>
        private void ddlSlopeUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the box that matches the selected unit is shown. All three share one panel
            // cell.
            numSlopePercentage.Visible = false;
            numSlope.Visible = false;
            numSlopeAngle.Visible = false;
            switch (SlopeType)
            {
                case SlopeTypeEnum.Degrees:
                    numSlopeAngle.Visible = true;
                    break;
                case SlopeTypeEnum.Percentage:
                    numSlopePercentage.Visible = true;
                    break;
                case SlopeTypeEnum.Slope:
                    numSlope.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Each input box recalculates when focus leaves it, not on every text change.
        /// </summary>
        private void numSetupOffset_Leave(object sender, EventArgs e) => Calculate();

        private void numNewCalcElevation_Leave(object sender, EventArgs e) => Calculate();

        private void numSlopePercentage_Leave(object sender, EventArgs e) => Calculate();

        private void numSlope_Leave(object sender, EventArgs e) => Calculate();

        private void numSlopeAngle_Leave(object sender, EventArgs e) => Calculate();

        /// <summary>
        /// This keeps the field in step with typed edits without triggering a recalculation.
        /// </summary>
        private void numGradeElevation_TextChanged(object sender, EventArgs e) => setupGradeElevation = numGradeElevation.ReadValue();

        /// <summary>
        /// Leaving this box lets a typed setup chainage flow into the new chainage as an adjustment
        /// for non-UP pegs.
        /// </summary>
        private void numSetupChainLength_Leave(object sender, EventArgs e) => Calculate();

        /// <summary>
        /// For example, with a calculated setup chainage of 2.5 and a typed value of 3.7, the
        /// adjustment of 1.2 drops out and the chainage is recomputed from 2.5.
        /// </summary>
        private void cmdUpdateChainage_Click(object sender, EventArgs e)
        {
            // This restores the calculated setup chainage before recomputing, so any manual
            // adjustment drops out of the new chainage.
            numSetupChainLength.WriteValue(calculatedSetupChainage);
            Calculate();
        }

        private void numSlopePercentage_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The designer container is disposed when one exists, and then the base control disposes
        /// itself and its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            lblGradeElev = new Label();
            lblNewElev = new Label();
            ddlCalcType = new ComboBox();
            lblCalcType = new Label();
            lblUsedSlope = new Label();
            lblSetupGradeElev = new Label();
            ddlSlopeUnit = new ComboBox();
            lblChainLength = new Label();
            lblSetupChainLength = new Label();
            numSetupChainLength = new NumericTextBox();
            numChainLength = new NumericTextBox();
            numSetupOffset = new NumericTextBox();
            numSlopePercentage = new NumericTextBox();
            numSlopeAngle = new NumericTextBox();
            numGradeElevation = new NumericTextBox();
            numNewCalcElevation = new NumericTextBox();
            numSlope = new NumericTextBox();
            cmdUpdateChainage = new DevExpress.XtraEditors.SimpleButton();
            tableLayoutPanel1 = new TableLayoutPanel();
            panel1 = new Panel();
            tableLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // lblGradeElev
            // 
            lblGradeElev.AutoSize = true;
            lblGradeElev.Location = new System.Drawing.Point(3, 0);
            lblGradeElev.Name = "lblGradeElev";
            lblGradeElev.Size = new System.Drawing.Size(126, 13);
            lblGradeElev.TabIndex = 24;
            lblGradeElev.Text = "Grade Elevation:";
            // 
            // lblNewElev
            // 
            lblNewElev.AutoSize = true;
            lblNewElev.Location = new System.Drawing.Point(3, 127);
            lblNewElev.Name = "lblNewElev";
            lblNewElev.Size = new System.Drawing.Size(141, 13);
            lblNewElev.TabIndex = 25;
            lblNewElev.Text = "New Pegs Calc Elevation:";
            // 
            // ddlCalcType
            // 
            ddlCalcType.DropDownStyle = ComboBoxStyle.DropDownList;
            ddlCalcType.FormattingEnabled = true;
            ddlCalcType.Items.AddRange(new object[] { "Manual", "Slope", "Offset" });
            ddlCalcType.Location = new System.Drawing.Point(150, 75);
            ddlCalcType.Name = "ddlCalcType";
            ddlCalcType.Size = new System.Drawing.Size(100, 21);
            ddlCalcType.TabIndex = 26;
            ddlCalcType.SelectedIndexChanged += new EventHandler(ddlCalcType_SelectedIndexChanged);
            // 
            // lblCalcType
            // 
            lblCalcType.AutoSize = true;
            lblCalcType.Location = new System.Drawing.Point(3, 72);
            lblCalcType.Name = "lblCalcType";
            lblCalcType.Size = new System.Drawing.Size(85, 13);
            lblCalcType.TabIndex = 27;
            lblCalcType.Text = "Calculation Type:";
            // 
            // lblUsedSlope
            // 
            lblUsedSlope.AutoSize = true;
            lblUsedSlope.Location = new System.Drawing.Point(3, 99);
            lblUsedSlope.Name = "lblUsedSlope";
            lblUsedSlope.Size = new System.Drawing.Size(37, 13);
            lblUsedSlope.TabIndex = 28;
            lblUsedSlope.Text = "Slope:";
            // 
            // lblSetupGradeElev
            // 
            lblSetupGradeElev.AutoSize = true;
            lblSetupGradeElev.Location = new System.Drawing.Point(3, 24);
            lblSetupGradeElev.Name = "lblSetupGradeElev";
            lblSetupGradeElev.Size = new System.Drawing.Size(38, 13);
            lblSetupGradeElev.TabIndex = 32;
            lblSetupGradeElev.Text = "Offset";
            lblSetupGradeElev.Visible = false;
            // 
            // ddlSlopeUnit
            // 
            ddlSlopeUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            ddlSlopeUnit.FormattingEnabled = true;
            ddlSlopeUnit.Items.AddRange(new object[] { "Degrees", "%", "X:1" });
            ddlSlopeUnit.Location = new System.Drawing.Point(260, 102);
            ddlSlopeUnit.Name = "ddlSlopeUnit";
            ddlSlopeUnit.Size = new System.Drawing.Size(74, 21);
            ddlSlopeUnit.TabIndex = 33;
            ddlSlopeUnit.SelectedIndexChanged += new EventHandler(ddlSlopeUnit_SelectedIndexChanged);
            // 
            // lblChainLength
            // 
            lblChainLength.AutoSize = true;
            lblChainLength.Location = new System.Drawing.Point(3, 151);
            lblChainLength.Name = "lblChainLength";
            lblChainLength.Size = new System.Drawing.Size(73, 13);
            lblChainLength.TabIndex = 35;
            lblChainLength.Text = "New Chainage:";
            // 
            // lblSetupChainLength
            // 
            lblSetupChainLength.AutoSize = true;
            lblSetupChainLength.Location = new System.Drawing.Point(3, 48);
            lblSetupChainLength.Name = "lblSetupChainLength";
            lblSetupChainLength.Size = new System.Drawing.Size(78, 13);
            lblSetupChainLength.TabIndex = 38;
            lblSetupChainLength.Text = "Setup Chainage:";
            // 
            // numSetupChainLength
            // 
            numSetupChainLength.SetAutoSelect(true);
            numSetupChainLength.SetDecimalPlaces(3);
            numSetupChainLength.Location = new System.Drawing.Point(149, 50);
            numSetupChainLength.Margin = new System.Windows.Forms.Padding(2);
            numSetupChainLength.SetMaxValue(0d);
            numSetupChainLength.SetMinValue(0d);
            numSetupChainLength.Name = "numSetupChainLength";
            numSetupChainLength.Size = new System.Drawing.Size(100, 20);
            numSetupChainLength.TabIndex = 37;
            numSetupChainLength.WriteValue(null);
            numSetupChainLength.Leave += new EventHandler(numSetupChainLength_Leave);
            // 
            // numChainLength
            // 
            numChainLength.SetAutoSelect(true);
            numChainLength.SetDecimalPlaces(3);
            numChainLength.Enabled = false;
            numChainLength.Location = new System.Drawing.Point(149, 153);
            numChainLength.Margin = new System.Windows.Forms.Padding(2);
            numChainLength.SetMaxValue(0d);
            numChainLength.SetMinValue(0d);
            numChainLength.Name = "numChainLength";
            numChainLength.Size = new System.Drawing.Size(100, 20);
            numChainLength.TabIndex = 34;
            numChainLength.WriteValue(null);
            // 
            // numSetupOffset
            // 
            numSetupOffset.SetAutoSelect(true);
            numSetupOffset.SetDecimalPlaces(3);
            numSetupOffset.Location = new System.Drawing.Point(149, 26);
            numSetupOffset.Margin = new System.Windows.Forms.Padding(2);
            numSetupOffset.SetMaxValue(0d);
            numSetupOffset.SetMinValue(0d);
            numSetupOffset.Name = "numSetupOffset";
            numSetupOffset.Size = new System.Drawing.Size(100, 20);
            numSetupOffset.TabIndex = 31;
            numSetupOffset.Text = "0.000";
            numSetupOffset.WriteValue(0d);
            numSetupOffset.Visible = false;
            numSetupOffset.Leave += new EventHandler(numSetupOffset_Leave);
            // 
            // numSlopePercentage
            // 
            numSlopePercentage.SetAutoSelect(true);
            numSlopePercentage.SetDecimalPlaces(1);
            numSlopePercentage.Location = new System.Drawing.Point(2, 2);
            numSlopePercentage.Margin = new System.Windows.Forms.Padding(2);
            numSlopePercentage.SetMaxValue(0d);
            numSlopePercentage.SetMinValue(0d);
            numSlopePercentage.Name = "numSlopePercentage";
            numSlopePercentage.Size = new System.Drawing.Size(100, 20);
            numSlopePercentage.TabIndex = 30;
            numSlopePercentage.WriteValue(null);
            numSlopePercentage.TextChanged += new EventHandler(numSlopePercentage_TextChanged);
            numSlopePercentage.Leave += new EventHandler(numSlopePercentage_Leave);
            // 
            // numSlopeAngle
            // 
            numSlopeAngle.SetAutoSelect(true);
            numSlopeAngle.SetDecimalPlaces(3);
            numSlopeAngle.Location = new System.Drawing.Point(2, 2);
            numSlopeAngle.Margin = new System.Windows.Forms.Padding(2);
            numSlopeAngle.SetMaxValue(0d);
            numSlopeAngle.SetMinValue(0d);
            numSlopeAngle.Name = "numSlopeAngle";
            numSlopeAngle.Size = new System.Drawing.Size(100, 20);
            numSlopeAngle.TabIndex = 29;
            numSlopeAngle.WriteValue(null);
            numSlopeAngle.Leave += new EventHandler(numSlopeAngle_Leave);
            // 
            // numGradeElevation
            // 
            numGradeElevation.SetAutoSelect(true);
            numGradeElevation.SetDecimalPlaces(3);
            numGradeElevation.Location = new System.Drawing.Point(149, 2);
            numGradeElevation.Margin = new System.Windows.Forms.Padding(2);
            numGradeElevation.SetMaxValue(0d);
            numGradeElevation.SetMinValue(0d);
            numGradeElevation.Name = "numGradeElevation";
            numGradeElevation.Size = new System.Drawing.Size(100, 20);
            numGradeElevation.TabIndex = 21;
            numGradeElevation.Text = "12345678";
            numGradeElevation.WriteValue(12345678.123);
            numGradeElevation.TextChanged += new EventHandler(numGradeElevation_TextChanged);
            // 
            // numNewCalcElevation
            // 
            numNewCalcElevation.SetAutoSelect(true);
            numNewCalcElevation.SetDecimalPlaces(3);
            numNewCalcElevation.Location = new System.Drawing.Point(149, 129);
            numNewCalcElevation.Margin = new System.Windows.Forms.Padding(2);
            numNewCalcElevation.SetMaxValue(0d);
            numNewCalcElevation.SetMinValue(0d);
            numNewCalcElevation.Name = "numNewCalcElevation";
            numNewCalcElevation.Size = new System.Drawing.Size(100, 20);
            numNewCalcElevation.TabIndex = 22;
            numNewCalcElevation.WriteValue(null);
            numNewCalcElevation.Leave += new EventHandler(numNewCalcElevation_Leave);
            // 
            // numSlope
            // 
            numSlope.SetAutoSelect(true);
            numSlope.SetDecimalPlaces(1);
            numSlope.Location = new System.Drawing.Point(0, 2);
            numSlope.Margin = new System.Windows.Forms.Padding(2);
            numSlope.SetMaxValue(0d);
            numSlope.SetMinValue(0d);
            numSlope.Name = "numSlope";
            numSlope.Size = new System.Drawing.Size(100, 20);
            numSlope.TabIndex = 23;
            numSlope.WriteValue(null);
            numSlope.Leave += new EventHandler(numSlope_Leave);
            // 
            // cmdUpdateChainage
            // 
            cmdUpdateChainage.Location = new System.Drawing.Point(259, 50);
            cmdUpdateChainage.Margin = new System.Windows.Forms.Padding(2);
            cmdUpdateChainage.Name = "cmdUpdateChainage";
            cmdUpdateChainage.Size = new System.Drawing.Size(44, 17);
            cmdUpdateChainage.TabIndex = 39;
            cmdUpdateChainage.Text = "Refer";
            cmdUpdateChainage.Click += new EventHandler(cmdUpdateChainage_Click);
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(panel1, 1, 4);
            tableLayoutPanel1.Controls.Add(lblGradeElev, 0, 0);
            tableLayoutPanel1.Controls.Add(numChainLength, 1, 6);
            tableLayoutPanel1.Controls.Add(lblChainLength, 0, 6);
            tableLayoutPanel1.Controls.Add(numGradeElevation, 1, 0);
            tableLayoutPanel1.Controls.Add(cmdUpdateChainage, 2, 2);
            tableLayoutPanel1.Controls.Add(numNewCalcElevation, 1, 5);
            tableLayoutPanel1.Controls.Add(lblNewElev, 0, 5);
            tableLayoutPanel1.Controls.Add(lblSetupGradeElev, 0, 1);
            tableLayoutPanel1.Controls.Add(ddlSlopeUnit, 2, 4);
            tableLayoutPanel1.Controls.Add(numSetupChainLength, 1, 2);
            tableLayoutPanel1.Controls.Add(lblSetupChainLength, 0, 2);
            tableLayoutPanel1.Controls.Add(numSetupOffset, 1, 1);
            tableLayoutPanel1.Controls.Add(lblUsedSlope, 0, 4);
            tableLayoutPanel1.Controls.Add(lblCalcType, 0, 3);
            tableLayoutPanel1.Controls.Add(ddlCalcType, 1, 3);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 7;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(355, 177);
            tableLayoutPanel1.TabIndex = 40;
            // 
            // panel1
            // 
            panel1.Controls.Add(numSlopePercentage);
            panel1.Controls.Add(numSlope);
            panel1.Controls.Add(numSlopeAngle);
            panel1.Location = new System.Drawing.Point(150, 102);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(104, 22);
            panel1.TabIndex = 42;
            // 
            // ucGrade
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(tableLayoutPanel1);
            this.Name = "ucGrade";
            this.Size = new System.Drawing.Size(355, 177);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The values double as ddlCalcType indexes, so the members must stay in the same order as
        /// the combo box items.
        /// </summary>
        public enum CalcTypeEnum
        {
            Manual,
            Slope,
            Offset
        }

        /// <summary>
        /// The values double as ddlSlopeUnit indexes, so reordering the members would change which
        /// unit each item selects.
        /// </summary>
        public enum SlopeTypeEnum
        {
            Degrees,
            Percentage,
            Slope
        }

    }
}
