/*
 * Positions the image and alignment controls, then ends initialization and resumes layout for the
 * panel's controls.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerProperties : UserControl
    {
        private void InitializeComponentPart5()
        {
            // 
            // button12
            // 
            button12.Location = new Point(540, 33);
            button12.Name = "button12";
            button12.Size = new Size(23, 20);
            button12.TabIndex = 37;
            button12.Text = "...";
            // 
            // textBox1
            // 
            textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBox1.Location = new Point(98, 33);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(435, 20);
            textBox1.TabIndex = 36;
            // 
            // label35
            // 
            label35.AutoSize = true;
            label35.Location = new Point(8, 36);
            label35.Name = "label35";
            label35.Size = new Size(84, 13);
            label35.TabIndex = 35;
            label35.Text = "Selected Image:";
            // 
            // comboBox1
            // 
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Items.AddRange(new object[] { "Top", "VCenter", "Bottom" });
            comboBox1.Location = new Point(345, 61);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new Size(113, 21);
            comboBox1.TabIndex = 34;
            // 
            // label36
            // 
            label36.AutoSize = true;
            label36.Location = new Point(248, 64);
            label36.Name = "label36";
            label36.Size = new Size(91, 13);
            label36.TabIndex = 33;
            label36.Text = "VerticalAlignment:";
            // 
            // comboBox2
            // 
            comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox2.FormattingEnabled = true;
            comboBox2.Items.AddRange(new object[] { "Left", "Center", "Right" });
            comboBox2.Location = new Point(120, 61);
            comboBox2.Name = "comboBox2";
            comboBox2.Size = new Size(113, 21);
            comboBox2.TabIndex = 32;
            // 
            // label37
            // 
            label37.AutoSize = true;
            label37.Location = new Point(8, 64);
            label37.Name = "label37";
            label37.Size = new Size(106, 13);
            label37.TabIndex = 31;
            label37.Text = "Horizontal Alignment:";
            // 
            // button13
            // 
            button13.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button13.Location = new Point(539, 8);
            button13.Name = "button13";
            button13.Size = new Size(23, 20);
            button13.TabIndex = 3;
            button13.Text = "...";
            // 
            // textBox2
            // 
            textBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBox2.Location = new Point(98, 8);
            textBox2.Name = "textBox2";
            textBox2.Size = new Size(435, 20);
            textBox2.TabIndex = 2;
            // 
            // label38
            // 
            label38.AutoSize = true;
            label38.Location = new Point(8, 11);
            label38.Name = "label38";
            label38.Size = new Size(76, 13);
            label38.TabIndex = 0;
            label38.Text = "Default Image:";
            // 
            // pictureBox1
            // 
            pictureBox1.Location = new Point(221, 97);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(118, 105);
            pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBox1.TabIndex = 38;
            pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            pictureBox2.Location = new Point(11, 97);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(118, 105);
            pictureBox2.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBox2.TabIndex = 1;
            pictureBox2.TabStop = false;
            // 
            // ucLayerProperties
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabMain);
            Name = "ucLayerProperties";
            Size = new Size(686, 453);
            ((System.ComponentModel.ISupportInitialize)tabMain).EndInit();
            tabMain.ResumeLayout(false);
            tpGeneral.ResumeLayout(false);
            tpGeneral.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)picLayerImage).EndInit();
            ((System.ComponentModel.ISupportInitialize)numDimension).EndInit();
            ((System.ComponentModel.ISupportInitialize)zcTransparency.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)zcTransparency).EndInit();
            ((System.ComponentModel.ISupportInitialize)numScaleTo).EndInit();
            ((System.ComponentModel.ISupportInitialize)numScaleFrom).EndInit();
            tpData.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numUDMaxDynamicRecs).EndInit();
            tpStyling.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)tabStyling).EndInit();
            tabStyling.ResumeLayout(false);
            tpStylingBasic.ResumeLayout(false);
            tpStylingBasic.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)cpBorderColour.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)numBorderDash).EndInit();
            ((System.ComponentModel.ISupportInitialize)numLineBorderWidth).EndInit();
            ((System.ComponentModel.ISupportInitialize)numBorderSpace).EndInit();
            ((System.ComponentModel.ISupportInitialize)numDashLength).EndInit();
            ((System.ComponentModel.ISupportInitialize)numSpaceLength).EndInit();
            ((System.ComponentModel.ISupportInitialize)cpSelected.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cpDefault.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)numSelectedThickness).EndInit();
            ((System.ComponentModel.ISupportInitialize)numLineWidth).EndInit();
            tpStylingImages.ResumeLayout(false);
            tpStylingImages.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numSelImageScale).EndInit();
            ((System.ComponentModel.ISupportInitialize)numDefltImageScale).EndInit();
            ((System.ComponentModel.ISupportInitialize)numImageGap).EndInit();
            ((System.ComponentModel.ISupportInitialize)pbSelectedImage).EndInit();
            ((System.ComponentModel.ISupportInitialize)pbDefaultImage).EndInit();
            tpStylingLineImages.ResumeLayout(false);
            tpStylingLineImages.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numEndImageScale).EndInit();
            ((System.ComponentModel.ISupportInitialize)numStartImageScale).EndInit();
            ((System.ComponentModel.ISupportInitialize)pbEndImage).EndInit();
            ((System.ComponentModel.ISupportInitialize)pbStartImage).EndInit();
            tpStylingGrid.ResumeLayout(false);
            tpStylingGrid.PerformLayout();
            tpSurfaces.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)tabSurfaces).EndInit();
            tabSurfaces.ResumeLayout(false);
            tpSurfaceImages.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gdDrapeImages).EndInit();
            ((System.ComponentModel.ISupportInitialize)gvDrapeImages).EndInit();
            ((System.ComponentModel.ISupportInitialize)repItemDrapeImageProjWKT).EndInit();
            tpText.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)tabTextSettings).EndInit();
            tabTextSettings.ResumeLayout(false);
            tpTextBasic.ResumeLayout(false);
            tpTextBasic.PerformLayout();
            groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)luTextFormat.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)numAnnotationPriority).EndInit();
            ((System.ComponentModel.ISupportInitialize)numTextScaleFrom).EndInit();
            ((System.ComponentModel.ISupportInitialize)numTextScaleTo).EndInit();
            tpTextEffects.ResumeLayout(false);
            EffectsPanel.ResumeLayout(false);
            EffectsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)cpTextHaloColour.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)numPadding).EndInit();
            ((System.ComponentModel.ISupportInitialize)numHaloWidth).EndInit();
            ((System.ComponentModel.ISupportInitialize)cpTextBackColour.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cpTextBorderColour.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)numBW).EndInit();
            tpThematics.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)tabThematics).EndInit();
            tabThematics.ResumeLayout(false);
            tpThemes.ResumeLayout(false);
            tpThemes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)gridThemes).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridViewThemes).EndInit();
            ((System.ComponentModel.ISupportInitialize)numUpDownThemTo).EndInit();
            ((System.ComponentModel.ISupportInitialize)numUpDownThemFrom).EndInit();
            tpColours.ResumeLayout(false);
            tpColours.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)tabColourMaps).EndInit();
            tabColourMaps.ResumeLayout(false);
            tpColourMapStrings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gcStringTheme).EndInit();
            ctxColourMap.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gvStringTheme).EndInit();
            ((System.ComponentModel.ISupportInitialize)repColorPick).EndInit();
            tpColourMapNumbers.ResumeLayout(false);
            tpColourMapNumbers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)gcNumberTheme).EndInit();
            ((System.ComponentModel.ISupportInitialize)gvNumberTheme).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemValueEdit).EndInit();
            ((System.ComponentModel.ISupportInitialize)repNumberColour).EndInit();
            ((System.ComponentModel.ISupportInitialize)numAutoFillNumberCount).EndInit();
            tabThickness.ResumeLayout(false);
            tabThickness.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numMaxThickness).EndInit();
            ((System.ComponentModel.ISupportInitialize)numMinThickness).EndInit();
            ((System.ComponentModel.ISupportInitialize)numMaxThicknessValue).EndInit();
            ((System.ComponentModel.ISupportInitialize)numMinThicknessValue).EndInit();
            tabHeatMap.ResumeLayout(false);
            tabHeatMap.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)gdHeatMapColours).EndInit();
            ((System.ComponentModel.ISupportInitialize)gvHeatMapColours).EndInit();
            ((System.ComponentModel.ISupportInitialize)repHeatMapColourEdit).EndInit();
            pnlHeatMapAdvanced.ResumeLayout(false);
            pnlHeatMapAdvanced.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numHeatMapXCells).EndInit();
            ((System.ComponentModel.ISupportInitialize)numHeatMapYCells).EndInit();
            tpImages.ResumeLayout(false);
            tpImages.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgImageMap).EndInit();
            tpImageSizes.ResumeLayout(false);
            tpImageSizes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numScaleImageTo).EndInit();
            ((System.ComponentModel.ISupportInitialize)numScaleImageFrom).EndInit();
            ((System.ComponentModel.ISupportInitialize)numMaxImageScalingValue).EndInit();
            ((System.ComponentModel.ISupportInitialize)numMinImageScalingValue).EndInit();
            tpThemeCharts.ResumeLayout(false);
            tpThemeCharts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numChartHeight).EndInit();
            ((System.ComponentModel.ISupportInitialize)numChartWidth).EndInit();
            tabSceneTips.ResumeLayout(false);
            tabSceneTips.PerformLayout();
            tpProjection.ResumeLayout(false);
            tpInputTransform.ResumeLayout(false);
            tpEventScripts.ResumeLayout(false);
            tpEditing.ResumeLayout(false);
            tpEditing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numEditColumns).EndInit();
            tpAllProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pgMain).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown1).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).EndInit();
            ResumeLayout(false);
        }
    }
}
