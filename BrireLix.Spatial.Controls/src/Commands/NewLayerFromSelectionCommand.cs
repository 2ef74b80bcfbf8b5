using System;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// 	A command handler for the "NewLayerFromSelection" command.
    /// </summary>
    public class NewLayerFromSelectionCommand : CommandHandlerBase
    {
        /// <summary>
        ///		Initializes a new instance of the <see cref = "NewLayerFromSelectionCommand" /> class.
        /// </summary>
        public NewLayerFromSelectionCommand() : base()
        {
        }

        /// <summary>
        ///		Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "Selection To New Layer"; }
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {
            // The work is done by the layer operations object; the command just triggers it and
            // ends.
            LayerOperationsFactory.GetLayerOperations(Manager).NewLayerFromSelection();

            FireOnEnded();
        }
    }
}
