/*
 * Lets a diagram ask its host whether it is active, and read or set presentation-mode flags.
 */
namespace BrireLix.Spatial.StoryBoard
{
    public interface IStoryboardHost
    {
        bool Active(ucDiagram diagram);
        bool PresentationMode { get; set; }
        bool AllowChangePresentationMode { get; set; }
    }
}
