// Stand-in for outside code: the CAD host's window-docking namespace (Bentley.Windowing), which 006's module loader imports;
// only the dock location that 006's feature aspects name.
namespace Bentley.Windowing
{
    public enum DockLocation
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
