/*
 * Plots survey pegs selected in a grid onto graphic layers, and prints survey jobs through Word
 * templates. PlotPegs reads each selected row, resolves plot parameters from the peg type, and
 * resolves their layers with GetGraphicsLayer into the Tag fields. It then moves the peg into
 * design coordinates and draws circles, a dot and optional left and right annotation blocks
 * through AddLabels and AddLeftLabels. Printing goes from PrintPegJobFromRow, which parses the
 * stored job XML, to PrintPegJob, which picks a template by job type, and then to a modal preview
 * form. InitJob stamps a new job with its creation time, surveyor and projection.
 */
namespace BrireLix.Survey.MineModeller
{
    using Spatial;
    using MineModellerDAL;
    using MineModellerBLL;
    using MineModellerGAL;
    using MineModellerSurveyCalcs;
    using TemplateManager;
    using DevExpress.XtraGrid.Views.Grid;
    using Syncfusion.DocIO.DLS;
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;

    /// <summary>
    /// Provides static functions used by IEditContainer implementations.
    /// </summary>
    public static partial class IEditContainerFunctions
    {
        /// <summary>
        /// Returns the layer whose name matches layerName, ignoring case, and creates it if none
        /// matches, so the caller always gets a layer back.
        /// </summary>
        public static IGraphicLayer GetGraphicsLayer(this IGraphics graphics, string layerName)
        {
            IGraphicLayer layer = null;

            for (int i = 0; i < graphics.Layers.Count; i++)
            {
                // The first match wins if several layers differ only in case.
                if (string.Compare(graphics.Layers[i].Name, layerName, true) == 0)
                {
                    layer = graphics.Layers[i];                    
                    break;
                }
            }

            if (layer == null)
            {
                layer = graphics.Layers.AddLayer(layerName);                
            }

            // Visibility indices 0 to 7 are switched on for found and newly created layers alike.
            // A layer that was hidden is therefore shown again each time it is looked up here.
            for (int i = 0; i < 8; i++)
                layer.SetVisibility(i, true);
            return layer;
        }

        /// <summary>
        /// Plots selected pegs in grid view.
        /// </summary>
        public static void PlotPegs(GridView gridView, IEditContainer container, PegPlotTypeParameters pars=null)
        {
            // With no selection the method returns before any status message or progress update.
            int[] rows = gridView.GetSelectedRows();
            if (rows == null || rows.Length == 0)
            {
                MessageBox.Show("Please select one or more pegs from the grid before plotting", "Select Peg(s)", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            container.StatusMsg("Plotting Started");
            // The transform may be null, in which case peg coordinates are plotted unchanged.
            CoordinateTransformation pegToDesignTransform = container.PegToDesignTransform;
            int cnt = 0;

            double symSize;
            MineModellerGAL.IGraphicLayer layer = null;
            DialogResult res;
            double ang = 0;
            
            // Non-admin users skip pegs that are not approved, and skipped pegs are not counted in
            // the final total.
            bool isAdmn = container.IsAdmin(null);
            Dictionary<string, PegPlotTypeParameters> pegPlotSets = new Dictionary<string, PegPlotTypeParameters>();

            for (int i = 0; i < rows.Length; i++)
            {
                SPoint3D pt = SPoint3D.Null;
                object row = gridView.GetRow(rows[i]);

                PolarPegItem pegItem = row as PolarPegItem;

                MineModellerData.PegRow pegRow = null;
                if (row is System.Data.DataRowView)
                {
                    pegRow = (row as System.Data.DataRowView).Row as MineModellerData.PegRow;
                    if (!isAdmn && !container.IsPegApproved(pegRow))
                        continue;

                    // Both a missing peg type row and an empty parameter string trigger the
                    // prompt. Cancel ends the whole run without the final status or refresh, No
                    // skips only this peg, and Yes opens the parameter editor and aborts the run
                    // if it returns false.
                    if (string.IsNullOrEmpty(pegRow.PegTypeRow?.PegTypePlotPars))
                    {
                        res = MessageBox.Show("No plot parameters found for peg type." + System.Environment.NewLine + "Do you want to set them now?", container.AppName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                        if (res == DialogResult.Cancel)
                            return;
                        if (res == DialogResult.No)
                            continue;
                        if (res == DialogResult.Yes && !SetPegTypePlotPars(pegRow.PegTypeRow, container))
                            return;
                    }

                    // When the lookup misses, the out argument is reset to null and then replaced
                    // by freshly deserialized parameters.
                    if (!pegPlotSets.TryGetValue(pegRow.PegTypeRow.PegTypePlotPars, out pars))
                    {
                        pars = PegPlotTypeParameters.Deserialize(pegRow.PegTypeRow.PegTypePlotPars);
                        // Pegs whose parameters fail to deserialize or name a blank layer are
                        // skipped.
                        if (pars == null || string.IsNullOrEmpty(pars.Layer.Trim()))
                            continue;

                        // Tag holds the resolved IGraphicLayer. Columns with a blank layer name
                        // inherit the main layer, and the others get their own layer, which is
                        // created if needed.
                        pars.Tag = GetGraphicsLayer(container.Graphics, pars.Layer);
                        foreach (PegPlotTypeParameters.ColumnData col in pars.LeftColumns)
                        {
                            if (string.IsNullOrWhiteSpace(col.Layer))
                                col.Tag = pars.Tag;
                            else
                                col.Tag = GetGraphicsLayer(container.Graphics, col.Layer);
                        }
                        foreach (PegPlotTypeParameters.ColumnData col in pars.RightColumns)
                        {
                            if (string.IsNullOrWhiteSpace(col.Layer))
                                col.Tag = pars.Tag;
                            else
                                col.Tag = GetGraphicsLayer(container.Graphics, col.Layer);
                        }                            
                    }
                }


                // For PolarPegItem rows a peg row is built from the new peg. The parameters are
                // not set for these rows in this loop, so they must come from the pars argument or
                // from an earlier row.
                if (pegItem != null)
                {
                    pegRow = new PegServices(container.Data, container.GetDAL())
                        .GetPegRowFromPeg(pegItem.NewPeg);
                }

                // Layer and colour values are stored as ARGB integers and converted here.
                layer = pars.Tag as MineModellerGAL.IGraphicLayer;
                Color lineColour = Color.FromArgb(pars.LayerColour);
                Color leftColour = Color.FromArgb(pars.LeftAnnoColour);
                Color rightColour = Color.FromArgb(pars.RightAnnoColour);
                symSize = pars.SymbolSize;


                // Database coordinates take precedence, and the item's new survey coordinates are
                // used only when no peg row exists.
                if (pegRow != null)
                    pt = new SPoint3D(pegRow.X, pegRow.Y, pegRow.Z);
                else if (pegItem != null)
                    pt = new SPoint3D(pegItem.NewSX.Value, pegItem.NewSY.Value, pegItem.NewZ.Value);

                // The transform runs before the floor substitution below, so a floor elevation
                // replaces the transformed Z without being transformed itself.
                if (pegToDesignTransform != null) 
                    pt = pegToDesignTransform.Transform3D(pt);

                // If no floor elevation is recorded, the peg keeps its surveyed or transformed Z.
                if (pars.PlotAtFloorElevation)
                {
                    if (pegRow != null && !pegRow.IsFloorElevationNull())
                        pt.Z = pegRow.FloorElevation;
                    else if(pegItem != null && pegItem.NewFloor != null)
                        pt.Z = pegItem.NewFloor.Value;
                }

                    // NumCircles of 1 or more draws an outer circle of radius SymbolSize.
                    if (pars.NumCircles >= 1)
                    {
                        var circle = CreateCircle(pt.X, pt.Y, pt.Z, symSize);
                        var element = container.Graphics.CreateElement(circle, null);
                        element.Layer = layer;
                        element.Color = lineColour;
                        element.Width = (float)pars.CircleThickness;
                        container.Graphics.AddElement(element); element.Dispose();
                    }

                    // A second, inner circle is drawn at two-thirds of the radius. For example,
                    // SymbolSize 3 gives an inner radius of 1.9998.
                    if (pars.NumCircles == 2)
                    {
                        var circle = CreateCircle(pt.X, pt.Y, pt.Z, symSize * 0.6666);
                        var element = container.Graphics.CreateElement(circle, null);
                        element.Layer = layer;
                        element.Color = lineColour;
                        element.Width = (float)pars.CircleThickness;
                        container.Graphics.AddElement(element); element.Dispose();
                    }

                    // The dot is a zero-length line from the peg to itself, and its visible size
                    // comes only from DotThickness.
                    SPoint3D pt1 = pt;
                    SPoint3D pt2 = pt;
                    var line = new LineStringZ(new SPoint3D[] { pt1, pt2 });

                    var elementDot = container.Graphics.CreateElement(line);

                    elementDot.Layer = layer;
                    elementDot.Color = lineColour;
                    elementDot.Width = (float)pars.DotThickness;

                    container.Graphics.AddElement(elementDot);
                    elementDot.Dispose();

                    // Annotations need a peg row, because label values are read from its columns.
                    if (pegRow != null)
                    {
                        // Do annotations.
                        double txtSize = pars.AnnotationTextSize;
                        // The inverse of the active view transform maps offsets laid out in view
                        // space into model space, so labels keep their screen layout however the
                        // view is rotated.
                        AffineTransform reverse = container.Graphics.ViewTransform(Properties.Settings.GetInstance().ActiveView).Inverse();

                        if (pars.RightColumns.Count > 0)
                        {
                            AddLabels(container, ang, pegRow, pars, layer, rightColour, txtSize,  pt1, reverse);
                        }

                        if (pars.LeftColumns.Count > 0)
                        {
                            AddLeftLabels(container, ang, pegRow, pars, layer, leftColour, txtSize, pt1, reverse);
                        }
                    }                    
                    // Progress is reported on every tenth row. For example, with 50 rows it
                    // reports 0, 20, 40, 60 and 80 percent, then 100 after the loop.
                    if (i % 10 == 0) //update the progress bar
                        container.SetProgressPercentage(i * 100 / rows.Length);                    
                    cnt++;
            }

            container.SetProgressPercentage(100);
            container.StatusMsg("Plotting Completed; " + cnt.ToString() + " Pegs Plotted.");
            // The active view is refreshed once, after all elements have been added.
            container.Graphics.Refresh(Properties.Settings.GetInstance().ActiveView);
        }

        /// <summary>
        /// Draws the right-hand label stack at twice the text size to the right of the peg, and can
        /// draw a box around it. The ang argument is used as the spacing between characters.
        /// </summary>
        private static void AddLabels(IEditContainer container, double ang, MineModellerData.PegRow pegRow, PegPlotTypeParameters pars, MineModellerGAL.IGraphicLayer layer,  Color rightColour, double txtSize, SPoint3D pt1, AffineTransform reverse)
        {
            IGraphicElement element;
            object val;
            // Lines are 1.5 text heights apart, and top is half the stack height, which centres
            // the stack vertically on the peg. For example, text size 2 with 3 columns gives top
            // 4.5 and lines at 4.5, 1.5 and -1.5.
            double top = (txtSize * 1.5 * pars.RightColumns.Count)/ 2.0;
            double strLength = 0;
            for (int j = 0; j < pars.RightColumns.Count; j++)
            {
                // The pseudo-column "Height" is computed as Z minus floor elevation to three
                // decimals, and is empty when no floor is recorded.
                if (string.Compare(pars.RightColumns[j].Name, "Height", true) == 0)
                {
                    if (pegRow.IsFloorElevationNull())
                        val = string.Empty;
                    else
                        val = (pegRow.Z - pegRow.FloorElevation).ToString("f3");
                }
                else
                    val = pegRow[pars.RightColumns[j].Name];
                // Null and DBNull values become empty strings, so they are treated as blank.
                if (val == null || val == System.DBNull.Value)
                    val = string.Empty;
                // Floating-point and decimal values are shown to three decimals, and other types
                // use their own ToString.
                if(val.GetType() == typeof(double) || val.GetType() == typeof(float) || val.GetType() == typeof(decimal))
                    val = Convert.ToDouble(val).ToString("f3");
                string str = val.ToString().Trim();
                // Blank values draw nothing but keep their line position, because the y offset
                // uses the column index j.
                if (!string.IsNullOrWhiteSpace(str))
                {  
                    strLength = Math.Max(strLength, str.Length);
                    
                    SPoint3D txtPos = new SPoint3D();
                    txtPos = reverse.Apply(new SPoint3D((txtSize * 2), top - (txtSize * 1.5) * (j), 0));
                    element = container.Graphics.CreateTextElement(pt1 + txtPos, str, reverse);
                    element.FontFamily = pars.FontFamily;
                    element.Layer = pars.RightColumns[j].Tag as IGraphicLayer;
                    element.Color = rightColour;                    
                    element.TextHeight = txtSize;
                    element.TextWidth = txtSize;                                        
                    element.InterCharacterSpacing = ang;                    
                    element.TextAlignment = TextAlignment.LeftBottom;
                    container.Graphics.AddElement(element);
                    element.Dispose();
                }
            }
            // The box width is estimated as character count times (text size + spacing), since
            // real glyph widths are not measured.
            strLength = strLength * (txtSize+ang);
            // The box is drawn only when enabled and at least one value was non-empty.
            if (pars.RightBorder && strLength > 0)
            {
                // The box runs from 1.5 text heights right of the peg to one text height past the
                // estimated text width. Its top is raised and its bottom lowered by half a text
                // height, and a fifth point repeats the first to close the outline.
                top += txtSize/2;
                LineStringZ line = new LineStringZ();

                line.Add(pt1 + 
                    reverse.Apply(new SPoint3D(txtSize * 1.5, top, 0)));
                line.Add(pt1 + 
                    reverse.Apply( new SPoint3D(txtSize * 1.5 + strLength + txtSize, top , 0)));
                line.Add(pt1 + 
                    reverse.Apply(new SPoint3D(txtSize * 1.5 + strLength + txtSize, top - pars.RightColumns.Count * (txtSize * 1.5) - txtSize / 2 , 0)));
                line.Add(pt1 + 
                    reverse.Apply(new SPoint3D(txtSize*1.5, top - pars.RightColumns.Count * (txtSize * 1.5) - txtSize / 2, 0)));
                line.Add(pt1 + 
                    reverse.Apply(new SPoint3D(txtSize*1.5, top, 0)));
                element = container.Graphics.CreateElement(line);

                // The border goes on the main layer, even when the columns use other layers.
                element.Layer = layer;
                element.Color = rightColour;

                container.Graphics.AddElement(element);
                element.Dispose();
            }
        }

        /// <summary>
        /// Draws the left-hand label stack so that its box ends to the left of the peg. It needs
        /// two passes, because the horizontal offset depends on the longest value, which is known
        /// only after every column has been read.
        /// </summary>
        private static void AddLeftLabels(IEditContainer container, double ang, MineModellerData.PegRow pegRow, PegPlotTypeParameters pars, MineModellerGAL.IGraphicLayer layer, Color leftColour, double txtSize, SPoint3D pt1, AffineTransform reverse)
        {
            IGraphicElement element;
            object val;
            double top = (txtSize * 1.5 * pars.LeftColumns.Count) / 2.0;
            double strLength = 0;
            double offset = 0;
            List<string> strgs = new List<string>();
            for (int j = 0; j < pars.LeftColumns.Count; j++)
            {
                if (string.Compare(pars.LeftColumns[j].Name, "Height", true) == 0)
                {
                    if (pegRow.IsFloorElevationNull())
                        val = string.Empty;
                    else
                        val = (pegRow.Z - pegRow.FloorElevation).ToString("f3");
                }
                else
                    val = pegRow[pars.LeftColumns[j].Name];
                if (val == null || val == System.DBNull.Value)
                    val = string.Empty;
                if (val.GetType() == typeof(double) || val.GetType() == typeof(float) || val.GetType() == typeof(decimal))
                    val = Convert.ToDouble(val).ToString("f3");
                string str = val.ToString().Trim();
                // Empty strings are kept in strgs so that the indices stay aligned with
                // LeftColumns for the drawing pass.
                strLength = Math.Max(strLength, str.Length);
                strgs.Add(str);               
            }
            // If every value is empty, no text and no border are drawn.
            if(strLength > 0)
            {
                strLength = strLength * (txtSize + ang);
                // Text starts at minus (width + 2 text heights). For example, 5 characters, text
                // size 2 and spacing 0 give width 10 and a start at x = -14.
                offset = strLength + txtSize * 2;

                for (int j = 0; j < pars.LeftColumns.Count; j++)
                {
                    var str = strgs[j];
                    // Blank entries leave a gap at their line position, as on the right side.
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        SPoint3D txtPos = new SPoint3D();
                        txtPos = reverse.Apply(new SPoint3D(- offset, top-(txtSize * 1.5) * j, 0));
                        element = container.Graphics.CreateTextElement( pt1 + txtPos, str, reverse);
                        element.FontFamily = pars.FontFamily;
                        element.Layer = pars.LeftColumns[j].Tag as IGraphicLayer;
                        element.Color = leftColour;
                        element.TextHeight = txtSize;
                        element.TextWidth = txtSize;
                        element.InterCharacterSpacing = ang;                        
                        element.TextAlignment = TextAlignment.LeftBottom;
                        container.Graphics.AddElement(element);
                        element.Dispose();
                    }
                }
                if (pars.LeftBorder)
                {
                    // The box starts half a text height further left than the text and spans width
                    // plus one text height. With the example above it runs from x = -15 to x = -3.
                    offset += txtSize / 2;
                    top += txtSize/2;
                    LineStringZ line0 = new LineStringZ();
                    line0.Add(pt1 + 
                        reverse.Apply(new SPoint3D(-offset, top, 0)));
                    line0.Add(pt1 + 
                        reverse.Apply(new SPoint3D(-offset + strLength + txtSize, top, 0)));
                    line0.Add(pt1 + 
                        reverse.Apply(new SPoint3D(-offset + strLength + txtSize, top - pars.LeftColumns.Count * (txtSize * 1.5) - txtSize / 2, 0)));
                    line0.Add(pt1 + 
                        reverse.Apply(new SPoint3D(-offset, top - pars.LeftColumns.Count * (txtSize * 1.5) - txtSize / 2, 0)));
                    line0.Add(pt1 + 
                        reverse.Apply(new SPoint3D(-offset, top, 0)));
                    element = container.Graphics.CreateElement(line0);

                    element.Layer = layer;
                    element.Color = leftColour;

                    container.Graphics.AddElement(element);
                    element.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns a geometry consisting of a circle centred on the plot point.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        /// <param name="z">Z coordinate.</param>
        /// <param name="Height">Radius of the circle.</param>
        /// <returns></returns>
        private static Geometry CreateCircle(double x, double y, double z, double Height)
        {
            // Two equal axes along X and Y make the full 0 to 2π arc a circle in the horizontal
            // plane at height z.
            return new ArcZ(
                        new SPoint3D(x, y, z),
                        new SPoint3D(Height, 0, 0),
                        new SPoint3D(0, Height, 0),
                        0,
                        2 * Math.PI,
                        false
                        );
        }

        /// <summary>
        /// Overwrites any existing creation time, surveyor and projection. The creation time is
        /// local time, and the surveyor is the full name of the logged-in user.
        /// </summary>
        public static void InitJob(SurveyJob job, IEditContainer container)
        {
            job.DateCreated = DateTime.Now;
            job.Surveyor = frmLogin.CurrentFullUserName();
            job.ProjectionWKT = container.CurrentGroupProjectionWKT;
        }

        public static void PrintJobAsRtf(string templateName, SurveyJob job, string description, IEditContainer container, Control parent)
        {
            // A null document means the named template could not be loaded, and the user is told
            // instead.
            WordDocument doc = TemplateFunctions.GetTemplate(container, templateName);
            if (doc != null)
            {
                var filler = new TemplateFiller(doc);
                frmPreview frm = new frmPreview();
                frm.Text = description;
                // The filled template is rendered to RTF and shown in a modal preview. The form is
                // disposed once the dialog closes.
                frm.RtfData = filler.GetRtfText(job);
                frm.ShowDialog(parent);
                frm.Dispose();
            }
            else
            {
                MessageBox.Show("Print template file not found for peg job type '" + job.Type +
                    "'\r\nTemplate file can be added in Edit Templates dialog.",
                    "Template File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void PrintJobAsWordDoc(SurveyJob job, IEditContainer container, string templateName, string printPageTitle, Control parent)
        {
            WordDocument doc = TemplateFunctions.GetTemplate(container, templateName);
            if (doc != null)
            {
                var filler = new TemplateFiller(doc);
                frmPreview frm = new frmPreview();
                frm.Text = printPageTitle;
                // The stream stays open until the modal preview closes and is disposed only after
                // that.
                MemoryStream stream = new MemoryStream();
                // The filled document is saved in binary .doc format for the preview to load.
                filler.GetDocument(job).Save(stream, Syncfusion.DocIO.FormatType.Doc);
                frm.LoadWordDocument(stream);
                frm.ShowDialog(parent);
                frm.Dispose();
                stream.Dispose();
            }
            else
            {
                MessageBox.Show("Print template file not found for peg job type '" + job.Type +
                    "'\r\nTemplate file can be added in Edit Templates dialog.",
                    "Template File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void PrintPegJob(SurveyJob job, IEditContainer container, Control parent)
        {
            try
            {
                // A null job or a job without a type returns silently, with no message.
                if (job != null && job.Type != null)
                {
                    // Template names are looked up by the lower-cased job type.
                    string templateName = TemplateFunctions.GetPegJobTemplateName(job.Type.ToLower());
                    if (string.IsNullOrEmpty(templateName))
                    {
                        MessageBox.Show("Warning:  No template found for peg job type '" + job.Type +
                            "'\r\nCan not print peg job.", "Template Not Found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }

                    // Button jobs get the current error tolerances before filling, so the printout
                    // reflects the present settings. Each of the two type checks runs on its own.
                    if (job is SingleSetupButtonJob singleJob)
                        singleJob.Tolerances = container.GetErrorTolerances();
                    if (job is DoubleSetupButtonJob doubleJob)
                        doubleJob.Tolerances = container.GetErrorTolerances();

                    // The preview title combines the job description with its creation date in
                    // short date form.
                    PrintJobAsWordDoc(job, container, templateName, job.Description + " from " + job.DateCreated.ToShortDateString(), parent);
                }
            }
            catch (Exception e)
            {
                // Any failure while filling or previewing is reported in a message box and not
                // rethrown.
                MessageBox.Show("Error Printing Peg Job" + System.Environment.NewLine +
                    "Message: " + e.Message, "Error Printing Job", MessageBoxButtons.OK, MessageBoxIcon.Error);  
            }
        }

        public static void PrintPegJobFromRow(MineModellerData.PegJobRow pjr, IEditContainer container, Control parent)
        {
            // Rows missing a job type or job data are rejected before any parsing.
            if (pjr.JobType == null || pjr.JobData == null)
            {
                MessageBox.Show("Warning:  Peg job data is not valid to print peg job", "Job Data Missing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            SurveyJob job = null;
            try
            {
                // Parse errors are reported, job stays null, and nothing is printed.
                job = SurveyJob.FromXmlString(pjr.JobData);
            }
            catch (Exception e)
            {
                job = null;
                MessageBox.Show("Error Fetching Peg Job" + System.Environment.NewLine +
                    "Message: " + e.Message, "Error Printing Job", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (job != null)
                PrintPegJob(job, container, parent);
        }
    }
}
