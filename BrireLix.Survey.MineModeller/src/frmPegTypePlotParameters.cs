/*
 * Lets a caller preload peg plotting settings, show the dialog and read them back once it returns
 * OK. Every property reads or writes a control directly, so values exist only while the controls
 * do. ExtraFonts must be assigned before FontFamily, because FontFamily relies on the "Use Extra
 * Fonts >" entry sitting at index 0 of cboFontFamily. SetLayers shares one layer list among
 * cboLayer and both column pickers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using BrireLix.Survey.MineModellerDAL;

namespace BrireLix.Survey.MineModeller
{
    public partial class frmPegTypePlotParameters : Form
    {
        private List<PegPlotTypeParameters.ColumnData> _allcols;
        /// <summary>
        /// The same list instance goes to both pickers, so the left and right choices are drawn
        /// from one shared column set.
        /// </summary>
        public List<PegPlotTypeParameters.ColumnData> AllColumns
        {
            get { return _allcols; }
            set
            {
                _allcols = value;
                ucLeftColumns.AllColumns = _allcols;
                ucRightColumns.AllColumns = _allcols;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<PegPlotTypeParameters.ColumnData> LeftColumns
        {
            get { return ucLeftColumns.ColumnList; }
            set { ucLeftColumns.ColumnList = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<PegPlotTypeParameters.ColumnData> RightColumns
        {
            get { return ucRightColumns.ColumnList; }
            set { ucRightColumns.ColumnList = value; }
        }
        /// <summary>
        /// NumericUpDown throws ArgumentOutOfRangeException for values outside its Minimum and
        /// Maximum, so callers must stay within the control's range.
        /// </summary>
        public double SymbolSize
        {
            get { return (double)numDotSize.Value; }
            set { numDotSize.Value = (decimal)value; }
        }
        public bool LeftBorder
        {
            get { return chkLeftBorder.Checked; }
            set { chkLeftBorder.Checked = value; }
        }
        public bool RightBorder
        {
            get { return chkRightBorder.Checked; }
            set { chkRightBorder.Checked = value; }
        }
        /// <summary>
        /// numNumCircles has a Maximum of 2, so setting 3 throws instead of clamping.
        /// </summary>
        public int NumCircles
        {
            get { return (int)numNumCircles.Value; }
            set { numNumCircles.Value = value; }
        }
        public bool PlotAtFloorElevation
        {
            get { return chkPlotAtFloorElevation.Checked; }
            set { chkPlotAtFloorElevation.Checked = value; }
        }
        public void SetLayers(BindingList<string> layers)
        {
            cboLayer.DataSource = layers;
            ucRightColumns.Layers = layers;
            ucLeftColumns.Layers = layers;
        }
        /// <summary>
        /// The setter makes sure the value appears in the bound list before it sets the text, so a
        /// layer that isn't listed is added rather than lost. If the data source is not a
        /// BindingList&lt;string&gt;, it is replaced by an empty one first.
        /// </summary>
        public string Layer
        {
            get { return cboLayer.Text; }
            set
            {
                if (cboLayer.DataSource as BindingList<string> == null)
                {
                    cboLayer.DataSource = new BindingList<string>();
                }

                if (!(cboLayer.DataSource as BindingList<string>).Contains(value))
                {
                    (cboLayer.DataSource as BindingList<string>).Add(value);
                }

                cboLayer.Text = value;
            }
        }
        /// <summary>
        /// Colours travel as ARGB ints, so opaque black round-trips as -16777216 (0xFF000000).
        /// </summary>
        public int LayerColour
        {
            get { return colourPickerLayerColour.Color.ToArgb(); }
            set { colourPickerLayerColour.Color = Color.FromArgb(value); }
        }
        public int LeftAnnotationColour
        {
            get { return colourAnnotationLeft.Color.ToArgb(); }
            set { colourAnnotationLeft.Color = Color.FromArgb(value); }
        }
        public int RightAnnotationColour
        {
            get { return colourAnnotationRight.Color.ToArgb(); }
            set { colourAnnotationRight.Color = Color.FromArgb(value); }
        }
        public int DotThickness
        {
            get { return (int)numDotThickness.Value; }
            set { numDotThickness.Value = value; }
        }
        public int CircleThickness
        {
            get { return (int)numCircleThickness.Value; }
            set { numCircleThickness.Value = value; }
        }
        /// <summary>
        /// Index 0 is the "Use Extra Fonts &gt;" sentinel: when it is selected, the name comes from
        /// FontComboBox; otherwise it is the extra font chosen in cboFontFamily.
        /// </summary>
        public string FontFamily
        {
            get
            {
                if (cboFontFamily.SelectedIndex==0) 
                {
                    return FontComboBox.EditValue as string;
                }
                else
                {
                    return cboFontFamily.Text;
                }
            }
            set
            {
                // Names containing "Extra" are treated as extra fonts. Because cboFontFamily is a
                // DropDownList, only a name already in its items gets selected. The value must not
                // be null, or IndexOf throws.
                if (value.IndexOf("Extra") !=-1)
                {
                    cboFontFamily.Text = value;
                    FontComboBox.Enabled = false;
                }
                else
                {
                    FontComboBox.Enabled = true;
                    cboFontFamily.SelectedIndex = 0;
                    FontComboBox.EditValue = value;
                }
            }
        }
        public double AnnotationTextSize
        {
            get
            {
                return Convert.ToDouble(numAnnotationTextSize.Value);
            }
            set
            {
                // Values below 1 are raised to 1, so 0.5 becomes 1. The upper limit stays the
                // control's Maximum.
                var min = (value < 1) ? 1 : value;
                numAnnotationTextSize.Value = Convert.ToDecimal(min);
            }
        }
        /// <summary>
        /// The delegate is called once, right away, and the list is rebuilt with the sentinel first
        /// so that index 0 keeps its meaning.
        /// </summary>
        public System.Func<IEnumerable<String>> ExtraFonts
        {
            set
            {
                cboFontFamily.Items.Clear();
                cboFontFamily.Items.Add("Use Extra Fonts >");
                foreach (var f in value())
                {
                    cboFontFamily.Items.Add(f);
                }
            }
        }
        public frmPegTypePlotParameters()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The system-font editor is usable only while the sentinel is selected.
        /// </summary>
        private void cboFontFamily_SelectedIndexChanged(object sender, EventArgs e)
        {
            FontComboBox.Enabled = cboFontFamily.SelectedIndex == 0;
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
    }
}
