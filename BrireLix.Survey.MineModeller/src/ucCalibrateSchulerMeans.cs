/*
 * A Windows Forms editor holds one CalibrateSchulerMeansGyroJob, binds its Items list to a
 * DevExpress grid and shares the job with a ucGyroCommon child control. Grid cell edits, row
 * insert, delete and clear, XML loading and the child's DataChanged event all end in
 * RecalculateItems. That method runs the job's Calculate and copies its results into read-only
 * DegreeTextBox fields. The DMS checkbox swaps which grid columns show and switches every
 * DegreeTextBox below this control between DMS and decimal display. The host's SetContainer
 * supplies the container that initialises the job and that closing and export use.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller
{
	public partial class ucCalibrateSchulerMeans : System.Windows.Forms.UserControl, IEditorDocument
	{
		private IEditContainer m_container;
        private CalibrateSchulerMeansGyroJob m_gyroJob = new CalibrateSchulerMeansGyroJob();
        /// <summary>
        /// Default extension, used as the first entry of both the open and save filters and as
        /// their DefaultExt.
        /// </summary>
        private string m_strExtDefault = ".sang";
        public ucCalibrateSchulerMeans()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Runs before the grid is bound, on the field-initialised job, so Calculate first runs
            // on an empty item list.
            ApplyColumnWidths();
    	    Job = m_gyroJob;
            // Subscribed after Job is set, so the constructor's own assignment does not trigger a
            // recalculation through this handler.
            commonCtrl.DataChanged += new EventHandler(commonCtrl_DataChanged);
        }

        public CalibrateSchulerMeansGyroJob Job
        {
            get
            {
                return m_gyroJob;
            }
            // A null job unbinds the grid and also hands null to commonCtrl.
            set
            {
                m_gyroJob = value;
                if (m_gyroJob != null)
                {
                    gridControl.DataSource = m_gyroJob.Items;
                }
                else
                {
                    gridControl.DataSource = null;
                }

                commonCtrl.Job = m_gyroJob;
            }
        }

        #region IEditorDocument interface

        public bool Close()
        {
            return true;
        }

        public bool Save()
        {
            return true;
        }

        /// <summary>
        /// Always true, so the host is never blocked here; the prompt about pending rows exists
        /// only in closeButton_Click.
        /// </summary>
        public bool CanClose()
        {
            return true;
        }

        public void Print()
        {
            OnExport();
        }

        #endregion

        /// <summary>
        /// Wired to the Export button's Click. With rows present, any answer but Yes (No, Cancel or
        /// closing the box) keeps the editor open; otherwise the container's current editor is
        /// cleared.
        /// </summary>
        private void closeButton_Click(object sender, System.EventArgs e)
		{
            if((m_gyroJob.Items.Count > 0) && 
                (MessageBox.Show("Checks will be lost as calibration has not been performed on these readings.\n\nDo you still want to clear", "Results Pending Checks", MessageBoxButtons.YesNoCancel) != DialogResult.Yes))
            {
                return;
            }

            if(m_container != null)
            {
                m_container.SetCurrentEditor(null);
            }
		}

		public void SetContainer(IEditContainer ic)
		{
			m_container = ic;
            commonCtrl.EditContainer = ic;
            // Reassigning Job after InitJob rebinds the grid and commonCtrl to the job in its
            // initialised state.
            IEditContainerFunctions.InitJob(m_gyroJob, m_container);
            Job = m_gyroJob;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            if ((m_gyroJob.Items.Count > 0) &&
                (MessageBox.Show("Continuing will discard all current values. \n\nDo you want to continue?", "Discard Current Editing", MessageBoxButtons.YesNoCancel) != DialogResult.Yes))
            {
                return;
            }

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Open a Calibrate Schuler and Means File";

            dlg.Filter = "Azimuth Gyro Calibration Files (*" + m_strExtDefault + ")|*" + m_strExtDefault + "|XML Files (*.xml)|*.xml";
            dlg.DefaultExt = m_strExtDefault;

            // Any exception from reading or parsing the file is shown in a message box, and the
            // grid is then neither rebound nor recalculated.
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(dlg.FileName);
                    m_gyroJob.ReadXML(doc.DocumentElement);
                    Job = m_gyroJob;
                    RecalculateItems();
                }
                catch(Exception ex)
                {
                    MessageBox.Show("Error : " + ex.Message);
                }
            }
        }

        private void OnSaveXML(object sender, System.EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "Save Calibrate Schuler and Means File";
            dlg.Filter = "Azimuth Gyro Calibration Files (*" + m_strExtDefault + ")|*" + m_strExtDefault + "|XML Files (*.xml)|*.xml";
      
            dlg.DefaultExt = m_strExtDefault;

            if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Disposing the writer at the end of the using block flushes and closes the
                    // file.
                    using (XmlWriter writer = XmlWriter.Create(dlg.FileName))
                    {
                        m_gyroJob.WriteXML(writer);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error : " + ex.Message);
                }
            }
        }

        private void viewStyleCheckedChanged(object sender, EventArgs e)
        {
            ApplyColumnWidths();
            SetCheckedControls();
        }

        /// <summary>
        /// Sets visibility, not widths. Column 0 (the "#" Number column) is skipped so it always
        /// shows. With DMS checked, the designer's columns 5–8 (FieldName ending "DMS") keep
        /// VisibleIndex i and columns 1–4 get -1; unchecked reverses this.
        /// </summary>
        private void ApplyColumnWidths()
        {
            if (chkDMS.Checked)
            {
                for (int i = 1; i < gridView.Columns.Count; i++)
                {
                    bool bAllow = gridView.Columns[i].FieldName.EndsWith("DMS");
                    gridView.Columns[i].VisibleIndex = (bAllow) ? i : -1;
                }
            }
            else
            {
                for (int i = 1; i < gridView.Columns.Count; i++)
                {
                    bool bAllow = gridView.Columns[i].FieldName.EndsWith("DMS");
                    gridView.Columns[i].VisibleIndex = (!bAllow) ? i : -1;
                }
            }

            RecalculateItems();
        }

        private void RecalculateItems()
        {
            // Calculate runs before InvalidateRows so the redrawn rows and the summary fields come
            // from the same calculation.
            m_gyroJob.Calculate();

            gridView.InvalidateRows();

            editStdDev.SetValue(m_gyroJob.StdDev);
            editAzimuthIndicatedNorth.SetValue(m_gyroJob.AzimuthGyroIndicatedNorth);
            editBearingIndicatedNorth.SetValue(m_gyroJob.BearingGyroIndicatedNorth);
            editAngleToNorth.SetValue(m_gyroJob.MeanGyroAngleToReference);
            editMeridianConvergence.SetValue(m_gyroJob.MeridianConvergence);

            editMeanAngleToReference.SetValue(m_gyroJob.Mean);
        }

        private void OnInsertItem(object sender, System.EventArgs e)
		{
            // A negative handle (no focused row) or one past the end appends instead. Example:
            // with 3 items and handle -1, nPos becomes 3 and the new item goes last.
            int nPos = gridView.FocusedRowHandle;
            if (nPos < 0 || nPos > m_gyroJob.Items.Count)
            {
                nPos = m_gyroJob.Items.Count;
            }
            m_gyroJob.Items.Insert(nPos, new SchulerMeansItem());
            RecalculateItems();
        }

        private void OnDeleteItem(object sender, System.EventArgs e)
        {
            int nPos = gridView.FocusedRowHandle;
            // A negative handle deletes nothing, but the job is still recalculated.
            if(nPos >= 0)
            {
                m_gyroJob.Items.RemoveAt(nPos);
            }
            RecalculateItems();
        }

        private void OnClear(object sender, System.EventArgs e)
        {
            // The prompt is shown even when the list is already empty.
            if (MessageBox.Show("Do you want to clear all existing reading", "Clear", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                return;
            }

            m_gyroJob.Items.Clear();
            RecalculateItems();
        }

        private void OnGridViewCellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            RecalculateItems();
        }

        private void OnReport(object sender, System.EventArgs e)
        {
            OnExport();
        }

		private void OnExport()
        {
            IEditContainerFunctions.PrintJobAsRtf("Calibrate Schuler and Gyro", m_gyroJob, m_gyroJob.Description, m_container, this);
        }

        private void SetCheckedControls()
        {
            bool bAllow = chkDMS.Checked;

            this.commonCtrl.DMS = bAllow;

            // The walk starts at this control, so DegreeTextBoxes nested inside commonCtrl and
            // both panels are switched too.
            SetDMSControlsChecked(this, bAllow);
        }

        void commonCtrl_DataChanged(object sender, EventArgs e)
        {
            RecalculateItems();
        }

        /// <summary>
        /// Depth-first recursion over the whole control tree; controls of any other type are passed
        /// through only to reach their children.
        /// </summary>
        private void SetDMSControlsChecked(Control c, bool bAllowed)
        {
            if (c is DegreeTextBox)
            {
                ((DegreeTextBox)c).SetUseDms(bAllowed);
            }

            foreach (Control child in c.Controls)
            {
                SetDMSControlsChecked(child, bAllowed);
            }
        }
	}
}
