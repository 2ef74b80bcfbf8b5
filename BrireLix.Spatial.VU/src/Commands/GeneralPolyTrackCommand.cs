/*
 * Tracks a line, filled or not, on the scene manager and hands the result to the Completed
 * callback on a double click. The constructor sets Manager and applies the tracking state at once,
 * and OnStartup applies the same initial line, fill flag and prompt again. OnCleanup switches
 * tracking off.
 */
using System;

namespace BrireLix.Spatial.VU.Commands
{
    public class GeneralPolyTrackCommand : DrawCommandBase
    {
        private readonly bool _fill;
        private readonly string _prompt;
        private readonly LineStringZ _initial;
        public GeneralPolyTrackCommand(SceneManager mgr, bool fill, string prompt, LineStringZ initial = null)
            : base()
        {
            _fill = fill;
            _prompt = prompt;
            _initial = initial;
            Manager = mgr;
            Manager.TrackedLineString = initial ?? new LineStringZ();

            Manager.TrackingLineStringActive = true;
            Manager.FillTrackLineString = fill;
            Manager.Prompt(prompt);
        }

        /// <summary>
        /// Receives the tracked line without its last vertex, as GetTrackedLinestring returns it;
        /// when the callback is null the double click still ends the command.
        /// </summary>
        public Action<Geometry> Completed { get; set; }

        public override string Name
        {
            get { return "General Poly Track"; }
        }

        /// <summary>
        /// Startup applies the constructor's initial line, fill flag and prompt to the track.
        /// </summary>
        protected override void OnStartup()
        {
            // Activating tracking starts an empty line, so the initial line is set after it.
            Manager.TrackingLineStringActive = true;
            Manager.TrackedLineString = _initial ?? new LineStringZ();
            Manager.FillTrackLineString = _fill;
            Manager.Prompt(_prompt);
        }

        protected override void OnCleanup()
        {
            Manager.TrackingLineStringActive = false;
        }

        protected override void OnMouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            var line = GetTrackedLinestring();
            if (Completed != null)
                Completed(line);
            FireOnEnded();
        }

    }
}
