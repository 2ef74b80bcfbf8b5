// The add-in's resources, whose designer file and images are not in the first commit: the resource manager and the logo the
// forms show (a blank placeholder image).
namespace BrireLix.MineModeller.Connect.Properties
{
    internal static class Resources
    {
        private static System.Resources.ResourceManager resourceManager;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new System.Resources.ResourceManager("BrireLix.MineModeller.Connect.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static System.Drawing.Bitmap MineModellerLogo
        {
            get { return new System.Drawing.Bitmap(262, 64); }
        }
    }
}
