/*
 * Forms the primitive-tool layer, which forwards lifecycle, single-shot and dynamics operations to
 * the native tool returned by GetNativeDgnPrimitiveTool through Module1 entry points. Each
 * forwarding member calls GC.KeepAlive(this) after the native call, so the managed tool cannot be
 * collected while that call is still using it. Derived tools must implement OnRestartTool. They
 * may override the undo, dynamic-frame and dynamics-agenda hooks, whose defaults do nothing or
 * return null.
 */
using System;

namespace Bentley.DgnPlatformNET
    {
    public abstract partial class DgnPrimitiveTool : DgnTool
        {
        protected internal abstract void OnRestartTool();

        protected internal override unsafe void ExitTool()
            {
            global::Module1.dga(GetNativeDgnPrimitiveTool());
            // Placed after the native call so this object stays reachable until that call has
            // returned.
            GC.KeepAlive(this);
            }

        protected internal override unsafe void OnReinitialize()
            {
            global::Module1.dcp(GetNativeDgnPrimitiveTool());
            GC.KeepAlive(this);
            }

        protected internal virtual unsafe bool IsSingleShot()
            {
            // The result goes into a local first so that KeepAlive runs before the method returns.
            bool singleShot = global::Module1.dgb(GetNativeDgnPrimitiveTool());
            GC.KeepAlive(this);
            return singleShot;
            }

        protected internal virtual unsafe bool CheckSingleShot()
            {
            bool singleShot = global::Module1.dgc(GetNativeDgnPrimitiveTool());
            GC.KeepAlive(this);
            return singleShot;
            }

        protected internal virtual void OnUndoPreviousStep()
            {
            }

        protected internal unsafe void EnableUndoPreviousStep()
            {
            global::Module1.dgd(GetNativeDgnPrimitiveTool());
            GC.KeepAlive(this);
            }

        /// <summary>
        /// Asked of the native tool on every read; no value is cached on the managed side.
        /// </summary>
        protected internal unsafe bool DynamicsStarted
            {
            get
                {
                bool started = global::Module1.dge(GetNativeDgnPrimitiveTool());
                GC.KeepAlive(this);
                return started;
                }
            }

        protected internal virtual unsafe void BeginDynamics()
            {
            global::Module1.dgf(GetNativeDgnPrimitiveTool());
            GC.KeepAlive(this);
            }

        protected internal virtual unsafe void EndDynamics()
            {
            global::Module1.dgg(GetNativeDgnPrimitiveTool());
            GC.KeepAlive(this);
            }

        protected internal virtual void OnDynamicFrame(DgnButtonEvent ev)
            {
            }

        /// <summary>
        /// Returns null unless a derived tool overrides it.
        /// </summary>
        protected internal virtual IDrawElementAgenda GetDrawDynamicsTxnChanges()
            {
            return null;
            }
        }
    }
