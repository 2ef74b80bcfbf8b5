using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Schedule.Core;
using Tasks = System.Threading.Tasks;

namespace BrireLix.Spatial.ScheduleXL
{
    /// <summary>
    /// The schedule list panel that the add-in docks (not in the sources; written plainly from the add-in's calls): the
    /// add-in's projects by description; add (with one schedule, the current one), remove (after a Yes) and open one in the
    /// schedule window. Changes are saved into the scene through the add-in.
    /// </summary>
    public class UcSchedules : UserControl
    {
        ScheduleXLAddin addin;
        readonly ListBox projectList = new ListBox { Dock = DockStyle.Fill, DisplayMember = nameof(Project.Description) };

        public UcSchedules()
        {
            Controls.Add(projectList);
            projectList.DoubleClick += async (s, e) => await OpenProjectAsync();
        }

        public ScheduleXLAddin Addin
        {
            get => addin;
            set { addin = value; projectList.DataSource = addin?.ProjectList; }
        }

        Project SelectedProject => projectList.SelectedItem as Project;

        public void ShowAbout() =>
            addin.Host.ShowMessage(addin.Name + " " + GetType().Assembly.GetName().Version, MessageBoxIcon.Information);

        public Tasks.Task AddProjectAsync()
        {
            var project = new Project { ID = Guid.NewGuid().ToString(), Description = "Project " + (addin.ProjectList.Count + 1) };
            project.CurrentSchedule = (ProjectSchedule)project.Schedules.AddNew();
            addin.ProjectList.Add(project);
            projectList.SelectedItem = project;
            addin.Save();
            return Tasks.Task.CompletedTask;
        }

        public Tasks.Task RemoveProjectAsync()
        {
            var project = SelectedProject;
            if (project != null && addin.Host.ShowMessage("Remove the project '" + project.Description + "'?", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                addin.ProjectList.Remove(project);
                addin.Save();
            }
            return Tasks.Task.CompletedTask;
        }

        public Tasks.Task OpenProjectAsync()
        {
            var project = SelectedProject;
            if (project != null)
                new frmSchedule { Addin = addin, Project = project }.Show(FindForm());
            return Tasks.Task.CompletedTask;
        }
    }
}
