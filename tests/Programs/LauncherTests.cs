/*
 * Each test compiles a small client executable and runs the launcher in a separate AppDomain. It
 * then polls the client's argument file to see how the client was started. The search folders are
 * wiped before and after each test, so no client left by an earlier run is found. The download
 * test serves the client from a local HttpListener at a registry URI. The last test only reads the
 * default URI by reflection.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using Microsoft.CSharp;
using Microsoft.Win32;
using Xunit;

namespace BrireLix.Tests.Programs
{
	/// <summary>
	/// The launcher ends with Application.Exit, so each run goes in an AppDomain of its own. The
	/// Client.exe it finds or downloads is built here and writes its arguments to a file.
	/// </summary>
	public class LauncherTests : IDisposable
	{
		private readonly string argsFile = Path.GetTempFileName();
		private readonly string clientExe = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".exe");
		/// <summary>
		/// Shares the test domain's setup information; Dispose unloads it, discarding whatever the
		/// launcher left in it.
		/// </summary>
		private readonly AppDomain domain = AppDomain.CreateDomain("launcher", null, AppDomain.CurrentDomain.SetupInformation);

		public LauncherTests()
		{
			// GetTempFileName creates the file. Deleting it at once lets WaitForClientRuns treat
			// the file's existence as a sign that the client has run.
			File.Delete(argsFile);
			var options = new CompilerParameters { GenerateExecutable = true, OutputAssembly = clientExe };
			// Each run of the compiled client appends one line with its arguments joined by |, so
			// the line count equals the run count.
			var source = "[assembly: System.Reflection.AssemblyVersion(\"99.0.0.0\")] class Client { static void Main(string[] a) { System.IO.File.AppendAllText(@\"" + argsFile + "\", string.Join(\"|\", a) + \"\\n\"); } }";
			Assert.Empty(new CSharpCodeProvider().CompileAssemblyFromSource(options, source).Errors);
			MainForm.searchFolders.ForEach(f => { if (Directory.Exists(f)) Directory.Delete(f, true); });
		}

		public void Dispose()
		{
			AppDomain.Unload(domain);
			MainForm.searchFolders.ForEach(f => { if (Directory.Exists(f)) Directory.Delete(f, true); });
			File.Delete(clientExe);
			File.Delete(argsFile);
		}

		private string[] WaitForClientRuns(int count)
		{
			// Polls every 100 ms for up to 300 tries, about 30 seconds, until the file has at
			// least count lines. On timeout it returns whatever lines exist, or an empty array,
			// and the caller's assertion fails.
			for (int i = 0; i < 300 && (!File.Exists(argsFile) || File.ReadAllLines(argsFile).Length < count); i++)
			{
				Thread.Sleep(100);
			}

			return File.Exists(argsFile) ? File.ReadAllLines(argsFile) : new string[0];
		}

		[Fact]
		public void StartsThePresentClientWithTheLauncherArguments()
		{
			Directory.CreateDirectory(MainForm.GetUpdateFolder());
			File.Copy(clientExe, Path.Combine(MainForm.GetUpdateFolder(), "Client.exe"));
			// Arguments with a space and a quote check that each one reaches the client unchanged;
			// for example, "two words" stays one argument.
			domain.ExecuteAssembly(typeof(MainForm).Assembly.Location, new[] { "one", "two words", "q\"uote" });
			Assert.Equal(new[] { "one|two words|q\"uote" }, WaitForClientRuns(1));
		}

		[Fact]
		public void DownloadsTheClientFromTheRegistryUriThenStartsIt()
		{
			var listener = new HttpListener();
			// A random port from 40000 to 59999 lowers the chance of clashing with another
			// listener.
			string uri = "http://127.0.0.1:" + (40000 + new Random().Next(20000)) + "/";
			listener.Prefixes.Add(uri);
			listener.Start();
			// Serves one request only, answering with the bytes of the compiled client whatever
			// path is asked for.
			listener.BeginGetContext(r =>
			{
				var response = listener.EndGetContext(r).Response;
				byte[] data = File.ReadAllBytes(clientExe);
				response.OutputStream.Write(data, 0, data.Length);
				response.Close();
			}, null);
			string company, product;
			using (var form = new MainForm())
			{
				company = form.CompanyName;
				product = form.ProductName;
			}

			// The registry key path is built from the company and product names of a throwaway
			// form.
			using (var key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\" + company + @"\" + product))
			{
				key.SetValue("BriefcaseDirectoryUri", uri + "Client.exe");
			}

			try
			{
				domain.SetData("args", new[] { "after", "download" });
				domain.DoCallBack(StartDownload);
				string[] runs = WaitForClientRuns(2);
				// Two runs are expected in order: first the client with --dir and the update
				// folder, then the client with the launcher's own arguments.
				Assert.Equal(new[] { "--dir|" + MainForm.GetUpdateFolder(), "after|download" }, runs);
			}
			finally
			{
				listener.Close();
				// Closes the listener and deletes the key tree, even when the assertion fails.
				Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\" + company + @"\" + product);
			}
		}

		[Fact]
		public void WithoutARegistryUriTheClientIsFetchedOverHttps()
		{
			using (var form = new MainForm())
			{
				// Called by reflection with no registry value set in this test, so the URI
				// returned is the default.
				var uri = (Uri)typeof(MainForm).GetMethod("GetBriefcaseDirectoryUri", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
				Assert.Equal(Uri.UriSchemeHttps, uri.Scheme);
			}
		}

		// Without a message loop here, the download's events are raised on pool threads.
		private static void StartDownload()
		{
			// Turning off AutoInstall stops the new form from installing a
			// WindowsFormsSynchronizationContext that no loop would ever pump.
			System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
			var form = new MainForm();
			// The arguments come through the domain's data slot, set by the test before
			// DoCallBack, because the static callback takes no parameters.
			form.SetArguments((string[])AppDomain.CurrentDomain.GetData("args"));
			typeof(MainForm).GetMethod("DownloadExeAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { MainForm.GetUpdateFolder(), Path.Combine(MainForm.GetUpdateFolder(), "Client.exe") });
		}
	}
}
