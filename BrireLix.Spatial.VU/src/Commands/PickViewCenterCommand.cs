/*
 * Prompts the user at startup. On the next click it moves the active scene's center to the mouse
 * world location and ends.
 */
using BrireLix.Spatial;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
	public class PickViewCenterCommand : DrawCommandBase
	{
		public PickViewCenterCommand() {}

        public override string Name => "ViewPickCenter_aspx";

        protected override void OnStartup()
        {
			Manager.Prompt(Strings.PickViewCenterText_aspx);
        }

        protected override void OnClick(object sender, EventArgs e)
		{ 
			Manager.ActiveScene.Center = Manager.MouseWorldLocation();
			FireOnEnded();
		}
	}
}
