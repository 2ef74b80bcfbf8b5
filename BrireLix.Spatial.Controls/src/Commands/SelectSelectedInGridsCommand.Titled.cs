using System.Collections.Generic;
using System.Windows.Forms;

using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// 	A command handler for the "SelectSelectedInGrids" command.
    /// </summary>
    public class SelectSelectedInGridsCommand : CommandHandlerBase
    {
        /// <summary>
        ///		Initializes a new instance of the <see cref = "SelectSelectedInGridsCommand" /> class.
        /// </summary>
        public SelectSelectedInGridsCommand() : base()
        {
        }

        /// <summary>
        ///		Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override string Name
        {
            get { return "Select Highlightd in Data Grid"; }
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {
            using (var wc = new WaitCursor(null))
            {
                List<Layer> entries = new List<Layer>();
                foreach (var layer in Manager.ActiveScene.Layers.ItemsPlusDescendents)
                {
                    if (layer.HighlightedCount > 0)
                        entries.Add(layer);
                }

                int entryToOpen = 0;

                // Nothing is highlighted, or the chooser is cancelled: the method returns from
                // inside the using block, so FireOnEnded is called before returning on these paths.
                if (entries.Count == 0)
                {
                    FireOnEnded();
                    return;
                }
                else if (entries.Count > 1)
                {
                    var form =  new frmChooseSource
                    {
                        Entries = entries
                    };

                    if (form.ShowDialog() != DialogResult.OK)
                    {
                        form.Dispose();
                        FireOnEnded();
                        return;
                    }

                    // SelectedIndex indexes into entries, so the list order passed to the chooser
                    // must stay the same.
                    entryToOpen = form.SelectedIndex;
                    form.Dispose();
                }

                var entry = entries[entryToOpen];

                // An existing grid already bound to this layer is reused and brought to the front
                // rather than opening a second one.
                frmGrid frmToClose = null;
                foreach (var form in Application.OpenForms)
                {
                    if (form is frmGrid)
                        if ((form as frmGrid).Layer == entry)
                        {
                            frmToClose = form as frmGrid;
                            break;
                        }
                }

                if (frmToClose == null)
                {
                    var gridForm = new frmGrid();
                    gridForm.Manager = Manager;
                    gridForm.Layer = entry;
                    gridForm.Data = entry.Data;

                    gridForm.Layer = entry;
                    gridForm.Text = "Geometry list: " + entry.Description;

                    gridForm.Show(Manager.ActiveScene);
                    frmToClose = gridForm;
                }
                else
                {
                    frmToClose.TopLevel = true;
                    frmToClose.Activate();
                }

                // Runs for both a new and a reused grid, so the grid rows follow the current
                // highlight.
                frmToClose.SelectFromHighlighted();
            }

            FireOnEnded();
        }

    }
}
