using System.Data;
using System.Windows.Forms;
using BrireLix.Schedule.Core;

namespace BrireLix.Spatial.ScheduleXL
{
    /// <summary>
    /// Editor of a resource's calendar values that the schedule window opens (not in the sources; written plainly from its
    /// caller): one row per calendar unit, its date and value; the values are written back on OK.
    /// </summary>
    public class frmCalanderValues : Form
    {
        CalendarValues values;
        readonly DataTable table = new DataTable("values");
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };

        public frmCalanderValues()
        {
            ClientSize = new System.Drawing.Size(360, 400);
            table.Columns.Add("Period", typeof(string)).ReadOnly = true;
            table.Columns.Add("Value", typeof(double));
            grid.DataSource = table;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (s, e) => Apply();
        }

        public CalendarValues CalendarValues
        {
            get => values;
            set
            {
                values = value;
                table.Rows.Clear();
                for (int i = 0; i < values.Value.Length; i++)
                    table.Rows.Add(values.Calendar?.GetAsString(i) ?? i.ToString(), values[i]);
            }
        }

        void Apply()
        {
            grid.EndEdit();
            for (int i = 0; i < table.Rows.Count; i++)
                values[i] = table.Rows[i]["Value"] is double d ? d : 0.0;
        }
    }
}
