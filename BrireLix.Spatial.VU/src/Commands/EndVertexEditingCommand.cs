/*
 * Clears the manager's edit geometry as soon as the command starts; it handles no mouse input and
 * does not call FireOnEnded itself.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class EndVertexEditingCommand : CommandHandlerBase
    {
        public EndVertexEditingCommand()
            : base()
        {
        }

        public override string Name
        {
            get { return "End Vertex Editing"; }
        }
        protected override void OnStartup()
        {
            Manager.SetEditGeometry(null);
        }
    }
}
