/*
 * Declares validation and save results plus connection and command text.
 */
namespace BrireLix.Spatial.Controls.LayerLoaders
{
    public interface ILayerLoaderUI
    {
        bool EditCommandText { set; }
        bool Validate();

        bool Save();

        string ConnectionString { get; set; }

        string CommandText { get; set; }

    }
}
