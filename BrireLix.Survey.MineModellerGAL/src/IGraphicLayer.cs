/*
 * Describes a layer: its naming, its visibility set per view number, its child layers, and a
 * DataTable with the connection, query, ID column and last error of its data source.
 */
using System.Data;

namespace BrireLix.Survey.MineModellerGAL
{
    /// <summary>
    /// Used to define a group of layers...
    /// </summary>
    public interface IGraphicLayer
    {
        string Name { get; set; }
        string FullName { get; }
        string Prefix { get; }
        int Number { get; }
        bool IsVisible(int viewNumber);
        void SetVisibility(int viewNumber, bool value);
        IGraphicLayerList Children { get; }
        DataTable DataTable { get; set; }
        string SourceConnectionString { get; set; }
        string SourceConnectionType { get; set; }
        string SourceQuery {get; set; }
        string SourceLastError { get; set; }
        string SourceIDColumn { get; set; }
    }
}
