using System;
using System.Linq;
using ManagedDgnPlatform;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>Collection of elements that may be independent of a model and may be displayed or undisplayed.</summary>
    /// <ingroup DgnECManaged</ingroup>
    public class ElementAgendaDisplayable : ElementAgenda
        {
        /// <summary>
        /// Hilite the elements in this element agenda.
        /// </summary>
        /// <remarks>
        /// Elements are added to the Hilite set using the same mechanism as other hilite functions, so elements already in the Hilite set are not affected.
        ///</remarks>
        /// <ingroup DgnECManaged</ingroup>
        public unsafe void Hilite()
            {
            // The agenda is handed to native code as a raw pointer, which this object does not
            // keep reachable by itself.
            ManagedElementDisplayUtilities.Hilite((ElementAgendaP)GetElementAgendaP());
                        
             // Keeps this agenda reachable until the native hilite call has returned. Without it
             // the collector could finalize the wrapper mid-call and free the native agenda the
             // pointer refers to.
             GC.KeepAlive(this);
             }

        /// <summary>
        /// Clear the hilite status of the elements in this element agenda.
        /// </summary>
        /// <remarks>
        /// Elements are removed from the Hilite set using the same mechanism as other hilite functions, so elements already not in the Hilite set are not affected.
        /// </remarks>
        /// <ingroup DgnECManaged</ingroup>
        public unsafe void ClearHilite()
            {
            // Elements not currently hilited are left as they are, so calling this twice, or on a
            // fresh agenda, is harmless.
            ManagedElementDisplayUtilities.ClearHilite((ElementAgendaP)GetElementAgendaP());

             // Same reason as in Hilite: the native agenda must outlive the call that uses its
             // pointer.
             GC.KeepAlive(this);
             }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementAgendaDisplayable"/> class.
        /// </summary>
        public ElementAgendaDisplayable()
            {
            }
        }
    }
