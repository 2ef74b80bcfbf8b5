// The scene tip window that SceneTipCommand shows over the record under the cursor (it existed nowhere): the layer's
// scene tip (RTF) with each field, a merge field ({\field{\*\fldinst MERGEFIELD Name}{\fldrslt ...}}) or a [Name] as the tip
// editor (frmSceneTip) inserts it, replaced by the value of that expression for the record ActiveRecord of FieldSource while
// ViewMergedData is set; else the tip as written. A [text] that is no expression of the record stays as it is.
using System;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public class TipForm : Form
    {
        static readonly Regex bracketField = new Regex(@"\[(?<name>(?:[^\[\]{}\\]|\[[^\[\]{}\\]*\])+)\]");
        static readonly Regex mergeField = new Regex(@"\{\\field\s*\{\\\*\\fldinst\s*\{?\s*MERGEFIELD\s+""?(?<name>[^""}\\]+?)""?\s*\}?\s*\}\s*\{\\fldrslt\s*(\{[^{}]*\}|[^{}])*\}\s*\}");
        readonly RichTextBox box = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BorderStyle = BorderStyle.None };
        string rtf = string.Empty;
        bool viewMergedData;

        public TipForm()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(260, 140);
            Controls.Add(box);
        }

        protected override bool ShowWithoutActivation => true;

        public Layer FieldSource { get; set; }

        public int ActiveRecord { get; set; }

        public string RTF
        {
            get => rtf;
            set { rtf = value ?? string.Empty; Fill(); }
        }

        public bool ViewMergedData
        {
            get => viewMergedData;
            set { viewMergedData = value; Fill(); }
        }

        /// <summary>The tip with every field replaced by the active record's value (RTF-escaped in an RTF tip).</summary>
        public string MergedRTF => bracketField.Replace(mergeField.Replace(rtf, m => Put(ValueOf(m.Groups["name"].Value.Trim()) ?? string.Empty)),
            m => ValueOf(m.Groups["name"].Value.Trim()) is string v ? Put(v) : m.Value);

        string Put(string value) => rtf.StartsWith("{\\rtf") ? Escape(value) : value;

        void Fill()
        {
            var text = viewMergedData ? MergedRTF : rtf;
            if (text.StartsWith("{\\rtf")) box.Rtf = text; else box.Text = text;
        }

        string ValueOf(string expression)
        {
            if (FieldSource == null) return null;
            var value = new DataSourceComputedValue(FieldSource) { Expression = expression };
            if (!value.Compile() || !value.HasData) return null;
            try { return Convert.ToString(value.GetValue(ActiveRecord)) ?? string.Empty; }
            catch (Exception) { return null; }
        }

        static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (var c in s)
            {
                if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                else if (c == '\n') sb.Append("\\line ");
                else if (c == '\r') continue;
                else if (c > 127) sb.Append("\\u").Append((int)(short)c).Append('?');
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
