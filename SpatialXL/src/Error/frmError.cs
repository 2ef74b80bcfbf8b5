using System;
using System.IO;
using System.Windows.Forms;

namespace SpatialXL.Error
{
    /// <summary>
    /// Shows an unhandled error to the user; the add-in has already written it to the log.
    /// </summary>
    public class frmError : Form
    {
        public frmError(string message)
        {
            Text = "SpatialXL error";
            Width = 500;
            Height = 250;
            Controls.Add(new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, Text = message });
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public static void Report(string message)
        {
            using (var frm = new frmError(message))
            {
                frm.ShowDialog();
            }
        }
    }

    /// <summary>
    /// Shows the add-in's log file (Log.LogFile), newest lines last.
    /// </summary>
    public class frmErrorLog : Form
    {
        public frmErrorLog()
        {
            Text = "SpatialXL log";
            Width = 700;
            Height = 400;
            string text = File.Exists(Log.LogFile()) ? File.ReadAllText(Log.LogFile()) : "";
            Controls.Add(new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, WordWrap = false, Text = text });
        }
    }
}
