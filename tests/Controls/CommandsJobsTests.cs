using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// 026's commands started as the viewer starts them (by handing them the scene manager), behind
	/// the scene licence check: no scene exists here, so the windows they open have no owner.
	/// </summary>
	[Collection("ControlsWindows")]
	public class CommandsJobsTests
	{
		[Fact]
		public void JoinCommandShowsTheJoinDialogOnItsManagerAndEndsWhenItCloses()
		{
			var manager = new SceneManager();
			var command = new JoinLayerCommand();
			bool ended = false;
			command.OnEnded += (s, e) => ended = true;
			frmJoin shown = null;
			var close = new Timer { Interval = 50 };
			close.Tick += (s, e) =>
			{
				shown = Application.OpenForms.OfType<frmJoin>().FirstOrDefault();
				if (shown != null)
				{
					close.Stop();
					Assert.False(ended);
					shown.Close();
				}
			};
			close.Start();

			command.Manager = manager;

			Assert.NotNull(shown);
			Assert.Same(manager, shown.Manager);
			Assert.True(ended);
		}

		[Fact]
		public void ConsolidateCommandOpensOneWindowAndReusesIt()
		{
			var manager = new SceneManager();
			try
			{
				new ConsolidateLayerCommand().Manager = manager;
				new ConsolidateLayerCommand().Manager = manager;

				var forms = Application.OpenForms.OfType<ConsolidateLayerForm>().ToList();
				Assert.Single(forms);
				Assert.Same(manager, forms[0].Manager);
				Assert.True(forms[0].Visible);
			}
			finally
			{
				foreach (var f in Application.OpenForms.OfType<ConsolidateLayerForm>().ToList())
					f.Close();
			}
		}
	}
}
