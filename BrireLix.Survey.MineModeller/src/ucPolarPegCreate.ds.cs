/*
 * Edits a polar peg job. Each grid row holds a setup peg and readings from it, and the row's
 * computed location becomes a new peg. The host container passed to SetContainer supplies the data
 * set, DAL, current peg group and graphics, and most handlers use it without a null check, so
 * SetContainer must run first. Assigning Job binds the grid to the job's list and fills the header
 * through UpdateForm. Cell edits set per-row flags that drive the cell colouring and validation.
 * Saving writes the header into the job, validates the rows, copies each computed location into
 * its NewPeg, creates and approves the pegs through PegServices, clears the shared Cacheing.Cache
 * and releases the editor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial;
using BrireLix.Survey.MineModeller.Properties;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller
{
	/// <summary>
	/// The IEditorDocument members Close, Save and CanClose all return true without doing any work,
	/// so pegs are written only from the button handler int_Save.
	/// </summary>
	public class ucPolarPegCreate : System.Windows.Forms.UserControl, IEditorDocument
	{
		/// <summary>
		/// Host container set by SetContainer. Load, save, zoom, print and the grid handlers all
		/// dereference it.
		/// </summary>
		private IEditContainer dlg;
		/// <summary>
		/// Backing field for Job. The grid handlers index job.List with data-source row indexes, so
		/// the grid must stay bound to this same list.
		/// </summary>
		private PolarPegJob job;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btn_NewPeg;
		private System.Windows.Forms.Button btnZoom;
		private System.Windows.Forms.Button btn_Print;
		private System.Windows.Forms.ContextMenuStrip polarPegMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_PolarPeg_DeletePolarPeg;
		private System.Windows.Forms.ToolStripSeparator menuItem1;
		private System.Windows.Forms.ToolStripMenuItem reportsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exportToExcelToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem exportToCSVToolStripMenuItem;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox rpGridPeg;
		private DevExpress.XtraGrid.Views.Grid.GridView grid_View_PorlarPeg;
		private DevExpress.XtraGrid.Columns.GridColumn gv_SetupPegName;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
		private DevExpress.XtraGrid.Columns.GridColumn gv_SetupHeight;
		private DevExpress.XtraGrid.Columns.GridColumn gv_Z;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn gv_ZenithDMS;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
		private DevExpress.XtraGrid.Columns.GridColumn gv_SlopeDistance;
		private DevExpress.XtraGrid.Columns.GridColumn gv_NewPegName;
		private DevExpress.XtraGrid.Columns.GridColumn gv_X;
		private DevExpress.XtraGrid.Columns.GridColumn gv_Y;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
		private DevExpress.XtraGrid.Columns.GridColumn gv_NewPegHeight;
		private DevExpress.XtraGrid.GridControl grd_PolarPeg;
		private System.Windows.Forms.TabControl tab_PolarPeg;
		private System.Windows.Forms.TabPage tp_Main;
		private System.Windows.Forms.CheckBox chkboxShowUnknown;
		private System.Windows.Forms.TextBox txt_FieldBookPage;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txt_FieldBook;
		private System.Windows.Forms.Label label8;
		private DevExpress.XtraEditors.ComboBoxEdit cb_PegType;
		private System.Windows.Forms.Label label9;
		private DevExpress.XtraEditors.ComboBoxEdit cb_Workplace;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DateTimePicker dtp_Date;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txt_Surveyor;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TabPage tp_Comments;
		private System.Windows.Forms.RichTextBox txt_SurveyorComments;
		private System.Windows.Forms.ToolStripMenuItem showUnsentSitePegsToolStripMenuItem;
		private System.Windows.Forms.Button btn_Save;
		private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
		private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;
		private System.Windows.Forms.Panel pnl_ButtonPanel;
		private System.Windows.Forms.Button btnMakeHole;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

		public ucPolarPegCreate()
		{
			InitializeComponent();
		}

		public string Title
		{
			// The tab caption doubles as the job description: SaveJobDetails copies it into
			// Job.Description.
			get { return tp_Main.Text; }
			set { tp_Main.Text = value; }
		}

		private void ucPegCreate_Load(object sender, EventArgs e)
		{
			// The designer starts this box read-only. Here it is unlocked only when the
			// container's settings allow the name to change.
			txt_Surveyor.ReadOnly = !dlg.GetSettings().AllowSurveyorNameChange;
		}

		/// <summary>
		/// Runs when focus leaves the panel. An unsaved job (no JobID) that has rows keeps the
		/// editor current unless the user answers Yes. Answering No or Cancel also skips saving the
		/// last peg type.
		/// </summary>
		private void ucPegCreate_Leave(object sender, EventArgs e)
		{
			// The prompt appears only for an unsaved job with rows. A Yes answer does not call
			// int_Save; it only lets the steps below run.
			if (!Job.JobID.HasValue && Job.List.Count > 0 &&
				MessageBox.Show("Do you wish to save changes ?", "PrimeMine", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
				return;

			// Passing null tells the container that no editor is current.
			if (dlg != null)
				dlg.SetCurrentEditor(null);

			// A null selection is stored as an empty string, so the next SetContainer selects
			// nothing rather than failing.
			Settings.GetInstance().LastPolarPegType = (cb_PegType.SelectedItem ?? string.Empty).ToString();
			Settings.GetInstance().Save();
		}

		#region ICreateContainer Members

		/// <summary>
		/// Fills the setup-peg and workplace lists, each only once per cache lifetime. Later
		/// instances Assign a copy from the cached repository item instead of rereading the tables.
		/// Passing null only clears the container.
		/// </summary>
		public void SetContainer(IEditContainer ic)
		{
			dlg = ic;
			if (ic != null)
			{
				Cursor.Current = Cursors.WaitCursor;

				// Optimised to use a cached list
				if (!Cacheing.Cache.ContainsKey("rpGridPeg"))
				{
					// Sorting is off while adding and turned on afterwards, so the list is sorted
					// once at the end. Only approved pegs are offered as setup pegs.
					rpGridPeg.Sorted = false;
					foreach (MineModellerData.PegRow pr in ic.Data.Peg.Rows)
						if (dlg.IsPegApproved(pr))
							rpGridPeg.Items.Add(pr.PegID.Trim());
					rpGridPeg.Sorted = true;
					// The cache holds this control's own repository item, not a copy. Later
					// editors copy its items from it through Assign.
					Cacheing.Cache["rpGridPeg"] = rpGridPeg;
				}
				else
					rpGridPeg.Assign(Cacheing.Cache["rpGridPeg"] as DevExpress.XtraEditors.Repository.RepositoryItem);

				// Optimised to use a cached list
				if (!Cacheing.Cache.ContainsKey("rpWorkplace"))
				{
					cb_Workplace.Properties.Sorted = false;

					// Unlike setup pegs, every workplace row is offered, with no approval filter.
					foreach (MineModellerData.WorkplaceRow wr in ic.Data.Workplace.Rows)
						cb_Workplace.Properties.Items.Add(wr.WorkPlaceID.Trim());
					cb_Workplace.Properties.Sorted = true;
					// The combo's Properties object is cached under its own key, separate from the
					// setup-peg list.
					Cacheing.Cache["rpWorkplace"] = cb_Workplace.Properties;
				}
				else
					cb_Workplace.Properties.Assign(Cacheing.Cache["rpWorkplace"] as DevExpress.XtraEditors.Repository.RepositoryItem);

				// Peg types are reloaded on every call. Selecting the remembered type finds
				// nothing if that code is no longer in the table.
				foreach (MineModellerData.PegTypeRow pr in ic.Data.PegType.Rows)
					cb_PegType.Properties.Items.Add(pr.PegTypeCode.Trim());
				cb_PegType.SelectedItem = Settings.GetInstance().LastPolarPegType;
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Header fields are written to the job and settings before validation, so they are kept
		/// even when validation fails. ValidateEntireForm then copies each row's computed location,
		/// backsight and floor into NewPeg. It must run before NewPeg is read below.
		/// </summary>
		private void int_Save(object sender, EventArgs e)
		{
			// SaveJobDetails returns true on every path, so it never stops the save.
			SaveJobDetails();
			if (!ValidateEntireForm()) return;

			// This is the same group that the new-peg-name check in CellValueChanged looks names
			// up in.
			Job.List.PegGroup = dlg.CurrentGroup;
			// SelectedItem cannot be null here because validation required SelectedIndex != -1 for
			// both combos.
			Job.List.PegType = cb_PegType.SelectedItem.ToString();
			Job.List.Workplace = cb_Workplace.SelectedItem.ToString();

			try
			{
				// The service works on the container's in-memory data set and its DAL together.
				PegServices Svc = new PegServices(dlg.Data, dlg.GetDAL());

				List<Peg> newItems = new List<Peg>();

				// Pegs are gathered in list order, which is the grid order because sorting is
				// turned off.
				foreach (PolarPegItem pi in Job.List)
					newItems.Add(pi.NewPeg);

				if (newItems.Count > 0)
				{
					// Every peg is created in the group of the first peg. Pegs are created before
					// the job is approved. An empty list skips both calls.
					Svc.CreateOrUpdatePeg(newItems, Job, newItems[0].PegGroup, false);
					// The approval is recorded under the logged-in user's full name.
					Svc.ApprovePeg(Job, frmLogin.CurrentFullUserName());
				}

				// Clearing the cache makes the next editor rebuild its lists so newly approved
				// pegs appear. On an error the cache is kept and the editor stays open.
				Cacheing.Cache.Clear();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error occured saving pegs\r\n" + ex.Message);
				return;
			}

			// Reached only after a successful save, so a failed validation or an exception leaves
			// the editor open.
			dlg.SetCurrentEditor(null);
		}

		private void btn_Zoom_Click(object sender, EventArgs e)
		{
			// A job with one peg, or all pegs at one point, has a zero-size box. It is grown by 10
			// first so the 30% margin below has something to scale. For example, a 100 x 50 box
			// gets 30 and 15 added in total.
			BoundingBox Box = Job.Bounds;
			if (Box.Width() == 0 && Box.Height() == 0 && Box.Depth() == 0)
				Box = Box.Expand(10);
			Box = Box.ExpandByFactor(0.3);

			// The box's lower and upper corners are passed as the zoom extents for the view chosen
			// in Settings.
			dlg.Graphics.ZoomTo(Settings.GetInstance().ActiveView,
				Box.Lower.X, Box.Lower.Y, Box.Lower.Z,
				Box.Upper.X, Box.Upper.Y, Box.Upper.Z);
		}
		#endregion

		#region IEditContainer Members

		public bool Close()
		{
			// No unsaved-row check is made here; the only save prompt is in ucPegCreate_Leave.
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
			// Job is dereferenced here, so printing needs an assigned job. Its description is
			// passed as the document title.
			IEditContainerFunctions.PrintJobAsWordDoc(Job, dlg, "Polar Peg Job Template", Job.Description, this);
		}

		#endregion

		private void int_Print(object sender, EventArgs e)
		{
			Print();
		}

		#region User Interface

		/// <summary>
		/// Assigning a job rebinds the grid to its list and refreshes the header. Null unbinds the
		/// grid and leaves the header fields as they were.
		/// </summary>
		public PolarPegJob Job
		{
			get { return job; }
			set
			{
				job = value;
				if (job != null)
					grd_PolarPeg.DataSource = job.List;
				else
					grd_PolarPeg.DataSource = null;

				// UpdateForm also runs for null, but it returns at once, so the header keeps the
				// old job's values.
				UpdateForm();
			}
		}

		/// <summary>
		/// Stops at the first invalid row and selects it. For valid rows it writes the derived
		/// values into NewPeg, so a passing call changes the job. With no job it passes.
		/// </summary>
		private bool ValidateEntireForm()
		{
			// The combo checks come before the row loop, so a missing workplace is reported before
			// any row problem.
			if (null == job) return true;

			if (cb_Workplace.SelectedIndex == -1)
			{
				MessageBox.Show("You need to specify a workplace");
				cb_Workplace.Focus();
				return false;
			}

			if (!ValidatePegType())
				return false;

			for (int nRow = 0; nRow < job.List.Count; nRow++)
			{
				PolarPegItem pi = job.List[nRow];

				// A row needs a known setup peg and a computed location before a peg can be made
				// from it.
				if (!pi.SetupPegKnown || !pi.NewPegLocation.HasValue)
				{
					MessageBox.Show("Cannot create pegs at location", "Exclamation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					grid_View_PorlarPeg.Focus();
					// The list index is passed as a row handle. The two agree because sorting and
					// grouping are turned off.
					grid_View_PorlarPeg.SelectRow(nRow);

					return false;
				}

				if (string.IsNullOrEmpty(pi.NewPegName))
				{
					MessageBox.Show("You need to specify the new peg name", "Exclamation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					grid_View_PorlarPeg.Focus();
					grid_View_PorlarPeg.SelectRow(nRow);

					return false;
				}

				// Value is safe here because the row check above returned on a missing location.
				// For example, if rows 0 and 1 are valid and row 2 has no name, NewPeg is updated
				// for rows 0 and 1, row 2 is selected, and the method returns false.
				pi.NewPeg.Location = pi.NewPegLocation.Value;
				pi.NewPeg.BacksightPegID = pi.SetupPegName;
				pi.NewPeg.FloorElevation = pi.NewFloor;
			}

			return true;
		}

		private bool ValidatePegType()
		{
			// An index of -1 means no list item is selected.
			if (cb_PegType.SelectedIndex == -1)
			{
				MessageBox.Show("You need to specify a peg type");
				cb_PegType.Focus();
				return false;
			}

			return true;
		}

		private bool SaveJobDetails()
		{
			if (null == job) return true;

			Job.Surveyor = txt_Surveyor.Text;
			// The job type is fixed here, whatever the job held before.
			Job.Type = "Polar";
			Job.Description = tp_Main.Text;
			Job.FieldBook = txt_FieldBook.Text;
			Job.FieldBookPage = txt_FieldBookPage.Text;

			// Empty comments are stored as null. UpdateForm maps null back to an empty box.
			if (!string.IsNullOrEmpty(txt_SurveyorComments.Text))
				Job.SurveyorComments = txt_SurveyorComments.Text;
			else
				Job.SurveyorComments = null;

			// Update the latest settings...
			Settings.GetInstance().LastFieldBook = Job.FieldBook;
			Settings.GetInstance().LastFieldBookPage = Job.FieldBookPage;
			// The settings singleton is saved on every call, even when validation later fails.
			Settings.GetInstance().Save();

			return true;
		}

		private void UpdateForm()
		{
			if (null == job) return;

			txt_Surveyor.Text = Job.Surveyor;
			// The date is only shown. SaveJobDetails does not copy it back into the job.
			dtp_Date.Value = Job.DateCreated;
			txt_FieldBook.Text = Job.FieldBook;
			txt_FieldBookPage.Text = Job.FieldBookPage;
			txt_SurveyorComments.Text = Job.SurveyorComments != null ? Job.SurveyorComments : string.Empty;

			// Workplace and peg type are not stored on the job, so they are read back from the
			// first peg. An empty list leaves both combos unchanged.
			if (Job.List.Count > 0)
			{
				// The combo Text is set from the first peg, not SelectedItem.
				cb_Workplace.Text = Job.List[0].NewPeg.Workplace;
				cb_PegType.Text = Job.List[0].NewPeg.PegType;
			}

			// Runs last, so a saved job's controls are locked after they have been filled.
			UpdateStarState();
		}

		private void SetSurveyorColours(Control ctrl, bool bOK)
		{
			// WhiteSmoke marks an acceptable value and red marks a problem.
			ctrl.BackColor = bOK ? Color.WhiteSmoke : Color.Red;
		}

		/// <summary>
		/// Recurses into containers and switches only the listed editor types. Labels and buttons
		/// are left as they are.
		/// </summary>
		private void SetEnableOnSurveyDetails(Control ctrl, bool bEnabled)
		{
			foreach (Control ctrlStepItem in ctrl.Controls)
			{
				// A control that matches is switched and not searched further. Any other control
				// is treated as a container and its children are searched.
				if (ctrlStepItem is DegreeTextBox
					|| ctrlStepItem is TextBox
					|| ctrlStepItem is NumericTextBox
					|| ctrlStepItem is ComboBoxEdit
					|| ctrlStepItem is DateTimePicker)
				{
					ctrlStepItem.Enabled = bEnabled;
				}
				else
				{
					SetEnableOnSurveyDetails(ctrlStepItem, bEnabled);
				}
			}
		}

		/// <summary>
		/// A job that already has a JobID has been saved, so its header and grid are locked against
		/// further edits.
		/// </summary>
		private void UpdateStarState()
		{
			// Job is dereferenced without a check. UpdateForm, its caller, has already returned on
			// a null job.
			if (!Job.JobID.HasValue) return;

			cb_PegType.Enabled = false;
			cb_Workplace.Enabled = false;

			// Read-only on the view stops cell edits. The context menu's delete is not affected by
			// this setting.
			grid_View_PorlarPeg.OptionsBehavior.ReadOnly = true;
			btn_NewPeg.Enabled = false;

			txt_FieldBook.Enabled = false;
			txt_FieldBookPage.Enabled = false;
			dtp_Date.Enabled = false;

			txt_SurveyorComments.ReadOnly = true;
		}

		#endregion

		private void grid_View_PorlarPeg_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			// The flags set here drive the cell colouring and ValidateEntireForm. An unknown setup
			// peg has its location reset to the origin so no stale coordinates remain.
			if (e.Column == gv_SetupPegName)
			{
				// A cleared cell becomes an empty name, which finds no approved peg and marks the
				// row unknown.
				string sPegName = (e.Value == null) ? string.Empty : e.Value.ToString();
				// Only approved pegs count, which matches the approval filter on the dropdown list
				// built in SetContainer.
				MineModellerData.PegRow prSetup = dlg.LookupApprovedPeg(sPegName);

				PolarPegItem pi = null;
				// A negative index means the new-item row, which has no list entry yet.
				int nRowIndex = grid_View_PorlarPeg.GetDataSourceRowIndex(e.RowHandle);
				if (nRowIndex >= 0)
				{
					pi = job.List[nRowIndex];

					if (prSetup == null)
					{
						pi.SetupPegKnown = false;
						pi.SetupPeg.Location = new SPoint3D(0.0, 0.0, 0.0);
					}
					else
					{
						pi.SetupPegKnown = true;
						// The setup location is copied from the peg row's X, Y and Z.
						pi.SetupPeg.Location = new SPoint3D(prSetup.X, prSetup.Y, prSetup.Z);
					}
				}
			}
			else if (e.Column == gv_NewPegName)
			{
				string sPegName = (e.Value == null) ? string.Empty : e.Value.ToString();
				// The lookup is limited to the current group. A match means the name is already
				// taken and the cell is shown in red.
				MineModellerData.PegRow pr = dlg.Data.Peg.FindByPegGroupCodePegID(dlg.CurrentGroup, sPegName);

				PolarPegItem pi = null;
				int nRowIndex = grid_View_PorlarPeg.GetDataSourceRowIndex(e.RowHandle);
				if (nRowIndex >= 0)
				{
					pi = job.List[nRowIndex];

					if (pr == null)
					{
						// Here false is the acceptable case: no peg in the current group already
						// uses the name.
						pi.NewPegKnown = false;
					}
					else
					{
						pi.NewPegKnown = true;
					}
				}
			}
		}

		private void grid_View_PorlarPeg_RowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			// This runs for every painted cell. A negative index, for example the new-item row,
			// gets no styling.
			int nRowIndex = grid_View_PorlarPeg.GetDataSourceRowIndex(e.RowHandle);

			PolarPegItem pi = null;
			if (nRowIndex >= 0)
			{
				pi = job.List[nRowIndex];
				if (e.Column == gv_SetupPegName)
				{
					if (!pi.SetupPegKnown)
					{
						// Pink marks a setup peg that is not an approved peg.
						DevExpress.Utils.AppearanceObject appearance = new DevExpress.Utils.AppearanceObject();
						// White text on pink marks the setup-peg cell of a row whose setup peg is
						// unknown.
						appearance.BackColor = Color.Pink;
						appearance.ForeColor = Color.White;
						e.CombineAppearance(appearance);
					}
				}
				else if (e.Column == gv_NewPegName)
				{
					if (pi.NewPegKnown)
					{
						DevExpress.Utils.AppearanceObject appearance = new DevExpress.Utils.AppearanceObject();
						// Only the text colour changes; the cell keeps its background.
						appearance.ForeColor = Color.Red;
						e.CombineAppearance(appearance);
					}
				}
			}
		}

		/// <summary>
		/// Visible columns are numbered in collection order starting at 1. Hidden columns get -1.
		/// </summary>
		private void ShowOrHideColumns(bool bShowUnknown)
		{
			bool bVisible;
			string sPropertyName;
			int iVisibleIndex = 1;
			// Columns are walked in designer order. Any field name not in the switch stays visible
			// and keeps its caption. For example, with bShowUnknown true, HA is numbered 4 and VA
			// 5, HADMS and VADMS get -1, and New Peg Name is numbered 8.
			foreach (GridColumn gc in grid_View_PorlarPeg.Columns)
			{
				bVisible = true;

				sPropertyName = gc.FieldName;
				switch (sPropertyName)
				{
					case "HADMS":
						bVisible = !bShowUnknown;
						// The decimal and DMS pair share one caption, so the header reads the same
						// in either mode.
						gc.Caption = "Horizontal Angle";
						break;
					case "HA":
						bVisible = bShowUnknown;
						gc.Caption = "Horizontal Angle";
						break;
					case "VADMS":
						bVisible = !bShowUnknown;
						gc.Caption = "Zenith";
						break;
					case "VA":
						bVisible = bShowUnknown;
						gc.Caption = "Zenith";
						break;
				}

				if (bVisible)
				{
					gc.VisibleIndex = iVisibleIndex;
					++iVisibleIndex;
				}
				else
					gc.VisibleIndex = -1;
			}
		}

		private void btn_ShowAsUnknownSide_Click(object sender, EventArgs e)
		{
			// The checkbox starts checked in the designer.
			ShowOrHideColumns(chkboxShowUnknown.Checked);
		}

		/// <summary>
		/// Only the first selected row is removed. The row handle is used as the list index;
		/// sorting and grouping are disabled in the designer, which keeps handles in list order.
		/// </summary>
		private void MenuItem_PolarPeg_DeletePolarPeg_Click(object sender, EventArgs e)
		{
			int[] anSelectedRow = grid_View_PorlarPeg.GetSelectedRows();
			if (anSelectedRow.Length <= 0) return;
			// A negative handle, as on the new-item row, is not a list index, so nothing is
			// removed.
			if (anSelectedRow[0] >= 0)
			{
				// No and Cancel both leave the row in place.
				if (MessageBox.Show("Are you sure you wish to remove the Polar Peg Record?", string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
					return;

				Job.List.RemoveAt(anSelectedRow[0]);
				// The list changed outside the grid, so the view is refreshed to redraw its rows.
				grid_View_PorlarPeg.RefreshData();
			}
		}

		private void MenuItem_PolarPeg_ExportToExcel_Click(object sender, EventArgs e)
		{
			Export.ExportToExcel(grid_View_PorlarPeg);
		}

		private void MenuItem_PolarPeg_ExportToCSV_Click(object sender, EventArgs e)
		{
			Export.ExportToCsv(grid_View_PorlarPeg);
		}

		private void int_CreatePeg(object sender, EventArgs e)
		{
			CreatePegs();
		}

		/// <summary>
		/// Plot settings come from the peg type whose trimmed code matches the combo text. If no
		/// type matches, nothing is plotted and no message is shown.
		/// </summary>
		private void CreatePegs()
		{
			// Validation writes each NewPeg's location, backsight and floor first, so the plot
			// uses the computed values.
			if (!ValidateEntireForm()) return;

			PegPlotTypeParameters pars = null;
			foreach (MineModellerData.PegTypeRow pr in dlg.Data.PegType.Rows)
				if (pr.PegTypeCode.Trim() == cb_PegType.Text)
				{
					// The stored plot settings for the matched peg type are deserialized. The loop
					// stops at the first match.
					pars = PegPlotTypeParameters.Deserialize(pr.PegTypePlotPars);
					break;
				}
			if (null == pars)
			{
				return;
			}

			// The grid view itself is passed to the plotting helper, together with the container.
			IEditContainerFunctions.PlotPegs(grid_View_PorlarPeg, dlg, pars);
		}

		private void int_btn_NewPeg(object sender, EventArgs e)
		{
			CreatePegs();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					// The container owns the context menu, the printing system and the print link,
					// which were all created with it, so disposing it disposes them.
					this.components.Dispose();
				}
			}
			// The base call disposes the child controls, including the grid and the tab pages.
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btn_NewPeg = new System.Windows.Forms.Button();
			this.btnZoom = new System.Windows.Forms.Button();
			this.btn_Print = new System.Windows.Forms.Button();
			this.polarPegMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.MenuItem_PolarPeg_DeletePolarPeg = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.showUnsentSitePegsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportToExcelToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.exportToCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rpGridPeg = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.grid_View_PorlarPeg = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gv_SetupPegName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gv_SetupHeight = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gv_Z = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gv_ZenithDMS = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gv_SlopeDistance = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gv_NewPegName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gv_X = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gv_Y = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gv_NewPegHeight = new DevExpress.XtraGrid.Columns.GridColumn();
			this.grd_PolarPeg = new DevExpress.XtraGrid.GridControl();
			this.tab_PolarPeg = new System.Windows.Forms.TabControl();
			this.tp_Main = new System.Windows.Forms.TabPage();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.label6 = new System.Windows.Forms.Label();
			this.txt_FieldBookPage = new System.Windows.Forms.TextBox();
			this.chkboxShowUnknown = new System.Windows.Forms.CheckBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txt_Surveyor = new System.Windows.Forms.TextBox();
			this.txt_FieldBook = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.dtp_Date = new System.Windows.Forms.DateTimePicker();
			this.cb_PegType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label4 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.cb_Workplace = new DevExpress.XtraEditors.ComboBoxEdit();
			this.tp_Comments = new System.Windows.Forms.TabPage();
			this.txt_SurveyorComments = new System.Windows.Forms.RichTextBox();
			this.btn_Save = new System.Windows.Forms.Button();
			this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem(this.components);
			this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
			this.pnl_ButtonPanel = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.btnMakeHole = new System.Windows.Forms.Button();
			this.polarPegMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rpGridPeg)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grid_View_PorlarPeg)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grd_PolarPeg)).BeginInit();
			this.tab_PolarPeg.SuspendLayout();
			this.tp_Main.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cb_PegType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cb_Workplace.Properties)).BeginInit();
			this.tp_Comments.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
			this.pnl_ButtonPanel.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btn_NewPeg
			// 
			this.btn_NewPeg.Image = ImageResources.GetBitmap78();
			this.btn_NewPeg.Location = new System.Drawing.Point(156, 3);
			this.btn_NewPeg.Name = "btn_NewPeg";
			this.btn_NewPeg.Size = new System.Drawing.Size(126, 41);
			this.btn_NewPeg.TabIndex = 19;
			this.btn_NewPeg.Text = "New Peg(s)";
			this.btn_NewPeg.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btn_NewPeg.UseVisualStyleBackColor = true;
			this.btn_NewPeg.Click += new EventHandler(this.int_Save);
			// 
			// btnZoom
			// 
			this.btnZoom.Image = ImageResources.GetBitmap89();
			this.btnZoom.Location = new System.Drawing.Point(462, 3);
			this.btnZoom.Name = "btnZoom";
			this.btnZoom.Size = new System.Drawing.Size(126, 41);
			this.btnZoom.TabIndex = 20;
			this.btnZoom.Text = "Zoom";
			this.btnZoom.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnZoom.UseVisualStyleBackColor = true;
			this.btnZoom.Click += new EventHandler(this.btn_Zoom_Click);
			// 
			// btn_Print
			// 
			this.btn_Print.Image = ImageResources.GetBitmap34();
			this.btn_Print.Location = new System.Drawing.Point(3, 3);
			this.btn_Print.Name = "int_print";
			this.btn_Print.Size = new System.Drawing.Size(126, 41);
			this.btn_Print.TabIndex = 21;
			this.btn_Print.Text = "Print";
			this.btn_Print.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btn_Print.UseVisualStyleBackColor = true;
			this.btn_Print.Click += new EventHandler(this.int_Print);
			// 
			// polarPegMenuStrip
			// 
			this.polarPegMenuStrip.ImageScalingSize = new System.Drawing.Size(28, 28);
			this.polarPegMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_PolarPeg_DeletePolarPeg,
            this.menuItem1,
            this.showUnsentSitePegsToolStripMenuItem,
            this.reportsToolStripMenuItem});
			this.polarPegMenuStrip.Name = "polarPegMenuStrip";
			this.polarPegMenuStrip.Size = new System.Drawing.Size(219, 118);
			// 
			// MenuItem_PolarPeg_DeletePolarPeg
			// 
			this.MenuItem_PolarPeg_DeletePolarPeg.Image = ImageResources.GetBitmap81();
			this.MenuItem_PolarPeg_DeletePolarPeg.Name = "MenuItem_PolarPeg_DeletePolarPeg";
			this.MenuItem_PolarPeg_DeletePolarPeg.Size = new System.Drawing.Size(218, 36);
			this.MenuItem_PolarPeg_DeletePolarPeg.Text = "Delete Polar Peg";
			this.MenuItem_PolarPeg_DeletePolarPeg.Click += new EventHandler(this.MenuItem_PolarPeg_DeletePolarPeg_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Name = "menuItem1";
			this.menuItem1.Size = new System.Drawing.Size(215, 6);
			// 
			// showUnsentSitePegsToolStripMenuItem
			// 
			this.showUnsentSitePegsToolStripMenuItem.Name = "showUnsentSitePegsToolStripMenuItem";
			this.showUnsentSitePegsToolStripMenuItem.Size = new System.Drawing.Size(218, 36);
			this.showUnsentSitePegsToolStripMenuItem.Text = "Show Unknown Side";
			this.showUnsentSitePegsToolStripMenuItem.Click += new EventHandler(this.int_btn_NewPeg);
			// 
			// reportsToolStripMenuItem
			// 
			this.reportsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToExcelToolStripMenuItem1,
            this.exportToCSVToolStripMenuItem});
			this.reportsToolStripMenuItem.Name = "reportsToolStripMenuItem";
			this.reportsToolStripMenuItem.Size = new System.Drawing.Size(218, 36);
			this.reportsToolStripMenuItem.Text = "Export";
			// 
			// exportToExcelToolStripMenuItem1
			// 
			this.exportToExcelToolStripMenuItem1.Name = "exportToExcelToolStripMenuItem1";
			this.exportToExcelToolStripMenuItem1.Size = new System.Drawing.Size(178, 40);
			this.exportToExcelToolStripMenuItem1.Text = "Excel";
			this.exportToExcelToolStripMenuItem1.Click += new EventHandler(this.MenuItem_PolarPeg_ExportToExcel_Click);
			// 
			// exportToCSVToolStripMenuItem
			// 
			this.exportToCSVToolStripMenuItem.Name = "exportToCSVToolStripMenuItem";
			this.exportToCSVToolStripMenuItem.Size = new System.Drawing.Size(178, 40);
			this.exportToCSVToolStripMenuItem.Text = "CSV";
			this.exportToCSVToolStripMenuItem.Click += new EventHandler(this.MenuItem_PolarPeg_ExportToCSV_Click);
			// 
			// rpGridPeg
			// 
			this.rpGridPeg.AutoHeight = false;
			this.rpGridPeg.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.rpGridPeg.Name = "rpGridPeg";
			// 
			// grid_View_PorlarPeg
			// 
			this.grid_View_PorlarPeg.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gv_SetupPegName,
            this.gridColumn7,
            this.gv_SetupHeight,
            this.gv_Z,
            this.gridColumn4,
            this.gridColumn1,
            this.gv_ZenithDMS,
            this.gridColumn5,
            this.gv_SlopeDistance,
            this.gv_NewPegName,
            this.gv_X,
            this.gv_Y,
            this.gridColumn3,
            this.gv_NewPegHeight});
			this.grid_View_PorlarPeg.GridControl = this.grd_PolarPeg;
			this.grid_View_PorlarPeg.Name = "grid_View_PorlarPeg";
			this.grid_View_PorlarPeg.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
			this.grid_View_PorlarPeg.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
			this.grid_View_PorlarPeg.OptionsCustomization.AllowColumnMoving = false;
			this.grid_View_PorlarPeg.OptionsCustomization.AllowGroup = false;
			this.grid_View_PorlarPeg.OptionsCustomization.AllowSort = false;
			this.grid_View_PorlarPeg.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			this.grid_View_PorlarPeg.OptionsView.ShowGroupPanel = false;
			this.grid_View_PorlarPeg.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.grid_View_PorlarPeg_RowCellStyle);
			this.grid_View_PorlarPeg.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.grid_View_PorlarPeg_CellValueChanged);
			// 
			// gv_SetupPegName
			// 
			this.gv_SetupPegName.Caption = "Setup Peg Name";
			this.gv_SetupPegName.ColumnEdit = this.rpGridPeg;
			this.gv_SetupPegName.FieldName = "SetupPegName";
			this.gv_SetupPegName.Name = "gv_SetupPegName";
			this.gv_SetupPegName.ToolTip = "The name of the setup/backsight peg";
			this.gv_SetupPegName.Visible = true;
			this.gv_SetupPegName.VisibleIndex = 0;
			// 
			// gridColumn7
			// 
			this.gridColumn7.Caption = "Setup H.I.";
			this.gridColumn7.DisplayFormat.FormatString = "f3";
			this.gridColumn7.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.gridColumn7.FieldName = "InstrumentHeight";
			this.gridColumn7.Name = "gridColumn7";
			this.gridColumn7.Visible = true;
			this.gridColumn7.VisibleIndex = 1;
			// 
			// gv_SetupHeight
			// 
			this.gv_SetupHeight.Caption = "Setup Height";
			this.gv_SetupHeight.DisplayFormat.FormatString = "f3";
			this.gv_SetupHeight.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.gv_SetupHeight.FieldName = "Setup Height";
			this.gv_SetupHeight.Name = "gv_SetupHeight";
			this.gv_SetupHeight.ToolTip = "Height above floor of first site peg";
			this.gv_SetupHeight.Visible = true;
			this.gv_SetupHeight.VisibleIndex = 2;
			// 
			// gv_Z
			// 
			this.gv_Z.Caption = "Horizontal Angle";
			this.gv_Z.FieldName = "HA";
			this.gv_Z.Name = "gv_Z";
			this.gv_Z.Visible = true;
			this.gv_Z.VisibleIndex = 3;
			// 
			// gridColumn4
			// 
			this.gridColumn4.Caption = "Horizontal Angle";
			this.gridColumn4.DisplayFormat.FormatString = "##°##'##.###\"";
			this.gridColumn4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.gridColumn4.FieldName = "HADMS";
			this.gridColumn4.Name = "gridColumn4";
			this.gridColumn4.ToolTip = "The real horizontal angle from the setup peg to this site peg (DMS format)";
			// 
			// gridColumn1
			// 
			this.gridColumn1.Caption = "Zenith";
			this.gridColumn1.FieldName = "VA";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.Visible = true;
			this.gridColumn1.VisibleIndex = 4;
			// 
			// gv_ZenithDMS
			// 
			this.gv_ZenithDMS.Caption = "Zenith";
			this.gv_ZenithDMS.DisplayFormat.FormatString = "##°##'##.###\"";
			this.gv_ZenithDMS.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.gv_ZenithDMS.FieldName = "VADMS";
			this.gv_ZenithDMS.Name = "gv_ZenithDMS";
			this.gv_ZenithDMS.ToolTip = "The correct vertical angle from the setup peg to this site peg (DMS format)";
			// 
			// gridColumn5
			// 
			this.gridColumn5.Caption = "O/P Distance";
			this.gridColumn5.DisplayFormat.FormatString = "f3";
			this.gridColumn5.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.gridColumn5.FieldName = "OpticalPathDistance";
			this.gridColumn5.Name = "gridColumn5";
			this.gridColumn5.Visible = true;
			this.gridColumn5.VisibleIndex = 6;
			// 
			// gv_SlopeDistance
			// 
			this.gv_SlopeDistance.Caption = "Slope Distance";
			this.gv_SlopeDistance.DisplayFormat.FormatString = "f3";
			this.gv_SlopeDistance.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.gv_SlopeDistance.FieldName = "SD";
			this.gv_SlopeDistance.Name = "gv_SlopeDistance";
			this.gv_SlopeDistance.ToolTip = "The distance between the setup peg and this site peg (slope).";
			this.gv_SlopeDistance.Visible = true;
			this.gv_SlopeDistance.VisibleIndex = 5;
			// 
			// gv_NewPegName
			// 
			this.gv_NewPegName.Caption = "New Peg Name";
			this.gv_NewPegName.FieldName = "NewPegName";
			this.gv_NewPegName.Name = "gv_NewPegName";
			this.gv_NewPegName.ToolTip = "The name of the new site peg";
			this.gv_NewPegName.Visible = true;
			this.gv_NewPegName.VisibleIndex = 7;
			// 
			// gv_X
			// 
			this.gv_X.Caption = "Y";
			this.gv_X.DisplayFormat.FormatString = "f3";
			this.gv_X.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.gv_X.FieldName = "NewSY";
			this.gv_X.Name = "gv_X";
			this.gv_X.OptionsColumn.AllowEdit = false;
			this.gv_X.OptionsColumn.ReadOnly = true;
			this.gv_X.ToolTip = "Along ore drive coordinate. Normally used to specify ore-drive/delving grade.";
			this.gv_X.Visible = true;
			this.gv_X.VisibleIndex = 9;
			// 
			// gv_Y
			// 
			this.gv_Y.Caption = "X";
			this.gv_Y.DisplayFormat.FormatString = "f3";
			this.gv_Y.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.gv_Y.FieldName = "NewSX";
			this.gv_Y.Name = "gv_Y";
			this.gv_Y.OptionsColumn.AllowEdit = false;
			this.gv_Y.OptionsColumn.ReadOnly = true;
			this.gv_Y.ToolTip = "Across ore drive coordinate. Normally used to specify ore-drive/delving horizontal positon.";
			this.gv_Y.Visible = true;
			this.gv_Y.VisibleIndex = 8;
			// 
			// gridColumn3
			// 
			this.gridColumn3.Caption = "Z";
			this.gridColumn3.DisplayFormat.FormatString = "f3";
			this.gridColumn3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.gridColumn3.FieldName = "NewZ";
			this.gridColumn3.Name = "gridColumn3";
			this.gridColumn3.OptionsColumn.AllowEdit = false;
			this.gridColumn3.OptionsColumn.ReadOnly = true;
			this.gridColumn3.ToolTip = "Derived height of new site peg.";
			this.gridColumn3.Visible = true;
			this.gridColumn3.VisibleIndex = 10;
			// 
			// gv_NewPegHeight
			// 
			this.gv_NewPegHeight.Caption = "New H.I.";
			this.gv_NewPegHeight.DisplayFormat.FormatString = "f3";
			this.gv_NewPegHeight.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.gv_NewPegHeight.FieldName = "HeightOfInstrument";
			this.gv_NewPegHeight.Name = "gv_NewPegHeight";
			this.gv_NewPegHeight.OptionsColumn.AllowEdit = false;
			this.gv_NewPegHeight.OptionsColumn.ReadOnly = true;
			this.gv_NewPegHeight.ToolTip = "Height of the new site peg above the floor.";
			this.gv_NewPegHeight.Visible = true;
			this.gv_NewPegHeight.VisibleIndex = 11;
			// 
			// grd_PolarPeg
			// 
			this.grd_PolarPeg.ContextMenuStrip = this.polarPegMenuStrip;
			this.grd_PolarPeg.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grd_PolarPeg.Location = new System.Drawing.Point(0, 338);
			this.grd_PolarPeg.MainView = this.grid_View_PorlarPeg;
			this.grd_PolarPeg.Name = "grd_PolarPeg";
			this.grd_PolarPeg.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rpGridPeg});
			this.grd_PolarPeg.Size = new System.Drawing.Size(1429, 330);
			this.grd_PolarPeg.TabIndex = 23;
			this.grd_PolarPeg.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.grid_View_PorlarPeg});
			// 
			// tab_PolarPeg
			// 
			this.tab_PolarPeg.Controls.Add(this.tp_Main);
			this.tab_PolarPeg.Controls.Add(this.tp_Comments);
			this.tab_PolarPeg.Dock = System.Windows.Forms.DockStyle.Top;
			this.tab_PolarPeg.Location = new System.Drawing.Point(0, 0);
			this.tab_PolarPeg.Name = "tab_PolarPeg";
			this.tab_PolarPeg.SelectedIndex = 0;
			this.tab_PolarPeg.Size = new System.Drawing.Size(1429, 338);
			this.tab_PolarPeg.TabIndex = 24;
			// 
			// tp_Main
			// 
			this.tp_Main.Controls.Add(this.tableLayoutPanel2);
			this.tp_Main.Location = new System.Drawing.Point(4, 33);
			this.tp_Main.Name = "tp_Main";
			this.tp_Main.Padding = new System.Windows.Forms.Padding(3);
			this.tp_Main.Size = new System.Drawing.Size(1421, 301);
			this.tp_Main.TabIndex = 0;
			this.tp_Main.Text = "PrimeMine";
			this.tp_Main.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 4;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.label6, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.txt_FieldBookPage, 3, 3);
			this.tableLayoutPanel2.Controls.Add(this.chkboxShowUnknown, 3, 0);
			this.tableLayoutPanel2.Controls.Add(this.label7, 2, 3);
			this.tableLayoutPanel2.Controls.Add(this.txt_Surveyor, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.txt_FieldBook, 1, 3);
			this.tableLayoutPanel2.Controls.Add(this.label3, 2, 1);
			this.tableLayoutPanel2.Controls.Add(this.label8, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.dtp_Date, 3, 1);
			this.tableLayoutPanel2.Controls.Add(this.cb_PegType, 3, 2);
			this.tableLayoutPanel2.Controls.Add(this.label4, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.label9, 2, 2);
			this.tableLayoutPanel2.Controls.Add(this.cb_Workplace, 1, 2);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 5;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(1415, 295);
			this.tableLayoutPanel2.TabIndex = 55;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(3, 35);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(97, 25);
			this.label6.TabIndex = 42;
			this.label6.Text = "Surveyor";
			// 
			// txt_FieldBookPage
			// 
			this.txt_FieldBookPage.Location = new System.Drawing.Point(496, 115);
			this.txt_FieldBookPage.Name = "txt_FieldBookPage";
			this.txt_FieldBookPage.Size = new System.Drawing.Size(80, 29);
			this.txt_FieldBookPage.TabIndex = 53;
			// 
			// chkboxShowUnknown
			// 
			this.chkboxShowUnknown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkboxShowUnknown.AutoSize = true;
			this.chkboxShowUnknown.Checked = true;
			this.chkboxShowUnknown.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkboxShowUnknown.Location = new System.Drawing.Point(1329, 3);
			this.chkboxShowUnknown.Name = "chkboxShowUnknown";
			this.chkboxShowUnknown.Size = new System.Drawing.Size(83, 29);
			this.chkboxShowUnknown.TabIndex = 54;
			this.chkboxShowUnknown.Text = "New Side";
			this.chkboxShowUnknown.UseVisualStyleBackColor = true;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(387, 112);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(64, 25);
			this.label7.TabIndex = 52;
			this.label7.Text = "Page No";
			// 
			// txt_Surveyor
			// 
			this.txt_Surveyor.Location = new System.Drawing.Point(121, 38);
			this.txt_Surveyor.Name = "txt_Surveyor";
			this.txt_Surveyor.ReadOnly = true;
			this.txt_Surveyor.Size = new System.Drawing.Size(260, 29);
			this.txt_Surveyor.TabIndex = 43;
			this.txt_Surveyor.TabStop = false;
			// 
			// txt_FieldBook
			// 
			this.txt_FieldBook.Location = new System.Drawing.Point(121, 115);
			this.txt_FieldBook.Name = "txt_FieldBook";
			this.txt_FieldBook.Size = new System.Drawing.Size(260, 29);
			this.txt_FieldBook.TabIndex = 51;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(387, 35);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(59, 25);
			this.label3.TabIndex = 44;
			this.label3.Text = "Date";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(3, 112);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(103, 25);
			this.label8.TabIndex = 50;
			this.label8.Text = "Field Book";
			// 
			// dtp_Date
			// 
			this.dtp_Date.Location = new System.Drawing.Point(496, 38);
			this.dtp_Date.Name = "dtp_Date";
			this.dtp_Date.Size = new System.Drawing.Size(130, 29);
			this.dtp_Date.TabIndex = 45;
			// 
			// cb_PegType
			// 
			this.cb_PegType.Location = new System.Drawing.Point(496, 73);
			this.cb_PegType.Name = "cb_PegType";
			this.cb_PegType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cb_PegType.Size = new System.Drawing.Size(204, 36);
			this.cb_PegType.TabIndex = 49;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(3, 70);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(112, 25);
			this.label4.TabIndex = 46;
			this.label4.Text = "Work Place";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(387, 70);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(103, 25);
			this.label9.TabIndex = 48;
			this.label9.Text = "Peg Type";
			// 
			// cb_Workplace
			// 
			this.cb_Workplace.Location = new System.Drawing.Point(121, 73);
			this.cb_Workplace.Name = "cb_Workplace";
			this.cb_Workplace.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cb_Workplace.Size = new System.Drawing.Size(260, 36);
			this.cb_Workplace.TabIndex = 47;
			// 
			// tp_Comments
			// 
			this.tp_Comments.Controls.Add(this.txt_SurveyorComments);
			this.tp_Comments.Location = new System.Drawing.Point(4, 33);
			this.tp_Comments.Name = "tp_Comments";
			this.tp_Comments.Padding = new System.Windows.Forms.Padding(3);
			this.tp_Comments.Size = new System.Drawing.Size(1421, 301);
			this.tp_Comments.TabIndex = 9;
			this.tp_Comments.Text = "Comments";
			this.tp_Comments.UseVisualStyleBackColor = true;
			// 
			// txt_SurveyorComments
			// 
			this.txt_SurveyorComments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txt_SurveyorComments.Location = new System.Drawing.Point(3, 3);
			this.txt_SurveyorComments.Name = "txt_SurveyorComments";
			this.txt_SurveyorComments.Size = new System.Drawing.Size(1415, 295);
			this.txt_SurveyorComments.TabIndex = 0;
			this.txt_SurveyorComments.Text = "";
			// 
			// btn_Save
			// 
			this.btn_Save.Image = ImageResources.GetBitmap72();
			this.btn_Save.Location = new System.Drawing.Point(309, 3);
			this.btn_Save.Name = "btn_Save";
			this.btn_Save.Size = new System.Drawing.Size(126, 41);
			this.btn_Save.TabIndex = 25;
			this.btn_Save.Text = "Save";
			this.btn_Save.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btn_Save.UseVisualStyleBackColor = true;
			this.btn_Save.Click += new EventHandler(this.int_Save);
			// 
			// printableComponentLink1
			// 
			this.printingSystem1.Links.AddRange(new object[] {
            this.printableComponentLink1});
			this.printableComponentLink1.Component = this.grd_PolarPeg;
			this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
			// 
			// pnl_ButtonPanel
			// 
			this.pnl_ButtonPanel.Controls.Add(this.tableLayoutPanel1);
			this.pnl_ButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnl_ButtonPanel.Location = new System.Drawing.Point(0, 668);
			this.pnl_ButtonPanel.Name = "pnl_ButtonPanel";
			this.pnl_ButtonPanel.Size = new System.Drawing.Size(1429, 56);
			this.pnl_ButtonPanel.TabIndex = 26;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 5;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tableLayoutPanel1.Controls.Add(this.btnMakeHole, 4, 0);
			this.tableLayoutPanel1.Controls.Add(this.btn_NewPeg, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnZoom, 3, 0);
			this.tableLayoutPanel1.Controls.Add(this.btn_Save, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.btn_Print, 0, 0);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(7, 4);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(767, 58);
			this.tableLayoutPanel1.TabIndex = 28;
			// 
			// btnMakeHole
			// 
			this.btnMakeHole.Image = ImageResources.GetBitmap76();
			this.btnMakeHole.Location = new System.Drawing.Point(615, 3);
			this.btnMakeHole.Name = "btnMakeHole";
			this.btnMakeHole.Size = new System.Drawing.Size(126, 41);
			this.btnMakeHole.TabIndex = 27;
			this.btnMakeHole.Text = "Create Station";
			this.btnMakeHole.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnMakeHole.UseVisualStyleBackColor = true;
			this.btnMakeHole.Click += new EventHandler(this.int_Print);
			// 
			// ucPolarPegCreate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grd_PolarPeg);
			this.Controls.Add(this.pnl_ButtonPanel);
			this.Controls.Add(this.tab_PolarPeg);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "ucPolarPegCreate";
			this.Size = new System.Drawing.Size(1429, 724);
			this.Load += new EventHandler(this.ucPegCreate_Load);
			this.polarPegMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.rpGridPeg)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grid_View_PorlarPeg)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grd_PolarPeg)).EndInit();
			this.tab_PolarPeg.ResumeLayout(false);
			this.tp_Main.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cb_PegType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cb_Workplace.Properties)).EndInit();
			this.tp_Comments.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
			this.pnl_ButtonPanel.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
