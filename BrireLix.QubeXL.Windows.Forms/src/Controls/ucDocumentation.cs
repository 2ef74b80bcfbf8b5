/*
 * Shows a documentable object's documentation in a rich text box and writes each edit back to the
 * object's DocumentationRtf. A loading flag keeps text set by the control itself from being
 * written back as an edit.
 */
using System;
using System.Windows.Forms;
using BrireLix.QubeXL.Objects;

namespace BrireLix.QubeXL.Windows.Forms.Controls
{
    /// <summary>
    /// Edits the documentation (RTF) of a documentable model object; edits are written back to it.
    /// </summary>
    public class ucDocumentation : UserControl
    {
        private readonly RichTextBox editor = new RichTextBox { Dock = DockStyle.Fill };
        private IDocumentable documentable;
        private bool loading;

        public ucDocumentation()
        {
            Controls.Add(editor);
            editor.TextChanged += (s, e) => { if (!loading && documentable != null && !ReadOnly) documentable.DocumentationRtf = editor.Rtf; };
        }

        public IDocumentable Documentable
        {
            get { return documentable; }
            set
            {
                documentable = value;
                // The flag is raised only around the load, so TextChanged skips the write-back.
                // The finally block clears it even if setting the text throws.
                loading = true;
                try { RtfText = value?.DocumentationRtf; }
                finally { loading = false; }
                editor.ReadOnly = ReadOnly || (value?.DocumentationReadOnly ?? false);
            }
        }

        public bool ReadOnly
        {
            get { return editor.ReadOnly; }
            set { editor.ReadOnly = value; }
        }

        public string RtfText
        {
            get { return editor.Rtf; }
            // Text starting with {\rtf is loaded as RTF, any other text is shown as plain text,
            // and null or empty clears the editor.
            set { if (string.IsNullOrEmpty(value)) editor.Clear(); else if (value.StartsWith("{\\rtf")) editor.Rtf = value; else editor.Text = value; }
        }

        /// <summary>The documentation as text (the editor keeps no HTML).</summary>
        public string HtmlText
        {
            get { return editor.Text; }
            set { }
        }
    }
}
