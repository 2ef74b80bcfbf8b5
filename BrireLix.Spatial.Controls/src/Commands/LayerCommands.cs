/*
 * Keeps one shared single-layer and one shared multi-layer operations object for all layer
 * commands. Each getter aims the shared object at the current target before returning it.
 */
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU;
using System.Linq;
namespace BrireLix.Spatial.Controls.Commands
{
	internal static class LayerCommands
	{
		static LayerOperations TheLayerOps;
		static MultiSelectLayerOperations TheMultiLayerOps;
		public static LayerOperations GetLayerOps(SceneManager mgr)
		{
			if (TheLayerOps == null)
			{
				TheLayerOps = new LayerOperations();
				// The manager is assigned only when the object is created; later calls keep the
				// first manager.
				TheLayerOps.Manager = mgr;
			}
			TheLayerOps.Layer = mgr.CurrentLayer;
			return TheLayerOps;
		}
		public static MultiSelectLayerOperations GetMultiLayerOps(SceneManager mgr)
		{
			if (TheMultiLayerOps == null)
			{
				TheMultiLayerOps = new MultiSelectLayerOperations();
				TheMultiLayerOps.Manager = mgr;
			}
			// The selection is rebuilt on each call, from every selected layer at any depth of the
			// tree.
			TheMultiLayerOps.Layers.Clear();
			TheMultiLayerOps.Layers.AddRange(mgr.LayerSet.ItemsPlusDescendents.Where(l => l.IsSelected));
			return TheMultiLayerOps;
		}
	}
}
