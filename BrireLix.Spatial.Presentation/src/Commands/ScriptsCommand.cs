/*
 * Opens the scripts editor window, or brings an open one to the front. For a new form, it finds
 * the dxSpatialScene that contains the focused, active or first scene. It then fills the form with
 * that scene's script items, bar manager category names, script languages and ribbon page
 * captions, plus the manager's read-only flag. Closing the form restores the selection command in
 * move mode. Errors are shown with one level of inner message, followed by FireOnEnded.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Scripting;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Presentation.Commands
{
    public class ScriptsCommand : CommandHandlerBase
    {
        public ScriptsCommand() { }

        public override string Name
        {
            get { return "Scripts"; }
        }
        
        protected override void OnStartup()
        {
            try
            {
                frmScripts scriptForm = null;
                foreach (var o in Application.OpenForms)
                {
                    if (o is frmScripts)
                    {
                        scriptForm = o as frmScripts;
                        break;
                    }
                }
                if (scriptForm == null)
                {
                    // Scene lookup falls back from focused, to active, to the first entry in
                    // SceneList, and then walks up to the enclosing dxSpatialScene.
                    var focusedScene = GetParentScene(Manager.FocusedScene ?? Manager.ActiveScene ?? Manager.SceneList[0]);
                    // The names and languages are copied with ToArray, so categories or pages
                    // added later do not reach an already open form.
                    scriptForm = new frmScripts
                    {
                        ReadOnly   = Manager.IsReadOnly,
                        Scripts    = focusedScene.ScriptItems,
                        Categories = focusedScene.BarManager.Categories.Cast<DevExpress.XtraBars.BarManagerCategory>().Select(x => x.Name).ToArray(),
                        Languages  = focusedScene.ScriptLanguages.ToArray(),
                        Pages      = focusedScene.MainRibbon.Pages.Cast<DevExpress.XtraBars.Ribbon.RibbonPage>().Select(x => x.Text).ToArray()
                    };
                    // This handler reads the Manager property when the form closes, not a value
                    // captured at creation.
                    scriptForm.FormClosed += delegate
                    {
                        Manager.CurrentCommand = Manager.SelectionCommand;
                        Manager.SelectionCommand.MouseMode = MouseMode.Move;
                    };
                    // The owner window is the focused scene or MainScene, which can differ from
                    // the scene the data came from.
                    scriptForm.Show(Manager.FocusedScene ?? Manager.MainScene);
                }
                else
                {
                    scriptForm.Activate();
                }
            }
            catch (Exception x)
            {
                var message = x.Message;
                if (x.InnerException != null)
                {
                    message = message + Environment.NewLine + x.InnerException.Message;
                }
                System.Windows.Forms.MessageBox.Show("There was an error displaying the script form - " + message);
            }
            
            FireOnEnded();
        }

        /// <summary>
        /// Climbs the Parent chain until it reaches a dxSpatialScene, returning the control itself
        /// if it already is one. For a control nested in a scene, the first Parent step returns
        /// that scene. If no such ancestor exists, it throws SpatialVUException.
        /// </summary>
        private static dxSpatialScene GetParentScene(Control control)
        {
            while (!(control is dxSpatialScene))
            {
                if (control == null)
                {
                    throw new SpatialVUException("No parent form was found.");
                }
                control = control.Parent;
            }
            return control as dxSpatialScene;
        }
    }
}
