/*
 * Base for view tools: an empty hook for selected-view changes, and preferred-view values where 1,
 * 2 and 4 are distinct bits.
 */
namespace Bentley.DgnPlatformNET
    {
    public abstract class DgnViewTool : DgnTool
        {
        protected internal virtual void OnSelectedViewChange(int oldViewIndex, int newViewIndex)
            {
            }

        public enum PreferredView
            {
            None = 0,
            Unparsed = 1,
            Selected = 2,
            Single = 4,
            }
        }
    }
