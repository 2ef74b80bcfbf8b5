/*
 * Gathers the settings for copying the highlighted geometries. The caller sets Manager and may
 * preset the shift, the general transform group, the tab and the select-copy flag. It then handles
 * CopyClicked and reads these same properties back to do the copy. The form copies nothing itself:
 * it only checks preconditions and raises the event.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class frmCopyOffset : Form
    {
        #region Private Class Members

        /// <summary>
        /// Must be assigned before Copy is clicked, because cmdCopy_Click dereferences it without a
        /// null check.
        /// </summary>
        private VU.SceneManager _Manager;

        #endregion

        #region Public Constructors

        public frmCopyOffset()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        public VU.SceneManager Manager
        {
            get
            {
                return _Manager;
            }
            set
            {
                _Manager = value;
            }
        }


        public AffineTransform ShiftXForm
        {
            get
            {
                return ctlShift.Xform;
            }
            set
            {
                ctlShift.Xform = value;
            }
        }

        public AffineTransformGroup GeneralXForm
        {
            get
            {
                return ctlTxGroup.XformGroup;
            }
            set
            {
                ctlTxGroup.XformGroup = value;
            }
        }

        public bool SelectCopied
        {
            get
            {
                return chkSelectCopy.Checked;
            }
            set
            {
                chkSelectCopy.Checked = value;
            }
        }

        /// <summary>
        /// True only while the Shift tab is showing; setting false selects the General tab, so
        /// handlers read ShiftXForm or GeneralXForm according to this value.
        /// </summary>
        public bool IsShiftTransform
        {
            get
            {
                return tabXForm.SelectedTab == tpShift;
            }
            set
            {
                tabXForm.SelectedTab = value ? tpShift : tpGeneral;
            }
        }


        #endregion

        #region Public Events

        public event EventHandler CopyClicked;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Raises CopyClicked only when at least one geometry is highlighted and an editable target
        /// layer exists; otherwise it shows a message and returns.
        /// </summary>
        private void cmdCopy_Click(object sender, EventArgs e)
        {
            if (_Manager.HighlightedGeometriesCount() == 0)
            {
                MessageBox.Show("Please select some geometries to paste at offset");
                return;
            }
            if (_Manager.NewObjectlayer == null)
            {
                MessageBox.Show("Please make an editable active layer to paste to");
                return;
            }
            CopyClicked?.Invoke(this, EventArgs.Empty);
        }


        #endregion
    }
}
