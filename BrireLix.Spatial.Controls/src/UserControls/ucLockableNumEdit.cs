/*
 * Pairs a NumericUpDown with a button-style check box that marks the value as locked. Any key
 * pressed in the number box checks the lock, which swaps the icon and raises LockedChanged, so a
 * host learns that the user has set the value by hand. The double properties convert to and from
 * the box's decimal values.
 */
namespace BrireLix.Spatial.Controls.UserControls
{
    using System;
    using System.Windows.Forms;
    using BrireLix.Spatial.Controls.Properties;

    public partial class ucLockableNumEdit : UserControl
    {
        public ucLockableNumEdit()
        {
            InitializeComponent();

            numValue.KeyDown += new KeyEventHandler(numValue_KeyDown);
            numValue.SelectAllOnFocus();
        }

        /// <summary>
        /// Setting Checked when it is already true raises no CheckedChanged, so LockedChanged fires
        /// only once, on the first keystroke.
        /// </summary>
        void numValue_KeyDown(object sender, KeyEventArgs e)
        {
            chkLocked.Checked = true;
        }

        public double Value
        {
            get { return (double) numValue.Value; }
            // Casting a double outside the decimal range throws OverflowException, and
            // NumericUpDown rejects a value outside Minimum..Maximum with
            // ArgumentOutOfRangeException.
            set { numValue.Value = (decimal) value; }
        }

        private void chkLocked_CheckedChanged(object sender, EventArgs e)
        {
            chkLocked.Image = chkLocked.Checked ? Resources.Lock : Resources.unlock;

            if (LockedChanged != null)
                LockedChanged(this, e);
        }

        public bool LockVisible
        {
            // Only Always counts as visible, and setting false removes the lock item from the
            // layout entirely.
            get { return chkLockeditem.Visibility == DevExpress.XtraLayout.Utils.LayoutVisibility.Always; }
            set { chkLockeditem.Visibility = value ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never; }
        }

        public bool Locked
        {
            get { return chkLocked.Checked; }
            set { chkLocked.Checked = value; }
        }

        public double Minimum
        {
            get { return (double)numValue.Minimum; }
            set { numValue.Minimum = (decimal)value; }
        }

        public double Maximum
        {
            get { return (double)numValue.Maximum; }
            set { numValue.Maximum = (decimal)value; }
        }

        public double Increment
        {
            get { return (double)numValue.Increment; }
            set { numValue.Increment = (decimal)value; }
        }

        public int DecimalPlaces {
            get
            {
                return numValue.DecimalPlaces;
            }
            set
            {
                numValue.DecimalPlaces = value;
            }
        }
    }
}
