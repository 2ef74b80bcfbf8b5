/*
 * Lays out the tabs of a layer settings panel: thickness and image-size ranges, heat-map colours
 * and grid cells, the image map grid, charts, scene tips, projection, input transform, event
 * scripts, editing options and a searchable property grid, with tooltips and click handlers
 * attached to the controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Imaging;
using System.Drawing.Design;

using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Renderers.CommonEntities;
using BrireLix.Spatial.Exceptions;
using BrireLix.Spatial.Filtering;
using BrireLix.Spatial.Drawing;
using BrireLix.Spatial.Labelling;
using BrireLix.Spatial.Plugins.ColourTransforms;
using BrireLix.Spatial.Plugins.ThicknessTransforms;
using BrireLix.Spatial.Events;
using BrireLix.Spatial.Databinding;
using BrireLix.Spatial.Controls.GIS;
using BrireLix.Spatial.BaseObjects;
using BrireLix.Spatial.VU.Renderers.CommonEntities;
using DevExpress.XtraLayout.Utils;
using BrireLix.SQL;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.Framework;
using BrireLix.IO;
using DevExpress.XtraGrid.Columns;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU.Controls.DataEditing;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.VU.Controls;
using BrireLix.Spatial.Scripting.Syntax;
using BrireLix.Spatial.Labelling.Formatting;
using DevExpress.Utils.Text.Internal;
using BrireLix.Spatial.Extensions.VU;
using BrireLix.Spatial.Extensions;

namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerProperties : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Decimal arrays are lo, mid, hi and flags, with the scale in bits 16 to 23. So
        /// {1,0,0,65536} is 0.1 and {15,0,0,65536} is 1.5. {1410065408,2,0,0} is 2×2^32+1410065408
        /// = 10,000,000,000, and the flags value -2147483648 sets the sign bit to make it negative.
        /// </summary>
        private void InitializeComponentPart4()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucLayerProperties));
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cbMapType.TabIndex = 7;
            this.cbMapType.SelectedIndexChanged += new System.EventHandler(this.cbMapType_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 12);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(58, 13);
            this.label12.TabIndex = 6;
            this.label12.Text = "Map Type:";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(18, 27);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(80, 13);
            this.label15.TabIndex = 31;
            this.label15.Text = "Colour Column:";
            // 
            // tabThickness
            // 
            this.tabThickness.Controls.Add(this.ctlExpressionThickness);
            this.tabThickness.Controls.Add(this.cmdClearThicknessColumn);
            this.tabThickness.Controls.Add(this.cmdAutosetThickmessRange);
            this.tabThickness.Controls.Add(this.numMaxThickness);
            this.tabThickness.Controls.Add(this.label70);
            this.tabThickness.Controls.Add(this.numMinThickness);
            this.tabThickness.Controls.Add(this.label71);
            this.tabThickness.Controls.Add(this.numMaxThicknessValue);
            this.tabThickness.Controls.Add(this.label72);
            this.tabThickness.Controls.Add(this.numMinThicknessValue);
            this.tabThickness.Controls.Add(this.label73);
            this.tabThickness.Controls.Add(this.label74);
            this.tabThickness.Name = "tabThickness";
            this.tabThickness.Size = new System.Drawing.Size(603, 420);
            this.tabThickness.Text = "Thickness/Size";
            // 
            // ctlExpressionThickness
            // 
            this.ctlExpressionThickness.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlExpressionThickness.Layer = null;
            this.ctlExpressionThickness.Location = new System.Drawing.Point(130, 14);
            this.ctlExpressionThickness.Margin = new System.Windows.Forms.Padding(1);
            this.ctlExpressionThickness.Name = "ctlExpressionThickness";
            this.ctlExpressionThickness.Size = new System.Drawing.Size(431, 20);
            this.ctlExpressionThickness.SyntaxEditor = null;
            this.ctlExpressionThickness.TabIndex = 32;
            this.ctlExpressionThickness.Value = "";
            // 
            // cmdClearThicknessColumn
            // 
            this.cmdClearThicknessColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClearThicknessColumn.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.RemoveLayer;
            this.cmdClearThicknessColumn.Location = new System.Drawing.Point(565, 12);
            this.cmdClearThicknessColumn.Name = "cmdClearThicknessColumn";
            this.cmdClearThicknessColumn.Size = new System.Drawing.Size(23, 23);
            this.cmdClearThicknessColumn.TabIndex = 31;
            this.ttMain.SetToolTip(this.cmdClearThicknessColumn, "Clear thickness/size column");
            this.cmdClearThicknessColumn.Click += new System.EventHandler(this.cmdClearThicknessColumn_Click);
            // 
            // cmdAutosetThickmessRange
            // 
            this.cmdAutosetThickmessRange.Location = new System.Drawing.Point(130, 103);
            this.cmdAutosetThickmessRange.Name = "cmdAutosetThickmessRange";
            this.cmdAutosetThickmessRange.Size = new System.Drawing.Size(75, 23);
            this.cmdAutosetThickmessRange.TabIndex = 30;
            this.cmdAutosetThickmessRange.Text = "Autoset";
            this.ttMain.SetToolTip(this.cmdAutosetThickmessRange, "Set range from data in image size column");
            this.cmdAutosetThickmessRange.Click += new System.EventHandler(this.cmdAutosetThickmessRange_Click);
            // 
            // numMaxThickness
            // 
            this.numMaxThickness.DecimalPlaces = 1;
            this.numMaxThickness.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numMaxThickness.Location = new System.Drawing.Point(372, 76);
            this.numMaxThickness.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.numMaxThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numMaxThickness.Name = "numMaxThickness";
            this.numMaxThickness.Size = new System.Drawing.Size(52, 21);
            this.numMaxThickness.TabIndex = 29;
            this.ttMain.SetToolTip(this.numMaxThickness, "Ending scale of image size");
            this.numMaxThickness.Value = new decimal(new int[] {
            15,
            0,
            0,
            65536});
            // 
            // label70
            // 
            this.label70.AutoSize = true;
            this.label70.Location = new System.Drawing.Point(263, 78);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(107, 13);
            this.label70.TabIndex = 28;
            this.label70.Text = "Max Thickness (mm):";
            // 
            // numMinThickness
            // 
            this.numMinThickness.DecimalPlaces = 1;
            this.numMinThickness.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numMinThickness.Location = new System.Drawing.Point(372, 50);
            this.numMinThickness.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.numMinThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numMinThickness.Name = "numMinThickness";
            this.numMinThickness.Size = new System.Drawing.Size(52, 21);
            this.numMinThickness.TabIndex = 27;
            this.ttMain.SetToolTip(this.numMinThickness, "starting scale of image size");
            this.numMinThickness.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // label71
            // 
            this.label71.AutoSize = true;
            this.label71.Location = new System.Drawing.Point(263, 52);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(103, 13);
            this.label71.TabIndex = 26;
            this.label71.Text = "Min Thickness (mm):";
            // 
            // numMaxThicknessValue
            // 
            this.numMaxThicknessValue.DecimalPlaces = 2;
            this.numMaxThicknessValue.Location = new System.Drawing.Point(130, 76);
            this.numMaxThicknessValue.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numMaxThicknessValue.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.numMaxThicknessValue.Name = "numMaxThicknessValue";
            this.numMaxThicknessValue.Size = new System.Drawing.Size(120, 21);
            this.numMaxThicknessValue.TabIndex = 25;
            this.ttMain.SetToolTip(this.numMaxThicknessValue, "Value in data to scale by scale to value");
            this.numMaxThicknessValue.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // label72
            // 
            this.label72.AutoSize = true;
            this.label72.Location = new System.Drawing.Point(8, 78);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(120, 13);
            this.label72.TabIndex = 24;
            this.label72.Text = "Maximum value to map:";
            // 
            // numMinThicknessValue
            // 
            this.numMinThicknessValue.DecimalPlaces = 2;
            this.numMinThicknessValue.Location = new System.Drawing.Point(130, 50);
            this.numMinThicknessValue.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numMinThicknessValue.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.numMinThicknessValue.Name = "numMinThicknessValue";
            this.numMinThicknessValue.Size = new System.Drawing.Size(120, 21);
            this.numMinThicknessValue.TabIndex = 23;
            this.ttMain.SetToolTip(this.numMinThicknessValue, "Value in data to scale image by scale from value");
            // 
            // label73
            // 
            this.label73.AutoSize = true;
            this.label73.Location = new System.Drawing.Point(8, 52);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(116, 13);
            this.label73.TabIndex = 22;
            this.label73.Text = "Minimum value to map:";
            // 
            // label74
            // 
            this.label74.AutoSize = true;
            this.label74.BackColor = System.Drawing.Color.Transparent;
            this.label74.Location = new System.Drawing.Point(8, 17);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(118, 13);
            this.label74.TabIndex = 21;
            this.label74.Text = "Thickness/Size Column:";
            // 
            // tabHeatMap
            // 
            this.tabHeatMap.Controls.Add(this.cmbHeatMapColumn);
            this.tabHeatMap.Controls.Add(this.cmdHeatColoursPallette);
            this.tabHeatMap.Controls.Add(this.cmdHeatMapDefaultColours);
            this.tabHeatMap.Controls.Add(this.cmdHeatMapClearColumn);
            this.tabHeatMap.Controls.Add(this.cmdClearHeatMapColours);
            this.tabHeatMap.Controls.Add(this.cmdHeatMapFlipColours);
            this.tabHeatMap.Controls.Add(this.gdHeatMapColours);
            this.tabHeatMap.Controls.Add(this.chkHeatMapAdvanced);
            this.tabHeatMap.Controls.Add(this.pnlHeatMapAdvanced);
            this.tabHeatMap.Controls.Add(this.label66);
            this.tabHeatMap.Controls.Add(this.cmbHeatMapAggregation);
            this.tabHeatMap.Controls.Add(this.label17);
            this.tabHeatMap.Controls.Add(this.label5);
            this.tabHeatMap.Name = "tabHeatMap";
            this.tabHeatMap.Size = new System.Drawing.Size(603, 420);
            this.tabHeatMap.Text = "Heat Map";
            // 
            // cmbHeatMapColumn
            // 
            this.cmbHeatMapColumn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbHeatMapColumn.Layer = null;
            this.cmbHeatMapColumn.Location = new System.Drawing.Point(128, 17);
            this.cmbHeatMapColumn.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cmbHeatMapColumn.Name = "cmbHeatMapColumn";
            this.cmbHeatMapColumn.Size = new System.Drawing.Size(394, 20);
            this.cmbHeatMapColumn.SyntaxEditor = null;
            this.cmbHeatMapColumn.TabIndex = 37;
            this.cmbHeatMapColumn.Value = "";
            // 
            // cmdHeatColoursPallette
            // 
            this.cmdHeatColoursPallette.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdHeatColoursPallette.AutoSize = true;
            this.cmdHeatColoursPallette.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.cmdHeatColoursPallette.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("cmdHeatColoursPallette.ImageOptions.SvgImage")));
            this.cmdHeatColoursPallette.Location = new System.Drawing.Point(555, 13);
            this.cmdHeatColoursPallette.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cmdHeatColoursPallette.Name = "cmdHeatColoursPallette";
            this.cmdHeatColoursPallette.Size = new System.Drawing.Size(38, 36);
            toolTipTitleItem5.Text = "Predefined settings";
            superToolTip3.Items.Add(toolTipTitleItem5);
            this.cmdHeatColoursPallette.SuperTip = superToolTip3;
            this.cmdHeatColoursPallette.TabIndex = 36;
            this.cmdHeatColoursPallette.Click += new System.EventHandler(this.cmdHeatColoursPallette_Click);
            // 
            // cmdHeatMapDefaultColours
            // 
            this.cmdHeatMapDefaultColours.Location = new System.Drawing.Point(183, 142);
            this.cmdHeatMapDefaultColours.Name = "cmdHeatMapDefaultColours";
            this.cmdHeatMapDefaultColours.Size = new System.Drawing.Size(90, 23);
            this.cmdHeatMapDefaultColours.TabIndex = 19;
            this.cmdHeatMapDefaultColours.Text = "Default Colours";
            this.cmdHeatMapDefaultColours.Click += new System.EventHandler(this.cmdHeatMapDefaultColours_Click);
            // 
            // cmdHeatMapClearColumn
            // 
            this.cmdHeatMapClearColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdHeatMapClearColumn.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.RemoveLayer;
            this.cmdHeatMapClearColumn.Location = new System.Drawing.Point(527, 17);
            this.cmdHeatMapClearColumn.Name = "cmdHeatMapClearColumn";
            this.cmdHeatMapClearColumn.Size = new System.Drawing.Size(23, 23);
            this.cmdHeatMapClearColumn.TabIndex = 18;
            this.ttMain.SetToolTip(this.cmdHeatMapClearColumn, "Clear Heat map column");
            this.cmdHeatMapClearColumn.Click += new System.EventHandler(this.cmdHeatMapClearColumn_Click);
            // 
            // cmdClearHeatMapColours
            // 
            this.cmdClearHeatMapColours.Location = new System.Drawing.Point(183, 113);
            this.cmdClearHeatMapColours.Name = "cmdClearHeatMapColours";
            this.cmdClearHeatMapColours.Size = new System.Drawing.Size(90, 23);
            this.cmdClearHeatMapColours.TabIndex = 17;
            this.cmdClearHeatMapColours.Text = "Clear Colours";
            this.cmdClearHeatMapColours.Click += new System.EventHandler(this.cmdClearHeatMapColours_Click);
            // 
            // cmdHeatMapFlipColours
            // 
            this.cmdHeatMapFlipColours.Location = new System.Drawing.Point(183, 83);
            this.cmdHeatMapFlipColours.Name = "cmdHeatMapFlipColours";
            this.cmdHeatMapFlipColours.Size = new System.Drawing.Size(90, 23);
            this.cmdHeatMapFlipColours.TabIndex = 16;
            this.cmdHeatMapFlipColours.Text = "Flip Colours";
            this.cmdHeatMapFlipColours.Click += new System.EventHandler(this.cmdHeatMapFlipColours_Click);
            // 
            // gdHeatMapColours
            // 
            this.gdHeatMapColours.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gdHeatMapColours.Location = new System.Drawing.Point(14, 83);
            this.gdHeatMapColours.MainView = this.gvHeatMapColours;
            this.gdHeatMapColours.Name = "gdHeatMapColours";
            this.gdHeatMapColours.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repHeatMapColourEdit});
            this.gdHeatMapColours.Size = new System.Drawing.Size(150, 327);
            this.gdHeatMapColours.TabIndex = 15;
            this.ttMain.SetToolTip(this.gdHeatMapColours, "Quantile colours from low to high");
            this.gdHeatMapColours.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvHeatMapColours});
            // 
            // gvHeatMapColours
            // 
            this.gvHeatMapColours.ColumnPanelRowHeight = 0;
            this.gvHeatMapColours.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcHeatMapColour});
            this.gvHeatMapColours.DetailHeight = 182;
            this.gvHeatMapColours.FooterPanelHeight = 0;
            this.gvHeatMapColours.GridControl = this.gdHeatMapColours;
            this.gvHeatMapColours.GroupRowHeight = 0;
            this.gvHeatMapColours.LevelIndent = 0;
            this.gvHeatMapColours.Name = "gvHeatMapColours";
            this.gvHeatMapColours.OptionsCustomization.AllowColumnMoving = false;
            this.gvHeatMapColours.OptionsCustomization.AllowGroup = false;
            this.gvHeatMapColours.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvHeatMapColours.OptionsCustomization.AllowSort = false;
            this.gvHeatMapColours.OptionsSelection.MultiSelect = true;
            this.gvHeatMapColours.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvHeatMapColours.OptionsView.ShowGroupPanel = false;
            this.gvHeatMapColours.PreviewIndent = 0;
            this.gvHeatMapColours.RowHeight = 0;
            this.gvHeatMapColours.ViewCaptionHeight = 0;
            // 
            // gcHeatMapColour
            // 
            this.gcHeatMapColour.Caption = "Colours from low to high";
            this.gcHeatMapColour.ColumnEdit = this.repHeatMapColourEdit;
            this.gcHeatMapColour.FieldName = "Color";
            this.gcHeatMapColour.MinWidth = 10;
            this.gcHeatMapColour.Name = "gcHeatMapColour";
            this.gcHeatMapColour.Visible = true;
            this.gcHeatMapColour.VisibleIndex = 0;
            this.gcHeatMapColour.Width = 36;
            // 
            // repHeatMapColourEdit
            // 
            this.repHeatMapColourEdit.AutoHeight = false;
            this.repHeatMapColourEdit.AutomaticColor = System.Drawing.Color.Black;
            this.repHeatMapColourEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repHeatMapColourEdit.Name = "repHeatMapColourEdit";
            // 
            // chkHeatMapAdvanced
            // 
            this.chkHeatMapAdvanced.AutoSize = true;
            this.chkHeatMapAdvanced.Location = new System.Drawing.Point(186, 174);
            this.chkHeatMapAdvanced.Name = "chkHeatMapAdvanced";
            this.chkHeatMapAdvanced.Size = new System.Drawing.Size(74, 17);
            this.chkHeatMapAdvanced.TabIndex = 14;
            this.chkHeatMapAdvanced.Text = "Advanced";
            this.chkHeatMapAdvanced.UseVisualStyleBackColor = true;
            this.chkHeatMapAdvanced.CheckedChanged += new System.EventHandler(this.chkHeatMapAdvanced_CheckedChanged);
            // 
            // pnlHeatMapAdvanced
            // 
            this.pnlHeatMapAdvanced.Controls.Add(this.numHeatMapXCells);
            this.pnlHeatMapAdvanced.Controls.Add(this.label29);
            this.pnlHeatMapAdvanced.Controls.Add(this.label65);
            this.pnlHeatMapAdvanced.Controls.Add(this.numHeatMapYCells);
            this.pnlHeatMapAdvanced.Location = new System.Drawing.Point(186, 197);
            this.pnlHeatMapAdvanced.Name = "pnlHeatMapAdvanced";
            this.pnlHeatMapAdvanced.Size = new System.Drawing.Size(228, 31);
            this.pnlHeatMapAdvanced.TabIndex = 13;
            this.pnlHeatMapAdvanced.Visible = false;
            // 
            // numHeatMapXCells
            // 
            this.numHeatMapXCells.Location = new System.Drawing.Point(52, 3);
            this.numHeatMapXCells.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numHeatMapXCells.Name = "numHeatMapXCells";
            this.numHeatMapXCells.Size = new System.Drawing.Size(56, 21);
            this.numHeatMapXCells.TabIndex = 10;
            this.ttMain.SetToolTip(this.numHeatMapXCells, "Number of cells to use from left to right on screen");
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(8, 5);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(42, 13);
            this.label29.TabIndex = 9;
            this.label29.Text = "X Cells:";
            // 
            // label65
            // 
            this.label65.AutoSize = true;
            this.label65.Location = new System.Drawing.Point(118, 5);
            this.label65.Name = "label65";
            this.label65.Size = new System.Drawing.Size(42, 13);
            this.label65.TabIndex = 11;
            this.label65.Text = "Y Cells:";
            // 
            // numHeatMapYCells
            // 
            this.numHeatMapYCells.Location = new System.Drawing.Point(166, 3);
            this.numHeatMapYCells.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numHeatMapYCells.Name = "numHeatMapYCells";
            this.numHeatMapYCells.Size = new System.Drawing.Size(56, 21);
            this.numHeatMapYCells.TabIndex = 12;
            this.ttMain.SetToolTip(this.numHeatMapYCells, "Number of cells to use from top to bottom on the screen");
            // 
            // label66
            // 
            this.label66.Location = new System.Drawing.Point(251, 47);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(140, 29);
            this.label66.TabIndex = 4;
            this.label66.Text = "To not use heat maps clear the heat map expression";
            // 
            // cmbHeatMapAggregation
            // 
            this.cmbHeatMapAggregation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHeatMapAggregation.FormattingEnabled = true;
            this.cmbHeatMapAggregation.Items.AddRange(new object[] {
            "None",
            "Sum",
            "Average",
            "Maximum",
            "Minimum",
            "Count"});
            this.cmbHeatMapAggregation.Location = new System.Drawing.Point(109, 44);
            this.cmbHeatMapAggregation.Name = "cmbHeatMapAggregation";
            this.cmbHeatMapAggregation.Size = new System.Drawing.Size(121, 21);
            this.cmbHeatMapAggregation.TabIndex = 3;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(11, 47);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(70, 13);
            this.label17.TabIndex = 2;
            this.label17.Text = "Aggregation:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(112, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Heat map expression:";
            // 
            // tpImages
            // 
            this.tpImages.Controls.Add(this.ctlDataExpressionImageColumn);
            this.tpImages.Controls.Add(this.cmdThemeImageMapPallette);
            this.tpImages.Controls.Add(this.cmdDeleteImageMapItems);
            this.tpImages.Controls.Add(this.cmdClearImageColumn);
            this.tpImages.Controls.Add(this.cmdClearImageMap);
            this.tpImages.Controls.Add(this.btnImageAutoFill);
            this.tpImages.Controls.Add(this.dgImageMap);
            this.tpImages.Controls.Add(this.label50);
            this.tpImages.Name = "tpImages";
            this.tpImages.Padding = new System.Windows.Forms.Padding(3);
            this.tpImages.Size = new System.Drawing.Size(603, 420);
            this.tpImages.Text = "Images";
            // 
            // ctlDataExpressionImageColumn
            // 
            this.ctlDataExpressionImageColumn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlDataExpressionImageColumn.Layer = null;
            this.ctlDataExpressionImageColumn.Location = new System.Drawing.Point(92, 10);
            this.ctlDataExpressionImageColumn.Margin = new System.Windows.Forms.Padding(1);
            this.ctlDataExpressionImageColumn.Name = "ctlDataExpressionImageColumn";
            this.ctlDataExpressionImageColumn.Size = new System.Drawing.Size(430, 19);
            this.ctlDataExpressionImageColumn.SyntaxEditor = null;
            this.ctlDataExpressionImageColumn.TabIndex = 37;
            this.ctlDataExpressionImageColumn.Value = "";
            // 
            // cmdThemeImageMapPallette
            // 
            this.cmdThemeImageMapPallette.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdThemeImageMapPallette.AutoSize = true;
            this.cmdThemeImageMapPallette.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.cmdThemeImageMapPallette.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("cmdThemeImageMapPallette.ImageOptions.SvgImage")));
            this.cmdThemeImageMapPallette.Location = new System.Drawing.Point(557, 5);
            this.cmdThemeImageMapPallette.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cmdThemeImageMapPallette.Name = "cmdThemeImageMapPallette";
            this.cmdThemeImageMapPallette.Size = new System.Drawing.Size(38, 36);
            toolTipTitleItem6.Text = "Predefined settings";
            superToolTip6.Items.Add(toolTipTitleItem6);
            this.cmdThemeImageMapPallette.SuperTip = superToolTip6;
            this.cmdThemeImageMapPallette.TabIndex = 36;
            this.cmdThemeImageMapPallette.Click += new System.EventHandler(this.cmdThemeImageMapPallette_Click);
            // 
            // cmdDeleteImageMapItems
            // 
            this.cmdDeleteImageMapItems.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDeleteImageMapItems.Location = new System.Drawing.Point(533, 113);
            this.cmdDeleteImageMapItems.Name = "cmdDeleteImageMapItems";
            this.cmdDeleteImageMapItems.Size = new System.Drawing.Size(66, 23);
            this.cmdDeleteImageMapItems.TabIndex = 20;
            this.cmdDeleteImageMapItems.Text = "Delete";
            this.cmdDeleteImageMapItems.Click += new System.EventHandler(this.cmdDeleteImageMapItems_Click);
            // 
            // cmdClearImageColumn
            // 
            this.cmdClearImageColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClearImageColumn.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.RemoveLayer;
            this.cmdClearImageColumn.Location = new System.Drawing.Point(531, 9);
            this.cmdClearImageColumn.Name = "cmdClearImageColumn";
            this.cmdClearImageColumn.Size = new System.Drawing.Size(23, 23);
            this.cmdClearImageColumn.TabIndex = 19;
            this.ttMain.SetToolTip(this.cmdClearImageColumn, "Clear image column");
            this.cmdClearImageColumn.Click += new System.EventHandler(this.cmdClearImageColumn_Click);
            // 
            // cmdClearImageMap
            // 
            this.cmdClearImageMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClearImageMap.Location = new System.Drawing.Point(533, 55);
            this.cmdClearImageMap.Name = "cmdClearImageMap";
            this.cmdClearImageMap.Size = new System.Drawing.Size(62, 23);
            this.cmdClearImageMap.TabIndex = 9;
            this.cmdClearImageMap.Text = "Clear";
            this.cmdClearImageMap.Click += new System.EventHandler(this.cmdClearImageMap_Click);
            // 
            // btnImageAutoFill
            // 
            this.btnImageAutoFill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImageAutoFill.Location = new System.Drawing.Point(533, 84);
            this.btnImageAutoFill.Name = "btnImageAutoFill";
            this.btnImageAutoFill.Size = new System.Drawing.Size(66, 23);
            this.btnImageAutoFill.TabIndex = 4;
            this.btnImageAutoFill.Text = "Autofill";
            this.btnImageAutoFill.Click += new System.EventHandler(this.btnImageAutofill_Click);
            // 
            // dgImageMap
            // 
            this.dgImageMap.AllowUserToResizeColumns = false;
            this.dgImageMap.AllowUserToResizeRows = false;
            this.dgImageMap.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgImageMap.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgImageMap.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgImageMap.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgImageMap.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn5,
            this.dgImage_ImaceColumn,
            this.dgImageMap_Path,
            this.dgImageMap_Scale});
            this.dgImageMap.Location = new System.Drawing.Point(12, 36);
            this.dgImageMap.Name = "dgImageMap";
            this.dgImageMap.RowHeadersWidth = 102;
            this.dgImageMap.RowTemplate.Height = 23;
            this.dgImageMap.Size = new System.Drawing.Size(515, 379);
            this.dgImageMap.TabIndex = 2;
            this.dgImageMap.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgImageMap_CellDoubleClick);
            this.dgImageMap.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgImageMap_CellEndEdit);
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.NullValue = null;
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewTextBoxColumn5.FillWeight = 104.467F;
            this.dataGridViewTextBoxColumn5.HeaderText = "Value";
            this.dataGridViewTextBoxColumn5.MaxInputLength = 100;
            this.dataGridViewTextBoxColumn5.MinimumWidth = 12;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ToolTipText = "Value to map";
            // 
            // dgImage_ImaceColumn
            // 
            this.dgImage_ImaceColumn.FillWeight = 52.2335F;
            this.dgImage_ImaceColumn.HeaderText = "Image";
            this.dgImage_ImaceColumn.MinimumWidth = 12;
            this.dgImage_ImaceColumn.Name = "dgImage_ImaceColumn";
            this.dgImage_ImaceColumn.ReadOnly = true;
            this.dgImage_ImaceColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dgImage_ImaceColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dgImageMap_Path
            // 
            this.dgImageMap_Path.FillWeight = 104.467F;
            this.dgImageMap_Path.HeaderText = "Path";
            this.dgImageMap_Path.MinimumWidth = 12;
            this.dgImageMap_Path.Name = "dgImageMap_Path";
            // 
            // dgImageMap_Scale
            // 
            this.dgImageMap_Scale.FillWeight = 88.83249F;
            this.dgImageMap_Scale.HeaderText = "Scale";
            this.dgImageMap_Scale.MinimumWidth = 12;
            this.dgImageMap_Scale.Name = "dgImageMap_Scale";
            this.dgImageMap_Scale.ToolTipText = "Scale to apply to image";
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.BackColor = System.Drawing.Color.Transparent;
            this.label50.Location = new System.Drawing.Point(9, 12);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(79, 13);
            this.label50.TabIndex = 0;
            this.label50.Text = "Image Column:";
            // 
            // tpImageSizes
            // 
            this.tpImageSizes.Controls.Add(this.ctlDataExpressionImageSizeColumn);
            this.tpImageSizes.Controls.Add(this.cmdClearImageSizeColumn);
            this.tpImageSizes.Controls.Add(this.cmdAutoSetImageScaleRange);
            this.tpImageSizes.Controls.Add(this.numScaleImageTo);
            this.tpImageSizes.Controls.Add(this.label62);
            this.tpImageSizes.Controls.Add(this.numScaleImageFrom);
            this.tpImageSizes.Controls.Add(this.label61);
            this.tpImageSizes.Controls.Add(this.numMaxImageScalingValue);
            this.tpImageSizes.Controls.Add(this.label60);
            this.tpImageSizes.Controls.Add(this.numMinImageScalingValue);
            this.tpImageSizes.Controls.Add(this.label24);
            this.tpImageSizes.Controls.Add(this.label23);
            this.tpImageSizes.Name = "tpImageSizes";
            this.tpImageSizes.Size = new System.Drawing.Size(603, 420);
            this.tpImageSizes.Text = "ImageSizes";
            // 
            // ctlDataExpressionImageSizeColumn
            // 
            this.ctlDataExpressionImageSizeColumn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlDataExpressionImageSizeColumn.Layer = null;
            this.ctlDataExpressionImageSizeColumn.Location = new System.Drawing.Point(109, 14);
            this.ctlDataExpressionImageSizeColumn.Margin = new System.Windows.Forms.Padding(1);
            this.ctlDataExpressionImageSizeColumn.Name = "ctlDataExpressionImageSizeColumn";
            this.ctlDataExpressionImageSizeColumn.Size = new System.Drawing.Size(447, 19);
            this.ctlDataExpressionImageSizeColumn.SyntaxEditor = null;
            this.ctlDataExpressionImageSizeColumn.TabIndex = 20;
            this.ctlDataExpressionImageSizeColumn.Value = "";
            // 
            // cmdClearImageSizeColumn
            // 
            this.cmdClearImageSizeColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClearImageSizeColumn.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.RemoveLayer;
            this.cmdClearImageSizeColumn.Location = new System.Drawing.Point(563, 12);
            this.cmdClearImageSizeColumn.Name = "cmdClearImageSizeColumn";
            this.cmdClearImageSizeColumn.Size = new System.Drawing.Size(23, 23);
            this.cmdClearImageSizeColumn.TabIndex = 19;
            this.ttMain.SetToolTip(this.cmdClearImageSizeColumn, "Clear image size column");
            this.cmdClearImageSizeColumn.Click += new System.EventHandler(this.cmdClearImageSizeColumn_Click);
            // 
            // cmdAutoSetImageScaleRange
            // 
            this.cmdAutoSetImageScaleRange.Location = new System.Drawing.Point(143, 102);
            this.cmdAutoSetImageScaleRange.Name = "cmdAutoSetImageScaleRange";
            this.cmdAutoSetImageScaleRange.Size = new System.Drawing.Size(75, 23);
            this.cmdAutoSetImageScaleRange.TabIndex = 12;
            this.cmdAutoSetImageScaleRange.Text = "Autoset";
            this.ttMain.SetToolTip(this.cmdAutoSetImageScaleRange, "Set range from data in image size column");
            this.cmdAutoSetImageScaleRange.Click += new System.EventHandler(this.cmdAutoSetImageScaleRange_Click);
            // 
            // numScaleImageTo
            // 
            this.numScaleImageTo.DecimalPlaces = 1;
            this.numScaleImageTo.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numScaleImageTo.Location = new System.Drawing.Point(352, 78);
            this.numScaleImageTo.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.numScaleImageTo.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numScaleImageTo.Name = "numScaleImageTo";
            this.numScaleImageTo.Size = new System.Drawing.Size(52, 21);
            this.numScaleImageTo.TabIndex = 11;
            this.ttMain.SetToolTip(this.numScaleImageTo, "Ending scale of image size");
            this.numScaleImageTo.Value = new decimal(new int[] {
            15,
            0,
            0,
            65536});
            // 
            // label62
            // 
            this.label62.AutoSize = true;
            this.label62.Location = new System.Drawing.Point(282, 80);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(51, 13);
            this.label62.TabIndex = 10;
            this.label62.Text = "Scale To:";
            // 
            // numScaleImageFrom
            // 
            this.numScaleImageFrom.DecimalPlaces = 1;
            this.numScaleImageFrom.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numScaleImageFrom.Location = new System.Drawing.Point(352, 50);
            this.numScaleImageFrom.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.numScaleImageFrom.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numScaleImageFrom.Name = "numScaleImageFrom";
            this.numScaleImageFrom.Size = new System.Drawing.Size(52, 21);
            this.numScaleImageFrom.TabIndex = 9;
            this.ttMain.SetToolTip(this.numScaleImageFrom, "starting scale of image size");
            this.numScaleImageFrom.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // label61
            // 
            this.label61.AutoSize = true;
            this.label61.Location = new System.Drawing.Point(282, 52);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(63, 13);
            this.label61.TabIndex = 8;
            this.label61.Text = "Scale From:";
            // 
            // numMaxImageScalingValue
            // 
            this.numMaxImageScalingValue.DecimalPlaces = 2;
            this.numMaxImageScalingValue.Location = new System.Drawing.Point(143, 76);
            this.numMaxImageScalingValue.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numMaxImageScalingValue.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.numMaxImageScalingValue.Name = "numMaxImageScalingValue";
            this.numMaxImageScalingValue.Size = new System.Drawing.Size(120, 21);
            this.numMaxImageScalingValue.TabIndex = 7;
            this.ttMain.SetToolTip(this.numMaxImageScalingValue, "Value in data to scale by scale to value");
            this.numMaxImageScalingValue.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // label60
            // 
            this.label60.AutoSize = true;
            this.label60.Location = new System.Drawing.Point(6, 78);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(136, 13);
            this.label60.TabIndex = 6;
            this.label60.Text = "Maximum value for scaling:";
            // 
            // numMinImageScalingValue
            // 
            this.numMinImageScalingValue.DecimalPlaces = 2;
            this.numMinImageScalingValue.Location = new System.Drawing.Point(143, 50);
            this.numMinImageScalingValue.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numMinImageScalingValue.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.numMinImageScalingValue.Name = "numMinImageScalingValue";
            this.numMinImageScalingValue.Size = new System.Drawing.Size(120, 21);
            this.numMinImageScalingValue.TabIndex = 5;
            this.ttMain.SetToolTip(this.numMinImageScalingValue, "Value in data to scale image by scale from value");
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(6, 52);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(132, 13);
            this.label24.TabIndex = 4;
            this.label24.Text = "Minimum value for scaling:";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.BackColor = System.Drawing.Color.Transparent;
            this.label23.Location = new System.Drawing.Point(6, 15);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(101, 13);
            this.label23.TabIndex = 2;
            this.label23.Text = "Image Size Column:";
            // 
            // tpThemeCharts
            // 
            this.tpThemeCharts.Controls.Add(this.pnlSettings);
            this.tpThemeCharts.Controls.Add(this.chkChartVisible);
            this.tpThemeCharts.Controls.Add(this.numChartHeight);
            this.tpThemeCharts.Controls.Add(this.label53);
            this.tpThemeCharts.Controls.Add(this.numChartWidth);
            this.tpThemeCharts.Controls.Add(this.label52);
            this.tpThemeCharts.Controls.Add(this.cbChartType);
            this.tpThemeCharts.Controls.Add(this.label54);
            this.tpThemeCharts.Name = "tpThemeCharts";
            this.tpThemeCharts.Padding = new System.Windows.Forms.Padding(3);
            this.tpThemeCharts.Size = new System.Drawing.Size(603, 420);
            this.tpThemeCharts.Text = "Charts";
            // 
            // pnlSettings
            // 
            this.pnlSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSettings.AutoSize = true;
            this.pnlSettings.Location = new System.Drawing.Point(6, 61);
            this.pnlSettings.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
            this.pnlSettings.Name = "pnlSettings";
            this.pnlSettings.Size = new System.Drawing.Size(591, 349);
            this.pnlSettings.TabIndex = 28;
            // 
            // chkChartVisible
            // 
            this.chkChartVisible.AutoSize = true;
            this.chkChartVisible.Location = new System.Drawing.Point(18, 35);
            this.chkChartVisible.Name = "chkChartVisible";
            this.chkChartVisible.Size = new System.Drawing.Size(87, 17);
            this.chkChartVisible.TabIndex = 27;
            this.chkChartVisible.Text = "Show Charts";
            this.chkChartVisible.UseVisualStyleBackColor = true;
            // 
            // numChartHeight
            // 
            this.numChartHeight.Location = new System.Drawing.Point(323, 35);
            this.numChartHeight.Name = "numChartHeight";
            this.numChartHeight.Size = new System.Drawing.Size(50, 21);
            this.numChartHeight.TabIndex = 26;
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(251, 37);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(72, 13);
            this.label53.TabIndex = 25;
            this.label53.Text = "Chart Height:";
            // 
            // numChartWidth
            // 
            this.numChartWidth.Location = new System.Drawing.Point(183, 35);
            this.numChartWidth.Name = "numChartWidth";
            this.numChartWidth.Size = new System.Drawing.Size(50, 21);
            this.numChartWidth.TabIndex = 24;
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Location = new System.Drawing.Point(111, 37);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(69, 13);
            this.label52.TabIndex = 23;
            this.label52.Text = "Chart Width:";
            // 
            // cbChartType
            // 
            this.cbChartType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbChartType.DisplayMember = "Name";
            this.cbChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbChartType.FormattingEnabled = true;
            this.cbChartType.Location = new System.Drawing.Point(80, 8);
            this.cbChartType.Name = "cbChartType";
            this.cbChartType.Size = new System.Drawing.Size(518, 21);
            this.cbChartType.TabIndex = 22;
            this.cbChartType.SelectedIndexChanged += new System.EventHandler(this.cbChartProvider_SelectedIndexChanged);
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Location = new System.Drawing.Point(12, 11);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(65, 13);
            this.label54.TabIndex = 21;
            this.label54.Text = "Chart Type:";
            // 
            // tabSceneTips
            // 
            this.tabSceneTips.Controls.Add(this.cmdEditSceneTip);
            this.tabSceneTips.Controls.Add(this.chkShowSceneTips);
            this.tabSceneTips.Name = "tabSceneTips";
            this.tabSceneTips.Size = new System.Drawing.Size(603, 420);
            this.tabSceneTips.Text = "Scene Tips";
            // 
            // cmdEditSceneTip
            // 
            this.cmdEditSceneTip.Location = new System.Drawing.Point(9, 48);
            this.cmdEditSceneTip.Name = "cmdEditSceneTip";
            this.cmdEditSceneTip.Size = new System.Drawing.Size(119, 23);
            this.cmdEditSceneTip.TabIndex = 4;
            this.cmdEditSceneTip.Text = "Edit Scene Tips";
            this.cmdEditSceneTip.Click += new System.EventHandler(this.cmdEditSceneTip_Click);
            // 
            // chkShowSceneTips
            // 
            this.chkShowSceneTips.AutoSize = true;
            this.chkShowSceneTips.Location = new System.Drawing.Point(9, 19);
            this.chkShowSceneTips.Name = "chkShowSceneTips";
            this.chkShowSceneTips.Size = new System.Drawing.Size(170, 17);
            this.chkShowSceneTips.TabIndex = 0;
            this.chkShowSceneTips.Text = "Show Scene Tips for this layer";
            this.chkShowSceneTips.UseVisualStyleBackColor = true;
            // 
            // tpProjection
            // 
            this.tpProjection.Controls.Add(this.projMain);
            this.tpProjection.Name = "tpProjection";
            this.tpProjection.Padding = new System.Windows.Forms.Padding(3);
            this.tpProjection.Size = new System.Drawing.Size(591, 451);
            this.tpProjection.Text = "Projection";
            // 
            // projMain
            // 
            this.projMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.projMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.projMain.ContextLayer = null;
            this.projMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.projMain.Location = new System.Drawing.Point(3, 3);
            this.projMain.Margin = new System.Windows.Forms.Padding(4);
            this.projMain.Name = "projMain";
            this.projMain.ProjectionWKT = "";
            this.projMain.Size = new System.Drawing.Size(585, 445);
            this.projMain.SRID = 0;
            this.projMain.TabIndex = 0;
            // 
            // tpInputTransform
            // 
            this.tpInputTransform.Controls.Add(this.ucTxGroup);
            this.tpInputTransform.Name = "tpInputTransform";
            this.tpInputTransform.Size = new System.Drawing.Size(591, 451);
            this.tpInputTransform.Text = "Input Transform";
            this.tpInputTransform.Tooltip = "Specify input transform on data";
            this.ttMain.SetToolTip(this.tpInputTransform, "Specify input transform on data");
            // 
            // ucTxGroup
            // 
            this.ucTxGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucTxGroup.Location = new System.Drawing.Point(0, 0);
            this.ucTxGroup.Margin = new System.Windows.Forms.Padding(4);
            this.ucTxGroup.Name = "ucTxGroup";
            this.ucTxGroup.Size = new System.Drawing.Size(591, 451);
            this.ucTxGroup.TabIndex = 0;
            this.ucTxGroup.XformGroup = null;
            // 
            // tpEventScripts
            // 
            this.tpEventScripts.Controls.Add(this.ctlEventScripts);
            this.tpEventScripts.Name = "tpEventScripts";
            this.tpEventScripts.Size = new System.Drawing.Size(591, 451);
            this.tpEventScripts.Tag = "Common";
            this.tpEventScripts.Text = "Event Scripts";
            // 
            // ctlEventScripts
            // 
            this.ctlEventScripts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlEventScripts.LoadFilterScript = "";
            this.ctlEventScripts.Location = new System.Drawing.Point(0, 0);
            this.ctlEventScripts.Margin = new System.Windows.Forms.Padding(6);
            this.ctlEventScripts.Name = "ctlEventScripts";
            this.ctlEventScripts.RowBeforeEditScript = "";
            this.ctlEventScripts.RowChangedEventScript = "";
            this.ctlEventScripts.RowNewEventScript = "";
            this.ctlEventScripts.Size = new System.Drawing.Size(591, 451);
            this.ctlEventScripts.SyntaxEditor = null;
            this.ctlEventScripts.TabIndex = 0;
            // 
            // tpEditing
            // 
            this.tpEditing.Controls.Add(this.chkShowDialogWhenAdding);
            this.tpEditing.Controls.Add(this.numEditColumns);
            this.tpEditing.Controls.Add(this.label4);
            this.tpEditing.Name = "tpEditing";
            this.tpEditing.Size = new System.Drawing.Size(591, 451);
            this.tpEditing.Tag = "Common";
            this.tpEditing.Text = "Editing";
            // 
            // chkShowDialogWhenAdding
            // 
            this.chkShowDialogWhenAdding.AutoSize = true;
            this.chkShowDialogWhenAdding.Location = new System.Drawing.Point(16, 12);
            this.chkShowDialogWhenAdding.Margin = new System.Windows.Forms.Padding(2);
            this.chkShowDialogWhenAdding.Name = "chkShowDialogWhenAdding";
            this.chkShowDialogWhenAdding.Size = new System.Drawing.Size(215, 17);
            this.chkShowDialogWhenAdding.TabIndex = 2;
            this.chkShowDialogWhenAdding.Text = "Show Dialog when adding new features";
            this.chkShowDialogWhenAdding.UseVisualStyleBackColor = true;
            // 
            // numEditColumns
            // 
            this.numEditColumns.Location = new System.Drawing.Point(139, 45);
            this.numEditColumns.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numEditColumns.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numEditColumns.Name = "numEditColumns";
            this.numEditColumns.Size = new System.Drawing.Size(39, 21);
            this.numEditColumns.TabIndex = 1;
            this.ttMain.SetToolTip(this.numEditColumns, "Number of columns used on edit form");
            this.numEditColumns.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Edit form column count:";
            // 
            // tpAllProperties
            // 
            this.tpAllProperties.Controls.Add(this.pgMain);
            this.tpAllProperties.Controls.Add(this.pgDescMain);
            this.tpAllProperties.Name = "tpAllProperties";
            this.tpAllProperties.Size = new System.Drawing.Size(591, 451);
            this.tpAllProperties.Text = "All Properties";
            this.tpAllProperties.Tooltip = "List of all properties. Allows searching properties";
            this.tpAllProperties.TooltipIconType = DevExpress.Utils.ToolTipIconType.Question;
            // 
            // pgMain
            // 
            this.pgMain.Cursor = System.Windows.Forms.Cursors.Default;
            this.pgMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgMain.FindPanelVisible = true;
            this.pgMain.Location = new System.Drawing.Point(0, 0);
            this.pgMain.Name = "pgMain";
            this.pgMain.OptionsView.AllowReadOnlyRowAppearance = DevExpress.Utils.DefaultBoolean.True;
            this.pgMain.Size = new System.Drawing.Size(591, 393);
            this.pgMain.TabIndex = 0;
            this.pgMain.CustomPropertyDescriptors += new DevExpress.XtraVerticalGrid.Events.CustomPropertyDescriptorsEventHandler(this.pgMain_CustomPropertyDescriptors);
            // 
            // pgDescMain
            // 
            this.pgDescMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pgDescMain.Location = new System.Drawing.Point(0, 393);
            this.pgDescMain.Name = "pgDescMain";
            this.pgDescMain.PropertyGrid = this.pgMain;
            this.pgDescMain.Size = new System.Drawing.Size(591, 58);
            this.pgDescMain.TabIndex = 1;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(449, 97);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(113, 17);
            this.checkBox1.TabIndex = 43;
            this.checkBox1.Text = "Align Along Object";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Location = new System.Drawing.Point(510, 62);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(53, 20);
            this.numericUpDown1.TabIndex = 42;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(474, 64);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(30, 13);
            this.label34.TabIndex = 41;
            this.label34.Text = "Gap:";
            // 
            // button10
            // 
            this.button10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button10.Location = new System.Drawing.Point(569, 33);
            this.button10.Name = "button10";
            this.button10.Size = new System.Drawing.Size(39, 20);
            this.button10.TabIndex = 40;
            this.button10.Text = "Char";
            // 
            // button11
            // 
            this.button11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button11.Location = new System.Drawing.Point(569, 8);
            this.button11.Name = "button11";
            this.button11.Size = new System.Drawing.Size(39, 21);
            this.button11.TabIndex = 39;
            this.button11.Text = "Char";
            // 
            // button12
            // 
            this.button12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        }
    }
}
