/*
 * Lays out the label, text-effect and thematic pages of the layer settings panel. It sets each
 * control's position, limits and defaults, and connects their events to the class's handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Web;

using DevExpress.XtraEditors;
using BrireLix.Spatial;
using BrireLix.Syntax;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraBars;
using System.Drawing.Drawing2D;
using DevExpress.XtraCharts;
using BrireLix.Spatial.VU;
using System.Windows.Media.Media3D;
using BrireLix.Spatial.Scripting;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Controls;
using Veldevik.Syntax;
using DevExpress.Utils;
using DevExpress.Printing.Core;
using DevExpress.Data;
using BrireLix.Spatial.LayerLoaders;

namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerProperties : System.Windows.Forms.UserControl
    {
        #region windows form designer generated code

        /// <summary>
        /// The controls must already exist before this runs, because it only sets properties on
        /// existing fields. Halo width and border width both use numBW_ValueChanged. The text and
        /// number colour grids share ctxColourMap, so those handlers serve both sources.
        /// </summary>
        private void InitializeComponentPart3()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucLayerProperties));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipItem3 = new DevExpress.Utils.ToolTipTitleItem();

            this.button7.Location = new System.Drawing.Point(8, 64);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(25, 23);
            this.button7.TabIndex = 5;
            this.button7.Text = "3";
            this.ttMain.SetToolTip(this.button7, "BottomLeft");
            // 
            // chkAlineAlong
            // 
            this.chkAlineAlong.AutoSize = true;
            this.chkAlineAlong.Location = new System.Drawing.Point(340, 107);
            this.chkAlineAlong.Name = "chkAlineAlong";
            this.chkAlineAlong.Size = new System.Drawing.Size(114, 17);
            this.chkAlineAlong.TabIndex = 16;
            this.chkAlineAlong.Text = "Align Along Object";
            this.chkAlineAlong.UseVisualStyleBackColor = true;
            // 
            // chkUniquelbl
            // 
            this.chkUniquelbl.AutoSize = true;
            this.chkUniquelbl.Location = new System.Drawing.Point(340, 127);
            this.chkUniquelbl.Name = "chkUniquelbl";
            this.chkUniquelbl.Size = new System.Drawing.Size(117, 17);
            this.chkUniquelbl.TabIndex = 17;
            this.chkUniquelbl.Text = "Remove Duplicates";
            this.chkUniquelbl.UseVisualStyleBackColor = true;
            // 
            // txtTextFormat
            // 
            this.txtTextFormat.Location = new System.Drawing.Point(54, 97);
            this.txtTextFormat.Name = "txtTextFormat";
            this.txtTextFormat.Size = new System.Drawing.Size(130, 21);
            this.txtTextFormat.TabIndex = 14;
            this.ttMain.SetToolTip(this.txtTextFormat, "Format for text label display");
            // 
            // luTextFormat
            // 
            this.luTextFormat.EditValue = "";
            this.luTextFormat.Location = new System.Drawing.Point(186, 98);
            this.luTextFormat.Name = "luTextFormat";
            this.luTextFormat.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.luTextFormat.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
            this.luTextFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new EditorButton(ButtonPredefines.Clear)});
            this.luTextFormat.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new LookUpColumnInfo("Format", "Format", 13, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean.Default),
            new LookUpColumnInfo("Description", "Description", 13, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean.Default)});
            this.luTextFormat.Properties.DisplayMember = "Format";
            this.luTextFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.luTextFormat.Properties.ValueMember = "Format";
            this.luTextFormat.Size = new System.Drawing.Size(18, 20);
            this.luTextFormat.TabIndex = 13;
            this.ttMain.SetToolTip(this.luTextFormat, "Choose predifined formats");
            this.luTextFormat.EditValueChanged += new System.EventHandler(this.luTextFormat_EditValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Format:";
            // 
            // chkVisibility
            // 
            this.chkVisibility.AutoSize = true;
            this.chkVisibility.Checked = true;
            this.chkVisibility.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVisibility.Location = new System.Drawing.Point(196, 63);
            this.chkVisibility.Name = "chkVisibility";
            this.chkVisibility.Size = new System.Drawing.Size(55, 17);
            this.chkVisibility.TabIndex = 11;
            this.chkVisibility.Text = "Visible";
            this.chkVisibility.UseVisualStyleBackColor = true;
            // 
            // numAnnotationPriority
            // 
            this.numAnnotationPriority.Location = new System.Drawing.Point(116, 60);
            this.numAnnotationPriority.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numAnnotationPriority.Name = "numAnnotationPriority";
            this.numAnnotationPriority.Size = new System.Drawing.Size(57, 21);
            this.numAnnotationPriority.TabIndex = 3;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 36);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(98, 13);
            this.label9.TabIndex = 7;
            this.label9.Text = "Display from Scale:";
            // 
            // numTextScaleFrom
            // 
            this.numTextScaleFrom.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numTextScaleFrom.Location = new System.Drawing.Point(116, 34);
            this.numTextScaleFrom.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numTextScaleFrom.Name = "numTextScaleFrom";
            this.numTextScaleFrom.Size = new System.Drawing.Size(111, 21);
            this.numTextScaleFrom.TabIndex = 8;
            this.numTextScaleFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numTextScaleFrom.ThousandsSeparator = true;
            // 
            // numTextScaleTo
            // 
            this.numTextScaleTo.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numTextScaleTo.Location = new System.Drawing.Point(266, 34);
            this.numTextScaleTo.Maximum = new decimal(new int[] {
            1316134912,
            2328,
            0,
            0});
            this.numTextScaleTo.Name = "numTextScaleTo";
            this.numTextScaleTo.Size = new System.Drawing.Size(114, 21);
            this.numTextScaleTo.TabIndex = 10;
            this.numTextScaleTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numTextScaleTo.ThousandsSeparator = true;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(6, 8);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(71, 13);
            this.label26.TabIndex = 0;
            this.label26.Text = "Text Column:";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(63, 62);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(45, 13);
            this.label22.TabIndex = 2;
            this.label22.Text = "Priority:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(234, 36);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(21, 13);
            this.label8.TabIndex = 9;
            this.label8.Text = "to:";
            // 
            // tpTextEffects
            // 
            this.tpTextEffects.Controls.Add(this.EffectsPanel);
            this.tpTextEffects.Name = "tpTextEffects";
            this.tpTextEffects.Padding = new System.Windows.Forms.Padding(3);
            this.tpTextEffects.Size = new System.Drawing.Size(609, 389);
            this.tpTextEffects.Text = "Effects";
            // 
            // EffectsPanel
            // 
            this.EffectsPanel.Controls.Add(this.cmdThemeTextEffectsPallette);
            this.EffectsPanel.Controls.Add(this.label7);
            this.EffectsPanel.Controls.Add(this.lblFontDesc);
            this.EffectsPanel.Controls.Add(this.cmdFont);
            this.EffectsPanel.Controls.Add(this.cpTextHaloColour);
            this.EffectsPanel.Controls.Add(this.TextBackgroundUseThemeColourCheckBox);
            this.EffectsPanel.Controls.Add(this.label68);
            this.EffectsPanel.Controls.Add(this.numPadding);
            this.EffectsPanel.Controls.Add(this.numHaloWidth);
            this.EffectsPanel.Controls.Add(this.label58);
            this.EffectsPanel.Controls.Add(this.label69);
            this.EffectsPanel.Controls.Add(this.cpTextBackColour);
            this.EffectsPanel.Controls.Add(this.cpTextBorderColour);
            this.EffectsPanel.Controls.Add(this.label56);
            this.EffectsPanel.Controls.Add(this.label55);
            this.EffectsPanel.Controls.Add(this.numBW);
            this.EffectsPanel.Controls.Add(this.label57);
            this.EffectsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EffectsPanel.Location = new System.Drawing.Point(3, 3);
            this.EffectsPanel.Name = "EffectsPanel";
            this.EffectsPanel.Size = new System.Drawing.Size(603, 383);
            this.EffectsPanel.TabIndex = 17;
            // 
            // cmdThemeTextEffectsPallette
            // 
            
            this.cmdThemeTextEffectsPallette.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdThemeTextEffectsPallette.AutoSize = true;
            this.cmdThemeTextEffectsPallette.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.cmdThemeTextEffectsPallette.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("cmdThemeTextEffectsPallette.ImageOptions.SvgImage")));
            this.cmdThemeTextEffectsPallette.Location = new System.Drawing.Point(560, 7);
            this.cmdThemeTextEffectsPallette.Margin = new System.Windows.Forms.Padding(2);
            this.cmdThemeTextEffectsPallette.Name = "cmdThemeTextEffectsPallette";
            this.cmdThemeTextEffectsPallette.Size = new System.Drawing.Size(38, 36);
            toolTipItem1.Text = "Predefined settings";
            superToolTip1.Items.Add(toolTipItem1);
            this.cmdThemeTextEffectsPallette.SuperTip = superToolTip1;
            this.cmdThemeTextEffectsPallette.TabIndex = 36;
            this.cmdThemeTextEffectsPallette.Click += new System.EventHandler(this.cmdThemeTextEffectsPallette_Click);

            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 11);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(33, 13);
            this.label7.TabIndex = 19;
            this.label7.Text = "Font:";
            // 
            // lblFontDesc
            // 
            this.lblFontDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFontDesc.AutoEllipsis = true;
            this.lblFontDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFontDesc.Location = new System.Drawing.Point(44, 11);
            this.lblFontDesc.Name = "lblFontDesc";
            this.lblFontDesc.Size = new System.Drawing.Size(413, 19);
            this.lblFontDesc.TabIndex = 20;
            this.lblFontDesc.Text = "Courier 8pt, bold";
            // 
            // cmdFont
            // 
            this.cmdFont.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdFont.Location = new System.Drawing.Point(463, 11);
            this.cmdFont.Name = "cmdFont";
            this.cmdFont.Size = new System.Drawing.Size(87, 22);
            this.cmdFont.TabIndex = 21;
            this.cmdFont.Text = "Font && Colour";
            this.ttMain.SetToolTip(this.cmdFont, "Choose a font and text colour");
            this.cmdFont.Click += new System.EventHandler(this.cmdFont_Click);
            // 
            // cpTextHaloColour
            // 
            this.cpTextHaloColour.EditValue = System.Drawing.Color.Empty;
            this.cpTextHaloColour.Location = new System.Drawing.Point(244, 136);
            this.cpTextHaloColour.Name = "cpTextHaloColour";
            this.cpTextHaloColour.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cpTextHaloColour.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.cpTextHaloColour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new EditorButton(ButtonPredefines.Clear)});
            this.cpTextHaloColour.Size = new System.Drawing.Size(136, 20);
            this.cpTextHaloColour.TabIndex = 18;
            this.cpTextHaloColour.EditValueChanged += new System.EventHandler(this.RefreshTextDisplay);
            // 
            // TextBackgroundUseThemeColourCheckBox
            // 
            this.TextBackgroundUseThemeColourCheckBox.AutoSize = true;
            this.TextBackgroundUseThemeColourCheckBox.Location = new System.Drawing.Point(9, 59);
            this.TextBackgroundUseThemeColourCheckBox.Name = "TextBackgroundUseThemeColourCheckBox";
            this.TextBackgroundUseThemeColourCheckBox.Size = new System.Drawing.Size(168, 17);
            this.TextBackgroundUseThemeColourCheckBox.TabIndex = 15;
            this.TextBackgroundUseThemeColourCheckBox.Text = "Use theme background colour";
            this.TextBackgroundUseThemeColourCheckBox.UseVisualStyleBackColor = true;
            // 
            // label68
            // 
            this.label68.AutoSize = true;
            this.label68.Location = new System.Drawing.Point(6, 139);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(61, 13);
            this.label68.TabIndex = 15;
            this.label68.Text = "Halo width:";
            // 
            // numPadding
            // 
            this.numPadding.Location = new System.Drawing.Point(92, 82);
            this.numPadding.Name = "numPadding";
            this.numPadding.Size = new System.Drawing.Size(46, 21);
            this.numPadding.TabIndex = 6;
            this.numPadding.ValueChanged += new System.EventHandler(this.numPadding_ValueChanged);
            // 
            // numHaloWidth
            // 
            this.numHaloWidth.Location = new System.Drawing.Point(92, 137);
            this.numHaloWidth.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numHaloWidth.Name = "numHaloWidth";
            this.numHaloWidth.Size = new System.Drawing.Size(46, 21);
            this.numHaloWidth.TabIndex = 16;
            this.numHaloWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numHaloWidth.ValueChanged += new System.EventHandler(this.numBW_ValueChanged);
            // 
            // label58
            // 
            this.label58.AutoSize = true;
            this.label58.Location = new System.Drawing.Point(6, 84);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(49, 13);
            this.label58.TabIndex = 5;
            this.label58.Text = "Padding:";
            // 
            // label69
            // 
            this.label69.AutoSize = true;
            this.label69.Location = new System.Drawing.Point(158, 139);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(60, 13);
            this.label69.TabIndex = 17;
            this.label69.Text = "Halo Color:";
            // 
            // cpTextBackColour
            // 
            this.cpTextBackColour.EditValue = System.Drawing.Color.Empty;
            this.cpTextBackColour.Location = new System.Drawing.Point(156, 33);
            this.cpTextBackColour.Name = "cpTextBackColour";
            this.cpTextBackColour.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cpTextBackColour.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.cpTextBackColour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new EditorButton(ButtonPredefines.Clear)});
            this.cpTextBackColour.Size = new System.Drawing.Size(129, 20);
            this.cpTextBackColour.TabIndex = 13;
            this.cpTextBackColour.ColorChanged += new System.EventHandler(this.RefreshTextDisplay);
            // 
            // cpTextBorderColour
            // 
            this.cpTextBorderColour.EditValue = System.Drawing.Color.Empty;
            this.cpTextBorderColour.Location = new System.Drawing.Point(244, 109);
            this.cpTextBorderColour.Name = "cpTextBorderColour";
            this.cpTextBorderColour.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cpTextBorderColour.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.cpTextBorderColour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new EditorButton(ButtonPredefines.Clear)});
            this.cpTextBorderColour.Size = new System.Drawing.Size(136, 20);
            this.cpTextBorderColour.TabIndex = 14;
            this.cpTextBorderColour.EditValueChanged += new System.EventHandler(this.RefreshTextDisplay);
            // 
            // label56
            // 
            this.label56.AutoSize = true;
            this.label56.Location = new System.Drawing.Point(6, 111);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(72, 13);
            this.label56.TabIndex = 3;
            this.label56.Text = "Border width:";
            // 
            // label55
            // 
            this.label55.AutoSize = true;
            this.label55.Location = new System.Drawing.Point(6, 36);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(133, 13);
            this.label55.TabIndex = 1;
            this.label55.Text = "Default Background Color:";
            // 
            // numBW
            // 
            this.numBW.Location = new System.Drawing.Point(92, 110);
            this.numBW.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numBW.Name = "numBW";
            this.numBW.Size = new System.Drawing.Size(46, 21);
            this.numBW.TabIndex = 4;
            this.numBW.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numBW.ValueChanged += new System.EventHandler(this.numBW_ValueChanged);
            // 
            // label57
            // 
            this.label57.AutoSize = true;
            this.label57.Location = new System.Drawing.Point(158, 112);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(71, 13);
            this.label57.TabIndex = 7;
            this.label57.Text = "Border Color:";
            // 
            // lblFontExample
            // 
            this.lblFontExample.BackColor = System.Drawing.SystemColors.Control;
            this.lblFontExample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFontExample.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblFontExample.Location = new System.Drawing.Point(0, 414);
            this.lblFontExample.Name = "lblFontExample";
            this.lblFontExample.Size = new System.Drawing.Size(591, 37);
            this.lblFontExample.TabIndex = 0;
            this.lblFontExample.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFontExample.ForeColorChanged += new System.EventHandler(this.lblFontExample_ForeColorChanged);
            this.lblFontExample.Paint += new System.Windows.Forms.PaintEventHandler(this.lblFontExample_Paint);
            // 
            // tpThematics
            // 
            this.tpThematics.Controls.Add(this.tabThematics);
            this.tpThematics.Name = "tpThematics";
            this.tpThematics.Padding = new System.Windows.Forms.Padding(3);
            this.tpThematics.Size = new System.Drawing.Size(591, 451);
            this.tpThematics.Text = "Thematics";
            this.tpThematics.Tooltip = "Settings for varying styling depending on data values";
            // 
            // tabThematics
            // 
            this.tabThematics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabThematics.Location = new System.Drawing.Point(3, 3);
            this.tabThematics.Name = "tabThematics";
            this.tabThematics.SelectedTabPage = this.tpThemes;
            this.tabThematics.Size = new System.Drawing.Size(585, 445);
            this.tabThematics.TabIndex = 0;
            this.tabThematics.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpThemes,
            this.tpColours,
            this.tabThickness,
            this.tabHeatMap,
            this.tpImages,
            this.tpImageSizes,
            this.tpThemeCharts,
            this.tabSceneTips});
            // 
            // tpThemes
            // 
            this.tpThemes.Controls.Add(this.cmdMakeThemeCurrent);
            this.tpThemes.Controls.Add(this.lblCurrentTheme);
            this.tpThemes.Controls.Add(this.gridThemes);
            this.tpThemes.Controls.Add(this.cmdThemesPallette);
            this.tpThemes.Controls.Add(this.btnNewTheme);
            this.tpThemes.Controls.Add(this.chkDynamicLoadTheme);
            this.tpThemes.Controls.Add(this.label59);
            this.tpThemes.Controls.Add(this.numUpDownThemTo);
            this.tpThemes.Controls.Add(this.label18);
            this.tpThemes.Controls.Add(this.numUpDownThemFrom);
            this.tpThemes.Controls.Add(this.label21);
            this.tpThemes.Controls.Add(this.label51);
            this.tpThemes.Name = "tpThemes";
            this.tpThemes.Size = new System.Drawing.Size(583, 420);
            this.tpThemes.Text = "Themes";
            // 
            // cmdMakeThemeCurrent
            // 
            this.cmdMakeThemeCurrent.Location = new System.Drawing.Point(240, 63);
            this.cmdMakeThemeCurrent.Margin = new System.Windows.Forms.Padding(2);
            this.cmdMakeThemeCurrent.Name = "cmdMakeThemeCurrent";
            this.cmdMakeThemeCurrent.Size = new System.Drawing.Size(92, 23);
            this.cmdMakeThemeCurrent.TabIndex = 40;
            this.cmdMakeThemeCurrent.Text = "Make Current";
            this.cmdMakeThemeCurrent.Click += new System.EventHandler(this.cmdMakeThemeCurrent_Click);
            // 
            // lblCurrentTheme
            // 
            this.lblCurrentTheme.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCurrentTheme.Font = new System.Drawing.Font("Tahoma", 7.875F, System.Drawing.FontStyle.Bold);
            this.lblCurrentTheme.Location = new System.Drawing.Point(96, 8);
            this.lblCurrentTheme.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCurrentTheme.Name = "lblCurrentTheme";
            this.lblCurrentTheme.Size = new System.Drawing.Size(428, 18);
            this.lblCurrentTheme.TabIndex = 39;
            this.lblCurrentTheme.Text = "None";
            this.lblCurrentTheme.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gridThemes
            // 
            this.gridThemes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridThemes.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2);
            this.gridThemes.Location = new System.Drawing.Point(-2, 91);
            this.gridThemes.MainView = this.gridViewThemes;
            this.gridThemes.Margin = new System.Windows.Forms.Padding(2);
            this.gridThemes.Name = "gridThemes";
            this.gridThemes.Size = new System.Drawing.Size(584, 310);
            this.gridThemes.TabIndex = 38;
            this.gridThemes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewThemes});
            // 
            // gridViewThemes
            // 
            this.gridViewThemes.ColumnPanelRowHeight = 0;
            this.gridViewThemes.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcThemeName});
            this.gridViewThemes.DetailHeight = 182;
            this.gridViewThemes.FooterPanelHeight = 0;
            this.gridViewThemes.GridControl = this.gridThemes;
            this.gridViewThemes.GroupRowHeight = 0;
            this.gridViewThemes.LevelIndent = 0;
            this.gridViewThemes.Name = "gridViewThemes";
            this.gridViewThemes.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewThemes.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewThemes.OptionsCustomization.AllowSort = false;
            this.gridViewThemes.OptionsSelection.MultiSelect = true;
            this.gridViewThemes.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewThemes.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewThemes.OptionsView.ShowDetailButtons = false;
            this.gridViewThemes.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewThemes.OptionsView.ShowGroupPanel = false;
            this.gridViewThemes.PreviewIndent = 0;
            this.gridViewThemes.RowHeight = 0;            
            this.gridViewThemes.ViewCaptionHeight = 0;
            this.gridViewThemes.RowStyle += new RowStyleEventHandler(this.gridViewThemes_RowStyle);
            this.gridViewThemes.MasterRowExpanding += new MasterRowCanExpandEventHandler(this.gridViewThemes_MasterRowExpanding);
            this.gridViewThemes.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridViewThemes_PopupMenuShowing);
            this.gridViewThemes.CellValueChanging += new CellValueChangedEventHandler(gridViewThemes_CellValueChanging);
            this.gridViewThemes.ValidatingEditor += new BaseContainerValidateEditorEventHandler(gridViewThemes_ValidatingEditor);
            // 
            // gcThemeName
            // 
            this.gcThemeName.Caption = "Theme Name";
            this.gcThemeName.FieldName = "Name";
            this.gcThemeName.MinWidth = 10;
            this.gcThemeName.Name = "gcThemeName";
            this.gcThemeName.OptionsColumn.AllowSort = DefaultBoolean.False;
            this.gcThemeName.Visible = true;
            this.gcThemeName.VisibleIndex = 0;
            this.gcThemeName.Width = 36;
            this.cmdThemesPallette.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdThemesPallette.AutoSize = true;
            this.cmdThemesPallette.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.cmdThemesPallette.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("cmdThemesPallette.ImageOptions.SvgImage")));
            this.cmdThemesPallette.Location = new System.Drawing.Point(541, 5);
            this.cmdThemesPallette.Margin = new System.Windows.Forms.Padding(2);
            this.cmdThemesPallette.Name = "cmdThemesPallette";
            this.cmdThemesPallette.Size = new System.Drawing.Size(38, 36);
            toolTipItem2.Text = "Predefined settings";
            superToolTip2.Items.Add(toolTipItem2);
            this.cmdThemesPallette.SuperTip = superToolTip2;
            this.cmdThemesPallette.TabIndex = 37;
            this.cmdThemesPallette.Click += new System.EventHandler(this.cmdThemesPallette_Click);
            // 
            // btnNewTheme
            // 
            this.btnNewTheme.Location = new System.Drawing.Point(154, 63);
            this.btnNewTheme.Name = "btnNewTheme";
            this.btnNewTheme.Size = new System.Drawing.Size(75, 23);
            this.btnNewTheme.TabIndex = 15;
            this.btnNewTheme.Text = "New Theme";
            this.ttMain.SetToolTip(this.btnNewTheme, "Make a new theme based on current theme");
            this.btnNewTheme.Click += new System.EventHandler(this.btnNewTheme_Click);
            // 
            // chkDynamicLoadTheme
            // 
            this.chkDynamicLoadTheme.AutoSize = true;
            this.chkDynamicLoadTheme.Location = new System.Drawing.Point(126, 68);
            this.chkDynamicLoadTheme.Name = "chkDynamicLoadTheme";
            this.chkDynamicLoadTheme.Size = new System.Drawing.Size(15, 14);
            this.chkDynamicLoadTheme.TabIndex = 13;
            this.chkDynamicLoadTheme.UseVisualStyleBackColor = true;
            // 
            // label59
            // 
            this.label59.AutoSize = true;
            this.label59.Location = new System.Drawing.Point(8, 69);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(109, 13);
            this.label59.TabIndex = 12;
            this.label59.Text = "Load based on Scale:";
            // 
            // numUpDownThemTo
            // 
            this.numUpDownThemTo.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numUpDownThemTo.Location = new System.Drawing.Point(274, 41);
            this.numUpDownThemTo.Maximum = new decimal(new int[] {
            1316134912,
            2328,
            0,
            0});
            this.numUpDownThemTo.Name = "numUpDownThemTo";
            this.numUpDownThemTo.Size = new System.Drawing.Size(114, 21);
            this.numUpDownThemTo.TabIndex = 11;
            this.numUpDownThemTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numUpDownThemTo.ThousandsSeparator = true;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(249, 43);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(21, 13);
            this.label18.TabIndex = 10;
            this.label18.Text = "to:";
            // 
            // numUpDownThemFrom
            // 
            this.numUpDownThemFrom.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numUpDownThemFrom.Location = new System.Drawing.Point(126, 41);
            this.numUpDownThemFrom.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numUpDownThemFrom.Name = "numUpDownThemFrom";
            this.numUpDownThemFrom.Size = new System.Drawing.Size(114, 21);
            this.numUpDownThemFrom.TabIndex = 9;
            this.numUpDownThemFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numUpDownThemFrom.ThousandsSeparator = true;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(8, 42);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(98, 13);
            this.label21.TabIndex = 8;
            this.label21.Text = "Display from Scale:";
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(8, 10);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(83, 13);
            this.label51.TabIndex = 0;
            this.label51.Text = "Current Theme:";
            // 
            // tpColours
            // 
            this.tpColours.Controls.Add(this.ctlDataExpressionColourColumn);
            this.tpColours.Controls.Add(this.cmdThematicColoursPallette);
            this.tpColours.Controls.Add(this.cmdClearColourColumn);
            this.tpColours.Controls.Add(this.tabColourMaps);
            this.tpColours.Controls.Add(this.label15);
            this.tpColours.Name = "tpColours";
            this.tpColours.Padding = new System.Windows.Forms.Padding(3);
            this.tpColours.Size = new System.Drawing.Size(603, 420);
            this.tpColours.Text = "Colours";
            // 
            // ctlDataExpressionColourColumn
            // 
            this.ctlDataExpressionColourColumn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlDataExpressionColourColumn.Layer = null;
            this.ctlDataExpressionColourColumn.Location = new System.Drawing.Point(102, 25);
            this.ctlDataExpressionColourColumn.Margin = new System.Windows.Forms.Padding(1);
            this.ctlDataExpressionColourColumn.Name = "ctlDataExpressionColourColumn";
            this.ctlDataExpressionColourColumn.Size = new System.Drawing.Size(383, 19);
            this.ctlDataExpressionColourColumn.SyntaxEditor = null;
            this.ctlDataExpressionColourColumn.TabIndex = 36;
            this.ctlDataExpressionColourColumn.Value = "";
            this.ctlDataExpressionColourColumn.Validated += new System.EventHandler(this.cbColourColumn_Validated);
            // 
            // cmdThematicColoursPallette
            // 
            this.cmdThematicColoursPallette.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdThematicColoursPallette.AutoSize = true;
            this.cmdThematicColoursPallette.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.cmdThematicColoursPallette.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("cmdThematicColoursPallette.ImageOptions.SvgImage")));
            this.cmdThematicColoursPallette.Location = new System.Drawing.Point(553, 5);
            this.cmdThematicColoursPallette.Margin = new System.Windows.Forms.Padding(2);
            this.cmdThematicColoursPallette.Name = "cmdThematicColoursPallette";
            this.cmdThematicColoursPallette.Size = new System.Drawing.Size(38, 36);
            toolTipItem3.Text = "Predefined settings";
            superToolTip3.Items.Add(toolTipItem3);
            this.cmdThematicColoursPallette.SuperTip = superToolTip3;
            this.cmdThematicColoursPallette.TabIndex = 35;
            this.cmdThematicColoursPallette.ToolTip = "Predefined settings";
            this.cmdThematicColoursPallette.Click += new System.EventHandler(this.cmdThematicColoursPallette_Click);
            // 
            // cmdClearColourColumn
            // 
            this.cmdClearColourColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClearColourColumn.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.RemoveLayer;
            this.cmdClearColourColumn.Location = new System.Drawing.Point(493, 22);
            this.cmdClearColourColumn.Name = "cmdClearColourColumn";
            this.cmdClearColourColumn.Size = new System.Drawing.Size(23, 23);
            this.cmdClearColourColumn.TabIndex = 34;
            this.ttMain.SetToolTip(this.cmdClearColourColumn, "Clear colour column");
            this.cmdClearColourColumn.Click += new System.EventHandler(this.cmdClearColourColumn_Click);
            // 
            // tabColourMaps
            // 
            this.tabColourMaps.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabColourMaps.Location = new System.Drawing.Point(10, 69);
            this.tabColourMaps.Name = "tabColourMaps";
            this.tabColourMaps.SelectedTabPage = this.tpColourMapStrings;
            this.tabColourMaps.Size = new System.Drawing.Size(588, 345);
            this.tabColourMaps.TabIndex = 33;
            this.tabColourMaps.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpColourMapStrings,
            this.tpColourMapNumbers});
            // 
            // tpColourMapStrings
            // 
            this.tpColourMapStrings.Controls.Add(this.cmdStringSortDescending);
            this.tpColourMapStrings.Controls.Add(this.cmdStringSortAscending);
            this.tpColourMapStrings.Controls.Add(this.gcStringTheme);
            this.tpColourMapStrings.Controls.Add(this.cmdClearStringColourMap);
            this.tpColourMapStrings.Controls.Add(this.cmdUniqueStringValues);
            this.tpColourMapStrings.Name = "tpColourMapStrings";
            this.tpColourMapStrings.Padding = new System.Windows.Forms.Padding(3);
            this.tpColourMapStrings.Size = new System.Drawing.Size(586, 320);
            this.tpColourMapStrings.Text = "Colour based on text values";
            // 
            // cmdStringSortDescending
            // 
            this.cmdStringSortDescending.Location = new System.Drawing.Point(326, 7);
            this.cmdStringSortDescending.Name = "cmdStringSortDescending";
            this.cmdStringSortDescending.Size = new System.Drawing.Size(97, 23);
            this.cmdStringSortDescending.TabIndex = 12;
            this.cmdStringSortDescending.Text = "Sort Descending";
            this.cmdStringSortDescending.Click += new System.EventHandler(this.cmdStringSortDescending_Click);
            // 
            // cmdStringSortAscending
            // 
            this.cmdStringSortAscending.Location = new System.Drawing.Point(222, 7);
            this.cmdStringSortAscending.Name = "cmdStringSortAscending";
            this.cmdStringSortAscending.Size = new System.Drawing.Size(97, 23);
            this.cmdStringSortAscending.TabIndex = 11;
            this.cmdStringSortAscending.Text = "Sort Ascending";
            this.cmdStringSortAscending.Click += new System.EventHandler(this.cmdStringSortAscending_Click);
            // 
            // gcStringTheme
            // 
            this.gcStringTheme.AllowDrop = true;
            this.gcStringTheme.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gcStringTheme.ContextMenuStrip = this.ctxColourMap;
            this.gcStringTheme.Location = new System.Drawing.Point(6, 36);
            this.gcStringTheme.MainView = this.gvStringTheme;
            this.gcStringTheme.Name = "gcStringTheme";
            this.gcStringTheme.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repColorPick});
            this.gcStringTheme.Size = new System.Drawing.Size(574, 276);
            this.gcStringTheme.TabIndex = 10;
            this.gcStringTheme.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvStringTheme});
            this.gcStringTheme.DragDrop += new System.Windows.Forms.DragEventHandler(this.gcStringTheme_DragDrop);
            this.gcStringTheme.DragOver += new System.Windows.Forms.DragEventHandler(this.gcStringTheme_DragOver);
            this.gcStringTheme.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gcStringTheme_KeyDown);
            // 
            // ctxColourMap
            // 
            this.ctxColourMap.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctxColourMap.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsColourMapMenuInsert,
            this.tsColourMapMenudelete});
            this.ctxColourMap.Name = "ctxColourMap";
            this.ctxColourMap.Size = new System.Drawing.Size(124, 80);
            // 
            // tsColourMapMenuInsert
            // 
            this.tsColourMapMenuInsert.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Insert_16x16;
            this.tsColourMapMenuInsert.Name = "tsColourMapMenuInsert";
            this.tsColourMapMenuInsert.Size = new System.Drawing.Size(123, 38);
            this.tsColourMapMenuInsert.Text = "Insert";
            this.tsColourMapMenuInsert.Click += new System.EventHandler(this.tsColourMapMenuInsert_Click);
            // 
            // tsColourMapMenudelete
            // 
            this.tsColourMapMenudelete.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Close_16x16;
            this.tsColourMapMenudelete.Name = "tsColourMapMenudelete";
            this.tsColourMapMenudelete.Size = new System.Drawing.Size(123, 38);
            this.tsColourMapMenudelete.Text = "Delete";
            this.tsColourMapMenudelete.Click += new System.EventHandler(this.tsColourMapMenudelete_Click);
            // 
            // gvStringTheme
            // 
            this.gvStringTheme.ColumnPanelRowHeight = 0;
            this.gvStringTheme.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcStringThemeValue,
            this.gcStringThemeColour});
            this.gvStringTheme.DetailHeight = 182;
            this.gvStringTheme.FooterPanelHeight = 0;
            this.gvStringTheme.GridControl = this.gcStringTheme;
            this.gvStringTheme.GroupRowHeight = 0;
            this.gvStringTheme.LevelIndent = 0;
            this.gvStringTheme.Name = "gvStringTheme";
            this.gvStringTheme.OptionsCustomization.AllowColumnMoving = false;
            this.gvStringTheme.OptionsCustomization.AllowGroup = false;
            this.gvStringTheme.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvStringTheme.OptionsCustomization.AllowSort = false;
            this.gvStringTheme.OptionsSelection.MultiSelect = true;
            this.gvStringTheme.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvStringTheme.OptionsView.ShowGroupPanel = false;
            this.gvStringTheme.PreviewIndent = 0;
            this.gvStringTheme.RowHeight = 0;
            this.gvStringTheme.ViewCaptionHeight = 0;
            // 
            // gcStringThemeValue
            // 
            this.gcStringThemeValue.Caption = "Value";
            this.gcStringThemeValue.FieldName = "StringMapped";
            this.gcStringThemeValue.MinWidth = 10;
            this.gcStringThemeValue.Name = "gcStringThemeValue";
            this.gcStringThemeValue.Visible = true;
            this.gcStringThemeValue.VisibleIndex = 0;
            this.gcStringThemeValue.Width = 36;
            // 
            // gcStringThemeColour
            // 
            this.gcStringThemeColour.Caption = "Colour";
            this.gcStringThemeColour.ColumnEdit = this.repColorPick;
            this.gcStringThemeColour.FieldName = "Color";
            this.gcStringThemeColour.MinWidth = 10;
            this.gcStringThemeColour.Name = "gcStringThemeColour";
            this.gcStringThemeColour.Visible = true;
            this.gcStringThemeColour.VisibleIndex = 1;
            this.gcStringThemeColour.Width = 36;
            // 
            // repColorPick
            // 
            this.repColorPick.AutoHeight = false;
            this.repColorPick.AutomaticColor = System.Drawing.Color.Black;
            this.repColorPick.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new EditorButton(ButtonPredefines.Clear)});
            this.repColorPick.Name = "repColorPick";
            // 
            // cmdClearStringColourMap
            // 
            this.cmdClearStringColourMap.Location = new System.Drawing.Point(155, 7);
            this.cmdClearStringColourMap.Name = "cmdClearStringColourMap";
            this.cmdClearStringColourMap.Size = new System.Drawing.Size(62, 23);
            this.cmdClearStringColourMap.TabIndex = 9;
            this.cmdClearStringColourMap.Text = "Clear";
            this.cmdClearStringColourMap.Click += new System.EventHandler(this.cmdClearStringColourMap_Click);
            // 
            // cmdUniqueStringValues
            // 
            this.cmdUniqueStringValues.Location = new System.Drawing.Point(6, 6);
            this.cmdUniqueStringValues.Name = "cmdUniqueStringValues";
            this.cmdUniqueStringValues.Size = new System.Drawing.Size(143, 24);
            this.cmdUniqueStringValues.TabIndex = 4;
            this.cmdUniqueStringValues.Text = "Choose Unique Colours";
            this.cmdUniqueStringValues.Click += new System.EventHandler(this.cmdUniqueStringValues_Click);
            // 
            // tpColourMapNumbers
            // 
            this.tpColourMapNumbers.Controls.Add(this.cmbThemeNumberFormat);
            this.tpColourMapNumbers.Controls.Add(this.label67);
            this.tpColourMapNumbers.Controls.Add(this.cmdNumbersFlipColours);
            this.tpColourMapNumbers.Controls.Add(this.cmdNumbersSortDsc);
            this.tpColourMapNumbers.Controls.Add(this.cmdNumbersSortAsc);
            this.tpColourMapNumbers.Controls.Add(this.cmdNumberBestFill);
            this.tpColourMapNumbers.Controls.Add(this.gcNumberTheme);
            this.tpColourMapNumbers.Controls.Add(this.cmdDataMineColours);
            this.tpColourMapNumbers.Controls.Add(this.cmdClearNumMap);
            this.tpColourMapNumbers.Controls.Add(this.cmdAutoFillNumbers);
            this.tpColourMapNumbers.Controls.Add(this.numAutoFillNumberCount);
            this.tpColourMapNumbers.Controls.Add(this.label30);
            this.tpColourMapNumbers.Controls.Add(this.cbMapType);
            this.tpColourMapNumbers.Controls.Add(this.label12);
            this.tpColourMapNumbers.Name = "tpColourMapNumbers";
            this.tpColourMapNumbers.Padding = new System.Windows.Forms.Padding(3);
            this.tpColourMapNumbers.Size = new System.Drawing.Size(586, 320);
            this.tpColourMapNumbers.Text = "Colour based on number ranges";
            // 
            // cmbThemeNumberFormat
            // 
            this.cmbThemeNumberFormat.FormattingEnabled = true;
            this.cmbThemeNumberFormat.Items.AddRange(new object[] {
            "0,0",
            "0,0.0",
            "0,0.00",
            "0,0.000"});
            this.cmbThemeNumberFormat.Location = new System.Drawing.Point(270, 9);
            this.cmbThemeNumberFormat.Name = "cmbThemeNumberFormat";
            this.cmbThemeNumberFormat.Size = new System.Drawing.Size(79, 21);
            this.cmbThemeNumberFormat.TabIndex = 17;
            this.cmbThemeNumberFormat.TextChanged += new System.EventHandler(this.cmbThemeNumberFormat_TextChanged);
            // 
            // label67
            // 
            this.label67.AutoSize = true;
            this.label67.Location = new System.Drawing.Point(224, 13);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(45, 13);
            this.label67.TabIndex = 16;
            this.label67.Text = "Format:";
            // 
            // cmdNumbersFlipColours
            // 
            this.cmdNumbersFlipColours.Location = new System.Drawing.Point(141, 7);
            this.cmdNumbersFlipColours.Name = "cmdNumbersFlipColours";
            this.cmdNumbersFlipColours.Size = new System.Drawing.Size(80, 23);
            this.cmdNumbersFlipColours.TabIndex = 15;
            this.cmdNumbersFlipColours.Text = "Flip Colours";
            this.ttMain.SetToolTip(this.cmdNumbersFlipColours, "Flip Colours");
            this.cmdNumbersFlipColours.Click += new System.EventHandler(this.cmdNumbersFlipColours_Click);
            // 
            // cmdNumbersSortDsc
            // 
            this.cmdNumbersSortDsc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdNumbersSortDsc.Location = new System.Drawing.Point(503, 151);
            this.cmdNumbersSortDsc.Name = "cmdNumbersSortDsc";
            this.cmdNumbersSortDsc.Size = new System.Drawing.Size(75, 23);
            this.cmdNumbersSortDsc.TabIndex = 14;
            this.cmdNumbersSortDsc.Text = "Sort Dsc";
            this.ttMain.SetToolTip(this.cmdNumbersSortDsc, "Sort Descending");
            this.cmdNumbersSortDsc.Click += new System.EventHandler(this.cmdNumbersSortDsc_Click);
            // 
            // cmdNumbersSortAsc
            // 
            this.cmdNumbersSortAsc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdNumbersSortAsc.Location = new System.Drawing.Point(503, 122);
            this.cmdNumbersSortAsc.Name = "cmdNumbersSortAsc";
            this.cmdNumbersSortAsc.Size = new System.Drawing.Size(75, 23);
            this.cmdNumbersSortAsc.TabIndex = 13;
            this.cmdNumbersSortAsc.Text = "Sort Asc";
            this.ttMain.SetToolTip(this.cmdNumbersSortAsc, "Sort Ascending");
            this.cmdNumbersSortAsc.Click += new System.EventHandler(this.cmdNumbersSortAsc_Click);
            // 
            // cmdNumberBestFill
            // 
            this.cmdNumberBestFill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdNumberBestFill.Location = new System.Drawing.Point(502, 64);
            this.cmdNumberBestFill.Name = "cmdNumberBestFill";
            this.cmdNumberBestFill.Size = new System.Drawing.Size(75, 23);
            this.cmdNumberBestFill.TabIndex = 12;
            this.cmdNumberBestFill.Text = "Best Fill";
            this.ttMain.SetToolTip(this.cmdNumberBestFill, "Fill with variable ranges optimally using data distribution \r\nso that colours ar" +
        "e as distinct as possible\r\n");
            this.cmdNumberBestFill.Click += new System.EventHandler(this.cmdBestFillNumbers_Click);
            // 
            // gcNumberTheme
            //
            this.gcNumberTheme.AllowDrop = true;
            this.gcNumberTheme.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.gcNumberTheme.ContextMenuStrip = this.ctxColourMap;
            this.gcNumberTheme.Location = new System.Drawing.Point(6, 36);
            this.gcNumberTheme.MainView = this.gvNumberTheme;
            this.gcNumberTheme.Name = "gcNumberTheme";
            this.gcNumberTheme.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repNumberColour,
            this.repositoryItemValueEdit});
            this.gcNumberTheme.Size = new System.Drawing.Size(491, 276);
            this.gcNumberTheme.TabIndex = 11;
            this.gcNumberTheme.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvNumberTheme});
            this.gcNumberTheme.DragDrop += new System.Windows.Forms.DragEventHandler(this.gcNumberTheme_DragDrop);
            this.gcNumberTheme.DragOver += new System.Windows.Forms.DragEventHandler(this.gcNumberTheme_DragOver);
            this.gcNumberTheme.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gcNumberTheme_KeyDown);
            // 
            // gvNumberTheme
            // 
            this.gvNumberTheme.ColumnPanelRowHeight = 0;
            this.gvNumberTheme.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcNumberValue,
            this.gcNumberColour});
            this.gvNumberTheme.DetailHeight = 182;
            this.gvNumberTheme.FooterPanelHeight = 0;
            this.gvNumberTheme.GridControl = this.gcNumberTheme;
            this.gvNumberTheme.GroupRowHeight = 0;
            this.gvNumberTheme.LevelIndent = 0;
            this.gvNumberTheme.Name = "gvNumberTheme";
            this.gvNumberTheme.OptionsCustomization.AllowColumnMoving = false;
            this.gvNumberTheme.OptionsCustomization.AllowGroup = false;
            this.gvNumberTheme.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvNumberTheme.OptionsCustomization.AllowSort = false;
            this.gvNumberTheme.OptionsSelection.MultiSelect = true;
            this.gvNumberTheme.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvNumberTheme.OptionsView.ShowGroupPanel = false;
            this.gvNumberTheme.PreviewIndent = 0;
            this.gvNumberTheme.RowHeight = 0;
            this.gvNumberTheme.ViewCaptionHeight = 0;
            this.gvNumberTheme.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gvNumberTheme_CellValueChanged);
            this.gvNumberTheme.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.gvNumberTheme_InvalidValueException);
            // 
            // gcNumberValue
            // 
            this.gcNumberValue.Caption = "Value";
            this.gcNumberValue.ColumnEdit = this.repositoryItemValueEdit;
            this.gcNumberValue.DisplayFormat.FormatString = "0.00";
            this.gcNumberValue.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcNumberValue.FieldName = "NumberMapped";
            this.gcNumberValue.MinWidth = 10;
            this.gcNumberValue.Name = "gcNumberValue";
            this.gcNumberValue.UnboundType = DevExpress.Data.UnboundColumnType.Bound;
            this.gcNumberValue.Visible = true;
            this.gcNumberValue.VisibleIndex = 0;
            this.gcNumberValue.Width = 36;
            // 
            // repositoryItemValueEdit
            //
            this.repositoryItemValueEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.OutlineButton;
            this.repositoryItemValueEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.repositoryItemValueEdit.AutoHeight = false;
            this.repositoryItemValueEdit.DisplayFormat.FormatString = "0.00";
            this.repositoryItemValueEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemValueEdit.Name = "repositoryItemValueEdit";
            this.repositoryItemValueEdit.NullText = "No Value";
            // 
            // gcNumberColour
            // 
            this.gcNumberColour.Caption = "Colour";
            this.gcNumberColour.ColumnEdit = this.repNumberColour;
            this.gcNumberColour.FieldName = "Color";
            this.gcNumberColour.MinWidth = 10;
            this.gcNumberColour.Name = "gcNumberColour";
            this.gcNumberColour.Visible = true;
            this.gcNumberColour.VisibleIndex = 1;
            this.gcNumberColour.Width = 36;
            // 
            // repNumberColour
            // 
            this.repNumberColour.AutoHeight = false;
            this.repNumberColour.AutomaticColor = System.Drawing.Color.Black;
            this.repNumberColour.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new EditorButton(ButtonPredefines.Clear)});

            this.repNumberColour.Name = "repNumberColour";
            // 
            // cmdDataMineColours
            // 
            this.cmdDataMineColours.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDataMineColours.Location = new System.Drawing.Point(503, 177);
            this.cmdDataMineColours.Name = "cmdDataMineColours";
            this.cmdDataMineColours.Size = new System.Drawing.Size(75, 23);
            this.cmdDataMineColours.TabIndex = 9;
            this.cmdDataMineColours.Text = "Datamine";
            this.ttMain.SetToolTip(this.cmdDataMineColours, "Use Datamine color numbers and colours. Assumes colour column has values from 1 t" +
        "o 64");
            this.cmdDataMineColours.Click += new System.EventHandler(this.cmdDataMineColours_Click);
            // 
            // cmdClearNumMap
            // 
            this.cmdClearNumMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClearNumMap.Location = new System.Drawing.Point(503, 93);
            this.cmdClearNumMap.Name = "cmdClearNumMap";
            this.cmdClearNumMap.Size = new System.Drawing.Size(74, 23);
            this.cmdClearNumMap.TabIndex = 8;
            this.cmdClearNumMap.Text = "Clear";
            this.cmdClearNumMap.Click += new System.EventHandler(this.cmdClearNumMap_Click);
            // 
            // cmdAutoFillNumbers
            // 
            this.cmdAutoFillNumbers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAutoFillNumbers.Location = new System.Drawing.Point(502, 35);
            this.cmdAutoFillNumbers.Name = "cmdAutoFillNumbers";
            this.cmdAutoFillNumbers.Size = new System.Drawing.Size(75, 23);
            this.cmdAutoFillNumbers.TabIndex = 4;
            this.cmdAutoFillNumbers.Text = "Auto Fill";
            this.ttMain.SetToolTip(this.cmdAutoFillNumbers, "Fill with evenly sized ranges");
            this.cmdAutoFillNumbers.Click += new System.EventHandler(this.cmdAutoFillNumbers_Click);
            // 
            // numAutoFillNumberCount
            //
            this.numAutoFillNumberCount.Location = new System.Drawing.Point(434, 10);
            this.numAutoFillNumberCount.Maximum = new decimal(new int[] {50, 0, 0, 0});
            this.numAutoFillNumberCount.Minimum = new decimal(new int[] {2, 0, 0, 0});
            this.numAutoFillNumberCount.Name = "numAutoFillNumberCount";
            this.numAutoFillNumberCount.Size = new System.Drawing.Size(38, 21);
            this.numAutoFillNumberCount.TabIndex = 6;
            this.numAutoFillNumberCount.Value = new decimal(new int[] {5, 0, 0, 0});
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(354, 12);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(78, 13);
            this.label30.TabIndex = 5;
            this.label30.Text = "Autofill values:";
            // 
            // cbMapType
            // 
            this.cbMapType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMapType.FormattingEnabled = true;
            this.cbMapType.Items.AddRange(new object[] {
            "Linear",
            "Step"});
            this.cbMapType.Location = new System.Drawing.Point(66, 9);
            this.cbMapType.Name = "cbMapType";
            this.cbMapType.Size = new System.Drawing.Size(67, 21);
        }

        #endregion
    }
}
