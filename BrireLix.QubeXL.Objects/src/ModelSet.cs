/*
 * Keeps the model files found under a base folder, each keyed by a name taken from its path, and
 * saves or reloads that list as XML. Scan and RemoveDeleted bring the set in line with the files
 * on disk. ToXml, ToString and Save write it out, while Load and FromXml read it back and rebuild
 * names with ModelNameFromPath against the current BasePath. LookupTable loads a model when it
 * needs one, but Tables reads only models already loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace BrireLix.QubeXL.Objects
{
	public class ModelSet : Dictionary<Model>, IModelSet
	{
		#region Private data

		private string m_basePath = string.Empty;

		#endregion



		#region Constructor

		public ModelSet()
		{
		}

		#endregion



		#region Public properties

		public string BasePath
		{
			get { return m_basePath; }
			set { m_basePath = value; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Write an XML representation to the specified XmlWriter
		/// </summary>
		/// <param name="xw"></param>
		public void ToXml(System.Xml.XmlWriter xw)
		{
			xw.WriteStartElement("ModelSet");
			// basePath is written here but FromXml never reads it, so names rebuilt on reload
			// depend on whatever BasePath is set at that time.
			xw.WriteAttributeString("basePath", BasePath);
			foreach (Model m in this)
			{
				xw.WriteStartElement("Model");
				xw.WriteAttributeString("fileName", m.FileName);
				xw.WriteEndElement();
			}
			xw.WriteEndElement();
		}

		/// <summary>
		/// Write an XML representation to a string and return it
		/// This is also the string you would get from ToString()
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			using (XmlWriter xw = System.Xml.XmlWriter.Create(sb))
			{
				ToXml(xw);
				// Closing flushes the writer, so the builder holds the whole document before it is
				// read.
				xw.Close();
			}
			return sb.ToString();
		}

		/// <summary>
		/// Read an XML representation from the specified string
		/// </summary>
		/// <param name="xml"></param>
		public void FromXml(string xml)
		{
			XmlDocument xd = new XmlDocument();
			// With no resolver, external DTDs or entities in the input are not fetched.
			xd.XmlResolver = null;
			xd.LoadXml(xml);

			// LoadXml runs first, so malformed input throws before the existing entries are
			// cleared.
			this.Clear();
			foreach (XmlElement xe in xd.DocumentElement.SelectNodes("Model"))
			{
				Model mod = new Model();
				// Only the file name is read back; Name is derived from it the same way Scan does.
				mod.FileName = xe.GetAttribute("fileName");
				mod.Name = ModelNameFromPath(mod.FileName);
				this.Add(mod);
			}
		}

		public void Save(string fileName = "Default.ModelSet")
		{
			System.IO.File.WriteAllText(System.IO.Path.Combine(m_basePath, fileName), this.ToString());
		}

		public void Load(string fileName = "Default.ModelSet")
		{
			string path = System.IO.Path.Combine(m_basePath, fileName);
			// A missing file leaves the current set untouched instead of clearing it.
			if (System.IO.File.Exists(path))
				this.FromXml(System.IO.File.ReadAllText(path));
		}

		public string ModelNameFromPath(string path)
		{
			path = System.IO.Path.GetFullPath(path);
			string simBase = System.IO.Path.GetFullPath(m_basePath);
			if (path.StartsWith(simBase))
			{
				string startPath = path.Substring(simBase.Length);
				if (startPath.StartsWith(@"\"))
					startPath = startPath.Substring(1);
				// Both branches keep only the file name without its extension, so with base C:\m
				// the file C:\m\sub\a.ext gives the name a.
				startPath = System.IO.Path.GetFileNameWithoutExtension(startPath);
				return startPath;
			}
			return System.IO.Path.GetFileNameWithoutExtension(path);
		}

		public void RemoveDeleted()
		{
			List<Model> removeModels = new List<Model>();
			foreach (Model m in this)
			{
				if (!System.IO.File.Exists(m.FileName))
					removeModels.Add(m);
			}
			// Removal waits until the loop ends, so the set is not changed while it is being
			// enumerated.
			removeModels.ForEach(m => this.Remove(m));
		}

		public void Scan(bool refreshOnly)
		{
			if (!refreshOnly)
				Clear();
			else
				RemoveDeleted();

			string[] models = System.IO.Directory.GetFiles(m_basePath, "*" + Model.QubeXLFileExtension, System.IO.SearchOption.AllDirectories);
			foreach (string p in models)
			{
				string path = ModelNameFromPath(p);
				// A later file whose name is already present, such as the same file name in
				// another subfolder, is skipped.
				if (!ContainsKey(path))
				{
					Model m = new Model() { Name = path, FileName = p };
					Add(m);
				}
			}
		}

		public Table LookupTable(string tableRef)
		{
			//
			// Resolve $Model:Object:Table = $Model:Object.Table
			//
			if (tableRef.StartsWith("$") && tableRef.EndsWith("$"))
			{
				tableRef = tableRef.Substring(1);
				tableRef = tableRef.Substring(0, tableRef.Length - 1);
				// The first colon splits the model name from the rest, so $M:Obj.T$ becomes model
				// M and reference Obj.T, which goes to that model's objects once it is loaded.
				int p = tableRef.IndexOf(':');
				if (p < 0)
					throw new Exception("LookupTable() bad reference " + tableRef);
				string modelName = tableRef.Substring(0, p);
				string resolvedRef = tableRef.Substring(p + 1);

				Model m = this[modelName];
				m.EnsureLoaded();
				return m.Objects.LookupTable(resolvedRef);
			}
			//
			// Resolve $Object:Table = Object.Table
			// 
			else
			{
				int p = tableRef.IndexOf(':');
				if (p < 0)
					throw new Exception("LookupTable() bad reference " + tableRef);
				string modelName = tableRef.Substring(0, p);
				string resolvedRef = tableRef.Substring(p + 1);

				Model m = this[modelName];
				m.EnsureLoaded();
				return m.Objects.LookupTable(resolvedRef);
			}
		}

		public IEnumerable<Table> Tables
		{
			get
			{
				foreach (Model m in this)
				{
					// Unloaded models are skipped rather than loaded, so only tables already in
					// memory are listed.
					if (!m.IsLoaded)
						continue;
					foreach (var t in m.Objects.Tables)
						yield return t;
				}
			}
		}

		#endregion

	}
}
