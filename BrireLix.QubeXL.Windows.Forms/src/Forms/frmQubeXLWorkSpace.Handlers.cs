using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTreeList.Nodes;
using BrireLix.QubeXL.Objects;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    /// <summary>
    /// The workspace's handlers and helpers that its other parts call.
    /// </summary>
    public partial class frmQubeXLWorkSpace
    {
        private async void HandleItemClickAsync(object sender, ItemClickEventArgs e) => await SaveDataFile();

        private void RunCommandAsync(object sender, ItemClickEventArgs e) => LogAndCalculateAll();

        private void HandleScriptActionAsync(object sender, ItemClickEventArgs e) => RunScript(SideScriptEditor.Text);

        private void HandleErrorListAsync(object sender, ItemClickEventArgs e) => ShowErrorList();

        private void HandleScratchpadAsync(object sender, ItemClickEventArgs e) => OpenScratchpad(sender, e);

        /// <summary>Items switched off while the model saves or calculates: all but the cancel button and the progress bar.</summary>
        private bool IsToggleableBarItem(BarItem item) => item != CancelButton && item != ProgressItem;

        /// <summary>Panels switched off while the model saves or calculates: all but the log.</summary>
        private bool IsToggleablePanel(DockPanel panel) => panel != LogPanel;

        /// <summary>Runs script code on the model; its result, or the error, goes to the log.</summary>
        private void RunScript(string script)
        {
            try
            {
                LogResults(model.ExecuteScript(script));
            }
            catch (Exception ex)
            {
                AppendLogLine(FormatExceptionMessages(ex), 1);
            }
        }

        /// <summary>Shows a result: rows in the grid, anything else as a log line.</summary>
        private void ApplyRowSet(object res)
        {
            if (res is RowSet || res is Table || res is System.Collections.IList)
            {
                DataGrid.DataSource = res is Table t ? new RowSet(t) : res;
                ContentTabs.SelectedTabPage = ScriptTabPage;
            }
            else
                UpdateCaption(res?.ToString() ?? "null", 0);
        }

        /// <summary>A log line: type -1 goes to the status bar only, others are appended to the log.</summary>
        private void UpdateCaption(string text, int type)
        {
            ProgressItem.Caption = text;
            if (type >= 0)
                NotesMemo.Text += text + Environment.NewLine;
        }

        /// <summary>The model item copied to the clipboard (by CopySerializedToClipboard), or null.</summary>
        private object Paste()
        {
            IBinarySerialize item = Clipboard.ContainsData("QubeXLObject") ? new QubeXLObject(string.Empty)
                : Clipboard.ContainsData("Table") ? new Table(string.Empty)
                : Clipboard.ContainsData("Dashboard") ? new Dashboard(string.Empty)
                : Clipboard.ContainsData("Column") ? (IBinarySerialize)new Column() : null;
            if (!(Clipboard.GetData(item?.GetType().Name ?? string.Empty) is byte[] data))
                return null;
            item.Read(new BinaryReader(new MemoryStream(data)));
            return item;
        }

        private bool PromptModelPassword(BrireLix.Spatial.Parameters p) => PromptPassword(p);

        private bool PromptSpatialPassword(BrireLix.Spatial.Parameters p) => PromptPassword(p);

        /// <summary>Asks for the user name and password of a connection; false when cancelled.</summary>
        private static bool PromptPassword(BrireLix.Spatial.Parameters p)
        {
            using (var f = new Form { Text = "Log in", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(260, 100) })
            {
                var user = new TextBox { Dock = DockStyle.Top, Text = p.Username ?? string.Empty };
                var password = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                f.Controls.AddRange(new Control[] { ok, password, new Label { Text = "Password", Dock = DockStyle.Top }, user, new Label { Text = "User", Dock = DockStyle.Top } });
                f.AcceptButton = ok;
                if (f.ShowDialog() != DialogResult.OK)
                    return false;
                p.Username = user.Text;
                p.Password = password.Text;
                return true;
            }
        }

        /// <summary>GetAppState: every view item starts unmarked.</summary>
        private void Mark(BrireLix.Spatial.VU.ViewStateItem item) => item.Marked = false;

        /// <summary>GetAppState: items of views that are not open are unchecked.</summary>
        private void Delete(BrireLix.Spatial.VU.ViewStateItem item)
        {
            if (!item.Marked)
                item.Checked = false;
        }

        /// <summary>The actions of the tree's context menu on the item of one node.</summary>
        private class ClipboardActions
        {
            public frmQubeXLWorkSpace Form;
            public object Item;

            public void CopyName(object sender, EventArgs e) => Clipboard.SetText((Item as INamed)?.Name ?? Item?.ToString() ?? string.Empty);

            public void CopyScript(object sender, EventArgs e) => Clipboard.SetText((Item as IDependencyItem)?.Script?.Code ?? (Item as QubeXLObject)?.ObjectScript?.Code ?? string.Empty);

            internal void Show(TreeListNode node, DisplayType displayType)
            {
                Form.treeList.FocusedNode = node;
                Form.PushNavigation(node, displayType, null, null, null);
            }
        }

        private class ShowDetailsHandler
        {
            public ClipboardActions Actions;
            public TreeListNode Node;

            public void ShowDetails(object sender, EventArgs e) => Actions.Show(Node, DisplayType.Details);
        }

        private class ItemActionContext
        {
            public ClipboardActions Actions;
            public TreeListNode Node;

            public void ShowCode(object sender, EventArgs e) => Actions.Show(Node, DisplayType.Code);
        }

        private class DocumentationClickHandler
        {
            public ClipboardActions Context;
            public TreeListNode Node;

            public void OnDocumentationClick(object sender, EventArgs e) => Context.Show(Node, DisplayType.Documentation);
        }
    }
}
