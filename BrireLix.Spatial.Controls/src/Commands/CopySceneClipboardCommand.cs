/*
 * Renders the focused scene at a DPI the user picks and puts the picture on the clipboard; nothing
 * is copied if the DPI dialog is not confirmed.
 */
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms.Draw;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Command to copy an image of the scene to the clipboard
    /// </summary>
    public class CopySceneClipboardCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "CopySceneClipBoard"; }
        }

        protected override void OnStartup()
        {
            frmDpi frm = new frmDpi();
            if (frm.ShowDialog() != DialogResult.OK)
                return;

            int uiDPI = (int)Manager.FocusedScene.DPIX;
            // The pixel size scales by chosen DPI over screen DPI, and multiplying first keeps
            // integer division precise: an 800 by 600 scene at 96 DPI with 300 chosen becomes 2500
            // by 1875.
            int width = ((Control)Manager.FocusedScene).Width * frm.DPI / uiDPI;
            int height = ((Control)Manager.FocusedScene).Height * frm.DPI / uiDPI;

            var image = Manager.ActiveScene.GetPicture(width, height, (float)frm.DPI, (float)frm.DPI);
            Clipboard.Clear();
            Clipboard.SetImage((Image)image.Clone());
            image.Dispose();
            FireOnEnded();
        }
    }
}
