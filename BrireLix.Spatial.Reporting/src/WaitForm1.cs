/*
 * A DevExpress wait form showing a single ProgressPanel that fills an auto-sizing one-cell table
 * layout. Caption and description text passed to SetCaption and SetDescription goes both to the
 * base form and to the panel.
 */
using System;



using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;


using DevExpress.XtraSplashScreen;
using DevExpress.XtraWaitForm;

namespace BrireLix.Spatial.Reporting
{
   /// <summary>
   /// Summary description for WaitForm1.
   /// </summary>
   public class WaitForm1 : WaitForm
   {
      #region Designer generated code

      private System.ComponentModel.IContainer components;
      private DevExpress.XtraWaitForm.ProgressPanel progressPanel;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

      private void InitializeComponent()
      {
         this.progressPanel = new DevExpress.XtraWaitForm.ProgressPanel();
         this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
         this.tableLayoutPanel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // progressPanel
         // 
         this.progressPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
         this.progressPanel.Appearance.Options.UseBackColor = true;
         this.progressPanel.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 12F);
         this.progressPanel.AppearanceCaption.Options.UseFont = true;
         this.progressPanel.AppearanceDescription.Font = new System.Drawing.Font("Tahoma", 8.25F);
         this.progressPanel.AppearanceDescription.Options.UseFont = true;
         this.progressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.progressPanel.ImageHorzOffset = 20;
         this.progressPanel.Location = new System.Drawing.Point(0, 17);
         this.progressPanel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
         this.progressPanel.Name = "progressPanel";
         this.progressPanel.Size = new System.Drawing.Size(246, 39);
         this.progressPanel.TabIndex = 0;
         this.progressPanel.Text = "progressPanel";
         // 
         // tableLayoutPanel1
         // 
         this.tableLayoutPanel1.AutoSize = true;
         this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
         this.tableLayoutPanel1.ColumnCount = 1;
         this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tableLayoutPanel1.Controls.Add(this.progressPanel, 0, 0);
         this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
         this.tableLayoutPanel1.Name = "tableLayoutPanel1";
         this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(0, 14, 0, 14);
         this.tableLayoutPanel1.RowCount = 1;
         this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tableLayoutPanel1.Size = new System.Drawing.Size(246, 73);
         this.tableLayoutPanel1.TabIndex = 1;
         // 
         // WaitForm1
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoSize = true;
         this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.ClientSize = new System.Drawing.Size(246, 73);
         this.Controls.Add(this.tableLayoutPanel1);
         this.DoubleBuffered = true;
         this.Name = "WaitForm1";
         this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
         this.Text = "WaitForm1";
         this.tableLayoutPanel1.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      public WaitForm1()
      {
         InitializeComponent();
         // Set after InitializeComponent, so it applies on top of the designer-generated panel
         // settings.
         progressPanel.AutoHeight = true;
              
      }

      #region Overrides

      public override void SetCaption(string caption)
      {
         base.SetCaption(caption);
         // The base call runs first so the form keeps its own copy of the text as well as the
         // panel's.
         this.progressPanel.Caption = caption;
      }
      public override void SetDescription(string description)
      {
         base.SetDescription(description);
         this.progressPanel.Description = description;
      }
      public override void ProcessCommand(Enum cmd, object arg)
      {
         base.ProcessCommand(cmd, arg);
      }


      protected override void Dispose(bool disposing)
      {
         // components is never assigned in InitializeComponent, so it stays null and only the base
         // disposal runs.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
      
      #endregion Overrides
   }
}
