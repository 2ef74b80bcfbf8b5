/*
 * Shows a table of candidate matches in a read-only grid and lets the user pick one row from it. A
 * caller assigns Data, which binds the grid and writes a row-count caption into the status bar.
 * Binding raises the grid's data-source event, whose handler formats two numeric columns and sorts
 * one of them descending. The choose handler stores the focused row and closes the form, so the
 * caller reads ChosenRow after the form has closed. Closing through Escape or the cancel handler
 * does not assign a choice.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraGrid;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;

namespace BrireLix.Spatial.Controls
{
  /// <summary>
  /// Window to show lovely results from guess lookups.
  /// </summary>
  /// 
  public class frmMatchChoices : DevExpress.XtraBars.Ribbon.RibbonForm
  {
    /// <summary>
    /// The table last assigned through Data, handed back unchanged by the getter.
    /// </summary>
    private DataTable mData;
    /// <summary>
    /// Stays null until the choose handler finds a focused row, so a null here after the form
    /// closes means nothing was picked.
    /// </summary>
    private DataRow mChoice;

    private IContainer components;
    private DevExpress.XtraGrid.GridControl gridControl1;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
    private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
    private DevExpress.XtraBars.BarButtonItem barButtonPrint;
    private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar1;
    private DevExpress.XtraBars.BarStaticItem barStaticItem1;
    private DevExpress.XtraBars.BarButtonItem barButtonCancel;
    private DevExpress.XtraBars.BarButtonItem barButtonChoose;

    /// <summary>
    /// Construct a new choices window...
    /// </summary>
    /// 
    public frmMatchChoices ()
    {
      InitializeComponent ();
    }

    /// <summary>
    /// Sets the lovely guess results.
    /// </summary>
    /// 
    public DataTable Data
    {
      get
      {
        return mData;
      }
      set
      {
        mData = value;
        // Assigning DataSource raises gridControl1.DataSourceChanged, which runs
        // gridView1_DataSourceChanged and formats the new columns.
        gridControl1.DataSource = mData;
        // The Gstr entry is a format string whose first placeholder takes the row count; a table
        // of 12 rows puts 12 there.
        barStaticItem1.Caption = string.Format (Gstr.frmMatchChoices_TotalRowsPrefix, mData.Rows.Count);
      }
    }

    /// <summary>
    /// Gets the result the user had chosen.
    /// </summary>
    /// 
    public DataRow ChosenRow
    {
      // Meant to be read after the form has closed; holds the DataRow the grid showed as focused
      // at the moment of choosing.
      get
      {
        return mChoice;
      }
    }

    /// <summary>
    /// Opens the DevExpress ribbon print preview of what the grid currently shows, including its
    /// sort and formatting.
    /// </summary>
    private void barButtonPrint_ItemClick (object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      gridControl1.ShowRibbonPrintPreview ();
    }

    /// <summary>
    /// Hooked to KeyDown in InitializeComponent through a lambda that wraps the key data; with
    /// KeyPreview on, Escape pressed anywhere in the form closes it without setting a choice.
    /// </summary>
    private void frmMatchChoices_PreviewKeyDown (object sender, PreviewKeyDownEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
      {
        Close ();
      }
    }

    /// <summary>
    /// Both columns are looked up by the names held in Gstr, so the bound table must contain them;
    /// each gets numeric display formatting from the same Gstr format string.
    /// </summary>
    private void gridView1_DataSourceChanged (object sender, EventArgs e)
    {
      GridColumn gc = gridView1.Columns [Gstr.gridView1_GuessColumn];
      gc.DisplayFormat.FormatType = FormatType.Numeric;
      gc.DisplayFormat.FormatString = Gstr.gridView1_FormatNumberDecimals;
      // Sorting this column descending puts the highest guess values at the top of the list.
      gc.SortOrder = ColumnSortOrder.Descending;

      GridColumn gs = gridView1.Columns [Gstr.gridView1_DoubleColumnName];
      gs.DisplayFormat.FormatType = FormatType.Numeric;
      gs.DisplayFormat.FormatString = Gstr.gridView1_FormatNumberDecimals;
      gs.ToolTip = Gstr.gridView1_DoubleColumnTooltip;
    }

    /// <summary>
    /// Closes without touching mChoice, so ChosenRow keeps what it held, which is null unless a row
    /// was chosen before.
    /// </summary>
    private void barButtonCancel_ItemClick (object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      Close ();
    }

    private void barButtonChoose_ItemClick (object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // GetFocusedDataRow gives the DataRow behind the focused grid row, or null when no row has
      // focus, for example with an empty table.
      mChoice = gridView1.GetFocusedDataRow ();

      // Returns without closing so the user can focus a row and try again.
      if (mChoice == null)
      {
        MessageBox.Show (Gstr.frmMatchChoices_NoFocusMessageBoxText);
        return;
      }

      Close ();
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    ///
    protected override void Dispose (bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose ();
      }
      base.Dispose (disposing);
    }
    
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    ///
    private void InitializeComponent ()
    {
      // The title and body items built here are combined into one SuperToolTip that is attached to
      // barButtonChoose further down.
      ToolTipTitleItem ttiChooseClose = new ToolTipTitleItem ();
      ToolTipItem tiChooseClose = new ToolTipItem ();
      SuperToolTip sttChooseClose = new SuperToolTip ();
      ComponentResourceManager resources = new ComponentResourceManager (typeof (frmMatchChoices));
      gridControl1 = new DevExpress.XtraGrid.GridControl ();
      gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView ();
      ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl ();
      barButtonPrint = new DevExpress.XtraBars.BarButtonItem ();
      barStaticItem1 = new DevExpress.XtraBars.BarStaticItem ();
      barButtonCancel = new DevExpress.XtraBars.BarButtonItem ();
      barButtonChoose = new DevExpress.XtraBars.BarButtonItem ();
      ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage ();
      ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup ();
      ribbonStatusBar1 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar ();
      ((System.ComponentModel.ISupportInitialize)(gridControl1)).BeginInit ();
      ((System.ComponentModel.ISupportInitialize)(gridView1)).BeginInit ();
      ((System.ComponentModel.ISupportInitialize)(ribbonControl1)).BeginInit ();
      SuspendLayout ();
      // Docking with Fill makes the grid take the space between the ribbon and the status bar, so
      // the Location and Size set here are replaced by the layout.
      gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      gridControl1.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding (5, 5, 5, 5);
      gridControl1.Location = new System.Drawing.Point (0, 246);
      gridControl1.MainView = gridView1;
      gridControl1.Margin = new System.Windows.Forms.Padding (5, 5, 5, 5);
      gridControl1.MenuManager = ribbonControl1;
      gridControl1.Name = "gridControl1";
      gridControl1.Size = new System.Drawing.Size (1317, 814);
      gridControl1.TabIndex = 2;
      gridControl1.ViewCollection.AddRange (new DevExpress.XtraGrid.Views.Base.BaseView [] { gridView1 });
      // The handler is attached to gridControl1's event, so it runs each time the Data setter
      // assigns a new source.
      gridControl1.DataSourceChanged += new System.EventHandler (gridView1_DataSourceChanged);
      gridView1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      gridView1.DetailHeight = 619;
      gridView1.FixedLineWidth = 4;
      gridView1.GridControl = gridControl1;
      gridView1.Name = "gridView1";
      // Editable off and ReadOnly on keep the user from changing the shown matches, so the chosen
      // DataRow holds the values as supplied.
      gridView1.OptionsBehavior.Editable = false;
      gridView1.OptionsBehavior.ReadOnly = true;
      gridView1.OptionsView.ColumnAutoWidth = false;
      ribbonControl1.ExpandCollapseItem.Id = 0;
      ribbonControl1.Items.AddRange (new DevExpress.XtraBars.BarItem [] { ribbonControl1.ExpandCollapseItem, barButtonPrint, barStaticItem1, barButtonCancel, barButtonChoose });
      ribbonControl1.Location = new System.Drawing.Point (0, 0);
      ribbonControl1.Margin = new System.Windows.Forms.Padding (5, 5, 5, 5);
      // MaxItemId sits above the highest item Id used here, 18, so items added later get ids that
      // do not clash.
      ribbonControl1.MaxItemId = 20;
      ribbonControl1.Name = "ribbonControl1";
      ribbonControl1.Pages.AddRange (new DevExpress.XtraBars.Ribbon.RibbonPage [] { ribbonPage1 });
      ribbonControl1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office365;
      ribbonControl1.ShowApplicationButton = DefaultBoolean.False;
      ribbonControl1.Size = new System.Drawing.Size (1317, 246);
      ribbonControl1.StatusBar = ribbonStatusBar1;
      ribbonControl1.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
      barButtonPrint.Caption = "Print";
      barButtonPrint.Id = 14;
      barButtonPrint.ImageOptions.ImageUri.Uri = "Printer";
      barButtonPrint.Name = "barButtonPrint";
      barButtonPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler (barButtonPrint_ItemClick);
      barStaticItem1.Caption = "barStaticItem1";
      barStaticItem1.Id = 15;
      barStaticItem1.Name = "barStaticItem1";
      barButtonCancel.Caption = "Copy to clipboard";
      barButtonCancel.Id = 17;
      barButtonCancel.ImageOptions.ImageUri.Uri = "Copy";
      barButtonCancel.ItemShortcut = new DevExpress.XtraBars.BarShortcut ((Keys.C | Keys.Control));
      barButtonCancel.Name = "barButtonCancel";
      barButtonCancel.ShowItemShortcut = DefaultBoolean.True;
      barButtonCancel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler (barButtonChoose_ItemClick);
      barButtonChoose.Caption = "Close";
      barButtonChoose.Id = 18;
      barButtonChoose.ImageOptions.ImageUri.Uri = "Cancel";
      barButtonChoose.ItemShortcut = new DevExpress.XtraBars.BarShortcut ((Keys.X | Keys.Control));
      barButtonChoose.Name = "barButtonChoose";
      barButtonChoose.ShowItemShortcut = DefaultBoolean.True;
      ttiChooseClose.Text = "Close";
      tiChooseClose.LeftIndent = 6;
      tiChooseClose.Text = "Close the guess result list and do no further processing";
      sttChooseClose.Items.Add (ttiChooseClose);
      sttChooseClose.Items.Add (tiChooseClose);
      barButtonChoose.SuperTip = sttChooseClose;
      barButtonChoose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler (barButtonCancel_ItemClick);
      ribbonPage1.Groups.AddRange (new DevExpress.XtraBars.Ribbon.RibbonPageGroup [] { ribbonPageGroup1 });
      ribbonPage1.MergeOrder = 0;
      ribbonPage1.Name = "ribbonPage1";
      ribbonPage1.Text = "Choose one";
      ribbonPageGroup1.AllowTextClipping = false;
      ribbonPageGroup1.ItemLinks.Add (barButtonChoose);
      ribbonPageGroup1.ItemLinks.Add (barButtonCancel, "Use this one");
      ribbonPageGroup1.Name = "ribbonPageGroup1";
      ribbonPageGroup1.ShowCaptionButton = false;
      ribbonPageGroup1.Text = "Choose one";
      // barStaticItem1 is the caption that the Data setter rewrites with the row count.
      ribbonStatusBar1.ItemLinks.Add (barStaticItem1);
      ribbonStatusBar1.Location = new System.Drawing.Point (0, 1013);
      ribbonStatusBar1.Margin = new System.Windows.Forms.Padding (5, 5, 5, 5);
      ribbonStatusBar1.Name = "ribbonStatusBar1";
      ribbonStatusBar1.Ribbon = ribbonControl1;
      ribbonStatusBar1.Size = new System.Drawing.Size (1317, 47);
      AutoScaleDimensions = new System.Drawing.SizeF (10.0f, 23.0f);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size (1317, 1060);
      Controls.Add (ribbonStatusBar1);
      Controls.Add (gridControl1);
      Controls.Add (ribbonControl1);
      Icon = ((System.Drawing.Icon)(resources.GetObject ("$this.Icon")));
      // Needed for the form's KeyDown handler to see keys meant for child controls.
      KeyPreview = true;
      Margin = new System.Windows.Forms.Padding (5, 5, 5, 5);
      MinimizeBox = false;
      Name = "frmMatchChoices";
      Ribbon = ribbonControl1;
      // CenterParent centers the form over its owner when it is shown with one, for example
      // through ShowDialog.
      StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      StatusBar = ribbonStatusBar1;
      Text = "Possible matches";
      // KeyDown supplies KeyEventArgs, so the lambda builds a PreviewKeyDownEventArgs from
      // e.KeyData to reuse the preview-style handler, which checks only KeyCode.
      KeyDown += (s, e) => frmMatchChoices_PreviewKeyDown (s, new PreviewKeyDownEventArgs (e.KeyData));
      ((System.ComponentModel.ISupportInitialize)(gridControl1)).EndInit ();
      ((System.ComponentModel.ISupportInitialize)(gridView1)).EndInit ();
      ((System.ComponentModel.ISupportInitialize)(ribbonControl1)).EndInit ();
      ResumeLayout (false);
      PerformLayout ();
    }
    #endregion
  }
}
