/*
 * Opens a modal properties dialog for a layer. It uses Manager.CurrentLayer, or else the layer of
 * the current theme item. The requested tab and sub-tab names are passed to the form. On OK, the
 * layer's filtered visibility and theme are updated and all scenes are refreshed. The no-layer
 * path, the failure path and the normal path each call FireOnEnded.
 */
using System;
using System.Text;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.Filtering;

namespace BrireLix.Spatial.Presentation.Commands
{
    public class LayerPropertiesCommand : CommandHandlerBase
    {
        public LayerPropertiesCommand() { }

        /// <summary>
        /// Returns the name of the command object
        /// </summary>
        public override string Name
        {
            get { return "LayerProperties"; }
        }

        /// <summary>
        /// Name of leftmost Tab Page to be displayed initially, if any (default=null)
        /// </summary>
        public string TabPageName
        {
            // Must be set before the command starts, because OnStartup reads the backing field
            // only when it builds the form.
            get { return tabPageName; }
            set { tabPageName = value; }
        }

        /// <summary>
        /// Name of Tab Sub Page to be displayed initially, if any (default=null)
        /// </summary>
        public string TabSubPageName
        {
            get { return tabSubPageName; }
            set { tabSubPageName = value; }
        }

        /// <summary>
        /// Both fields default to String.Empty, not null, so the form receives an empty string when
        /// no page is requested.
        /// </summary>
        private string tabPageName    = String.Empty;
        private string tabSubPageName = String.Empty;

        /// <summary>
        /// Main entry point for the LayerPropertiesCommand
        /// </summary>
        protected override void OnStartup()
        {
            Layer layer = Manager.CurrentLayer;
            if (layer == null)
            {
                // If CurrentThemeItem is null, the null-conditional leaves layer null and the "No
                // layer is selected" branch runs.
                layer = Manager.CurrentThemeItem?.Layer;
                if (layer == null)
                {
                    MessageBox.Show("No layer is selected");
                    FireOnEnded();
                    return;
                }
            }

            // The wait cursor covers building and showing the dialog and is released when the
            // using block ends, including after the catch returns.
            using (new WaitCursor())
            {
                try
                {
                    using (var frmdLayerProps = new frmLayerProperties
                    {
                        Layer                = layer,
                        CurrentTabPageName   = tabPageName,
                        CurrentSubTabPageName = tabSubPageName
                    })
                    {
                        // The window title keeps the form's own caption and appends the layer
                        // description after a colon.
                        frmdLayerProps.Text = frmdLayerProps.Text + @": " + layer.Description;

                        // Show as a Dialog
                        if (frmdLayerProps.ShowDialog(Manager.FocusedScene) == DialogResult.OK)
                        {
                            // Only an OK result triggers the visibility update, theme update and
                            // scene refresh.
                            BrireLix.Spatial.VU.Filtering.Manager.UpdateLayerVisibility(layer);

                            // Do a refresh on the screen
                            layer.UpdateTheme();
                            Manager.RefreshScenes();
                        }
                    }
                }
                catch (Exception x)
                {
                    // Walks the whole inner-exception chain and puts one message per line, e.g.
                    // outer "A" wrapping inner "B" gives "A", newline, "B", newline.
                    var sb = new StringBuilder();
                    while (x != null)
                    {
                        sb.Append(x.Message);
                        sb.Append(Environment.NewLine);
                        x = x.InnerException;
                    }

                    MessageBox.Show($"An unexpected exception occurred while showing Layer properties. {sb}");
                    FireOnEnded();
                    return;
                }
            }

            FireOnEnded();
        }
    }
}
