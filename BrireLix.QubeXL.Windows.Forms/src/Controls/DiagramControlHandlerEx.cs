/*
 * Extends the diagram control's handler with a public method that passes mouse events straight to
 * its inherited zoom behaviour.
 */
using DevExpress.Utils.Gesture;
using DevExpress.XtraDiagram.Base;
using DevExpress.XtraDiagram.Native;
using System.Windows.Forms;

namespace BrireLix.QubeXL.Windows.Forms.Controls
    {
    public class DiagramControlHandlerEx : DiagramControlHandler
        {
        public DiagramControlHandlerEx( DevExpress.XtraDiagram.DiagramControl diagram ) : base( diagram ) {}

        /// <summary>
        /// Passes the event through unchanged, so zoom reacts as the base handler would.
        /// </summary>
        public void PublicDoZoom( MouseEventArgs e ) { DoZoom( e ); }
        }
    }
