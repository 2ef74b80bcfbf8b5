using System;
namespace BrireLix.QubeXL.Windows.Forms.Controls {
    using System.Windows.Forms;
    using DevExpress.Utils.Layout;
    using Veldevik.Editor;
    using System.ComponentModel;
    using DevExpress.XtraEditors;
    public class ucObject : System.Windows.Forms.UserControl, IColumnEditor {
        private System.ComponentModel.IContainer components;
        private static Veldevik.Syntax.Parsers.TypeScript.JavaScriptParser jsParser;
        private BrireLix.QubeXL.Objects.QubeXLObject theObject;
        private DevExpress.XtraTreeList.Nodes.TreeListNode treeNode;
        private DevExpress.XtraTab.XtraTabControl tcObject;
        private DevExpress.XtraTab.XtraTabPage tpDetails;
        private DevExpress.Utils.Layout.TablePanel tbpDetails;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lblName;
        private DevExpress.XtraTab.XtraTabPage tpCode;
        private DevExpress.XtraEditors.SimpleButton btnCheck;
        private Veldevik.Editor.SyntaxEdit syntaxEdit;
        private System.Windows.Forms.Label lblMessage;
        private DevExpress.XtraTab.XtraTabPage tpDocumentation;
        private ucDocumentation ucDocumentation;
        private System.Windows.Forms.TextBox tbSource;
        private System.Windows.Forms.Label lblSource;
        private System.Windows.Forms.CheckBox chkReadOnly;
        public ucObject() {
            this.InitializeComponent();
            Veldevik.Syntax.Parsers.TypeScript.JavaScriptParser parser = global::BrireLix.QubeXL.Windows.Forms.Controls.ucObject.jsParser;
            if ((parser == null)) {
                parser = BrireLix.QubeXL.Windows.Forms.Scripting.ScriptEditHelpers.GetJSParser(new System.Collections.Generic.Dictionary<string, object>() {
                            {
                                "model",
                                new global::QubeXL.Objects.Model()},
                            {
                                "obj",
                                new global::QubeXL.Objects.QubeXLObject()}});
            }
            global::BrireLix.QubeXL.Windows.Forms.Controls.ucObject.jsParser = parser;
            this.syntaxEdit.Lexer = global::BrireLix.QubeXL.Windows.Forms.Controls.ucObject.jsParser;
            this.syntaxEdit.TextChanged += new System.EventHandler(this.syntaxEdit_TextChanged);
        }
        public BrireLix.QubeXL.Objects.QubeXLObject TheObject {
            get {
                return this.theObject;
            }
            set {
                this.theObject = value;
                this.syntaxEdit.Text = this.theObject?.ObjectScript.Code;
                this.tbName.Text = this.theObject?.Name;
                this.tbSource.Text = this.theObject?.Source;
                this.ucDocumentation.Documentable = this.theObject;
                if ((this.theObject != null)) {
                    BrireLix.QubeXL.Windows.Forms.Scripting.ScriptEditHelpers.SetEditorCompletions(this.syntaxEdit, this.theObject.Model, this.theObject, null, null);
                    BrireLix.QubeXL.Windows.Forms.Scripting.ScriptEditHelpers.EnableCodeDragDrop(this.syntaxEdit, this.theObject);
                }
                this.chkReadOnly.Checked = this.theObject != null && this.theObject.ReadOnly;
            }
        }
        public BrireLix.QubeXL.Windows.Forms.DisplayType DisplayType {
            set {
                switch (value) {
                    case BrireLix.QubeXL.Windows.Forms.DisplayType.Details:
                        this.tcObject.SelectedTabPage = this.tpDetails;
                        break;
                    case BrireLix.QubeXL.Windows.Forms.DisplayType.Code:
                        this.tcObject.SelectedTabPage = this.tpCode;
                        break;
                    case BrireLix.QubeXL.Windows.Forms.DisplayType.Documentation:
                        this.tcObject.SelectedTabPage = this.tpDocumentation;
                        break;
                }
            }
        }
        public DevExpress.XtraTreeList.Nodes.TreeListNode TreeNode {
            get {
                return this.treeNode;
            }
            set {
                this.treeNode = value;
            }
        }
        public void RefreshData() {
            this.tbName.Text = this.theObject.Name;
            this.syntaxEdit.Text = this.theObject.ObjectScript.Code;
        }
        public bool Isbusy {
            get {
                return false;
            }
        }
        public void Highlight(string text, System.Text.RegularExpressions.Regex regex) {
            if ((text == null)) {
                this.syntaxEdit.HighlightAll(text, Veldevik.Editor.TextSource.SearchOptions.RegularExpressions, regex);
            }
            else {
                this.syntaxEdit.Find(text, Veldevik.Editor.TextSource.SearchOptions.None, regex);
            }
        }
        private void btnCheck_Click(object sender, System.EventArgs args) {
            try {
                this.theObject.ObjectScript.Compile(null);
                this.theObject.ObjectScript.ExeContext.ThisObject = this.theObject;
                object result = this.theObject.ObjectScript.ExeContext.Calculate();
                this.lblMessage.ForeColor = System.Drawing.SystemColors.ControlText;
                this.lblMessage.Text = "OK - " + (result?.ToString() ?? "null");
            }
            catch (System.Exception ex) {
                this.lblMessage.Text = ex.Message;
                this.lblMessage.ForeColor = System.Drawing.Color.Red;
                this.syntaxEdit.Focus();
            }
        }
        private void syntaxEdit_TextChanged(object sender, System.EventArgs args) {
            if ((this.theObject == null)) return;
            this.theObject.ObjectScript.Code = this.syntaxEdit.Text;
        }
        private void tbName_TextChanged(object sender, System.EventArgs args) {
            if ((this.theObject == null)) return;
            this.theObject.Name = this.tbName.Text;
            if ((this.treeNode != null)) {
                this.treeNode.SetValue(1, this.theObject.Name);
            }
        }
        private void chkReadOnly_CheckedChanged(object sender, System.EventArgs args) {
            if ((this.theObject == null)) return;
            this.theObject.ReadOnly = this.chkReadOnly.Checked;
            this.tbName.ReadOnly = this.theObject.ReadOnly;
            this.ucDocumentation.ReadOnly = this.theObject.ReadOnly;
            this.syntaxEdit.ReadOnly = this.theObject.ReadOnly;
        }
        private void ucObject_Load(object sender, System.EventArgs args) {
            BrireLix.QubeXL.Windows.Forms.Scripting.ScriptEditHelpers.SetEditorMenus(this.syntaxEdit, "", "", this.Name, null);
        }
        private void tbSource_Leave(object sender, System.EventArgs args) {
            this.theObject.Source = this.tbSource.Text;
        }
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager e = new System.ComponentModel.ComponentResourceManager(typeof(global::BrireLix.QubeXL.Windows.Forms.Controls.ucObject));
            this.tcObject = new DevExpress.XtraTab.XtraTabControl();
            this.tpDetails = new DevExpress.XtraTab.XtraTabPage();
            this.tbpDetails = new DevExpress.Utils.Layout.TablePanel();
            this.chkReadOnly = new System.Windows.Forms.CheckBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.tpCode = new DevExpress.XtraTab.XtraTabPage();
            this.btnCheck = new DevExpress.XtraEditors.SimpleButton();
            this.syntaxEdit = new Veldevik.Editor.SyntaxEdit(this.components);
            this.lblMessage = new System.Windows.Forms.Label();
            this.tpDocumentation = new DevExpress.XtraTab.XtraTabPage();
            this.ucDocumentation = new global::BrireLix.QubeXL.Windows.Forms.Controls.ucDocumentation();
            this.lblSource = new System.Windows.Forms.Label();
            this.tbSource = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.tcObject)).BeginInit();
            this.tcObject.SuspendLayout();
            this.tpDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbpDetails)).BeginInit();
            this.tbpDetails.SuspendLayout();
            this.tpCode.SuspendLayout();
            this.tpDocumentation.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcObject
            // 
            this.tcObject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcObject.Location = new System.Drawing.Point(0, 0);
            this.tcObject.Name = "tcObject";
            this.tcObject.SelectedTabPage = this.tpDetails;
            this.tcObject.Size = new System.Drawing.Size(733, 457);
            this.tcObject.TabIndex = 1;
            this.tcObject.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
                        this.tpDetails,
                        this.tpCode,
                        this.tpDocumentation});
            // 
            // tpDetails
            // 
            this.tpDetails.Controls.Add(this.tbpDetails);
            this.tpDetails.Name = "tpDetails";
            this.tpDetails.Size = new System.Drawing.Size(731, 432);
            this.tpDetails.Text = "Details";
            // 
            // tbpDetails
            // 
            this.tbpDetails.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
                        new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 14.45F),
                        new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 45.55F),
                        new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F),
                        new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F),
                        new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 50F)});
            this.tbpDetails.Controls.Add(this.tbSource);
            this.tbpDetails.Controls.Add(this.lblSource);
            this.tbpDetails.Controls.Add(this.chkReadOnly);
            this.tbpDetails.Controls.Add(this.tbName);
            this.tbpDetails.Controls.Add(this.lblName);
            this.tbpDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbpDetails.Location = new System.Drawing.Point(0, 0);
            this.tbpDetails.Name = "tbpDetails";
            this.tbpDetails.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
                        new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 29F),
                        new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.tbpDetails.Size = new System.Drawing.Size(731, 432);
            this.tbpDetails.TabIndex = 0;
            // 
            // checkBox1
            // 
            this.chkReadOnly.AutoSize = true;
            this.tbpDetails.SetColumn(this.chkReadOnly, 2);
            this.chkReadOnly.Location = new System.Drawing.Point(312, 6);
            this.chkReadOnly.Name = "checkBox1";
            this.tbpDetails.SetRow(this.chkReadOnly, 0);
            this.chkReadOnly.Size = new System.Drawing.Size(76, 17);
            this.chkReadOnly.TabIndex = 2;
            this.chkReadOnly.Text = "Read Only";
            this.chkReadOnly.UseVisualStyleBackColor = true;
            this.chkReadOnly.CheckedChanged += new System.EventHandler(this.chkReadOnly_CheckedChanged);
            // 
            // ucSubObject_tbName
            // 
            this.tbpDetails.SetColumn(this.tbName, 1);
            this.tbName.Location = new System.Drawing.Point(47, 4);
            this.tbName.Name = "ucSubObject_tbName";
            this.tbpDetails.SetRow(this.tbName, 0);
            this.tbName.Size = new System.Drawing.Size(259, 21);
            this.tbName.TabIndex = 1;
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // ucSubObject_lblName
            // 
            this.lblName.AutoSize = true;
            this.tbpDetails.SetColumn(this.lblName, 0);
            this.lblName.Location = new System.Drawing.Point(3, 8);
            this.lblName.Name = "ucSubObject_lblName";
            this.tbpDetails.SetRow(this.lblName, 0);
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name";
            // 
            // tpCode
            // 
            this.tpCode.Controls.Add(this.btnCheck);
            this.tpCode.Controls.Add(this.syntaxEdit);
            this.tpCode.Controls.Add(this.lblMessage);
            this.tpCode.Name = "tpCode";
            this.tpCode.Size = new System.Drawing.Size(731, 432);
            this.tpCode.Text = "Code";
            // 
            // simpleButton
            // 
            this.btnCheck.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCheck.AutoSize = true;
            this.btnCheck.Location = new System.Drawing.Point(666, 5);
            this.btnCheck.Margin = new System.Windows.Forms.Padding(1);
            this.btnCheck.Name = "simpleButton";
            this.btnCheck.Size = new System.Drawing.Size(28, 22);
            this.btnCheck.TabIndex = 11;
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // SyntaxEdit1
            // 
            this.syntaxEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            this.syntaxEdit.BackColor = System.Drawing.SystemColors.Window;
            this.syntaxEdit.CodeCompletionChars = new char[] {
        '.',
        '(',
        '['};
            this.syntaxEdit.Gutter.Options = ((Veldevik.Editor.GutterOptions)(((Veldevik.Editor.GutterOptions.BookmarksOrMarks | Veldevik.Editor.GutterOptions.ShowLineNumbers) 
                        | Veldevik.Editor.GutterOptions.ChangedLinesMargin)));
            this.syntaxEdit.Location = new System.Drawing.Point(1, 34);
            this.syntaxEdit.Margin = new System.Windows.Forms.Padding(1);
            this.syntaxEdit.Name = "SyntaxEdit1";
            this.syntaxEdit.Size = new System.Drawing.Size(701, 350);
            this.syntaxEdit.TabIndex = 10;
            this.syntaxEdit.Text = "";
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.Location = new System.Drawing.Point(3, 385);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(697, 47);
            this.lblMessage.TabIndex = 9;
            // 
            // tpDocumentation
            // 
            this.tpDocumentation.Controls.Add(this.ucDocumentation);
            this.tpDocumentation.Name = "tpDocumentation";
            this.tpDocumentation.Size = new System.Drawing.Size(731, 432);
            this.tpDocumentation.Text = "Documentation";
            // 
            // ucDocumentation
            // 
            this.ucDocumentation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucDocumentation.Documentable = null;
            this.ucDocumentation.HtmlText = e.GetString("ucDocumentation.HtmlText");
            this.ucDocumentation.Location = new System.Drawing.Point(0, 0);
            this.ucDocumentation.Margin = new System.Windows.Forms.Padding(8);
            this.ucDocumentation.Name = "ucDocumentation";
            this.ucDocumentation.ReadOnly = false;
            this.ucDocumentation.RtfText = e.GetString("ucDocumentation.RtfText");
            this.ucDocumentation.Size = new System.Drawing.Size(731, 432);
            this.ucDocumentation.TabIndex = 0;
            // 
            // lblSource
            // 
            this.lblSource.AutoSize = true;
            this.tbpDetails.SetColumn(this.lblSource, 3);
            this.lblSource.Location = new System.Drawing.Point(394, 8);
            this.lblSource.Name = "";
            this.tbpDetails.SetRow(this.lblSource, 0);
            this.lblSource.Size = new System.Drawing.Size(44, 13);
            this.lblSource.TabIndex = 3;
            this.lblSource.Text = "Source:";
            // 
            // tbSource
            // 
            this.tbpDetails.SetColumn(this.tbSource, 4);
            this.tbSource.Location = new System.Drawing.Point(444, 4);
            this.tbSource.Name = "";
            this.tbpDetails.SetRow(this.tbSource, 0);
            this.tbSource.Size = new System.Drawing.Size(284, 21);
            this.tbSource.TabIndex = 4;
            this.tbSource.Leave += new System.EventHandler(this.tbSource_Leave);
            // 
            // ucObject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tcObject);
            this.Name = "ucObject";
            this.Size = new System.Drawing.Size(733, 457);
            this.Load += new System.EventHandler(this.ucObject_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tcObject)).EndInit();
            this.tcObject.ResumeLayout(false);
            this.tpDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbpDetails)).EndInit();
            this.tbpDetails.ResumeLayout(false);
            this.tbpDetails.PerformLayout();
            this.tpCode.ResumeLayout(false);
            this.tpCode.PerformLayout();
            this.tpDocumentation.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
