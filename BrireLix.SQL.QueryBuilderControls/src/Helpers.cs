/*
 * Gives a SQL editor a right-click menu for clipboard, save, format and validate actions.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using Veldevik.Editor;
using Veldevik.Syntax;
using Veldevik.Syntax.Parsers.Advanced.TSQL;

namespace BrireLix.SQL.QueryBuilderControls
{
    public static partial class Helpers
    {
        public static void SetEditorMenus(SyntaxEdit tb, string filePrompt, string defaultExt, string[] inserts = null)
        {
            // A new menu is built on each call and replaces the editor's current one. The "&"
            // makes the digit that follows each label its access key. The save item passes
            // filePrompt and defaultExt on to SaveFile.
            var cmu = new ContextMenuStrip();
            cmu.Items.Add("&1Cut", ImageResources.GetImageTwo(), delegate { tb.Cut(); });
            cmu.Items.Add("&2Copy", ImageResources.GetImageSix(), delegate { tb.Copy(); });
            cmu.Items.Add("&3Paste", ImageResources.GetImageThree(), delegate { tb.Paste(); });
            cmu.Items.Add("-");
            cmu.Items.Add("&5Save", ImageResources.GetImageNine(), delegate { SaveFile(tb, filePrompt, defaultExt); });
            cmu.Items.Add(new ToolStripSeparator());
            cmu.Items.Add("&6Format", ImageResources.GetImageEight(), delegate { FormatSQL(tb); });
            cmu.Items.Add("&7Validate", ImageResources.GetImageFive(), delegate { ValidateSQL(tb); });

            tb.ContextMenuStrip = cmu;
        }
    }
}
