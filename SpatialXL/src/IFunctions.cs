using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace SpatialXL
{
    /// <summary>
    /// The add-in's functions as other code reaches them through COM (the add-in's Object, or a
    /// worksheet's functions class forwarding to the loaded add-in): the public members of Functions.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFunctions
    {
        void RefreshLayers();
        string SelectedLayerDescription();
        object[,] Area();
        object[,] Volume();
        object[,] Length();
        object[,] Selected();
        void SetSelected(Excel.Range range, bool sel);
        void SetSelectedFromRange(Excel.Range range);
        void Refresh();
        double AreaWKT(string wkt);
        double LengthWKT(string wkt);
        double VolumeWKT(string wkt);
        void ZoomTo(double x, double y, double scale, string projectionWKT);
        void AddLayer(System.Data.DataTable dt, string description);
        void ContourLayer(double start, double end, double interval, string contourVariable, string layerDesc);
        void SetCrossHairsVisible(bool on);
        bool GetGrossHairsVisible();
    }
}
