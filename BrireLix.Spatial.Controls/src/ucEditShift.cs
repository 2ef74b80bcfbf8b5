// The shift editor that frmCopyOffset's layout names (exists nowhere else): three boxes for the offsets of the transform,
// written as the other editors of this folder (ucEditScale, ucEditGeneralShift) are.
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.AffineTransformEditors
{
    /// <summary>Control to edit a shift (the offsets of the transform only).</summary>
    public class ucEditShift : UserControl, IXformEditor
    {
        private AffineTransform xform;
        private readonly NumericUpDown[] nudOff = new NumericUpDown[3];
        private bool _shouldApplyChanges = true;

        public ucEditShift()
        {
            string[] names = { "X", "Y", "Z" };
            for (int i = 0; i < 3; i++)
            {
                Controls.Add(new Label { Text = "Shift " + names[i], Left = 8, Top = 12 + i * 32, Width = 70 });
                nudOff[i] = new NumericUpDown { Left = 90, Top = 10 + i * 32, Width = 160, DecimalPlaces = 3, Minimum = -1000000000, Maximum = 1000000000 };
                nudOff[i].ValueChanged += ValChanged;
                Controls.Add(nudOff[i]);
                ControlExtensions.SelectAllOnFocus(nudOff[i]);
            }
        }

        public AffineTransform.TransformType HandledType { get { return AffineTransform.TransformType.Shift; } }

        public string Description { get { return "Shift"; } }

        /// <summary>Only the offsets are shown and changed; the rows are kept.</summary>
        public AffineTransform Xform
        {
            get { return xform; }
            set
            {
                xform = value;
                if (xform == null) return;
                _shouldApplyChanges = false;
                try { for (int i = 0; i < 3; i++) nudOff[i].Value = (decimal)xform.Offset[i]; }
                finally { _shouldApplyChanges = true; }
            }
        }

        private void ValChanged(object sender, EventArgs e)
        {
            if (!_shouldApplyChanges || xform == null) return;
            for (int i = 0; i < 3; i++) xform.Offset[i] = (double)nudOff[i].Value;
        }
    }
}
