/*
 * Adapts the MicroStation COM interop to the modeller's IGraphics interface. Each call reaches the
 * host through Utilities.ComApp, works on the active design file and its first model, and wraps
 * native elements and levels in GraphicElement and GraphicLayer objects. Callers pass zero-based
 * view numbers, which are shifted by one to match the host's one-based collections. Point capture
 * keeps one PointPrompt and the caller's delegates in fields, so the prompt callbacks can forward
 * clicked and moved points. Model changes reported by the host raise FileChanged through a sink
 * registered in the constructor, and the projection text is stored as four custom properties on
 * the design file.
 */
using Bentley.Interop.MicroStationDGN;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerGAL;
using Bentley.MstnPlatformNET;
using pt = BrireLix.Spatial;
using B = Bentley.Interop.MicroStationDGN;
using Bentley.MstnPlatformNET.InteropServices;

namespace BrireLix.MineModeller.Connect.MSGAL
{
    public class MSGraphics : IGraphics
    {
        /// <summary>
        /// Prompt set by EnablePointEvents. The callbacks read their point, mode and view from it,
        /// so it must stay set while its commands are attached.
        /// </summary>
        private PointPrompt activePrompt;
        /// <summary>
        /// Caller delegates that receive clicked and moved points. Either may be null, and then
        /// that callback does nothing.
        /// </summary>
        private PointEventDelegate pointHandler, pointMoveHandler;
        private EventHandler fileChangedHandler;
        private EventHandler layersChangedHandler;

        /// <summary>
        /// Registers a sink that holds this instance, so every model change in the host raises
        /// FileChanged for as long as the sink stays registered.
        /// </summary>
        public MSGraphics()
        {
            Utilities.ComApp.AddModelChangeEventsHandler(new ModelChangeSink() { owner = this });
        }

        public bool IsOpen(int viewNumber)
        {
            // Views is one-based, so view 0 maps to Views[1]. Any failure, such as a number past
            // the view count, reports the view as closed instead of throwing.
            try
            {
                return Utilities.ComApp.ActiveDesignFile.Views[viewNumber + 1].IsOpen;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public IGraphicLayer ActiveLayer()
        {
            return new GraphicLayer(Utilities.ComApp.ActiveSettings.Level);
        }

        public IGraphicElement CreateElement(Geometry geo, IGraphicLayer layer = null)
        {
            return new GraphicElement(geo, layer);
        }

        public void AddElement(IGraphicElement elt)
        {
            // elt must be a GraphicElement, because the cast and GetNative run before the try
            // block.
            B.Element element = (elt as GraphicElement).GetNative();
            try
            {
                // A null native element adds nothing. Exceptions from adding or redrawing are
                // passed on to the caller.
                if (element != null)
                {
                    Utilities.ComApp.ActiveModelReference.AddElement(element);
                    // Redraws just the new element in normal mode so it appears at once.
                    element.Redraw(MsdDrawingMode.msdDrawingModeNormal);
                }
            }
            catch
            {
                throw;
            }
        }

        public void UnselectAll()
        {
            Utilities.ComApp.ActiveModelReference.UnselectAllElements();
        }

        public void Select(IGraphicElement elt)
        {
            Utilities.ComApp.ActiveModelReference.SelectElement((elt as GraphicElement).GetNative(), true);
        }

        public void UnSelect(IGraphicElement elt)
        {
            Utilities.ComApp.ActiveModelReference.UnselectElement((elt as GraphicElement).GetNative());
        }

        public bool ReplaceElement(IGraphicElement oldElement, IGraphicElement newElement)
        {
            // ret records whether the host call threw, so the method returns true when the replace
            // completes and false when it fails.
            bool ret = false;
            try
            {
                Utilities.ComApp.ActiveModelReference.ReplaceElement((oldElement as GraphicElement).GetNative(), (newElement as GraphicElement).GetNative());
            }
            catch (Exception)
            {
                ret = true;
            }
            return !ret;
        }

        public void RemoveElement(IGraphicElement element)
        {
            Utilities.ComApp.ActiveModelReference.RemoveElement((element as GraphicElement).GetNative());
        }

        public void Refresh(int viewNo)
        {
            try
            {
                // Redraws only when the design file is active. Any exception, including one from
                // an out-of-range view number, is ignored.
                if (Utilities.ComApp.ActiveDesignFile.IsActive)
                {
                    Utilities.ComApp.ActiveDesignFile.Views[viewNo + 1].Redraw();
                }
            }
            catch (Exception)
            {
            }
        }

        public bool IsFenceSetup()
        {
            return Utilities.ComApp.ActiveDesignFile.Fence.IsDefined;
        }

        public System.Collections.Generic.IList<IGraphicElement> GetFencedElements()
        {
            List<IGraphicElement> ret = new List<IGraphicElement>();
            // Each native element in the fence contents is wrapped. An empty fence gives an empty
            // list.
            ElementEnumerator elenum = Utilities.ComApp.ActiveDesignFile.Fence.GetContents(false, true);
            while (elenum.MoveNext())
            {
                ret.Add(new GraphicElement(elenum.Current));
            }
            return ret;
        }

        public bool AreElementsSelected()
        {
            // Models[1] is the file's first model, the same model that the selection and scan
            // methods below use.
            return Utilities.ComApp.ActiveDesignFile.Models[1].AnyElementsSelected;
        }

        public IList<IGraphicElement> GetSelectedElements()
        {
            List<IGraphicElement> ret = new List<IGraphicElement>();
            ElementEnumerator elenum = Utilities.ComApp.ActiveDesignFile.Models[1].GetSelectedElements();
            while (elenum.MoveNext())
            {
                ret.Add(new GraphicElement(elenum.Current));
            }
            return ret;
        }

        public IList<IGraphicElement> GetVisibleElementsInBounds(BoundingBox bounds, int viewNo)
        {
            IList<IGraphicElement> ret = new List<IGraphicElement>();
            // The scan is limited to the given box and to visible elements. The loop below then
            // drops elements whose level is not shown in the chosen view.
            ElementScanCriteria myScan = new ElementScanCriteria();
            Range3d range3d;
            range3d = new Range3d();
            range3d.Low.X = bounds.Lower.X;
            range3d.Low.Y = bounds.Lower.Y;
            range3d.Low.Z = bounds.Lower.Z;
            range3d.High.X = bounds.Upper.X;
            range3d.High.Y = bounds.Upper.Y;
            range3d.High.Z = bounds.Upper.Z;
            myScan.Reset();
            myScan.IncludeOnlyWithinRange(ref range3d);
            myScan.IncludeOnlyVisible();
            ElementEnumerator elenum = Utilities.ComApp.ActiveDesignFile.Models[1].Scan(myScan);
            B.View dv = Utilities.ComApp.ActiveDesignFile.Views[viewNo + 1];
            while (elenum.MoveNext())
            {
                // Elements with no level are kept. Other elements are kept only when their level
                // is effectively displayed in view dv.
                if (elenum.Current.Level == null || elenum.Current.Level.get_IsEffectivelyDisplayedInView(dv))
                    ret.Add(new GraphicElement(elenum.Current));
            }
            return ret;
        }

        /// <summary>
        /// Runs the same range and visibility scan as GetVisibleElementsInBounds but skips the
        /// per-view level test, so no view number is needed.
        /// </summary>
        public IList<IGraphicElement> GetElementsInBounds(BoundingBox bounds)
        {
            IList<IGraphicElement> ret = new List<IGraphicElement>();
            ElementScanCriteria myScan = new ElementScanCriteria();
            Range3d range3d;
            range3d = new Range3d();
            range3d.Low.X = bounds.Lower.X;
            range3d.Low.Y = bounds.Lower.Y;
            range3d.Low.Z = bounds.Lower.Z;
            range3d.High.X = bounds.Upper.X;
            range3d.High.Y = bounds.Upper.Y;
            range3d.High.Z = bounds.Upper.Z;
            myScan.Reset();
            myScan.IncludeOnlyWithinRange(ref range3d);
            myScan.IncludeOnlyVisible();
            ElementEnumerator elenum = Utilities.ComApp.ActiveDesignFile.Models[1].Scan(myScan);
            while (elenum.MoveNext())
            {
                ret.Add(new GraphicElement(elenum.Current));
            }
            return ret;
        }

        public IGraphicElement CreateTextElement(SPoint3D location, string text, AffineTransform tx)
        {
            return new GraphicElement(location, text, tx);
        }

        /// <summary>
        /// A non-null handler starts a prompt, using the overload with true when a move handler is
        /// given. A null handler ends capture: it detaches the callbacks, clears the prompt and
        /// aborts.
        /// </summary>
        public void EnablePointEvents(string prompt, PointEventDelegate handler, PointEventDelegate moveHandler)
        {
            if (handler != null)
            {
                if (moveHandler == null)
                    activePrompt = PointPrompt.Create(prompt);
                else
                    activePrompt = PointPrompt.Create(prompt, true);
                pointHandler = handler;
                pointMoveHandler = moveHandler;
                // Both commands are always attached. OnPointMoved does nothing when
                // pointMoveHandler is null.
                activePrompt.AddPrimaryCommand(OnPointClicked);
                activePrompt.AddMoveCommand(OnPointMoved);
            }
            else
            {
                if (activePrompt != null)
                {
                    activePrompt.RemovePrimaryCommand(OnPointClicked);
                    activePrompt.RemoveMoveCommand(OnPointMoved);
                    activePrompt = null;
                }
                // Abort is called even when no prompt was active.
                PointPrompt.Abort();
            }
        }
        /// <summary>
        /// Builds the event from the prompt's current mode, point and view point, so activePrompt
        /// must still be set when the host calls back.
        /// </summary>
        private void OnPointMoved(object sender, EventArgs e)
        {
            if (pointMoveHandler != null)
                pointMoveHandler(this, new PointEventArgs(activePrompt.OperationMode, activePrompt.GetPoint(), activePrompt.ViewPoint));
        }
        private void OnPointClicked(object sender, EventArgs e)
        {
            if (pointHandler != null)
                pointHandler(this, new PointEventArgs(activePrompt.OperationMode, activePrompt.GetPoint(), activePrompt.ViewPoint));
        }

        public int ViewCount()
        {
            return Utilities.ComApp.ActiveDesignFile.Views.Count;
        }

        public AffineTransform ViewTransform(int viewNumber)
        {
            // The rotation rows become the three axis vectors of the transform. For example, an
            // identity rotation gives (1,0,0), (0,1,0) and (0,0,1).
            B.Matrix3d mx = Utilities.ComApp.ActiveDesignFile.Views[viewNumber + 1].Rotation;
            return new AffineTransform(new SPoint3D(mx.RowX.X, mx.RowX.Y, mx.RowX.Z), new SPoint3D(mx.RowY.X, mx.RowY.Y, mx.RowY.Z), new SPoint3D(mx.RowZ.X, mx.RowZ.Y, mx.RowZ.Z));
        }

        public IGraphicLayerList Layers
        {
            // A new list is built on every read from the file's levels, the first model's
            // attachments and the file itself.
            get { return new GraphicLayerList(Utilities.ComApp.ActiveDesignFile.Levels, Utilities.ComApp.ActiveDesignFile.Models[1].Attachments, Utilities.ComApp.ActiveDesignFile); }
        }

        private string ReadCustomProperty(string n)
        {
            // A missing property and a null value both yield an empty string, so the getter can
            // join all four parts without checks.
            if (Utilities.ComApp.ActiveDesignFile.CustomPropertyExists(n) == false)
                return "";

            object o = Utilities.ComApp.ActiveDesignFile.GetCustomProperty(n);
            return (o == null ? "" : o.ToString());
        }

        public string ProjectionWKT
        {
            get
            {
                if (Utilities.ComApp.HasActiveDesignFile)
                {
                    var sb = new StringBuilder();
                    // Reads the four parts, named by the resolved prefix followed by 0 to 3, and
                    // joins them in order. Missing parts add nothing.
                    for (int i = 0; i < 4; i++)
                    {
                        sb.Append(ReadCustomProperty(StringResolver.Resolve(-744877061) + i.ToString()));
                    }

                    return sb.ToString();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (Utilities.ComApp.HasActiveDesignFile)
                {
                    // Splits value into four parts of up to 256 characters each. For example, a
                    // 600-character value gives parts of 256, 256 and 88 characters and an empty
                    // fourth part, which clears any older text stored there. Characters past 1024
                    // are not stored.
                    for (int i = 0; i < 4; i++)
                    {
                        int s = i * 256;
                        string ss = "";
                        if (s < value.Length)
                            ss = value.Substring(s, Math.Min(256, value.Length - s));
                        Utilities.ComApp.ActiveDesignFile.SetCustomProperty(StringResolver.Resolve(-744877061) + i.ToString(), ss);
                    }
                }
            }
        }

        public event EventHandler FileChanged
        {
            add { fileChangedHandler += value; }
            remove { fileChangedHandler -= value; }
        }

        public event EventHandler LayersChanged
        {
            add { layersChangedHandler += value; }
            remove { layersChangedHandler -= value; }
        }
        /// <summary>
        /// Called by the sink on every model change. Subscribers get this instance as sender and
        /// empty args.
        /// </summary>
        internal void RaiseFileChanged()
        {
            if (fileChangedHandler != null)
                fileChangedHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises LayersChanged with empty args when at least one subscriber is attached.
        /// </summary>
        public void FireLayersChanged()
        {
            if (layersChangedHandler != null)
                layersChangedHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Given to the host's model change events. The model and change type are ignored, so every
        /// change becomes one FileChanged.
        /// </summary>
        private sealed class ModelChangeSink : IModelChangeEvents
        {
            public MSGraphics owner;

            public void ModelChange(ModelReference modelRef, MsdModelChangeType change)
            {
                owner.RaiseFileChanged();
            }
        }
        public IList<IGraphicElement> GetElementsInLayer(IGraphicLayer layer)
        {
            IList<IGraphicElement> ret = new List<IGraphicElement>();
            ElementScanCriteria myScan = new ElementScanCriteria();
            // The scan is limited to the layer's native level, so layer must be a GraphicLayer.
            myScan.IncludeLevel((layer as GraphicLayer).NativeLevel);
            ElementEnumerator elenum = Utilities.ComApp.ActiveDesignFile.Models[1].Scan(myScan);
            int num = (layer as GraphicLayer).NativeLevel.Number; ;
            while (elenum.MoveNext())
            {
                B.Element elt = elenum.Current;
                // Each element's level number is checked again against the layer's, so only
                // elements on exactly that level are returned.
                if (elt.Level.Number == num)
                    ret.Add(new GraphicElement(elt));
            }
            return ret;
        }

        public IEnumerable<string> CustomFonts()
        {
            // Fonts is one-based, so index i reads Fonts[i + 1]. Each font name gets a prefix
            // chosen by its type, and fonts of other types are left out. The method yields lazily,
            // so the fonts are read only when the result is enumerated.
            for (int i = 0; i < Utilities.ComApp.ActiveDesignFile.Fonts.Count; i++)
            {
                Font fnt = Utilities.ComApp.ActiveDesignFile.Fonts[i + 1];
                if (fnt.Type == MsdFontType.msdFontTypeSHX)
                    yield return "True: " + fnt.Name;
                else if (fnt.Type == MsdFontType.msdFontTypeMicroStation)
                    yield return "Shape: " + fnt.Name;
            }
        }
    }
}
