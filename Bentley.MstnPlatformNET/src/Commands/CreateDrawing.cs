/*
 * Command-number command with the New icon, gated by a fixed feature aspect id through the
 * inherited IsAllowed check.
 */
using Bentley.PowerPlatform;

namespace Bentley.MstnPlatformNET.Commands
{
    public class CreateDrawing : CommandNumberMstnCommand
    {
        public CreateDrawing() : base(3820741333870444544ul)
        {
            this.IconName = "New";
        }
        protected override AspectID FeatureAspectID
        {
            get
            {
                return (AspectID)1197335143;
            }
        }
    }
}
