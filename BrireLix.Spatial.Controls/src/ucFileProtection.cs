/*
 * Edits a file's protection settings: the protected flag, machine lock, expiry and attribution.
 * Settings arrive in one of two ways. Assigning TargetFields copies its protection into the
 * editors and disables the control if the file is already protected. Assigning Protection only
 * shows the values and unbinds any target. Save writes the edited values back only while a target
 * is bound, and first checks the machine lock.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using DevExpress.XtraBars.Docking;
using BrireLix.Spatial.VU.Profiles;
using BrireLix.Spatial.VU.Symbols;
using BrireLix.Spatial.VU.BaseClasses;
using BrireLix.Spatial.VU.Renderer;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU.FormatReader2;
using BrireLix.Spatial.VU.Queries.History;
using BrireLix.Spatial.VU.Saving;
using BrireLix.Spatial.VU.SpatialDatabase;
using DevExpress.XtraEditors.DXErrorProvider;

namespace BrireLix.Spatial.Controls 
{
  public partial class ucFileProtection : UserControl
  {
    #region Property:TargetFields

    private FieldList _targetFields;

    public bool IsProtected
    {
      get { return cbProtected.Checked; }
      set { cbProtected.Checked = value; }
    }

    public string MachineLock
    {
      get { return edtMachineName.Text; }
      set { edtMachineName.Text = value; }
    }

    /// <summary>
    /// DateTime.MaxValue means "no expiry". Setting it only unchecks cbExpires and leaves
    /// dteExpires as it was, and reading with the box unchecked gives MaxValue back.
    /// </summary>
    public DateTime Expiry
    {
      get
      {
        if (!cbExpires.Checked)
          return DateTime.MaxValue;

        return dteExpires.DateTime;
      }
      set
      {
        if ( value == DateTime.MaxValue )
          cbExpires.Checked = false;
        else
        {
          cbExpires.Checked = true;
          dteExpires.DateTime = value;
        }
      }
    }

    public string Attribution
    {
      get { return edtAttribution.Text; }
      set
      {
        edtAttribution.Text = value;
      }
    }

    public FieldList TargetFields
    {
      get
      {
        return _targetFields;
      }

      set
      {
        _targetFields = value;

        if (_targetFields != null)
        {
          IsProtected = _targetFields.Protection.IsProtected;
          MachineLock = _targetFields.Protection.MachineLock;
          Expiry = _targetFields.Protection.Expiry;
          Attribution = _targetFields.Protection.Attribution;
          // A file that is already protected opens read-only, so its protection cannot be edited
          // here.
          Enabled = !_targetFields.Protection.IsProtected;
        }
      }
    }

    public SVUFile.ProtectionData Protection
    {
      set
      {
        // Clearing the target makes Save do nothing and return true, so values shown this way are
        // never written back.
        _targetFields = null;

        IsProtected = value.IsProtected;
        MachineLock = value.MachineLock;
        Expiry = value.Expiry;
        Attribution = value.Attribution;
        Enabled = false;
      }
    }

    public ucFileProtection()
    {
      InitializeComponent();
    }

    #endregion

    public bool Save()
    {
      if (_targetFields != null)
      {
        // The check runs before any assignment, so a rejected lock leaves the target's protection
        // unchanged.
        if (!SVUFile.ProtectionData.VerifyMachineName(MachineLock))
        {
          MessageBox.Show("Cannot save with an invalid Machine Lock");
          return false;
        }

        // The other three values are assigned after InitProtection, so they land on whatever
        // Protection that call leaves in place.
        _targetFields.InitProtection(IsProtected);
        _targetFields.Protection.MachineLock = MachineLock;
        _targetFields.Protection.Expiry = Expiry;
        _targetFields.Protection.Attribution = Attribution;
      }

      return true;
    }


  }
}
