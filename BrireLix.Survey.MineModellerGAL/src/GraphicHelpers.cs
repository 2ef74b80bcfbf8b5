/*
 * Flattens a graphics component's layer tree into new lists. One list holds only the root layers.
 * The other holds every layer, walked depth first. Each public method creates a fresh list, fills
 * it through a private helper starting from graphics.Layers, and returns it, so calls share no
 * state.
 */
using System.Collections.Generic;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerGAL
{
    public static class GraphicHelpers
    {
        public static IList<IGraphicLayer> GetTopLevelLayers(IGraphics graphics)
        {
            List<IGraphicLayer> list = new List<IGraphicLayer>();
            AddTopLevels(graphics.Layers, list);
            return list;

        }
        /// <summary>
        /// Adds each layer of the root list only; their children and the attachment layers of the
        /// root list are never visited.
        /// </summary>
        private static void AddTopLevels(IGraphicLayerList gl, IList<IGraphicLayer> list)
        {
            for (int i = 0; i < gl.Count; i++)
            {
                list.Add(gl[i]);
            }

        }
        public static IList<IGraphicLayer> GetAllLayers(IGraphics graphics)
        {
            List<IGraphicLayer> list = new List<IGraphicLayer>();
            AddAll(graphics.Layers, list);
            return list;

        }
        private static void AddAll(IGraphicLayerList gl, IList<IGraphicLayer> list)
        {
            for (int i = 0; i < gl.Count; i++)
            {
                list.Add(gl[i]);
                //Recurse...
                AddAll(gl[i].Children, list);
            }
            // The walk is pre-order. A layer comes before its children, and a list's own subtrees
            // come before its attachment lists, which are walked in full. Example: root [A with
            // child A1, B] and attachment [C] gives A, A1, B, C.
            for (int i = 0; i < gl.AttachmentCount; i++)
            {
                AddAll(gl.AttachmentLayers(i), list);
            }
        }
    }
}
