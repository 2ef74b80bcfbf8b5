// The word list dialog frmMatchPoints opens to choose a rule's ignore words (exists nowhere else):
// one ticked line per counted word (ticked = Used); OK writes the ticks back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Forms
{
    public class frmIgnoreWords : Form
    {
        private readonly CheckedListBox lstWords = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private List<frmMatchPoints.WordOccurrence> words = new List<frmMatchPoints.WordOccurrence>();

        public frmIgnoreWords()
        {
            Text = "Ignore words";
            Width = 360;
            Height = 480;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(lstWords);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (s, e) =>
            {
                for (int i = 0; i < words.Count; i++) words[i].Used = lstWords.GetItemChecked(i);
            };
        }

        /// <summary>The counted words, most frequent first; each one's Used is its tick.</summary>
        public IEnumerable<frmMatchPoints.WordOccurrence> WordOccurrences
        {
            get { return words; }
            set
            {
                words = value == null ? new List<frmMatchPoints.WordOccurrence>() : value.OrderByDescending(w => w.Count).ToList();
                lstWords.Items.Clear();
                foreach (frmMatchPoints.WordOccurrence w in words)
                    lstWords.Items.Add(string.Format("{0} ({1}, {2:0.#}%)", w.Word, w.Count, w.Percentage), w.Used);
            }
        }
    }
}
