using System;
using System.Collections;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer.Scripting
{
	/// <summary>
	/// The execution cache holds a collection of script objects, compiled from text. 
	/// The cache will usually be trimmed on creation of a new ScriptLet object, where it removes the least-recently used
	/// scripts if the size exceeds 5000 items.
	/// </summary>
	public partial class ExecutionCache
	{
		public static readonly ExecutionCache Default = new ExecutionCache();

		private Dictionary<string, CacheEntry> entries = new Dictionary<string, CacheEntry>();

		private int maxEntries = 5000;

		public int MaxSize
		{
			get { return maxEntries; }
			set { maxEntries = value; }
		}

		/// <summary>
		/// Remove the lest-recently used entries from the execution cache, until the cache size is equal, or smaller 
		/// than the given size. If the cache size already is smaller, nothing happens.
		/// </summary>
		/// <param name="size"></param>
		public void Trim(int size)
		{
			if (size >= Count)
				return;

			// Entries are sorted oldest first by LastUsed, so the first Count - size of them are
			// the least recently used and get removed.
			List<CacheEntry> toDelete = new List<CacheEntry>(entries.Values);
			toDelete.Sort((CacheEntry a, CacheEntry b) => { return DateTime.Compare((a as CacheEntry).LastUsed, (b as CacheEntry).LastUsed); });
			int max = Count - (size);
			for (int i = 0; i < max; i++)
			{
				entries.Remove(toDelete[i].ScriptText);
			}
		}

		/// <summary>
		/// Return the number of entries in the execution cache
		/// </summary>
		public int Count
		{
			get { return entries.Count; }
		}

		/// <summary>
		/// Empty the cache
		/// </summary>
		public void Clear()
		{
			entries.Clear();
		}

		/// <summary>
		/// Lookup and return the Scriptlet object corresponding to the attached script script. If the object is not
		/// in the cache, then it is compiled and entered first. The script text must contain the complete script
		/// source, including Scriptlet{parameters(...),script=<<<...>>>} in the string.
		/// </summary>
		/// <param name="scriptText"></param>
		/// <returns></returns>
		public Scriptlet Lookup(string scriptText)
		{
			// First parse the script text and create a script object, if none is in the execution-cache already
			CacheEntry entry;
			if (!entries.TryGetValue(scriptText, out entry))
			{
				// no object parsed yet, do it here
				// make sure that the cache is at least 10% free to create a new object
				if (Count >= maxEntries)
					Trim((maxEntries * 9) / 10);

				// The constructor compiles the text at once, so a parse error throws here and
				// nothing is added for that text.
				entry = new CacheEntry(scriptText);
				entries.Add(scriptText, entry);
			}
			return entry.ScriptLet;
		}

		/// <summary>
		/// Delete all cache entries with a LastUsed property that is older than the given date. Executive of the cached
		/// script object will reset the date, so this can be used to remove scripts that have not been used in a while.
		/// </summary>
		/// <param name="date"></param>
		public void RemoveOlderThan(DateTime date)
		{
			List<CacheEntry> toDelete = new List<CacheEntry>();
			foreach (var entry in entries.Values)
			{
				if (entry.LastUsed < date)
					toDelete.Add(entry);
			}
			foreach (var entry in toDelete)
			{
				entries.Remove(entry.ScriptText);
			}
		}

		public IEnumerable<Scriptlet> Items
		{
			get { return GetItems(); }
		}

		IEnumerable<Scriptlet> GetItems()
		{
			foreach (var item in entries)
			{
				// Reading ScriptLet here updates LastUsed, so enumerating Items marks every entry
				// as recently used.
				CacheEntry entry = item.Value as CacheEntry;
				yield return entry.ScriptLet;
			}
		}


		public class CacheEntry
		{
			Scriptlet compiledScriptlet;
			string scriptText;
			DateTime lastUsedTime  = DateTime.Now;

			public CacheEntry(string scriptText)
			{
				ScriptText = scriptText;
			}

			public DateTime LastUsed { get { return lastUsedTime; } }

			public Scriptlet ScriptLet
			{
				get
				{
					// Reading ScriptLet refreshes the LRU timestamp. Lookup relies on this both on
					// hits and right after insertion.
					lastUsedTime = DateTime.Now;
					return compiledScriptlet;
				}
			}

			/// <summary>
			/// Returns the compiled object without touching lastUsedTime, so inspecting an entry
			/// does not change its eviction order.
			/// </summary>
			internal Scriptlet GetCompiled()
			{
				return compiledScriptlet;
			}

			public string ScriptText
			{
				get
				{
					return scriptText;
				}
				set
				{
					scriptText = value;
					// Note that this works only because we are sure that the scriptlet interpreter
					// will never call back to the execution cache
					compiledScriptlet = Scriptlet.FromStringParser(new StringParser(value));
					lastUsedTime = DateTime.Now;
				}
			}
		}
	}
}
