using BrireLix.Spatial.VU.Scene;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace BrireLix.Spatial.VU.Commands
{
    /// <summary>
    /// Takes the highlighted line strings as the lines to split and sets up tracking for picking
    /// the cutting lines.
    /// </summary>
    public class SplitLineStringsCommand : DrawCommandBase
    {
        List<Geometry> gg;
        Cursor currentCursor;
        public SplitLineStringsCommand()
            : base()
        {
        }

        public override string Name
        {
            get { return "Split line strings"; }
        }

        protected override void OnStartup()
        {
            // AutoEnd is turned off so tracking goes on past a single pick.
            AutoEnd = false;
            currentCursor = Manager.Cursor;
            // The list is captured once at startup, so later selection changes do not affect which
            // lines are split.
            gg = Manager.HighlightedGeometries().Where(f => f is LineStringZ).ToList();
            if (gg.Count() == 0)
            {
                MessageBox.Show("You must first select the line strings which are to be split.", "No line strings selected.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FireOnEnded();
                return;
            }
            Initialize();
        }

        private void Initialize()
        {
            Manager.TrackedLineString = new LineStringZ();
            Manager.TrackingLineStringActive = true;
            Manager.FillTrackLineString = false;
            Manager.Prompt("Pick lines to split highlighted line strings.");
        }
        protected override void OnCleanup()
        {
            Manager.TrackingLineStringActive = false;
            Manager.Cursor = currentCursor;
        }
        private bool splitInPlace = false;
        public bool SplitInPlace { get => splitInPlace; set => splitInPlace = value; }


    }
}
