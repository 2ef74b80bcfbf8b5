/*
 * Provides an editor panel where the user picks three points in a graphics view to lay out a
 * rectangular pillar grid, sees a live preview of it, and on Create turns selected survey points
 * inside each grid cell into pillar outlines. Picking works as a small state machine: pickState
 * counts confirmed points, hover events overwrite the next slot of pickedPoints so the preview
 * follows the cursor, and the third pick turns picking off. BuildPillarGeometry returns the
 * preview line and also stores rowStep, roadwayStep and rowCount, which GetPillarRings then reads
 * to yield one cell polygon at a time. Box values, the keep-points flag and the colour are read
 * from Settings in the constructor and written back only after a successful create.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BrireLix.Spatial;

using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModeller.Properties;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// The container must be supplied through SetContainer before Close, a pick or a button handler
    /// runs, because all of them except ClearCurrentEditor use editContainer without a null check.
    /// </summary>
    public class ucMakePillars : UserControl, IEditorDocument
    {

        private IEditContainer editContainer;

        /// <summary>
        /// It reaches 3 after the third pick, and it is also the index that the next picked or
        /// hovered point is written to.
        /// </summary>
        private int pickState;                           // 0 = nothing, 1=axis pt 1, 2=axis pt 2, 3= Pillar Dim Pt

        /// <summary>
        /// The single element drawn as the preview; null until the first RefreshPreview and again
        /// after RemovePreview.
        /// </summary>
        private IGraphicElement previewElement;

        /// <summary>
        /// Slots 0 and 1 are the axis ends and slot 2 sets the grid width; the slot at pickState
        /// holds the hovered position until it is picked.
        /// </summary>
        private SPoint3D[] pickedPoints = new SPoint3D[3];
        /// <summary>
        /// Written by BuildPillarGeometry and read only when OnCreatePillars builds its bounding
        /// box.
        /// </summary>
        private SPoint3D[] ringCorners = new SPoint3D[2];
        /// <summary>
        /// rowStep, roadwayStep and rowCount are left by the last BuildPillarGeometry call that got
        /// past its early returns; rowCount is 0 before the first full build, so no rings are
        /// yielded then.
        /// </summary>
        private SPoint3D rowStep;
        private SPoint3D roadwayStep;
        private int rowCount;

        private IContainer components;
        private Label titleLabel;
        private Button closeButton;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem pointsMenuItem;
        private ToolStripMenuItem clearMenuItem;
        private ToolStripSeparator menuSeparator;
        private ToolStripMenuItem sortMenuItem;
        private ToolStripMenuItem ascendingMenuItem;
        private ToolStripMenuItem descendingMenuItem;
        private ToolStripMenuItem resetMenuItem;
        private Label roadwayCountLabel;
        private NumericUpDown roadwayCountBox;
        private Label centerToCenterLabel;
        private NumericUpDown centerToCenterBox;
        private CheckBox pickModeCheck;
        private Button createButton;
        private CheckBox keepPointsCheck;
        private PictureBox statusImage;
        private Button colourButton;
        private Label colourLabel;
        private CheckBox makePolygonCheck;


        public ucMakePillars()
        {
            InitializeComponents();

            // NumericUpDown throws ArgumentOutOfRangeException when Value is outside
            // Minimum..Maximum, so the stored spacing and roadway count must lie between 1 and the
            // control's default maximum of 100.
            centerToCenterBox.Value = (decimal)Settings.GetInstance().PillarsCenterToCenter;
            roadwayCountBox.Value = (decimal)Settings.GetInstance().PillarsNumRoadways;

            keepPointsCheck.Checked = Settings.GetInstance().KeepPointsAfterPillarCreation;
            colourButton.BackColor = Settings.GetInstance().PillarGridColour;

        }

        private void OnCloseClicked(object sender, EventArgs e)
        {
            ClearCurrentEditor();
          
        }

        private void ClearCurrentEditor()
        {
          
           
            // Without a container the call does nothing.
            if ( editContainer != null )
                {
                editContainer.SetCurrentEditor(null);
                }
                
        }

        #region IEditorDocument Members


   


        public void SetContainer(IEditContainer ic)
        {
            editContainer = ic;
        }

        public bool Close()
        {
            // Passing an empty name and null handlers detaches the pick and hover callbacks before
            // the preview is removed; otherwise a later hover would re-add a preview through
            // RefreshPreview.
            editContainer.Graphics.EnablePointEvents(string.Empty, null, null);

            RemovePreview();

            return true;
        }

        /// <summary>
        /// Returns true without storing anything; settings are written only by SaveSettings after a
        /// successful create.
        /// </summary>
        public bool Save()
        {
            return true;
        }



        public bool CanClose()
        {
            return true;
        }



        public void Print()
        {
        }


        /// <summary>
        /// Returns the preview geometry for the current pick stage, and once three points exist it
        /// also recomputes ringCorners, rowCount, rowStep and roadwayStep as a side effect.
        /// </summary>
        private Geometry BuildPillarGeometry()
        {
            // With no point picked, the line repeats the hovered point, so the preview shows only
            // the cursor position.
            if (pickState == 0)
            {
                return new LineStringZ(new SPoint3D[] {pickedPoints[0], pickedPoints[0]});
            }

            // With one point picked, the preview is a line from it to the hovered second point.
            if (pickState == 1)
            {
                return new LineStringZ(new SPoint3D[] {pickedPoints[0], pickedPoints[1]});
            }

    

            LineStringZ ls;

            SPoint3D per;
            double d;
            int i;

            // create the main
            SPoint3D axis = pickedPoints[1] - pickedPoints[0];
            // Crossing the axis with the vertical gives a horizontal vector at right angles to the
            // axis, so the grid lies in plan whatever the axis slope.
            per = axis.Cross(new SPoint3D(0 , 0, 1)).Normalize();

            // d is how far the third point lies from the axis line, measured along per; a negative
            // value means it lies on the other side, so per is flipped toward it and d made
            // positive.
            d = per.Dot(pickedPoints[2] - pickedPoints[1]);
            if (d < 0)
            {
                per = per * -1.0d;
                d = -d;
            }

            ringCorners[0] = pickedPoints[0] + (per * d * 2);
            ringCorners[1] = pickedPoints[1] + (per * d * 2);

            // Worked example: with spacing 10 and d 25, rowCount = ceil(2.5) = 3, and d then
            // becomes 30, so the grid fully covers the third point.
            rowCount = (int)Math.Ceiling(d / (double)centerToCenterBox.Value);

            d = rowCount * (double)centerToCenterBox.Value;

            rowStep = per * (double)centerToCenterBox.Value;
            // Each roadway cell spans an equal share of the axis; the box's Minimum of 1 keeps
            // this divisor non-zero.
            roadwayStep = axis / (double)(int)roadwayCountBox.Value;


            // The polyline starts along the axis and then snakes through the grid, so a single
            // LineStringZ draws every grid line.
            ls = new LineStringZ(new SPoint3D[] { pickedPoints[0], pickedPoints[1] });


            double a = -1.0d;
            // Each pass steps one spacing sideways and then runs the full axis length back the
            // other way; with rowCount 2 the path goes p1, p1+step, p0+step, p0+2·step, p1+2·step.
            for (i = 0; i < rowCount; i++)
            {
                ls.Add(ls[ls.VertexCount - 1] + (per *
                    (double)centerToCenterBox.Value));

                ls.Add(ls[ls.VertexCount - 1] + (axis * a));

                // After the loop, a points from the axis end the path finished on toward the other
                // end, and the next loop reuses it.
                a = -a;
            }

            // This pass draws roadwayCount + 1 lines across the full rounded width d, alternately
            // toward and away from the axis, with a one-roadway step along the axis between them;
            // for 2 roadways that is three crossing lines and two steps.
            double b = -1.0d;
            for (i = 0; i <= (int)roadwayCountBox.Value; i++)
            {
                ls.Add(ls[ls.VertexCount - 1] + (per * d * b));

                if (i < (int)roadwayCountBox.Value)
                {
                    ls.Add(ls[ls.VertexCount - 1] + (axis * a / (int)roadwayCountBox.Value));
                }

                b = -b;
            }

            return ls;
        }

        /// <summary>
        /// Rebuilds the whole preview on every call: the first call adds the element, and later
        /// calls swap it in place and dispose the old one, so only one preview exists.
        /// </summary>
        private void RefreshPreview()
        {
            Geometry g = BuildPillarGeometry();
            // The null second argument is the layer; created pillars pass the active layer here
            // instead.
            IGraphicElement ge = editContainer.Graphics.CreateElement(g, null);

            // The colour is read on every call, so a new colour shows at the next hover or pick.
            ge.Color = colourButton.BackColor;

            if (previewElement == null)
            {
                previewElement = ge;
                editContainer.Graphics.AddElement(previewElement);

            }
            else
            {
                editContainer.Graphics.ReplaceElement(previewElement, ge);
                previewElement.Dispose();
                previewElement = ge;
            }

            editContainer.Graphics.Refresh(Settings.GetInstance().ActiveView);
        }


        /// <summary>
        /// Yields one rectangle for each grid cell, row by row and then roadway by roadway. It first
        /// rebuilds the steps and row count from the picks and the current box values.
        /// </summary>
        private IEnumerable<Geometry> GetPillarRings()
        {
            // This has that effect only when pickState is at least 2; at lower stages the early
            // returns leave the fields from an earlier grid.
            BuildPillarGeometry();
            int roadwayCount = (int)roadwayCountBox.Value;

            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < roadwayCount; j++)
                {
                    // one grid cell between two crosscuts and two roadways
                    SPoint3D corner = pickedPoints[0] + (rowStep * i) + (roadwayStep * j);

                    // The corners run along the roadway, across one row and back, and the first
                    // corner is repeated to close the ring; for i = 1 and j = 0 the cell starts at
                    // pickedPoints[0] + rowStep.
                    LineStringZ ring = new LineStringZ(new SPoint3D[]
                    {
                        corner,
                        corner + roadwayStep,
                        corner + roadwayStep + rowStep,
                        corner + rowStep,
                        corner
                    });

                    yield return new PolygonZ(new LineStringZ[] { ring });
                }
            }
        }


        private void OnPointPicked(IGraphics source, PointEventArgs e)
        {


            // The picked point overwrites the hovered position in the same slot, then pickState
            // advances so later hovers fill the next slot.
            pickedPoints[pickState] = new SPoint3D(e.X, e.Y, e.Z);
            pickState++;

            RefreshPreview();

            // Unchecking raises CheckedChanged, whose handler detaches the point callbacks; this
            // must happen after the third pick because OnPointHovered would otherwise index
            // pickedPoints with 3, past its end.
            if (pickState > 2)
            {
                pickModeCheck.Checked = false;
                return;
            }

            // The status image is swapped to show which point is asked for next.
            if (pickState == 2)
            {
                statusImage.Image = ImageResources.GetBitmap57();
            

            }
            else if (pickState == 1)
            {
                statusImage.Image = ImageResources.GetBitmap56();


            }
         
        }

        private void OnPointHovered(IGraphics source, PointEventArgs e)
        {
            // Writes into the slot of the next pick, so the preview follows the cursor until a
            // click fixes that point.
            pickedPoints[pickState] = new SPoint3D(e.X, e.Y, e.Z);
            

             RefreshPreview();
          
        }


        private void OnPickModeChanged(object sender, EventArgs e)
        {
            if (pickModeCheck.Checked)
            {
                // Restarting at 0 discards earlier picks; the first preview uses whatever
                // pickedPoints[0] still holds until a hover replaces it.
                pickState = 0;


                RefreshPreview();
                editContainer.Graphics.EnablePointEvents("Pillar Generator", OnPointPicked, OnPointHovered);

                statusImage.Image = ImageResources.GetBitmap55();

            }
            else
            {
                // Turning picking off leaves pickState and the preview as they are, so Create can
                // still use a finished grid.
                editContainer.Graphics.EnablePointEvents(string.Empty, null, null);

                statusImage.Image = ImageResources.GetBitmap54();



            }

        }


        /// <summary>
        /// Stores the current control values through the shared Settings instance and saves them;
        /// it is called only at the end of a successful create.
        /// </summary>
        private void SaveSettings()
        {
            Settings.GetInstance().PillarsCenterToCenter = (double)centerToCenterBox.Value;
            Settings.GetInstance().PillarsNumRoadways = (int)roadwayCountBox.Value;
            Settings.GetInstance().KeepPointsAfterPillarCreation = keepPointsCheck.Checked;
      
            Settings.GetInstance().PillarGridColour = colourButton.BackColor;

            Settings.GetInstance().Save();
        }

        /// <summary>
        /// For each grid cell, gathers the selected 3D points that lie inside it in plan, asks
        /// MakeRingFromPoints for an outline, and adds that outline to the active layer.
        /// </summary>
        private void OnCreatePillars(object sender, EventArgs e)
        {
            try
            {
                IGraphicLayer gl = editContainer.Graphics.ActiveLayer();


                if (gl == null)
                {
                    MessageBox.Show("No Layer is active");
                    return;
                }

                IList<BrireLix.Survey.MineModellerGAL.IGraphicElement> selectedElements = editContainer.Graphics.GetSelectedElements();

                if (selectedElements.Count == 0)
                {
                    MessageBox.Show("No pillar drill points are selected");
                    return;
                }

                // The finally block restores the default cursor on every path, including
                // exceptions.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

           

              



                BoundingBox bb = new BoundingBox();
                bb.Empty = true;
                bb.UnionWithSPoint3D(pickedPoints [0]);
                bb.UnionWithSPoint3D(pickedPoints[1]);
                bb.UnionWithSPoint3D(ringCorners[0]);
                bb.UnionWithSPoint3D(ringCorners[1]);
                bb.Lower.Z = -1000000;
                bb.Upper.Z = 1000000;

                // Holds each selected element used by any pillar, once each, so they can be
                // removed afterwards when points are not kept.
                List<IGraphicElement> pillarSurveyPoints = new List<IGraphicElement>();

                foreach (Geometry ring in GetPillarRings())
                {

                    

                    MultiPointZ mp = new MultiPointZ();

                    // Every cell scans all selected elements, so the work grows with cells times
                    // selection size; only POINT_Z geometries count.
                    foreach (IGraphicElement graphicsElement in selectedElements)
                    {
                        Geometry g = graphicsElement.AsGeometry();

                        if ((g != null) && (g.GeometryCode == GeometryTypeCode.POINT_Z))
                        {

                            PointZ pt = g as PointZ;
                            // Containment is tested in plan using only X and Y, with Z ignored; a
                            // Contains result of 1 is taken as inside.
                            if (1 == ring.Contains(new BrireLix.Spatial.SqlServer.Point(new SPoint2D(((Geometry)pt).X, ((Geometry)pt).Y) )))
                            {

                                mp.AddPoint(g as PointZ);

                                // This keeps each element once in the removal list even if it
                                // matched several cells.
                                if (!pillarSurveyPoints.Contains(graphicsElement))
                                {
                                    pillarSurveyPoints.Add(graphicsElement);
                                }
                            }
                        }
                    }

                    // A cell with no points still reaches MakeRingFromPoints; only a result whose
                    // IsNull is false is added.
                    Geometry result = mp.MakeRingFromPoints(new SPoint3D(0, 0, -1));

                    if (result.IsNull == false)
                    {
                        // make sure it's a polygon
                        if (makePolygonCheck.Checked)
                        {
                            // Only a LineStringZ result is wrapped; any other geometry type is
                            // added unchanged.
                            LineStringZ ls = result as LineStringZ;
                            if (ls != null)
                            {
                                result = new PolygonZ(new LineStringZ[] { ls });
                            }
                        }

                        editContainer.Graphics.AddElement(editContainer.Graphics.CreateElement(result, gl));
                    }

                }


                // This reads the check box as it is now. SaveSettings stores it only after this
                // point.
                if (keepPointsCheck.Checked == false)
                {
                    foreach (IGraphicElement pillarSP in pillarSurveyPoints)
                    {
                        editContainer.Graphics.RemoveElement(pillarSP);
                    }
                }


                
                editContainer.Graphics.Refresh(Settings.GetInstance().ActiveView);

                // Disposes each element in the selection list after the refresh, whether or not it
                // was removed above.
                foreach (IGraphicElement element in selectedElements)
                {
                    element.Dispose();
                }

                // Settings are saved only after all pillars are added, so an exception above
                // leaves the stored settings unchanged.
                SaveSettings();

                // Ends the editing session once the pillars have been added.
                ClearCurrentEditor();
         

            }
            catch (Exception ex)
            {
                // Any exception above ends here; pillars already added before the failure stay in
                // the graphics.
                MessageBox.Show("Unable to generate pillars - " + ex.Message);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }


        private void RemovePreview()
        {
            if (previewElement != null)
            {
                editContainer.Graphics.RemoveElement (previewElement);
                previewElement.Dispose();
            }

            // Setting previewElement to null makes the next RefreshPreview add a fresh element
            // instead of replacing one.
            previewElement = null;
        }

        private void OnPickColour(object sender, EventArgs e)
        {
            // The dialog starts on the current colour, and the button changes only on OK; the
            // colour is saved with the other settings after a create.
            ColorDialog cd = new ColorDialog();

            cd.Color = colourButton.BackColor;

            if ( cd.ShowDialog(this) == DialogResult.OK )
            {
                colourButton.BackColor = cd.Color;
            }
        }


        #endregion

        /// <summary>
        /// components owns the context menu; the child controls are disposed by base.Dispose
        /// through the Controls collection.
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
        /// Builds and lays out every child control and wires the Click and CheckedChanged handlers
        /// the panel relies on.
        /// </summary>
        private void InitializeComponents()
        {
            components = new Container();
            contextMenu = new ContextMenuStrip(components);
            pointsMenuItem = new ToolStripMenuItem();
            clearMenuItem = new ToolStripMenuItem();
            menuSeparator = new ToolStripSeparator();
            sortMenuItem = new ToolStripMenuItem();
            ascendingMenuItem = new ToolStripMenuItem();
            descendingMenuItem = new ToolStripMenuItem();
            resetMenuItem = new ToolStripMenuItem();
            titleLabel = new Label();
            roadwayCountLabel = new Label();
            roadwayCountBox = new NumericUpDown();
            centerToCenterLabel = new Label();
            centerToCenterBox = new NumericUpDown();
            keepPointsCheck = new CheckBox();
            colourButton = new Button();
            colourLabel = new Label();
            closeButton = new Button();
            createButton = new Button();
            pickModeCheck = new CheckBox();
            statusImage = new PictureBox();
            makePolygonCheck = new CheckBox();
            contextMenu.SuspendLayout();
            ((ISupportInitialize)roadwayCountBox).BeginInit();
            ((ISupportInitialize)centerToCenterBox).BeginInit();
            ((ISupportInitialize)statusImage).BeginInit();
            SuspendLayout();

            // contextMenu
            contextMenu.Items.AddRange(new ToolStripItem[] { pointsMenuItem, clearMenuItem, menuSeparator, sortMenuItem });
            contextMenu.Name = "contextMenu";
            contextMenu.Size = new Size(122, 76);

            // pointsMenuItem
            pointsMenuItem.Name = "pointsMenuItem";
            pointsMenuItem.Size = new Size(121, 22);
            pointsMenuItem.Text = "Points";

            // clearMenuItem
            clearMenuItem.Name = "clearMenuItem";
            clearMenuItem.Size = new Size(121, 22);
            clearMenuItem.Text = "Clear";

            // menuSeparator
            menuSeparator.Name = "menuSeparator";
            menuSeparator.Size = new Size(118, 6);

            // sortMenuItem
            sortMenuItem.DropDownItems.AddRange(new ToolStripItem[] { ascendingMenuItem, descendingMenuItem, resetMenuItem });
            sortMenuItem.Name = "sortMenuItem";
            sortMenuItem.Size = new Size(121, 22);
            sortMenuItem.Text = "Sort";

            // ascendingMenuItem
            ascendingMenuItem.Name = "ascendingMenuItem";
            ascendingMenuItem.Size = new Size(130, 22);
            ascendingMenuItem.Text = "Ascending";

            // descendingMenuItem
            descendingMenuItem.Name = "descendingMenuItem";
            descendingMenuItem.Size = new Size(130, 22);
            descendingMenuItem.Text = "Descending";

            // resetMenuItem
            resetMenuItem.Name = "resetMenuItem";
            resetMenuItem.Size = new Size(130, 22);
            resetMenuItem.Text = "Reset";

            // titleLabel
            titleLabel.AutoSize = true;
            titleLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            titleLabel.Location = new System.Drawing.Point(4, 4);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new Size(76, 13);
            titleLabel.TabIndex = 1;
            titleLabel.Text = "Pillar Generator";

            // roadwayCountLabel
            roadwayCountLabel.AutoSize = true;
            roadwayCountLabel.Location = new System.Drawing.Point(4, 34);
            roadwayCountLabel.Name = "roadwayCountLabel";
            roadwayCountLabel.Size = new Size(110, 13);
            roadwayCountLabel.TabIndex = 3;
            roadwayCountLabel.Text = "Number of roadways:";

            // roadwayCountBox
            roadwayCountBox.Location = new System.Drawing.Point(120, 32);
            // A Minimum of 1 keeps the division by the roadway count in BuildPillarGeometry
            // non-zero.
            roadwayCountBox.Minimum = 1;
            roadwayCountBox.Name = "roadwayCountBox";
            roadwayCountBox.Size = new Size(45, 20);
            roadwayCountBox.TabIndex = 4;
            roadwayCountBox.Value = 1;

            // centerToCenterLabel
            centerToCenterLabel.AutoSize = true;
            centerToCenterLabel.Location = new System.Drawing.Point(4, 62);
            centerToCenterLabel.Name = "centerToCenterLabel";
            centerToCenterLabel.Size = new Size(86, 13);
            centerToCenterLabel.TabIndex = 5;
            centerToCenterLabel.Text = "Centre to centre:";

            // centerToCenterBox
            centerToCenterBox.DecimalPlaces = 3;
            centerToCenterBox.Location = new System.Drawing.Point(120, 60);
            centerToCenterBox.Minimum = 1;
            centerToCenterBox.Name = "centerToCenterBox";
            centerToCenterBox.Size = new Size(64, 20);
            centerToCenterBox.TabIndex = 6;
            centerToCenterBox.Value = 1;

            // keepPointsCheck
            keepPointsCheck.AutoSize = true;
            keepPointsCheck.Location = new System.Drawing.Point(7, 88);
            keepPointsCheck.Name = "keepPointsCheck";
            keepPointsCheck.Size = new Size(82, 17);
            keepPointsCheck.TabIndex = 9;
            keepPointsCheck.Text = "Keep points";
            keepPointsCheck.UseVisualStyleBackColor = true;

            // colourButton
            colourButton.BackColor = Color.Red;
            colourButton.Location = new System.Drawing.Point(165, 82);
            colourButton.Name = "colourButton";
            colourButton.Size = new Size(31, 27);
            colourButton.TabIndex = 11;
            colourButton.UseVisualStyleBackColor = false;
            colourButton.Click += OnPickColour;

            // colourLabel
            colourLabel.AutoSize = true;
            colourLabel.Location = new System.Drawing.Point(119, 89);
            colourLabel.Name = "colourLabel";
            colourLabel.Size = new Size(40, 13);
            colourLabel.TabIndex = 12;
            colourLabel.Text = "Colour";

            // closeButton
            closeButton.Image = ImageResources.GetBitmap34();
            closeButton.Location = new System.Drawing.Point(84, 159);
            closeButton.Name = "closeButton";
            closeButton.Size = new Size(75, 23);
            closeButton.TabIndex = 1;
            closeButton.Text = "Close";
            closeButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            closeButton.UseVisualStyleBackColor = true;
            closeButton.Click += OnCloseClicked;

            // createButton
            createButton.Image = ImageResources.GetBitmap35();
            createButton.Location = new System.Drawing.Point(7, 159);
            createButton.Name = "createButton";
            createButton.Size = new Size(71, 23);
            createButton.TabIndex = 8;
            createButton.Text = "Create";
            createButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            createButton.UseVisualStyleBackColor = true;
            createButton.Click += OnCreatePillars;

            // pickModeCheck
            pickModeCheck.Image = ImageResources.GetBitmap53();
            pickModeCheck.ImageAlign = ContentAlignment.MiddleLeft;
            pickModeCheck.Location = new System.Drawing.Point(7, 111);
            pickModeCheck.Name = "pickModeCheck";
            pickModeCheck.Size = new Size(119, 42);
            pickModeCheck.TabIndex = 7;
            pickModeCheck.Text = "Pick grid points";
            pickModeCheck.TextImageRelation = TextImageRelation.TextBeforeImage;
            pickModeCheck.UseVisualStyleBackColor = true;
            // This handler also runs when OnPointPicked unchecks the box after the third point.
            pickModeCheck.CheckedChanged += OnPickModeChanged;

            // statusImage
            statusImage.BorderStyle = BorderStyle.FixedSingle;
            // This is the same image that OnPickModeChanged sets when picking is off, matching the
            // unchecked start state.
            statusImage.Image = ImageResources.GetBitmap54();
            statusImage.Location = new System.Drawing.Point(165, 115);
            statusImage.Name = "statusImage";
            statusImage.Size = new Size(74, 69);
            statusImage.SizeMode = PictureBoxSizeMode.AutoSize;
            statusImage.TabIndex = 10;
            statusImage.TabStop = false;

            // makePolygonCheck
            makePolygonCheck.AutoSize = true;
            makePolygonCheck.Location = new System.Drawing.Point(217, 88);
            makePolygonCheck.Name = "makePolygonCheck";
            makePolygonCheck.Size = new Size(99, 17);
            makePolygonCheck.TabIndex = 13;
            makePolygonCheck.Text = "Make polygons";
            makePolygonCheck.UseVisualStyleBackColor = true;

            // ucMakePillars
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(makePolygonCheck);
            Controls.Add(colourLabel);
            Controls.Add(colourButton);
            Controls.Add(keepPointsCheck);
            Controls.Add(closeButton);
            Controls.Add(createButton);
            Controls.Add(pickModeCheck);
            Controls.Add(statusImage);
            Controls.Add(centerToCenterBox);
            Controls.Add(centerToCenterLabel);
            Controls.Add(roadwayCountBox);
            Controls.Add(roadwayCountLabel);
            Controls.Add(titleLabel);
            Name = "ucMakePillars";
            Size = new Size(471, 300);
            contextMenu.ResumeLayout(false);
            ((ISupportInitialize)roadwayCountBox).EndInit();
            ((ISupportInitialize)centerToCenterBox).EndInit();
            ((ISupportInitialize)statusImage).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
