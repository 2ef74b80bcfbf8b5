/*
 * Shows HTML text in a read-only DevExpress rich edit control that fills a form centered on its
 * parent.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.QubeXL.Windows.Forms.Forms {
  public class frmOdataLog : Form {
    public frmOdataLog() {
      InitializeComponent();
    }

    /// <summary>
    /// Reads and writes the control's HTML directly, so the form keeps no separate copy of the
    /// text.
    /// </summary>
    public string HtmlText {
      get => richEdit.HtmlText;
      set => richEdit.HtmlText = value;
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOdataLog));
      this.richEdit = new DevExpress.XtraRichEdit.RichEditControl();
      this.SuspendLayout();
      // 
      // richEdit
      // 
      this.richEdit.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
      this.richEdit.Dock = System.Windows.Forms.DockStyle.Fill;
      this.richEdit.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
      this.richEdit.Location = new System.Drawing.Point(0, 0);
      this.richEdit.Name = "richEdit";
      this.richEdit.Options.DocumentSaveOptions.CurrentFormat = DevExpress.XtraRichEdit.DocumentFormat.PlainText;
      this.richEdit.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
      this.richEdit.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
      this.richEdit.ReadOnly = true;
      this.richEdit.Size = new System.Drawing.Size(800, 450);
      this.richEdit.TabIndex = 0;
      // 
      // frmOdataLog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(800, 450);
      this.Controls.Add(this.richEdit);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "frmOdataLog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Odata Log";
      this.ResumeLayout(false);
    }

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraRichEdit.RichEditControl richEdit;
  }
}
