using System.IO;

namespace RoutingDBControls
{
    /// <summary>
    /// Opens a shape file for the build-network loaders: its shapes, its dBase attributes (when the
    /// .dbf is beside it) and its projection (the .prj text, or empty).
    /// </summary>
    internal static class Loaders
    {
        public static void OpenShapeFile(string fileName, out ShapeFile sf, out DBaseFile dbf, out string projectionWKT)
        {
            sf = new ShapeFile();
            sf.OpenRead(fileName);
            dbf = null;
            string dbfName = Path.ChangeExtension(fileName, ".dbf");
            if (File.Exists(dbfName))
            {
                dbf = new DBaseFile();
                dbf.OpenRead(dbfName);
            }
            string prj = Path.ChangeExtension(fileName, ".prj");
            projectionWKT = File.Exists(prj) ? File.ReadAllText(prj).Trim() : string.Empty;
        }
    }

    /// <summary>Captions of the loaders' column lists.</summary>
    internal static class PrimeStrings
    {
        public const string LabelNone = "<None>";
        public const string LabelDynamic = "<Both Directions>";
    }
}
