/*
 * Defines the graphics component the helpers work against. It has numbered views to pan, zoom,
 * refresh and transform. It also covers creating, adding, replacing and removing elements,
 * selection and fence queries, and the root layer list that GraphicHelpers traverses. ViewCount
 * reports how many views exist.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerGAL
{
    public interface IGraphics    //Abstract definition of a graphics component
    {
        bool IsOpen(int viewNumber);
        void PanTo(int viewNumber, double x, double y, double z);
        void ZoomTo(int viewNumber, double xMin, double yMin, double zMin, double xMax, double yMax, double zMax);
        IGraphicElement CreateElement(Geometry geo, IGraphicLayer layer = null);

        IGraphicElement CreateTextElement(SPoint3D location, string text, AffineTransform tx);
        void AddElement(IGraphicElement elt);
        bool ReplaceElement(IGraphicElement oldElement, IGraphicElement newElement);
        event EventHandler  FileChanged;
        event EventHandler LayersChanged;
        IGraphicLayerList Layers { get;  }
        void RemoveElement(IGraphicElement element);
        IGraphicLayer ActiveLayer();
        void Refresh(int viewNo);
        bool AreElementsSelected();
        IList<IGraphicElement> GetSelectedElements();
        void UnselectAll();
        void Select(IGraphicElement elt);
        void UnSelect(IGraphicElement elt);
        bool IsFenceSetup();
        System.Collections.Generic.IList<IGraphicElement> GetFencedElements();
        System.Collections.Generic.IList<IGraphicElement> GetElementsInBounds(BoundingBox bounds);
        System.Collections.Generic.IList<IGraphicElement> GetVisibleElementsInBounds(BoundingBox bounds, int viewNo);
        System.Collections.Generic.IList<IGraphicElement> GetElementsInLayer(IGraphicLayer layer);
        /// <summary>
        /// Both handlers share the PointEventDelegate signature: they receive this component as
        /// sender and the point's X, Y and Z in a PointEventArgs.
        /// </summary>
        void EnablePointEvents(string prompt, PointEventDelegate handler, PointEventDelegate moveHandler);
        int ViewCount();
        IEnumerable<string> CustomFonts();
        AffineTransform ViewTransform(int viewNumber);
        string ProjectionWKT { get; set; }
    }
}
