/*
 * Checks the configurator that rewrites a user prefs file so its add-in path lines point at the
 * folder of the configurator's own assembly, and checks the main form's error display. Each test
 * instance gets a fresh product name, so PrefsFolder and PrefsFile resolve under a throwaway
 * folder that Dispose deletes with everything in it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MineModeller;
using Xunit;

namespace BrireLix.Tests.Programs
{
	public class ConfiguratorTests : IDisposable
	{
		// A product name of its own keeps the tests out of a real Prefs folder.
		private readonly Configurator configurator = new Configurator { Product = "Test-" + Guid.NewGuid().ToString("N") };

		public void Dispose()
		{
			// Takes the grandparent of PrefsFolder and deletes it recursively, which removes every
			// folder the test created.
			string productFolder = Path.GetDirectoryName(Path.GetDirectoryName(configurator.PrefsFolder()));
			if (Directory.Exists(productFolder))
			{
				Directory.Delete(productFolder, true);
			}
		}

		[Fact]
		public void ConfigureReplacesTheMineModellerLinesAndKeepsTheOthers()
		{
			Directory.CreateDirectory(configurator.PrefsFolder());
			File.WriteAllLines(configurator.PrefsFile(), new[] { "MS_ADDINPATH > C:/Old/MineModeller/", "MS_ADDINPATH > C:/Other/", "MS_GUIDGNLIBLIST > C:/Old/MineModeller/dgn/*.dgnlib", "MS_DEF = d:/work" });
			Assert.True(configurator.UpdateUserSettings(), configurator.ErrorCode);
			string folder = Path.GetDirectoryName(new Uri(typeof(Configurator).Assembly.CodeBase).LocalPath);
			// The two lines naming the old folder are dropped and the others keep their order. The
			// new lines are appended with the folder of the configurator's assembly, found through
			// its CodeBase URI.
			Assert.Equal(new[] { "MS_ADDINPATH > C:/Other/", "MS_DEF = d:/work", "MS_ADDINPATH > " + folder, "MS_GUIDGNLIBLIST > " + folder + "/dgn/*.dgnlib" }, File.ReadAllLines(configurator.PrefsFile()));
			Assert.StartsWith("Updated existing prefs file", configurator.Message);
		}

		[Fact]
		public void ConfigureCreatesAMissingPrefsFile()
		{
			Directory.CreateDirectory(configurator.PrefsFolder());
			Assert.True(configurator.UpdateUserSettings(), configurator.ErrorCode);
			// With no file present, only the two new lines are written.
			Assert.Equal(2, File.ReadAllLines(configurator.PrefsFile()).Length);
			Assert.StartsWith("Created new prefs file", configurator.Message);
		}

		[Fact]
		public void FormShowsTheErrorCodeWhenTheProductIsNotInstalled()
		{
			// Precondition: the default product must not be installed on this machine, because the
			// click below is expected to fail.
			Assert.False(Directory.Exists(new Configurator().PrefsFolder()), "the default product's Prefs folder exists on this machine");
			using (var form = new global::MineModeller.MainForm())
			{
				form.Show();
				form.Controls.OfType<Button>().Single().PerformClick();
				Assert.Equal("Failed:\r\nIt appears that the expected version of Microstation Connect 10.0.0 is not installed on this system", form.Controls.OfType<TextBox>().Single().Text);
			}
		}
	}
}
