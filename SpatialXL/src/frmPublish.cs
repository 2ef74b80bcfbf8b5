using BrireLix.Spatial.Controls.Commands.Scene_Commands;
using BrireLix.Spatial.Presentation;
using BrireLix.Spatial.VU;

namespace SpatialXL
{
    /// <summary>
    /// Publishes the workbook's scene to a scene file: the publish form (file, logos, password, machine lock) runs as the
    /// scene's current command, with the viewer showing the wait while the file is written.
    /// </summary>
    internal static class frmPublish
    {
        internal static void DoPublish(dxSpatialScene host, SpatialVUScene scene)
        {
            host.SaveEngineUISettings();
            scene.Engine.CurrentCommand = new PublishSpatialCommand(new FilePublisher { Notify = host });
        }
    }
}
