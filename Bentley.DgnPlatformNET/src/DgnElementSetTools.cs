using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bentley.DgnPlatformNET;
using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Abstract tool for manipulating a set of elements.
    /// <para>Handles all the details of finding/identifying elements: locate from pick, agenda, fence, and selection set.</para>
    /// <para>Provides default implementations for most abstract pure virtual methods.</para>
    /// </summary>
    public abstract class DgnElementSetTool : DgnPrimitiveTool, IRedrawOperation, IModifyElement
        {
        /// <summary>
        /// Controls how reference files/models are attached to the view were they are displayed.
        /// Default is <see cref="Bentley.DgnPlatformNET.DgnElementSetTool.RefLocateOption.SelfAttachment"/>
        /// </summary>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        [Flags]
        public enum RefLocateOption
            {
            /// <summary>Display ref per file's saved display (vview, cpoints, clip boundaries, ...)</summary>
            Normal            = 0,
            /// <summary>Override ref display w/ settings to ensure ref is visible to user even if it was harder to see when the reference model was actually attached to the view (elevation, raster off, ...)</summary>
            SelfAttachment    = 1 << 0,
            /// <summary>Ref element needs to be editable, pass elements to ProcessRefElementPath</summary>
            Editable          = 1 << 1,
            /// <summary>Reference files are NOT displayed to the screen, ignored for fence/select set</summary>
            TreatAsElement    = 1 << 2,
            };

        /// <summary>Action needed for element set in OnModifyElement when using fence.</summary>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        public enum UsesFence
            {
            /// <summary>No fence.</summary>
            Check     = 0,
            /// <summary>Fence required.</summary>
            Required  = 1,
            /// <summary>Fence ignored.</summary>
            None      = 2,
            };

        /// <summary>Action needed for element set in OnModifyElement when using selection set.</summary>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        public enum UsesSelection
            {
            /// <summary>No selection set.</summary>
            Check     =0,
            /// <summary>Selection set required.</summary>
            Required =1,
            /// <summary>Selection set ignored.</summary>
            None=2,
            };

        /// <summary>Action needed for element set when dragging a boundary.</summary>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        public enum UsesDragSelect
            {
            /// <summary>DragSelect box used to identify elements.</summary>
            Box=0,
            /// <summary>DragSelect line used to identify elements.</summary>
            Line=1,
            /// <summary>DragSelect not used to identify elements.</summary>
            None=2,
            };

        /// <summary>Valid results of fence cut.</summary>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        public enum ClipResult
            {
            /// <summary>Operation not supported.</summary>
            NotSupported   = 0,
            /// <summary>New element added by operation.</summary>
            NewElement     = 1,
            /// <summary>Returned element is output of operation.</summary>
            OriginalElement= 2,
            };

        /// <summary>Source of elements.</summary>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        public enum ElementSource
            {
            /// <summary>Pick w/dbl data or agenda.</summary>
            Pick         = 0,
            /// <summary>Elements in active fence.</summary>
            Fence        = 1,
            /// <summary>Elements in selection set.</summary>
            SelectionSet =2,
            };

        /// <summary>Returns the <see cref="Bentley.DgnPlatformNET.AgendaOperation"/> which must be valid and non-empty or DgnElementSetTool will reinitialize the tool.</summary>
        /// <returns>The preferred <see cref="Bentley.DgnPlatformNET.AgendaOperation"/> this tool uses to operate on identified elements.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual AgendaOperation GetAgendaOperation() { return default(AgendaOperation); }

        /// <summary>Returns the <see cref="Bentley.DgnPlatformNET.AgendaModify"/> which must be valid and non-empty for dynamics and modification.</summary>
        /// <returns>The default <see cref="Bentley.DgnPlatformNET.AgendaModify"/> that is used to modify identified elements.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual AgendaModify GetAgendaModify() { return AgendaModify.Original; }

        /// <summary>Returns whether to use the active fence to identify elements.</summary>
        /// <returns>true if the active fence is used.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe bool UseActiveFence()
            {
            // GC.KeepAlive keeps this tool reachable until the native call returns. The pointer
            // passed in is the only use of this object in the call, so without it the collector
            // could finalize the tool and release the native proxy while native code is still
            // using it. The same rule holds for every wrapper below that ends with this call.
            bool status = DgnElementSetToolNativeProxy.UseActiveFence((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Returns whether to use the active fence as the set of elements to operate on. The default implementation returns <see cref="DgnElementSetTool.UsesFence.None"/>.</summary>
        /// <returns><see cref="DgnElementSetTool.UsesFence.Required"/> if the tool only supports using the active fence, <see cref="DgnElementSetTool.UsesFence.None"/> if the tool won't use the active fence, or <see cref="DgnElementSetTool.UsesFence.Check"/> to use fence overlap of select set when fence exists, this allows singlpe step operation after placing the fence.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual UsesFence AllowFence() { return UsesFence.None; }

        /// <summary>Returns whether to use the select set as the set of elements to operate on.</summary>
        /// <returns><see cref="DgnElementSetTool.UsesSelection.Required"/> if the tool only supports using the active select set or <see cref="DgnElementSetTool.UsesSelection.Check"/> to check if select set was valid when tool was installed, <see cref="DgnElementSetTool.UsesSelection.None"/> if the tool won't use the select set.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual UsesSelection AllowSelection() { return UsesSelection.Check; }

        /// <summary>Returns the preferred <see cref="DgnElementSetTool.ElementSource"/> of elements to operate on.</summary>
        /// <returns>The preferred <see cref="DgnElementSetTool.ElementSource"/> is used when <see cref="DgnElementSetTool.AllowFence"/> and <see cref="DgnElementSetTool.AllowSelection"/> indicate that either choice is supported.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe ElementSource GetPreferredElementSource()
            {
            // The native source value is cast straight to ElementSource, so Pick = 0, Fence = 1
            // and SelectionSet = 2 must keep the same numbers as the native enum.
            ElementSource source = (ElementSource)DgnElementSetToolNativeProxy.GetPreferredElementSource((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            return source;
            }

        /// <summary>Returns the current <see cref="DgnElementSetTool.ElementSource"/> of elements to operate on.</summary>
        /// <returns>The current <see cref="DgnElementSetTool.ElementSource"/>. This value is <see cref="DgnElementSetTool.ElementSource.Pick"/> if an operation is in progress that was started with a data button. Otherwise, it returns the current preference of elements identified from the active fence or selection set. This will not change during an operation as long as at least one element is identified. The source preference may change between operations.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe ElementSource GetElementSource()
            {
            ElementSource source = (ElementSource)DgnElementSetToolNativeProxy.GetElementSource((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            return source;
            }

        /// <summary>Lets the tool reset the active <see cref="DgnElementSetTool.ElementSource"/> of elements to operate on.</summary>
        /// <param name="source"></param>
        /// <remarks>Does not set or clear the current fence. This value does not persist from operation to operation and is not written to the config file.</remarks>
        protected internal virtual unsafe void SetElementSource(ElementSource source)
            {
            // This goes the other way through the native ElemSource enum, so the numbering must
            // match in both directions. It changes only the source for the current operation; the
            // fence itself is left as it is.
            DgnElementSetToolNativeProxy.SetElementSource((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP(), (DgnElementSetToolNativeProxy.ElemSource)source);
            GC.KeepAlive(this);
            }

        /// <summary>Returns whether all of the elements identified by the active fence should be hilited, even if some of them don't pass locate filters!</summary>
        /// <returns>true to hilite all the elements identified by the active fence. Unlike the select set, the fence does not remember these elements.</returns>
        /// <remarks>Normally you wouldn't want to change this from false as when there are elements that can't be displayed (VG export for example), you don't want elements that can't be models turning off fence display.</remarks>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual bool HiliteFenceElems() { return false; }

        /// <summary>Called to set the display to hilite the elements in the agenda.</summary>
        /// <param name="changed">true if the active <see cref="Bentley.DgnPlatformNET.AgendaModify"/> has changed.</param>
        /// <remarks>
        /// Agenda element highlight can be temporarily supressed by subsequently calling DisplayAgendaEntries or ClearAgendaEntries.
        /// To permanently disable agenda element highlight, override HiliteAgendaEntries and UnHiliteAgendaEntries.
        /// </remarks>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe void HiliteAgendaEntries (bool changed)
            {
            // The highlight itself is drawn by the native proxy. An override that does not call
            // this base method takes over agenda highlighting completely.
            DgnElementSetToolNativeProxy.HiliteAgendaEntries((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP(), changed);
            GC.KeepAlive(this);
            }

        /// <summary>Called to restore the display to the state it was in before HiliteAgendaEntries was called.</summary>
        /// <param name="empty">true if the agenda is empty.</param>
        /// <remarks>Paired with HiliteAgendaEntries when a tool needs to dynamically hilite different element sets.<see cref="Bentley.DgnPlatformNET.DgnElementSetTool.HiliteAgendaEntries"/><seealso cref="Bentley.DgnPlatformNET.DgnElementSetTool.UnHiliteAgendaEntries"/></remarks>
        protected internal virtual unsafe void UnHiliteAgendaEntries (bool empty)
            {
            // This should be paired with HiliteAgendaEntries. Pass true when the agenda is empty
            // so the native side knows there are no entries to restore.
            DgnElementSetToolNativeProxy.UnHiliteAgendaEntries((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP(), empty);
            GC.KeepAlive(this);
            }

        /// <summary>Called to modify the <see cref="Bentley.DgnPlatformNET.Agenda"/>.</summary>
        /// <returns></returns>
        /// <remarks>To filter the set of identified elements, call Remove/RemoveSequential/RemoveIf on the <see cref="Bentley.DgnPlatformNET.Agenda"/> and returns true if the agenda is empty.</remarks>
        protected internal virtual bool FilterAgendaEntries() { return false; }

        /// <summary>Called to modify the elements in the <see cref="Bentley.DgnPlatformNET.Agenda"/>, dependant on the active <see cref="Bentley.DgnPlatformNET.AgendaModify"/>.</summary>
        /// <remarks>Called when an element is identified (LOCATE) and after the active agenda is updated on default data buttons.</remarks>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe void ModifyAgendaEntries()
            {
            // Runs on locate and after the agenda is updated on data buttons, so an override may
            // be called many times in one operation.
            DgnElementSetToolNativeProxy.ModifyAgendaEntries((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            }

        /// <summary>Returns whether the active <see cref="Bentley.DgnPlatformNET.AgendaModify"/> is <see cref="Bentley.DgnPlatformNET.AgendaModify.Original"/> or <see cref="Bentley.DgnPlatformNET.AgendaModify.Copy"/> of identified elements.</summary>
        /// <returns>
        /// true to indicate processing an original of the element.
        /// </returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual bool IsModifyOriginal() { return true; }

        /// <summary>
        /// Returns whether fence is overlapping or inside.
        /// </summary>
        protected internal virtual unsafe bool IsFenceOverlap()
            {
            bool status = DgnElementSetToolNativeProxy.IsFenceOverlap((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Returns whether fence is void or clip.</summary>
        /// <returns>
        /// true to indicate performing fence clip cut... fence clip may now be achieved with another command.
        /// </returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe bool IsFenceVoid()
            {
            bool status = DgnElementSetToolNativeProxy.IsFenceVoid((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Returns whether fence clip is enabled.</summary>
        /// <returns>
        /// true to indicate performing fence clip cut... fence clip may now be achieved with another command.
        /// </returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe bool IsFenceClip()
            {
            bool status = DgnElementSetToolNativeProxy.IsFenceClip((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Set element to be used by <see cref="Bentley.DgnPlatformNET.DgnElementSetTool.ModifyElement"/>.</summary>
        /// <remarks>The default implementation writes the element (when it is not a copy), otherwise it just resets the display. When this method returns false and <see cref="Bentley.DgnPlatformNET.DgnElementSetTool.ModifyElement"/> is called, OnResetButton will be called.</remarks>
        protected internal virtual bool SetupForModify(DgnButtonEvent ev, bool isDynamics)
            {
            // The default accepts every element. Returning false makes ModifyElement end in
            // OnResetButton instead of modifying.
            return true;
            }

        /// <summary>Returns the <see cref="Bentley.DgnPlatformNET.DgnElementSetTool.ClipResult"/> for the DoFenceClip operation.</summary>
        /// <returns>The <see cref="Bentley.DgnPlatformNET.DgnElementSetTool.ClipResult"/> of the fence cut operation for the active element.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual ClipResult GetFenceClipResult() { return ClipResult.NotSupported; }

        /// <summary>Called for a fence/selection set cut.</summary>
        /// <returns>SUCCESS to include in new agenda, ERROR to prevent.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe StatusInt DoFenceClip()
            {
            // The native status is cast straight to StatusInt, so success and error keep the
            // native values. SUCCESS keeps the clipped element in the new agenda; ERROR leaves it
            // out.
            return (StatusInt)DgnElementSetToolNativeProxy.DoFenceClip((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            }

        /// <summary>Redraw any element graphics owned by the tool.</summary>
        /// <remarks>Allows tool to display graphics that "depend" upon the view display pattern.</remarks>
        public virtual void OnResymbolize (ViewContext context) { }

        /// <summary>Redraw the element graphics owned by the tool.</summary>
        /// <returns>SUCCESS to invalidate current view, otherwise ERROR repaint pending data button events.</returns>
        /// <remarks>Allows tool to display graphics that "depend" upon delayed modification of an element (XATTRIBUTES), Reinitializes modify set.</remarks>
        public virtual StatusInt OnRedrawComplete(ViewContext context)
            {
            // Success asks for the current view to be invalidated. Any other value leaves pending
            // data button events to be repainted.
            return StatusInt.Success;
            }

        /// <summary>Returns the number of identified elements needed to fulfill the input requirements of the tool.</summary>
        /// <returns> 0 for unlimited selection, otherwise number of elements tool requires.</returns>
        /// <remarks>Tools should NEVER change the selection set at any point! This method is provided in case it's necessary to limit the allowed selection for a tool (i.e TrimCurves, DropElements). The selection set is never cleared as a result of a tool request exceeding it's maximum number of elements. Used to display a message and not start the requested tool and does not obey tool filter!</remarks>
        protected internal virtual unsafe int GetAdditionalLocateNumRequired()
            {
            // The native count is cast to int. A result of 0 means unlimited; any other value is
            // the exact number of elements the tool needs.
            int status = (int)DgnElementSetToolNativeProxy.GetAdditionalLocateNumRequired((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            return status;
            }


        #region INTERNAL
        /// <summary>
        /// Public entry point that forwards modifier key changes to the native helper. It is
        /// separate from the OnModifierKeyTransition override, so callers can reach the default
        /// behavior from outside the class hierarchy.
        /// </summary>
        public unsafe bool OnModifierKeyTransitionHelper (bool wentDown, int key)
                {
            bool status = DgnElementSetToolNativeProxy.OnModifierKeyTransitionHelper((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP(), wentDown, key);
            GC.KeepAlive(this);
            return status;
        }

        /// <summary>
        /// Public entry point that runs the native default prompt and setup step directly, without
        /// going through the virtual SetupAndPromptForNextAction.
        /// </summary>
        public unsafe void SetupAndPromptForNextActionHelper()
        {
            DgnElementSetToolNativeProxy.SetupAndPromptForNextActionHelper((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
        }
        #endregion

        /// <inheritdoc/>
        protected internal unsafe override void DecorateScreen(Viewport vp)
            {
            // The viewport's native pointer is passed straight through, so vp must not be null.
            DgnElementSetToolNativeProxy.DecorateScreen((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP(), (Bentley.DgnPlatform.Viewport*)vp.GetNativeP());
            }

        /// <inheritdoc/>
        protected internal unsafe override bool OnModifierKeyTransition(bool wentDown, int key)
            {
            // Returns true when the key change was handled by the tool.
            bool status = DgnElementSetToolNativeProxy.OnModifierKeyTransition((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP(), wentDown, key);
            GC.KeepAlive(this);
            return status;
            }

        /// <inheritdoc/>
        protected internal unsafe override bool    OnInstall()
            {
            // A false result means the tool is not installed.
            bool status = DgnElementSetToolNativeProxy.OnInstall((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            return status;
            }

        /// <inheritdoc/>
        protected internal unsafe override void    OnPostInstall()
            {
            // Runs after OnInstall has succeeded.
            DgnElementSetToolNativeProxy.OnPostInstall((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            }

        /// <inheritdoc/>
        protected internal unsafe override void    OnReinitialize()
            {
            // Resets the tool for a new operation. The element source may change here, because it
            // is only fixed while an operation has identified elements.
            DgnElementSetToolNativeProxy.OnReinitialize((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            }

        /// <summary>Override to define how to get elements to operate on (identify), most subclasses will be able to use the standard element identification code built-in to DgnElementSetTool via SetupAndPromptForNextAction and call RequestElementCollection on resetbutton.</summary>
        /// <returns>void.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe void SetupAndPromptForNextAction()
            {
            // Overrides that replace this should still prompt for identification, or the tool
            // cannot collect elements.
            DgnElementSetToolNativeProxy.SetupAndPromptForNextAction((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            }

        /// <summary>Returns whether tool needs an element to operate on.</summary>
        /// <returns>false to use any currently identified elements.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe bool NeedAcceptPoint()
            {
            bool status = DgnElementSetToolNativeProxy.NeedAcceptPoint((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Returns whether tool can be used in a view that isn't currently active.</summary>
        /// <returns>true to allow AccuDraw to manipulate compass.</returns>
        /// <remarks>See AccuDrawSetup()</remarks>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual bool NeedPointForDynamics(){ return true;}

        /// <summary>Returns whether current identified element will be exposed as Target in the case where tool doesn't use Points and AccuSnap can expose a target.</summary>
        /// <returns>true to push accept point and expose target.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual bool NeedPointForSelection(){ return true;}

        /// <summary>To allow single shot tools and: move, orient, rotate, reverse, scale, copy, sketch, change properties, etc. in the same step.</summary>
        /// <returns>true to move on to the next operation for multiple data buttons by element(SetupAndPromptForNextAction), false to wait for the operation to call RequestElementCollection .</returns>
        /// <remarks> Tools NEVER change the select set: Overriding this method to return false will allow the user to identify new elements for the next operation of a command (and then select the operation to perform). To change the set of identified elements, use a GroupFilter on MSElements when input to the start of a command is known.</remarks>
        protected internal virtual bool AcceptIdentifiesNext(){return false;}

        /// <summary>Returns whether tool wants dynamics</summary>
        /// <returns>true to enable dynamics.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual bool WantDynamics() { return true;}

        /// <summary>Returns whether tool wants AccuSnap.</summary>
        protected internal virtual bool WantAccuSnap() { return true; }

        /// <summary>Returns whether tool wants visual locate.</summary>
        /// <returns>true to enable visual locate.</returns>
        /// <remarks>Override EnableLocate or SupressLocateCursor to control visual locate/identification during tool. A single element command like copy element sometimes locates on up motion to give the selected element a dynamic highlight, so you wouldn't want to disable visual locate to give that feedback. There are some commands like drag view where even though element identification isn't needed, locate is still enabled to maintain hot point snap visibility.</remarks>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe bool WantAutoLocate()
            {
            // The default is decided natively from the tool's locate settings.
            bool status = DgnElementSetToolNativeProxy.WantAutoLocate((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Returns referene file/model locate options.</summary>
        /// <returns>See <see cref="Bentley.DgnPlatformNET.DgnElementSetTool.RefLocateOption"/></returns>
        /// <remarks>SelfAttachment is necessary to identify elements in reference attachment being displayed with different display settings than when attached to design file. In some cases it is may be desirable to turn off such displays.</remarks>
        protected internal virtual RefLocateOption GetReferenceLocateOptions()
                {
            // SelfAttachment is a single flag. Flags can be combined, for example SelfAttachment |
            // Editable gives 3.
            return RefLocateOption.SelfAttachment;
        }

        /// <summary>Determines which locate criteria the tool uses during identification.</summary>
        /// <returns>void.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe void SetLocateCriteria()
            {
            // Locate criteria are set natively. An override should run before identification
            // begins.
            DgnElementSetToolNativeProxy.SetLocateCriteria((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            }

        /// <summary>Determines when locate is enabled on a motion event.</summary>
        /// <returns>void.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe void SetLocateCursor(bool enableLocate)
            {
            // When enableLocate is false the locate cursor is turned off for motion events.
            DgnElementSetToolNativeProxy.SetLocateCursor((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP(), enableLocate);
            GC.KeepAlive(this);
            }

        /// <summary>Returns whether tool requires element group to be named group head.</summary>
        /// <returns>false  Don't convert identified element to named group head element.</returns>
        /// <remarks>DgnElementSetTool used to force an element to be the head of a named group when identified. Now the tool must implement EditGroups as described below. The name of <see cref="Bentley.DgnPlatformNET.FilterType"/>.ISNAMEDGROUP implies that when named group behavior was the standard, all elements HAD to be the head (type 5) element. When individual editing elements of a group is desired, then it's necessary to force just that element to act individually. You can not control this at the MicroStation command level, although you could in C code, by creating custom <see cref="Bentley.DgnPlatformNET.FilterType"/> and HitPathFilters. You can see result of not overriding EditGroups by using PickDataPoints to view element graphics and notice how <see cref="Bentley.DgnPlatformNET.AccuSnap"/> doesn't see all the individual elements but only the enclosing graphic group.</remarks>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual bool DoGroups() { return true; }

        /// <summary><see cref="Bentley.DgnPlatformNET.DgnElementSetTool.OnDataButton"/> & <see cref="Bentley.DgnPlatformNET.DgnElementSetTool.OnResetButton"/> events are handled by the _SetupOrProcessButtonEvent method of the <see cref="Bentley.DgnPlatformNET.DgnElementSetTool"/>., where generic initialization,input checking, prompt manipulation, and some filtering is performed. BeginPickElements is called to adjusts locate level, set locate fence mode and exec pick elements so operation can prompt to identify.</summary>
        /// <returns>void.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe void BeginPickElements()
            {
            // Adjusts the locate level and fence mode, then starts pick elements so the operation
            // can prompt for identification.
            DgnElementSetToolNativeProxy.BeginPickElements((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            }

        /// <summary>Returns whether you want to identify elements by dynamically dragging a bondary.</summary>
        /// <returns>See <see cref="Bentley.DgnPlatformNET.DgnElementSetTool.UsesDragSelect"/></returns>
        /// <remarks>Tentative/Point should override IdentifyElementsOnDynamicReset</remarks>
        protected internal virtual UsesDragSelect AllowDragSelect()
            {
            return UsesDragSelect.None;
            }

        /// <summary>Returns whether DragSelect was used to identify elements.</summary>
        /// <returns>See <see cref="Bentley.DgnPlatformNET.DgnElementSetTool.UsesDragSelect"/></returns>
        protected internal virtual unsafe UsesDragSelect IsDragSelectActive()
            {
            // The native value is cast to UsesDragSelect, so Box = 0, Line = 1 and None = 2 must
            // match the native enum. None means no drag select was used.
            UsesDragSelect status = (UsesDragSelect) DgnElementSetToolNativeProxy.IsDragSelectActive((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Called to modify an element, implementing the "OnElementModify" method of the <see cref="Bentley.DgnPlatformNET.IModifyElement"/> interface.</summary>
        /// <returns>SUCCESS or ERROR</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        public abstract StatusInt OnElementModify(Bentley.DgnPlatformNET.Elements.Element element);

        /// <summary> Constructs a <see cref="Bentley.DgnPlatformNET.DgnElementSetTool"/> with toolId.</summary>
        /// <param name="toolId">id of tool to instantiate (use negative toolids for tools defined in .Net assemblies).</param>
        /// <param name="promptID">id of the tool's prompt.</param>
        public unsafe DgnElementSetTool(int toolId, int promptID) : base(toolId, promptID)
            {
            // Stays true until construction completes. If anything below throws, the finally block
            // disposes the partly built tool.
            bool fail = true;
            try
                {
                // Raw unmanaged memory for the native proxy. Create builds the proxy in place and
                // links it back to this managed object.
                DgnElementSetToolNativeProxy* proxy = (DgnElementSetToolNativeProxy*)Bentley.Interop.MicroStationDGN.BeMemory.Alloc((ulong)sizeof(DgnElementSetToolNativeProxy));
                // Set only after Create returns. If Create throws, the raw block is freed in the
                // finally block so it does not leak.
                bool success = false;
                DgnElementSetToolNativeProxy* nativepointer;
                try
                    {
                    // If allocation returned null, no proxy is created and a null native pointer
                    // goes on to Initialize.
                    if (proxy != null)
                        {
                        nativepointer = DgnElementSetToolNativeProxy.Create (proxy, this);
                        success = true;
                        }
                    else
                        {
                        nativepointer = null;
                        success = true;
                        }
                    }
                finally
                    {
                    // The block must be freed with the same size it was allocated with.
                    if (!success)
                        Bentley.Interop.MicroStationDGN.BeMemory.Free((void*)proxy, (ulong)sizeof(DgnElementSetToolNativeProxy));
                    }

                // Binds the native proxy to the base tool. From here on the native side owns the
                // proxy memory, so it is not freed here.
                Initialize((Bentley.DgnPlatform.DgnTool*)nativepointer);
                // Keeps this object alive until Initialize has finished with the pointer that
                // refers back to it.
                GC.KeepAlive(this);
                fail = false;
                }
            finally
                {
                // Releases whatever the base already holds when construction failed partway
                // through.
                if (fail)
                    base.Dispose(true);
                }
            }

        /// <summary> Constructs a <see cref="Bentley.DgnPlatformNET.DgnElementSetTool"/>.</summary>
        public unsafe DgnElementSetTool() : base(0, 0)
            {
            // The parameterless form follows the same sequence as the constructor above, with tool
            // id 0 and prompt id 0.
            bool fail = true;
            try
                {
                // The proxy is allocated, then created in place and linked back to this object.
                DgnElementSetToolNativeProxy* proxy = (DgnElementSetToolNativeProxy*)Bentley.Interop.MicroStationDGN.BeMemory.Alloc((ulong)sizeof(DgnElementSetToolNativeProxy));
                bool success = false;
                DgnElementSetToolNativeProxy* nativepointer;
                try
                    {
                    // A null allocation gives a null native pointer rather than an exception.
                    if (proxy != null)
                        {
                        nativepointer = DgnElementSetToolNativeProxy.Create (proxy, this);
                        success = true;
                        }
                    else
                        {
                        nativepointer = null;
                        success = true;
                        }
                    }
                finally
                    {
                    // Frees the raw block only when Create threw.
                    if (!success)
                        Bentley.Interop.MicroStationDGN.BeMemory.Free((void*)proxy, (ulong)sizeof(DgnElementSetToolNativeProxy));
                    }

                // The native side takes ownership of the proxy here.
                Initialize((Bentley.DgnPlatform.DgnTool*)nativepointer);
                GC.KeepAlive(this);
                fail = false;
                }
            finally
                {
                // Releases base resources if anything above threw.
                if (fail)
                    base.Dispose(true);
                }
            }


        /// <summary>Output common error messages for this operation.</summary>
        /// <param name="msg"></param>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        public static void OutputErrorMessage(ErrorNums msg)
            {
            // The managed code is cast directly to the native ErrorNums, so each value below must
            // stay equal to its native counterpart.
            DgnElementSetToolNativeProxy.OutputErrorMessage((DgnElementSetToolNativeProxy.ErrorNums) msg);
            }

        /// <summary>ErrorNums used by OutputErrorMessage function</summary>
        public enum ErrorNums
            {
            /// <summary>
            /// These numbers are native message identifiers. Values that are not listed here are
            /// passed through the cast unchanged.
            /// </summary>
            NoFence = 68,
            NoFenceElements = 122,
            NoFenceELementsOutside = 250,
            NoSelectionSetElements = 85,
            NoSupportedElementTypes = 609
            };
        }

    /// <summary>
    /// Static wrapper over the solid modelling kernel session. It holds no state of its own.
    /// </summary>
    public class PSolidKernelManagerNET
        {
        public static void StartSession()
            {
            // Start the session before any solid kernel entity is processed.
            DgnPlatformNative.ParaSolidHandler.ParasolidHandler.StartSession();
            }

        public static void StopSession()
            {
            // Stop the session only after all work with the kernel is finished. Each StartSession
            // should be matched by one StopSession.
            DgnPlatformNative.ParaSolidHandler.ParasolidHandler.StopSession();
            }
        }

    /// <summary>
    /// Abstract tool for manipulating element graphics from a DgnElementSetTool.
    /// </summary>
    public abstract class ElementGraphicsTool : DgnElementSetTool
        {
        /// <summary>Called after each element is identified to build a list of geometric entities.</summary>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal unsafe BentleyStatus GetElementGraphicsCache (Elements.Element element, ref IntPtr[] geomCache)
            {
            // geomCache is passed by ref, so the native side may replace the caller's array.
            // Entries are raw native pointers.
            BentleyStatus status = ElementGraphicsToolNativeProxy.GetElementGraphicsCache((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool(), element, ref geomCache);
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Returns the number of geometric entities in the list returned by GetElementGraphicsCache.</summary>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal unsafe UInt64 GetElementGraphicsCacheCount (Elements.Element element)
            {
            // Counts the entries GetElementGraphicsCache would produce for the same element. It
            // can be used to size or check the cache before processing.
            ulong count = ElementGraphicsToolNativeProxy.GetElementGraphicsCacheCount((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool(), element);
            GC.KeepAlive(this);
            return count;
            }

        /// <summary>Determine if an element is missing geometry prior to attempting to collect coomplex shapes.</summary>
        /// <returns>true if element is guranteed to return no geometry.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal unsafe bool IsGeometryMissing (Elements.Element element)
            {
            // A true result means the element is certain to give no geometry, so collection can
            // skip it.
            bool status = ElementGraphicsToolNativeProxy.IsGeometryMissing((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool(), element);
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Override to define processing done on each element identified from element set source, typically calls one of the methods that collects complex shapes.</summary>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe void DoCollectElementGraphics (Elements.Element element)
            {
            // The default collects through the native proxy. Overrides usually call one of the
            // Collect methods.
            ElementGraphicsToolNativeProxy.DoCollectElementGraphics((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool(), element);
            GC.KeepAlive(this);
            }

        /// <summary>To override the default <see cref="Bentley.DgnPlatformNET.SolidKernelEntity"/> processing.</summary>
        /// <returns>SUCCESS to continue processing element, otherwise ERROR</returns>
        protected internal virtual unsafe BentleyStatus OnProcessSolidKernelEntity(ref SolidKernelEntity geomPtr, DisplayPath path)
            {
            // geomPtr is passed by ref so an override or the native default can replace the
            // entity. Returning ERROR stops processing of this element.
            BentleyStatus status = ElementGraphicsToolNativeProxy.OnProcessSolidKernelEntity((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool(), ref geomPtr, path);
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>To override the default <see cref="Bentley.GeometryNET.SolidPrimitive"/> processing.</summary>
        /// <returns>SUCCESS to continue processing element, otherwise ERROR</returns>
        /// <remarks> Solid primitives are not parameterized! If you have a cone with different top and bottom radius that needs to stroked with <see cref="Bentley.DgnPlatformNET.Elements.IndexedIsoline"/> curves, it needs to convert the solid primitive to <see cref="Bentley.GeometryNET.MSBsplineSurface"/>.</remarks>
        protected internal virtual unsafe BentleyStatus OnProcessSolidPrimitive(ref Bentley.GeometryNET.SolidPrimitive geomPtr, DisplayPath path)
            {
            // Passed by ref so a processed primitive, for example one converted to a surface, can
            // be handed back.
            BentleyStatus status = ElementGraphicsToolNativeProxy.OnProcessSolidPrimitive((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool(), ref geomPtr, path);
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>To override the default <see cref="Bentley.GeometryNET.MSBsplineSurface"/> processing.</summary>
        /// <returns>SUCCESS to continue processing element, otherwise ERROR</returns>
        /// <remarks>MSBsplineSurface objects use MSBsplineSurfacePtr, which does not use NativePointer (the same object can be displayed in multiple ways).</remarks>
        protected internal virtual unsafe BentleyStatus OnProcessBsplineSurface (ref Bentley.GeometryNET.MSBsplineSurface geomPtr, DisplayPath path)
            {
            // Passed by ref so the surface can be replaced. Returning ERROR stops processing of
            // the element.
            BentleyStatus status = ElementGraphicsToolNativeProxy.OnProcessBsplineSurface((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool(), ref geomPtr, path);
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>To override the default <see cref="Bentley.GeometryNET.PolyfaceHeader"/> processing.</summary>
        /// <returns>SUCCESS to continue processing element, otherwise ERROR</returns>
        /// <remarks>Complex elements with symbology changes are split into multiple IPolyfaceConstruction objects, so ElementGraphicsTool only processes a single symbology.</remarks>
        protected internal virtual unsafe BentleyStatus OnProcessPolyface (ref Bentley.GeometryNET.PolyfaceHeader geomPtr, DisplayPath path)
            {
            // Each polyface carries a single symbology. Complex elements with symbology changes
            // arrive as several calls.
            BentleyStatus status = ElementGraphicsToolNativeProxy.OnProcessPolyface((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool(), ref geomPtr, path);
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>To override the default <see cref="Bentley.GeometryNET.CurveVector"/> processing.</summary>
        /// <returns>SUCCESS to continue processing element, otherwise ERROR</returns>
        /// <remarks>CurveVector objects use CurveVectorPtr, which does not use NativePointer (the same object can be displayed in multiple ways).</remarks>
        protected internal virtual unsafe BentleyStatus  OnProcessCurveVector (ref Bentley.GeometryNET.CurveVector geomPtr, DisplayPath path)
            {
            // Passed by ref so the curve vector can be replaced. Returning ERROR stops processing
            // of the element.
            BentleyStatus status = ElementGraphicsToolNativeProxy.OnProcessCurveVector((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool(), ref geomPtr, path);
            GC.KeepAlive(this);
            return status;
            }

        /// <inheritdoc/>
        protected internal override unsafe Elements.Element BuildLocateAgenda (HitPath path, DgnButtonEvent ev)
            {
            // The graphics proxy builds the agenda, so elements located here can be checked
            // against the operation before they are accepted.
            Elements.Element element = ElementGraphicsToolNativeProxy.BuildLocateAgenda((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool(), path, ev);
            GC.KeepAlive(this);
            return element;
            }

        /// <summary>Override to define whether an element is valid for the graphics extraction/modification operation.</summary>
        /// <returns>false to reject element.</returns>
        /// <remarks>Actual element gets re-evaluated for every complex shape encountered, but the default implementation only checks the top level element. For example, "element self" might initially be a CellHeader but once OnProcessSolidKernelEntity or OnProcessCurveVector gets a shape it would be an Element. </remarks>
        /// <param name="element">element to test</param>
        /// <param name="path">HitPath associated with locate.</param>
        /// <param name="cantAcceptReason"> string explaining why the tool can't accept the element.</param>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe bool IsElementValidForOperation(Bentley.DgnPlatformNET.Elements.Element element, HitPath path, out string cantAcceptReason)
            {
            // cantAcceptReason is always assigned by the out parameter. It holds the text shown
            // when false rejects the element.
            bool status = ElementGraphicsToolNativeProxy.IsElementValidForOperation((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool(), element, path, out cantAcceptReason);
            GC.KeepAlive(this);
            return status;
            }

        /// <inheritdoc/>
        protected internal override unsafe bool OnPostLocate(HitPath path, out string cantAcceptReason)
            {
            // The located path is validated through the graphics proxy, and rejection comes with a
            // reason string.
            bool status = ElementGraphicsToolNativeProxy.OnPostLocate((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool(), path, out cantAcceptReason);
            GC.KeepAlive(this);
            return status;
            }

        /// <inheritdoc/>
        protected internal override unsafe bool FilterAgendaEntries()
            {
            // Returns true when filtering has left the agenda empty.
            bool status = ElementGraphicsToolNativeProxy.FilterAgendaEntries((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool());
            GC.KeepAlive(this);
            return status;
            }

        /// <inheritdoc/>
        protected internal override unsafe void OnCleanup()
            {
            // Releases the per-operation graphics state held by the native proxy.
            ElementGraphicsToolNativeProxy.OnCleanup((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool());
            GC.KeepAlive(this);
            }

        /// <inheritdoc/>
        protected internal override unsafe bool OnDataButton (DgnButtonEvent ev)
            {
            // Returns true when the data button was handled.
            bool status = ElementGraphicsToolNativeProxy.OnDataButton((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool(), ev);
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Called to build element graphics list to process for each element... Scans the list calling the <see cref="Bentley.DgnPlatformNET.ElementGraphicsTool.OnProcessCurveVector"/> & <see cref="Bentley.DgnPlatformNET.ElementGraphicsTool.OnProcessSolidKernelEntity"/> functions.</summary>
        /// <returns>true for success and false to abort processing more elements, element Id's are cached in CurvesCache in case need status parsing after return.</returns>
        /// <remarks>CurveVectors and MSBsplineSurfaces do not create <see cref="Bentley.GeometryNET.CurveVector"/> or <see cref="Bentley.GeometryNET.MSBsplineSurface"/> objects. There is only one object regardless to how the CurveVectors or MSBsplineSurfaces are displayed to the user (<see cref="Bentley.DgnPlatformNET.ICurvePathQuery"/> and locate objects).</remarks>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe bool CollectCurves()
            {
            // A false result aborts processing of any remaining elements.
            bool status = ElementGraphicsToolNativeProxy.CollectCurves((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool());
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Called to build element graphics list to process for each element... Scans the list calling the collect method if implemented.</summary>
        /// <returns>true for success and false to abort processing more elements, element Id's are cached in SurfacesCache in case need status parsing after return.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe bool CollectSurfaces()
            {
            // A false result aborts processing of any remaining elements.
            bool status = ElementGraphicsToolNativeProxy.CollectSurfaces((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool());
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Called to build element graphics list to process for each element... Scans the list calling the collect method if implemented.</summary>
        /// <returns>true for success and false to abort processing more elements, element Id's are cached in SolidsCache in case need status parsing after return.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe bool CollectSolids()
            {
            // A false result aborts processing of any remaining elements.
            bool status = ElementGraphicsToolNativeProxy.CollectSolids((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool());
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Called to build text boundary list to process for each <see cref="Bentley.DgnPlatformNET.Elements.TextElement"/> element... Scans the textCache list calling the text boundary method if implemented.</summary>
        /// <returns>true for success and false to abort processing more elements, element Id's are cached in TextCache in case need status parsing after return.</returns>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe bool CollectTextBoundaries()
            {
            // Only text elements contribute boundaries. A false result aborts the remaining
            // elements.
            bool status = ElementGraphicsToolNativeProxy.CollectTextBoundaries((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool());
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Called to build element graphics list to process for each <see cref="Bentley.DgnPlatformNET.Elements.ComplexComponentElement"/> element.. Scans the list calling the collect method if implemented.</summary>
        /// <returns>true for success and false to abort processing more elements, element Id's are cached in ComplexComponentsCache in case need status parsing after return.</returns>
        /// <remarks>Identified at top level rather than surface/curves because cache should be built with <see cref="Bentley.DgnPlatformNET.Elements.ComplexComponentElement"/> form to do things like extract a reference's main display (true) or data (false).</remarks>
        /// <ingroup TOOLSGROUP_ElementSet</ingroup>
        protected internal virtual unsafe bool CollectComplexComponents()
            {
            // Collects at the top level, in complex component form, rather than per curve or
            // surface.
            bool status = ElementGraphicsToolNativeProxy.CollectComplexComponents((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool());
            GC.KeepAlive(this);
            return status;
            }

        /// <summary>Returns the <see cref="Bentley.DgnPlatformNET.DrawPurpose"/> of the cache creation.</summary>
        /// <returns>
        /// The <see cref="Bentley.DgnPlatformNET.DrawPurpose"/> value indicates what the <see cref="Bentley.DgnPlatformNET.ViewContext"/> is to be used for (color table mapping, shape hiliting, update, eyedropping, etc).
        /// </returns>
        /// <remarks>Tools use this to filter by <see cref="Bentley.DgnPlatformNET.DrawPurpose"/>.PickByViewManager, <see cref="Bentley.DgnPlatformNET.DrawPurpose"/>.PickByClipReference, <see cref="Bentley.DgnPlatformNET.DrawPurpose"/>.PickByClipVolume respectively since the resulting curveVector, surface, or solids could be in a different coordinate space (post all transforms).</remarks>
        protected internal virtual unsafe DrawPurpose GetCollectDrawPurpose ()
            {
            // The collected geometry may be in a different coordinate space depending on this
            // purpose, after all transforms are applied.
            DrawPurpose purpose = ElementGraphicsToolNativeProxy.GetCollectDrawPurpose((ElementGraphicsToolNativeProxy*)GetNativeElementGraphicsTool());
            GC.KeepAlive(this);
            return purpose;
            }

        /// <inheritdoc/>
        protected internal override unsafe int    GetAdditionalLocateNumRequired()
            {
            // Goes through the element-set proxy pointer rather than the graphics proxy, so the
            // result is the same as the base count.
            int status = (int)DgnElementSetToolNativeProxy.GetAdditionalLocateNumRequired((DgnElementSetToolNativeProxy*)GetNativeDgnElementSetToolP());
            GC.KeepAlive(this);
            return status;
            }

        /// <summary> Constructs an <see cref="Bentley.DgnPlatformNET.ElementGraphicsTool"/> with toolId.</summary>
        /// <param name="toolId">id of tool to instantiate (use negative toolids for tools defined in .Net assemblies).</param>
        /// <param name="promptID">id of the tool's prompt.</param>
        protected unsafe ElementGraphicsTool(int toolId, int promptID) : base(toolId, promptID)
            {
            // The base constructor has already run with the same ids. This builds a second,
            // graphics-specific proxy and initializes the tool with it.
            bool fail = true;
            try
                {
                // The raw block is sized for the graphics proxy, not the element-set proxy.
                ElementGraphicsToolNativeProxy* proxy = (ElementGraphicsToolNativeProxy*)Bentley.Interop.MicroStationDGN.BeMemory.Alloc((ulong)sizeof(ElementGraphicsToolNativeProxy));
                bool success = false;
                ElementGraphicsToolNativeProxy* nativepointer;
                try
                    {
                    // A null allocation passes a null native pointer on to Initialize.
                    if (proxy != null)
                        {
                        nativepointer = ElementGraphicsToolNativeProxy.Create (proxy, this);
                        success = true;
                        }
                    else
                        {
                        nativepointer = null;
                        success = true;
                        }
                    }
                finally
                    {
                    // Frees the block only if Create threw, using the same size it was allocated
                    // with.
                    if (!success)
                        Bentley.Interop.MicroStationDGN.BeMemory.Free((void*)proxy, (ulong)sizeof(ElementGraphicsToolNativeProxy));
                    }

                // The native side takes ownership of the graphics proxy from here on.
                Initialize((Bentley.DgnPlatform.DgnTool*)nativepointer);
                GC.KeepAlive(this);
                fail = false;
                }
            finally
                {
                // Disposes the tool when construction throws partway through.
                if (fail)
                    base.Dispose(true);
                }
            }

        /// <summary> Constructs an <see cref="Bentley.DgnPlatformNET.ElementGraphicsTool"/>.</summary>
        protected unsafe ElementGraphicsTool()
            {
            // Same sequence as the constructor above. The implicit base() call has already
            // initialized with an element-set proxy before this runs.
            bool initialized = false;
            try
                {
                ElementGraphicsToolNativeProxy* memory = (ElementGraphicsToolNativeProxy*)Bentley.Interop.MicroStationDGN.BeMemory.Alloc((ulong)sizeof(ElementGraphicsToolNativeProxy));
                bool created = false;
                // Stays null when allocation fails, so Initialize then receives null.
                ElementGraphicsToolNativeProxy* native = null;
                try
                    {
                    if (memory != null)
                        native = ElementGraphicsToolNativeProxy.Create (memory, this);
                    // Set once Create has returned, or at once when there is no memory. Only an
                    // exception from Create leaves it false.
                    created = true;
                    }
                finally
                    {
                    // Frees the raw block only when Create threw.
                    if (!created)
                        Bentley.Interop.MicroStationDGN.BeMemory.Free((void*)memory, (ulong)sizeof(ElementGraphicsToolNativeProxy));
                    }

                // Binds the graphics proxy, and the native side owns it from here.
                Initialize((Bentley.DgnPlatform.DgnTool*)native);
                GC.KeepAlive(this);
                initialized = true;
                }
            finally
                {
                // Releases base resources if any step above threw.
                if (!initialized)
                    base.Dispose(true);
                }
            }
        }
    }
