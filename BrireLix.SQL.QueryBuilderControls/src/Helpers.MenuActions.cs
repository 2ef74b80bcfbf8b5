using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BrireLix.SQL.Engine;
using Veldevik.Editor;

namespace BrireLix.SQL.QueryBuilderControls
{
    /// <summary>
    /// The SQL editor menu's actions: save the text to a file, lay the clauses out one per line, and check the
    /// text with the SQL engine's parser.
    /// </summary>
    public static partial class Helpers
    {
        static readonly Regex ClauseStart = new Regex(
            @"\s+(?=\b(FROM|WHERE|GROUP\s+BY|HAVING|ORDER\s+BY|UNION|(INNER|LEFT(\s+OUTER)?|RIGHT(\s+OUTER)?|FULL(\s+OUTER)?|CROSS)?\s*JOIN)\b)",
            RegexOptions.IgnoreCase);

        /// <summary>Asks for a file (filePrompt is the dialog's title, defaultExt its extension) and writes the text.</summary>
        public static void SaveFile(SyntaxEdit tb, string filePrompt, string defaultExt)
        {
            using (var dlg = new SaveFileDialog { Title = filePrompt, DefaultExt = defaultExt, Filter = defaultExt + " files|*." + defaultExt + "|All files|*.*" })
                if (dlg.ShowDialog() == DialogResult.OK)
                    File.WriteAllText(dlg.FileName, tb.Text);
        }

        /// <summary>Starts each clause (FROM, WHERE, JOIN, GROUP BY, HAVING, ORDER BY, UNION) on a new line.</summary>
        public static void FormatSQL(SyntaxEdit tb)
        {
            tb.Text = ClauseStart.Replace(tb.Text.Trim(), "\r\n");
        }

        /// <summary>Parses the text; on an error the message is shown and the caret goes to the error's offset.</summary>
        public static bool ValidateSQL(SyntaxEdit tb)
        {
            try
            {
                new Statement(tb.Text).ParseStatement();
            }
            catch (StatementParseException ex)
            {
                MessageBox.Show("Parse Error:" + ex.Message);
                tb.Selection.SelectionStart = ex.ErrorOffset;
                return false;
            }
            MessageBox.Show("The SQL is valid.");
            return true;
        }
    }
}
