// C026E: two windows that commands open and that are not in the sources, with nothing telling what they do: the string
// comparison window (CompareStringsCommand) and the offline synchronisation dialog (SynchronizeOfflineCommand). Each says
// so when it is made (NotSupportedException), with the members its command sets.
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public class frmCompareStrings : Form
    {
        public frmCompareStrings() => throw new NotSupportedException("The string comparison window (frmCompareStrings) is not in the sources.");

        public SceneManager Manager { get; set; }
    }
}

namespace BrireLix.Spatial.Controls.Forms
{
    public class frmSyncOffline : Form
    {
        public frmSyncOffline() => throw new NotSupportedException("The offline synchronisation dialog (frmSyncOffline) is not in the sources.");

        public LayerSet LayerSet { get; set; }
    }
}
