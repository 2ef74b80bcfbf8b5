// The toolbar side of a user script (044 dxSpatialScene.RegisterScripts gives each visible script a ribbon button on its page and
// category; 026's script editor lists these columns and removes the button with the script). Not in the sources: written from
// those callers. The image and the button are not saved.
using System.Drawing;
using System.Xml.Serialization;

namespace BrireLix.Spatial.VU
{
	public partial class ScriptItem
	{
		public string Page { get; set; } = string.Empty;
		public string Category { get; set; } = string.Empty;
		public string Caption { get; set; } = string.Empty;
		/// <summary>Title and text of the button's tip, split at a backslash.</summary>
		public string ToolTip { get; set; } = string.Empty;
		public bool Visible { get; set; }

		[XmlIgnore]
		public Image Image { get; set; }

		/// <summary>The ribbon button made for this script, or null while it has none.</summary>
		[XmlIgnore]
		public object Button { get; set; }
	}
}
