/*
 * Shows the scene properties dialog for the focused scene, opened on a chosen tab, and applies
 * changes only when the user confirms.
 */
using BrireLix.Spatial.VU.Commands;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    public class SceneSettingsCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "Scene Settings"; }
        }

        private int tabIndex;
        public SceneSettingsCommand(int tab = (int)0)
        {
            this.tabIndex = tab;
        }

        protected override void OnStartup()
        {
            frmSceneProperties frm = new frmSceneProperties()
            {
                SelectedTabIndex = tabIndex,
                Scene = Manager.FocusedScene
            };
            // On OK the scene is notified before all scenes refresh, so the redraw sees the new
            // settings; Cancel leaves every scene untouched.
            if (frm.ShowDialog(Manager.FocusedScene) == DialogResult.OK)
            {
                Manager.FocusedScene.NotifySceneSettingsChanged();
                Manager.RefreshScenes();
            }
        }
    }
}
