/*
 * Wireframe drawing modes: normal, or involving a view-plane section.
 */
namespace BrireLix.Spatial.VU.Scene
{
	public enum WireframeDrawModeEnum
	{
		Normal = 0,
		ViewPlaneSectionOnly = 1,
		ViewPlaneSection = 2
	}
}
