using System;

namespace BrireLix.Spatial.Controls
{
    public partial class frmSelectByLocation
    {
        /// <summary>
        /// Back on the UI thread after a finished run: the scenes redraw with the new highlights and the
        /// count of highlighted features of the input layer is shown again.
        /// </summary>
        void Resume()
        {
            sceneManager?.RefreshScenes();
            UpdateHighlightCount(this, EventArgs.Empty);
        }
    }
}
