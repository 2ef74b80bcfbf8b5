/*
 * A modal dialog edits a Project's description and its calendar's schedule unit, start date and
 * end date. Assigning Project copies those four values into the editors. Clicking OK runs Apply,
 * which writes the editors back to the project. Cancel has no handler, so the project stays
 * unchanged. Project must be assigned before the dialog is used, because both the setter and Apply
 * read from it.
 */
using System;
using System.Windows.Forms;
using BrireLix.Schedule.Core;

namespace BrireLix.Spatial.ScheduleXL
{
    /// <summary>
    /// The project's properties dialog that the schedule window opens (not in the sources; written plainly from its caller):
    /// description and the project calendar's unit and date range, applied on OK.
    /// </summary>
    public class frmProjectProperties : Form
    {
        Project project;
        readonly TextBox descriptionEdit = new TextBox { Dock = DockStyle.Fill };
        readonly ComboBox unitCombo = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        readonly DateTimePicker startPicker = new DateTimePicker { Dock = DockStyle.Fill };
        readonly DateTimePicker endPicker = new DateTimePicker { Dock = DockStyle.Fill };

        public frmProjectProperties()
        {
            Text = "Project Properties";
            // The combo holds boxed Calendar.UnitType values, so assigning the project's unit as
            // SelectedItem finds the matching entry by value.
            foreach (object unit in Enum.GetValues(typeof(Calendar.UnitType)))
                unitCombo.Items.Add(unit);
            ClientSize = new System.Drawing.Size(360, 160);
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            // The panel has two columns, so each AddRow call fills one row: the label on the left
            // and its editor on the right.
            AddRow(layout, "Description", descriptionEdit);
            AddRow(layout, "Schedule unit", unitCombo);
            AddRow(layout, "Start date", startPicker);
            AddRow(layout, "End date", endPicker);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(layout);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (s, e) => Apply();
        }

        static void AddRow(TableLayoutPanel layout, string caption, Control editor)
        {
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(editor);
        }

        public Project Project
        {
            get => project;
            set
            {
                // The editors get copies of the values, so edits reach the project only when Apply
                // runs on OK.
                project = value;
                descriptionEdit.Text = project.Description;
                unitCombo.SelectedItem = project.ProjectCalendar.ScheduleUnit;
                startPicker.Value = project.ProjectCalendar.StartDate;
                endPicker.Value = project.ProjectCalendar.EndDate;
            }
        }

        void Apply()
        {
            project.Description = descriptionEdit.Text;
            // The selected item is one of the boxed enum values added in the constructor, so it
            // casts straight back to Calendar.UnitType.
            project.ProjectCalendar.ScheduleUnit = (Calendar.UnitType)unitCombo.SelectedItem;
            project.ProjectCalendar.StartDate = startPicker.Value;
            project.ProjectCalendar.EndDate = endPicker.Value;
        }
    }
}
