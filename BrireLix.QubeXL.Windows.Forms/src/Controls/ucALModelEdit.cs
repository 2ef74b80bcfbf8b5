/*
 * Edits one ALModel in a tabbed panel. The details page holds the filter script editor and the
 * training settings, the documentation page holds its notes, and the third page holds a grid of
 * comparison rows. The ALModel setter loads every control from the model, while the change
 * handlers and UpdateFromUI write edits back; bInternalSetting silences the input-column handler
 * while the setter is loading. Header buttons on the tab control build the model, run a train/test
 * split and show the comparison in the grid, or open an apply dialog for the selected table or
 * column. Load reads the model's parent and name, so a model is expected to be assigned before the
 * control loads.
 */
using Acornima;
using Veldevik.Editor;
using Veldevik.Editor.TextSource;
using Veldevik.Syntax.Parsers.TypeScript;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using BrireLix.QubeXL.Objects;
using BrireLix.QubeXL.Windows.Forms.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BrireLix.QubeXL.Windows.Forms.Scripting;
using DevExpress.XtraSplashScreen;

namespace BrireLix.QubeXL.Windows.Forms.Controls
{
    /// <summary>
    /// Editor panel for one ALModel. The control fields and the model are kept in step in both
    /// directions: the ALModel setter fills the controls, and the change handlers write each edit
    /// straight back to the model.
    /// </summary>
    public class ucALModelEdit : UserControl, IColumnEditor
    {
        static JavaScriptParser jsParser = null;
        /// <summary>
        /// Skin-translated text colour captured in Load. The Test handler and ColorLabel use it to
        /// turn lblErrors back from red; until Load runs it holds the default Color value.
        /// </summary>
        Color controlColor;
        ALModel alModel;
        /// <summary>
        /// Tree node this editor belongs to. The Test handler climbs two parents from it to find
        /// the table, and the rename handler writes the name into it.
        /// </summary>
        DevExpress.XtraTreeList.Nodes.TreeListNode treeNode = null;
        /// <summary>
        /// Supplied by the host and called only by the Apply button. If it is left null, Apply
        /// finds no selection and shows its message instead of the dialog.
        /// </summary>
        public Func<object> GetSelectedObject = null;

        /// <summary>
        /// True only inside the setter's check-state loop.
        /// </summary>
        bool bInternalSetting = false;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtALModelName;
        private Veldevik.Editor.SyntaxEdit editBox;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.Label lblResult;
        private System.Windows.Forms.TextBox txtTest;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private ucDocumentation ucDocumentation1;
        private DevExpress.XtraEditors.SimpleButton btnTest;
        private System.Windows.Forms.CheckBox chkReadOnly;
        private DevExpress.XtraEditors.ComboBoxEdit cboModelType;
        private DevExpress.XtraEditors.LabelControl lblModelType;
        private DevExpress.XtraEditors.LabelControl lblMaxTimeSeconds;
        private DevExpress.XtraEditors.CheckedComboBoxEdit inputListBox;
        private DevExpress.XtraEditors.LabelControl lblInputColumns;
        private DevExpress.XtraEditors.ComboBoxEdit cboOutputColumn;
        private DevExpress.XtraEditors.LabelControl lblOutputColumn;
        private System.Windows.Forms.Label lblTestPercentage;
        private DevExpress.XtraSplashScreen.SplashScreenManager waitFormManager;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
        private DevExpress.XtraGrid.GridControl gridRows;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.Utils.Layout.TablePanel tablePanel1;
        private System.Windows.Forms.Label lblErrors;
        private DevExpress.XtraEditors.SpinEdit spMaxTimeSeconds;
        private DevExpress.XtraEditors.SpinEdit spTestPercentage;

        public ucALModelEdit()
        {
            // Must run first, because it creates editBox, which the lexer assignment below needs.
            InitializeComponent();

            // The parser is static, so it is built once and shared by every instance. The sample
            // model, table and row objects only give it the names "model", "table" and "row" to
            // offer as completions.
            if (jsParser == null)
            {
                var potatoParams = new Dictionary<string, object> {
                { "model", new global::QubeXL.Objects.Model() },
                    { "table", new global::QubeXL.Objects.Table("") },
                    {"row", new global::QubeXL.Objects.Row()}
                };

                jsParser = ScriptEditHelpers.GetJSParser(potatoParams);
            }

            // Every instance gets the same parser object as its lexer.
            editBox.Lexer = jsParser;
        }

        /// <summary>
        /// The getter returns the model as last assigned. Control edits reach that object through
        /// the change handlers or through UpdateFromUI.
        /// </summary>
        public ALModel ALModel
        {
            get
            {
                return alModel;
            }
            set
            {
                alModel = value;

                txtALModelName.Text = alModel.Name;
                editBox.Text = alModel.FilterScriptCode;
                txtTest.Text = string.Empty;

                // The documentation page edits this same model object.
                ucDocumentation1.Documentable = alModel;

                if (alModel != null)
                    ScriptEditHelpers.SetEditorCompletions(editBox, alModel.Parent.Parent.Model, null, alModel.Parent);

                // Both lists are rebuilt from the parent table's columns. Item order therefore
                // follows Columns, and names left over from a previously shown model are dropped.
                cboOutputColumn.Properties.Items.Clear();
                inputListBox.Properties.Items.Clear();

                foreach (var col in alModel.Parent.Columns)
                {
                    cboOutputColumn.Properties.Items.Add(col.Name);
                    inputListBox.Properties.Items.Add(col.Name);
                }

                // The combo item order must match ModelTypeEnum, because the index and the enum
                // value are converted directly in both directions.
                cboModelType.SelectedIndex = (int)alModel.ModelType;
                cboOutputColumn.Text = alModel.OutputColumn;

                spMaxTimeSeconds.Value = alModel.MaxTimeSeconds;
                spTestPercentage.Value = alModel.TestPercentage;
                // Assigning Checked raises CheckedChanged only when the value actually changes,
                // and that handler also switches the editors' read-only state. An unchanged value
                // raises nothing, so the editors keep their current state.
                chkReadOnly.Checked = alModel.ReadOnly;

                try
                {
                    // While this flag is set, inputListBox_EditValueChanged returns early. Without
                    // it, checking each item here would clear InputColumns and rebuild it from a
                    // half-checked list partway through the loop.
                    bInternalSetting = true;

                    // Matching is by column name. A name in InputColumns with no matching column
                    // is not shown, and it stays in InputColumns until UpdateFromUI or a user edit
                    // of the list rebuilds the list from the checked items.
                    for (var i = 0; i < inputListBox.Properties.Items.Count; i++)
                        inputListBox.Properties.Items[i].CheckState = alModel.InputColumns.Contains(inputListBox.Properties.Items[i].Value?.ToString()) ? CheckState.Checked : CheckState.Unchecked;

                }
                finally
                {
                    bInternalSetting = false;
                }

                // When there are no comparisons, the grid keeps whatever data source it already
                // had.
                if (alModel.Comparisons.Count > 0)
                    this.gridRows.DataSource = alModel.Comparisons[0].Items;
            }
        }

        /// <summary>
        /// Copies every control into the model in one pass, and does nothing when no model is
        /// assigned. The Build and TrainTest buttons call it before handing the model to the wait
        /// form.
        /// </summary>
        public void UpdateFromUI()
        {
            if (alModel != null)
            {
                // The name is set directly here, without the tree-cell update and error message
                // that the Leave handler adds.
                alModel.Name = txtALModelName.Text;
                // The same index-to-enum mapping as in the setter. Reordering the combo items
                // changes the stored type.
                alModel.ModelType = (ALModel.ModelTypeEnum)cboModelType.SelectedIndex;
                alModel.OutputColumn = cboOutputColumn.Text;
                // The spin editor allows 0 to 10000 with no fractions, so the cast to uint fits.
                alModel.MaxTimeSeconds = (uint)spMaxTimeSeconds.Value;
                alModel.ReadOnly = this.chkReadOnly.Checked;
                // spTestPercentage is limited to at most 100, which keeps the split size at or
                // below the row count.
                alModel.TestPercentage = (int)spTestPercentage.Value;
                // InputColumns is rebuilt from scratch, so its order follows the list, which is
                // the parent table's column order, not the order in which items were checked.
                alModel.InputColumns.Clear();

                for (var i = 0; i < inputListBox.Properties.Items.Count; i++)
                    if (inputListBox.Properties.Items[i].CheckState == CheckState.Checked)
                        alModel.InputColumns.Add(inputListBox.Properties.Items[i].Value.ToString());
            }
        }

        /// <summary>
        /// Write-only. A value not handled below leaves the selected page unchanged, and no value
        /// selects the comparison page.
        /// </summary>
        public DisplayType DisplayType
        {
            set
            {
                switch (value)
                {
                    case DisplayType.Details:
                        this.xtraTabControl1.SelectedTabPage = xtraTabPage1;
                        break;
                    // Code has no page of its own; it shares the details page with Details.
                    case DisplayType.Code:
                        this.xtraTabControl1.SelectedTabPage = xtraTabPage1;
                        break;
                    case DisplayType.Documentation:
                        this.xtraTabControl1.SelectedTabPage = xtraTabPage2;
                        break;
                }
            }
        }

        public DevExpress.XtraTreeList.Nodes.TreeListNode TreeNode
        {
            get { return treeNode; }
            set { treeNode = value; }
        }

        /// <summary>
        /// Always reports that the control is not busy.
        /// </summary>
        public bool Isbusy => false;

        /// <summary>
        /// Red for an error, otherwise the skin text colour saved in Load.
        /// </summary>
        private void ColorLabel(bool error)
        {
            if (error)
                lblErrors.ForeColor = Color.Red;
            else
                lblErrors.ForeColor = controlColor;
        }

        /// <summary>
        /// Checks the filter script without training. It compiles the script, evaluates it once,
        /// and puts either the result or the error text in lblErrors.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            string selText = null;

            // An empty editor or an empty selection leaves selText null, so the whole script is
            // compiled. Otherwise only the selected text is compiled.
            if (!string.IsNullOrWhiteSpace(editBox.Text) && !string.IsNullOrEmpty(editBox.Selection.SelectedText))
                selText = editBox.Selection.SelectedText;

            try
            {
                // The code compiled is FilterScript's own. editBox_TextChanged keeps that code in
                // step with the editor text.
                alModel.FilterScript.Compile(selText);

                // The table is taken from the tree node two levels up, from its column 0 value.
                var tbl = treeNode.ParentNode.ParentNode.GetValue(0) as Table;

                // The filter is evaluated against the first row only. An empty table throws here,
                // and the general catch shows the message in lblErrors.
                alModel.FilterScript.ExeContext.Row = tbl.Rows[0];
                alModel.FilterScript.ExeContext.ThisTable = tbl;
                alModel.FilterScript.ExeContext.Model = tbl.Parent.Model;

                // The outcome is a boolean, so the label reads "All: True", "Selection: False" and
                // so on.
                var res = alModel.FilterScript.ExeContext.CalculateBoolean();

                // A successful run resets any red left on the label by an earlier error.
                lblErrors.ForeColor = controlColor;

                if (selText == null)
                    lblErrors.Text = "All: " + res.ToString();
                else
                {
                    lblErrors.Text = "Selection: " + res.ToString();
                    // Compiling a selection replaces the compiled script. Marking it for recompile
                    // makes the next full run use the whole code again.
                    alModel.FilterScript.MarkNeedsCompile();
                }
            }
            catch (ParseErrorException pe)
            {
                lblErrors.Text = pe.Message;
                lblErrors.ForeColor = Color.Red;
                editBox.Focus();

                // The error index points into the text that was compiled, so the caret is moved
                // only when the full script was compiled.
                if (selText == null)
                    editBox.Selection.SelectionStart = pe.Error.Index;
            }
            catch (Exception err)
            {
                txtTest.Text = string.Empty;
                lblErrors.Text = err.Message;
                lblErrors.ForeColor = Color.Red;
                editBox.Focus();
            }
        }

        /// <summary>
        /// This handler is wired to Leave. The rename goes through the model's Name. If it throws,
        /// focus is returned to the name box so the value can be corrected.
        /// </summary>
        private void txtModelName_Validated(object sender, EventArgs e)
        {
            if (alModel != null)
            {
                try
                {
                    // The tree cell is updated only if this assignment succeeds, and it shows
                    // alModel.Name as stored rather than the raw text.
                    alModel.Name = txtALModelName.Text;
                    // Column 1 of the tree node shows the model name.
                    treeNode.SetValue(1, alModel.Name);
                }
                catch (Exception err)
                {
                    MessageBox.Show("Error: " + err.Message);
                    txtALModelName.Focus();
                }
            }
        }

        public void RefreshData()
        {
            // Assigning the model to itself reruns the setter, which reloads every control from
            // the model.
            this.ALModel = this.ALModel;
        }

        public void Highlight(string text, Regex regex)
        {
            // A null text means highlight every match of the regex. Otherwise only the next
            // occurrence of the text is found.
            if (text == null)
                this.editBox.HighlightAll(text, SearchOptions.RegularExpressions, regex);
            else
                this.editBox.Find(text, SearchOptions.None, regex);
        }

        /// <summary>
        /// Each change writes the whole editor text to FilterScript.Code, so the Test handler
        /// always compiles the current text. This also fires when the ALModel setter loads the
        /// editor.
        /// </summary>
        private void editBox_TextChanged(object sender, EventArgs e)
        {
            alModel.FilterScript.Code = editBox.Text;
        }

        private void ucALModelEdit_Load(object sender, EventArgs e)
        {
            // Translating ControlText through the skin makes the reset error colour match the
            // current look and feel.
            Color color1 = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default).TranslateColor(SystemColors.ControlText);
            this.controlColor = color1;

            // Holding Shift while the control loads skips restoring the saved grid layout, leaving
            // the default layout in place.
            if ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == (Keys)0)
                this.gridView1.RestoreLayoutFromRegistry(ResourceTexts.fu(-550201628), OptionsLayoutBase.FullLayout);

            // The menu key is built as "table.model", so each model has its own editor menus.
            ScriptEditHelpers.SetEditorMenus(editBox, ResourceTexts.fu(-550201692), ResourceTexts.fu(-550201715), alModel.Parent.Name + "." + alModel.Name);
        }

        private void chkReadOnly_CheckedChanged(object sender, EventArgs e)
        {
            // Read-only applies at once to the model and to the editor, name box, documentation,
            // inputs and model type. Other fields stay editable.
            alModel.ReadOnly = this.chkReadOnly.Checked;
            this.editBox.ReadOnly = alModel.ReadOnly;
            this.txtALModelName.ReadOnly = alModel.ReadOnly;
            this.ucDocumentation1.ReadOnly = alModel.ReadOnly;
            this.inputListBox.ReadOnly = alModel.ReadOnly;
            this.cboModelType.ReadOnly = alModel.ReadOnly;
        }

        /// <summary>
        /// Dispatches on the Tag of the clicked header button. InitializeComponent gives the three
        /// buttons the tags TrainTest, Build and Apply, and any other tag is ignored.
        /// </summary>
        private void xtraTabControl1_CustomHeaderButtonClick(object sender, CustomHeaderButtonEventArgs e)
        {
            if (e.Button.Tag.ToString() == "Build")
            {
                try
                {
                    // ShowWaitForm is inside the try, so the finally block closes the form even
                    // when the build throws. The exception still propagates to the caller.
                    waitFormManager.ShowWaitForm();
                    waitFormManager.SetWaitFormCaption("Building model...");
                    // The handler is attached before the long call and detached in finally, so
                    // repeated clicks never stack duplicate callbacks, even when the build throws.
                    alModel.Progress += ProgressCallback;

                    // The UI is flushed into the model before it goes to the wait form, so the
                    // build uses the settings on screen, not the last saved ones.
                    UpdateFromUI();
                    waitFormManager.SendCommand(WaitMain.WaitFormCommand.SendALModel, alModel);

                    // Build passes null here, where TrainTest passes the test RowSet.
                    alModel.NewModel(null);
                }
                finally
                {
                    alModel.Progress -= ProgressCallback;
                    waitFormManager.CloseWaitForm();
                }
            }
            else if (e.Button.Tag.ToString() == "TrainTest")
            {
                try
                {
                    waitFormManager.ShowWaitForm();
                    waitFormManager.SetWaitFormCaption("Running model...");
                    alModel.Progress += ProgressCallback;

                    UpdateFromUI();
                    waitFormManager.SendCommand(WaitMain.WaitFormCommand.SendALModel, alModel);

                    // The rows that WhereScript returns for the filter code form the pool for both
                    // sets. ToList fixes the count before the split size is computed.
                    var rws = alModel.Parent.WhereScript(alModel.FilterScriptCode).ToList();
                    // Integer division rounds the test share down. For example, 250 rows at 20%
                    // gives 50 test rows, 7 rows at 20% gives 1 (140/100), and 0% gives none.
                    int test_size = rws.Count * alModel.TestPercentage / 100;

                    // The test set is built from the rows ShuffleSplit returns, and the training
                    // set is built from rws after the call.
                    var testValues = rws.ShuffleSplit(test_size);
                    // Both row sets are built from row Index values, so they refer back to rows of
                    // alModel.Parent.
                    var trainRowValues = new RowSet(alModel.Parent, rws.Select(p => p.Index));
                    var testRowValues = new RowSet(alModel.Parent, testValues.Select(p => p.Index));

                    alModel.NewModel(testRowValues);

                    // Only one comparison is kept, and the grid always shows entry 0.
                    this.alModel.Comparisons.Clear();
                    this.alModel.Comparisons.Add(alModel.ApplyCompare(trainRowValues));
                    this.gridRows.DataSource = alModel.Comparisons[0].Items;
                    // The comparison page is brought to the front only when every step succeeds.
                    // If a step throws, the page is not shown, although a Comparisons.Clear that
                    // already ran stays cleared.
                    this.xtraTabControl1.SelectedTabPage = xtraTabPage3;
                }
                finally
                {
                    alModel.Progress -= ProgressCallback;
                    waitFormManager.CloseWaitForm();
                }
            }
            else if (e.Button.Tag.ToString() == "Apply")
            {
                // Apply needs a table, or a column standing for its parent table. Anything else,
                // including no selection, stops with a message.
                var sel = GetSelectedObject?.Invoke();

                Table selTbl = null;

                if (sel is Table t)
                    selTbl = t;
                else if (sel is Column c)
                    selTbl = c.Parent;
                else
                {
                    MessageBox.Show("Select a table or column to apply the model");
                    return;
                }

                // The dialog is modal and owned by this control. Nothing further happens here
                // after it closes.
                var f = new frmApplyALModel { Table = selTbl, ALModel = alModel };
                f.ShowDialog(this);
            }
        }

        void ProgressCallback(string msg, ref bool cancel)
        {
            // Cancellation is polled on every progress message. The caller stops only when a
            // message arrives after CancellationPending is set.
            cancel = alModel.CancellationPending;
            // Each message becomes the wait form's description text.
            waitFormManager.SetWaitFormDescription(msg);
        }

        private void spMaxTimeSeconds_EditValueChanged(object sender, EventArgs e)
        {
            // Writes the spin value straight to the model, using the same conversion as
            // UpdateFromUI.
            alModel.MaxTimeSeconds = (uint)spMaxTimeSeconds.Value;
        }

        private void cboModelType_EditValueChanged(object sender, EventArgs e)
        {
            // Wired to SelectedIndexChanged, so it runs both for a user's pick and for the
            // setter's own SelectedIndex assignment, which stores the same value back.
            alModel.ModelType = (ALModel.ModelTypeEnum)cboModelType.SelectedIndex;
        }

        private void cboOutputColumn_EditValueChanged(object sender, EventArgs e)
        {
            // Wired to SelectedIndexChanged rather than to text changes. UpdateFromUI also copies
            // the combo text into the model.
            alModel.OutputColumn = cboOutputColumn.Text;
        }

        /// <summary>
        /// Rebuilds InputColumns from every checked item on each change, rather than applying only
        /// the toggled item, so the list always equals the checked set.
        /// </summary>
        private void inputListBox_EditValueChanged(object sender, EventArgs e)
        {
            if (bInternalSetting)
                return;

            alModel.InputColumns.Clear();

            for (var i = 0; i < inputListBox.Properties.Items.Count; i++)
                if (inputListBox.Properties.Items[i].CheckState == CheckState.Checked)
                    alModel.InputColumns.Add(inputListBox.Properties.Items[i].Value.ToString());
        }

        private void spTestPercentage_EditValueChanged(object sender, EventArgs e)
        {
            // The cast to int truncates toward zero, so a fractional entry such as 12.7 is stored
            // as 12.
            alModel.TestPercentage = (int)spTestPercentage.Value;
        }

        private void ucALModelEdit_Leave(object sender, EventArgs e)
        {
            // The layout is saved under the same registry key that the Load handler restores from.
            this.gridView1.SaveLayoutToRegistry(ResourceTexts.fu(-550201628), OptionsLayoutBase.FullLayout);
        }

        /// <summary>
        /// components holds editBox, which was created with it. The other child controls are
        /// disposed by base.Dispose through the control tree.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three tab pages, the header buttons whose Tag strings the header click
        /// handler compares, and the table-panel layout. It also wires the change, Leave, Load and
        /// click handlers, with layout suspended until the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucALModelEdit));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.tablePanel1 = new DevExpress.Utils.Layout.TablePanel();
            this.spTestPercentage = new DevExpress.XtraEditors.SpinEdit();
            this.spMaxTimeSeconds = new DevExpress.XtraEditors.SpinEdit();
            this.lblErrors = new System.Windows.Forms.Label();
            this.inputListBox = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.lblTestPercentage = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblInputColumns = new DevExpress.XtraEditors.LabelControl();
            this.txtALModelName = new System.Windows.Forms.TextBox();
            this.cboOutputColumn = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnTest = new DevExpress.XtraEditors.SimpleButton();
            this.lblOutputColumn = new DevExpress.XtraEditors.LabelControl();
            this.lblResult = new System.Windows.Forms.Label();
            this.cboModelType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtTest = new System.Windows.Forms.TextBox();
            this.lblModelType = new DevExpress.XtraEditors.LabelControl();
            this.chkReadOnly = new System.Windows.Forms.CheckBox();
            this.lblCode = new System.Windows.Forms.Label();
            this.lblMaxTimeSeconds = new DevExpress.XtraEditors.LabelControl();
            this.editBox = new Veldevik.Editor.SyntaxEdit(this.components);
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.ucDocumentation1 = new ucDocumentation();
            this.xtraTabPage3 = new DevExpress.XtraTab.XtraTabPage();
            this.gridRows = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.waitFormManager = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(WaitMain), true, true, typeof(System.Windows.Forms.UserControl));
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel1)).BeginInit();
            this.tablePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTestPercentage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMaxTimeSeconds.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.inputListBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboOutputColumn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboModelType.Properties)).BeginInit();
            this.xtraTabPage2.SuspendLayout();
            this.xtraTabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            editorButtonImageOptions1.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceTexts.fu(-550201372))));
            editorButtonImageOptions1.SvgImageSize = new System.Drawing.Size(16, 16);
            toolTipItem1.Text = resources.GetString(ResourceTexts.fu(-550201421));
            superToolTip1.Items.Add(toolTipItem1);
            editorButtonImageOptions2.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceTexts.fu(-550201445))));
            editorButtonImageOptions2.SvgImageSize = new System.Drawing.Size(16, 16);
            toolTipItem2.Text = ResourceTexts.fu(-550202254);
            superToolTip2.Items.Add(toolTipItem2);
            editorButtonImageOptions3.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceTexts.fu(-550202189))));
            editorButtonImageOptions3.SvgImageSize = new System.Drawing.Size(16, 16);
            toolTipItem3.Text = ResourceTexts.fu(-550202230);
            superToolTip3.Items.Add(toolTipItem3);
            this.xtraTabControl1.CustomHeaderButtons.AddRange(new DevExpress.XtraTab.Buttons.CustomHeaderButton[] {
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, ResourceTexts.fu(-550202002), -1, true, true, editorButtonImageOptions1, serializableAppearanceObject1, "", "TrainTest", superToolTip1),
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, ResourceTexts.fu(-550202019), -1, true, true, editorButtonImageOptions2, serializableAppearanceObject2, "", "Build", superToolTip2),
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Apply", -1, true, true, editorButtonImageOptions3, serializableAppearanceObject3, "", "Apply", superToolTip3)});
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Name = ResourceTexts.fu(-550202045);
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.Size = new System.Drawing.Size(727, 494);
            this.xtraTabControl1.TabIndex = 0;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2,
            this.xtraTabPage3});
            this.xtraTabControl1.CustomHeaderButtonClick += new DevExpress.XtraTab.ViewInfo.CustomHeaderButtonEventHandler(this.xtraTabControl1_CustomHeaderButtonClick);
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.tablePanel1);
            this.xtraTabPage1.Name = ResourceTexts.fu(-550202051);
            this.xtraTabPage1.Size = new System.Drawing.Size(725, 468);
            this.xtraTabPage1.Text = ResourceTexts.fu(-550202067);
            // 
            // tablePanel1
            // 
            this.tablePanel1.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 31.55F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 46.9F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 31.55F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F)});
            this.tablePanel1.Controls.Add(this.spTestPercentage);
            this.tablePanel1.Controls.Add(this.spMaxTimeSeconds);
            this.tablePanel1.Controls.Add(this.lblErrors);
            this.tablePanel1.Controls.Add(this.inputListBox);
            this.tablePanel1.Controls.Add(this.lblTestPercentage);
            this.tablePanel1.Controls.Add(this.lblName);
            this.tablePanel1.Controls.Add(this.lblInputColumns);
            this.tablePanel1.Controls.Add(this.txtALModelName);
            this.tablePanel1.Controls.Add(this.cboOutputColumn);
            this.tablePanel1.Controls.Add(this.btnTest);
            this.tablePanel1.Controls.Add(this.lblOutputColumn);
            this.tablePanel1.Controls.Add(this.lblResult);
            this.tablePanel1.Controls.Add(this.cboModelType);
            this.tablePanel1.Controls.Add(this.txtTest);
            this.tablePanel1.Controls.Add(this.lblModelType);
            this.tablePanel1.Controls.Add(this.chkReadOnly);
            this.tablePanel1.Controls.Add(this.lblCode);
            this.tablePanel1.Controls.Add(this.lblMaxTimeSeconds);
            this.tablePanel1.Controls.Add(this.editBox);
            this.tablePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanel1.Location = new System.Drawing.Point(0, 0);
            this.tablePanel1.Name = ResourceTexts.fu(-550202082);
            this.tablePanel1.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.tablePanel1.Size = new System.Drawing.Size(725, 468);
            this.tablePanel1.TabIndex = 0;
            this.tablePanel1.UseSkinIndents = true;
            // 
            // spTestPercentage
            // 
            this.tablePanel1.SetColumn(this.spTestPercentage, 1);
            this.spTestPercentage.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spTestPercentage.Location = new System.Drawing.Point(110, 408);
            this.spTestPercentage.Name = ResourceTexts.fu(-550202100);
            this.spTestPercentage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spTestPercentage.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.tablePanel1.SetRow(this.spTestPercentage, 7);
            this.spTestPercentage.Size = new System.Drawing.Size(312, 20);
            this.spTestPercentage.TabIndex = 18;
            // 
            // spMaxTimeSeconds
            // 
            this.tablePanel1.SetColumn(this.spMaxTimeSeconds, 1);
            this.spMaxTimeSeconds.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spMaxTimeSeconds.Location = new System.Drawing.Point(110, 304);
            this.spMaxTimeSeconds.Name = ResourceTexts.fu(-550201868);
            this.spMaxTimeSeconds.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spMaxTimeSeconds.Properties.IsFloatValue = false;
            this.spMaxTimeSeconds.Properties.MaskSettings.Set(ResourceTexts.fu(-550201893), ResourceTexts.fu(-550201904));
            this.spMaxTimeSeconds.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.tablePanel1.SetRow(this.spMaxTimeSeconds, 3);
            this.spMaxTimeSeconds.Size = new System.Drawing.Size(312, 20);
            this.spMaxTimeSeconds.TabIndex = 10;
            // 
            // lblErrors
            // 
            this.tablePanel1.SetColumn(this.lblErrors, 0);
            this.tablePanel1.SetColumnSpan(this.lblErrors, 2);
            this.lblErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblErrors.Location = new System.Drawing.Point(14, 275);
            this.lblErrors.Name = ResourceTexts.fu(-550201906);
            this.tablePanel1.SetRow(this.lblErrors, 2);
            this.lblErrors.Size = new System.Drawing.Size(407, 26);
            this.lblErrors.TabIndex = 8;
            // 
            // inputListBox
            // 
            this.tablePanel1.SetColumn(this.inputListBox, 1);
            this.inputListBox.EditValue = "";
            this.inputListBox.Location = new System.Drawing.Point(110, 382);
            this.inputListBox.Name = ResourceTexts.fu(-550201922);
            this.inputListBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tablePanel1.SetRow(this.inputListBox, 6);
            this.inputListBox.Size = new System.Drawing.Size(312, 20);
            this.inputListBox.TabIndex = 16;
            this.inputListBox.EditValueChanged += new System.EventHandler(this.inputListBox_EditValueChanged);
            // 
            // lblTestPercentage
            // 
            this.lblTestPercentage.AutoSize = true;
            this.tablePanel1.SetColumn(this.lblTestPercentage, 0);
            this.lblTestPercentage.Location = new System.Drawing.Point(12, 411);
            this.lblTestPercentage.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblTestPercentage.Name = ResourceTexts.fu(-550201951);
            this.tablePanel1.SetRow(this.lblTestPercentage, 7);
            this.lblTestPercentage.Size = new System.Drawing.Size(90, 13);
            this.lblTestPercentage.TabIndex = 17;
            this.lblTestPercentage.Text = ResourceTexts.fu(-550201956);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.tablePanel1.SetColumn(this.lblName, 0);
            this.lblName.Location = new System.Drawing.Point(14, 16);
            this.lblName.Name = ResourceTexts.fu(-550201979);
            this.tablePanel1.SetRow(this.lblName, 0);
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = ResourceTexts.fu(-550202768);
            // 
            // lblInputColumns
            // 
            this.tablePanel1.SetColumn(this.lblInputColumns, 0);
            this.lblInputColumns.Location = new System.Drawing.Point(13, 385);
            this.lblInputColumns.Name = ResourceTexts.fu(-550202772);
            this.tablePanel1.SetRow(this.lblInputColumns, 6);
            this.lblInputColumns.Size = new System.Drawing.Size(73, 13);
            this.lblInputColumns.TabIndex = 15;
            this.lblInputColumns.Text = ResourceTexts.fu(-550202800);
            // 
            // txtALModelName
            // 
            this.txtALModelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tablePanel1.SetColumn(this.txtALModelName, 1);
            this.txtALModelName.Location = new System.Drawing.Point(110, 12);
            this.txtALModelName.Name = ResourceTexts.fu(-550202821);
            this.tablePanel1.SetRow(this.txtALModelName, 0);
            this.txtALModelName.Size = new System.Drawing.Size(312, 21);
            this.txtALModelName.TabIndex = 1;
            this.txtALModelName.Leave += new System.EventHandler(this.txtModelName_Validated);
            // 
            // cboOutputColumn
            // 
            this.tablePanel1.SetColumn(this.cboOutputColumn, 1);
            this.cboOutputColumn.Location = new System.Drawing.Point(110, 356);
            this.cboOutputColumn.Name = ResourceTexts.fu(-550202827);
            this.cboOutputColumn.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tablePanel1.SetRow(this.cboOutputColumn, 5);
            this.cboOutputColumn.Size = new System.Drawing.Size(312, 20);
            this.cboOutputColumn.TabIndex = 14;
            this.cboOutputColumn.ToolTip = ResourceTexts.fu(-550202856);
            this.cboOutputColumn.SelectedIndexChanged += new System.EventHandler(this.cboOutputColumn_EditValueChanged);
            // 
            // btnTest
            // 
            this.btnTest.AutoSize = true;
            this.tablePanel1.SetColumn(this.btnTest, 2);
            this.btnTest.Location = new System.Drawing.Point(426, 12);
            this.btnTest.Name = ResourceTexts.fu(-550202629);
            this.tablePanel1.SetRow(this.btnTest, 0);
            this.btnTest.Size = new System.Drawing.Size(28, 22);
            toolTipItem4.Text = ResourceTexts.fu(-550202635);
            superToolTip4.Items.Add(toolTipItem4);
            this.btnTest.SuperTip = superToolTip4;
            this.btnTest.TabIndex = 2;
            this.btnTest.Text = "TrainTest";
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // lblOutputColumn
            // 
            this.tablePanel1.SetColumn(this.lblOutputColumn, 0);
            this.lblOutputColumn.Location = new System.Drawing.Point(13, 359);
            this.lblOutputColumn.Name = ResourceTexts.fu(-550202660);
            this.tablePanel1.SetRow(this.lblOutputColumn, 5);
            this.lblOutputColumn.Size = new System.Drawing.Size(76, 13);
            this.lblOutputColumn.TabIndex = 13;
            this.lblOutputColumn.Text = ResourceTexts.fu(-550202688);
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.tablePanel1.SetColumn(this.lblResult, 3);
            this.lblResult.Location = new System.Drawing.Point(459, 16);
            this.lblResult.Name = ResourceTexts.fu(-550202709);
            this.tablePanel1.SetRow(this.lblResult, 0);
            this.lblResult.Size = new System.Drawing.Size(37, 13);
            this.lblResult.TabIndex = 3;
            this.lblResult.Text = ResourceTexts.fu(-550202714);
            // 
            // cboModelType
            // 
            this.tablePanel1.SetColumn(this.cboModelType, 1);
            this.cboModelType.Location = new System.Drawing.Point(110, 330);
            this.cboModelType.Name = ResourceTexts.fu(-550202735);
            this.cboModelType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboModelType.Properties.Items.AddRange(new object[] {
            ResourceTexts.fu(-550202745),
            ResourceTexts.fu(-550202536),
            ResourceTexts.fu(-550202571),
            ResourceTexts.fu(-550202608),
            ResourceTexts.fu(-550202377)});
            this.tablePanel1.SetRow(this.cboModelType, 4);
            this.cboModelType.Size = new System.Drawing.Size(312, 20);
            this.cboModelType.TabIndex = 12;
            this.cboModelType.ToolTip = ResourceTexts.fu(-550202403);
            this.cboModelType.SelectedIndexChanged += new System.EventHandler(this.cboModelType_EditValueChanged);
            // 
            // txtTest
            // 
            this.txtTest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tablePanel1.SetColumn(this.txtTest, 4);
            this.txtTest.Location = new System.Drawing.Point(501, 12);
            this.txtTest.Name = ResourceTexts.fu(-550202454);
            this.txtTest.ReadOnly = true;
            this.tablePanel1.SetRow(this.txtTest, 0);
            this.txtTest.Size = new System.Drawing.Size(131, 21);
            this.txtTest.TabIndex = 4;
            // 
            // lblModelType
            // 
            this.tablePanel1.SetColumn(this.lblModelType, 0);
            this.lblModelType.Location = new System.Drawing.Point(13, 333);
            this.lblModelType.Name = ResourceTexts.fu(-550202469);
            this.tablePanel1.SetRow(this.lblModelType, 4);
            this.lblModelType.Size = new System.Drawing.Size(59, 13);
            this.lblModelType.TabIndex = 11;
            this.lblModelType.Text = ResourceTexts.fu(-550202481);
            // 
            // chkReadOnly
            // 
            this.chkReadOnly.AutoSize = true;
            this.tablePanel1.SetColumn(this.chkReadOnly, 5);
            this.chkReadOnly.Location = new System.Drawing.Point(636, 14);
            this.chkReadOnly.Name = ResourceTexts.fu(-550203267);
            this.tablePanel1.SetRow(this.chkReadOnly, 0);
            this.chkReadOnly.Size = new System.Drawing.Size(76, 17);
            this.chkReadOnly.TabIndex = 5;
            this.chkReadOnly.Text = ResourceTexts.fu(-550203293);
            this.chkReadOnly.UseVisualStyleBackColor = true;
            this.chkReadOnly.CheckedChanged += new System.EventHandler(this.chkReadOnly_CheckedChanged);
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.tablePanel1.SetColumn(this.lblCode, 0);
            this.lblCode.Location = new System.Drawing.Point(14, 149);
            this.lblCode.Name = ResourceTexts.fu(-550203309);
            this.tablePanel1.SetRow(this.lblCode, 1);
            this.lblCode.Size = new System.Drawing.Size(65, 13);
            this.lblCode.TabIndex = 6;
            this.lblCode.Text = ResourceTexts.fu(-550203314);
            // 
            // lblMaxTimeSeconds
            // 
            this.tablePanel1.SetColumn(this.lblMaxTimeSeconds, 0);
            this.lblMaxTimeSeconds.Location = new System.Drawing.Point(13, 307);
            this.lblMaxTimeSeconds.Name = ResourceTexts.fu(-550203343);
            this.tablePanel1.SetRow(this.lblMaxTimeSeconds, 3);
            this.lblMaxTimeSeconds.Size = new System.Drawing.Size(93, 13);
            this.lblMaxTimeSeconds.TabIndex = 9;
            this.lblMaxTimeSeconds.Text = ResourceTexts.fu(-550203355);
            // 
            // editBox
            // 
            this.editBox.BackColor = System.Drawing.SystemColors.Window;
            this.editBox.CodeCompletionChars = new char[] {
            '.',
            '(',
            '['};
            this.tablePanel1.SetColumn(this.editBox, 1);
            this.tablePanel1.SetColumnSpan(this.editBox, 4);
            this.editBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editBox.Gutter.Options = ((Veldevik.Editor.GutterOptions)(25));
            this.editBox.Location = new System.Drawing.Point(109, 37);
            this.editBox.Margin = new System.Windows.Forms.Padding(1);
            this.editBox.Name = ResourceTexts.fu(-550203380);
            this.tablePanel1.SetRow(this.editBox, 1);
            this.editBox.Size = new System.Drawing.Size(524, 237);
            this.editBox.TabIndex = 0;
            this.editBox.Text = "";
            this.editBox.TextChanged += new System.EventHandler(this.editBox_TextChanged);
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.ucDocumentation1);
            this.xtraTabPage2.Name = ResourceTexts.fu(-550203139);
            this.xtraTabPage2.Size = new System.Drawing.Size(725, 468);
            this.xtraTabPage2.Text = ResourceTexts.fu(-550203161);
            // 
            // ucDocumentation1
            // 
            this.ucDocumentation1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucDocumentation1.Documentable = null;
            this.ucDocumentation1.HtmlText = resources.GetString(ResourceTexts.fu(-550203189));
            this.ucDocumentation1.Location = new System.Drawing.Point(0, 0);
            this.ucDocumentation1.Margin = new System.Windows.Forms.Padding(8);
            this.ucDocumentation1.Name = ResourceTexts.fu(-550203221);
            this.ucDocumentation1.ReadOnly = false;
            this.ucDocumentation1.RtfText = resources.GetString(ResourceTexts.fu(-550203236));
            this.ucDocumentation1.Size = new System.Drawing.Size(725, 468);
            this.ucDocumentation1.TabIndex = 0;
            // 
            // xtraTabPage3
            // 
            this.xtraTabPage3.Controls.Add(this.gridRows);
            this.xtraTabPage3.Name = ResourceTexts.fu(-550203011);
            this.xtraTabPage3.Size = new System.Drawing.Size(725, 468);
            toolTipItem5.Text = ResourceTexts.fu(-550203031);
            superToolTip5.Items.Add(toolTipItem5);
            this.xtraTabPage3.SuperTip = superToolTip5;
            this.xtraTabPage3.Text = ResourceTexts.fu(-550203062);
            // 
            // gridRows
            // 
            this.gridRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRows.Location = new System.Drawing.Point(0, 0);
            this.gridRows.MainView = this.gridView1;
            this.gridRows.Name = ResourceTexts.fu(-550203085);
            this.gridRows.Size = new System.Drawing.Size(725, 468);
            this.gridRows.TabIndex = 0;
            this.gridRows.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridRows;
            this.gridView1.Name = ResourceTexts.fu(-550203089);
            this.gridView1.OptionsMenu.ShowSummaryItemMode = DevExpress.Utils.DefaultBoolean.True;
            this.gridView1.OptionsView.ShowFooter = true;
            // 
            // waitFormManager
            // 
            this.waitFormManager.ClosingDelay = 500;
            // 
            // ucALModelEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl1);
            this.Name = ResourceTexts.fu(-550203109);
            this.Size = new System.Drawing.Size(727, 494);
            this.Load += new System.EventHandler(this.ucALModelEdit_Load);
            this.Leave += new System.EventHandler(this.ucALModelEdit_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel1)).EndInit();
            this.tablePanel1.ResumeLayout(false);
            this.tablePanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTestPercentage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMaxTimeSeconds.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.inputListBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboOutputColumn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboModelType.Properties)).EndInit();
            this.xtraTabPage2.ResumeLayout(false);
            this.xtraTabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
