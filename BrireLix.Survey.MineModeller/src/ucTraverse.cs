/*
 * Edits one traverse survey job. A grid of legs is bound to the job's Legs, a leg editor shows the
 * focused leg's setup job, header controls hold the surveyor, date, field book, workplace and peg
 * type, and the measured and corrected lines are drawn into the host's graphics. SetContainer has
 * to run before the control loads, because the Load handler and most other handlers go through
 * pContainer. Each cell edit looks up the chosen approved peg, fills in the leg, recalculates the
 * job and redraws both lines. Submitting validates the header, builds pegs from the legs marked
 * Create, asks about resurveys and tolerance, writes them through PegServices and then closes the
 * editor. Lookup lists are shared between instances through the static Cacheing.Cache, and the
 * last peg type is kept in the Settings singleton.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Survey.MineModeller.Properties;
using BrireLix.Spatial;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace BrireLix.Survey.MineModeller
{
	/// <summary>
	/// Summary description for ucTraverse.
	/// </summary>
	public class ucTraverse : System.Windows.Forms.UserControl, IEditorDocument
	{
		/// <summary>
		/// Peg rows used only by the Load handler to fill the to-peg dropdown. When this is null at
		/// load time, the dropdown stays empty.
		/// </summary>
		private BrireLix.Survey.MineModellerDAL.MineModellerData.PegDataTable pPegs;
		private IEditContainer pContainer; //Reference back to the hosting container
		/// <summary>
		/// The measured and corrected lines last drawn for this traverse. Each is null until the
		/// first render and again after ClearGraphics, and RenderGraphic swaps it for a new element
		/// on every redraw.
		/// </summary>
		private IGraphicElement pTraverseElement;
		private IGraphicElement pTraverseCorrectionElement;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlInstruments;
		private System.Windows.Forms.Panel pnlData;
		private DevExpress.XtraGrid.GridControl legsGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView legsView;
		private DevExpress.XtraGrid.Columns.GridColumn colToPeg;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox peg_lookupEdit;
		private DevExpress.XtraGrid.Columns.GridColumn colDistance;
		private DevExpress.XtraGrid.Columns.GridColumn colAzimuth;
		private DevExpress.XtraGrid.Columns.GridColumn colGradient;
		private DevExpress.XtraGrid.Columns.GridColumn colX;
		private DevExpress.XtraGrid.Columns.GridColumn colY;
		private System.Windows.Forms.Label lblLegs;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rtbPegName;
		private System.Windows.Forms.CheckBox cbDMS;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rtbDistance;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rtbAzimuth;
		private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit calcGradient;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rtbX;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rtbY;
		private System.Windows.Forms.Button btnTest;
		private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
		private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;
		private DevExpress.XtraGrid.Columns.GridColumn colZCorrection;
		private DevExpress.XtraGrid.Columns.GridColumn colRL;
		private ucTraverseLeg ucTraverseLeg1;
		private DevExpress.XtraGrid.Columns.GridColumn colXCorrection;
		private DevExpress.XtraGrid.Columns.GridColumn colYCorrection;
		private DevExpress.XtraGrid.Columns.GridColumn colCorrectedRL;
		private DevExpress.XtraGrid.Columns.GridColumn colLocationCorrection;
		private DevExpress.XtraGrid.Columns.GridColumn colFromFloor;
		private DevExpress.XtraGrid.Columns.GridColumn colLegName;
		private System.Windows.Forms.Button btnZoom;
		private System.Windows.Forms.DateTimePicker dtCreated;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.TextBox txtSurveyor;
		private System.Windows.Forms.Label lblBy;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnUnApprove;
		private System.Windows.Forms.TextBox txtApproved;
		private System.Windows.Forms.ContextMenuStrip ctxtButtons;
		private System.Windows.Forms.ToolStripMenuItem tsbExportMenu;
		private System.Windows.Forms.ToolStripMenuItem tsbExportCSV;
		private System.Windows.Forms.ToolStripMenuItem tsbImportMenu;
		private System.Windows.Forms.ToolStripMenuItem tsbLoadXML;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
		private System.Windows.Forms.ToolStripMenuItem tsbDelete;
		private System.Windows.Forms.ToolStripMenuItem tsbClearAll;
		private System.Windows.Forms.ToolStripMenuItem tsbExportXML;
		private DevExpress.XtraEditors.ComboBoxEdit cbPegType;
		private System.Windows.Forms.Label lblPegType;
		private DevExpress.XtraEditors.ComboBoxEdit cbWorkplace;
		private System.Windows.Forms.Label lblWorkplace;
		private System.Windows.Forms.TextBox txtFieldBookPage;
		private System.Windows.Forms.Label lblSlashFieldBook;
		private System.Windows.Forms.TextBox txtFieldBook;
		private System.Windows.Forms.Label lblFieldBook;
		private DevExpress.XtraGrid.Columns.GridColumn colLimitCheck;
		private DevExpress.XtraGrid.Columns.GridColumn colLimit;
		private DevExpress.XtraGrid.Columns.GridColumn colSurveyErrors;
		/// <summary>
		/// A new traverse is stamped with the logged-in user's full name and the current time until
		/// a loaded or assigned traverse replaces it.
		/// </summary>
		private TraverseJob pTraverse = new TraverseJob() { Surveyor = frmLogin.CurrentFullUserName(), DateCreated = DateTime.Now };
		/// <summary>
		/// Registry key shared by Close, which saves the grid layout, and the Load handler, which
		/// restores it.
		/// </summary>
		private string pGridName = "ucTraverse";

		/// <summary>
		/// Binds the grid to the default traverse's legs. The DMS converters go on rtbPegName,
		/// which InitializeComponent sets as the editor of the X, Y and Z-correction columns. Those
		/// columns are not editable, so in practice the display formatting is what takes effect.
		/// </summary>
		public ucTraverse()
		{
			InitializeComponent();
			legsGrid.DataSource = pTraverse.Legs;
			rtbPegName.ParseEditValue += new ConvertEditValueEventHandler(ucStation_ConvertEditValue);
			rtbPegName.FormatEditValue += new ConvertEditValueEventHandler(ucStation_FormatEditValue);
		}
		
		/// <summary>
		/// Has to be assigned before the control loads to have any effect, because the dropdown is
		/// filled only once, in the Load handler.
		/// </summary>
		public BrireLix.Survey.MineModellerDAL.MineModellerData.PegDataTable Pegs
		{
			get{return pPegs;}
			set{pPegs = value;}
		}

		public TraverseJob Traverse
		{
			get{return pTraverse;}
			// Assigning null stores null, but the grid binding, header controls and lock state
			// keep showing the previous traverse.
			set
			{
				pTraverse = value;
				if (pTraverse != null)
				{
					legsGrid.DataSource = pTraverse.Legs;
					// A traverse that already has a JobID has been submitted. Every editing
					// control is locked for it, and only new traverses can be edited.
					var editable = !pTraverse.JobID.HasValue;
					legsView.OptionsBehavior.Editable =
					btnSave.Enabled =
					txtFieldBook.Enabled =
					txtFieldBookPage.Enabled =
					dtCreated.Enabled =
					cbWorkplace.Enabled =
					cbPegType.Enabled =
					ucTraverseLeg1.AllowEdits = editable;
					UpdateView();
				}
			}
		}

        /// <summary>
        /// Copies the traverse header into the controls and is the reverse of SaveView. The peg
        /// type is not part of the traverse, so cbPegType keeps its current selection.
        /// </summary>
        private void UpdateView()
		{
			cbWorkplace.Text = pTraverse.Workplace;
			txtFieldBook.Text = pTraverse.FieldBook;
			txtFieldBookPage.Text = pTraverse.FieldBookPage;
			txtApproved.Text = pTraverse.Approved;
			txtSurveyor.Text = pTraverse.Surveyor;
			// DateTimePicker throws if Value falls outside MinDate..MaxDate. An out-of-range date,
			// such as a default DateTime, leaves the picker showing its previous value.
			if (pTraverse.DateCreated >= dtCreated.MinDate && pTraverse.DateCreated <= dtCreated.MaxDate)
			{
				dtCreated.Value = pTraverse.DateCreated;
			}
			btnUnApprove.Enabled = String.IsNullOrEmpty(pTraverse.Approved);
		}

		/// <summary>
		/// Writes the header controls back into the traverse. Approved is not written because
		/// txtApproved is read-only. Export, print and submit each call this first, so edits that
		/// have not been saved still reach their output.
		/// </summary>
		private void SaveView()
		{
			pTraverse.Workplace = cbWorkplace.Text;
			pTraverse.DateCreated = dtCreated.Value;
			pTraverse.FieldBook = txtFieldBook.Text;
			pTraverse.FieldBookPage = txtFieldBookPage.Text;
			pTraverse.Surveyor = txtSurveyor.Text;
		}

		/// <summary>
		/// DMS formatting applies only while the checkbox is ticked. Otherwise the editor's default
		/// numeric display is used.
		/// </summary>
		private void ucStation_FormatEditValue(object sender, ConvertEditValueEventArgs e)
		{
			if (cbDMS.Checked)
			{
				// The cell value is unboxed as a nullable double, so an empty cell reaches
				// WriteDMS as null. A value of any other boxed type would make the cast throw.
				e.Value = ((double?)e.Value).WriteDMS();
				e.Handled = true;
			}
		}

		/// <summary>
		/// This is the inverse of the format handler. Typed DMS text is parsed back to a number
		/// only while DMS is ticked.
		/// </summary>
		private void ucStation_ConvertEditValue(object sender, ConvertEditValueEventArgs e)
		{
			if (cbDMS.Checked)
			{
				e.Value = e.Value.ToString().ReadDMS();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Always allows the close, after storing the grid layout.
		/// </summary>
		public bool Close()
		{
			// The grid layout is stored under pGridName so that the Load handler can restore the
			// same columns and widths.
			legsView.SaveLayoutToRegistry(pGridName);
			return true;
		}

		/// <summary>
		/// Reports success without writing anything. Pegs reach the data store only through the
		/// submit handler.
		/// </summary>
		public bool Save()
		{
			return true;
		}

		public bool CanClose()
		{
			if (pTraverse.Legs.Count > 0)
			{
				// Only an unsubmitted traverse with at least one leg asks before closing. Both No
				// and Cancel keep the editor open.
				if (!pTraverse.JobID.HasValue && MessageBox.Show(MineModeller.Properties.Resources.DiscardCurrentTraverse, StringTable.ip(-1571750979), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
				{
					return false;
				}
			}
			return true;
		}

		private void legsView_RowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			// Row handles are used directly as indexes into Legs. This holds because sorting,
			// grouping and filtering are disabled on the view. The new-item row has a negative
			// handle, so the check skips it. Any leg whose setup job has a reading outside
			// tolerance is tinted pink.
			if (e.RowHandle >= 0 && !pTraverse.Legs[e.RowHandle].SetupJob.AllWithinTolerance())
			{
				// A fresh appearance is built for each matching cell. CombineAppearance merges it
				// into the cell's existing style, so a pink row and a red to-peg cell can both
				// apply at once.
				DevExpress.Utils.AppearanceObject appearance = new DevExpress.Utils.AppearanceObject();
				appearance.BackColor = Color.LightPink;
				e.CombineAppearance(appearance);
			}
			if (e.Column == colToPeg)
			{
				// A null cell is treated as an empty name. Trimming matches the trimmed IDs that
				// the dropdown lists.
				string value = e.CellValue == null ? String.Empty : e.CellValue.ToString().Trim();
				// The to-peg cell turns red when the name already exists among the current group's
				// approved pegs. That marks the leg as a resurvey of an existing peg.
				if (!NotInApprovedPegs(value))
				{
					DevExpress.Utils.AppearanceObject appearance = new DevExpress.Utils.AppearanceObject();
					appearance.ForeColor = Color.Red;
					e.CombineAppearance(appearance);
				}
			}
		}

		/// <summary>
		/// Returns true when the current peg group has no peg with this ID. The name reads
		/// inverted, so callers negate it to mean "already approved".
		/// </summary>
		private bool NotInApprovedPegs(string pegid)
		{
			// A typed-dataset lookup on the composite key of the container's current group and the
			// peg ID. Pegs in other groups never count as a match.
			return pContainer.Data.Peg.FindByPegGroupCodePegID(pContainer.CurrentGroup,pegid) == null;
		}

		private void legsView_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e)
		{
		}

		private void legsView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			// The leg editor's fields are committed into the previously shown job, and the
			// traverse is recalculated, before the editor switches to the newly focused leg.
			// Without this, edits to the old leg would be lost or left uncalculated.
			TraverseEntry leg = legsView.GetFocusedRow() as TraverseEntry;
			// When no leg row is focused, the leg editor is cleared instead.
			if (leg != null)
			{
				ucTraverseLeg1.SaveControls();
				pTraverse.Calculate();
				// Only the leg at index 0 is treated as the first leg.
				ucTraverseLeg1.FirstLeg = (leg.Index == 0);
				ucTraverseLeg1.Job = leg.SetupJob;
			}
			else
			{
				ucTraverseLeg1.Job = null;
			}
		}

		private void ucSchmidt_Load(object sender, System.EventArgs e)
		{
            // Restores the columns and widths that Close saved under the same key.
            legsView.RestoreLayoutFromRegistry(pGridName);
			// The designer makes the surveyor box read-only. Here it becomes editable only when
			// the host settings allow the surveyor name to change.
			txtSurveyor.ReadOnly = !pContainer.GetSettings().AllowSurveyorNameChange;

			if (pPegs != null)
			{
				// The approved-peg list is built once and cached under a shared key. Later
				// instances copy it with Assign instead of walking every peg row again. Sorting is
				// switched off while adding so the list is not re-sorted on every insert.
				if (!Cacheing.Cache.ContainsKey("pegLookupItems"))
				{
					//coordinates and pegs for lookupedit
					peg_lookupEdit.Sorted = false;
					foreach (BrireLix.Survey.MineModellerDAL.MineModellerData.PegRow row in pPegs.Rows)
					{
						// Only rows that the container reports as approved are offered as to-pegs.
						if (pContainer.IsPegApproved(row))
						{
							peg_lookupEdit.Items.Add(row.PegID.Trim());
						}
					}
					peg_lookupEdit.Sorted = true;
					// The cache holds this control's own repository item, and later editors copy
					// their items and settings from it.
					Cacheing.Cache["pegLookupItems"] = peg_lookupEdit;
				}
				else
				{
					peg_lookupEdit.Assign(Cacheing.Cache["pegLookupItems"] as RepositoryItem);
				}
			}
		}

		private void legsView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			if (e.Column == colToPeg)
			{
				// LookupApprovedPeg gives null for a name that is not an approved peg, and that
				// case selects the zero-coordinate branch below.
				var peg = pContainer.LookupApprovedPeg(e.Value.ToString());
				TraverseEntry leg = null;
				// The row handle is mapped to a data-source index. The new-item row and invalid
				// handles give a negative index, and those are skipped.
				int index = legsView.GetDataSourceRowIndex(e.RowHandle);
				if (index >= 0)
				{
					leg = pTraverse.Legs[index];
					if (peg == null)
					{
						// A to-peg that is not an approved peg gets zero coordinates. The setup
						// job keeps whatever setup peg it already had.
						leg.X = 0.0;
						leg.Y = 0;
						leg.Z = 0.0;
					}
					else
					{
						leg.X = peg.X;
						leg.Y = peg.Y;
						leg.Z = peg.Z;
						// The setup peg is created on first use, then overwritten with the
						// approved peg's name and location. Floor and grade elevations are copied
						// only when they are stored. Otherwise the previous values stay.
						var instPeg = leg.SetupJob.SetupPeg;
						if (instPeg == null)
						{
							instPeg = new Peg();
							leg.SetupJob.SetupPeg = instPeg;
						}
						instPeg.Name = peg.PegID;
						instPeg.Location = new SPoint3D(peg.X, peg.Y, peg.Z);
						if (!peg.IsFloorElevationNull())
						{
							instPeg.FloorElevation = peg.FloorElevation; 
						}
						if (!peg.IsGradeElevationNull())
						{
							instPeg.GradeElevation = peg.GradeElevation;
						}
						// The chosen to-peg becomes the backsight of the peg this setup creates.
						leg.SetupJob.NewPeg.BacksightPegID = peg.PegID;
						if (!peg.IsBackSightPegIDNull())
						{
							// The backsight peg is filled in only when the approved peg records a
							// backsight that is itself an approved peg.
							var backSightPeg = pContainer.LookupApprovedPeg(peg.BackSightPegID);
							if (backSightPeg != null)
							{
								var bsPeg = leg.SetupJob.BackSightPeg;
								if (bsPeg == null)
								{
									bsPeg = new Peg();
									leg.SetupJob.BackSightPeg = bsPeg;
								}
								bsPeg.Name = backSightPeg.PegID;
								bsPeg.Location = new SPoint3D(backSightPeg.X, backSightPeg.Y, backSightPeg.Z);
							}
						}
					}
					// The leg editor is rebound so that it shows the setup and backsight pegs just
					// filled in.
					ucTraverseLeg1.Job = leg.SetupJob;
				}
			}
			// Every cell edit, not only to-peg changes, recalculates the traverse, refreshes the
			// grid and redraws both the traverse and the correction lines.
			pTraverse.Calculate();
			legsGrid.RefreshDataSource();
			RenderSurveyElements();
		}

		private void cbDMS_CheckedChanged(object sender, System.EventArgs e)
		{
            // Re-reads every cell so the format handler applies the new checkbox state straight
            // away.
            legsView.RefreshData();
		}

		/// <summary>
		/// Bound to btnTest. It closes this editor through the host and removes its drawn lines,
		/// then records the peg type.
		/// </summary>
		private void btnTest_Click(object sender, EventArgs e)
		{
			if (pContainer != null)
			{
				pContainer.SetCurrentEditor(null);
				ClearGraphics();
			}
            // The chosen peg type is saved so the next traverse starts with it preselected in
            // SetContainer.
            Settings.GetInstance().LastTraversePegType = (cbPegType.SelectedItem ?? string.Empty).ToString();
            Settings.GetInstance().Save();
		}

		/// <summary>
		/// The container is passed on to the leg editor as well. This must happen before the
		/// control loads.
		/// </summary>
		public void SetContainer(IEditContainer value)
		{
			pContainer = value;
			ucTraverseLeg1.SetContainer(value);
			txtSurveyor.Text = pTraverse.Surveyor;
			// The workplace list uses the same build-once cache pattern as the peg lookup. Peg
			// types are not cached and are added on every call.
			if (!Cacheing.Cache.ContainsKey("workplace_lookupEdit"))
			{
				cbWorkplace.Properties.Sorted = false;
				foreach (BrireLix.Survey.MineModellerDAL.MineModellerData.WorkplaceRow wp in value.Data.Workplace.Rows)
				{
					cbWorkplace.Properties.Items.Add(wp.WorkPlaceID.Trim());
				}
				cbWorkplace.Properties.Sorted = true;
				Cacheing.Cache["workplace_lookupEdit"] = cbWorkplace.Properties;
			}
			else
			{
				cbWorkplace.Properties.Assign(Cacheing.Cache["workplace_lookupEdit"] as RepositoryItem);
			}
			foreach (BrireLix.Survey.MineModellerDAL.MineModellerData.PegTypeRow type in value.Data.PegType.Rows)
			{
				this.cbPegType.Properties.Items.Add(type.PegTypeCode.Trim());
			}
			cbPegType.SelectedItem = Settings.GetInstance().LastTraversePegType;
		}

		/// <summary>
		/// The print link wraps legsGrid, so the preview shows the grid as it is currently laid
		/// out, not the Word report.
		/// </summary>
		public void Print()
		{
			printableComponentLink1.CreateDocument();
			printableComponentLink1.ShowRibbonPreviewDialog();
		}

		/// <summary>
		/// One vertex per leg, taken from each leg's peg location in list order. For example, three
		/// legs and an EndPoint give a four-vertex line, and three legs without one give three
		/// vertices.
		/// </summary>
		private Geometry CreateTraverseGeometry()
		{
			LineStringZ line = new LineStringZ();
			foreach (TraverseEntry leg in pTraverse.Legs)
			{
				line.Add(leg.Peg.Location);
			}
			// The measured line ends at EndPoint when one exists. The corrected line always ends
			// at Closure.
			if (pTraverse.EndPoint.HasValue)
			{
				line.Add(pTraverse.EndPoint.Value);
			}
			return line;
		}

		/// <summary>
		/// Built from each leg's corrected location and then the traverse Closure, so n legs always
		/// give n + 1 vertices.
		/// </summary>
		private Geometry CreateTraverseCorrectionGeometry()
		{
			LineStringZ line = new LineStringZ();
			foreach (TraverseEntry leg in pTraverse.Legs)
			{
				line.Add(leg.CorrectedLocation);
			}
			SPoint3D correction = pTraverse.Closure;
			line.Add(correction);
			return line;
		}

		/// <summary>
		/// Measured is drawn red and corrected green. The active view is refreshed once, after both
		/// elements are in place.
		/// </summary>
		private void RenderSurveyElements()
		{
			RenderGraphic(ref pTraverseElement,CreateTraverseGeometry(),Color.Red);
			RenderGraphic(ref pTraverseCorrectionElement,CreateTraverseCorrectionGeometry(),Color.Green);
			pContainer.Graphics.Refresh(Settings.GetInstance().ActiveView);
		}

		/// <summary>
		/// The element is passed by ref so that the field itself is set to null. The next render
		/// then goes through the create branch of RenderGraphic.
		/// </summary>
		private void DeleteGraphic(ref IGraphicElement element)
		{
			if (element != null)
			{
				pContainer.Graphics.RemoveElement(element);
				element.Dispose();
				element = null;
			}
		}

		private void ClearGraphics()
		{
			DeleteGraphic(ref pTraverseElement);
			DeleteGraphic(ref pTraverseCorrectionElement);
		}

		/// <summary>
		/// Replacing an element that is already drawn keeps the same field for later removal by
		/// DeleteGraphic.
		/// </summary>
		private void RenderGraphic(ref IGraphicElement element,Geometry g,Color color)
		{
			// A null geometry leaves any existing element untouched.
			if (g.IsNull) { return; }
			if (element == null)
			{
				element = pContainer.Graphics.CreateElement(g);
				element.Color = color;
			}
			else
			{
				var newElement = pContainer.Graphics.CreateElement(g);
				newElement.Color = color;
				bool add = false;
				try
				{
					// If replacing fails, the new element is added on its own. In both cases the
					// old element is disposed and the field then refers to the new one.
					pContainer.Graphics.ReplaceElement(element,newElement);
				}
				catch (Exception)
				{
					add = true;
				}
				if (add)
				{
					pContainer.Graphics.AddElement(newElement);
				}
				element.Dispose();
				element = newElement;
			}
		}
		
		private void btnZoomToLastRow_Click(object sender, System.EventArgs e)
		{
			var bounds = pTraverse.Bounds;
			// An empty traverse does nothing. Otherwise a fixed margin is added first, and then a
			// proportional margin of 0.3, before zooming.
			if (bounds.Empty) { return; }
			bounds.Expand(2.0);
			bounds = bounds.ExpandByFactor(0.3);
			// The zoom box spans the expanded X and Y range, with 0.0 as the lower Z and the
			// bounds' upper Z as the upper Z.
			pContainer.Graphics.ZoomTo(Settings.GetInstance().ActiveView, bounds.Lower.X, bounds.Lower.Y, 0.0, bounds.Upper.X, bounds.Upper.Y, bounds.Upper.Z);
		}

		private void tsbDelete_Click(object sender, EventArgs e)
		{
			// Selected legs are gathered before any removal, because removing items shifts the row
			// handles. With no selection there is no prompt and nothing is removed, but the
			// traverse is still recalculated.
			var rows = legsView.GetSelectedRows();
			var legs = new List<TraverseEntry>();
			if (rows != null && rows.Length > 0)
			{
				if (MessageBox.Show(StringTable.ip(-1571721244), StringTable.ip(-1571751359), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
				{
					return;
				}
				foreach (int row in rows)
				{
					// GetRow returns the bound TraverseEntry for each handle. These references
					// stay valid after earlier removals, unlike the handles.
					legs.Add(legsView.GetRow(row) as TraverseEntry);
				}
			}
			foreach (TraverseEntry leg in legs)
			{
				pTraverse.Legs.Remove(leg);
			}
			// The remaining legs are recalculated after the removals.
			pTraverse.Calculate();
		}

		private void tsbClearAll_Click(object sender, EventArgs e)
		{
			// Uses the same confirmation message as Delete but a different caption. Only Yes
			// clears the legs.
			if (MessageBox.Show(StringTable.ip(-1571721244), StringTable.ip(-1571751318), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
			{
				return;
			}
			pTraverse.Legs.Clear();
		}

		private void btnLoad_Click(object sender, EventArgs e)
		{
			var dialog = new OpenFileDialog();
			dialog.Title = MineModeller.Properties.Resources.LoadTraverseTitle;
			dialog.DefaultExt = ".xml";
			dialog.Filter = MineModeller.Properties.Resources.TraverseFileFilter;
			// Existing legs require confirmation before the file dialog opens. Any load or parse
			// error is shown to the user, and the traverse is left to ReadXML's partial result.
			if (pTraverse.Legs.Count > 0 && MessageBox.Show(MineModeller.Properties.Resources.TraverseLoad, MineModeller.Properties.Resources.DoLoad, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
			{
				return;
			}
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(dialog.FileName);
					// Reads into the existing pTraverse object, so the Traverse setter does not
					// run and the lock state is not refreshed.
					pTraverse.ReadXML(doc.DocumentElement);
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show("Error loading file : " + ex.Message);
				}
			}
		}

		private void btnExport_Click(object sender, EventArgs e)
		{
			var dialog = new SaveFileDialog();
			dialog.Title = MineModeller.Properties.Resources.ExportGridTitle;
			dialog.DefaultExt = ".csv";
			dialog.Filter = MineModeller.Properties.Resources.CSVFileFilter;
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// Exports the view as displayed, so the values use the "." decimal separator that
				// legsGrid_DataSourceChanged sets.
				legsView.Export(ExportTarget.Csv,dialog.FileName);
			}
		}

		private void btnExportXML_Click(object sender, EventArgs e)
		{
			var dialog = new SaveFileDialog();
			dialog.Title = MineModeller.Properties.Resources.ExportTraverseTitle;
			dialog.DefaultExt = ".xml";
			dialog.Filter = MineModeller.Properties.Resources.TraverseFileFilter;
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// Disposing the writer at the end of the using block flushes and closes the file.
				using (XmlWriter writer = XmlWriter.Create(dialog.FileName))
				{
					// Header fields are copied from the controls into the traverse first, so the
					// XML matches what is on screen.
					SaveView();
					pTraverse.WriteXML(writer);
				}
			}
		}

		private void btnPrintWord_Click(object sender, EventArgs e)
		{
			BtnPrintWord_Click();
		}

		/// <summary>
		/// Any failure while building or opening the report is shown as a warning, and the editor
		/// stays open.
		/// </summary>
		private void BtnPrintWord_Click()
		{
			// The header is saved for the same reason before the Word document is built.
			SaveView();
			try
			{
			   IEditContainerFunctions.PrintJobAsWordDoc(pTraverse, pContainer, MineModeller.Properties.Resources.Traverse, pTraverse.Description, this);
            }
			catch (Exception ex)
			{
				MessageBox.Show(MineModeller.Properties.Resources.WarningPrinting + ex.Message);
			}
		}

		/// <summary>
		/// SelectedIndex is -1 when the box is empty or its typed text matches no list item. For
		/// example, a workplace typed by hand that is not in the list fails here unless
		/// AllowAnyWorkplaces is set.
		/// </summary>
		private bool DataValid()
		{
			// Workplace and peg type are required only when there are pegs to submit. A blank
			// workplace is accepted when the settings allow any workplace.
			if (UpdatedPegsForApproval().Count > 0)
			{
				if (cbWorkplace.SelectedIndex == -1 && !pContainer.GetSettings().AllowAnyWorkplaces)
				{
					MessageBox.Show(MineModeller.Properties.Resources.WorkplaceSelect);
					cbWorkplace.Focus();
					return false;
				}
				if (cbPegType.SelectedIndex == -1)
				{
					MessageBox.Show(MineModeller.Properties.Resources.PegTypeSelect);
					cbPegType.Focus();
					return false;
				}
			}
			return true;
		}

		private List<Peg> UpdatedPegsForApproval()
		{
			var pegs = new List<Peg>();
			foreach(TraverseEntry leg in pTraverse.Legs)
			{
				if (leg.Create)
				{
					// Legs marked Create give one peg per name, and the first leg with that name
					// wins. Each peg is a clone placed at the leg's corrected location, so the
					// leg's own peg keeps its measured position.
					if (pegs.Find(peg => peg.Name == leg.StationName) == null)
					{
						Peg peg = leg.Peg.Clone();
						peg.Location = leg.CorrectedLocation;
						pegs.Add(peg);
					}
				}
			}
			return pegs;
		}

		/// <summary>
		/// Steps run in order: validate, save the header, collect pegs, stamp each peg with group,
		/// type and workplace, check for duplicates, check tolerance, and finally write. Any step
		/// that returns early leaves the data store unchanged.
		/// </summary>
		private void btnSubmit_Click(object sender, EventArgs e)
		{
			if (!DataValid()) { return; }
			SaveView();
			var updatedPegs = UpdatedPegsForApproval();
			if (updatedPegs.Count == 0)
			{
				MessageBox.Show(this,MineModeller.Properties.Resources.NoUpdatedPegs);
				return;
			}
			foreach (Peg peg in updatedPegs)
			{
				peg.PegGroup = pContainer.CurrentGroup;
				peg.PegType = cbPegType.Text;
				peg.Workplace = cbWorkplace.Text;
			}
			// This counts pegs that already exist as approved. Any count above zero asks for
			// resurvey confirmation, and admin rights are also needed when the settings require
			// them.
			int duplicatePegs = 0;
			foreach (Peg peg in updatedPegs)
			{
				duplicatePegs += !NotInApprovedPegs(peg.Name) ? 1 : 0;
			}
			if (duplicatePegs > 0)
			{
				if (MessageBox.Show(this, MineModeller.Properties.Resources.PegsExistResurvey, String.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
				{
					return;
				}
				if (pContainer.GetSettings().OnlyAdminCanResurvey)
				{
					if (!pContainer.TryAdmin())
					{
						return;
					}
				}
			}

			// A traverse outside tolerance can still be submitted after confirmation. Its pegs are
			// created or updated but left unapproved.
			bool approve = true;
			if (!pTraverse.AllWithinTolerance())
			{
				if (MessageBox.Show(MineModeller.Properties.Resources.RedOutsideLimitsPromptSubmit, String.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
				{
					return;
				}
				approve = false;
			}
			try
			{
				// CreateOrUpdatePeg runs before ApprovePeg. A throw from either one is caught
				// below, so the editor stays open with its data.
				PegServices ps = new PegServices(pContainer.Data,pContainer.GetDAL());
				ps.CreateOrUpdatePeg(updatedPegs,pTraverse,pContainer.CurrentGroup,true);
				if (approve)
				{
					ps.ApprovePeg(pTraverse,frmLogin.CurrentFullUserName());
				}
				// The shared lookup cache is cleared so the next editor rebuilds its peg and
				// workplace lists with the new pegs included.
				Cacheing.Cache.Clear();
			}
			catch (Exception ex)
			{
				MessageBox.Show(MineModeller.Properties.Resources.WarningPeg + ex.Message);
				return;
			}
			// The editor closes only after a successful submit. On failure it stays open with its
			// data intact.
			pContainer.SetCurrentEditor(null);
		}
		
        /// <summary>
        /// Available only for a traverse that already has a JobID, and only after the user confirms
        /// and admin rights are proven.
        /// </summary>
        private void btnUnApprove_Click(object sender, EventArgs e)
		{
			if (!pTraverse.JobID.HasValue)
			{
				MessageBox.Show(MineModeller.Properties.Resources.UrvYetToBeSubmitted);
				return;
			}
			if (MessageBox.Show(MineModeller.Properties.Resources.UrvRevertAsk,String.Empty,MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
			{
				return;
			}
			// The check uses the Windows identity of the running process, and that identity's full
			// name is passed to PegServices.
			var principal = System.Security.Principal.WindowsIdentity.GetCurrent();
			// The login dialog is repeated until IsAdmin accepts the principal or the user
			// cancels.
			while (!pContainer.IsAdmin(principal))
			{
				var login = new frmLogin();
				if (login.ShowDialog() != DialogResult.OK)
				{
					return;
				}
			}
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				PegServices ps = new PegServices(pContainer.Data,pContainer.GetDAL());
				ps.ApprovePeg(pTraverse,frmLogin.FullUserName(principal));
				Cacheing.Cache.Clear();
				MessageBox.Show(MineModeller.Properties.Resources.UrvMarkedAsNotApproved);
				// Refreshes the header, including the approval text and the button state, from the
				// traverse after the change.
				UpdateView();
			}
			catch (Exception ex)
			{
				MessageBox.Show(MineModeller.Properties.Resources.WarningUnApprove + ex.Message);
			}
			finally
			{
				// The wait cursor is reset whether the call succeeds or fails.
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// The event fires whenever DataSource is assigned, in the constructor and in the Traverse
		/// setter, so every rebinding reapplies the format.
		/// </summary>
		private void legsGrid_DataSourceChanged(object sender, EventArgs e)
		{
			foreach (GridColumn column in legsView.Columns)
			{
				// Grid numbers always display with "." as the decimal separator, whatever the
				// machine culture, so exported CSV values parse consistently.
				column.DisplayFormat.Format = new NumberFormatInfo() { NumberDecimalSeparator = "." };
			}
		}

		/// <summary>
		/// components owns the printing system, print link and context menu, which were all created
		/// with it as their container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the header panel at the top, the leg editor and buttons at the bottom, and the
		/// grid filling the rest. It wires btnSave to btnSubmit_Click, btnPrint to
		/// btnPrintWord_Click and the context menu to export, load, delete and clear. Sorting,
		/// grouping and filtering are turned off on the view, which legsView_RowCellStyle relies
		/// on. The new-item row is placed at the bottom of the grid.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTraverse));
			this.pnlInstruments = new System.Windows.Forms.Panel();
			this.btnUnApprove = new System.Windows.Forms.Button();
			this.txtApproved = new System.Windows.Forms.TextBox();
			this.btnPrint = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnZoom = new System.Windows.Forms.Button();
			this.ucTraverseLeg1 = new ucTraverseLeg();
			this.btnTest = new System.Windows.Forms.Button();
			this.pnlData = new System.Windows.Forms.Panel();
			this.txtFieldBookPage = new System.Windows.Forms.TextBox();
			this.lblSlashFieldBook = new System.Windows.Forms.Label();
			this.txtFieldBook = new System.Windows.Forms.TextBox();
			this.lblFieldBook = new System.Windows.Forms.Label();
			this.cbPegType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblPegType = new System.Windows.Forms.Label();
			this.cbWorkplace = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblWorkplace = new System.Windows.Forms.Label();
			this.dtCreated = new System.Windows.Forms.DateTimePicker();
			this.lblDate = new System.Windows.Forms.Label();
			this.txtSurveyor = new System.Windows.Forms.TextBox();
			this.lblBy = new System.Windows.Forms.Label();
			this.cbDMS = new System.Windows.Forms.CheckBox();
			this.lblLegs = new System.Windows.Forms.Label();
			this.legsGrid = new DevExpress.XtraGrid.GridControl();
			this.ctxtButtons = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsbExportMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbExportCSV = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbExportXML = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbImportMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbLoadXML = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.tsbDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbClearAll = new System.Windows.Forms.ToolStripMenuItem();
			this.legsView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colToPeg = new DevExpress.XtraGrid.Columns.GridColumn();
			this.peg_lookupEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.colLegName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colX = new DevExpress.XtraGrid.Columns.GridColumn();
			this.rtbPegName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colY = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colZCorrection = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colRL = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAzimuth = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDistance = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colGradient = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colXCorrection = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colYCorrection = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colCorrectedRL = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colLocationCorrection = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colFromFloor = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colLimit = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSurveyErrors = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colLimitCheck = new DevExpress.XtraGrid.Columns.GridColumn();
			this.calcGradient = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
			this.rtbX = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.rtbDistance = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.rtbAzimuth = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.rtbY = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem(this.components);
			this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
			this.pnlInstruments.SuspendLayout();
			this.pnlData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbPegType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbWorkplace.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.legsGrid)).BeginInit();
			this.ctxtButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.legsView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.peg_lookupEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rtbPegName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.calcGradient)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rtbX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rtbDistance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rtbAzimuth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rtbY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.printableComponentLink1.ImageCollection)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlInstruments
			// 
			this.pnlInstruments.Controls.Add(this.btnUnApprove);
			this.pnlInstruments.Controls.Add(this.txtApproved);
			this.pnlInstruments.Controls.Add(this.btnPrint);
			this.pnlInstruments.Controls.Add(this.btnSave);
			this.pnlInstruments.Controls.Add(this.btnZoom);
			this.pnlInstruments.Controls.Add(this.ucTraverseLeg1);
			this.pnlInstruments.Controls.Add(this.btnTest);
			this.pnlInstruments.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlInstruments.Location = new System.Drawing.Point(0, 216);
			this.pnlInstruments.Name = StringTable.ip(-1571714142);
			this.pnlInstruments.Size = new System.Drawing.Size(539, 336);
			this.pnlInstruments.TabIndex = 0;
			// 
			// btnUnApprove
			// 
			this.btnUnApprove.Location = new System.Drawing.Point(277, 306);
			this.btnUnApprove.Margin = new System.Windows.Forms.Padding(2);
			this.btnUnApprove.Name = StringTable.ip(-1571731786);
			this.btnUnApprove.Size = new System.Drawing.Size(60, 23);
			this.btnUnApprove.TabIndex = 39;
			this.btnUnApprove.Text = StringTable.ip(-1571733177);
			this.btnUnApprove.UseVisualStyleBackColor = true;
			this.btnUnApprove.Click += new System.EventHandler(this.btnUnApprove_Click);
			// 
			// txtApproved
			// 
			this.txtApproved.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtApproved.Location = new System.Drawing.Point(341, 308);
			this.txtApproved.Margin = new System.Windows.Forms.Padding(2);
			this.txtApproved.Name = StringTable.ip(-1571731073);
			this.txtApproved.ReadOnly = true;
			this.txtApproved.Size = new System.Drawing.Size(184, 20);
			this.txtApproved.TabIndex = 38;
			this.txtApproved.TabStop = false;
			// 
			// btnPrint
			// 
			this.btnPrint.Image = ImageResources.GetBitmap76();
			this.btnPrint.Location = new System.Drawing.Point(210, 306);
			this.btnPrint.Name = StringTable.ip(-1571740876);
			this.btnPrint.Size = new System.Drawing.Size(60, 23);
			this.btnPrint.TabIndex = 37;
			this.btnPrint.Text = StringTable.ip(-1571685560);
			this.btnPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnPrint.UseVisualStyleBackColor = true;
			this.btnPrint.Click += new System.EventHandler(this.btnPrintWord_Click);
			// 
			// btnSave
			// 
			this.btnSave.Image = ImageResources.GetBitmap78();
			this.btnSave.Location = new System.Drawing.Point(144, 306);
			this.btnSave.Name = StringTable.ip(-1571686172);
			this.btnSave.Size = new System.Drawing.Size(60, 23);
			this.btnSave.TabIndex = 36;
			this.btnSave.Text = StringTable.ip(-1571686154);
			this.btnSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSubmit_Click);
			// 
			// btnZoom
			// 
			this.btnZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnZoom.Image = ImageResources.GetBitmap89();
			this.btnZoom.Location = new System.Drawing.Point(74, 306);
			this.btnZoom.Name = StringTable.ip(-1571686256);
			this.btnZoom.Size = new System.Drawing.Size(66, 24);
			this.btnZoom.TabIndex = 4;
			this.btnZoom.Text = StringTable.ip(-1571686238);
			this.btnZoom.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnZoom.UseVisualStyleBackColor = true;
			this.btnZoom.Click += new System.EventHandler(this.btnZoomToLastRow_Click);
			// 
			// ucTraverseLeg1
			// 
			this.ucTraverseLeg1.AllowEdits = true;
			this.ucTraverseLeg1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.ucTraverseLeg1.FirstLeg = true;
			this.ucTraverseLeg1.Font = new System.Drawing.Font(StringTable.ip(-1571686377), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ucTraverseLeg1.Job = null;
			this.ucTraverseLeg1.Location = new System.Drawing.Point(3, 20);
			this.ucTraverseLeg1.Margin = new System.Windows.Forms.Padding(2);
			this.ucTraverseLeg1.Name = StringTable.ip(-1571752729);
			this.ucTraverseLeg1.Size = new System.Drawing.Size(533, 284);
			this.ucTraverseLeg1.TabIndex = 1;
			// 
			// btnTest
			// 
			this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnTest.Location = new System.Drawing.Point(3, 306);
			this.btnTest.Name = StringTable.ip(-1571686259);
			this.btnTest.Size = new System.Drawing.Size(65, 24);
			this.btnTest.TabIndex = 2;
			this.btnTest.Text = StringTable.ip(-1571686244);
			this.btnTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnTest.UseVisualStyleBackColor = true;
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// pnlData
			// 
			this.pnlData.Controls.Add(this.txtFieldBookPage);
			this.pnlData.Controls.Add(this.lblSlashFieldBook);
			this.pnlData.Controls.Add(this.txtFieldBook);
			this.pnlData.Controls.Add(this.lblFieldBook);
			this.pnlData.Controls.Add(this.cbPegType);
			this.pnlData.Controls.Add(this.lblPegType);
			this.pnlData.Controls.Add(this.cbWorkplace);
			this.pnlData.Controls.Add(this.lblWorkplace);
			this.pnlData.Controls.Add(this.dtCreated);
			this.pnlData.Controls.Add(this.lblDate);
			this.pnlData.Controls.Add(this.txtSurveyor);
			this.pnlData.Controls.Add(this.lblBy);
			this.pnlData.Controls.Add(this.cbDMS);
			this.pnlData.Controls.Add(this.lblLegs);
			this.pnlData.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlData.Location = new System.Drawing.Point(0, 0);
			this.pnlData.Name = StringTable.ip(-1571722759);
			this.pnlData.Size = new System.Drawing.Size(539, 100);
			this.pnlData.TabIndex = 1;
			// 
			// txtFieldBookPage
			// 
			this.txtFieldBookPage.Location = new System.Drawing.Point(217, 43);
			this.txtFieldBookPage.Name = StringTable.ip(-1571684716);
			this.txtFieldBookPage.Size = new System.Drawing.Size(63, 20);
			this.txtFieldBookPage.TabIndex = 9;
			// 
			// lblSlashFieldBook
			// 
			this.lblSlashFieldBook.AutoSize = true;
			this.lblSlashFieldBook.Location = new System.Drawing.Point(180, 46);
			this.lblSlashFieldBook.Name = StringTable.ip(-1571685990);
			this.lblSlashFieldBook.Size = new System.Drawing.Size(35, 13);
			this.lblSlashFieldBook.TabIndex = 8;
			this.lblSlashFieldBook.Text = StringTable.ip(-1571686043);
			// 
			// txtFieldBook
			// 
			this.txtFieldBook.Location = new System.Drawing.Point(71, 43);
			this.txtFieldBook.Name = StringTable.ip(-1571686099);
			this.txtFieldBook.Size = new System.Drawing.Size(100, 20);
			this.txtFieldBook.TabIndex = 7;
			// 
			// lblFieldBook
			// 
			this.lblFieldBook.AutoSize = true;
			this.lblFieldBook.Location = new System.Drawing.Point(6, 46);
			this.lblFieldBook.Name = StringTable.ip(-1571686088);
			this.lblFieldBook.Size = new System.Drawing.Size(59, 13);
			this.lblFieldBook.TabIndex = 6;
			this.lblFieldBook.Text = StringTable.ip(-1571752720);
			// 
			// cbPegType
			// 
			this.cbPegType.Location = new System.Drawing.Point(255, 70);
			this.cbPegType.Margin = new System.Windows.Forms.Padding(2);
			this.cbPegType.Name = StringTable.ip(-1571686006);
			this.cbPegType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbPegType.Size = new System.Drawing.Size(106, 20);
			this.cbPegType.TabIndex = 13;
			// 
			// lblPegType
			// 
			this.lblPegType.AutoSize = true;
			this.lblPegType.Location = new System.Drawing.Point(195, 74);
			this.lblPegType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblPegType.Name = StringTable.ip(-1571685960);
			this.lblPegType.Size = new System.Drawing.Size(56, 13);
			this.lblPegType.TabIndex = 12;
			this.lblPegType.Text = StringTable.ip(-1571686326);
			// 
			// cbWorkplace
			// 
			this.cbWorkplace.Location = new System.Drawing.Point(70, 69);
			this.cbWorkplace.Margin = new System.Windows.Forms.Padding(2);
			this.cbWorkplace.Name = StringTable.ip(-1571686297);
			this.cbWorkplace.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbWorkplace.Size = new System.Drawing.Size(118, 20);
			this.cbWorkplace.TabIndex = 11;
			// 
			// lblWorkplace
			// 
			this.lblWorkplace.AutoSize = true;
			this.lblWorkplace.Location = new System.Drawing.Point(6, 71);
			this.lblWorkplace.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblWorkplace.Name = StringTable.ip(-1571691424);
			this.lblWorkplace.Size = new System.Drawing.Size(62, 13);
			this.lblWorkplace.TabIndex = 10;
			this.lblWorkplace.Text = StringTable.ip(-1571686394);
			// 
			// dtCreated
			// 
			this.dtCreated.Location = new System.Drawing.Point(215, 16);
			this.dtCreated.Name = StringTable.ip(-1571686144);
			this.dtCreated.Size = new System.Drawing.Size(196, 20);
			this.dtCreated.TabIndex = 5;
			// 
			// lblDate
			// 
			this.lblDate.AutoSize = true;
			this.lblDate.Location = new System.Drawing.Point(180, 19);
			this.lblDate.Name = StringTable.ip(-1571686067);
			this.lblDate.Size = new System.Drawing.Size(33, 13);
			this.lblDate.TabIndex = 4;
			this.lblDate.Text = StringTable.ip(-1571686049);
			// 
			// txtSurveyor
			// 
			this.txtSurveyor.Location = new System.Drawing.Point(71, 16);
			this.txtSurveyor.Name = StringTable.ip(-1571684673);
			this.txtSurveyor.ReadOnly = true;
			this.txtSurveyor.Size = new System.Drawing.Size(100, 20);
			this.txtSurveyor.TabIndex = 3;
			// 
			// lblBy
			// 
			this.lblBy.AutoSize = true;
			this.lblBy.Location = new System.Drawing.Point(5, 19);
			this.lblBy.Name = StringTable.ip(-1571684622);
			this.lblBy.Size = new System.Drawing.Size(52, 13);
			this.lblBy.TabIndex = 2;
			this.lblBy.Text = StringTable.ip(-1571684732);
			// 
			// cbDMS
			// 
			this.cbDMS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbDMS.AutoSize = true;
			this.cbDMS.Location = new System.Drawing.Point(464, 16);
			this.cbDMS.Name = StringTable.ip(-1571722808);
			this.cbDMS.Size = new System.Drawing.Size(72, 17);
			this.cbDMS.TabIndex = 1;
			this.cbDMS.Text = StringTable.ip(-1571752802);
			this.cbDMS.UseVisualStyleBackColor = true;
			this.cbDMS.CheckedChanged += new System.EventHandler(this.cbDMS_CheckedChanged);
			// 
			// lblLegs
			// 
			this.lblLegs.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblLegs.Font = new System.Drawing.Font(StringTable.ip(-1571686377), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblLegs.Location = new System.Drawing.Point(0, 0);
			this.lblLegs.Name = StringTable.ip(-1571686283);
			this.lblLegs.Size = new System.Drawing.Size(539, 13);
			this.lblLegs.TabIndex = 0;
			this.lblLegs.Text = MineModeller.Properties.Resources.Traverse;
			this.lblLegs.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// legsGrid
			// 
			this.legsGrid.ContextMenuStrip = this.ctxtButtons;
			this.legsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.legsGrid.Location = new System.Drawing.Point(0, 100);
			this.legsGrid.MainView = this.legsView;
			this.legsGrid.Name = StringTable.ip(-1571752816);
			this.legsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.peg_lookupEdit,
			this.rtbPegName,
			this.calcGradient,
			this.rtbX,
			this.rtbDistance,
			this.rtbAzimuth,
			this.rtbY});
			this.legsGrid.Size = new System.Drawing.Size(539, 116);
			this.legsGrid.TabIndex = 0;
			this.legsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.legsView});
			this.legsGrid.DataSourceChanged += new System.EventHandler(this.legsGrid_DataSourceChanged);
			// 
			// ctxtButtons
			// 
			this.ctxtButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsbExportMenu,
			this.tsbImportMenu,
			this.toolStripSeparator,
			this.tsbDelete,
			this.tsbClearAll});
			this.ctxtButtons.Name = StringTable.ip(-1571687386);
			this.ctxtButtons.Size = new System.Drawing.Size(111, 98);
			// 
			// tsbExportMenu
			// 
			this.tsbExportMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsbExportCSV,
			this.tsbExportXML});
			this.tsbExportMenu.Image = ImageResources.GetBitmap30();
			this.tsbExportMenu.Name = StringTable.ip(-1571687236);
			this.tsbExportMenu.Size = new System.Drawing.Size(110, 22);
			this.tsbExportMenu.Text = StringTable.ip(-1571686562);
			// 
			// tsbExportCSV
			// 
			this.tsbExportCSV.Image = ImageResources.GetBitmap29();
			this.tsbExportCSV.Name = StringTable.ip(-1571737737);
			this.tsbExportCSV.Size = new System.Drawing.Size(152, 22);
			this.tsbExportCSV.Text = StringTable.ip(-1571703700);
			this.tsbExportCSV.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// tsbExportXML
			// 
			this.tsbExportXML.Image = ImageResources.GetBitmap31();
			this.tsbExportXML.Name = StringTable.ip(-1571752799);
			this.tsbExportXML.Size = new System.Drawing.Size(152, 22);
			this.tsbExportXML.Text = StringTable.ip(-1571752124);
			this.tsbExportXML.Click += new System.EventHandler(this.btnExportXML_Click);
			// 
			// tsbImportMenu
			// 
			this.tsbImportMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsbLoadXML});
			this.tsbImportMenu.Image = ImageResources.GetBitmap67();
			this.tsbImportMenu.Name = StringTable.ip(-1571687185);
			this.tsbImportMenu.Size = new System.Drawing.Size(110, 22);
			this.tsbImportMenu.Text = StringTable.ip(-1571698922);
			// 
			// tsbLoadXML
			// 
			this.tsbLoadXML.Image = ImageResources.GetBitmap31();
			this.tsbLoadXML.Name = StringTable.ip(-1571703766);
			this.tsbLoadXML.Size = new System.Drawing.Size(98, 22);
			this.tsbLoadXML.Text = StringTable.ip(-1571752124);
			this.tsbLoadXML.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// toolStripSeparator
			// 
			this.toolStripSeparator.Name = StringTable.ip(-1571704266);
			this.toolStripSeparator.Size = new System.Drawing.Size(107, 6);
			// 
			// tsbDelete
			// 
			this.tsbDelete.Image = ImageResources.GetBitmap81();
			this.tsbDelete.Name = StringTable.ip(-1571687368);
			this.tsbDelete.Size = new System.Drawing.Size(110, 22);
			this.tsbDelete.Text = StringTable.ip(-1571687206);
			this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
			// 
			// tsbClearAll
			// 
			this.tsbClearAll.Image = ImageResources.GetBitmap13();
			this.tsbClearAll.Name = StringTable.ip(-1571752102);
			this.tsbClearAll.Size = new System.Drawing.Size(110, 22);
			this.tsbClearAll.Text = StringTable.ip(-1571722956);
			this.tsbClearAll.Click += new System.EventHandler(this.tsbClearAll_Click);
			// 
			// legsView
			// 
			this.legsView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colToPeg,
			this.colLegName,
			this.colX,
			this.colY,
			this.colZCorrection,
			this.colRL,
			this.colAzimuth,
			this.colDistance,
			this.colGradient,
			this.colXCorrection,
			this.colYCorrection,
			this.colCorrectedRL,
			this.colLocationCorrection,
			this.colFromFloor,
			this.colLimit,
			this.colSurveyErrors,
			this.colLimitCheck});
			this.legsView.GridControl = this.legsGrid;
			this.legsView.Name = StringTable.ip(-1571752065);
			this.legsView.NewItemRowText = StringTable.ip(-1571752180);
			this.legsView.OptionsBehavior.AllowPartialRedrawOnScrolling = false;
			this.legsView.OptionsCustomization.AllowFilter = false;
			this.legsView.OptionsCustomization.AllowGroup = false;
			this.legsView.OptionsCustomization.AllowSort = false;
			this.legsView.OptionsFilter.AllowColumnMRUFilterList = false;
			this.legsView.OptionsFilter.AllowFilterEditor = false;
			this.legsView.OptionsFilter.AllowMRUFilterList = false;
			this.legsView.OptionsLayout.StoreAppearance = true;
			this.legsView.OptionsNavigation.EnterMoveNextColumn = true;
			this.legsView.OptionsView.EnableAppearanceEvenRow = true;
			this.legsView.OptionsView.EnableAppearanceOddRow = true;
			this.legsView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			this.legsView.OptionsView.ShowGroupPanel = false;
			this.legsView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.legsView_RowCellStyle);
			this.legsView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.legsView_FocusedRowChanged);
			this.legsView.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(this.legsView_FocusedColumnChanged);
			this.legsView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.legsView_CellValueChanged);
			// 
			// colToPeg
			// 
			this.colToPeg.Caption = StringTable.ip(-1571702174);
			this.colToPeg.ColumnEdit = this.peg_lookupEdit;
			this.colToPeg.FieldName = StringTable.ip(-1571712716);
			this.colToPeg.Name = StringTable.ip(-1571752175);
			this.colToPeg.OptionsFilter.AllowAutoFilter = false;
			this.colToPeg.OptionsFilter.AllowFilter = false;
			this.colToPeg.OptionsFilter.ImmediateUpdateAutoFilter = false;
			this.colToPeg.ToolTip = StringTable.ip(-1571752132);
			this.colToPeg.Visible = true;
			this.colToPeg.VisibleIndex = 0;
			// 
			// peg_lookupEdit
			// 
			this.peg_lookupEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.peg_lookupEdit.AutoHeight = false;
			this.peg_lookupEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.peg_lookupEdit.Name = StringTable.ip(-1571688331);
			this.peg_lookupEdit.Sorted = true;
			// 
			// colLegName
			// 
			this.colLegName.Caption = StringTable.ip(-1571697040);
			this.colLegName.FieldName = StringTable.ip(-1571697040);
			this.colLegName.Name = StringTable.ip(-1571751993);
			this.colLegName.ToolTip = StringTable.ip(-1571751978);
			this.colLegName.Visible = true;
			this.colLegName.VisibleIndex = 1;
			// 
			// colX
			// 
			this.colX.Caption = StringTable.ip(-1571686786);
			this.colX.ColumnEdit = this.rtbPegName;
			this.colX.DisplayFormat.FormatString = StringTable.ip(-1571686803);
			this.colX.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colX.FieldName = StringTable.ip(-1571686786);
			this.colX.Name = StringTable.ip(-1571711444);
			this.colX.OptionsColumn.AllowEdit = false;
			this.colX.ToolTip = StringTable.ip(-1571752059);
			this.colX.Visible = true;
			this.colX.VisibleIndex = 2;
			// 
			// rtbPegName
			// 
			this.rtbPegName.AutoHeight = false;
			this.rtbPegName.Name = StringTable.ip(-1571752020);
			// 
			// colY
			// 
			this.colY.Caption = StringTable.ip(-1571686891);
			this.colY.ColumnEdit = this.rtbPegName;
			this.colY.DisplayFormat.FormatString = StringTable.ip(-1571686803);
			this.colY.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colY.FieldName = StringTable.ip(-1571686891);
			this.colY.Name = StringTable.ip(-1571711290);
			this.colY.OptionsColumn.AllowEdit = false;
			this.colY.ToolTip = StringTable.ip(-1571686703);
			this.colY.Visible = true;
			this.colY.VisibleIndex = 3;
			// 
			// colZCorrection
			// 
			this.colZCorrection.Caption = StringTable.ip(-1571752003);
			this.colZCorrection.ColumnEdit = this.rtbPegName;
			this.colZCorrection.DisplayFormat.FormatString = StringTable.ip(-1571686803);
			this.colZCorrection.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colZCorrection.FieldName = StringTable.ip(-1571752369);
			this.colZCorrection.Name = StringTable.ip(-1571752355);
			this.colZCorrection.OptionsColumn.AllowEdit = false;
			this.colZCorrection.ToolTip = StringTable.ip(-1571752340);
			this.colZCorrection.Visible = true;
			this.colZCorrection.VisibleIndex = 4;
			// 
			// colRL
			// 
			this.colRL.Caption = StringTable.ip(-1571752435);
			this.colRL.DisplayFormat.FormatString = StringTable.ip(-1571686803);
			this.colRL.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colRL.FieldName = StringTable.ip(-1571752417);
			this.colRL.Name = StringTable.ip(-1571752403);
			this.colRL.OptionsColumn.AllowEdit = false;
			this.colRL.ToolTip = StringTable.ip(-1571752388);
			this.colRL.Visible = true;
			this.colRL.VisibleIndex = 5;
			// 
			// colAzimuth
			// 
			this.colAzimuth.Caption = StringTable.ip(-1571688142);
			this.colAzimuth.DisplayFormat.FormatString = StringTable.ip(-1571687153);
			this.colAzimuth.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colAzimuth.FieldName = StringTable.ip(-1571741158);
			this.colAzimuth.Name = StringTable.ip(-1571711323);
			this.colAzimuth.Visible = true;
			this.colAzimuth.VisibleIndex = 6;
			// 
			// colDistance
			// 
			this.colDistance.Caption = StringTable.ip(-1571688186);
			this.colDistance.DisplayFormat.FormatString = StringTable.ip(-1571687153);
			this.colDistance.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colDistance.FieldName = StringTable.ip(-1571741179);
			this.colDistance.Name = StringTable.ip(-1571711313);
			this.colDistance.Visible = true;
			this.colDistance.VisibleIndex = 7;
			// 
			// colGradient
			// 
			this.colGradient.Caption = StringTable.ip(-1571687937);
			this.colGradient.DisplayFormat.FormatString = StringTable.ip(-1571687153);
			this.colGradient.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colGradient.FieldName = StringTable.ip(-1571687937);
			this.colGradient.Name = StringTable.ip(-1571711301);
			this.colGradient.Visible = true;
			this.colGradient.VisibleIndex = 8;
			// 
			// colXCorrection
			// 
			this.colXCorrection.Caption = StringTable.ip(-1571752225);
			this.colXCorrection.DisplayFormat.FormatString = StringTable.ip(-1571687153);
			this.colXCorrection.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colXCorrection.FieldName = StringTable.ip(-1571752240);
			this.colXCorrection.Name = StringTable.ip(-1571752194);
			this.colXCorrection.OptionsColumn.AllowEdit = false;
			this.colXCorrection.Visible = true;
			this.colXCorrection.VisibleIndex = 9;
			// 
			// colYCorrection
			// 
			this.colYCorrection.Caption = StringTable.ip(-1571752208);
			this.colYCorrection.DisplayFormat.FormatString = StringTable.ip(-1571687153);
			this.colYCorrection.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colYCorrection.FieldName = StringTable.ip(-1571752315);
			this.colYCorrection.Name = StringTable.ip(-1571752301);
			this.colYCorrection.OptionsColumn.AllowEdit = false;
			this.colYCorrection.Visible = true;
			this.colYCorrection.VisibleIndex = 10;
			// 
			// colCorrectedRL
			// 
			this.colCorrectedRL.Caption = StringTable.ip(-1571752283);
			this.colCorrectedRL.DisplayFormat.FormatString = StringTable.ip(-1571687153);
			this.colCorrectedRL.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colCorrectedRL.FieldName = StringTable.ip(-1571752266);
			this.colCorrectedRL.Name = StringTable.ip(-1571753657);
			this.colCorrectedRL.OptionsColumn.AllowEdit = false;
			this.colCorrectedRL.Visible = true;
			this.colCorrectedRL.VisibleIndex = 11;
			// 
			// colLocationCorrection
			// 
			this.colLocationCorrection.Caption = StringTable.ip(-1571686408);
			this.colLocationCorrection.DisplayFormat.FormatString = StringTable.ip(-1571687153);
			this.colLocationCorrection.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colLocationCorrection.FieldName = StringTable.ip(-1571686408);
			this.colLocationCorrection.Name = StringTable.ip(-1571711264);
			this.colLocationCorrection.OptionsColumn.AllowEdit = false;
			this.colLocationCorrection.ToolTip = StringTable.ip(-1571753639);
			this.colLocationCorrection.Visible = true;
			this.colLocationCorrection.VisibleIndex = 12;
			// 
			// colFromFloor
			// 
			this.colFromFloor.Caption = StringTable.ip(-1571753630);
			this.colFromFloor.DisplayFormat.FormatString = StringTable.ip(-1571687153);
			this.colFromFloor.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colFromFloor.FieldName = StringTable.ip(-1571753612);
			this.colFromFloor.Name = StringTable.ip(-1571753726);
			this.colFromFloor.OptionsColumn.AllowEdit = false;
			this.colFromFloor.ToolTip = StringTable.ip(-1571753707);
			this.colFromFloor.Visible = true;
			this.colFromFloor.VisibleIndex = 13;
			// 
			// colLimit
			// 
			this.colLimit.Caption = StringTable.ip(-1571711357);
			this.colLimit.DisplayFormat.FormatString = StringTable.ip(-1571687153);
			this.colLimit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.colLimit.FieldName = StringTable.ip(-1571711357);
			this.colLimit.Name = StringTable.ip(-1571711336);
			this.colLimit.Visible = true;
			this.colLimit.VisibleIndex = 15;
			// 
			// colSurveyErrors
			// 
			this.colSurveyErrors.Caption = StringTable.ip(-1571753676);
			this.colSurveyErrors.DisplayFormat.FormatString = StringTable.ip(-1571687153);
			this.colSurveyErrors.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.colSurveyErrors.FieldName = StringTable.ip(-1571753530);
			this.colSurveyErrors.Name = StringTable.ip(-1571753516);
			this.colSurveyErrors.Visible = true;
			this.colSurveyErrors.VisibleIndex = 16;
			// 
			// colLimitCheck
			// 
			this.colLimitCheck.Caption = StringTable.ip(-1571753497);
			this.colLimitCheck.FieldName = StringTable.ip(-1571753497);
			this.colLimitCheck.Name = StringTable.ip(-1571753478);
			this.colLimitCheck.ToolTip = StringTable.ip(-1571753585);
			this.colLimitCheck.Visible = true;
			this.colLimitCheck.VisibleIndex = 14;
			// 
			// calcGradient
			// 
			this.calcGradient.AutoHeight = false;
			this.calcGradient.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.calcGradient.Mask.EditMask = StringTable.ip(-1571746667);
			this.calcGradient.Name = StringTable.ip(-1571753557);
			this.calcGradient.Precision = 3;
			// 
			// rtbX
			// 
			this.rtbX.AutoHeight = false;
			this.rtbX.Name = StringTable.ip(-1571725085);
			// 
			// rtbDistance
			// 
			this.rtbDistance.AutoHeight = false;
			this.rtbDistance.Mask.BeepOnError = true;
			this.rtbDistance.Mask.EditMask = StringTable.ip(-1571746667);
			this.rtbDistance.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this.rtbDistance.Name = StringTable.ip(-1571753907);
			// 
			// rtbAzimuth
			// 
			this.rtbAzimuth.AutoHeight = false;
			this.rtbAzimuth.Mask.BeepOnError = true;
			this.rtbAzimuth.Mask.EditMask = StringTable.ip(-1571753894);
			this.rtbAzimuth.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
			this.rtbAzimuth.Name = StringTable.ip(-1571753877);
			// 
			// rtbY
			// 
			this.rtbY.AutoHeight = false;
			this.rtbY.Mask.EditMask = StringTable.ip(-1571753864);
			this.rtbY.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
			this.rtbY.Name = StringTable.ip(-1571753982);
			// 
			// printingSystem1
			// 
			this.printingSystem1.Links.AddRange(new object[] {
			this.printableComponentLink1});
			// 
			// printableComponentLink1
			// 
			this.printableComponentLink1.Component = this.legsGrid;
			this.printableComponentLink1.ImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject(StringTable.ip(-1571744043))));
			this.printableComponentLink1.Owner = null;
			this.printableComponentLink1.PrintingSystem = this.printingSystem1;
			this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
			// 
			// ucTraverse
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.legsGrid);
			this.Controls.Add(this.pnlData);
			this.Controls.Add(this.pnlInstruments);
			this.Name = StringTable.ip(-1571753965);
			this.Size = new System.Drawing.Size(539, 552);
			this.Load += new System.EventHandler(this.ucSchmidt_Load);
			this.pnlInstruments.ResumeLayout(false);
			this.pnlInstruments.PerformLayout();
			this.pnlData.ResumeLayout(false);
			this.pnlData.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbPegType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbWorkplace.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.legsGrid)).EndInit();
			this.ctxtButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.legsView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.peg_lookupEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rtbPegName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.calcGradient)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rtbX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rtbDistance)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rtbAzimuth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rtbY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.printableComponentLink1.ImageCollection)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
