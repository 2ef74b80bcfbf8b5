/*
 * Declares a settable connection string and command text pair.
 */
namespace BrireLix.Spatial.Controls.LayerLoaders
{
    public interface ILayerLoaderSaveUI
    {
        string ConnectionString { get; set; }
        string CommandText { get; set; }
    }
}
