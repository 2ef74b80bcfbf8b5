using System;

namespace BrireLix.SelfExtractor
{
	/// <summary>
	/// Start of brirelix.selfextractor.exe and of every bundle made from it: with no argument the
	/// bundle extracts itself into the current folder, with --dir into the folder named; --list
	/// prints its contents and --create builds a bundle from a folder or a command file.
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			try
			{
				string self = typeof(Program).Assembly.Location;
				if (args.Length == 1 && args[0] == "--list")
				{
					Console.WriteLine(string.Join(Environment.NewLine, SelfExtractorUtils.List()));
				}
				else if (args.Length == 3 && args[0] == "--create" && System.IO.Directory.Exists(args[1]))
				{
					SelfExtractorUtils.CreateSFX(args[1], args[2]);
				}
				else if (args.Length == 3 && args[0] == "--create")
				{
					SelfExtractorUtils.CreateSFXFromCommandFile(args[1], args[2]);
				}
				else
				{
					SelfExtractorUtils.Extract(args.Length == 2 && args[0] == "--dir" ? args[1] : Environment.CurrentDirectory, self);
				}

				return 0;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
				return 1;
			}
		}
	}
}
