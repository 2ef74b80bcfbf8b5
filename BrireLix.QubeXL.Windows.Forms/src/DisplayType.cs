/*
 * Display kinds with fixed integer values, so default(DisplayType) is None.
 */
namespace BrireLix.QubeXL.Windows.Forms
{
    public enum DisplayType
    {
        None = 0,
        Details = 1,
        Code = 2,
        Documentation = 3,
        Value = 4,
        Tree = 5,
    }
}
