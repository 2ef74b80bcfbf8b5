// The offline synchronisation dialog that SynchronizeOfflineCommand opens is not in the sources, with nothing telling
// what it synchronises: it says so when it is made (NotSupportedException), with the member its command sets.
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Forms
{
    public class frmSyncOffline : Form
    {
        public frmSyncOffline() => throw new NotSupportedException("The offline synchronisation dialog (frmSyncOffline) is not in the sources.");

        public LayerSet LayerSet { get; set; }
    }
}
