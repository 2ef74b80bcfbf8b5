using System;

namespace BrireLix.SelfExtractor
{
	/// <summary>
	/// Start of brirelix.selfextractor.exe and of every bundle made from it: with no argument the
	/// bundle extracts itself into the current folder, with --dir (as the launcher starts it) into
	/// the folder named; --list prints its contents. Bundles are built by SelfExtractorUtils.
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
