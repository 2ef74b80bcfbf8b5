#region Using directives

#endregion

namespace BrireLix.Spatial.Controls.Commands
{
  using System;
  using System.Windows.Forms;
  using BrireLix.Spatial.StandardForms;
  using BrireLix.Spatial.VU.Commands;

  /// <summary>
  /// Command that opens the convert-to-2D window at the cursor, reusing an open one if present.
  /// </summary>
  public class ConvertTo2DCommand : CommandHandlerBase
  {
    /// <summary>
    /// Initializes a new instance of the ConvertTo2DCommand class.
    /// </summary>
    public ConvertTo2DCommand() : base()
     {
     }

    /// <summary>
    /// Gets name of the command handler.
    /// </summary>
    public override string Name
    {
      get { return "Convert to 2D"; }
    }

    /// <summary>
    /// Defines a method that is called on the initial execution of command.
    /// </summary>
    protected override void OnStartup()
    {
      frmConvertTo2D frmConvertTo2D = null;

      foreach (var frm in System.Windows.Forms.Application.OpenForms)
      {
        if (frm is frmConvertTo2D)
        {
          frmConvertTo2D = frm as frmConvertTo2D;
          break;
        }
      }

      if (frmConvertTo2D == null)
      {
        frmConvertTo2D = new frmConvertTo2D();
        frmConvertTo2D.Manager = Manager;
        // The window is positioned at the cursor before being shown with the active scene as
        // owner.
        FormHelpers.ShowAtCursor(frmConvertTo2D);
        frmConvertTo2D.Show(Manager.ActiveScene);
      }
      else
        frmConvertTo2D.Activate();

      FireOnEnded();
    }
  }
}
