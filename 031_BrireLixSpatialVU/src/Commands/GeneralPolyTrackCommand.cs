using System;

namespace BrireLix.Spatial.VU.Commands
{
    /// <summary>
    /// Tracks a polyline with the mouse and hands the result to Completed on double-click.
    /// </summary>
    public class GeneralPolyTrackCommand : DrawCommandBase
    {
        public GeneralPolyTrackCommand(SceneManager mgr, bool fill, string prompt, LineStringZ initial = null)
            : base()
        {
            Manager = mgr;
            Manager.TrackedLineString = initial ?? new LineStringZ();

            Manager.TrackingLineStringActive = true;
            Manager.FillTrackLineString = fill;
            Manager.Prompt(prompt);
        }

        public Action<Geometry> Completed { get; set; }

        public override string Name
        {
            get { return "General Poly Track"; }
        }

        /// <summary>
        /// Startup replaces the constructor's initial line and fill flag with an empty, filled
        /// track and a fixed prompt.
        /// </summary>
        protected override void OnStartup()
        {
            Manager.TrackedLineString = new LineStringZ();

            Manager.TrackingLineStringActive = true;
            Manager.FillTrackLineString = true;
            Manager.Prompt("Click mouse to lay loop marker tick for start.  Left-double click at end point.");
        }

        protected override void OnCleanup()
        {
            Manager.TrackingLineStringActive = false;
        }

        protected override void OnMouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The double-click's own trailing vertex is dropped by GetTrackedLinestring.
            var line = GetTrackedLinestring();
            if (Completed != null)
                Completed(line);
            FireOnEnded();
        }

    }
}
