/*
 * Fills the geometry list window with the current selection each time it runs. The layer tree
 * control given to the constructor is handed only to a newly created frmGeometryList. On every run
 * the window gets the Manager again, reloads the selected geometries, and is then shown if hidden
 * or activated if already visible.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms.Draw;

namespace BrireLix.Spatial.Controls.Commands
{
    public class ShowSelectedCommand : CommandHandlerBase
    {
        public override string Name
        {
            get
            {
                return "ShowSelected";
            }
        }

        ucLayerSet _TreeLayerControl;

        public ShowSelectedCommand(ucLayerSet treeLayerControl)
        {
             _TreeLayerControl=treeLayerControl;      
        }

        /// <summary>
        /// Holds the last window used; each run looks it up again among the open forms.
        /// </summary>
        frmGeometryList form;
        protected override void OnStartup()
        {
            form = null;
            foreach (Form f in Application.OpenForms)
            {
                if (f is frmGeometryList)
                {
                    form = f as frmGeometryList;
                    break;
                }
            }
            if (form == null)
            {
                form = new frmGeometryList();
                form.TreeLayerControl = _TreeLayerControl;
            }
            form.Manager = Manager;
            form.LoadSelectedGeometries();
            if (!form.Visible)
                form.Show(Manager.ActiveScene);
            else
                form.Activate();

        }
    }
}
