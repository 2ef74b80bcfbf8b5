/*
 * Defines a wait form that shows a DevExpress progress panel with a caption and a description. The
 * constructor builds the controls in InitializeComponent2 and then lets the panel size its own
 * height. SetCaption and SetDescription pass each text to the base wait form and also copy it onto
 * the panel, which is what displays it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using DevExpress.Diagram.Core;
using DevExpress.XtraDiagram;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.Utils.Drawing;

using BrireLix.Build;
using BrireLix.IsolatedObject;

namespace BrireLix.Spatial.StoryBoard
{
    public class WaitForm : DevExpress.XtraWaitForm.WaitForm
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraWaitForm.ProgressPanel progressPanel1;
        private System.Windows.Forms.TableLayoutPanel tablelayout;

        public WaitForm()
        {
            InitializeComponent2();
            // Set after the layout is built so the panel can compute its own height instead of
            // keeping the 39-pixel height assigned in InitializeComponent2.
            progressPanel1.AutoHeight = true;
        }

        #region Overrides
        public override void SetCaption(string caption)
        {
            base.SetCaption(caption);
            this.progressPanel1.Caption = caption;
        }
        public override void SetDescription(string description)
        {
            base.SetDescription(description);
            this.progressPanel1.Description = description;
        }
        /// <summary>
        /// Only forwards to the base class, so no command gets extra handling here.
        /// </summary>
        public override void ProcessCommand(Enum cmd, object arg)
        {
            base.ProcessCommand(cmd, arg);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a single-cell TableLayoutPanel that fills the form and docks the progress panel
        /// inside it. Layout is suspended while the properties are set and resumed at the end, so
        /// the controls are laid out once rather than after every change.
        /// </summary>
        private void InitializeComponent2()
        {
            this.progressPanel1 = new DevExpress.XtraWaitForm.ProgressPanel();
            this.tablelayout = new System.Windows.Forms.TableLayoutPanel();
            this.tablelayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressPanel1
            // 
            this.progressPanel1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanel1.Appearance.Options.UseBackColor = true;
            // Caption and description fonts reuse the default control font family at 12 and 8.25
            // points.
            this.progressPanel1.AppearanceCaption.Font = new System.Drawing.Font(System.Windows.Forms.Control.DefaultFont.FontFamily, 12F);
            this.progressPanel1.AppearanceCaption.Options.UseFont = true;
            this.progressPanel1.AppearanceDescription.Font = new System.Drawing.Font(System.Windows.Forms.Control.DefaultFont.FontFamily, 8.25F);
            this.progressPanel1.AppearanceDescription.Options.UseFont = true;
            this.progressPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressPanel1.ImageHorzOffset = 20;
            // Location and Size are only initial values; with Dock set to Fill, the table cell
            // decides the panel's final bounds.
            this.progressPanel1.Location = new System.Drawing.Point(0, 17);
            this.progressPanel1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.progressPanel1.Name = nameof(progressPanel1);
            this.progressPanel1.Size = new System.Drawing.Size(246, 39);
            this.progressPanel1.TabIndex = 0;
            this.progressPanel1.Text = nameof(progressPanel1);
            // 
            // tablelayout
            // 
            this.tablelayout.AutoSize = true;
            // With GrowAndShrink the table, and below it the form, resize to fit their content, so
            // the 246 by 73 sizes are starting values.
            this.tablelayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tablelayout.BackColor = System.Drawing.Color.Transparent;
            this.tablelayout.ColumnCount = 1;
            this.tablelayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tablelayout.Controls.Add(this.progressPanel1, 0, 0);
            this.tablelayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablelayout.Location = new System.Drawing.Point(0, 0);
            this.tablelayout.Name = nameof(tablelayout);
            // The heights add up: padding 14 + panel margin 3 + panel 39 + margin 3 + padding 14 =
            // 73, the table and client height, and 14 + 3 = 17 matches the panel's Y location.
            this.tablelayout.Padding = new System.Windows.Forms.Padding(0, 14, 0, 14);
            this.tablelayout.RowCount = 1;
            this.tablelayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tablelayout.Size = new System.Drawing.Size(246, 73);
            this.tablelayout.TabIndex = 1;
            // 
            // WaitForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(246, 73);
            this.Controls.Add(this.tablelayout);
            this.DoubleBuffered = true;
            this.Name = nameof(WaitForm);
            // With Manual, the form opens at its Location property instead of being centred.
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = nameof(WaitForm);
            // ResumeLayout(false) skips an immediate layout pass, leaving it to the single
            // PerformLayout call that follows.
            this.tablelayout.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
