namespace BrireLix.Spatial.VU
{
	public partial class SpatialVUScene
	{
		public delegate void SceneSettingsChangedDelegate();

		/// <summary>Raised when a scene's settings were edited (NotifySceneSettingsChanged, called by the editors).</summary>
		public event SceneSettingsChangedDelegate SceneSettingsChanged;

		public void NotifySceneSettingsChanged()
		{
			SceneSettingsChanged?.Invoke();
		}
	}
}
