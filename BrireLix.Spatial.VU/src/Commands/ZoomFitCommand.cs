namespace BrireLix.Spatial.VU.Commands
{
    /// <summary>
    /// Fits the focused scene to its contents in one step.
    /// </summary>
    public class ZoomFitCommand : CommandHandlerBase
    {
        public ZoomFitCommand() { }

        public override string Name => "cmd_zoom_fit";
        protected override void OnStartup()
        {
            Manager.FocusedScene.ZoomFit();

            // Finish the command (we don't wait for input)
            FireOnEnded();
        }
    }
}
