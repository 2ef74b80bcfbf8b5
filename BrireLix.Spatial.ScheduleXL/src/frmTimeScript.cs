using System.Windows.Forms;
using BrireLix.Schedule.Core;

namespace BrireLix.Spatial.ScheduleXL
{
    /// <summary>
    /// Editor of a resource's duration script that the schedule window opens (not in the sources; written plainly from its
    /// caller): the script text, set on the resource on OK.
    /// </summary>
    public class frmTimeScript : Form
    {
        readonly Resource resource;
        readonly TextBox scriptEdit = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, AcceptsReturn = true, AcceptsTab = true, Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9f) };

        public frmTimeScript(Project project, Resource resource)
        {
            this.resource = resource;
            ClientSize = new System.Drawing.Size(480, 320);
            scriptEdit.Text = resource.DurationScript;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(scriptEdit);
            Controls.Add(buttons);
            CancelButton = cancel;
            ok.Click += (s, e) => resource.DurationScript = scriptEdit.Text;
        }
    }
}
