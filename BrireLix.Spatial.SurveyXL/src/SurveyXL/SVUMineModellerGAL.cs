/*
 * Implements the MineModellerGAL graphics interface on top of the host's SceneManager. Elements
 * are new SVUGraphicElement wrappers created around geometries on each query, layers are wrappers
 * around the manager's LayerSet, and views are indexes into its SceneList. Selection and fencing
 * both read the manager's highlighted geometries, so the two always report the same state.
 * EnablePointEvents stores the caller's handlers and subscribes to the manager's mouse events, and
 * each event passes on the mouse world position. Methods that take an element or layer cast it to
 * the SVU wrapper type, so they expect objects built by this code.
 */
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.SurveyXL
{
    public class SVUMineModellerGAL : BrireLix.Survey.MineModellerGAL.IGraphics
    {
        /// <summary>
        /// Every member fetches the SceneManager through this field at call time, so assigning Host
        /// redirects later calls to the new host.
        /// </summary>
        private ISpatialUIHost host;
        /// <summary>
        /// Stored by EnablePointEvents; each mouse event is passed on only when its handler is
        /// non-null.
        /// </summary>
        private BrireLix.Survey.MineModellerGAL.PointEventDelegate clickHandler;
        private BrireLix.Survey.MineModellerGAL.PointEventDelegate moveHandler;

        public SVUMineModellerGAL(ISpatialUIHost hst)
        {
            host = hst;
            // CreateElement puts elements on the work layer when no layer is given.
            host.SceneManager.WorkLayer.Selectable = true;
        }

        private SceneManager GetSceneManager()
        {
            return host.SceneManager;
        }

        private SpatialVUScene GetScene(int x)
        {
            return host.SceneManager.SceneList[x];
        }

        public ISpatialUIHost Host
        {
            get
            {
                return host;
            }
            set
            {
                host = value;
            }
        }

        public void AddElement(BrireLix.Survey.MineModellerGAL.IGraphicElement elt)
        {
            Geometry g = (elt as SVUGraphicElement).AsGeometry();
            // A geometry is placed only when no layer owns it yet and a new-object layer exists;
            // otherwise the call does nothing, so adding the same element twice does not duplicate
            // it.
            if (Spatial.VU.Layer.FromObject(g) == null)
            {
                if (GetSceneManager().NewObjectlayer!=null)
                {
                    GetSceneManager().NewObjectlayer.AddGeometry(g);
                }
            }
        }

        public bool AreElementsSelected()
        {
            return GetSceneManager().HighlightedGeometriesCount() > 0;
        }

        public BrireLix.Survey.MineModellerGAL.IGraphicElement CreateElement(Geometry geo, BrireLix.Survey.MineModellerGAL.IGraphicLayer layer = null)
        {
            Spatial.VU.Layer realLayer;
            // With no layer given, the geometry goes on the work layer; either way it is added
            // before wrapping, and the wrapper gets a fresh ID.
            if (layer == null)
            {
                realLayer = GetSceneManager().WorkLayer;
            } else
            {
                realLayer = (layer as SVUGraphicLayer).Layer;
            }
            if (realLayer!=null)
            {
                realLayer.AddGeometry(geo);
            }
            return new SVUGraphicElement(geo); 
        }

        public BrireLix.Survey.MineModellerGAL.IGraphicElement CreateTextElement(SPoint3D location, string text, AffineTransform tx)
        {
            // Orientation vectors come from the first two rows of tx, and placement starts at
            // Left/Top, which reads back as TopLeft. Unlike CreateElement, the text is not added
            // to any layer; pass it to AddElement to place it.
            return new SVUGraphicElement(new GraphicTextZ(text, location, tx.Rows[0], tx.Rows[1], HorizontalPlacement.Left, VerticalPlacement.Top));
        }

        public void EnablePointEvents(string prompt, BrireLix.Survey.MineModellerGAL.PointEventDelegate handler, BrireLix.Survey.MineModellerGAL.PointEventDelegate moveHandler)
        {            
            // Unsubscribing first keeps a single subscription however often this is called, so
            // each click reaches the handler once; new handlers replace the old ones.
            GetSceneManager().MouseClick -= HandleMouseClick;
            GetSceneManager().MouseMove -= HandleMouseMove;
            GetSceneManager().MouseClick += HandleMouseClick;
            GetSceneManager().MouseMove += HandleMouseMove;
            clickHandler = handler;
            this.moveHandler = moveHandler;
            GetSceneManager().Prompt(prompt);
        }

        private void HandleMouseMove(object sender, MouseEventArgs e)
        {
            if (moveHandler != null)
            {
                // The point is the manager's current world location, not the coordinates carried
                // in e.
                SPoint3D xy = GetSceneManager().MouseWorldLocation();
                moveHandler(this, new BrireLix.Survey.MineModellerGAL.PointEventArgs(xy.X, xy.Y, xy.Z));
            }
        }

        private void HandleMouseClick(object sender, MouseEventArgs e)
        {
            if (clickHandler != null)
            {

                SPoint3D xy = GetSceneManager().MouseWorldLocation();
                clickHandler(this, new BrireLix.Survey.MineModellerGAL.PointEventArgs(xy.X, xy.Y, xy.Z));
            }
        }

        public event EventHandler FileChanged;
        public event EventHandler LayersChanged;

        public IList<BrireLix.Survey.MineModellerGAL.IGraphicElement> GetElementsInBounds(BoundingBox bounds)
        {
            var res = new List<BrireLix.Survey.MineModellerGAL.IGraphicElement>();
            // Walks every layer, nested ones included, and wraps each geometry each layer reports
            // inside the bounds.
            foreach (var layer in GetSceneManager().LayerSet.ItemsPlusDescendents)
            {
                res.AddRange(layer.AllGeometriesInBounds(bounds).Select(x => new SVUGraphicElement(x)));
            }
            return res;
        }

        public IList<BrireLix.Survey.MineModellerGAL.IGraphicElement> GetFencedElements()
        {
            // Returns the same highlighted geometries as GetSelectedElements, wrapped anew on each
            // call, so IDs differ between calls.
            return new List<BrireLix.Survey.MineModellerGAL.IGraphicElement>(GetSceneManager().HighlightedGeometries().Select(x => new SVUGraphicElement(x)));
        }

        public IList<BrireLix.Survey.MineModellerGAL.IGraphicElement> GetSelectedElements()
        {
            return new List<BrireLix.Survey.MineModellerGAL.IGraphicElement>(GetSceneManager().HighlightedGeometries().Select(x => new SVUGraphicElement(x)));
        }

        public IList<BrireLix.Survey.MineModellerGAL.IGraphicElement> GetVisibleElementsInBounds(BoundingBox bounds, int viewNo)
        {
            var res = new List<BrireLix.Survey.MineModellerGAL.IGraphicElement>();
          SpatialVUScene scene =  GetScene(viewNo);
            foreach (var layer in GetSceneManager().LayerSet.ItemsPlusDescendents)
            {
                res.AddRange(layer.AllGeometriesInBounds(bounds).Select(x => new SVUGraphicElement(x)));
            }
            return res;
        }

        /// <summary>
        /// Uses the same test as AreElementsSelected.
        /// </summary>
        public bool IsFenceSetup()
        {
            return GetSceneManager().HighlightedGeometriesCount() > 0;
        }

        public BrireLix.Survey.MineModellerGAL.IGraphicLayerList Layers
        {
            get
            {
                return new SVUGraphicLayerList() { LayerSet = GetSceneManager().LayerSet };
            }
        }

        public void PanTo(int viewNumber, double x, double y, double z)
        {
            GetScene(viewNumber).Center = new SPoint3D(x, y, z);
        }

        public string ProjectionWKT
        {
            get
            {
                return GetSceneManager().ProjectionWKT;
            }
            set
            {
                GetSceneManager().ProjectionWKT = value;
            }
        }

        public void Refresh(int viewNo)
        {
            GetSceneManager().RefreshScenes(); // We ignore the viewNo for SXXL so its just the same
        }

        public void RemoveElement(BrireLix.Survey.MineModellerGAL.IGraphicElement element)
        {
            Geometry geo = (element as SVUGraphicElement).AsGeometry();
            Spatial.VU.Layer l = Layer.FromObject(geo);
            if (l!=null)
            {
                l.DeleteGeometry(geo);
            }
        }

        public bool ReplaceElement(BrireLix.Survey.MineModellerGAL.IGraphicElement oldElement, BrireLix.Survey.MineModellerGAL.IGraphicElement newElement)
        {
            // The new geometry is first taken out of any layer holding it and then swapped in for
            // the old one. If the old geometry has no layer, the method returns false, but the new
            // geometry has still been removed from its layer.
            Geometry geo = (oldElement as SVUGraphicElement).AsGeometry();
            Geometry geo2  = (newElement as SVUGraphicElement).AsGeometry();
            Spatial.VU.Layer l = Layer.FromObject(geo);
            Spatial.VU.Layer l2 = Layer.FromObject(geo2);
            if (l2!=null)
            {
                l2.DeleteGeometry(geo2);
            }
            if (l!=null)
            {
                l.ReplaceGeometry(geo, geo2);
                return true;
            }
            else
            {
                return false;
            }
        }

        public void Select(BrireLix.Survey.MineModellerGAL.IGraphicElement elt)
        {
            (elt as SVUGraphicElement).AsGeometry().Highlighted = true; 
        }

        public void UnSelect(BrireLix.Survey.MineModellerGAL.IGraphicElement elt)
        {
            (elt as SVUGraphicElement).AsGeometry().Highlighted = false;
        }

        public void UnselectAll()
        {
            GetSceneManager().UnSelectAll();
        }

        public int ViewCount()
        {
            return 4; // SXXL always has 4 views
        }

        public AffineTransform ViewTransform(int viewNumber)
        {
            var scene = GetScene(viewNumber);
            // Builds a transform from the scene's three view axis vectors and returns its
            // transpose.
            AffineTransform ret = new AffineTransform(scene.ViewXVector, scene.ViewYVector, scene.ViewZVector);
            return ret.Transpose();
        }

        public void ZoomTo(int viewNumber, double xMin, double yMin, double zMin, double xMax, double yMax, double zMax)
        {
            var scene = GetScene(viewNumber);
            scene.Zoom(new BoundingBox(xMin, yMin, zMin, xMax, yMax, zMax), true);
        }

        public BrireLix.Survey.MineModellerGAL.IGraphicLayer ActiveLayer()
        {
            // This is the new-object layer that AddElement uses for unowned geometries; the result
            // is null when there is none.
            if (GetSceneManager().NewObjectlayer!=null)
            {
                return new SVUGraphicLayer(GetSceneManager().NewObjectlayer);
            }
            else
            {
                return null;
            }
        }

        public IList<BrireLix.Survey.MineModellerGAL.IGraphicElement> GetElementsInLayer(BrireLix.Survey.MineModellerGAL.IGraphicLayer layer)
        {
            // Wraps every geometry the layer holds, each with a fresh ID.
            return (layer as SVUGraphicLayer).Layer.AllGeometries.Select(x => new SVUGraphicElement(x) as BrireLix.Survey.MineModellerGAL.IGraphicElement).ToList();
        }

        public bool IsOpen(int viewNumber)
        {
            var scene = GetScene(viewNumber);
            // The scene is cast to a WinForms Control, so a view counts as open when its control
            // is visible.
            return ((Control)scene).Visible;
        }

        public IEnumerable<string> CustomFonts()
        {
            return new SXXLKnownFontEnum();
        }
    }
}
