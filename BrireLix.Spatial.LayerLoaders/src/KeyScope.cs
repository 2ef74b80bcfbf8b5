/*
 * Keeps an in-memory map from string keys to file paths under a folder in the system temp
 * directory. Each key can be persisted in a key file beside its data file, so Reload can rebuild
 * the map later. The folder-taking constructor either creates the folder or deletes the files in
 * it older than one hour. Store adds or replaces an entry, Remove drops it along with its key
 * file, and DeleteAll deletes the mapped data files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
internal sealed class KeyScope : IDisposable
	{
		/// <summary>
		/// Folder name appended to the temp path; an empty value means the temp directory itself.
		/// </summary>
		private string ev = string.Empty;
		private Dictionary<string, string> eu = new Dictionary<string, string>();

		public KeyScope()
		{
		}
		/// <summary>
		/// Any file in an existing folder last written more than one hour ago is deleted here,
		/// whatever its kind.
		/// </summary>
		public KeyScope(string tempFileName)
		{
			this.ev = tempFileName;
			if (!Directory.Exists(this.GetFolder()))
				Directory.CreateDirectory(this.GetFolder());
			else
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(this.GetFolder());
				foreach (FileInfo fileInfo in directoryInfo.GetFiles())
				{
					if (DateTime.Now > fileInfo.LastWriteTime.AddHours(1.0))
						fileInfo.Delete();
				}
			}
		}
		public bool Contains(string p)
		{
			if (p == null) return false;
			if (p.Equals(string.Empty)) return false;
			return this.eu.ContainsKey(p);
		}

		public IEnumerable<string> GetKeys()
		{
			foreach (string key in this.eu.Keys)
				yield return key;
		}
		public string GetFilePath(string p)
		{
			if (p == null) return null;
			if (p.Equals(string.Empty)) return null;
			if (!this.eu.ContainsKey(p)) return null;
			return this.eu[p];
		}
		public void SetFolder(string p)
		{
			this.ev = p;
		}
		private string GetFolder()
		{
			string str = Path.GetTempPath();
			// No separator is inserted, so with ev = tiles the folder is the temp path immediately
			// followed by tiles.
			if (this.ev.Length > 0)
				str += this.ev;
			return str;
		}
		public string CreateTempFilePath()
		{
			string str = StringTable.GetString(-973790925) + Guid.NewGuid().ToString(StringTable.GetString(-973790775));
			return this.GetFolder() + StringTable.GetString(-973792485) + str;
		}
		public void Store(string p, string fileName, bool cacheFile)
		{
			if (p == null) return;
			if (p.Equals(string.Empty)) return;
			if (this.eu.ContainsKey(p))
				this.eu[p] = fileName;
			else
				this.eu.Add(p, fileName);
			// Only entries stored with cacheFile set get a key file, so only they come back after
			// Reload.
			if (!cacheFile)
				return;
			this.WriteKeyFile(p, fileName);
		}
		public void Remove(string p)
		{
			if (p == null) return;
			if (p.Equals(string.Empty)) return;
			if (!this.eu.ContainsKey(p))
				return;
			string path = this.eu[p];
			this.eu.Remove(p);
			// Only the key file, found by swapping the data file's extension, is deleted; the data
			// file stays on disk.
			File.Delete(Path.ChangeExtension(path, StringTable.GetString(-973790783)));
		}
		public DateTime GetLastWriteTime(string p)
		{
			// Null, empty or unknown keys report the current time, so they look freshly written.
			if (p == null) return DateTime.Now;
			if (p.Equals(string.Empty)) return DateTime.Now;
			if (this.eu.ContainsKey(p))
			{
				FileInfo fileInfo = new FileInfo(this.eu[p]);
				return fileInfo.LastWriteTime;
			}
			return DateTime.Now;
		}
		private void WriteKeyFile(string p, string fileName)
		{
			using (StreamWriter streamWriter = File.CreateText(Path.ChangeExtension(fileName, StringTable.GetString(-973790783))))
			{
				streamWriter.Write(p);
			}
		}
		public void Reload()
		{
			this.eu.Clear();
			// Each file matching the first pattern supplies the key text. Every sibling sharing
			// its base name, except files with the key-file extension, is mapped to that key. A
			// later match for the same key replaces the earlier one.
			foreach (FileInfo fileInfo1 in new DirectoryInfo(this.GetFolder()).GetFiles(StringTable.GetString(-973790765)))
			{
				string withoutExtension = Path.GetFileNameWithoutExtension(fileInfo1.FullName);
				foreach (FileInfo fileInfo2 in new DirectoryInfo(Path.GetDirectoryName(fileInfo1.FullName)).GetFiles(withoutExtension + StringTable.GetString(-973790750)))
				{
					if (!fileInfo2.Extension.Equals(StringTable.GetString(-973790783)))
					{
						string key = string.Empty;
						using (StreamReader streamReader = fileInfo1.OpenText())
							key = streamReader.ReadToEnd();
						if (!this.eu.ContainsKey(key))
							this.eu.Add(key, fileInfo2.FullName);
						else
							this.eu[key] = fileInfo2.FullName;
					}
				}
			}
		}
		/// <summary>
		/// Deletes the mapped data files but not their key files.
		/// </summary>
		public void DeleteAll()
		{
			foreach (string path in this.eu.Values)
				File.Delete(path);
			this.eu.Clear();
		}
		/// <summary>
		/// Only clears the map; files on disk remain for a later Reload or the one-hour cleanup in
		/// the constructor.
		/// </summary>
		public void Dispose()
		{
			this.eu.Clear();
		}
	}
