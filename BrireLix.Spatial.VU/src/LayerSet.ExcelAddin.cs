using System;
using System.Data;
using System.Linq;

namespace BrireLix.Spatial.VU
{
	public partial class LayerSet
	{
		/// <summary>True when a layer (or descendant) read by one of the given loader types holds changes not saved: the layer is
		/// marked modified or its table has changed rows (the Excel add-in asks before a workbook closes).</summary>
		public bool SpecifiedDataDirty(Type[] loaderTypes)
		{
			return ItemsPlusDescendents.Any(l => l.Loader != null && loaderTypes.Contains(l.Loader.GetType())
				&& (l.DataDirty || (l.Data is DataTable dt && dt.GetChanges() != null)));
		}

		/// <summary>Drops the loaded data of every layer (and, when recursive, of their descendants).</summary>
		public void ClearAllData(bool recursive)
		{
			foreach (Layer l in (recursive ? ItemsPlusDescendents : items).ToList())
				l.ClearData();
		}
	}

	public partial class Layer
	{
		/// <summary>Set while the scene is published: the layer's data goes with the scene instead of being read again from its source.</summary>
		public bool InternalizeOnSerialize { get; set; }
	}

	public partial class SpatialVUScene
	{
		/// <summary>The world point at the bottom-left corner of the control.</summary>
		public SPoint3D ScreenBottomLeft() => ScreenCoordsToWorld(0, Math.Max(1, Height));
	}
}
