using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// 	A command handler for the "MultiIntersection" command.
    /// </summary>
    public class MultiIntersectionCommand : CommandHandlerBase
    {
        /// <summary>
        ///		Initializes a new instance of the <see cref = "MultiIntersectionCommand" /> class.
        /// </summary>
        public MultiIntersectionCommand() : base()
        {
        }

        /// <summary>
        ///		Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override string Name
        {
            get { return "Create MultiSegment"; }
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {
            // All the work is done by the multi-select layer operations; the command ends right
            // after that call returns.
            LayerOperationsFactory.GetMultiSelectLayerOperations(Manager).MultiIntersection();

            FireOnEnded();
        }
    }
}
