/*
 * Hides every geometry that is not highlighted in all layers and their descendants, then raises
 * the filtered-changed notification and redraws the scenes.
 */
namespace BrireLix.Spatial.VU.Commands
{
    public class IsolateSelectedCommand : CommandHandlerBase
    {
        public IsolateSelectedCommand()
            : base()
        {
        }

        public override string Name
        {
            get { return "Isolate Selected"; }
        }

        protected override void OnStartup()
        {
            var waitCursor = new WaitCursor(Manager.FocusedScene);
            
            try
            {
                foreach (var layer in Manager.LayerSet.ItemsPlusDescendents)
                {
                    foreach (var geo in layer.AllGeometries)
                    {
                        // Layers whose EffectiveSelectability is false keep all their geometries,
                        // and highlighted geometries that are already hidden are not shown again.
                        if (!geo.Highlighted && layer.EffectiveSelectability)
                        {
                            geo.Visible = false;
                        }
                    }
                }
                Manager.FireFilteredChanged();
                Manager.RefreshScenes();
                FireOnEnded();
            }
            finally
            {
                waitCursor.Dispose();
            }
        }
    }
}
