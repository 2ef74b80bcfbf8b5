/*
 * Declares an add-in's name plus startup, all-started and shutdown hooks.
 */
namespace BrireLix.Spatial.Controls.Addins
{
    public interface ISpatialVUAddin
    {
        string Name { get; }

        bool Startup(ISpatialUIHost host);

        bool AllStartedUp(ISpatialUIHost host);

        void ShutDown();
    }
}
