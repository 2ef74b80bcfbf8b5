/*
 * Adapts the MicroStation COM application to the IGraphics interface, so the modeller can add,
 * replace, select and query elements, read view state and capture points in the active design
 * file. Elements and layers travel in GraphicElement and GraphicLayer wrappers, and each method
 * unwraps the host object before calling COM. Callers number views from zero, and each view access
 * adds one for the one-based COM Views collection. Selection checks, scans and layer lists read
 * Models[1], while add, replace, remove and select go to ActiveModelReference. The constructor
 * registers a sink that turns each host model change into FileChanged, and the projection WKT is
 * kept split across numbered custom properties of the design file.
 */
namespace BrireLix.MineModeller.Connect.MSGAL
{
    using BrireLix.Survey.MineModellerGAL;
    using BrireLix.Spatial;
    using System;
    using System.Collections.Generic;
    using Bentley.MstnPlatformNET.InteropServices;
    using Bentley.MstnPlatformNET;
    using Bentley.Interop.MicroStationDGN;

    public partial class MSGraphics : IGraphics
    {
        /// <summary>
        /// The WKT is split over this many custom properties of 256 characters each, so a set keeps
        /// at most 4 × 256 = 1024 characters and drops anything beyond.
        /// </summary>
        private const int WKT_PROPERTY_BLOCKS = 4;
        private const int WKT_PROPERTY_BLOCK_LEN = 256;

        /// <summary>
        /// Called by ModelChangeSink for every host model change, and it does nothing when no
        /// handler is subscribed.
        /// </summary>
        internal void RaiseFileChanged()
        {
            this.FileChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each new instance registers its own sink, and that sink holds a reference back to this
        /// instance so it can raise FileChanged on it.
        /// </summary>
        public MSGraphics()
        {
            Utilities.ComApp.AddModelChangeEventsHandler(
                new ModelChangeSink
                {
                    Owner = this
                }
                );

        }

        /// <summary>
        /// A view number outside the collection, or any other COM failure, yields false instead of
        /// an exception; for example, viewNumber 0 reads Views[1].
        /// </summary>
        public bool IsOpen(int viewNumber)
        {
            try
            {
                return Utilities.ComApp.ActiveDesignFile.Views[viewNumber+1].IsOpen;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a new wrapper around the host's current active level on each call, so it reflects
        /// any later change of active level.
        /// </summary>
        public IGraphicLayer ActiveLayer()
        {
            return new GraphicLayer(Utilities.ComApp.ActiveSettings.Level);
        }

        public IGraphicElement CreateElement(Geometry geo,IGraphicLayer layer = null)
        {
            return new GraphicElement(geo,layer);
        }

        public void AddElement(IGraphicElement elt)
        {
            // The cast assumes the caller passes a GraphicElement; any other IGraphicElement makes
            // the cast yield null and the call then fails.
            Bentley.Interop.MicroStationDGN.Element de = (elt as GraphicElement).GetElement();
            try
            {
                // An element wrapper that yields no host element is skipped quietly, and any
                // failure while adding or redrawing is passed on to the caller.
                if (de != null)
                {
                    Utilities.ComApp.ActiveModelReference.AddElement(de);
                    // Redrawing straight after the add makes the new element visible without
                    // waiting for a view refresh.
                    de.Redraw(MsdDrawingMode.Normal);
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
            Utilities.ComApp.ActiveModelReference.SelectElement((elt as GraphicElement).GetElement(), true);
        }

        public void UnSelect(IGraphicElement elt)
        {
            Utilities.ComApp.ActiveModelReference.UnselectElement((elt as GraphicElement).GetElement());
        }

        public bool ReplaceElement(IGraphicElement oldElement,IGraphicElement newElement)
        {
            // The flag records failure, so the method returns true when the host replace returns
            // normally and false when it throws any exception.
            bool result = false;
            try
            {
                Utilities.ComApp.ActiveModelReference.ReplaceElement((oldElement as GraphicElement).GetElement(), (newElement as GraphicElement).GetElement());
            }
            catch (Exception)
            {

                result = true;
            }
            return !result;
        }

        public void RemoveElement(IGraphicElement element)
        {
            Utilities.ComApp.ActiveModelReference.RemoveElement((element as GraphicElement).GetElement());
        }

        public void Refresh(int viewNo)
        {
            try
            {
                // The redraw is attempted only for an active design file, and any exception, such
                // as from a view number out of range, is swallowed so the call just does nothing.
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

        public IList<IGraphicElement> GetFencedElements()
        {
            List<IGraphicElement> res = new List<IGraphicElement>();
            ElementEnumerator en = Utilities.ComApp.ActiveDesignFile.Fence.GetContents(false, true);
            while (en.MoveNext())
            {
                // Each element the fence enumerator yields is wrapped separately, in enumeration
                // order.
                res.Add(new GraphicElement(en.Current));
            }

            return res;
        }

        public bool AreElementsSelected()
        {
            // This reads the first model of the design file, not the ActiveModelReference that
            // Select and UnselectAll use.
            return Utilities.ComApp.ActiveDesignFile.Models[1].AnyElementsSelected;
        }

        public IList<IGraphicElement> GetSelectedElements()
        {
            List<IGraphicElement> res = new List<IGraphicElement>();
            ElementEnumerator en = Utilities.ComApp.ActiveDesignFile.Models[1].GetSelectedElements();
            while (en.MoveNext())
            {
                res.Add(new GraphicElement(en.Current));
            }

            return res;
        }

        /// <summary>
        /// Scans Models[1] for visible elements within the box, then keeps an element only if it
        /// has no level or its level is effectively displayed in the given view.
        /// </summary>
        public IList<IGraphicElement> GetVisibleElementsInBounds(BoundingBox bounds,int viewNo)
        {
            List<IGraphicElement> res = new List<IGraphicElement>();
            ElementScanCriteria criteria = new ElementScanCriteriaClass();

            Range3d box = new Range3d();
            box.Low.X = bounds.Lower.X;    box.Low.Y = bounds.Lower.Y;    box.Low.Z = bounds.Lower.Z;
            box.High.X = bounds.Upper.X;  box.High.Y = bounds.Upper.Y;  box.High.Z = bounds.Upper.Z;

            // The criteria are reset before the range and visibility limits are added, so the scan
            // starts from the default criteria with only those two limits.
            criteria.Reset();
            criteria.IncludeOnlyWithinRange(ref box);
            criteria.IncludeOnlyVisible();

            ElementEnumerator en = Utilities.ComApp.ActiveDesignFile.Models[1].Scan(criteria);

            // For viewNo 0 this is Views[1]; it is looked up once and reused for every element's
            // level test.
            View viewRef = Utilities.ComApp.ActiveDesignFile.Views[viewNo + 1];

            while (en.MoveNext())
            {
                if (en.Current.Level == null || en.Current.Level.IsEffectivelyDisplayedInView[viewRef])
                {
                    res.Add(new GraphicElement(en.Current));
                }
            }
            return res;
        }

        /// <summary>
        /// Runs the same range and visibility scan as GetVisibleElementsInBounds but without the
        /// per-view level test, so no view number is needed.
        /// </summary>
        public IList<IGraphicElement> GetElementsInBounds(BoundingBox bounds)
        {
            List<IGraphicElement> res = new List<IGraphicElement>();
            ElementScanCriteria criteria = new ElementScanCriteriaClass();

            Range3d box = new Range3d();
            box.Low.X = bounds.Lower.X; box.Low.Y = bounds.Lower.Y; box.Low.Z = bounds.Lower.Z;
            box.High.X = bounds.Upper.X; box.High.Y = bounds.Upper.Y; box.High.Z = bounds.Upper.Z;

            criteria.Reset();
            criteria.IncludeOnlyWithinRange(ref box);
            criteria.IncludeOnlyVisible();

            ElementEnumerator en = Utilities.ComApp.ActiveDesignFile.Models[1].Scan(criteria);

            while (en.MoveNext())
            {
                res.Add(new GraphicElement(en.Current));
            }
            return res;
        }

        public IGraphicElement CreateTextElement(SPoint3D location,string text,AffineTransform tx)
        {
            return new GraphicElement(location,text,tx);
        }

        private PointInputTool _ptTool;
        private PointEventDelegate onPointHandler;
        private PointEventDelegate onMoveHandler;

        /// <summary>
        /// A non-null handler starts point capture, using a tracking tool only when a move handler
        /// is given; a null handler ends capture, detaches the tool and clears its graphics.
        /// </summary>
        public void EnablePointEvents(string prompt, PointEventDelegate handler, PointEventDelegate moveHandler)
        {
            if (handler != null)
            {
                if (moveHandler == null)
                {
                    _ptTool = PointInputTool.Create(prompt);
                }
                else
                {
                    _ptTool = PointInputTool.CreateTracking(prompt);
                }
                onPointHandler = handler;
                onMoveHandler = moveHandler;

                _ptTool.AcceptPoint += new EventHandler(OnPoint);
                // MovePoint is hooked even without a move handler, and OnMove then does nothing
                // because onMoveHandler is null.
                _ptTool.MovePoint += new EventHandler(OnMove);

            }
            else
            {
                if (_ptTool != null)
                {
                    // Delegates compare equal when target and method match, so these new delegates
                    // remove the ones added when capture started.
                    _ptTool.AcceptPoint -= new EventHandler(OnPoint);
                    _ptTool.MovePoint -= new EventHandler(OnMove);
                    _ptTool = null;
                }
                PointInputTool.DeleteGraphics();
            }
        }

        private void OnMove(object sender,EventArgs args)
        {
            // The point, view and view point are read from the current tool at the moment the
            // event fires.
            onMoveHandler?.Invoke(this,new PointEventArgs(_ptTool.GetPoint3D(), _ptTool.GetView(), _ptTool.GetPoint()));
        }

        private void OnPoint(object sender, EventArgs args)
        {
            onPointHandler?.Invoke(this,new PointEventArgs(_ptTool.GetPoint3D(), _ptTool.GetView(), _ptTool.GetPoint()));
        }

        public int ViewCount()
        {
            return Utilities.ComApp.ActiveDesignFile.Views.Count;
        }

        public AffineTransform ViewTransform(int viewNumber)
        {
            // The viewNumber is zero-based like the other view methods; each row of the rotation
            // matrix goes into one SPoint3D, in X, Y, Z order, and no translation is passed.
            Matrix3d v = Utilities.ComApp.ActiveDesignFile.Views[viewNumber + 1].Rotation;

            return new AffineTransform(new SPoint3D(v.RowX.X, v.RowX.Y, v.RowX.Z),
                                     new SPoint3D(v.RowY.X, v.RowY.Y, v.RowY.Z),
                                     new SPoint3D(v.RowZ.X, v.RowZ.Y, v.RowZ.Z));

        }

        /// <summary>
        /// Each read builds a new list wrapper over the file's levels, the attachments of Models[1]
        /// and the design file itself.
        /// </summary>
        public IGraphicLayerList Layers => new GraphicLayerList(Utilities.ComApp.ActiveDesignFile.Levels,Utilities.ComApp.ActiveDesignFile.Models[1].Attachments,Utilities.ComApp.ActiveDesignFile);

        
        /// <summary>
        /// A missing property and a property whose value is null both come back as an empty string.
        /// </summary>
        private string GetCustomProperty(string s)
        {
            if (!Utilities.ComApp.ActiveDesignFile.CustomPropertyExists(s))
            {
                return string.Empty;
            }

            return Utilities.ComApp.ActiveDesignFile.GetCustomProperty(s)?.ToString() ?? string.Empty;
        }

        public string ProjectionWKT
        {
            get
            {
                // The getter joins blocks 0 to 3 in order, and missing blocks add nothing, so a
                // WKT stored in fewer blocks reads back whole.
                if (Utilities.ComApp.HasActiveDesignFile)
                {
                    System.Text.StringBuilder res = new System.Text.StringBuilder();
                    for(int n = 0; n < WKT_PROPERTY_BLOCKS; n++)
                    {
                        res.Append(GetCustomProperty(PropertyKeys.WKT_PROPERTY + n.ToString()));
                    }
                    return res.ToString();
                }
                return string.Empty;
            }
            set
            {
                if (Utilities.ComApp.HasActiveDesignFile)
                {
                    for(int n = 0; n < WKT_PROPERTY_BLOCKS; n++)
                    {
                        // For a 600-character value, block 0 holds characters 0–255, block 1 holds
                        // 256–511, block 2 holds the 88 characters 512–599, and block 3 starts at
                        // 768, so it gets an empty string that overwrites any older text there.
                        int start = n * WKT_PROPERTY_BLOCK_LEN;
                        string block = string.Empty;
                        if (start < value.Length)
                        {
                            block = value.Substring(start, Math.Min(WKT_PROPERTY_BLOCK_LEN, value.Length - start));
                        }
                        Utilities.ComApp.ActiveDesignFile.SetCustomProperty(PropertyKeys.WKT_PROPERTY + n.ToString(), block);
                    }
                }
            }
        }

        public event EventHandler FileChanged;
        public event EventHandler LayersChanged;

        
        /// <summary>
        /// Raises LayersChanged synchronously for any subscribers; callers use it after they change
        /// levels.
        /// </summary>
        public void FireLayersChanged()
        {
            this.LayersChanged?.Invoke(this, EventArgs.Empty);
        }

        public IList<IGraphicElement> GetElementsInLayer(IGraphicLayer layer)
        {
            List<IGraphicElement> res = new List<IGraphicElement>();
            ElementScanCriteria criteria = new ElementScanCriteriaClass();

            // IncludeLevel narrows the scan to the layer's level, and each result's level number
            // is still compared to the layer's number, so only elements on exactly that level are
            // kept.
            criteria.IncludeLevel((layer as GraphicLayer).GetLevel()); 

            int l = (layer as GraphicLayer).GetLevel().Number;
            ElementEnumerator en = Utilities.ComApp.ActiveDesignFile.Models[1].Scan(criteria);

            while (en.MoveNext())
            {
                Element el = en.Current;
                if (el.Level.Number == l)
                {
                    res.Add(new GraphicElement(el));
                }
            }

            return res;
        }

        /// <summary>
        /// Forwards every model change to Owner as one FileChanged, whatever the model or change
        /// type.
        /// </summary>
        private sealed class ModelChangeSink : IModelChangeEvents
        {
            public MSGraphics Owner;

            public void ModelChange(ModelReference model, MsdModelChangeType changeType)
            {
                this.Owner.RaiseFileChanged();
            }
        }
    }
}
