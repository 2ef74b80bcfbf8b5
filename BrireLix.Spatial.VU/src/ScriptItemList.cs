using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace BrireLix.Spatial.VU
{
	/// <summary>One user script kept with the project.</summary>
	public partial class ScriptItem
	{
		public string Name { get; set; } = string.Empty;
		public string Language { get; set; } = "JavaScript";
		/// <summary>The state a script language keeps for this item between runs (026's JavaScriptExecutor sets it); not saved.</summary>
		[XmlIgnore]
		public object Environment { get; set; }
		public string Script { get; set; } = string.Empty;

		[XmlIgnore]
		public Exception LastException { get; set; }
	}

	/// <summary>The project's scripts; saved with the scene as one XML string.</summary>
	public class ScriptItemList : BindingList<ScriptItem>
	{
		private static readonly XmlSerializer serializer = new XmlSerializer(typeof(ScriptItem[]));

		public override string ToString()
		{
			using (var sw = new StringWriter())
			{
				var items = new ScriptItem[Count];
				CopyTo(items, 0);
				serializer.Serialize(sw, items);
				return sw.ToString();
			}
		}

		/// <summary>Replaces the scripts with those in a string made by ToString; an empty string clears them.</summary>
		public void FromString(string st)
		{
			Clear();
			if (string.IsNullOrWhiteSpace(st)) return;
			using (var sr = new StringReader(st))
			{
				foreach (ScriptItem item in (ScriptItem[])serializer.Deserialize(sr)) Add(item);
			}
		}

		public string GetState() => ToString();

		public void SetState(string state) => FromString(state);
	}
}
