// Missing class that AddinApp names: the Mine Modeller tables that the screens share within one process (peg metadata and
// templates), loaded through the configured data access layer (035's DAL and connection settings, as its main control loads them)
// when the add-in runs inside a WPF application instead of opening its own window.
using BrireLix.Survey.MineModellerDAL;

namespace BrireLix.MineModeller.Connect
{
    internal static class SingletonClass
    {
        public static MineModellerData Data { get; } = MineModellerData.GetData();

        public static void LoadCommonTables()
        {
            var settings = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance();
            IMineModellerDataAccess dal = DALLoader.DALS[settings.DAL];
            dal.ConnectionString = settings.ConnectionString;
            dal.LoadMetaData(Data);
            Data.Template.Clear();
            dal.LoadTemplates(Data);
        }
    }
}
