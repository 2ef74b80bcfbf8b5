using System; 
using System.Collections.Generic; 
using System.Windows.Forms;

using System.Collections; 
using System.Data;


using RoutingDBControls.Routing.Cluster; 

// Spatial Libraries
using BrireLix.Spatial.Controls; 
using BrireLix.Spatial.RoutingDB; 
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial;
using BrireLix.Spatial.VU; 
using BrireLix.Routing.Network;

// DevExpress Libraries
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.Spreadsheet;



namespace RoutingDBControls
{
    public partial class QvrwClusterControl : UserControl, IRoutingControl
    {
        /// <summary>
        /// Lazy: the sheets are walked only as the caller enumerates, in worksheet then table
        /// order.
        /// </summary>
        IEnumerable<Table> GetWorksheetTables()
        {
            // Loop through all available worksheets 
            foreach (Worksheet worksheet in spreadsheet.Document.Worksheets)
            {
                // Iterate the tables in current worksheet
                foreach (Table table in worksheet.Tables)
                { 
                    yield return table; 
                }
            }
        }




        // Create the iterator for the point rows that are visible in the worksheet
        IEnumerable<DataRow> GetVisiblePointRows()
        {
            // Locate the points table and walk its data range
            Table table = FindTableByName(StringTable.gf(-1931729299));
            // Table is null here if the name lookup fails, so this line throws on first
            // enumeration.
            CellRange range = table.DataRange;
            Worksheet sheet = range.Worksheet;

            // A table with no data rows yields nothing.
            for (int ii = 0; ii < range.RowCount; ii++)
            {
                // Skip rows hidden in the worksheet
                if (sheet.Rows[range.TopRowIndex + ii].Visible)
                {
                    // Indexes PointTable by offset within the data range, so sheet rows and table
                    // rows must stay in the same order and count.
                    yield return problem.PointTable.Rows[ii];
                }
            }
        }



        // Iterator to show all rows that are highlighted and visible.
        IEnumerable<DataRow> GetHighlightedRows()
        {
            // Foreach loop for all rows in the table.
            foreach (DataRow row in problem.PointTable.Rows)
            {
                // Grab the geometry from the row
                Geometry geometry = BrireLix.Spatial.SqlServer.DataSetExtensions.GetGeometry(row);
                
                // check if the geometry has been assigned
                if (geometry != null)
                {
                    // Check to see if the item is highlighted and visible
                    if (geometry.Highlighted && geometry.Visible)
                    {
                        // Rows without geometry are never returned.
                        yield return row;
                    }
                }
            }
        }



        /// <summary>
        /// Yields index pairs, not node IDs; n nodes give n*(n-1) pairs, e.g. 3 nodes give 6, with
        /// (0,1) and (1,0) both present.
        /// </summary>
        IEnumerable<Tuple<int, int>> GetNodePairs()
        {
            // Count is read on every pass, so changing NodeIDs during enumeration changes the
            // pairs.
            for (int ii = 0;ii < problem.NodeIDs.Count;ii++)
            {
                for (int jj = 0;jj < problem.NodeIDs.Count;jj++ )
                {
                    // Same exact item skipped.
                    if (ii == jj) continue;

                    // Create the tuple of origin to destination
                    yield return new Tuple<int, int>(ii,jj);
                }
            }
        }



    }
}
