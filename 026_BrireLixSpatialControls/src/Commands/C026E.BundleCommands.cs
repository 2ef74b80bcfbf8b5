/*
 * C026E: the plain copies of the four commands that stand only in the bundle Commands/ShowPaletteCommand.cs (left out: its
 * other classes are built from their own files), as U026 did for ViewLayerDataCommand.cs. Texts as in the bundle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Scene;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Passes the active scene to frmColours.ShowColours and then ends; how the palette appears is
    /// decided by that call.
    /// </summary>
    public class ShowPaletteCommand : CommandHandlerBase
    {
        /// <summary>
        /// Display name of the command. Some geometry commands below also pass Name to SetUndoRows
        /// as the undo label.
        /// </summary>
        public override string Name
        {
            get { return "Show Palette"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            frmColours.ShowColours(Manager.ActiveScene);

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }

    /// <summary>
    /// Opens a statistics window for the current layer, looking up an existing one in a static
    /// dictionary shared by every StatsCommand instance.
    /// </summary>
    public class StatsCommand : CommandHandlerBase
    {
        /// <summary>
        /// Looked up by layer before a new window is made. The FormClosed handler below removes the
        /// entry for the closing window's layer.
        /// </summary>
        static Dictionary<Layer, frmLayerStats> statsForms = new Dictionary<Layer, frmLayerStats>();
        public override string Name
        {
            get
            {
                return "Statistics";
            }
        }

        #region CommandHandlerBase
        protected override void OnStartup()
        {
            // Uses the manager's current layer. With none selected, the user is asked to pick one
            // and nothing opens.
            Layer layer = Manager.CurrentLayer;

            if (layer != null)
            {

                if (!statsForms.TryGetValue(layer, out frmLayerStats frmLayerStats))
                {
                    frmLayerStats = new frmLayerStats() { Layer = layer };

                    // The handler reads the layer back from the closing form itself, so it removes
                    // the entry for whatever Layer that form holds when it closes.
                    frmLayerStats.FormClosed += (s, ee) =>
                    {
                        statsForms.Remove((s as frmLayerStats).Layer);
                    };
                    // Shown modeless with the active scene as owner, so this command ends without
                    // waiting for the window to close.
                    frmLayerStats.Show(Manager.ActiveScene);
                }
                else
                {
                    frmLayerStats.Activate();
                }
            }
            else
            {
                MessageBox.Show("Please select a layer");
            }
            FireOnEnded();
        }
        #endregion
    }

    /// <summary>
    /// Opens or reuses the single XML browser window. Unlike the other window commands, its owner
    /// is the focused scene rather than the active one.
    /// </summary>
    public class XmlBrowserCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "XmlBrowser"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            // An exception while finding, creating or showing the window is reported to the user
            // in a message box.
            try
            {

                BrireLix.Spatial.Controls.Xml.dxXmlBrowser frm = null;

                foreach (object o in Application.OpenForms)
                {
                    if (o is BrireLix.Spatial.Controls.Xml.dxXmlBrowser)
                    {
                        frm = o as BrireLix.Spatial.Controls.Xml.dxXmlBrowser;
                        break;
                    }
                }

                if (frm == null)
                {
                    frm = new BrireLix.Spatial.Controls.Xml.dxXmlBrowser();

                    frm.Manager = this.Manager;

                    frm.Show(Manager.FocusedScene);
                }
                else
                {
                    frm.Visible = true;
                    frm.Activate();
                }
                FireOnEnded();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to show Xml Browser: " + ex.Message);
            }
        }

        #endregion CommandHandlerBase
    }

    /// <summary>
    /// Builds a fresh sync dialog with the manager's root LayerSet and shows it modally without an
    /// owner; FireOnEnded runs once it closes.
    /// </summary>
    public class SynchronizeOfflineCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "SynchronizeOffline"; }
        }
        protected override void OnStartup()
        {
            try
            {
                BrireLix.Spatial.Controls.Forms.frmSyncOffline frm = new BrireLix.Spatial.Controls.Forms.frmSyncOffline();
                frm.LayerSet = Manager.LayerSet;

                frm.ShowDialog();

                FireOnEnded();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to synchronize: " + ex.Message);
            }
        }
    }
}
