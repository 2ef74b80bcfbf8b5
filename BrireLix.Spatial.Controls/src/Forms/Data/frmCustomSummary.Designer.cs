using DevExpress.XtraBars;
using DevExpress.XtraBars.ToolbarForm;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Forms.Data
{
    public class frmCustomSummary : ToolbarForm
    {
        private IContainer components;

        private Label lblName;

        private TextBox txt_name;

        private Label Label1;

        private ComboBox cbo_function;

        private Label Label2;

        private ComboBox cbo_field;

        private Label Label3;

        private ToolbarFormControl ToolbarFormControl1;

        private ToolbarFormManager ToolbarFormManager1;

        private Bar Bar1;

        private Bar Bar2;

        private Bar Bar3;

        private BarDockControl BarDockControlTop;

        private BarDockControl BarDockControlBottom;

        private BarDockControl BarDockControlLeft;

        private BarDockControl BarDockControlRight;

        private BarSubItem BarSubItem1;

        private BarButtonItem toolCut;

        private BarButtonItem toolCopy;

        private BarButtonItem toolPaste;

        private global::Veldevik.Editor.SyntaxEdit SyntaxEdit1;

        [DebuggerNonUserCode()]
        public frmCustomSummary()
        {
            this.InitializeComponent();
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                this.SyntaxEdit1.Lexer = (global::Veldevik.Syntax.Lexer.ILexer)ScriptEditHelpers.GetJSParser(null);
                this.SyntaxEdit1.HighlightReferences = true;
            }
        }

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmCustomSummary));
            this.lblName = new Label();
            this.txt_name = new TextBox();
            this.Label1 = new Label();
            this.cbo_function = new ComboBox();
            this.Label2 = new Label();
            this.cbo_field = new ComboBox();
            this.Label3 = new Label();
            this.ToolbarFormControl1 = new ToolbarFormControl();
            this.ToolbarFormManager1 = new ToolbarFormManager(this.components);
            this.Bar1 = new Bar();
            this.Bar2 = new Bar();
            this.Bar3 = new Bar();
            this.BarDockControlTop = new BarDockControl();
            this.BarDockControlBottom = new BarDockControl();
            this.BarDockControlLeft = new BarDockControl();
            this.BarDockControlRight = new BarDockControl();
            this.BarSubItem1 = new BarSubItem();
            this.toolCut = new BarButtonItem();
            this.toolCopy = new BarButtonItem();
            this.toolPaste = new BarButtonItem();
            this.SyntaxEdit1 = new global::Veldevik.Editor.SyntaxEdit(this.components);
            ((global::System.ComponentModel.ISupportInitialize)this.ToolbarFormControl1).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)this.ToolbarFormManager1).BeginInit();
            this.SuspendLayout();
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(12, 34);
            this.lblName.Name = StringTable.alp(-136127094);
            this.lblName.Size = new Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = StringTable.alp(-136125033);
            this.txt_name.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_name.Location = new Point(50, 31);
            this.txt_name.Name = StringTable.alp(-136125029);
            this.txt_name.Size = new Size(498, 21);
            this.txt_name.TabIndex = 1;
            this.Label1.AutoSize = true;
            this.Label1.Location = new Point(12, 63);
            this.Label1.Name = StringTable.alp(-136127604);
            this.Label1.Size = new Size(78, 13);
            this.Label1.TabIndex = 3;
            this.Label1.Text = StringTable.alp(-136125015);
            this.cbo_function.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.cbo_function.FormattingEnabled = true;
            this.cbo_function.Location = new Point(103, 60);
            this.cbo_function.Name = StringTable.alp(-136124987);
            this.cbo_function.Size = new Size(445, 21);
            this.cbo_function.TabIndex = 4;
            this.Label2.AutoSize = true;
            this.Label2.Location = new Point(12, 93);
            this.Label2.Name = StringTable.alp(-136127580);
            this.Label2.Size = new Size(83, 13);
            this.Label2.TabIndex = 5;
            this.Label2.Text = StringTable.alp(-136124975);
            this.cbo_field.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.cbo_field.FormattingEnabled = true;
            this.cbo_field.Location = new Point(103, 90);
            this.cbo_field.Name = StringTable.alp(-136124945);
            this.cbo_field.Size = new Size(445, 21);
            this.cbo_field.TabIndex = 6;
            this.Label3.AutoSize = true;
            this.Label3.Location = new Point(15, 123);
            this.Label3.Name = StringTable.alp(-136127556);
            this.Label3.Size = new Size(63, 13);
            this.Label3.TabIndex = 7;
            this.Label3.Text = StringTable.alp(-136125435);
            this.ToolbarFormControl1.Location = new Point(0, 0);
            this.ToolbarFormControl1.Manager = this.ToolbarFormManager1;
            this.ToolbarFormControl1.Name = StringTable.alp(-136125418);
            this.ToolbarFormControl1.Size = new Size(560, 31);
            this.ToolbarFormControl1.TabIndex = 9;
            this.ToolbarFormControl1.TabStop = false;
            this.ToolbarFormControl1.TitleItemLinks.Add(this.BarSubItem1);
            this.ToolbarFormControl1.TitleItemLinks.Add(this.toolPaste);
            this.ToolbarFormControl1.ToolbarForm = this;
            this.ToolbarFormManager1.Bars.AddRange(new Bar[3]
            {
                this.Bar1,
                this.Bar2,
                this.Bar3
            });
            this.ToolbarFormManager1.DockControls.Add(this.BarDockControlTop);
            this.ToolbarFormManager1.DockControls.Add(this.BarDockControlBottom);
            this.ToolbarFormManager1.DockControls.Add(this.BarDockControlLeft);
            this.ToolbarFormManager1.DockControls.Add(this.BarDockControlRight);
            this.ToolbarFormManager1.Form = this;
            this.ToolbarFormManager1.Items.AddRange(new BarItem[4]
            {
                this.BarSubItem1,
                this.toolCut,
                this.toolCopy,
                this.toolPaste
            });
            this.ToolbarFormManager1.MainMenu = this.Bar1;
            this.ToolbarFormManager1.MaxItemId = 4;
            this.Bar1.BarName = StringTable.alp(-136125400);
            this.Bar1.DockCol = 0;
            this.Bar1.DockRow = 0;
            this.Bar1.DockStyle = BarDockStyle.Top;
            this.Bar1.OptionsBar.MultiLine = true;
            this.Bar1.OptionsBar.UseWholeRow = true;
            this.Bar1.Text = StringTable.alp(-136125400);
            this.Bar2.BarName = StringTable.alp(-136125383);
            this.Bar2.DockCol = 0;
            this.Bar2.DockRow = 1;
            this.Bar2.DockStyle = BarDockStyle.Top;
            this.Bar2.Text = StringTable.alp(-136125383);
            this.Bar3.BarName = StringTable.alp(-136125362);
            this.Bar3.DockCol = 0;
            this.Bar3.DockRow = 2;
            this.Bar3.DockStyle = BarDockStyle.Top;
            this.Bar3.Text = StringTable.alp(-136125362);
            this.BarDockControlTop.CausesValidation = false;
            this.BarDockControlTop.Dock = DockStyle.Top;
            this.BarDockControlTop.Location = new Point(0, 31);
            this.BarDockControlTop.Manager = this.ToolbarFormManager1;
            this.BarDockControlTop.Size = new Size(560, 62);
            this.BarDockControlBottom.CausesValidation = false;
            this.BarDockControlBottom.Dock = DockStyle.Bottom;
            this.BarDockControlBottom.Location = new Point(0, 372);
            this.BarDockControlBottom.Manager = this.ToolbarFormManager1;
            this.BarDockControlBottom.Size = new Size(560, 0);
            this.BarDockControlLeft.CausesValidation = false;
            this.BarDockControlLeft.Dock = DockStyle.Left;
            this.BarDockControlLeft.Location = new Point(0, 93);
            this.BarDockControlLeft.Manager = this.ToolbarFormManager1;
            this.BarDockControlLeft.Size = new Size(0, 279);
            this.BarDockControlRight.CausesValidation = false;
            this.BarDockControlRight.Dock = DockStyle.Right;
            this.BarDockControlRight.Location = new Point(560, 93);
            this.BarDockControlRight.Manager = this.ToolbarFormManager1;
            this.BarDockControlRight.Size = new Size(0, 279);
            this.BarSubItem1.Caption = StringTable.alp(-136129991);
            this.BarSubItem1.Id = 0;
            this.BarSubItem1.LinksPersistInfo.AddRange(new LinkPersistInfo[2]
            {
                new LinkPersistInfo(this.toolCut),
                new LinkPersistInfo(this.toolCopy)
            });
            this.BarSubItem1.Name = StringTable.alp(-136125345);
            this.toolCut.Caption = StringTable.alp(-136125330);
            this.toolCut.Id = 1;
            this.toolCut.Name = StringTable.alp(-136125325);
            this.toolCopy.Caption = StringTable.alp(-136125307);
            this.toolCopy.Id = 2;
            this.toolCopy.Name = StringTable.alp(-136125292);
            this.toolPaste.Caption = StringTable.alp(-136125277);
            this.toolPaste.Id = 3;
            this.toolPaste.Name = StringTable.alp(-136125260);
            this.SyntaxEdit1.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
            this.SyntaxEdit1.BackColor = SystemColors.Window;
            this.SyntaxEdit1.Location = new Point(15, 139);
            this.SyntaxEdit1.Name = StringTable.alp(-136125241);
            this.SyntaxEdit1.Size = new Size(533, 221);
            this.SyntaxEdit1.TabIndex = 14;
            this.SyntaxEdit1.Text = StringTable.alp(-136125230);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(560, 372);
            this.Controls.Add(this.SyntaxEdit1);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.cbo_field);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.cbo_function);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.txt_name);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.BarDockControlLeft);
            this.Controls.Add(this.BarDockControlRight);
            this.Controls.Add(this.BarDockControlBottom);
            this.Controls.Add(this.BarDockControlTop);
            this.Controls.Add(this.ToolbarFormControl1);
            this.IconOptions.Icon = (Icon)componentResourceManager.GetObject(StringTable.alp(-136125204));
            this.Name = StringTable.alp(-136125676);
            this.Text = StringTable.alp(-136125651);
            this.ToolbarFormControl = this.ToolbarFormControl1;
            ((global::System.ComponentModel.ISupportInitialize)this.ToolbarFormControl1).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)this.ToolbarFormManager1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
