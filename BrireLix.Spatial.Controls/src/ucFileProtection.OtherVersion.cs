/*
 * Mirrors a saved file's protection settings between the panel's editors and the Protection data
 * of a FieldList. Setting TargetFields loads that data and locks the panel if the file is already
 * protected. Setting Protection only displays values and keeps no target. Save checks the machine
 * lock, then writes the values back only when a target was set.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.Controls
{
    public partial class ucFileProtection : UserControl
    {
        public bool IsProtected
        {
            get { return chkProtected.Checked; }
            set { chkProtected.Checked = value; }
        }

        public string MachineLock
        {
            get { return txtMachineLock.Text; }
            set { txtMachineLock.Text = value; }
        }

        /// <summary>
        /// DateTime.MaxValue stands for "no expiry". The getter returns it whenever the Expiry box
        /// is unchecked, and the setter unchecks the box for it, leaving the date editor's old
        /// value in place; any other value checks the box and shows that date.
        /// </summary>
        public DateTime Expiry
        {
            get { return chkExpiry.Checked ? dtExpiry.DateTime : DateTime.MaxValue; }
            set
            {
                if (value == DateTime.MaxValue)
                {
                    chkExpiry.Checked = false;
                    return;
                }
                chkExpiry.Checked = true;
                dtExpiry.DateTime = value;
            }
        }

        public string Attribution
        {
            get { return txtCopyright.Text; }
            set { txtCopyright.Text = value; }
        }

        private FieldList targetFields;

        public FieldList TargetFields
        {
            get { return targetFields; }
            set
            {
                targetFields = value;
                if (targetFields != null)
                {
                    IsProtected = targetFields.Protection.IsProtected;
                    MachineLock = targetFields.Protection.MachineLock;
                    Expiry = targetFields.Protection.Expiry;
                    Attribution = targetFields.Protection.Attribution;
                    // An already protected target disables the whole panel, so its settings can
                    // only be viewed here.
                    Enabled = !targetFields.Protection.IsProtected;
                }
            }
        }

        /// <summary>
        /// This setter clears targetFields, so a later Save writes nothing and returns true, and it
        /// always disables the panel.
        /// </summary>
        public SVUFile.ProtectionData Protection
        {
            set
            {
                targetFields = null;
                IsProtected = value.IsProtected;
                MachineLock = value.MachineLock;
                Expiry = value.Expiry;
                Attribution = value.Attribution;
                Enabled = false;
            }
        }

        /// <summary>
        /// Returns false only when the machine lock fails verification, in which case nothing is
        /// written; with no target it returns true at once.
        /// </summary>
        public bool Save()
        {
            if (targetFields != null)
            {
                if (!SVUFile.ProtectionData.VerifyMachineName(MachineLock))
                {
                    MessageBox.Show("Invalid machine lock specification. Use the formar doamin\\machine@user.  If domain is blank you may omit the \\. If user is blank you may omit the @");
                    return false;
                }
                // The other fields are assigned to targetFields.Protection after InitProtection,
                // so they land on whatever Protection object that call leaves in place.
                targetFields.InitProtection(IsProtected);
                targetFields.Protection.MachineLock = MachineLock;
                targetFields.Protection.Expiry = Expiry;
                targetFields.Protection.Attribution = Attribution;
            }
            return true;
        }

        public ucFileProtection()
        {
            InitializeComponent();
        }
    }
}
