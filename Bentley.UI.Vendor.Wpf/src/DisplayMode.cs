namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Enum holding values of DisplayMode property in ViewPorts
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>
        /// Solid mode (inactive viewport).
        /// </summary>
        Solid = 0,

        /// <summary>
        /// Wireframe mode.
        /// </summary>
        Wireframe = 1,
    }
}
