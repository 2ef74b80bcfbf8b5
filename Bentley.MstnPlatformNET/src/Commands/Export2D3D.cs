/*
 * Command that loads the cnvdgn application on Execute, ignoring the parameter, and is gated by a
 * fixed feature aspect id.
 */
using Bentley.PowerPlatform;

namespace Bentley.MstnPlatformNET.Commands
{
    public class Export2D3D : LoadMstnCommand
    {
        public Export2D3D() :
            base("cnvdgn")
        { }
        protected override AspectID FeatureAspectID
        {
            get
            {
                return unchecked((AspectID)(-337458979));
            }
        }
    }
}
