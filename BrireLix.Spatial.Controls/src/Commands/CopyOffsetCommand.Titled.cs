/*
 * Copies the highlighted geometries through an affine transform chosen in a modeless form and adds
 * the transformed copies as new geometries. OnStartup creates the form once per run and restores
 * the last transform, transform group and options from user settings. It sets AutoEnd to false so
 * the command stays active while the form is open. Each CopyClicked applies the current transform
 * and can be repeated. FormClosed saves the settings and ends the command, and OnCleanup closes
 * the form and clears the field so the next start builds a new one.
 */
#region Using directives

using System;
using System.Data;
using System.Linq;
using System.Windows.Forms; 
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Scene;
using BrireLix.Spatial.VU.Stylers;
using BrireLix.Spatial.VU.Renderers;
using BrireLix.Spatial.VU.Editors;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.Renderers.ThreeD;
using BrireLix.Spatial.VU.Renderers.Map;
using BrireLix.Spatial.VU.Elements;
using BrireLix.Spatial.VU.Behaviors;
using BrireLix.Spatial.VU.DrawArea;
using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial;
using BrireLix.Spatial.StandardForms;
#endregion
namespace BrireLix.Spatial.Controls.Commands
{
  public class CopyOffsetCommand : DrawCommandBase
  {
     /// <summary>
     /// Holds the form across startup, the two event handlers and cleanup; null means no form is
     /// open for this run.
     /// </summary>
     frmCopyOffset frmCopyOffset;
     #region Construction

     public CopyOffsetCommand() : base()
     {
     }

     #endregion

     #region Properties

     public override string Name
     {
        get
        {
            return "Copy/Offset/Rotate Highlighted Geometries";
        }
     }

    
     #endregion
    
     #region Methods

     protected override void OnStartup()
     {
       if (frmCopyOffset == null)
       {
         frmCopyOffset = new frmCopyOffset();
         frmCopyOffset.FormClosed += frmCopyOffset_FormClosed;
         // CopyClicked is wired to the EventArgs overload, which performs the copy, while
         // FormClosed binds to the FormClosedEventArgs overload.
         frmCopyOffset.CopyClicked += frmCopyOffset_FormClosed;
         frmCopyOffset.ShiftXForm = new AffineTransform(0.0,0.0,0.0);
         // A stored transform string replaces the default only when it is not blank, and the same
         // rule applies to the group string below.
         var lastXForm = Spatial.Controls.Properties.Settings.Default.LastShiftTransform;
         if (!string.IsNullOrWhiteSpace(lastXForm))
         {
           var shiftXForm = AffineTransform.Parse(lastXForm);
           frmCopyOffset.ShiftXForm = shiftXForm;
         }
         
         frmCopyOffset.GeneralXForm = new AffineTransformGroup();
         var lastTForm = Spatial.Controls.Properties.Settings.Default.LastTransformGroup;
         if (!string.IsNullOrWhiteSpace(lastTForm))
         {
           var gXForm = AffineTransformGroup.Parse(lastTForm);
           frmCopyOffset.GeneralXForm = gXForm;
         }
         frmCopyOffset.SelectCopied = Spatial.Controls.Properties.Settings.Default.LastSelectCopy;
         frmCopyOffset.IsShiftTransform = Spatial.Controls.Properties.Settings.Default.LastWasShift;
         frmCopyOffset.Manager = Manager;
         frmCopyOffset.Show(Manager.ActiveScene);
       }
       AutoEnd = false;
     }

     void frmCopyOffset_FormClosed(object sender, FormClosedEventArgs e)
     {
       
       // The form's values are written back so the next startup restores them, and Save persists
       // them before the command ends.
       Spatial.Controls.Properties.Settings.Default.LastTransformGroup = this.frmCopyOffset.GeneralXForm.ToString();
       Spatial.Controls.Properties.Settings.Default.LastShiftTransform = this.frmCopyOffset.ShiftXForm.ToString();
       Spatial.Controls.Properties.Settings.Default.LastSelectCopy = frmCopyOffset.SelectCopied;
       Spatial.Controls.Properties.Settings.Default.LastWasShift = frmCopyOffset.IsShiftTransform;
       Spatial.Controls.Properties.Settings.Default.Save();
       FireOnEnded();
     }
     
     void frmCopyOffset_FormClosed(object sender, EventArgs e)
     {
        AffineTransform finalXForm;
        if (frmCopyOffset.IsShiftTransform)
          finalXForm = frmCopyOffset.ShiftXForm;
        else
        {
          // This is a group transform, we need to compute result
          frmCopyOffset.GeneralXForm.ComputeResult();
          finalXForm = frmCopyOffset.GeneralXForm.Result;
        }

        // Copy to buffer...
        var copies = Manager.HighlightedGeometries().Select(g => {
            return g.Transform(finalXForm);
          }).ToList();
        // Every copy's Tag is set to null before it is added, so that no copy refers to a source
        // row.
        copies.ForEach(g => g.Tag = null);
       
        if (frmCopyOffset.SelectCopied)
        {
          // The selection is changed before the copies are added. FireHighlightedChanged after the
          // redraw then tells listeners about the new selection.
          Manager.UnSelectAll();
          copies.ForEach(g => g.Selected = true);
        }
       
        // Add to layer
        AddNewGeometries(copies, "Copy");
        Manager.RefreshScenes();
        if (frmCopyOffset.SelectCopied)
          Manager.FireHighlightedChanged();
     }

     protected override void OnCleanup()
     {
       if (frmCopyOffset != null && frmCopyOffset.Visible)
         frmCopyOffset.Close();
       frmCopyOffset = null;
     }
     #endregion
  }
}
