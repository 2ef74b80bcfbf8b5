using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using BrireLix.QubeXL.Objects;
using Veldevik.Editor;

namespace BrireLix.QubeXL.Windows.Forms.Controls
{
    /// <summary>
    /// What the workspace's item editors share (ucColumnEdit, ucFormulaEdit, ucModel, ucDashboard, ucAnnotation): a name line,
    /// the item's text (script, layout or value) written back as it is edited, and its documentation.
    /// </summary>
    public class ucScriptItemEdit : UserControl, BusyCheckControl
    {
        protected readonly TextBox NameBox = new TextBox { Dock = DockStyle.Top };
        protected readonly SyntaxEdit Editor = new SyntaxEdit { Dock = DockStyle.Fill };
        protected readonly ucDocumentation Documentation = new ucDocumentation { Dock = DockStyle.Bottom, Height = 80 };
        private Func<string> readText;
        private Action<string> writeText;
        private bool loading;

        public ucScriptItemEdit()
        {
            Controls.Add(Editor);
            Controls.Add(Documentation);
            Controls.Add(NameBox);
            NameBox.ReadOnly = true;
            Editor.TextChanged += (s, e) => { if (!loading) writeText?.Invoke(Editor.Text); };
        }

        /// <summary>Shows an item: its name, its text (read and written through the two delegates) and its documentation.</summary>
        protected void Bind(string name, Func<string> read, Action<string> write, IDocumentable doc, bool readOnly)
        {
            readText = read;
            writeText = write;
            NameBox.Text = name;
            Editor.ReadOnly = readOnly || write == null;
            Documentation.Visible = doc != null;
            Documentation.Documentable = doc;
            RefreshData();
        }

        public TreeListNode TreeNode { get; set; }

        public DisplayType DisplayType { get; set; }

        public virtual bool Isbusy => false;

        public virtual void RefreshData()
        {
            loading = true;
            try { Editor.Text = readText?.Invoke() ?? string.Empty; }
            finally { loading = false; }
        }

        public void Highlight(string text, Regex pattern)
        {
            var m = pattern != null ? pattern.Match(Editor.Text) : null;
            int i = m != null && m.Success ? m.Index : (text != null ? Editor.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) : -1);
            if (i >= 0)
                Editor.Select(i, m != null && m.Success ? m.Length : text.Length);
        }
    }

    /// <summary>Edits a column's script; its row values go to the workspace's inspector.</summary>
    public class ucColumnEdit : ucScriptItemEdit
    {
        /// <summary>The workspace's result sink (its log of results).</summary>
        public static Action<object> ObjectInspector;

        /// <summary>The display formats a column or table cell can take (Name is shown and stored).</summary>
        public static readonly NamedFormat[] FormatItems =
        {
            new NamedFormat(string.Empty), new NamedFormat("N0"), new NamedFormat("N2"), new NamedFormat("F4"),
            new NamedFormat("P2"), new NamedFormat("C2"), new NamedFormat("E3"), new NamedFormat("d"), new NamedFormat("g")
        };

        private Column column;

        public Column Column
        {
            get { return column; }
            set { column = value; Bind(value?.Name, () => column?.Script?.Code, t => { if (column?.Script != null) column.Script.Code = t; }, value, value?.ReadOnly ?? true); }
        }

        /// <summary>The record whose values a test run of the script shows.</summary>
        public int TestRecordIndex { get; set; }

        /// <summary>Script text held aside (not yet the column's script).</summary>
        public string DormantCalculatorScript { get; set; }

        /// <summary>Set when the held-aside script is being edited in place of the column's own.</summary>
        public bool TransientEditMode { get; set; }

        public class NamedFormat
        {
            public NamedFormat(string name) { Name = name; }
            public string Name { get; }
        }
    }

    /// <summary>Edits a formula's script.</summary>
    public class ucFormulaEdit : ucScriptItemEdit
    {
        private Formula formula;

        public Formula Formula
        {
            get { return formula; }
            set { formula = value; Bind(value?.Name, () => formula?.Script?.Code, t => { if (formula?.Script != null) formula.Script.Code = t; }, value, value?.ReadOnly ?? true); }
        }
    }

    /// <summary>Edits the model's main script.</summary>
    public class ucModel : ucScriptItemEdit
    {
        private Model model;

        public Model TheModel
        {
            get { return model; }
            set { model = value; Bind(value?.Name, () => model?.ScriptCode, t => { if (model != null) model.ScriptCode = t; }, null, false); }
        }
    }

    /// <summary>Edits a dashboard's layout (its XML).</summary>
    public class ucDashboard : ucScriptItemEdit
    {
        private Dashboard dashboard;

        public Dashboard Dashboard
        {
            get { return dashboard; }
            set { dashboard = value; Bind(value?.Name, () => dashboard?.Xml, t => { if (dashboard != null) dashboard.Xml = t; }, value, value?.ReadOnly ?? true); }
        }
    }

    /// <summary>Edits the value of one annotation (name/value pair) of an item.</summary>
    public class ucAnnotation : ucScriptItemEdit
    {
        public Annotations Annotations { get; set; }

        public string AnnotationName { get; set; }

        public string AnnotationValue
        {
            get { return Annotations != null && AnnotationName != null && Annotations.TryGetValue(AnnotationName, out var v) ? v : null; }
            set { Bind(AnnotationName, () => AnnotationValue, t => { if (Annotations != null && AnnotationName != null) Annotations[AnnotationName] = t; }, null, false); }
        }
    }
}
