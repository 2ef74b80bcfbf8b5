/*
 * Edits a transit-method gyro job. The job's item list is bound to the grid, and the azimuth, C
 * and gyro-indicated-north boxes plus the shared common panel feed the job's Calculate; the means,
 * standard deviations and derived angles then fill the read-only boxes. Grid cell edits, add and
 * remove from the context menu, azimuth changes, the common panel's DataChanged event and import
 * all end in CalculateResults. A busy flag shared by the Job setter and CalculateResults blocks
 * nested recalculation while controls are being filled. The DMS check box picks which grid columns
 * show and how the degree boxes display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraGrid.Views.Grid;

using BrireLix.Spatial;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller
{
  public partial class ucCalculateTransitMethod : UserControl, IEditorDocument
  {
    /// <summary>
    /// Created up front so the constructor's Job assignment binds real data before any container is
    /// set.
    /// </summary>
    CalculateTransitGyroJob transitGyroJob = new CalculateTransitGyroJob();

    IEditContainer editContainer;
    /// <summary>
    /// True while controls are being filled or results computed; CalculateResults returns at once
    /// while it is set.
    /// </summary>
    bool busy = false;

    string GYRO_XML_FILE_EXTENSION = "xml";

    /// <summary>
    /// InitializeComponent must come first because the Job setter writes to the designer controls.
    /// ModifyTextBoxes then applies the check box's initial DMS state to the boxes and the common
    /// panel.
    /// </summary>
    public ucCalculateTransitMethod()
    {
      InitializeComponent();

      Job = transitGyroJob;
      InitializeControls();
      ModifyTextBoxes();

      ucGyroCommon.DataChanged += new EventHandler(ucGyroCommon_DataChanged);
    }

    /// <summary>
    /// Set and get job 
    /// </summary>
    public CalculateTransitGyroJob Job
    {
      get { return transitGyroJob; }
      set
      {
        transitGyroJob = value;

        // Filling the boxes here can lead into textBoxTotalAzimuth's value-changed handler. The
        // flag stops that handler from reading half-filled boxes back into the job.
        busy = true;

        // A null job clears the grid and the three input boxes, while the result boxes keep
        // whatever they last showed.
        if(transitGyroJob == null)
        {
          gridControlMain.DataSource = null;
          textBoxTotalAzimuthGyroIndicatedNorth.SetValue(null);
          textBoxTotalC.SetValue(null);
          textBoxTotalAzimuth.SetValue(null);
        }
        else
        {
          gridControlMain.DataSource = transitGyroJob.Items;
          textBoxTotalAzimuth.SetValue(transitGyroJob.Azimuth);
          textBoxTotalAzimuthGyroIndicatedNorth.SetValue(transitGyroJob.AzimuthGyroIndicatedNorth);
          textBoxTotalC.SetValue(transitGyroJob.C);
        }

        // The common panel gets the same job reference, null included, so both controls edit one
        // object.
        ucGyroCommon.Job = transitGyroJob;

        busy = false;

        // Runs only after busy is cleared, so the results boxes are recomputed once from the job
        // just assigned, when there is one.
        if(transitGyroJob != null)
        {
          CalculateResults();
        }
      }
    }

    public bool Close()
    {
      return true;
    }

    public bool Save()
    {
      return true;
    }

    public bool CanClose()
    {
      return true;
    }

    public void Print()
    {
      buttonPrint_Click();
    }

    void ucGyroCommon_DataChanged(object sender, EventArgs e)
    {
      CalculateResults();
    }

    void CalculateC_Click(object sender, EventArgs e)
    {
      // The user is asked only when rows exist, and any answer but Yes leaves the table untouched.
      if(transitGyroJob.Items.Count > 0 || transitGyroJob.Items.Count > 0)
      {
        if(MessageBox.Show("Warning! Calculating C will delete all existing values in the table below. Do you want to continue?", 
          "Calculate C", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
        {
          return;
        }
      }

      if(editContainer != null)
      {
        editContainer.SetCurrentEditor(null);
      }
    }

    /// <summary>
    /// Stores the container, hands it to the common panel and lets InitJob prepare the job with it.
    /// Reassigning Job then rebinds the screen and recalculates.
    /// </summary>
    public void SetContainer(IEditContainer ic)
    {
      editContainer = ic;
      ucGyroCommon.EditContainer = ic;

      IEditContainerFunctions.InitJob(transitGyroJob, editContainer);
      //
      // Update screen
      //
      Job = transitGyroJob;
    }

    /// <summary>
    /// When rows exist, any answer but Yes ends the import before a file is picked.
    /// </summary>
    private void buttonListImport_Click(object sender, EventArgs ea)
    {
      if(transitGyroJob.Items.Count > 0)
      {
        if(MessageBox.Show("Warning! Importing a list will delete all existing values. Do you want to continue?",
          "Warning", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
        {
          return;
        }
      }

      OpenFileDialog ofd = new OpenFileDialog();

      ofd.Title = "Gyro List Import";
      ofd.Filter = Resources.ucCalibrateTransitMethod_btnSave_Click_XML_Files__xml_All_Files;
      ofd.DefaultExt = GYRO_XML_FILE_EXTENSION;

      if(ofd.ShowDialog(this) == DialogResult.OK)
      {
        try
        {
          XmlDocument doc = new XmlDocument();
          // With no resolver, loading the document does not fetch external resources it refers to.
          doc.XmlResolver = null;

          doc.Load(ofd.FileName);

          // Reads into the existing job object, so the reassignment below rebinds the grid and
          // boxes to the new contents.
          transitGyroJob.ReadXML(doc.DocumentElement);

          Job = transitGyroJob;

          CalculateResults();
        }
        catch(Exception ex)
        {
          MessageBox.Show("Could not import job from XML. Error: " + ex.Message);
        }
      }
    }

    /// <summary>
    /// Write file to XML file (xml save)
    /// </summary>  
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void buttonListExport_Click(object sender, EventArgs e)
    {
      SaveFileDialog sjd = new SaveFileDialog();

      sjd.Title = "Gyro List Export";
      sjd.Filter = Resources.ucCalibrateTransitMethod_btnSave_Click_XML_Files__xml_All_Files;
      sjd.DefaultExt = GYRO_XML_FILE_EXTENSION;

      if(sjd.ShowDialog(this) == DialogResult.OK)
      {
        try
        {
          // Disposing the writer at the end of the block flushes the XML to the file.
          using(XmlWriter writer = XmlWriter.Create(sjd.FileName))
          {
            this.transitGyroJob.WriteXML(writer);
          }
        }
        catch(Exception ex)
        {
          MessageBox.Show("Could not export job to XML. Error: " + ex.Message);
        }
      }
    }

    /// <summary>
    /// Copies the azimuth, common-panel, C and gyro-indicated-north inputs into the job, runs
    /// Calculate, then redraws the grid rows so computed columns such as Correction and Gyro North
    /// refresh before the result boxes are filled.
    /// </summary>
    void CalculateResults()
    {
      if(busy)
      {
        return; // or we get cross validation errors on some controls. 
      }

      busy = true;

      transitGyroJob.Azimuth = textBoxTotalAzimuth.GetValue();
      ucGyroCommon.UpdateJob();      

      transitGyroJob.C = textBoxTotalC.GetValue();
      transitGyroJob.AzimuthGyroIndicatedNorth = textBoxTotalAzimuthGyroIndicatedNorth.GetValue();

      transitGyroJob.Calculate();

      this.gridView1.InvalidateRows();

      // 
      // Update screen
      //
      textBoxMeanAmplitude.SetValue(transitGyroJob.AmplitudeMean);
      textBoxMeanTimeDifference.SetValue(transitGyroJob.TimeDifferenceMean);
      textBoxAmplitudeStdDev.SetValue(transitGyroJob.AmplitudeStdDev);
      textBoxTimeDifferenceStdDev.SetValue(transitGyroJob.TimeDifferenceStdDev);
      textBoxMeanGyroAngleToReference.SetValue(transitGyroJob.MeanGyroAngleToReference);
      textBoxMeridianConvergence.SetValue(transitGyroJob.MeridianConvergence);
      textBoxBearingToReferenceStation.SetValue(transitGyroJob.BearingToReference);


      busy = false;
    }

    void buttonPrint_Click(object sender, EventArgs e)
    {
      buttonPrint_Click();
    }

    void buttonPrint_Click()
    {
      IEditContainerFunctions.PrintJobAsRtf(
        "Gyro Transit Method",
        transitGyroJob,
        transitGyroJob.Description,
        editContainer,
        this
        );
    }

    /// <summary>
    /// Hides or shows all the grid columns in gridView1
    /// based on what the user selected in the DMS check box.
    /// </summary>
    void InitializeControls()
    {
      // Runs from the constructor and on every DMS toggle, so a layout change also recalculates.
      gridView1_Layout(gridView1);

      CalculateResults();
    }

    /// <summary>
    /// the layout of the grid.  Just top hide the fields
    /// the user can select to hide/show
    /// </summary>
    /// <param name="gridView_theodoliteStationResults"></param>
    void gridView1_Layout(GridView gridView_theodoliteStationResults)
    {
      // Columns are indexed in AddRange order: Index 0, Reading 1, Correction 2, GyroNorth 3, the
      // three DMS columns 4 to 6, Amplitude 7, TimeDifference 8. When checked, 0, 4, 5, 6, 7 and 8
      // show. When unchecked, 0, 1, 2, 3, 7 and 8 show. Any non-null Tag keeps a column visible in
      // both modes.
      if(checkBoxDMS.Checked)
      {
        for(int index = 0; index < gridView_theodoliteStationResults.Columns.Count; index++)
        {
          bool ShowInDms = gridView_theodoliteStationResults.Columns[index].FieldName.EndsWith("DMS");
          bool IsVisible = ShowInDms || gridView_theodoliteStationResults.Columns[index].Tag != null;

          // Using the collection index as VisibleIndex keeps shown columns in collection order,
          // and -1 hides a column.
          gridView_theodoliteStationResults.Columns[index].VisibleIndex = IsVisible ? index : -1;
        }
      }
      else
      {
        for(int index = 0; index < gridView_theodoliteStationResults.Columns.Count; index++)
        {
          bool ShowInDms = gridView_theodoliteStationResults.Columns[index].FieldName.EndsWith("DMS");
          bool IsVisible = !ShowInDms || gridView_theodoliteStationResults.Columns[index].Tag != null;

          gridView_theodoliteStationResults.Columns[index].VisibleIndex = IsVisible ? index : -1;
        }
      }
    }

    void buttonAdd_Click(object sender, EventArgs e)
    {
      int pos = gridView1.FocusedRowHandle;

      // A negative handle, meaning no focused data row, appends at the end. Otherwise the new item
      // goes before the focused row, which with sorting and filtering disabled is the same list
      // position.
      if(pos < 0)
      {
        pos = transitGyroJob.Items.Count;
      }

      transitGyroJob.Items.Insert(pos, new TransitGyroItem());

      CalculateResults();
    }



    void ButtonRemove_Click(object sender, EventArgs e)
    {
      int pos = gridView1.FocusedRowHandle;

      // With no focused row nothing is removed, but results are still recalculated.
      if(pos >= 0)
      {
        transitGyroJob.Items.RemoveAt(gridView1.GetDataSourceRowIndex(pos));
      }

      CalculateResults();
    }



    void textBoxTotalAzimuth_TextChanged(object sender, EventArgs e)
    {
      CalculateResults();
    }

    void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
    {
      CalculateResults();
    }

    void radioButtonDMS_CheckedChanged(object sender, EventArgs e)
    {
      InitializeControls();
      ModifyTextBoxes();
    }

    /// <summary>
    /// Hands the DMS state to the common panel and to every degree box under this control, except
    /// those tagged NeverModify; the amplitude mean and its standard deviation therefore always
    /// stay decimal.
    /// </summary>
    void ModifyTextBoxes()
    {
      bool dmsClass = checkBoxDMS.Checked;

      ucGyroCommon.DMS = dmsClass;

      ModifyTextBoxes(this, dmsClass);
    }

    void ModifyTextBoxes(Control ctrl, bool dmsClass)
    {
      if(ctrl is DegreeTextBox && ctrl.Tag as string != "NeverModify")
      {
        (ctrl as DegreeTextBox).SetUseDms(dmsClass);
      }

      // Recursion reaches boxes nested in panels, table layouts and the common panel's own
      // children.
      foreach(Control c in ctrl.Controls)
      {
        ModifyTextBoxes(c, dmsClass);
      }
    }
  }
}
