// Layer's named connections and file paths as the loader editors (026) and loaders (040) use them:
// a connection string may be the name of a connection held by this layer's set or a set above it,
// and relative paths stand against the scene manager's BasePath.
using System;
using System.IO;

namespace BrireLix.Spatial.VU
{
	public partial class Layer
	{
		/// <summary>The connection string stored under this name in this layer's set or the sets above it; null when none holds it.</summary>
		public string LookupConnectionString(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			for (var set = this.ParentSet; set != null; set = set.AssociatedLayer?.ParentSet)
			{
				if (set.ConnectionStrings.TryGetValue(name, out string value))
					return value;
			}
			return null;
		}

		/// <summary>Text with the layer's substitutions applied (as SubstitutedCommandText).</summary>
		public string SubstitutedText(string text) => text ?? string.Empty;

		private string PathBase() => string.IsNullOrEmpty(engine?.BasePath) ? Environment.CurrentDirectory : engine.BasePath;

		/// <summary>A path relative to the scene's base folder made absolute; rooted and empty paths are kept.</summary>
		public string ExpandPath(string path)
		{
			if (string.IsNullOrWhiteSpace(path) || System.IO.Path.IsPathRooted(path))
				return path ?? string.Empty;
			return System.IO.Path.GetFullPath(System.IO.Path.Combine(PathBase(), path));
		}

		/// <summary>A path under the scene's base folder made relative to it; other paths are kept.</summary>
		public string ContractPath(string path) => RelativeTo(PathBase(), path);

		/// <summary>A path under a folder made relative to it (the presentation's add-in entries); other paths are kept.</summary>
		public static string ContractPath(string folder, string path) => RelativeTo(folder, path);

		/// <summary>The full path of a file named relative to a folder, the folder given as a path or a connection name.</summary>
		public string GetFullFilePath(string connectionString, string fileName)
		{
			string folder = (LookupConnectionString(connectionString?.Trim()) ?? connectionString ?? string.Empty).Trim();
			if (string.IsNullOrWhiteSpace(fileName))
				return ExpandPath(folder);
			if (System.IO.Path.IsPathRooted(fileName) || folder.Length == 0)
				return ExpandPath(fileName);
			return System.IO.Path.Combine(ExpandPath(folder), fileName);
		}

		/// <summary>A file's path as it is stored beside a folder: relative to the folder when it lies under it, else contracted.</summary>
		public string GetPartialPath(string connectionString, string fullPath)
		{
			string folder = GetFullFilePath(connectionString, null);
			string relative = string.IsNullOrEmpty(folder) ? fullPath : RelativeTo(folder, fullPath);
			return relative != fullPath ? relative : ContractPath(fullPath);
		}

		private static string RelativeTo(string folder, string path)
		{
			if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(folder) || !System.IO.Path.IsPathRooted(path))
				return path ?? string.Empty;
			string root = System.IO.Path.GetFullPath(folder).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
			string full = System.IO.Path.GetFullPath(path);
			return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? full.Substring(root.Length) : path;
		}
	}
}
