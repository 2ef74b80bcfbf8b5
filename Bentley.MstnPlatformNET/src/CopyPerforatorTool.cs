/*
 * Runs an interactive tool that copies a picked perforator parametric cell and places the copy
 * with openings cut in picked host elements. The element agenda drives the flow: entry 0 is the
 * source cell and later entries are hosts. Dynamics stay idle until at least two entries exist.
 * GetCellElement builds one copy of the source cell, shared by every dynamic frame and the next
 * data click. Each frame moves the copy to the cursor, scans the model under its range, previews
 * openings and moves it back. A data click applies the same transform, then places and perforates
 * in one undo group and drops the copy so the next click starts fresh.
 */
using System;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.MstnPlatformNET.Properties;
using Bentley.MstnPlatformNET.XDataTree;

namespace Bentley.MstnPlatformNET
    {
    class CopyPerforatorTool : ElementGraphicsTool
        {
        /// <summary>
        /// Copy of the source cell, created on demand by GetCellElement and set back to null after
        /// each placement.
        /// </summary>
        private ParametricCellElement cellElement;
        /// <summary>
        /// Elements found by the last range scan, emptied and refilled by every ScanElements call.
        /// </summary>
        private ElementAgenda GraphicalElements { get; set; }

        protected override string GetToolName() => MstnPlatformNET.Properties.Resources.ToolName_CopyPerforator;

        /// <summary>
        /// Only solids and complex components are collected. Of the processed geometry, only
        /// polyfaces succeed; solid primitives, B-spline surfaces and curve vectors report ERROR.
        /// </summary>
        protected override bool CollectCurves()
            {
            return false;
            }

        protected override UsesSelection AllowSelection()
            {
            return UsesSelection.None;
            }

        protected override bool CollectSurfaces()
            {
            return false;
            }

        ~CopyPerforatorTool ()
            {
            }

        protected override BentleyStatus OnProcessSolidPrimitive(ref SolidPrimitive geomPtr, DisplayPath path)
            {
            /* do not support non-facetable geometry for modifcations */
            return BentleyStatus.ERROR;
            }


        protected override BentleyStatus OnProcessPolyface(ref PolyfaceHeader geomPtr, DisplayPath path)
            {
            return BentleyStatus.SUCCESS;
            }


        protected override bool IsModifyOriginal()
            {
            return false;
            }


        protected override bool DoGroups()
            {
            return false;
            }

        protected override bool WantAccuSnap () => true;

        protected override UsesDragSelect AllowDragSelect()
            {
            return UsesDragSelect.Line;
            }

        /// <summary>
        /// Always reports Error; this tool makes its model changes from OnDataButton and Perforate.
        /// </summary>
        public override StatusInt OnElementModify(Element eeh)
        {
            return StatusInt.Error;
            }

        protected override bool CollectSolids()
            {
            return true;
            }

        protected override BentleyStatus OnProcessBsplineSurface (ref MSBsplineSurface geomPtr, DisplayPath path)
            {
            /* unsupported geometry type */
            return BentleyStatus.ERROR;
            }


        protected override BentleyStatus OnProcessCurveVector(ref CurveVector geomPtr, DisplayPath path)
            {
            /* unsupported geometry type */
            return BentleyStatus.ERROR;
            }

        /// <summary>
        /// An accept click is requested only when elements are being picked.
        /// </summary>
        protected override bool NeedAcceptPoint()
            {
            return GetElementSource() == ElementSource.Pick;
            }
        protected override bool CollectComplexComponents () => true;

        /// <summary>
        /// Two agenda entries are needed: the source cell and at least one host element.
        /// </summary>
        protected override int GetAdditionalLocateNumRequired() => 2;

        /// <summary>
        /// Implements overrely of adding additional elements while the tool running
        /// </summary>
        /// <param name="ev"></param>
        /// <returns></returns>
        protected override bool WantAdditionalLocate(DgnButtonEvent ev)
            {
            // Locating continues until the agenda holds the cell and one host. After that, clicks
            // go to placement in OnDataButton.
            if (ElementAgenda.GetCount () < 2)
                return true;
            else
                return false;
            }

        protected override bool OnModifierKeyTransition(bool wentDown, int key)
            {
            return OnModifierKeyTransitionHelper(wentDown, key);
            }

        /// <summary>
        /// Moves cellElem in place to the cursor point, rotated by the inverse of the active ACS
        /// orientation of the event's view. If that matrix cannot be inverted, it is used as is.
        /// Returns false and the identity transform when the cell is missing or invalid. Callers
        /// must apply the inverse themselves to return the cell to where it was.
        /// </summary>
        private bool TransformElement(out DTransform3d transform, DgnButtonEvent ev, ParametricCellElement cellElem)
            {
            transform = DTransform3d.Identity;
            if (cellElem == null || !cellElem.IsValid)
                return false;

            var orientation = DMatrix3d.Identity;
            DgnDisplayACSManager.GetCurrentOrientation(ref orientation, ev.Viewport, true, true, DgnCoordSystem.Active);
            var editPointTranslation = ev.Point;
            if (orientation.TryInvert (out var inverted))
                orientation = inverted;
            transform = DTransform3d.FromMatrixAndTranslation (orientation, editPointTranslation);
            TransformInfo transformInfo = new TransformInfo (transform);
            cellElem.ApplyTransform (transformInfo);
            return true;
            }


        /// <summary>
        /// Draws the element only as temporary dynamics, in the active view set of the event's
        /// viewport; nothing is written to the model.
        /// </summary>
        private void DrawCellElement (Element element, DgnButtonEvent ev)
            {
            // Draw the updated perforator cell element
            RedrawElems redrawElems = new RedrawElems () { DrawMode = DgnDrawMode.TempDraw, DrawPurpose = DrawPurpose.DynamicLocate };
            redrawElems.SetDynamicsViewsFromActiveViewSet (ev.Viewport);
            redrawElems.DoRedraw (element);

            }

        /// <summary>
        /// Scans the elements under the moved cell and, if there are any, requests a preview. It
        /// passes true and every scanned element, where Perforate passes false and only the picked
        /// hosts.
        /// </summary>
        private void PerforatorPreview(DgnButtonEvent ev, DTransform3d transform3D, ParametricCellElement cellElem)
            {
            ScanElements (transform3D, cellElem);
            if (!GraphicalElements.IsEmpty)
                {
                ElementAgenda agenda = null;
                CommonSmartConnectorsExtensionInterop.Preprocess (cellElem, ref agenda, GraphicalElements, true, ev.Viewport);
                }
            }

        protected override void OnDynamicFrame(DgnButtonEvent ev)
            {
            SetupAndPromptForNextAction ();
            // Nothing is previewed until both the cell and a host have been located.
            if (ElementAgenda.GetCount () < 2)
                return;

            var transformSuccess = TransformElement (out var transform3D, ev, GetCellElement ());
            if (!transformSuccess)
                return;
            var cellElement = GetCellElement ();
            PerforatorPreview (ev, transform3D, cellElement);
            ElementAgenda elementsToPreview = new ElementAgenda ();
            // Collects the perforator elements of the moved cell so they are drawn along with the
            // cell.
            SmartConnectorsManagerInterop.GetPerforatorElements(cellElement, ref elementsToPreview);
            for (uint i = 0; i < elementsToPreview.GetCount (); i++)
                {
                DrawCellElement (elementsToPreview.GetEntry (i), ev);
                }

            DrawCellElement (cellElement, ev);
            // Moves the shared copy back, because TransformElement applies the cursor transform on
            // top of the cell's current placement. Without this step, each frame would add its
            // offset to the last one.
            if (transform3D.TryInvert (out var inverted))
                {
                cellElement.ApplyTransform (new TransformInfo (inverted));
                }
            }


        /// <summary>
        /// Creates the copy once in the active model, from the cell definition and parameter set of
        /// agenda entry 0. The same object is then returned until OnDataButton clears it.
        /// </summary>
        private ParametricCellElement GetCellElement()
            {
            if (cellElement is null)
                {
                var parametricCellElement = ElementAgenda.GetEntry (0) as ParametricCellElement;
                cellElement = ParametricCellElement.Create (parametricCellElement.CellDefinition, parametricCellElement.ParameterSetName, Session.Instance.GetActiveDgnModel ());
                }
            return cellElement;
            }

        private string GetPromptMsgIdForCurrentState()
            {
            // When picking, the count chooses the prompt: 0 asks for the cell, 1 for a host, and 2
            // or more for accept or reject. Other sources skip the cell prompt, so a count of 0
            // asks for a host.
            if (GetElementSource() == ElementSource.Pick)
                {
                switch (ElementAgenda.GetCount())
                    {
                    case 0:
                        return Resources.PROMPT_IdentifyCellElement;
                    case 1:
                        return Resources.PROMPT_IdentifywallElement;
                    default:
                        return Resources.PROMPT_ExampleAcceptRejectIdentifyAdditional;
                    }
                }
            else
                {
                if (ElementAgenda.GetCount() == 0)
                    return Resources.PROMPT_IdentifywallElement;
                return Resources.PROMPT_ExampleAcceptRejectIdentifyAdditional;
                }
            }

        protected override void SetupAndPromptForNextAction()
            {
            NotificationManager.OutputPrompt(GetPromptMsgIdForCurrentState());

            SetupAndPromptForNextActionHelper();
            }

        /// <summary>
        /// If anything lies under the moved cell, the interop call cuts openings for the picked
        /// hosts. Otherwise the cell is only added to the model, with no cuts.
        /// </summary>
        private void Perforate(DgnButtonEvent ev, ParametricCellElement elem, DTransform3d transform3D)
            {
            ScanElements (transform3D, elem);
            if (!GraphicalElements.IsEmpty)
                {
                ElementAgenda agenda = null; 

                var elementsToCopyPerforate = new ElementAgenda();
                // Starts at 1 because entry 0 is the source cell, not a host.
                for (uint i = 1; i < ElementAgenda.GetCount (); i++)
                    elementsToCopyPerforate.Insert(ElementAgenda.GetEntry(i), true);

                CommonSmartConnectorsExtensionInterop.Preprocess (elem, ref agenda, elementsToCopyPerforate, false, ev.Viewport);
                }
            else
                elem.AddToModel ();
            }

        protected override bool IsElementValidForOperation(Element eh, HitPath path, out string cantAcceptReason)
            {
            cantAcceptReason = "";

            // With no hit path and no known agenda source there is nothing to check, so the
            // element is accepted.
            if (null == path && ElementAgenda.Source == ModifyElementSource.Unknown)
                return true;


            // The first picked element must be a perforator cell. Host elements are checked only
            // by the base test and the graphics test below.
            if (ElementAgenda.IsEmpty && GetElementSource() == ElementSource.Pick && !SmartConnectorsUtilInterop.IsPerforatorCellElement(eh))
                {
                cantAcceptReason = Resources.PROMPT_SmartFeatureError;
                return false;
                }

            if (!base.IsElementValidForOperation(eh, path, out cantAcceptReason))
                {
                return false;
                }


            // Requires exactly one graphics cache entry for the element and no missing geometry.
            return ((1 == GetElementGraphicsCacheCount(eh))
                     && !IsGeometryMissing(eh));
            }

        protected override bool OnDataButton(DgnButtonEvent ev)
            {
            // Until two entries exist, clicks locate elements. If the elements came from a source
            // other than picking, one locate is done at the click point, its hit is added to the
            // agenda, and the tool switches to picking.
            if (ElementAgenda.GetCount () < 2)
                {
                var toReturn = base.OnDataButton (ev);
                if (GetElementSource () != ElementSource.Pick)
                    {
                    var path = DoLocate (ev, true, 1);
                    if (null != path)
                        BuildLocateAgenda (path, ev);
                    SetElementSource (ElementSource.Pick);
                    }
                return toReturn;
                }

            var transformSuccess = TransformElement (out var transform3D, ev, GetCellElement ());
            if (transformSuccess)
                {
                var cellElem = GetCellElement ();

                ElementPropertiesSetter elemPropertiesSetter = new ElementPropertiesSetter ();
                // The copy is put on the active level before it is added to the model.
                elemPropertiesSetter.SetLevel (Settings.ActiveLevelId);
                elemPropertiesSetter.Apply (cellElem);

                // Placement, cutting and the template reference form one undo group, so a single
                // undo removes them together.
                Session.Instance.StartUndoGroup ();
                Perforate (ev, cellElem, transform3D);
                ElementTemplateMgr.AddActiveTemplateReference (cellElem.GetNativeElementRef ());
                // Dropping the copy makes the next click create a new one instead of reusing the
                // element that was just placed.
                cellElement = null;
                Session.Instance.EndUndoGroup ();
                Session.Instance.SetUndoMark ();
                }
            // The agenda is not emptied here, so each further click places another copy against
            // the same hosts.
            return false;
            }

        public CopyPerforatorTool()
            {
            GraphicalElements = new ElementAgenda ();
            }

        public CopyPerforatorTool (int toolId, int promptId) : base (toolId, promptId)
            {
            GraphicalElements = new ElementAgenda ();
            }

        protected override void OnRestartTool()
            {
            // Installs a new tool with the same tool id, so this instance's agenda and cached copy
            // are not carried over.
            InstallNewInstance (ToolId);
            }

        protected override void ExitTool()
            {
            base.ExitTool ();
            }

        /// <summary>
        /// Scan callback that keeps the elements the interop check accepts. It always returns
        /// Success, so the scan goes on to the end.
        /// </summary>
        private StatusInt Scan(Element element, DgnModelRef modelRef)
        {
            if (SmartConnectorsUtilInterop.LegitimateElement(element))
                GraphicalElements.Insert(element, false);
            return StatusInt.Success;
            }

        /// <summary>
        /// Fills GraphicalElements with the active model's graphic elements whose range meets the
        /// cell's range mapped through transform3D. A null range leaves the list empty.
        /// </summary>
        void ScanElements (DTransform3d transform3D, ParametricCellElement cellElem)
        {
            GraphicalElements.Empty (true);
            DRange3d range = new DRange3d ();
            SmartConnectorsManagerInterop.GetRangeOfElement (cellElem, ref range);
            if (!range.IsNull())
                {
                ScanCriteria scancriteria = new ScanCriteria ();
                DgnModelRef dgnModelRef = Session.Instance.GetActiveDgnModelRef ();
                scancriteria.SetModelRef (dgnModelRef);
                scancriteria.SetModelSections (DgnModelSections.GraphicElements);
                var cornerLow = new DPoint3d (range.Low.X, range.Low.Y, range.Low.Z);
                var cornerHigh = new DPoint3d (range.High.X, range.High.Y, range.High.Z);
                transform3D.Multiply (out cornerLow, cornerLow);
                transform3D.Multiply (out cornerHigh, cornerHigh);
                // Convert.ToInt64 rounds halves to even, so a corner at 2.5 becomes 2 and one at
                // 3.5 becomes 4.
                ScanRange scanRange = new ScanRange (Convert.ToInt64 (cornerLow.X), Convert.ToInt64 (cornerLow.Y), Convert.ToInt64 (cornerLow.Z), Convert.ToInt64 (cornerHigh.X), Convert.ToInt64 (cornerHigh.Y), Convert.ToInt64 (cornerHigh.Z));
                scancriteria.SetRangeTest (scanRange);
                scancriteria.Scan (new ScanDelegate (Scan));
                }
            }

        /// <summary>
        ///  Start the dynamics frame, etc.
        /// </summary>
        /// 
        protected override void OnPostInstall()
            {
            // Turns snapping on and holds AccuDraw at a fixed origin. BeginDynamics starts the
            // OnDynamicFrame calls that drive the live preview.
            AccuSnap.SnapEnabled = true;
            AccuDraw.SetContext (AccuDrawFlags.FixedOrigin);

            BeginDynamics();

            base.OnPostInstall();
            }

        protected override bool OnResetButton(DgnButtonEvent ev)
            {
            // Reset removes the highlighting from located elements and exits the tool.
            UnHiliteAgendaEntries (true);
            ((DgnTool)this).ExitTool ();

            return true;
            }

        public static void InstallNewInstance(int toolId)
            {
            // Creates the tool with prompt id 0 and installs it as the active tool.
            CopyPerforatorTool tool = new CopyPerforatorTool (toolId, 0);
            tool.InstallTool ();
            }
        }
    }
