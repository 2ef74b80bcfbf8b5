/*
 * Selects everything through the manager, refreshes the scenes and ends at once.
 */
using BrireLix.Spatial;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
	public class SelectAllCommand : CommandHandlerBase
	{
		public SelectAllCommand() {}

        public override string Name => "SelectAll_aspx";

        protected override void OnStartup()
        {
            Manager.SelectAll();
            Manager.RefreshScenes();
            FireOnEnded();
		}
	}
}
