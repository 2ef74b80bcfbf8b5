/*
 * Edits one geometry passed to the constructor: OnStartup records a Modified undo row for it and
 * makes it the manager's edit geometry. Left clicks that hook the geometry keep the command
 * running. A left click anywhere else, or with no edit geometry, clears the edit geometry, ends
 * the command and clears the manager's current command. OnCleanup restores the cursor saved at
 * startup and clears the edit geometry again.
 */
using System.Windows.Forms;

using BrireLix.Spatial;

namespace BrireLix.Spatial.VU.Commands
{
    public class EditGeometryCommand : CommandHandlerBase
    {
        private Cursor _cursor;
        private Cursor _editCursor = new Cursor(typeof(BrireLix.Spatial.VU.SpatialVUScene), "CursorPan.cur");

        private Geometry _editGeometry;


        public EditGeometryCommand(Geometry geo)
            : base()
        {
            _editGeometry = geo;
        }

        public override string Name
        {
            get { return "Edit Geometry"; }
        }

        protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {		// Left Mouse Btn to perform defined action.

                var hookList = new HookList();
                var geo = Manager.EditGeometry;

                if (geo != null)
                {
                    // The geometry is visible only while the hook test runs and is hidden again on
                    // both outcomes.
                    geo.Visible = true;

                    if (Manager.ActiveScene.Hook(geo, hookList))
                    {
                        geo.Visible = false;
                        return;
                    }
                    geo.Visible = false;
                }

                Manager.SetEditGeometry(null);
                FireOnEnded();
                Manager.CurrentCommand = null;
            }
        }

        protected override void OnStartup()
        {
            _cursor = Manager.Cursor;
            Manager.Cursor = _editCursor;
            Manager.SetUndoRow(UndoItem.State.Modified, _editGeometry, "Modified");
            Manager.SetEditGeometry(_editGeometry);
            Manager.Prompt("Drag hot points to modify the selected geometry.");
        }

        protected override void OnCleanup()
        {
            Manager.AllowSaveState = true;
            Manager.Cursor = _cursor;
            Manager.SetEditGeometry(null);
        }
    }
}
