/*
 * Puts an image of the scene on the clipboard at a DPI the user chooses in frmDpi; a cancelled
 * dialog returns without rendering anything.
 */
#region Using directives

using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.Scene;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.SQL.Engine;
using BrireLix.Spatial;
#endregion
namespace BrireLix.Spatial.Controls.Commands
{
  using BrireLix.Spatial.Controls.Forms.Draw;

  public class CopySceneClipboardCommand : CommandHandlerBase
  {
     #region Construction

     public CopySceneClipboardCommand() : base()
     {
     }

     #endregion

     #region Properties

     public override string Name
     {
        get
        {
            return "Copy image of current scene to clipboard";
        }
     }

    
     #endregion

     #region Methods

     protected override void OnStartup()
     {
        frmDpi frm = new frmDpi();
        if (frm.ShowDialog() != DialogResult.OK)
            return;

        int currentDPI = (int)this.Manager.FocusedScene.DPIX;

        // The size scales by the DPI ratio, multiplying before the integer division. For example,
        // an 800 by 600 scene at 96 DPI rendered at 300 DPI gives 800*300/96 = 2500 by 600*300/96
        // = 1875.
        int newWidth = this.Manager.FocusedScene.Width * frm.DPI / currentDPI;
        int newHeight = this.Manager.FocusedScene.Height * frm.DPI / currentDPI;

        var img = Manager.ActiveScene.GetPicture(newWidth, newHeight, frm.DPI, frm.DPI);

        Clipboard.Clear();
        // A clone goes to the clipboard so that the rendered image can be disposed straight
        // afterwards.
        Clipboard.SetImage((Image)img.Clone());
        img.Dispose();
        FireOnEnded();

    }

     #endregion
  }
}
