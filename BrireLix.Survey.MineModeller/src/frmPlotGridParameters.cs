/*
 * A dialog that draws a labelled coordinate grid inside a chosen area of a graphics model, leaving
 * out holes the user picks. The constructor fills the controls from the shared Settings. The
 * include and exclude buttons capture the outer ring and the hole rings from the current
 * selection. OK checks these inputs and writes every control back to Settings, saving before it
 * builds the clipping polygon. PlotGrid then reads the grid parameters from Settings rather than
 * from the controls, so the save must happen first. Vertical and horizontal lines are clipped to
 * the polygon, with label gaps cut at their ends.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using BrireLix.Spatial;
using BrireLix.Survey.MineModeller.Properties;
using BrireLix.Survey.MineModellerGAL;

namespace BrireLix.Survey.MineModeller
{
    public partial class frmPlotGridParameters : System.Windows.Forms.Form
    {
        #region private attributes

        /// <summary>
        /// Supplies AppName for message box captions; it is set only through SetContainer and must
        /// be set before any button is clicked.
        /// </summary>
        private IEditContainer _owner;
        /// <summary>
        /// The model that provides the layers and the selection and receives the generated lines
        /// and text.
        /// </summary>
        private IGraphics _graphics;
        /// <summary>
        /// The outer ring of the grid area, taken from the selection by includeButton_Click; OK
        /// refuses to run while it is null.
        /// </summary>
        private LineStringZ _gridPerimeter;
        /// <summary>
        /// Rings cut out of the grid area as holes; excludeButton_Click replaces the whole list on
        /// each click.
        /// </summary>
        private List<LineStringZ> _excludedAreas = new List<LineStringZ>();
        
        #endregion

        #region constructor

        /// <summary>
        /// Loads the last-used grid settings into the controls and lists the model's layers by
        /// name, so only names are kept in the combo box. The saved layer is selected only on an
        /// exact, case-sensitive match; otherwise no layer is selected.
        /// </summary>
        public frmPlotGridParameters(IGraphics graphics)
        {
            InitializeComponent();
            this.colorPickEdit.Color = Color.FromArgb(Settings.GetInstance().PlotGridColour);
            this.thicknessNumericUpDown.Value = Settings.GetInstance().PlotGridThickness;

            this._graphics = graphics;
            layersComboBox.Items.Clear();
            // The combo box is filled through Items, which needs no DataSource to be bound.
            layersComboBox.DataSource = null;

            for (int idx = 0; idx < this._graphics.Layers.Count; idx++)
            {
                this.layersComboBox.Items.Add(this._graphics.Layers[idx].Name);
            }

            string defaultLayer = Settings.GetInstance().PlotGridLayer;
            // A blank or whitespace-only saved layer leaves the selection empty, and OK will then
            // ask for a layer.
            if (!string.IsNullOrEmpty(defaultLayer.Trim()))
            {
                for (int idx = 0; idx < this.layersComboBox.Items.Count; idx++)
                {
                    if (this.layersComboBox.Items[idx].ToString() == defaultLayer)
                    {
                        this.layersComboBox.SelectedIndex = idx;
                        break;
                    }
                }
            }

            // Settings stores these values as doubles, while NumericUpDown needs decimals, hence
            // the conversion.
            this.XIntervalNumericUpDown.Value = Convert.ToDecimal(Settings.GetInstance().PlotGridXInterval);
            this.YIntervalNumericUpDown.Value = Convert.ToDecimal(Settings.GetInstance().PlotGridYInterval);
            this.textSizeNumericUpDown.Value = Convert.ToDecimal(Settings.GetInstance().PlotGridTextSize);
            this.textCheckBox.Checked = Settings.GetInstance().PlotGridTextShow;
            this.textColourColorEdit.Color = Color.FromArgb(Settings.GetInstance().PlotGridTextColour);
            this.textFormatTextBox.Text = Settings.GetInstance().PlotGridTextFormat;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Checks run in order: the perimeter, then the layer, then confirmation when no holes were
        /// chosen; each failure returns and keeps the dialog open. Settings are saved before
        /// plotting because PlotGrid reads them back.
        /// </summary>
        private void okButton_Click( object sender, EventArgs e )
        {
            //check have enought data
            if( this._gridPerimeter == null )
            {
                MessageBox.Show( Strings.frmPlotGridParameters_NO_PLOT_AREA, this._owner.AppName,
                                 MessageBoxButtons.OK, MessageBoxIcon.Stop );
                return;
            }
            if( string.IsNullOrEmpty( this.layersComboBox.Text ) )
            {
                MessageBox.Show( Strings.frmPlotGridParameters_NO_LAYER, this._owner.AppName, MessageBoxButtons.OK,
                                 MessageBoxIcon.Stop );
                return;
            }
            // Having no holes is allowed but needs an explicit Yes; any other answer keeps the
            // dialog open.
            if( this._excludedAreas.Count == 0 &&
                MessageBox.Show( Strings.frmPlotGridParameters_SURE_NO_EXCLUDE + Environment.NewLine + Strings.frmPlotGridParameters_SURE_NO_EXCLUDE2,
                                     this._owner.AppName, MessageBoxButtons.YesNo,
                                 MessageBoxIcon.Warning ) != DialogResult.Yes )
            {
                return;
            }

            Settings.GetInstance().PlotGridThickness = (int)this.thicknessNumericUpDown.Value;
            Settings.GetInstance().PlotGridColour = this.colorPickEdit.Color.ToArgb();
            Settings.GetInstance().PlotGridLayer = this.layersComboBox.Text;
            Settings.GetInstance().PlotGridXInterval = Convert.ToDouble(this.XIntervalNumericUpDown.Value);
            Settings.GetInstance().PlotGridYInterval = Convert.ToDouble(this.YIntervalNumericUpDown.Value);
            Settings.GetInstance().PlotGridTextSize = Convert.ToDouble(this.textSizeNumericUpDown.Value);
            Settings.GetInstance().PlotGridTextColour = this.textColourColorEdit.Color.ToArgb();
            Settings.GetInstance().PlotGridTextFormat = this.textFormatTextBox.Text;
            Settings.GetInstance().PlotGridTextShow = this.textCheckBox.Checked;

            // Saved here so the values persist even if plotting later fails.
            Settings.GetInstance().Save();

            //generate the plane
            List<LineString> lsl = new List<LineString>();
            // The outer ring is turned so its signed area is positive, and each hole so its signed
            // area is negative. The Polygon then reads the first ring as the shell and the rest as
            // holes.
            LineString ls = this._gridPerimeter.Project2D() as LineString;
            if (ls.SignedArea() < 0) ls.Reverse();
            lsl.Add( ls );
            foreach( LineStringZ line in this._excludedAreas )
            {
                LineString ls1 = line.Project2D() as LineString;
                if( ls1.SignedArea() > 0 ) ls1.Reverse();
                lsl.Add( ls1);
            }
            // The polygon is built from 2D projections of the rings, so the clipping ignores
            // elevation.
            Polygon p = new Polygon( lsl.ToArray() );

            PlotGrid( this._graphics, p );
            
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cancelButton_Click( object sender, EventArgs e )
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion

        #region public methods

        /// <summary>
        /// Must be called before the dialog is shown, because the message boxes read
        /// _owner.AppName.
        /// </summary>
        public void SetContainer( IEditContainer container )
        {
            this._owner = container;
        }

        #endregion

        /// <summary>
        /// Clears the previous perimeter and then takes the first selected line string, or the
        /// exterior ring of the first selected polygon. The break stops the loop there, so later
        /// selected elements are not looked at.
        /// </summary>
        private void includeButton_Click(object sender, EventArgs e)
        {
            this._gridPerimeter = null;
            foreach (IGraphicElement element in this._graphics.GetSelectedElements())
            {
                Geometry found = element.AsGeometry();
                if (found is LineStringZ)
                {
                    if (this._gridPerimeter != null)
                    {
                        MessageBox.Show(Strings.frmPlotGridParameters_ONEAREAONLY);
                        return;
                    }
                    this._gridPerimeter = found as LineStringZ;
                    break;
                }

                if (found is PolygonZ polygonZ)
                {
                    if (this._gridPerimeter != null)
                    {
                        MessageBox.Show(Strings.frmPlotGridParameters_ONEAREAONLY);
                        return;
                    }
                    // A polygon adds only its exterior ring; any holes it has are not used.
                    this._gridPerimeter = polygonZ.ExteriorRing() as LineStringZ;
                    break;
                }
            }

            // If nothing usable was selected, the earlier perimeter stays cleared, so OK will stop
            // until a new area is included.
            if (this._gridPerimeter == null)
            {
                MessageBox.Show(Strings.frmPlotGridParameters_NOAREASELECTED, _owner.AppName);
                return;
            }
            
        }

        /// <summary>
        /// Replaces the holes with every selected line string and every exterior ring of a selected
        /// polygon; other geometry types are skipped silently.
        /// </summary>
        private void excludeButton_Click(object sender, EventArgs e)
        {
            this._excludedAreas.Clear();
            foreach (IGraphicElement element in this._graphics.GetSelectedElements())
            {
                Geometry found = element.AsGeometry();
                if (found is LineStringZ)
                {
                    this._excludedAreas.Add( (LineStringZ)found );
                }
                else if (found is PolygonZ)
                {
                    this._excludedAreas.Add((LineStringZ)((PolygonZ)found).ExteriorRing());
                }
            }

            // An empty selection leaves the list empty, and OK will then ask for confirmation.
            if (this._excludedAreas.Count == 0)
            {
                MessageBox.Show(Strings.frmPlotGridParameters_NOAREASELECTED, _owner.AppName);
                return;
            }
            
        }

        /// <summary>
        /// Draws vertical lines first and then horizontal ones. Each line runs across the polygon's
        /// bounding box, is clipped to the polygon, is optionally labelled at both ends, and is
        /// added to the layer chosen in Settings. The view is refreshed once at the end.
        /// </summary>
        private void PlotGrid(IGraphics g, Polygon p)
        {
            double xinterval = Settings.GetInstance().PlotGridXInterval;
            double yinterval = Settings.GetInstance().PlotGridYInterval;
            var layer = IEditContainerFunctions.GetGraphicsLayer(g, Settings.GetInstance().PlotGridLayer);
            Color gridColour = Color.FromArgb(Settings.GetInstance().PlotGridColour);

            // The bounding box of the whole polygon, holes included, sets how far each grid line
            // runs and which multiples of the interval are drawn.
            BoundingBox bb = p.Bounds();
            double minx = bb.Lowest.X;
            bb = p.Bounds();
            double maxx = bb.Highest.X;
            bb = p.Bounds();
            double miny = bb.Lowest.Y;
            bb = p.Bounds();
            double maxy = bb.Highest.Y;

            //project to a plane
            AffineTransform cad27 = new AffineTransform();
            cad27.Rows[0] = new SPoint3D(1, 0, 0);
            cad27.Rows[1] = new SPoint3D(0, 1, 0);
            cad27.Rows[2] = new SPoint3D(0, 0, 1);

            // A quarter-turn rotation in the XY plane. Composed with the identity, it turns the
            // labels of vertical lines so they run along the line, while labels of horizontal
            // lines use the identity.
            AffineTransform cui = new AffineTransform();
            cui.Rows[0] = new SPoint3D(0, -1, 0);
            cui.Rows[1] = new SPoint3D(1, 0, 0);
            cui.Rows[2] = new SPoint3D(0, 0, 1);

            AffineTransform to3D = cad27.ComposeWith( cui );

            //text on vertical lines
            Color textColour = Color.FromArgb(Settings.GetInstance().PlotGridTextColour);
            double textHeight = Settings.GetInstance().PlotGridTextSize;
            // All labels sit at the polygon centre's Z value, because the grid lines themselves
            // are 2D.
            double zValue = p.Center3D.Z;
            string format = Settings.GetInstance().PlotGridTextFormat;
            // The format is tried on a sample value before the loops. A bad format is reported
            // once and replaced by an empty format, which gives the default number text, instead
            // of failing part way through drawing.
            try
            {
                (1.0D).ToString(format);
            }
            catch (FormatException)
            {
                MessageBox.Show(Strings.frmPlotGridParameters_BADFORMAT, _owner.AppName, MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                format = string.Empty;
            }
            // Kept at zero, so the label width is just the character count times the text height.
            double spaceBetweenChars = 0;

            //vertical lines
            // The first vertical line is the first multiple of the interval at or above minx, as
            // for the horizontal lines: with minx -25 and interval 10 it is -20.
            double x = Math.Ceiling(minx / xinterval)*xinterval;
            // With interval 10 and maxx 37 the lines run at -20, -10, …, 30. A zero interval makes
            // x NaN, so no lines are drawn.
            while (x <= maxx)
            {
                SPoint2D bottom = new SPoint2D(x, miny);
                SPoint2D top = new SPoint2D(x, maxy);
                LineString line2D = new LineString(bottom, top);
                // Clipping to the polygon keeps only the parts inside the outer ring and outside
                // the holes. A line that misses the area gives Geometry.Null and gets no labels.
                Geometry gis2D = line2D.Intersection(p);
                List<LineString> l3d = new List<LineString>();

                //add to boundary
                if (Settings.GetInstance().PlotGridTextShow && gis2D != Geometry.Null)
                {
                    string gridtext = x.ToString(format);
                    // For example, text height 2 and the label "1500" give a width of 8 along the
                    // line.
                    double textWidth = (textHeight + spaceBetweenChars)*gridtext.Length;

                    // left under box
                    SPoint3D label1 = new SPoint3D(x - textHeight / 2, gis2D.Bounds().Lowest.Y, zValue);
                    // The first box covers the whole clipped extent and is one text height wide
                    // around x, oriented as a shell. The two label boxes are oriented as holes
                    // inside it, so a later intersection removes the line only where labels sit.
                    SPoint3D label2 = new SPoint3D(label1.X, gis2D.Bounds().Highest.Y, zValue);
                    SPoint3D label3 = new SPoint3D(label2.X + textHeight, label2.Y, zValue);
                    SPoint3D label4 = new SPoint3D(label3.X, label1.Y, zValue);
                    LineString lgis = new LineStringZ(label1, label2, label3, label4).Project2D() as LineString;
                    if (lgis.SignedArea() < 0) lgis.Reverse();
                    l3d.Add(lgis);

                    // left over box
                    label1 = new SPoint3D(x - textHeight / 2, gis2D.Bounds().Lowest.Y, zValue);
                    // The bottom label box runs textWidth up from the lowest clipped Y.
                    label2 = new SPoint3D(label1.X, label1.Y + textWidth, zValue);
                    label3 = new SPoint3D(label2.X + textHeight, label2.Y, zValue);
                    label4 = new SPoint3D(label3.X, label1.Y, zValue);
                    lgis = new LineStringZ(label1, label2, label3, label4).Project2D() as LineString;
                    if (lgis.SignedArea() > 0) lgis.Reverse(); 
                    l3d.Add(lgis);

                    // The text is anchored at the box corner and turned by to3D so it reads along
                    // the vertical line.
                    IGraphicElement tb1 = g.CreateTextElement(label1, gridtext, to3D);
                    tb1.Layer = layer;
                    tb1.Color = textColour;
                    tb1.TextAlignment = TextAlignment.Left;
                    tb1.InterCharacterSpacing = spaceBetweenChars;
                    tb1.TextHeight = textHeight;
                    tb1.TextWidth = textHeight;
                    g.AddElement(tb1);
                    tb1.Dispose();

                    //right bottom box
                    label1 = new SPoint3D(x - textHeight / 2, gis2D.Bounds().Highest.Y - textWidth, zValue);
                    // The top label box ends at the highest clipped Y, so both labels stay inside
                    // the clipped extent.
                    label2 = new SPoint3D(label1.X, label1.Y + textWidth, zValue);
                    label3 = new SPoint3D(label2.X + textHeight, label2.Y, zValue);
                    label4 = new SPoint3D(label3.X, label1.Y, zValue);
                    lgis = new LineStringZ(label1, label2, label3, label4).Project2D() as LineString;
                    if (lgis.SignedArea() > 0) lgis.Reverse();
                    l3d.Add(lgis);

                    tb1 = g.CreateTextElement(label1, gridtext, to3D);
                    tb1.Layer = layer;
                    tb1.Color = textColour;
                    tb1.TextAlignment = TextAlignment.Left;
                    tb1.InterCharacterSpacing = spaceBetweenChars;
                    tb1.TextHeight = textHeight;
                    tb1.TextWidth = textHeight;
                    g.AddElement(tb1);
                    tb1.Dispose();
                }

                //subtract excluded areas
                if (l3d.Count > 0)
                {
                    Polygon polygon = new Polygon(l3d.ToArray());
                    // Keeps only the line parts inside the shell box and outside the two label
                    // boxes, which leaves gaps for the text at each end. With labels off, l3d is
                    // empty and the clipped line is kept whole.
                    gis2D = gis2D.Intersection(polygon);
                }

                // A null element is skipped, so nothing is added for that line.
                IGraphicElement gel = g.CreateElement(gis2D, null);
                if (gel != null)
                {
                    gel.Layer = layer;
                    gel.Color = gridColour;
                    g.AddElement(gel);
                    gel.Dispose();
                }

                // x grows by adding the interval each time, so rounding error can build up over
                // many lines.
                x += xinterval;
            }

            //horizontal lines
            double y = Math.Ceiling(miny / yinterval) * yinterval;
            // Same stepping as the vertical lines, based on miny and the Y interval.
            while (y <= maxy)
            {
                List<LineString> l3d = new List<LineString>();
                SPoint2D left = new SPoint2D(minx, y);
                SPoint2D right = new SPoint2D(maxx, y);
                LineString line2D = new LineString(left, right);
                // The segment spans the full bounding-box width and is then clipped to the
                // polygon, as for vertical lines.
                Geometry gis2D = line2D.Intersection(p);

                //add to boundary
                if (Settings.GetInstance().PlotGridTextShow && gis2D != Geometry.Null)
                {
                    string gridtext = y.ToString(format);
                    double textWidth = (textHeight + spaceBetweenChars) * gridtext.Length;

                    // left bottom box
                    SPoint3D label1 = new SPoint3D(gis2D.Bounds().Lowest.X, y + textHeight / 2, zValue);
                    // The shell box spans the clipped X extent, from half a text height above y to
                    // half below.
                    SPoint3D label2 = new SPoint3D(gis2D.Bounds().Highest.X, label1.Y, zValue);
                    SPoint3D label3 = new SPoint3D(label2.X, label2.Y - textHeight, zValue);
                    SPoint3D label4 = new SPoint3D(label1.X, label3.Y, zValue);
                    LineString lgis = new LineStringZ(label1, label2, label3, label4).Project2D() as LineString;
                    if (lgis.SignedArea() < 0) lgis.Reverse();
                    l3d.Add(lgis);

                    // left top box
                    label1 = new SPoint3D(gis2D.Bounds().Lowest.X, y + textHeight / 2, zValue);
                    // The left label box runs textWidth to the right from the lowest clipped X,
                    // and is oriented as a hole.
                    label2 = new SPoint3D(label1.X + textWidth, label1.Y, zValue);
                    label3 = new SPoint3D(label2.X, label2.Y - textHeight, zValue);
                    label4 = new SPoint3D(label1.X, label3.Y, zValue);
                    lgis = new LineStringZ(label1, label2, label3, label4).Project2D() as LineString;
                    if (lgis.SignedArea() > 0) lgis.Reverse();
                    l3d.Add(lgis);

                    // Horizontal labels use the identity transform, and no character spacing is
                    // set on them.
                    IGraphicElement tb1 = g.CreateTextElement(label1, gridtext, cad27);
                    tb1.Layer = layer;
                    tb1.Color = textColour;
                    tb1.TextAlignment = TextAlignment.Left;
                    tb1.TextHeight = textHeight;
                    tb1.TextWidth = textHeight;
                    g.AddElement(tb1);
                    tb1.Dispose();

                    //right bottom box
                    label1 = new SPoint3D(gis2D.Bounds().Highest.X - textWidth, y + textHeight / 2, zValue);
                    // The right label box ends at the highest clipped X, so the text finishes at
                    // the end of the line.
                    label2 = new SPoint3D(label1.X + textWidth, label1.Y, zValue);
                    label3 = new SPoint3D(label2.X, label2.Y - textHeight, zValue);
                    label4 = new SPoint3D(label1.X, label3.Y, zValue);
                    lgis = new LineStringZ(label1, label2, label3, label4).Project2D() as LineString;
                    if (lgis.SignedArea() > 0) lgis.Reverse();
                    l3d.Add(lgis);

                    tb1 = g.CreateTextElement(label1, gridtext, cad27);
                    tb1.Layer = layer;
                    tb1.Color = textColour;
                    tb1.TextAlignment = TextAlignment.Left;
                    tb1.TextHeight = textHeight;
                    tb1.TextWidth = textHeight;
                    g.AddElement(tb1);
                    tb1.Dispose();
                }

                //subtract excluded areas
                if (l3d.Count > 0)
                {
                    // Cuts the label gaps out of the horizontal line, as for the vertical lines.
                    Polygon polygon = new Polygon(l3d.ToArray());
                    gis2D = gis2D.Intersection(polygon);
                }

                IGraphicElement gel = g.CreateElement(gis2D, null);
                if (gel != null)
                {
                    gel.Layer = layer;
                    gel.Color = gridColour;
                    g.AddElement(gel);
                    gel.Dispose();
                }
                y += yinterval;
            }

            // Redraws only once, after all the elements are added, using the view stored in
            // Settings.
            g.Refresh(Settings.GetInstance().ActiveView);
        }

        private void textCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The format, size and colour only matter when labels are shown, so they are enabled
            // only while the box is ticked.
            if (this.textCheckBox.Checked)
            {
                this.textFormatTextBox.Enabled = true;
                this.textSizeNumericUpDown.Enabled = true;
                this.textColourColorEdit.Enabled = true;
            }
            else
            {
                this.textFormatTextBox.Enabled = false;
                this.textSizeNumericUpDown.Enabled = false;
                this.textColourColorEdit.Enabled = false;
            }
        }
    }
}
