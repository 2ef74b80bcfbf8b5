using System;
using BrireLix.Spatial.VU.Commands;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// 	A command handler for the "SceneSettings" command.
    /// </summary>
    public class SceneSettingsCommand : CommandHandlerBase
    {
        private int _tabIndex;

        /// <summary>
        ///		Initializes a new instance of the <see cref = "SceneSettingsCommand" /> class.
        /// </summary>
        public SceneSettingsCommand(int tab = 0)
            : base()
        {
            // Picks which tab of the properties dialog opens first; it defaults to the first tab.
            _tabIndex = tab;
        }

        /// <summary>
        ///		Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "Scene Properties"; }
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {
            // Scene listeners are notified and the scenes redrawn only when the dialog returns OK.
            // FireOnEnded is not called in this method.
            if (new Forms.frmSceneProperties
            {
                SelectedTabIndex = _tabIndex,
                Scene = Manager.FocusedScene
            }.ShowDialog(Manager.FocusedScene) == DialogResult.OK)
            {
                Manager.FocusedScene.NotifySceneSettingsChanged();
                Manager.RefreshScenes();
            }
        }
    }
}
