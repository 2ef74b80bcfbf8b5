/*
 * Builds a coordinate-system picker from two sources: definitions the user saved in application
 * settings and the built-in reference systems from CoordinateTransformation. Each entry is parsed
 * once into a ProjItem, and all entries sit in one shared projItems list that the gdLookup grid is
 * bound to. Choosing a row copies its text definition and SRID into the editor and the number box.
 * Validation, the properties dialog and matching all go through LookupProjection, which lets a
 * host swap the typed text for another definition. Adding or deleting an entry rewrites the saved
 * settings and rebinds the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireLix.Spatial.Controls.Properties;

namespace BrireLix.Spatial.Controls
{
    public partial class ucProjection : UserControl
    {
        /// <summary>
        /// One lookup row, holding the raw text definition, its SRID and the properties parsed from
        /// that text.
        /// </summary>
        public class ProjItem
        {
            public ProjItem()
            {
            }

            /// <summary>
            /// The lookup's ValueMember is "Value", so this makes gdLookup.EditValue the ProjItem
            /// itself rather than a copy of one field.
            /// </summary>
            public ProjItem Value
            {
                get { return this; }
            }

            public ProjItem(string txt, bool userDefined = false)
            {
                FromString(txt);
                UserDefined = userDefined;
            }

            public string Name
            {
                get { return data.Name; }
            }

            public string Abbreviation
            {
                get { return data.Abbreviation; }
            }

            public string Alias
            {
                get { return data.Alias; }
            }

            public string Authority
            {
                get { return data.Authority; }
            }

            /// <summary>
            /// The parsed value is divided by PI and multiplied by 180, so PI/2 is shown as 90.0
            /// degrees.
            /// </summary>
            public double CentralMeridian
            {
                get { return data.CentralMeridian/Math.PI*180.0; }
            }

            public bool IsProjected
            {
                get { return data.IsProjected; }
            }

            public double PrimeMeridian
            {
                get { return data.PrimeMeridian/Math.PI*180.0; }
            }

            public string Remarks
            {
                get { return data.Remarks; }
            }

            public double SemiMajorAxis
            {
                get { return data.SemiMajorAxis; }
            }

            public double SemiMinorAxis
            {
                get { return data.SemiMinorAxis; }
            }

            public int SRID { get; set; }

            public string WKT { get; set; }

            public bool UserDefined { get; set; }

            private CoordinateTransformation.CoordinateSystemData data = new CoordinateTransformation.CoordinateSystemData();

            public override string ToString()
            {
                return Name;
            }

            /// <summary>
            /// Produces the "SRID;definition" form that FromString reads back, so saved entries
            /// keep their SRID between sessions.
            /// </summary>
            public string ToFullString()
            {
                return SRID.ToString() + ";" + WKT;
            }

            /// <summary>
            /// Splits only at the first ';', so semicolons later in the text stay in WKT; "42;ABC"
            /// gives SRID 42, "x;ABC" gives SRID 0 because TryParse fails, and "ABC" gives SRID 0.
            /// </summary>
            public void FromString(string st)
            {
                var i = st.IndexOf(';');
                if (i < 0)
                {
                    SRID = 0;
                    WKT = st;
                }
                else
                {
                    var s1 = st.Substring(0, i);
                    WKT = st.Substring(i + 1, st.Length - i - 1);

                    var j = 0;

                    int.TryParse(s1, out j);
                    SRID = j;
                }

                // The parsed data replaces the old data, so every read-only property above follows
                // the latest text.
                data = CoordinateTransformation.GetInfo(WKT);
            }
        }

        private IContainer components;
        /// <summary>
        /// Shared by the grid, the save routine and the name matching in ProjectionWKT; its order
        /// is the order shown and saved.
        /// </summary>
        private List<ProjItem> projItems = new List<ProjItem>();

        public ucProjection()
        {
            InitializeComponent();
            ScriptEditHelpers.SetEditorMenus(txtProjectionWKT, "Projection files", "prj");
            LoadItems();
        }

        private void EnableControls()
        {
            // Only spaces are stripped, so text made only of tabs or line breaks still enables
            // Add.
            cmdAddToPredefinedProjections.Enabled = (txtProjectionWKT.Text.Replace(" ", "") != "");
            cmddeleteCurrentPredefined.Enabled = (gdLookup.EditValue != null);

            txtProjectionWKT.Visible = chkWellKnownText.Checked;
            cmdAddToPredefinedProjections.Visible = chkWellKnownText.Checked;
            cmddeleteCurrentPredefined.Visible = chkWellKnownText.Checked;
            cmdValidateProjection.Visible = chkWellKnownText.Checked;
        }

        public string ProjectionWKT
        {
            // All spaces are removed, so the value handed out, matched and saved never keeps the
            // editor's original spacing.
            get { return txtProjectionWKT.Text.Replace(" ", ""); }
            set
            {
                txtProjectionWKT.Text = value;

                try
                {
                    // Any parse failure is swallowed, so setting unparsable text keeps the text
                    // but leaves the current selection as it was.
                    var info = CoordinateTransformation.GetInfo(LookupProjection());

                    foreach (var itm in projItems)
                        if (String.Compare(itm.Name.Replace(" ", ""), info.Name.Replace(" ", ""), true) == 0)
                        {
                            // Selecting an item raises gdLookup_EditValueChanged, which overwrites
                            // the editor and SRID with that item's stored values.
                            gdLookup.EditValue = itm;
                            break;
                        }
                }
                catch (Exception)
                {
                }
            }
        }

        public int SRID
        {
            get { return (int) numSRID.Value; }
            // The designer limits numSRID to -100000 through 1000000, and NumericUpDown throws for
            // a value outside that range.
            set { numSRID.Value = value; }
        }

        public bool ValidateProjection()
        {
            var wkt = LookupProjection();

            // No definition at all counts as valid, so a caller can leave the projection unset.
            if (wkt == "")
                return true;

            try
            {
                if (CoordinateTransformation.Isvalid(wkt))
                    return true;
                else
                {
                    MessageBox.Show("Invalid WKT");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Both a false result and an exception end in a message box and a false return.
                System.Windows.Forms.MessageBox.Show("Invalid WKT: " + ex.Message);
            }
            return false;
        }

        private void cmdValidateProjection_Click(object sender, EventArgs e)
        {
            if (ValidateProjection())
            {
                var info = CoordinateTransformation.GetInfo(LookupProjection());
                var ofm = new frmObjectProperties(info);
                ofm.Text = "Projection Properties";
                ofm.ShowDialog(this);
            }
        }

        private void ucProjection_Load(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void LoadProjItems()
        {
            try
            {
                foreach (var st in Settings.Default.StandardProjectionWKTs)
                    projItems.Add(new ProjItem(st, true));
            }
            catch
            {
            }

            try
            {
                foreach (var kv in CoordinateTransformation.GetdefaultSpatialReferenceSystemsDictionary())
                    projItems.Add(new ProjItem(kv.Value) {SRID = kv.Key});
            }
            catch
            {
            }
        }

        private void SaveUserdefinedItems()
        {
            // The setting is rebuilt from scratch in list order, and built-in items are never
            // written.
            Settings.Default.StandardProjectionWKTs.Clear();

            foreach (var item in projItems)
            {
                if (item.UserDefined)
                    Settings.Default.StandardProjectionWKTs.Add(item.ToFullString());
            }

            Settings.Default.Save();
        }

        private void PopulateCombo()
        {
            // Clearing first forces the grid to rebind, because the same list instance is passed
            // back after items were inserted or removed.
            gdLookup.Properties.DataSource = null;
            gdLookup.Properties.DataSource = projItems;
        }

        public string SelectedWKT
        {
            get
            {
                var i = (gdLookup.EditValue as ProjItem);
                if (i != null)
                    return i.WKT;
                else
                    return "";
            }
        }

        public int SelectedSRID
        {
            get
            {
                var i = (gdLookup.EditValue as ProjItem);
                if (i != null)
                    return i.SRID;
                else
                    return 0;
            }
        }

        private void cmdAddToPredefinedProjections_Click(object sender, EventArgs e)
        {
            // Inserting at index 0 puts the new entry first in both the grid and the saved list;
            // duplicates are not checked.
            projItems.Insert(0, new ProjItem(this.ProjectionWKT, true) {SRID = this.SRID});
            SaveUserdefinedItems();
            PopulateCombo();
        }

        private void cmdDeleteCurrentPredefined_Click(object sender, EventArgs e)
        {
            var itm = gdLookup.EditValue as ProjItem;

            if (itm != null && itm.UserDefined)
            {
                // Only Yes deletes; No and Cancel both leave the entry in place.
                if (MessageBox.Show("Are you sure you want to delete the current selected user defined projection?", "",
                    MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                {
                    projItems.Remove(itm);

                    this.SRID = 0;
                    // Clears the editor after the selected entry is removed.
                    this.ProjectionWKT = "";

                    SaveUserdefinedItems();
                    PopulateCombo();
                }
            }
            else
                MessageBox.Show("The current selected predefined projection, is not userdefined so it cannot be deleted");
        }

        public delegate string LookupProjectionDelegate(string key);

        public event LookupProjectionDelegate OnLookupProjection;

        /// <summary>
        /// When several handlers are attached, only the last one's return value is used; a null
        /// result falls back to the editor text.
        /// </summary>
        private string LookupProjection()
        {
            var projectionWkt = this.ProjectionWKT;

            if (OnLookupProjection != null)
            {
                var key = OnLookupProjection(projectionWkt);

                if (key != null)
                    return key;
                else
                    return projectionWkt;
            }
            else
                return projectionWkt;
        }

        private void LoadItems()
        {
            // Loads only once, so calling this again never duplicates entries.
            if (projItems.Count == 0)
            {
                Cursor.Current = Cursors.WaitCursor;
                LoadProjItems();
                PopulateCombo();
                Cursor.Current = Cursors.Default;
            }
        }

        private void ucProjection_Resize(object sender, EventArgs e)
        {
            // Keeps the editor 10 pixels inside the right and bottom edges of the control.
            txtProjectionWKT.Width = this.Width - txtProjectionWKT.Left - 10;
            txtProjectionWKT.Height = this.Height - txtProjectionWKT.Top - 10;
        }

        private void chkWellKnownText_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void gdLookup_EditValueChanged(object sender, EventArgs e)
        {
            var st = this.SelectedWKT;

            // Clearing the selection, or selecting an item with an empty definition, leaves the
            // editor text and SRID unchanged.
            if (st != "")
            {
                txtProjectionWKT.Text = this.SelectedWKT;
                numSRID.Value = this.SelectedSRID;
            }

            EnableControls();
        }

        private void txtProjectionWKT_TextChanged(object sender, EventArgs e)
        {
            EnableControls();
        }
    }
}
