using System.Drawing;

namespace BrireLix.SQL.QueryBuilderControls.Properties
{
    /// <summary>
    /// The menu images of the query builder. The image resources are not in the sources, so each is a blank
    /// placeholder of the usual icon size.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap goldkey => new Bitmap(16, 16);
        internal static Bitmap mail_new => new Bitmap(16, 16);
    }
}
