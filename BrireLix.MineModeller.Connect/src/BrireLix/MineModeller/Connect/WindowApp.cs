// Missing class that AddinApp names: the window application's stored settings, where the shared parameter store loads and saves
// the Mine Modeller parameters (the licence state among them); they persist in the add-in's user settings.
namespace BrireLix.MineModeller.Connect
{
    internal static class WindowApp
    {
        public static string MineModellerParameters
        {
            get { return Properties.Settings.Default.MineModellerParameters; }
            set
            {
                Properties.Settings.Default.MineModellerParameters = value;
                Properties.Settings.Default.Save();
            }
        }
    }
}
