// The colour views' common surface (ucColourGrid, ucColourList), through which frmColours edits the
// colour set of whichever view its current tab holds.
using BrireLix.Spatial.VU.Colours;

namespace BrireLix.Spatial.Controls
{
    public interface IucColour
    {
        ColorSet Colors { get; set; }
        int ActiveIndex { get; set; }
        void Invalidate();
    }
}
