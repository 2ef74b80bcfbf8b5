using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    /// <summary>
    /// Asks for a name (of a new or renamed object, table, row set, annotation…); a blank name or one already in the list is refused.
    /// </summary>
    public class frmPromptName : Form
    {
        private readonly TextBox nameBox = new TextBox { Dock = DockStyle.Top };
        private readonly Label message = new Label { Dock = DockStyle.Top, ForeColor = System.Drawing.Color.Red, AutoSize = false, Height = 18 };
        private readonly Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
        private readonly Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
        private IEnumerable<string> existing;
        private bool caseSensitive;

        public frmPromptName()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(320, 72);
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 26 };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            Controls.Add(buttons);
            Controls.Add(message);
            Controls.Add(nameBox);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            nameBox.TextChanged += (s, e) => Validate();
        }

        public string EnteredName => nameBox.Text.Trim();

        /// <summary>Why the entered name can't be taken, or null when it can.</summary>
        public string Problem
        {
            get
            {
                if (EnteredName.Length == 0)
                    return "A name is required";
                var cmp = caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
                if (existing != null && existing.Any(n => cmp.Equals(n, EnteredName)))
                    return "The name is already in use";
                return null;
            }
        }

        private new void Validate()
        {
            message.Text = Problem ?? string.Empty;
            okButton.Enabled = Problem == null;
        }

        /// <summary>
        /// Shows the prompt; returns the name entered, or null when cancelled. Names in existing are refused (compared
        /// case-sensitively when caseSensitive).
        /// </summary>
        public static string Prompt(string caption, string initialName, IEnumerable<string> existing, bool caseSensitive = true)
        {
            using (var f = Create(caption, initialName, existing, caseSensitive))
                return f.ShowDialog() == DialogResult.OK ? f.EnteredName : null;
        }

        internal static frmPromptName Create(string caption, string initialName, IEnumerable<string> existing, bool caseSensitive)
        {
            var f = new frmPromptName { Text = caption, existing = existing?.ToList(), caseSensitive = caseSensitive };
            f.nameBox.Text = initialName ?? string.Empty;
            f.Validate();
            return f;
        }
    }
}
