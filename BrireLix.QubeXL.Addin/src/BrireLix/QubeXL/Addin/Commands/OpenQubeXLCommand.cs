/*
 * A one-shot command: starting it opens the add-in's QubeXL workspace, then it reports completion
 * straight away.
 */
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.QubeXL.Addin.Commands
{
    public class OpenQubeXLCommand : CommandHandlerBase
    {

        private QubeXLAddin addin;

        public OpenQubeXLCommand(QubeXLAddin addin)
        {
            this.addin  = addin;
        }

        public override string Name
        {
            get { return "QubeXL"; }
        }

        protected override void OnStartup()
        {
            addin.ShowQubeXL();
            // Completion is signalled immediately, so the command does no further work once the
            // window is shown.
            FireOnEnded();
        }
    }
}
