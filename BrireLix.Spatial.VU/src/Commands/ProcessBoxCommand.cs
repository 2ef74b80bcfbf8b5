/*
 * Abstract base for commands that act on a rectangle dragged with the left mouse button. Startup
 * swaps in the box cursor, shows the prompt and subscribes the rubber-band drawing to the
 * manager's dynamics event; cleanup undoes both. With no button held the start corner follows the
 * mouse. During a left drag the end corner follows it and the dynamics are redrawn. On release the
 * subclass's Process gets both world corners before the command ends. ResetHiddenCommand is a
 * separate one-shot command that makes hidden geometries visible again.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public abstract class ProcessBoxCommand : CommandHandlerBase
    {
        private Brush _selectBoxBrush = new SolidBrush(Color.FromArgb(128, Color.DarkGray));
        /// <summary>
        /// This is the default cursor, loaded from resources relative to SelectBoxCommand.
        /// Subclasses can replace it through Cursor before startup reads it.
        /// </summary>
        private Cursor _cursor = new Cursor(typeof(SelectBoxCommand), "SelectBox.cur");
        private SPoint3D _initialLocation, _finalLocation;
        private Cursor _oldCursor;

        public ProcessBoxCommand() { }

        public Cursor Cursor
        {
            get { return _cursor; }
            set { _cursor = value; }
        }

        private Cursor GetCursor()
        {
            return Cursor;
        }

        /// <summary>
        /// The prompt is shown at startup, so subclasses must set it before then.
        /// </summary>
        private string _prompt = Strings.SelectGeometriesWithBoxText_aspx;
        public string Prompt
        {
            get { return _prompt; }
            set { _prompt = value; }
        }

        /// <summary>
        /// Draws the box in screen space from the two world corners; the corners are ordered so
        /// the width and height are never negative.
        /// </summary>
        private void _CommandHandlerBase_DrawDynamics(SpatialVUScene onScene, Graphics graphics)
        {
            if (graphics != null)
            {
                // Corners mapped to (200, 50) and (80, 120) give a rectangle from (80, 50) to
                // (200, 120), 120 wide and 70 high, whichever way the user dragged.
                var p1 = onScene.WorldCoordsToScreenF(_initialLocation);
                var p2 = onScene.WorldCoordsToScreenF(_finalLocation);
                var rect = RectangleF.FromLTRB(System.Math.Min(p1.X, p2.X), System.Math.Min(p1.Y, p2.Y), System.Math.Max(p1.X, p2.X), System.Math.Max(p1.Y, p2.Y));
                graphics.FillRectangle(_selectBoxBrush, rect);
                using (var pen = new Pen(Color.Black, 2))
                {
                    graphics.DrawRectangle(pen, rect.Left, rect.Top, rect.Width, rect.Height);
                }
            }
        }

        public abstract override string Name { get; }

        protected override void OnStartup()
        {
            _oldCursor = Manager.Cursor;
            Manager.Cursor = GetCursor();
            Manager.Prompt(Prompt);
            // Startup and cleanup must stay paired, or the handler stays attached to the manager
            // after the command ends.
            Manager.DrawDynamics += _CommandHandlerBase_DrawDynamics;
        }

        protected override void OnCleanup()
        {
            Manager.Cursor = _oldCursor;
            Manager.DrawDynamics -= _CommandHandlerBase_DrawDynamics;
        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                _initialLocation = Manager.MouseWorldLocation();
                // Start and end coincide at the press, so a click with no movement gives a
                // zero-sized box.
                _finalLocation = _initialLocation;
            }
        }

        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                _finalLocation = Manager.MouseWorldLocation();
                Manager.RefreshDynamics(null);
            }
            else
            {
                // With no button held, the start corner keeps following the mouse.
                _initialLocation = Manager.MouseWorldLocation();
            }
        }

        /// <summary>
        /// Called once per left release with the start and end world corners. Subclasses do their
        /// work here and need not end the command themselves.
        /// </summary>
        public abstract void Process(SPoint3D p1, SPoint3D p2);

        protected override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                try
                {
                    if (Manager == null)
                    {
                        FireOnEnded();
                        return;
                    }
                    // FireOnEnded in the finally block ends the command even if Process throws;
                    // the exception still propagates.
                    Process(_initialLocation, _finalLocation);
                }
                finally
                {
                    FireOnEnded();
                }
            }
        }
    }

	public class ResetHiddenCommand : CommandHandlerBase
	{
		public ResetHiddenCommand() { }

        public override string Name => "ResetHidden_aspx";

        /// <summary>
        /// For each layer, nested ones included, a layer with thematics reloads its source and any
        /// other layer marks all its geometries visible. The scenes are then refreshed under a wait
        /// cursor and the command ends.
        /// </summary>
        protected override void OnStartup()
        {
            using (var wait = new WaitCursor(Manager.FocusedScene))
            {
                foreach (var layer in Manager.LayerSet.ItemsPlusDescendents)
                {
                    if (layer.HasThematics())
                    {
                        layer.RefreshSource();
                    }
                    else
                    {
                        foreach (var geometry in layer.AllGeometries)
                        {
                            geometry.Visible = true;
                        }
                    }
                }
                Manager.RefreshScenes();
            }
            FireOnEnded();
        }
    }
}
