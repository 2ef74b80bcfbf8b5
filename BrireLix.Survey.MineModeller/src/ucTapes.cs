/*
 * Runs a tape editing panel: a grid of tape, point set, point and tie entries bound to a
 * GeoTapeSet, with matching graphic elements drawn into the host container's view. Grid edits
 * reach updateGridData through gridSource's ListChanged and the view's CellValueChanged.
 * updateGridData reads the grid back into the set with FromGrid and then refreshes computed cells.
 * Clicks in the view reach mouseEvent, which changes the model, recalculates, rebuilds the grid
 * with addGridData and redraws. The focused grid row is the shared selection, mapped back to model
 * objects by the getActive helpers through GetSelectedInGrid. Drawing needs SetContainer to have
 * been called, and each redraw first removes every element listed in theGraphics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;


using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;

using BrireLix.Spatial;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Survey.MineModeller.Properties;

namespace BrireLix.Survey.MineModeller
{
	/// <summary>
	/// Acts as an IEditorDocument for the host; Save and CanClose always return true, and Close
	/// only takes this control's elements out of the view.
	/// </summary>
	public class ucTapes
		:	System.Windows.Forms.UserControl, IEditorDocument
	{
		/// <summary>
		/// Host supplied by SetContainer; null until then, and the drawing, picking, zooming and
		/// saving paths all dereference it.
		/// </summary>
		IEditContainer				editContainer = null;
		/// <summary>
		/// Always raised and lowered inside try/finally blocks, so an exception from Clear or
		/// DeleteGridEntry cannot leave grid reading switched off.
		/// </summary>
		bool						cellChanged = false;
		/// <summary>
		/// Set by any change to the tape list of the bound set and never reset in this control;
		/// read through Modified.
		/// </summary>
		bool						modified = false;
		/// <summary>
		/// Created with the control so the constructor has a tape set to bind; replaced through the
		/// TapeJob property.
		/// </summary>
		TapeJob						tapeJob = new TapeJob();
		/// <summary>
		/// Set bound to the grid and used by the getActive helpers and picking; drawing and zooming
		/// read tapeJob instead, so the two must be the same set for highlights to match.
		/// </summary>
		GeoTapeSet					tapeSet = null;
		/// <summary>
		/// Rows shown by gridView1, filled from tapeSet.GetGrid by addGridData and read back by
		/// FromGrid, so row handles index into this list.
		/// </summary>
		BindingList<GeoTapeSet.GridEntry>	gridSource = new BindingList<GeoTapeSet.GridEntry>();
		/// <summary>
		/// Holds every element added by addGeometry, so closeGraphics removes exactly what this
		/// control drew and nothing else in the view.
		/// </summary>
		List<IGraphicElement>		theGraphics = new List<IGraphicElement>();
		
		/// <summary>
		/// Colour of a tape line and its start and end markers; the selected variant is used for
		/// the tape on the focused row.
		/// </summary>
		Color						LINE_COLOUR = Color.Green;
		Color						LINE_COLOUR_SELECTED = Color.LightGreen;
		/// <summary>
		/// TIE_COLOUR draws the circles at both tape ends, while ties use the selected colour when
		/// focused and the inactive colour otherwise.
		/// </summary>
		Color						TIE_COLOUR = Color.Brown;
		Color						TIE_COLOUR_SELECTED = Color.LightGray;
		Color						TIE_COLOUR_INACTIVE = Color.DarkGray;
		/// <summary>
		/// Cross colour for tape points; the selected variant marks the point on the focused row.
		/// </summary>
		Color						POINT_COLOUR = Color.DarkGreen;
		Color						POINT_COLOUR_SELECTED = Color.Red;
        /// <summary>
        /// Maps a row handle to the message FromGrid raised for that entry; cleared on every read
        /// and consulted by the row style and tooltip handlers.
        /// </summary>
        Dictionary<int, string> validationMessages = new Dictionary<int, string>();
        
		System.ComponentModel.IContainer components;
		System.Windows.Forms.Panel gridPanel;
		System.Windows.Forms.Panel headerPanel;
		System.Windows.Forms.Label titleLabel;
		System.Windows.Forms.Button cancelButton;
		System.Windows.Forms.DateTimePicker pegDate;
		System.Windows.Forms.Label dateLabel;
		System.Windows.Forms.TextBox pegName;
		System.Windows.Forms.Label surveyorLabel;
		System.Windows.Forms.Button zoomAllButton;
		System.Windows.Forms.Button saveButton;
		System.Windows.Forms.Label layerLabel;
		System.Windows.Forms.ComboBox theLayer_comboBox;
		DevExpress.XtraPrinting.PrintingSystem printingSystem1;
		DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;
		System.Windows.Forms.Button printButton;
		System.Windows.Forms.CheckBox tapeOnMenuItem;
		System.Windows.Forms.CheckBox offsetMenuItem;
		System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		System.Windows.Forms.ToolStripMenuItem copyMenuItem;
		System.Windows.Forms.ToolStripMenuItem copyWithHeadersMenuItem;
		System.Windows.Forms.ToolStripMenuItem dataToClipboardMenuItem;
		System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
		System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
		System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
		System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
		System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
		DevExpress.XtraGrid.GridControl gridControl1;
		DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
		DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
		DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
		DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
		DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
		DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
		DevExpress.XtraGrid.Columns.GridColumn gridColumn8;
		DevExpress.Utils.ToolTipController toolTipController1;
		System.Windows.Forms.Button redistributeButton;
		System.Windows.Forms.CheckBox plotMenuItem;
		
		/// <summary>
		/// InitializeComponent must run first so gridView1 and gridControl1 exist when GeotapeSet
		/// fills them, and the ListChanged handler is attached last so that fill does not read the
		/// grid back into the set.
		/// </summary>
		public ucTapes()
		{
			InitializeComponent();
			
			// Assigning through the property fills the grid and hooks the tape list events;
			// redrawing waits for a container.
			GeotapeSet = tapeJob.TapeSet;
			
			// Every add, edit or delete in the grid list rereads the whole tape set from the grid.
			gridSource.ListChanged +=new ListChangedEventHandler(grid_ListChanged);
		}
		
		/// <summary>
		/// Setting rebinds the grid to the new job's tape set and redraws; a null job binds no set
		/// and clears the grid.
		/// </summary>
		public TapeJob TapeJob
		{
			get { return tapeJob; }
			set
			{
				tapeJob = value;
				GeotapeSet = (tapeJob == null) ? null : tapeJob.TapeSet;
				redrawGraphics();
			}
		}
		
		/// <summary>
		/// Maps the focused row to a tape; returns null when the tape index reported by
		/// GetSelectedInGrid is outside Tapes.
		/// </summary>
		GeoTape getActiveTape()
		{
			int rInd = gridView1.FocusedRowHandle;
			
			int tInd, sInd, eInd, pInd, wInd, ind;
			
			tapeSet.GetSelectedInGrid(gridSource, rInd, out tInd, out sInd, out eInd, out pInd, out wInd, out ind);
			
			if (tInd >= 0 && tInd < tapeSet.Tapes.Count)
			{
				return tapeSet.Tapes[tInd];
			}
			
			return null;
		}
		
		/// <summary>
		/// Each index is checked before it is used in the next lookup, so the point is returned
		/// only when tape, point set and point all exist.
		/// </summary>
		GeoTapePoint getActivePoint()
		{
			int rInd = gridView1.FocusedRowHandle;
			
			int tInd, sInd, eInd, pInd, wInd, ind;
			
			// The out arguments are passed in a different order than in getActiveTape: here sInd
			// receives the fourth output of GetSelectedInGrid, pInd the fifth and eInd the sixth,
			// so the names are local to this method.
			tapeSet.GetSelectedInGrid(gridSource, rInd, out tInd, out ind, out wInd, out sInd, out pInd, out eInd);
			
			if (tInd >= 0 && tInd < tapeSet.Tapes.Count &&
			    sInd >= 0 && sInd < tapeSet.Tapes[tInd].PointSetCount &&
			    pInd >= 0 && pInd < tapeSet.Tapes[tInd].PointSets[sInd].PointCount)
			{
				return tapeSet.Tapes[tInd].PointSets[sInd].Points[pInd];
			}
			
			return null;
		}
		
		/// <summary>
		/// Returns null when the focused row does not resolve to a point set of an existing tape;
		/// the plot pick then appends a new point set.
		/// </summary>
		GeoTapePointSet getActivePointSet()
		{
			int rInd = gridView1.FocusedRowHandle;
			
			int tInd, sInd, eInd, pInd, wInd, ind;
			
			// Another argument order again: sInd receives the fourth output, so a point set index
			// is read from a different slot than in getActivePoint.
			tapeSet.GetSelectedInGrid(gridSource, rInd, out tInd, out eInd, out ind, out sInd, out pInd, out wInd);
			
			if (tInd >= 0 && tInd < tapeSet.Tapes.Count &&
			    sInd >= 0 && sInd < tapeSet.Tapes[tInd].PointSetCount)
			{
				return tapeSet.Tapes[tInd].PointSets[sInd];
			}
			
			return null;
		}
		
		/// <summary>
		/// Returns either a start tie or an end tie of the focused tape, so redrawGraphics can
		/// highlight both kinds by comparing against one reference.
		/// </summary>
		GeoTape.Tie getActiveStartTie()
		{
			int rInd = gridView1.FocusedRowHandle;
			
			int tInd, sInd, eInd, pInd, wInd, ind;
			
			tapeSet.GetSelectedInGrid(gridSource, rInd, out tInd, out sInd, out eInd, out pInd, out wInd, out ind);
			
			// A start tie is checked first; the end tie lookup runs only when sInd is out of range
			// for the focused tape.
			if (tInd >= 0 && tInd < tapeSet.Tapes.Count &&
			    sInd >= 0 && sInd < tapeSet.Tapes[tInd].StartTies.Count)
			{
				return tapeSet.Tapes[tInd].StartTies[sInd];
			}
			
			if (tInd >= 0 && tInd < tapeSet.Tapes.Count &&
			    eInd >= 0 && eInd < tapeSet.Tapes[tInd].EndTies.Count)
			{
				return tapeSet.Tapes[tInd].EndTies[eInd];
			}
			
			return null;
		}
		
		/// <summary>
		/// Returns null as soon as any level, from tape down to tie, is out of range.
		/// </summary>
		GeoTapePoint.Tie getActivePointTie()
		{
			int rInd = gridView1.FocusedRowHandle;
			
			int tInd, sInd, eInd, pInd, wInd, ind;
			
			// Uses the same argument order as getActivePoint, so sInd and pInd select the point
			// and eInd, the sixth output, selects its tie.
			tapeSet.GetSelectedInGrid(gridSource, rInd, out tInd, out ind, out wInd, out sInd, out pInd, out eInd);
			
			if (tInd >= 0 && tInd < tapeSet.Tapes.Count &&
			    sInd >= 0 && sInd < tapeSet.Tapes[tInd].PointSetCount &&
			    pInd >= 0 && pInd < tapeSet.Tapes[tInd].PointSets[sInd].Points.Count &&
			    eInd >= 0 && eInd < tapeSet.Tapes[tInd].PointSets[sInd].Points[pInd].Ties.Count)
			{
				return tapeSet.Tapes[tInd].PointSets[sInd].Points[pInd].Ties[eInd];
			}
			
			return null;
		}
		
		
		#region IEditorDocument Members
		
		/// <summary>
		/// Removes only the drawn elements; the tape job itself is left unchanged.
		/// </summary>
		public bool Close()
		{
			closeGraphics();
			return true;
		}
		
		/// <summary>
		/// Writing happens in gotoSavePegs from the save button, so this returns success without
		/// storing anything.
		/// </summary>
		public bool Save()
		{
			return true;
		}
		
		public bool CanClose()
		{
			return true;
		}
		

		void PrintMenuItemClick(object sender, EventArgs e)
		{
			Print();
		}
		
		/// <summary>
		/// printableComponentLink1 is bound to gridControl1, so the preview shows the grid rows as
		/// they are when the document is created.
		/// </summary>
		public void Print() {
			PrintableComponentLink link = printableComponentLink1;
			link.CreateDocument();
			link.ShowRibbonPreviewDialog((DevExpress.LookAndFeel.UserLookAndFeel)null);
		}
		
		
		#endregion
		
		
		/// <summary>
		/// No data is restored here: the tape job keeps its edits and only the editor is closed;
		/// with no tapes the question is skipped.
		/// </summary>
		void cancelMenuClick(object sender, EventArgs e)
		{
			// With tapes present, only a Yes answer continues; No and Cancel both keep the panel
			// open.
			if ((tapeJob.Tapes.Count > 0) &&
			    (MessageBox.Show("Leave the data as it was when you began, or discard the changes that you have made?", "Start Again", MessageBoxButtons.YesNoCancel) != DialogResult.Yes))
			{
				return;
			}
			
			if (editContainer != null)
			{
				// Graphics are removed only if the container accepts closing this editor.
				if (editContainer.SetCurrentEditor(null))
				{
					closeGraphics();
				}
			}
		}
		
		/// <summary>
		/// The first drawing happens here, since every earlier redrawGraphics call returns at its
		/// container check.
		/// </summary>
		public void SetContainer( IEditContainer ic )
		{
			editContainer = ic;
			
			redrawGraphics();
			
            // Header fields are filled from the job each time a container is set.
            pegName.Text = tapeJob.Surveyor;

            pegDate.Value = tapeJob.DateCreated;
			
			Cursor.Current = Cursors.Default;
		}
		
		/// <summary>
		/// Returns Geometry.Null when either vector is missing, which addGeometry then skips.
		/// </summary>
		Geometry drawArc(GeoTape tape) {
			
			if (tape.DirectionVector.IsNull || tape.SideVector.IsNull) {
				return Geometry.Null;
			}
			
			SPoint3D dir = tape.DirectionVector;
			SPoint3D side = tape.SideVector;
			
			// Full circle of radius 0.12 around the tape start, built in the plane of the side and
			// direction vectors.
			return new ArcZ(tape.StartPoint.Location, side * 0.12, dir * 0.12, 0.0, Math.PI * 2.0, false).ToLineString();
		}
		
		/// <summary>
		/// For a start at (0,0,0) with side (1,0,0) and direction (0,1,0), the outline runs
		/// (-0.12,0,0), (0.12,0,0), (0,0.12,0) and back to (-0.12,0,0).
		/// </summary>
		Geometry drawTieBar(GeoTape tape) {
			
			if (tape.StartTapePoint.IsNull) {
				return Geometry.Null;
			}
			
			SPoint3D dir = tape.DirectionVector;
			SPoint3D side = tape.SideVector;
			
			// Triangle at the start: a bar 0.24 across the tape with its apex 0.12 along the tape
			// direction.
			return new LineStringZ(new SPoint3D[] {tape.StartTapePoint - side * 0.12, tape.StartTapePoint + side * 0.12, tape.StartTapePoint + dir * 0.12, tape.StartTapePoint - side * 0.12});
		}
		
		/// <summary>
		/// Same circle as drawArc, centred on EndPoint.Location.
		/// </summary>
		Geometry drawArcEnd(GeoTape tape) {
			
			if (tape.DirectionVector.IsNull || tape.SideVector.IsNull) {
				return Geometry.Null;
			}
			
			SPoint3D dir = tape.DirectionVector;
			SPoint3D side = tape.SideVector;
			
			return new ArcZ(tape.EndPoint.Location, side * 0.12, dir * 0.12, 0.0, Math.PI * 2.0, false).ToLineString();
		}
		
		/// <summary>
		/// With the end at (0,0,0), side (1,0,0) and direction (0,1,0), the corners are
		/// (-0.12,-0.12), (0.12,-0.12), (0.12,0.12), (-0.12,0.12), each at z 0.
		/// </summary>
		Geometry drawTieBarEnd(GeoTape tape) {
			
			if (tape.EndTapePoint.IsNull) {
				return Geometry.Null;
			}
			
			SPoint3D dir = tape.DirectionVector;
			SPoint3D side = tape.SideVector;
			
			// Square of side 0.24 centred on the end point, closed by repeating the first corner.
			return new LineStringZ(new SPoint3D[] {tape.EndTapePoint - side * 0.12 - dir * 0.12, tape.EndTapePoint + side * 0.12 - dir * 0.12, tape.EndTapePoint + side * 0.12 + dir * 0.12,tape.EndTapePoint - side * 0.12 + dir * 0.12, tape.EndTapePoint - side * 0.12 - dir * 0.12});
		}
		
		/// <summary>
		/// Reads the view transform from editContainer, so it can only run after a container is
		/// set, as it does inside redrawGraphics.
		/// </summary>
		Geometry drawPoint(GeoTapePoint point)
		{
			// The cross is aligned to the active view, so it always appears as a plus sign on
			// screen whatever the view rotation.
			AffineTransform vt = editContainer.Graphics.ViewTransform(Settings.GetInstance().ActiveView);
			SPoint3D hv = vt.Apply(SPoint3D.XAxis);
			SPoint3D vv = vt.Apply(SPoint3D.YAxis);
			
			GeoTape tape = point.Set.Tape;
			
			return new MultiLineStringZ(new LineStringZ[] {
			                            	
			                            							new LineStringZ(new SPoint3D[] { point.Location - vv * 0.12, point.Location + vv * 0.12 }),
			                            							new LineStringZ(new SPoint3D[] { point.Location - hv * 0.12, point.Location + hv * 0.12 }),
			                            	
			                            });
			
		}
		
		/// <summary>
		/// Rebuilds the whole drawing from tapeJob.TapeSet: each tape with its end markers and
		/// ties, then every point with its ties, then a single view refresh.
		/// </summary>
		void redrawGraphics()
		{
			// Nothing is drawn until SetContainer has supplied a container, because addGeometry
			// and drawPoint use its graphics.
			if (editContainer == null)
				return;
			
			// The selection is read before closeGraphics runs, so the focused tape and ties can
			// still be compared by reference while everything is redrawn.
			GeoTape tapeUnderMouse = getActiveTape();
			GeoTape.Tie tapeTieUnderMouse = getActiveStartTie();
			GeoTapePoint.Tie pointTieUnderMouse = getActivePointTie();
			
			// Every element this control created is removed first, so each redraw replaces the
			// previous set instead of adding to it.
			closeGraphics();
			
			// The line and both end markers use col, so the whole focused tape lights up, while
			// the end circles keep TIE_COLOUR.
			foreach(GeoTape tape in tapeJob.TapeSet.Tapes)
			{
				Color col = LINE_COLOUR;
				
				if (tape == tapeUnderMouse)
					col = LINE_COLOUR_SELECTED;
				
				addGeometry(tape.TapeGeometry, col, 3.0f);
				addGeometry(drawArc(tape), TIE_COLOUR, 3.0f);
				addGeometry(drawArcEnd(tape), TIE_COLOUR, 3.0f);
				addGeometry(drawTieBar(tape), col, 3.0f);
				addGeometry(drawTieBarEnd(tape), col, 3.0f);
				
				// StartTieGeometry(i) is taken in step with StartTies[i], so the same index
				// chooses the colour.
				for (int i = 0; i < tape.StartTies.Count; i++)
				{
					addGeometry(tape.StartTieGeometry(i), (tape.StartTies[i] == tapeTieUnderMouse) ? TIE_COLOUR_SELECTED : TIE_COLOUR_INACTIVE, 3.0f);
				}
				
				for (int i = 0; i < tape.EndTies.Count; i++)
				{
					addGeometry(tape.EndTieGeometry(i), (tape.EndTies[i] == tapeTieUnderMouse) ? TIE_COLOUR_SELECTED : TIE_COLOUR_INACTIVE, 3.0f);
				}
				
			}
			
			// Read after closeGraphics, which only touches the view, so it still matches the focus
			// read above.
			GeoTapePoint activePoint = getActivePoint();
			
			foreach(GeoTapePoint point in tapeJob.TapeSet.AllPoints())
			{
				addGeometry(drawPoint(point), (point == activePoint) ? POINT_COLOUR_SELECTED : POINT_COLOUR, 3.0f);
				
				foreach(GeoTapePoint.Tie tie in point.Ties)
				{
					addGeometry(tie.TieGeometry(), (tie == pointTieUnderMouse) ? TIE_COLOUR_SELECTED : TIE_COLOUR_INACTIVE, 3.0f);
				}
			}
			
			editContainer.Graphics.Refresh(BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().ActiveView);
		}
		
		/// <summary>
		/// Removed from the view before being disposed, so the view never holds a disposed element.
		/// </summary>
		void removeGraphic(IGraphicElement graphic)
		{
			if (graphic != null)
			{
				editContainer.Graphics.RemoveElement(graphic);
				graphic.Dispose();
			}
		}
		
		void closeGraphics()
		{
			// removeGraphic uses editContainer without a null check, so this loop relies on
			// theGraphics being empty while no container is set.
			foreach(IGraphicElement graphic in theGraphics)
				removeGraphic(graphic);
			
			// Cleared after the loop instead of inside it, since changing a List while enumerating
			// it throws.
			theGraphics.Clear();
			
			if (editContainer != null)
				editContainer.Graphics.Refresh(BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().ActiveView);
		}
		
		/// <summary>
		/// A colour of Color.Empty would keep the element's default colour; every caller here
		/// passes a named colour.
		/// </summary>
		void addGeometry(Geometry g, Color color, float width)
		{
			// Drawing helpers return Geometry.Null for parts they cannot build, such as a tape
			// with no direction, and these are skipped.
			if (g.IsNull)
				return;
			
			IGraphicElement graphic = editContainer.Graphics.CreateElement(g, null);
			
			if (color != Color.Empty)
				graphic.Color = color;
			
			graphic.Width = width;
			
			editContainer.Graphics.AddElement(graphic);
			// Each created element is kept so closeGraphics can remove and dispose it later.
			theGraphics.Add(graphic);
		}
		
		void zoomAll(object sender, EventArgs e)
		{
			// Returns early with no tapes so ZoomTo is never given an empty box.
			if (tapeJob.Tapes.Count == 0)
				return;
			
			BoundingBox box = tapeJob.Bounds();

			if (box.Empty)
				return;
			
			// The box is first grown by 2.0 and then by a factor of 0.3, so a single point still
			// gives a visible extent; a 10 wide box becomes 14 before the factor is applied.
			box.Expand(2.0);
			box = box.ExpandByFactor(0.3);
			
			editContainer.Graphics.ZoomTo(Settings.GetInstance().ActiveView, box.Lower.X, box.Lower.Y, box.Lower.Z, box.Upper.X, box.Upper.Y, box.Upper.Z);
		}
		
		/// <summary>
		/// Writes the job through PegServices into the container's current group, with load
		/// progress shown by progress.
		/// </summary>
		void gotoSavePegs(object sender, EventArgs e)
		{
			// The job is initialised from the container before the header fields, which then
			// overwrite surveyor, description and type.
			IEditContainerFunctions.InitJob(tapeJob, editContainer);
			
			tapeJob.Surveyor = pegName.Text;
			tapeJob.Description = "Tapes";
			tapeJob.Type = "Tapes";
			
			try
			{
				PegServices pegServices = new PegServices(editContainer.Data, editContainer.GetDAL());
				pegServices.Progress += new MineModellerDAL.DALLoader.ProgressDelegate(progress);
				pegServices.CreateJob(tapeJob, editContainer.CurrentGroup);
			}
			catch(Exception ex)
			{
				MessageBox.Show ("An error occurred while saving the background: " + ex.Message);
				return;
			}
			
			// The editor closes and its graphics are removed only after a successful save.
			if (editContainer.SetCurrentEditor(null))
			{
				closeGraphics();
			}
		}
		
		/// <summary>
		/// Forwards each progress report to the host status text and progress bar.
		/// </summary>
		void progress(string message, int percent)
		{
			editContainer.StatusMsg(message);
			editContainer.SetProgressPercentage(percent);
		}
		
		/// <summary>
		/// Bound to CheckedChanged, so it also runs when code unticks the box; unticked, it hands
		/// the host an empty prompt and no point handler.
		/// </summary>
		void offsetMenuItem_Click(object sender, EventArgs e)
		{
			if (tapeOnMenuItem.Checked)
				tapeOnMenuItem.Checked = false;
			
			if (plotMenuItem.Checked)
				plotMenuItem.Checked = false;
			
			// Ticked, each click in the view goes to mouseEvent, which then resets the start of
			// the focused tape.
			if (offsetMenuItem.Checked)
				editContainer.Graphics.EnablePointEvents("Choose where the left end of the current tape is to be connected", new PointEventDelegate(mouseEvent), null);
			else
				editContainer.Graphics.EnablePointEvents(string.Empty, null, null);
		}
		
		/// <summary>
		/// Handles tapeOnMenuItem, whose pick sets the end of the focused tape in mouseEvent.
		/// </summary>
		void tieMenuItem_Click(object sender, EventArgs e)
		{
			if (offsetMenuItem.Checked)
				offsetMenuItem.Checked = false;
			
			if (plotMenuItem.Checked)
				plotMenuItem.Checked = false;
			
			if (tapeOnMenuItem.Checked)
				editContainer.Graphics.EnablePointEvents("Choose where the right end of the current tape is to be connected", new PointEventDelegate(mouseEvent), null);
			else
				editContainer.Graphics.EnablePointEvents(string.Empty, null, null);
		}
		
		/// <summary>
		/// Handles plotMenuItem, whose pick sets the plane point of the focused point set, or a new
		/// one, in mouseEvent.
		/// </summary>
		void plotMenuItem_Click(object sender, EventArgs e)
		{
			if (offsetMenuItem.Checked)
				offsetMenuItem.Checked = false;
			
			if (tapeOnMenuItem.Checked)
				tapeOnMenuItem.Checked = false;
			
			if (plotMenuItem.Checked)
				editContainer.Graphics.EnablePointEvents("Choose where the plot grid for all tapes is positioned", new PointEventDelegate(mouseEvent), null);
			else
				editContainer.Graphics.EnablePointEvents(string.Empty, null, null);
		}
		
		/// <summary>
		/// Dispatches a view click by the ticked pick box: offset sets the tape start, tapeOn the
		/// tape end, plot a point set's plane point, and with none ticked the click only moves grid
		/// focus.
		/// </summary>
		void mouseEvent(IGraphics theGraphics, PointEventArgs e)
		{
			// Only one of the three pick modes is active at a time, because each CheckedChanged
			// handler clears the other two boxes.
			if (offsetMenuItem.Checked)
			{
				GeoTape tape = getActiveTape();
				
				if (tape == null)
				{
					// With no tape focused the mode is cancelled; unchecking also turns off point
					// events through the CheckedChanged handler.
					offsetMenuItem.Checked = false;
					return;
				}
				
				object o = findObjectAtPoint(e.X, e.Y, e.Z, tape);
				
				// A hit on another tape attaches the start to that tape's end by using its length
				// as the offset along it.
				if (o is GeoTape && o != tape)
				{
					tape.StartPointRefPoint = ((GeoTape)o).Name;
					// For a hit tape 25.0 long the offset becomes (25.0, 0, 0); only the first
					// component carries the distance.
					tape.StartPoint.Offset = new SPoint3D(((GeoTape)o).Length, 0.0, 0.0);
				}
				else if (o is GeoTapePoint)
				{
					// Only the reference name changes; the start point's offset and base location
					// are kept.
					tape.StartPointRefPoint = ((GeoTapePoint)o).Name;
				}
				else
				{
					// When no tape or tape point is near the click, the first visible element
					// within 1.0 of it is tried as a survey point.
					BoundingBox hotspot = new BoundingBox();
					
					// Empty is set first so the union starts from the clicked point alone; growing
					// it by 1.0 around a click at (10, 20, 0) gives a box from (9, 19, -1) to (11,
					// 21, 1).
					hotspot.Empty = true;
					hotspot.UnionWithSPoint3D(new SPoint3D(e.X, e.Y, e.Z));
					hotspot.Expand(1.0);
					
					IList<IGraphicElement> result = editContainer.Graphics.GetVisibleElementsInBounds(hotspot, Settings.GetInstance().ActiveView);
					
					// Only the first element found is examined; if it is not a point, the click is
					// handled as empty space.
					Geometry g = (result.Count > 0) ? result[0].AsGeometry() : null;
					
					if (g != null && (g.GeometryCode == GeometryTypeCode.POINT_Z || g.GeometryCode == GeometryTypeCode.POINT))
					{
						DataRow row = g.Tag as DataRow;
						
						// The point's location is copied even when it has no data row, in which
						// case the reference name is cleared.
						tape.StartPoint.BaseLocation = g.UnderlyingPoint;
						
						if (row != null)
						{
							tape.StartPointRefPoint = getPointIdentifier(row);
							
							// The grade is read only when the row's table has a Grade column.
							if (row.Table.Columns.Contains("Grade"))
								tape.StartPoint.GradeElevation = Convert.ToDouble(row["Grade"]);
						}
						else
							tape.StartPointRefPoint = string.Empty;
					}
					else
					{
						// A click on empty space fixes the start at the clicked coordinates with
						// no reference name.
						tape.StartPointRefPoint = string.Empty;
						tape.StartPoint.BaseLocation = new SPoint3D(e.X, e.Y, e.Z);
					}

				}
				
				// Unchecking first raises CheckedChanged, which disables point events before the
				// grid is rebuilt.
				offsetMenuItem.Checked = false;
				// Calculate runs before addGridData so the rebuilt rows show values derived from
				// the new start.
				tapeSet.Calculate();
				addGridData();
				
				// The grid is rebuilt from the tape set, so focus is moved back onto the row of
				// the tape just edited.
				gridView1.FocusedRowHandle = tapeSet.SelectGridEntryTape(tapeSet.Tapes.IndexOf(tape), -1, -1, gridSource);
				
				redrawGraphics();
			}
			else if (tapeOnMenuItem.Checked)
			{
				GeoTape tape = getActiveTape();
				
				if (tape == null)
				{
					tapeOnMenuItem.Checked = false;
					return;
				}
				
				object o = findObjectAtPoint(e.X, e.Y, e.Z, tape);
				
				// Mirrors the start case on EndPoint, except that a hit tape sets only the
				// reference name and no offset.
				if (o is GeoTape && o != tape)
				{
					tape.EndPointRefPoint = ((GeoTape)o).Name;
				}
				else if (o is GeoTapePoint)
				{
					tape.EndPointRefPoint = ((GeoTapePoint)o).Name;
				}
				else
				{
					BoundingBox hotspot = new BoundingBox();

					hotspot.Empty = true;
					hotspot.UnionWithSPoint3D(new SPoint3D(e.X, e.Y, e.Z));
					hotspot.Expand(1.0);
					
					IList<IGraphicElement> result = editContainer.Graphics.GetVisibleElementsInBounds(hotspot, Settings.GetInstance().ActiveView);
					
					Geometry g = (result.Count > 0) ? result[0].AsGeometry() : null;
					
					if (g != null && (g.GeometryCode == GeometryTypeCode.POINT_Z || g.GeometryCode == GeometryTypeCode.POINT))
					{
						DataRow row = g.Tag as DataRow;
						
						tape.EndPoint.BaseLocation = g.UnderlyingPoint;

						if (row != null)
						{
							tape.EndPointRefPoint = getPointIdentifier(row);
							
							if (row.Table.Columns.Contains("Grade"))
								tape.EndPoint.GradeElevation = Convert.ToDouble(row["Grade"]);
						}
						else
							tape.EndPointRefPoint = string.Empty;
					}
					else
					{
						tape.EndPointRefPoint = string.Empty;
						tape.EndPoint.BaseLocation = new SPoint3D(e.X, e.Y, e.Z);
					}
				}
				
				// As in the start case, the tape set is recalculated before the grid is
				// rebuilt.
				tapeOnMenuItem.Checked = false;
				tapeSet.Calculate();
				addGridData();
				
				gridView1.FocusedRowHandle = tapeSet.SelectGridEntryTape(tapeSet.Tapes.IndexOf(tape), -1, -1, gridSource);
				gridView1.RefreshData();
				gridView1.UpdateCurrentRow();
				
				redrawGraphics();
			}
			else if (plotMenuItem.Checked)
			{
				GeoTape tape = getActiveTape();
				
				if (tape == null)
				{
					plotMenuItem.Checked = false;
					return;
				}
				
				object o = findObjectAtPoint(e.X, e.Y, e.Z, tape);
				
				GeoTape hitTape = o as GeoTape;
				
				// Every branch below leaves baseRef set: a hit tape or point supplies a name only,
				// a visible point supplies its location and identifier, and empty space supplies
				// the clicked coordinates.
				GeoReferencePoint baseRef = null;
				
				if (hitTape != null && hitTape != tape)
				{
					baseRef = new GeoReferencePoint();
					baseRef.ReferencedPoint = hitTape.Name;
				}
				else
				{
					GeoTapePoint hitPoint = o as GeoTapePoint;
					if (hitPoint != null)
					{
						baseRef = new GeoReferencePoint();
						baseRef.ReferencedPoint = hitPoint.Name;
					}
					else
					{
						BoundingBox hotspot = new BoundingBox();
						
						hotspot.Empty = true;
						hotspot.UnionWithSPoint3D(new SPoint3D(e.X, e.Y, e.Z));
						hotspot.Expand(1.0);
						
						IList<IGraphicElement> result = editContainer.Graphics.GetVisibleElementsInBounds(hotspot, Settings.GetInstance().ActiveView);
						
						Geometry g = (result.Count > 0) ? result[0].AsGeometry() : null;
						
						if (g != null && (g.GeometryCode == GeometryTypeCode.POINT_Z || g.GeometryCode == GeometryTypeCode.POINT))
						{
							baseRef = new GeoReferencePoint();
							
							DataRow row = g.Tag as DataRow;
							
							baseRef.BaseLocation = g.UnderlyingPoint;
							
							if (row != null)
							{
								baseRef.ReferencedPoint = getPointIdentifier(row);
								
								if (row.Table.Columns.Contains("Grade"))
									baseRef.GradeElevation = Convert.ToDouble(row["Grade"]);
							}
							else
								baseRef.ReferencedPoint = string.Empty;
						}
						else
						{
							baseRef = new GeoReferencePoint();
							baseRef.BaseLocation = new SPoint3D(e.X, e.Y, e.Z);
							baseRef.ReferencedPoint = string.Empty;
						}
					}
				}
				
				// A focused point set gets the new plane point; otherwise a new point set is
				// appended to the focused tape.
				GeoTapePointSet pointSet = getActivePointSet();
				
				if (pointSet != null)
				{
					pointSet.PlanePoint = baseRef;
				}
				else
				{
					pointSet = new GeoTapePointSet();
					pointSet.PlanePoint = baseRef;
					tape.PointSets.Add(pointSet);
				}
				
				plotMenuItem.Checked = false;
				
				// Recalculates through tapeJob.TapeSet while the other branches use tapeSet; the
				// two are one object when the set came from the job.
				tapeJob.TapeSet.Calculate();
				
				addGridData();
				
				gridView1.FocusedRowHandle = tapeSet.SelectGridEntryTape(tapeSet.Tapes.IndexOf(tape), -1, -1, gridSource);
				gridView1.RefreshData();
				gridView1.UpdateCurrentRow();
				
				redrawGraphics();
			}
			else
			{
				// With no pick mode checked, a click only moves grid focus to the tape or point
				// under the cursor.
				object o = findObjectAtPoint(e.X, e.Y, e.Z, null);
				
				// Passing null as the current tape searches every tape, so any tape hit focuses
				// its row.
				if (o is GeoTape)
				{
					GeoTape tape = (GeoTape)o;
					int tInd = tapeSet.Tapes.IndexOf(tape);
					gridView1.FocusedRowHandle = tapeSet.SelectGridEntryTape(tInd, -1, -1, gridSource);
					redrawGraphics();
				}
				else if (o is GeoTapePoint)
				{
					GeoTapePoint point = (GeoTapePoint)o;
					GeoTape tape = point.Set.Tape;
					
					int tInd = tapeSet.Tapes.IndexOf(tape);
					int pInd = tape.PointSets.IndexOf(point.Set);
					int wInd = point.Set.Points.IndexOf(point);
					
					// The point set index and the point index are passed to SelectGridEntryTape to
					// focus that point's row.
					gridView1.FocusedRowHandle = tapeSet.SelectGridEntryTape(tInd, pInd, wInd, gridSource);
					redrawGraphics();
				}
			}
		}
		
		/// <summary>
		/// Returns the first tape, then the first point, within 0.5 of the click after both are
		/// projected by ScreenTransform; null when nothing is that close or no set is bound.
		/// </summary>
		object findObjectAtPoint(double x, double y, double z, GeoTape currentTape)
		{
			if (tapeSet == null)
				return null;
			
			// Tapes are tested before points, so a tape within 0.5 screen units wins over a point
			// at the same place.
			foreach(GeoTape tape in tapeSet.Tapes)
			{
				if (tape != currentTape)
				{
					// currentTape is skipped so a tape cannot be attached to itself.
					if (DistanceOnscreen(tape.TapeGeometry, new PointZ(new SPoint3D(x, y, z))) < 0.5)
						return tape;
				}
			}
			
			foreach(GeoTapePoint point in tapeSet.AllPoints())
			{
				PointZ p = new PointZ(point.Location);

				if (DistanceOnscreen(p, new PointZ(new SPoint3D(x, y, z))) < 0.5)
					return point;
			}
			
			return null;
		}
		
		/// <summary>
		/// Needs editContainer for the active view's transform, so every on-screen distance depends
		/// on a container being set.
		/// </summary>
		public AffineTransform ScreenTransform()
		{
			// The view transform is transposed and its third row zeroed, which drops depth so
			// distances are measured in the screen plane only.
			AffineTransform at = editContainer.Graphics.ViewTransform(Settings.GetInstance().ActiveView).Transpose();
			at.Rows[2] = new SPoint3D();
			return at;
		}
		
		/// <summary>
		/// Applies the same transform to a whole geometry as the distance methods use.
		/// </summary>
		public Geometry ProjectToView(Geometry geo)
		{
			return geo.Transform(ScreenTransform());
		}
		
		/// <summary>
		/// Only the projected difference vector is measured, so the result is a separation in the
		/// screen plane.
		/// </summary>
		public double DistanceOnscreen(SPoint3D p1, SPoint3D p2)
		{
			return ScreenTransform().Apply(p2 - p1).Length();
		}
		
		/// <summary>
		/// Both geometries go through the same transform object, so they are compared in one shared
		/// projection.
		/// </summary>
		public double DistanceOnscreen(Geometry g1, Geometry g2)
		{
			AffineTransform at = ScreenTransform();
			return g1.Transform(at).Distance(g2.Transform(at));
		}
		
		/// <summary>
		/// A row whose first column holds a Geometry and whose second holds 105 gives "IDENT =
		/// 105"; a row whose first column holds text gives that text after the prefix.
		/// </summary>
		string getPointIdentifier(DataRow pointRow)
		{
			int ind = 0;
			
			// A leading geometry or binary column is skipped and the next column is taken as the
			// identifier.
			if (pointRow.Table.Columns[0].DataType == typeof(Geometry) ||
			    pointRow.Table.Columns[0].DataType == typeof(byte[]))
			{
				ind = 1;
			}
			
			string ident = string.Empty;
			
			// An empty string is returned when the identifier column is missing or null.
			if (ind < pointRow.Table.Columns.Count && pointRow[ind] != DBNull.Value)
				ident = "IDENT = " + pointRow[ind].ToString();
			
			return ident;
		}
		
		/// <summary>
		/// Lists layers in the graphics' order, then sets the saved layer name as text directly, so
		/// it shows even when no listed layer has that name.
		/// </summary>
		public void SetLayers(IGraphics graphics)
		{
			theLayer_comboBox.Items.Clear();
			
			for (int i = 0; i < graphics.Layers.Count; i++)
				theLayer_comboBox.Items.Add(graphics.Layers[i].Name);
			
			theLayer_comboBox.Text = Settings.GetInstance().TapeOffsetLayer;
		}
		
		/// <summary>
		/// A focus change moves the highlight, which is only applied by a full redraw.
		/// </summary>
		void gridView1_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			redrawGraphics();
		}
		
		/// <summary>
		/// The model is updated before the redraw so the drawing reflects the edited value.
		/// </summary>
		void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			updateGridData();
			redrawGraphics();
		}
		
		void updateGridData()
		{
			// Set while a row is being deleted or the grid is cleared for a new set, so list change
			// events raised then do not re-read the grid half way through.
			if (cellChanged)
				return;
			
			validationMessages.Clear();
			
			try
			{
				// Only the first failing entry is recorded, since FromGrid stops at the exception;
				// its index is used as the row handle for colouring and tooltips.
				tapeSet.FromGrid(gridSource);
			}
			catch(GeoTapeSet.GridException gex)
			{
				validationMessages[gex.EntryIndex] = gex.Message;
			}
			
			// The grid is refreshed even after a validation failure so computed columns stay in
			// step.
			refreshGridData();
		}
		
		/// <summary>
		/// Writes values from the set into the existing entries, then repaints every data row
		/// except the new item row, which has no entry to refresh.
		/// </summary>
		void refreshGridData()
		{
			tapeSet.UpdateGrid(gridSource);
			
			for (int r = 0; r < gridView1.RowCount; r++)
				if (gridView1.IsNewItemRow(r) == false)
					gridView1.RefreshRow(r);
		}
		
		/// <summary>
		/// True once the bound set's tape list has changed; no path in this control clears it.
		/// </summary>
		public bool Modified
		{
			get { return modified; }
		}
		
		public GeoTapeSet GeotapeSet
		{
			get { return tapeSet; }
			set {
				
				// The handler is detached from the old set so it stops marking this control
				// modified.
				if (tapeSet != null)
					tapeSet.Tapes.ListChanged -= new ListChangedEventHandler(tapeSet_Tapes_ListChanged);
				
				
				// gridSource is cleared before the new set is assigned, with cellChanged set so its
				// ListChanged handler does not read the old tapeSet back from the empty grid.
				try
				{
					cellChanged = true;
					gridSource.Clear();
				}
				finally
				{
					cellChanged = false;
				}
				tapeSet = value;
				
				if (tapeSet != null)
				{
					addGridData();
					// Attached only after the grid is filled, and only for a non-null set.
					tapeSet.Tapes.ListChanged += new ListChangedEventHandler(tapeSet_Tapes_ListChanged);
				}

				redrawGraphics();
			}
		}
		
		/// <summary>
		/// GetGrid's entries are copied into a List before gridSource is cleared, so the refill
		/// does not depend on the grid it replaces.
		/// </summary>
		private void addGridData()
		{
			// Focus is saved because clearing and refilling the source resets it.
			int focusedRowHandle = gridView1.FocusedRowHandle;
			GridColumn focusedColumn = gridView1.FocusedColumn;

			List<GeoTapeSet.GridEntry> list = new List<GeoTapeSet.GridEntry>(tapeSet.GetGrid());
			
			gridSource.Clear();
			
			list.ForEach(add);
			
			// Reassigning DataSource rebinds the view to the refilled list before focus is
			// restored.
			this.gridControl1.DataSource = gridSource;
			
			gridView1.FocusedRowHandle = focusedRowHandle;
			
			if (focusedColumn != null)
			{
				// The column is looked up again by index, since the saved column object may not
				// belong to the view after rebinding.
				gridView1.FocusedColumn = gridView1.Columns[focusedColumn.AbsoluteIndex];
			}
		}
		
		/// <summary>
		/// Callback for List.ForEach, adding one entry at a time.
		/// </summary>
		void add(GeoTapeSet.GridEntry entry)
		{
			gridSource.Add(entry);
		}
		
		void gridView1_RowStyle(object sender, RowStyleEventArgs e)
		{
			string message;
			
			// Row handles match list indexes here because sorting is disabled on every column.
			if (validationMessages.TryGetValue(e.RowHandle, out message))
				e.Appearance.BackColor = Color.LightSalmon;
		}
		
		/// <summary>
		/// Set on every click because both copy items share the one clipboard setting of the view.
		/// </summary>
		void copyWithHeadersMenuItem_Click(object sender, EventArgs e)
		{
			gridView1.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.True;
			gridView1.CopyToClipboard();
		}
		
		void dataToClipboardMenuItem_Click(object sender, EventArgs e)
		{
			gridView1.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
			gridView1.CopyToClipboard();
		}
		
		/// <summary>
		/// Delete is offered only when the menu opens over a data row, leaving header and
		/// empty-area menus unchanged.
		/// </summary>
		void gridView1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
		{
			if (e.HitInfo.InDataRow)
				e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Delete", new EventHandler(deleteGridData)));
		}
		
		/// <summary>
		/// Deletes the focused entry and its dependants, then reads the grid into the set and
		/// redraws.
		/// </summary>
		void deleteGridData(object sender, EventArgs e)
		{
			int rInd = gridView1.FocusedRowHandle;

			// Negative handles such as the new item row are not deleted.
			if (rInd < 0)
				return;

			if (MessageBox.Show("Are you sure you want to delete this entry and anything else that depends upon it?", "Delete Entry", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
				return;

			try
			{
				cellChanged = true;

				tapeSet.DeleteGridEntry(gridSource, rInd);
			}
			finally
			{
				cellChanged = false;
			}
			
			// Read back outside the guarded block so the model matches the grid after the delete.
			tapeSet.FromGrid(gridSource);
			redrawGraphics();
		}
		
		/// <summary>
		/// Runs on every add, edit, delete or reset of gridSource unless cellChanged is set.
		/// </summary>
		void grid_ListChanged(object sender, ListChangedEventArgs e)
		{
			updateGridData();
		}
		
		/// <summary>
		/// Attached to the bound set's tape list by GeotapeSet and detached when another set is
		/// assigned.
		/// </summary>
		void tapeSet_Tapes_ListChanged(object sender, ListChangedEventArgs e)
		{
			modified = true;
		}
		
		void toolTipController1_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.Info == null && e.SelectedControl == gridControl1)
			{
				// FocusedView is cast to GridView; gridView1 is the only view in the control's
				// view collection.
				DevExpress.XtraGrid.Views.Grid.GridView view = gridControl1.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
				
				DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = view.CalcHitInfo(e.ControlMousePosition);
				
				string message;
				
				// The tooltip shows the validation message for the row under the mouse only when
				// no other tooltip is set.
				if (info.InRowCell && validationMessages.TryGetValue(info.RowHandle, out message))
				{
					e.Info = new DevExpress.Utils.ToolTipControlInfo(string.Empty, message);
				}
			}
		}
		
		/// <summary>
		/// Adds a yellow point element for each tape point to the chosen layer, labelled with the
		/// point's description.
		/// </summary>
		private void redistributePoints(object sender, System.EventArgs e)
		{
			if (tapeJob.Points.Count() == 0)
			{
				// Requires at least one tape point before anything is added to the drawing.
				MessageBox.Show("Tapes must consist of Existing Points.\rPlease click \"Choose Points...\"", "Redistribute Points", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			
			if (string.IsNullOrEmpty(theLayer_comboBox.Text))
			{
				MessageBox.Show("You must select a layer for the point distribution.", "Redistribute Points", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			
			// The chosen layer is saved to settings before use so it is preselected next time by
			// SetLayers.
			Settings.GetInstance().TapeOffsetLayer = theLayer_comboBox.Text;
			Settings.GetInstance().Save();
			
			// The layer is looked up by the name just saved, which equals the combo box text.
			IGraphicLayer theLayer = IEditContainerFunctions.GetGraphicsLayer(editContainer.Graphics, Settings.GetInstance().TapeOffsetLayer);
			
			foreach (GeoTapePoint point in tapeJob.Points)
			{
				IGraphicElement ge = editContainer.Graphics.CreateElement(new PointZ(point.Location), null);
				ge.Layer = theLayer;
				ge.Color = Color.Yellow;
				ge.Description = point.Description;
				editContainer.Graphics.AddElement(ge);
				// The element is disposed right after being added and is not tracked in
				// theGraphics, so closeGraphics leaves these points in the drawing.
				ge.Dispose();
			}
			
		}
		
		/// <summary>
		/// Disposes the designer container's tooltip controller, printing system, link and menu;
		/// graphic elements are removed only by Close or closeGraphics.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Builds a header panel with print, save, zoom and cancel buttons, a read-only surveyor
		/// box, a date picker and a layer combo, above a grid panel with the three pick boxes.
		/// Sorting is turned off on all eight columns, and the seventh column is read-only. The
		/// three pick boxes are wired to CheckedChanged rather than Click, and gridControl1 is the
		/// component that printableComponentLink1 prints.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTapes));
			this.gridControl1 = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
			this.redistributeButton = new System.Windows.Forms.Button();
			this.plotMenuItem = new System.Windows.Forms.CheckBox();
			this.gridPanel = new System.Windows.Forms.Panel();
			this.tapeOnMenuItem = new System.Windows.Forms.CheckBox();
			this.offsetMenuItem = new System.Windows.Forms.CheckBox();
			this.headerPanel = new System.Windows.Forms.Panel();
			this.printButton = new System.Windows.Forms.Button();
			this.layerLabel = new System.Windows.Forms.Label();
			this.theLayer_comboBox = new System.Windows.Forms.ComboBox();
			this.saveButton = new System.Windows.Forms.Button();
			this.zoomAllButton = new System.Windows.Forms.Button();
			this.pegDate = new System.Windows.Forms.DateTimePicker();
			this.dateLabel = new System.Windows.Forms.Label();
			this.pegName = new System.Windows.Forms.TextBox();
			this.surveyorLabel = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.titleLabel = new System.Windows.Forms.Label();
			this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem(this.components);
			this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyWithHeadersMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dataToClipboardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			this.gridPanel.SuspendLayout();
			this.headerPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// gridControl1
			// 
			this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gridControl1.Cursor = System.Windows.Forms.Cursors.Default;
			this.gridControl1.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(6);
			this.gridControl1.Location = new System.Drawing.Point(9, 38);
			this.gridControl1.MainView = this.gridView1;
			this.gridControl1.Margin = new System.Windows.Forms.Padding(6);
			this.gridControl1.Name = StringTable.ip(-1571749988);
			this.gridControl1.Size = new System.Drawing.Size(903, 238);
			this.gridControl1.TabIndex = 0;
			this.gridControl1.ToolTipController = this.toolTipController1;
			this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumn1,
			this.gridColumn2,
			this.gridColumn3,
			this.gridColumn4,
			this.gridColumn5,
			this.gridColumn6,
			this.gridColumn7,
			this.gridColumn8});
			this.gridView1.DetailHeight = 673;
			this.gridView1.FixedLineWidth = 4;
			this.gridView1.GridControl = this.gridControl1;
			this.gridView1.LevelIndent = 0;
			this.gridView1.Name = StringTable.ip(-1571749972);
			this.gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
			this.gridView1.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
			this.gridView1.OptionsDetail.AllowExpandEmptyDetails = true;
			this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.PreviewIndent = 0;
			this.gridView1.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView1_RowStyle);
			this.gridView1.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridView1_PopupMenuShowing);
			this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
			this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
			// 
			// gridColumn1
			// 
			this.gridColumn1.Caption = StringTable.ip(-1571719388);
			this.gridColumn1.FieldName = StringTable.ip(-1571719388);
			this.gridColumn1.Name = StringTable.ip(-1571749954);
			this.gridColumn1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.gridColumn1.Visible = true;
			this.gridColumn1.VisibleIndex = 0;
			this.gridColumn1.Width = 41;
			// 
			// gridColumn2
			// 
			this.gridColumn2.Caption = StringTable.ip(-1571686602);
			this.gridColumn2.FieldName = StringTable.ip(-1571686602);
			this.gridColumn2.Name = StringTable.ip(-1571749965);
			this.gridColumn2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.gridColumn2.Visible = true;
			this.gridColumn2.VisibleIndex = 1;
			this.gridColumn2.Width = 41;
			// 
			// gridColumn3
			// 
			this.gridColumn3.Caption = StringTable.ip(-1571750332);
			this.gridColumn3.FieldName = StringTable.ip(-1571750315);
			this.gridColumn3.Name = StringTable.ip(-1571750299);
			this.gridColumn3.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.gridColumn3.Visible = true;
			this.gridColumn3.VisibleIndex = 2;
			this.gridColumn3.Width = 41;
			// 
			// gridColumn4
			// 
			this.gridColumn4.Caption = StringTable.ip(-1571750285);
			this.gridColumn4.FieldName = StringTable.ip(-1571750398);
			this.gridColumn4.Name = StringTable.ip(-1571750380);
			this.gridColumn4.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.gridColumn4.Visible = true;
			this.gridColumn4.VisibleIndex = 3;
			this.gridColumn4.Width = 41;
			// 
			// gridColumn5
			// 
			this.gridColumn5.Caption = StringTable.ip(-1571687937);
			this.gridColumn5.FieldName = StringTable.ip(-1571687937);
			this.gridColumn5.Name = StringTable.ip(-1571711301);
			this.gridColumn5.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.gridColumn5.Visible = true;
			this.gridColumn5.VisibleIndex = 4;
			this.gridColumn5.Width = 41;
			// 
			// gridColumn6
			// 
			this.gridColumn6.Caption = StringTable.ip(-1571746631);
			this.gridColumn6.DisplayFormat.FormatString = StringTable.ip(-1571687153);
			this.gridColumn6.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn6.FieldName = StringTable.ip(-1571746631);
			this.gridColumn6.Name = StringTable.ip(-1571745970);
			this.gridColumn6.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.gridColumn6.ToolTip = StringTable.ip(-1571750364);
			this.gridColumn6.Visible = true;
			this.gridColumn6.VisibleIndex = 5;
			// 
			// gridColumn7
			// 
			this.gridColumn7.Caption = StringTable.ip(-1571735142);
			this.gridColumn7.DisplayFormat.FormatString = StringTable.ip(-1571686803);
			this.gridColumn7.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn7.FieldName = StringTable.ip(-1571735142);
			this.gridColumn7.Name = StringTable.ip(-1571750203);
			this.gridColumn7.OptionsColumn.AllowEdit = false;
			this.gridColumn7.OptionsColumn.AllowFocus = false;
			this.gridColumn7.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.gridColumn7.OptionsColumn.ReadOnly = true;
			this.gridColumn7.Visible = true;
			this.gridColumn7.VisibleIndex = 6;
			// 
			// gridColumn8
			// 
			this.gridColumn8.Caption = StringTable.ip(-1571745088);
			this.gridColumn8.FieldName = StringTable.ip(-1571745088);
			this.gridColumn8.Name = StringTable.ip(-1571750185);
			this.gridColumn8.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.gridColumn8.Visible = true;
			this.gridColumn8.VisibleIndex = 7;
			this.gridColumn8.Width = 41;
			// 
			// toolTipController1
			// 
			this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
			// 
			// redistributeButton
			// 
			this.redistributeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.redistributeButton.Image = ImageResources.GetBitmap72();
			this.redistributeButton.Location = new System.Drawing.Point(862, 30);
			this.redistributeButton.Name = StringTable.ip(-1571750173);
			this.redistributeButton.Size = new System.Drawing.Size(60, 23);
			this.redistributeButton.TabIndex = 36;
			this.redistributeButton.Text = StringTable.ip(-1571737992);
			this.redistributeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolTipController1.SetToolTip(this.redistributeButton, StringTable.ip(-1571750257));
			this.redistributeButton.UseVisualStyleBackColor = true;
			this.redistributeButton.Click += new System.EventHandler(this.redistributePoints);
			// 
			// plotMenuItem
			// 
			this.plotMenuItem.AutoSize = true;
			this.plotMenuItem.Location = new System.Drawing.Point(228, 9);
			this.plotMenuItem.Margin = new System.Windows.Forms.Padding(6);
			this.plotMenuItem.Name = StringTable.ip(-1571750243);
			this.plotMenuItem.Size = new System.Drawing.Size(107, 17);
			this.plotMenuItem.TabIndex = 3;
			this.plotMenuItem.Text = StringTable.ip(-1571750235);
			this.toolTipController1.SetToolTip(this.plotMenuItem, StringTable.ip(-1571751603));
			this.plotMenuItem.UseVisualStyleBackColor = true;
			this.plotMenuItem.CheckedChanged += new System.EventHandler(this.plotMenuItem_Click);
			// 
			// gridPanel
			// 
			this.gridPanel.Controls.Add(this.plotMenuItem);
			this.gridPanel.Controls.Add(this.gridControl1);
			this.gridPanel.Controls.Add(this.tapeOnMenuItem);
			this.gridPanel.Controls.Add(this.offsetMenuItem);
			this.gridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridPanel.Location = new System.Drawing.Point(0, 58);
			this.gridPanel.Name = StringTable.ip(-1571707392);
			this.gridPanel.Size = new System.Drawing.Size(926, 282);
			this.gridPanel.TabIndex = 1;
			// 
			// tapeOnMenuItem
			// 
			this.tapeOnMenuItem.AutoSize = true;
			this.tapeOnMenuItem.Location = new System.Drawing.Point(120, 9);
			this.tapeOnMenuItem.Margin = new System.Windows.Forms.Padding(6);
			this.tapeOnMenuItem.Name = StringTable.ip(-1571751584);
			this.tapeOnMenuItem.Size = new System.Drawing.Size(96, 17);
			this.tapeOnMenuItem.TabIndex = 2;
			this.tapeOnMenuItem.Text = StringTable.ip(-1571751567);
			this.tapeOnMenuItem.UseVisualStyleBackColor = true;
			this.tapeOnMenuItem.CheckedChanged += new System.EventHandler(this.tieMenuItem_Click);
			// 
			// offsetMenuItem
			// 
			this.offsetMenuItem.AutoSize = true;
			this.offsetMenuItem.Location = new System.Drawing.Point(9, 9);
			this.offsetMenuItem.Margin = new System.Windows.Forms.Padding(6);
			this.offsetMenuItem.Name = StringTable.ip(-1571751654);
			this.offsetMenuItem.Size = new System.Drawing.Size(99, 17);
			this.offsetMenuItem.TabIndex = 1;
			this.offsetMenuItem.Text = StringTable.ip(-1571751639);
			this.offsetMenuItem.UseVisualStyleBackColor = true;
			this.offsetMenuItem.CheckedChanged += new System.EventHandler(this.offsetMenuItem_Click);
			// 
			// headerPanel
			// 
			this.headerPanel.Controls.Add(this.redistributeButton);
			this.headerPanel.Controls.Add(this.printButton);
			this.headerPanel.Controls.Add(this.layerLabel);
			this.headerPanel.Controls.Add(this.theLayer_comboBox);
			this.headerPanel.Controls.Add(this.saveButton);
			this.headerPanel.Controls.Add(this.zoomAllButton);
			this.headerPanel.Controls.Add(this.pegDate);
			this.headerPanel.Controls.Add(this.dateLabel);
			this.headerPanel.Controls.Add(this.pegName);
			this.headerPanel.Controls.Add(this.surveyorLabel);
			this.headerPanel.Controls.Add(this.cancelButton);
			this.headerPanel.Controls.Add(this.titleLabel);
			this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.headerPanel.Location = new System.Drawing.Point(0, 0);
			this.headerPanel.Name = StringTable.ip(-1571722759);
			this.headerPanel.Size = new System.Drawing.Size(926, 58);
			this.headerPanel.TabIndex = 0;
			// 
			// printButton
			// 
			this.printButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.printButton.Image = ImageResources.GetBitmap76();
			this.printButton.Location = new System.Drawing.Point(796, 3);
			this.printButton.Name = StringTable.ip(-1571740876);
			this.printButton.Size = new System.Drawing.Size(60, 23);
			this.printButton.TabIndex = 35;
			this.printButton.Text = StringTable.ip(-1571685560);
			this.printButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.printButton.UseVisualStyleBackColor = true;
			this.printButton.Click += new System.EventHandler(this.PrintMenuItemClick);
			// 
			// layerLabel
			// 
			this.layerLabel.AutoSize = true;
			this.layerLabel.Location = new System.Drawing.Point(3, 32);
			this.layerLabel.Name = StringTable.ip(-1571700190);
			this.layerLabel.Size = new System.Drawing.Size(36, 13);
			this.layerLabel.TabIndex = 34;
			this.layerLabel.Text = StringTable.ip(-1571697410);
			// 
			// theLayer_comboBox
			// 
			this.theLayer_comboBox.DisplayMember = StringTable.ip(-1571686602);
			this.theLayer_comboBox.FormattingEnabled = true;
			this.theLayer_comboBox.Location = new System.Drawing.Point(45, 29);
			this.theLayer_comboBox.Name = StringTable.ip(-1571697127);
			this.theLayer_comboBox.Size = new System.Drawing.Size(171, 21);
			this.theLayer_comboBox.TabIndex = 33;
			// 
			// saveButton
			// 
			this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.saveButton.Image = ImageResources.GetBitmap78();
			this.saveButton.Location = new System.Drawing.Point(730, 3);
			this.saveButton.Name = StringTable.ip(-1571686172);
			this.saveButton.Size = new System.Drawing.Size(60, 23);
			this.saveButton.TabIndex = 11;
			this.saveButton.Text = StringTable.ip(-1571686154);
			this.saveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.gotoSavePegs);
			// 
			// zoomAllButton
			// 
			this.zoomAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.zoomAllButton.Image = ImageResources.GetBitmap89();
			this.zoomAllButton.Location = new System.Drawing.Point(664, 3);
			this.zoomAllButton.Name = StringTable.ip(-1571686256);
			this.zoomAllButton.Size = new System.Drawing.Size(60, 23);
			this.zoomAllButton.TabIndex = 12;
			this.zoomAllButton.Text = StringTable.ip(-1571686238);
			this.zoomAllButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.zoomAllButton.UseVisualStyleBackColor = true;
			this.zoomAllButton.Click += new System.EventHandler(this.zoomAll);
			// 
			// pegDate
			// 
			this.pegDate.Location = new System.Drawing.Point(261, 29);
			this.pegDate.Name = StringTable.ip(-1571686144);
			this.pegDate.Size = new System.Drawing.Size(196, 20);
			this.pegDate.TabIndex = 6;
			// 
			// dateLabel
			// 
			this.dateLabel.AutoSize = true;
			this.dateLabel.Location = new System.Drawing.Point(222, 32);
			this.dateLabel.Name = StringTable.ip(-1571686067);
			this.dateLabel.Size = new System.Drawing.Size(33, 13);
			this.dateLabel.TabIndex = 5;
			this.dateLabel.Text = StringTable.ip(-1571686049);
			// 
			// pegName
			// 
			this.pegName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pegName.Location = new System.Drawing.Point(191, 4);
			this.pegName.Name = StringTable.ip(-1571684673);
			this.pegName.ReadOnly = true;
			this.pegName.Size = new System.Drawing.Size(467, 20);
			this.pegName.TabIndex = 4;
			// 
			// surveyorLabel
			// 
			this.surveyorLabel.AutoSize = true;
			this.surveyorLabel.Location = new System.Drawing.Point(133, 8);
			this.surveyorLabel.Name = StringTable.ip(-1571684622);
			this.surveyorLabel.Size = new System.Drawing.Size(52, 13);
			this.surveyorLabel.TabIndex = 3;
			this.surveyorLabel.Text = StringTable.ip(-1571684732);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.Image = ImageResources.GetBitmap34();
			this.cancelButton.Location = new System.Drawing.Point(862, 3);
			this.cancelButton.Name = StringTable.ip(-1571686259);
			this.cancelButton.Size = new System.Drawing.Size(60, 23);
			this.cancelButton.TabIndex = 10;
			this.cancelButton.Text = StringTable.ip(-1571686244);
			this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelMenuClick);
			// 
			// titleLabel
			// 
			this.titleLabel.AutoSize = true;
			this.titleLabel.Font = new System.Drawing.Font(StringTable.ip(-1571686377), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.titleLabel.Location = new System.Drawing.Point(3, 7);
			this.titleLabel.Name = StringTable.ip(-1571686283);
			this.titleLabel.Size = new System.Drawing.Size(95, 13);
			this.titleLabel.TabIndex = 0;
			this.titleLabel.Text = "Tapes";
			// 
			// printingSystem1
			// 
			this.printingSystem1.Links.AddRange(new object[] {
			this.printableComponentLink1});
			// 
			// printableComponentLink1
			// 
			this.printableComponentLink1.Component = this.gridControl1;
			this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.copyMenuItem,
			this.toolStripSeparator1,
			this.toolStripMenuItem1,
			this.toolStripMenuItem2,
			this.toolStripSeparator2,
			this.toolStripMenuItem3,
			this.toolStripMenuItem4,
			this.toolStripSeparator3,
			this.toolStripMenuItem5});
			this.contextMenuStrip1.Name = StringTable.ip(-1571751632);
			this.contextMenuStrip1.Size = new System.Drawing.Size(188, 250);
			// 
			// copyMenuItem
			// 
			this.copyMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.copyWithHeadersMenuItem,
			this.dataToClipboardMenuItem});
			this.copyMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ip(-1571751457))));
			this.copyMenuItem.Name = StringTable.ip(-1571703811);
			this.copyMenuItem.Size = new System.Drawing.Size(187, 38);
			this.copyMenuItem.Text = StringTable.ip(-1571711054);
			// 
			// copyWithHeadersMenuItem
			// 
			this.copyWithHeadersMenuItem.Name = StringTable.ip(-1571751426);
			this.copyWithHeadersMenuItem.Size = new System.Drawing.Size(163, 22);
			this.copyWithHeadersMenuItem.Text = StringTable.ip(-1571751523);
			this.copyWithHeadersMenuItem.Click += new System.EventHandler(this.copyWithHeadersMenuItem_Click);
			// 
			// dataToClipboardMenuItem
			// 
			this.dataToClipboardMenuItem.Name = StringTable.ip(-1571751512);
			this.dataToClipboardMenuItem.Size = new System.Drawing.Size(163, 22);
			this.dataToClipboardMenuItem.Text = StringTable.ip(-1571751870);
			this.dataToClipboardMenuItem.Click += new System.EventHandler(this.dataToClipboardMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = StringTable.ip(-1571701862);
			this.toolStripSeparator1.Size = new System.Drawing.Size(184, 6);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ip(-1571751828))));
			this.toolStripMenuItem1.Name = StringTable.ip(-1571751818);
			this.toolStripMenuItem1.Size = new System.Drawing.Size(187, 38);
			this.toolStripMenuItem1.Text = StringTable.ip(-1571751930);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ip(-1571751912))));
			this.toolStripMenuItem2.Name = StringTable.ip(-1571751899);
			this.toolStripMenuItem2.Size = new System.Drawing.Size(187, 38);
			this.toolStripMenuItem2.Text = StringTable.ip(-1571751884);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = StringTable.ip(-1571704266);
			this.toolStripSeparator2.Size = new System.Drawing.Size(184, 6);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = StringTable.ip(-1571751735);
			this.toolStripMenuItem3.Size = new System.Drawing.Size(187, 38);
			this.toolStripMenuItem3.Text = StringTable.ip(-1571751704);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = StringTable.ip(-1571751696);
			this.toolStripMenuItem4.Size = new System.Drawing.Size(187, 38);
			this.toolStripMenuItem4.Text = StringTable.ip(-1571751763);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = StringTable.ip(-1571702055);
			this.toolStripSeparator3.Size = new System.Drawing.Size(184, 6);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = StringTable.ip(-1571751756);
			this.toolStripMenuItem5.Size = new System.Drawing.Size(187, 38);
			this.toolStripMenuItem5.Text = StringTable.ip(-1571751086);
			// 
			// ucTapes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridPanel);
			this.Controls.Add(this.headerPanel);
			this.Name = StringTable.ip(-1571751072);
			this.Size = new System.Drawing.Size(926, 340);
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			this.gridPanel.ResumeLayout(false);
			this.gridPanel.PerformLayout();
			this.headerPanel.ResumeLayout(false);
			this.headerPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
