/*
 * Event handlers and helpers behind the schedule form's editing commands, working on the shared
 * project, the Gantt control, several grid views and the host's scene manager. Most handlers
 * follow one path: check a precondition such as a blank predecessors column, an empty resource
 * list or an empty selection, show a message box and stop if it fails, ask for confirmation where
 * data is removed, then change the project or the geometries. Geometry handlers set the
 * Highlighted flag on each enumerated geometry, then raise the highlight-changed notification
 * before refreshing the scenes. Column helpers add unbound Gantt columns only when no column with
 * the same field name exists yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using BrireLix.Schedule.Core;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGantt;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.Utils;
using DevExpress.Utils.Extensions;

namespace BrireLix.Spatial.ScheduleXL
{
	public partial class frmSchedule : RibbonForm
	{
		#region Public classes/structures

		/// <summary>
		/// Pairs a format string with a readable description; both values are set through the
		/// constructor and can be changed later.
		/// </summary>
		public class FormatItem
		{
			private string formatText;
			private string descriptionText;
			public FormatItem(string fmt, string desc)
			{
				Format = fmt;
				Description = desc;
			}

			public string Format
			{
				get
				{ return formatText; }
				set
				{ formatText = value; }
			}

			public string Description
			{
				get
				{ return descriptionText; }
				set
				{ descriptionText = value; }
			}
		}

		#endregion


		#region Event handlers	


		/// <summary>
		/// Porject resource list changed event handler
		/// </summary>
		void OnResourceListChanged( object sender, ListChangedEventArgs e )
		{
			// Any change to the resource list, whatever its ListChangedType, rebuilds the discount
			// factor combo.
			RefreshDiscountFactorCombo() ;
		}


		/// <summary>
		/// Porject schedule list changed event handler
		/// </summary>
		void OnScheduleListChanged( object sender, ListChangedEventArgs e )
		{
			RefreshScheduleCombo();
		}


		/// <summary>
		/// Highlight the selected geometry
		/// </summary>
		private void HighlightGeometriesOnClick( object sender, EventArgs e )
		{
			// Sets the flag only; nothing is redrawn until the two scene manager calls below run.
			foreach ( Geometry geometry in EnumerateSelectedGeometries() )
				geometry.Highlighted = true ;

			// Listeners are told the highlight state changed before the scenes are redrawn with
			// the new flags.
			addin.Host.SceneManager.FireHighlightedChanged();
			addin.Host.SceneManager.RefreshScenes();
		}

		
		/// <summary>
		/// Highlight all the geometry when the predecessors column is set
		/// </summary>
		void HighlightGeometriesWithPredecessors( object sender, EventArgs e )
		{
			// A null, empty or whitespace-only predecessors column name stops the handler before
			// any geometry is touched.
			if ( string.IsNullOrWhiteSpace( project.PredecessorsColumn ) )
			{
				MessageBox.Show( "The IFC ElementId column has not been specified", "Project Analysis", 
					MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
				return;
			}
			
			// Walks every geometry from EnumerateGeometries, not just the selection, and marks
			// each one highlighted.
			foreach ( Geometry geometry in EnumerateGeometries() )
				geometry.Highlighted = true ;

			addin.Host.SceneManager.FireHighlightedChanged();
			addin.Host.SceneManager.RefreshScenes();
		}


		/// <summary>
		/// Clear Highlighting event handler
		/// </summary>
		void ClearGeometryHighlights( object sender, EventArgs e )
		{
            // Only the selected geometries are cleared; highlights on geometries outside the
            // selection stay as they are.
            foreach ( Geometry Geometry in EnumerateSelectedGeometries() )
				Geometry.Highlighted = false ;

			addin.Host.SceneManager.FireHighlightedChanged();
			addin.Host.SceneManager.RefreshScenes();
		}
		
		
		/// <summary>
		/// Clear predecessors event handler
		/// </summary>
		void ClearPredecessorsOnSelected( object sender, EventArgs e )
		{
			if ( string.IsNullOrWhiteSpace( project.PredecessorsColumn ) )
			{
				MessageBox.Show( "The IFC ElementId column has not been specified", 
					"Project Analysis", MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
				return;
			}
			
			// With YesNoCancel, both No and Cancel, and closing the box, give a result other than
			// Yes, so all of them leave the predecessors untouched.
			if ( MessageBox.Show( @"Delete the predecessors of the selected tasks ?", "Removing 4D predecessors", 
				    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning ) != DialogResult.Yes )
				return;
			
			// Each selected tree node is cast to GanttControlNode, and the predecessors column
			// named by the project is set to an empty string on each one.
			foreach ( TreeListNode node in ganttControl.Selection )
				(( GanttControlNode ) node).SetValue( project.PredecessorsColumn, string.Empty );
		}

		
		/// <summary>
		/// Set a beginning of project to this date event handler
		/// </summary>
		void SetChartStartFromSelection( object sender, EventArgs e )
		{
			// Null means there is no start date to use, and the chart start is then left
			// unchanged.
			DateTime? StartDate = GetSelectedEarliestStart() ;
			if ( StartDate.HasValue )
				ganttControl.ChartStartDate = StartDate ;
		}


		/// <summary>
		/// Set from/to date range event handler
		/// </summary>
		void SetChartRangeFromSelection( object sender, EventArgs e )
		{
			DateTime? StartDate = GetSelectedEarliestStart() ;
			DateTime? StopDate = GetSelectedEarliestEnd() ;
			// Both ends must be known; if either is null, neither chart date is changed, so the
			// range is never half updated.
			if ( StartDate.HasValue && StopDate.HasValue )
			{
				ganttControl.ChartStartDate = StartDate ;
				ganttControl.ChartFinishDate = StopDate ;
			}
		}


		/// <summary>
		/// Highlight the selected geometry event handler
		/// </summary>
		void HighlightGeometriesOnSelect( object sender, EventArgs e )
		{
			foreach ( Geometry geometry in EnumerateSelectedGeometries() )
				geometry.Highlighted = true ;

			addin.Host.SceneManager.FireHighlightedChanged();
			addin.Host.SceneManager.RefreshScenes();
		}
		
		
		/// <summary>
		/// Highlight all the geometry when the predecessors column is set event handler
		/// </summary>
		void HighlightGeometriesWithPredecessorsOnSelect( object sender, EventArgs e )
		{
			if ( string.IsNullOrWhiteSpace( project.PredecessorsColumn ) )
			{
				MessageBox.Show( "The IFC ElementId column has not been specified", 
					"Project Analysis", MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
				return;
			}
			
			foreach ( Geometry geometry in EnumerateGeometries() )
				geometry.Highlighted = true ;

			addin.Host.SceneManager.FireHighlightedChanged();
			addin.Host.SceneManager.RefreshScenes();
		}


		/// <summary>
		/// Remove highlighting from the selected geometry
		/// </summary>
		void ClearGeometryHighlightsOnSelect( object sender, EventArgs e )
		{
            foreach ( Geometry Geometry in EnumerateSelectedGeometries() )
				Geometry.Highlighted = false ;

			addin.Host.SceneManager.FireHighlightedChanged();
			addin.Host.SceneManager.RefreshScenes();
		}


		/// <summary>
		/// Assign a resource to the selected tasks event handler
		/// </summary>
		void AssignResourceToTasks( object sender, EventArgs e )
		{
			// Checked before the selection so that, with no resources defined, the user is told to
			// import some rather than to select a task.
			if ( project.Resources.Count == 0 )
			{
				MessageBox.Show( "There are currently no resources defined in this project.  Please use the 'Import Resources' button to create some.",
					"No Resources", MessageBoxButtons.OK );
				
				return ;
			}
			
			IEnumerable<Task> ActiveTasks = EnumerateSelectedTasks() ;
			// Count() walks the selected tasks; an empty result stops here before any dialog is
			// created.
			if ( ActiveTasks.Count() == 0 )
			{
				MessageBox.Show( "There is no task selected in the Schedule.  Please select a task and try again.",
					"No Task Selected", MessageBoxButtons.OK ) ;
				
				return ;
			}
			
			var Form = new frmSelectResource() ;
			Form.Project = project ;
			// The chosen resource is applied only on OK; the form is disposed either way, because
			// a form shown with ShowDialog is hidden, not disposed, when it closes.
			if ( Form.ShowDialog() == DialogResult.OK )
				Form.SetResource( ActiveTasks ) ;
			Form.Dispose() ;
		}


		/// <summary>
		/// Set resource usage on the selected tasks event handler
		/// </summary>
		private void UpdateResourceOnTasks( object sender, EventArgs e )
		{
			if ( project.Resources.Count == 0 )
			{
				MessageBox.Show( "There are currently no resources defined in this Project.  Please use the 'Import Resources' button to create some.",
					"No Resources", MessageBoxButtons.OK ) ;
				
				return ;
			}
			
			IEnumerable<Task> ActiveTasks = EnumerateSelectedTasks() ;
			if ( ActiveTasks.Count() == 0 )
			{
				MessageBox.Show( "There is no task selected in the Schedule.  Please select a task and try again.",
					"No Task Selected", MessageBoxButtons.OK ) ;
				
				return ;
			}
			
			
			var Form = new frmSelectResource() ;
			// AllowChoices is set here and not in AssignResourceToTasks, and the dialog's
			// UpdateResource is called instead of SetResource.
			Form.AllowChoices     = true ;
			Form.Project          = project ;
			if ( Form.ShowDialog() == DialogResult.OK )
				Form.UpdateResource( ActiveTasks ) ;
			Form.Dispose() ;
		}
		

		/// <summary>
		/// Delete the selected resource from the selected tasks event handlers
		/// </summary>
		void RemoveResourceUsages( object sender, EventArgs e )
		{
			IEnumerable<Task> ActiveTasks = EnumerateSelectedTasks() ;
			if ( ActiveTasks.Count() == 0 )
			{
				MessageBox.Show( "There is no task selected in the Schedule.  Please select a task and try again.",
					"No Task Selected", MessageBoxButtons.OK ) ;
				
				return ;
			}
			
			// The resource to remove comes from the Tag of the menu item that raised the event; if
			// the sender is not a ToolStripItem or its Tag is not a Resource, the handler does
			// nothing.
			ToolStripItem menuItem = sender as ToolStripItem ;
			if ( menuItem != null )
			{
				Resource resource = menuItem.Tag as Resource ;
				if ( ( object ) resource != null )
				{
					foreach ( Task Task in ActiveTasks )
					{
						// Runs from the last usage to the first so that removing an entry does not
						// shift the ones still to be checked; with usages [A, B, A] and resource
						// A, index 2 is removed, index 1 is kept and index 0 is removed.
						for ( int i = Task.ResourceUsages.Count - 1 ; i >= 0 ; i-- )
						{
							ResourceUsage ru = Task.ResourceUsages[ i ] ;
							
							// Casting both sides to object compares references, so any == overload
							// on Resource is bypassed and only the same resource instance matches.
							if ( ( object ) ru.Resource == ( object ) resource )
								Task.ResourceUsages.Remove( ru ) ;
						}
					}
				}
			}
			
		}
		
		
		/// <summary>
		/// Edit the resources of the focused task event handler
		/// </summary>
		private void EditTaskResources( object sender, EventArgs e )
		{
			// With no focused task the handler returns quietly, with no message.
			Task task = GetFocusedTask() ;
			if ( ( object ) task == null ) return;

			var Form = new frmTaskResources() ;
			Form.Project = project ;
			Form.Task    = task ;
			Form.ShowDialog( this ) ;
			Form.Dispose() ;
		}


		/// <summary>
		/// Set the calendar event handler
		/// </summary>      
		private void ShowCalendarValues( object sender, EventArgs e )
		{
			// The focused row object must be a Resource; any other object or no focused row gives
			// the error message.
			var cr = calendarView.FocusedRowObject as Resource ;
			if ( ( object ) cr == null )
			{
				MessageBox.Show( "Please select a resource and try again",
					"No resource selected", MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
				
				return;
			}

			// The dialog's caption is built from the resource ID, and it is handed the resource's
			// CalendarAvailability to edit.
			var Form = new frmCalanderValues
							{
								Text = "Editing Calendar values for '" +
									cr.ID + "'",
								CalendarValues = cr.CalendarAvailability
							} ;

			Form.ShowDialog() ;
			Form.Dispose() ;
		}


		/// <summary>
		/// Edit script for calendar event handler
		/// </summary>
		private void OpenTimeScript( object sender, EventArgs e )
		{
			Resource cr = calendarView.FocusedRowObject as Resource ;
			if ( ( object ) cr == null )
			{
				MessageBox.Show( "Please select a resource and try again",
					"No Resource Selected", MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
				
				return;
			}

			// The script form gets both the project and the focused resource through its
			// constructor.
			var Form = new frmTimeScript( project, cr )
						{ Text = "Editing script for '" + cr.ID + "'" } ;
			Form.ShowDialog() ;
			Form.Dispose() ;
		}
		
		
		/// <summary>
		/// Delete A Resource from the project event handler 
		/// </summary>
		private void DeleteSelectedResources( object sender, EventArgs e )
		{
			// The selected row handles are used directly as indices into project.Resources, so the
			// grid's row order is taken to match the list order.
			int[] SelectedRows = calendarView.GetSelectedRows() ;
			if ( SelectedRows.Length == 0 )
			{
				MessageBox.Show( "There are no rows selected to delete.  Please select a row and try again.",
					"No Rows Selected", MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
				
				return ;
			}

			// The question text is fixed and the caption carries the count, e.g. two selected rows
			// give "Warning! you are going to delete 2 resource(s)".
			if ( MessageBox.Show( "Are you sure ?", 
				string.Format( "Warning! you are going to delete {0} resource(s)", SelectedRows.Length ),
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning ) == DialogResult.Yes )
			{
				// ToArray takes every target resource before any removal, so the indices are not
				// read after the list has shifted; with rows 1 and 3, removing index 1 first would
				// otherwise move the third item to index 2.
				EnumerableExtensions.ForEach( SelectedRows.Select( i => project.Resources[ i ] ).ToArray( ),
				                              r => project.Resources.Remove( r ) ) ;
			}
		}


		/// <summary>
		/// Remove the selected availability item(s) from the project event handler
		/// </summary>
		private void DeleteSelectedCalendarValues( object sender, EventArgs e )
		{
			int[] SelectedRows = calendarGridView.GetSelectedRows() ;
			if ( SelectedRows.Length == 0 )
			{
				MessageBox.Show( "There are no rows selected to delete.  Please select a row and try again.",
					"No Rows Selected", MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
				
				return ;
			}

			if ( MessageBox.Show( "Are you sure ?", 
				string.Format( "Warning! you are going to delete {0} availability item(s)", SelectedRows.Length ),
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning ) == DialogResult.Yes )
			{
				// Rows of calendarGridView index into project.DiscountFactorsSet, and the items
				// are taken into an array before removal, as with the resources.
				EnumerableExtensions.ForEach( SelectedRows.Select( i => project.DiscountFactorsSet[ i ] ).ToArray( ),
					c => project.DiscountFactorsSet.Remove( c ) ) ;
			}
		}


		/// <summary>
		/// Delete the selected schedule(s) from the project event handler
		/// </summary>
		private void DeleteSelectedSchedules( object sender, EventArgs e )
		{
			int[] SelectedRows = calendarGridView2.GetSelectedRows() ;
			if ( SelectedRows.Length == 0 )
			{
				MessageBox.Show( "There are no rows selected to delete.  Please select a row and try again.",
					"No Rows Selected", MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
				
				return ;
			}

			if ( MessageBox.Show( "Are you sure ?", 
				string.Format( "Warning! you are going to delete {0} calendar values", SelectedRows.Length ),
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning ) == DialogResult.Yes )
			{
				// Rows of calendarGridView2 index into project.Schedules; the array taken first
				// keeps the later indices valid while items are removed.
				EnumerableExtensions.ForEach( SelectedRows.Select( i => project.Schedules[ i ] ).ToArray( ),
				                              t => project.Schedules.Remove( t ) ) ;
			}
		}


		/// <summary>
		/// Add a new column to the gantt control
		/// </summary>
		void AddUnboundColumn( string name, Type type, string format, FormatType formatType )
		{
			// A column whose FieldName already equals the name prevents any addition, so calling
			// again with the same name changes nothing.
			if ( ganttControl.Columns.Where( c => c.FieldName == name ).Count() == 0 )
			{
				// Columns.Add already puts the new column in the collection, so the count read
				// below includes it and places the column after the existing ones.
				var Column = ganttControl.Columns.Add() ;
				// The control name gets a prefix; for a name of "Cost" the column is "clmnCost",
				// and its caption, tag and field name are all "Cost".
				Column.Name            = "clmn" + name ;
				Column.VisibleIndex    = ganttControl.Columns.Count() ;
				Column.Caption         = name ;
				// Setting Tag to the name means IsDuplicateColumn never counts columns added here
				// as untagged copies.
				Column.Tag             = name ;
				Column.FieldName       = name ;
				Column.UnboundDataType = type ;
				Column.Format.FormatType   = formatType ;
				Column.Format.FormatString = format;
			}
		}


		/// <summary>
		/// Add a new column used for setting resource availability profiles
		/// </summary>
		void AddResourceColumn()
		{
			string name = "Data";
			// The field name "Data" is fixed, so there is at most one such column.
			if ( ganttControl.Columns.Where( c => c.FieldName == name ).Count() == 0 )
			{
				var Column = ganttControl.Columns.Add() ;
				Column.Name            = "clmn" + name ;
				Column.VisibleIndex    = ganttControl.Columns.Count() ;
				Column.AbsoluteIndex   = ganttControl.Columns.Count();
				Column.Caption         = name ;
				Column.Tag             = name ;
				Column.FieldName       = name ;
				Column.UnboundDataType = typeof(string);
				// Cells in this column are edited with resourceComboBox, whose items
				// AddResourceToEditor fills.
				Column.ColumnEdit      = resourceComboBox ;
			}
		}


		/// <summary>
		/// Add a resource to the resource combo box editor repository item items list
		/// </summary>
		void AddResourceToEditor( Resource resource )
		{
			resourceComboBox.Items.Add( resource ) ;
		}

		
		/// <summary>
		/// Whether the column is an untagged copy of the template column.
		/// </summary>
		bool IsDuplicateColumn( GridColumn c )
		{
			// All three checks must hold: same caption as TemplateColumn, a different instance
			// (compared by reference), and no Tag.
			return c.Caption == TemplateColumn.Caption && ( object ) c != ( object ) TemplateColumn && c.Tag == null ;
		}
	
		
		/// <summary>
		/// Remove a column by applying its column format.
		/// </summary>
		void RemoveColumn( GridColumn column )
		{
			// The column is passed to ApplyColumnFormat, and no Remove call is made here.
			ApplyColumnFormat(column);
		}


		/// <summary>
		/// Delete the selected task type(s) from the project event handler
		/// </summary>
		private void DeleteSelectedTaskTypes( object sender, EventArgs e )
		{
			// Rows of reportView index into project.TaskTypes, following the same
			// confirm-then-remove steps as the other delete handlers.
			int[] SelectedRows = reportView.GetSelectedRows() ;
			if ( SelectedRows.Length == 0 )
			{
				MessageBox.Show( "There are no rows selected to delete.  Please select a row and try again.",
					"No Rows Selected", MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
				
				return ;
			}

			if ( MessageBox.Show( "Are you sure ?", 
				string.Format( "Warning! you are going to delete {0} task type(s)", SelectedRows.Length ),
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning ) == DialogResult.Yes )
			{
				EnumerableExtensions.ForEach( SelectedRows.Select( i => project.TaskTypes[ i ] ).ToArray( ),
				                              t => project.TaskTypes.Remove( t ) ) ;
			}
		}


		/// <summary>
		/// Clear the predecessors held in the data row of a geometry
		/// </summary>
		void ClearGeometryPredecessors( Geometry geometry )
		{
			// Only geometries whose Tag is a DataRow are changed; any other Tag, or none, is
			// skipped quietly.
			DataRow row = geometry.Tag as DataRow ;
			if ( row != null )
				row[ project.PredecessorsColumn ] = string.Empty ;
		}

		#endregion


		#region Nested type: Availability

		/// <summary>
		/// One calendar cell tied to a CalendarValues list by Index; the date fields and the hour
		/// and weekday text are plain data that no code here reads.
		/// </summary>
		public class Availability 
		{
			private CalendarValues _CalendarAvailability ;

			public int Year { get ; set; }
			public int Month { get ; set; }
			public int Day { get ; set ; }
			public string Hour { get ; set ; }
			public string WeekDay { get ; set ; }
			public int Index { get ; set ; }
			public CalendarValues CalendarAvailability
			{
				get { return _CalendarAvailability ; }
				set { _CalendarAvailability = value ; }
			}

			/// <summary>
			/// Reads and writes go straight to CalendarAvailability at Index, so it must be set
			/// before Amount is used, and Index must be a position it accepts.
			/// </summary>
			public Double Amount 
			{
				get { return _CalendarAvailability[ Index ]; }
				set { _CalendarAvailability[ Index ] = value ; }
			}
		}

		#endregion

	}

}
