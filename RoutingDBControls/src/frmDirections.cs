/*
 * Shows a read-only grid of route steps in a fixed-size window. Assigning Nodes replaces the
 * grid's rows, with one row per RouteNode.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.RoutingDB;

namespace RoutingDBControls
{
    /// <summary>The directions of a route leg: each step's road name and its running weights.</summary>
    public class frmDirections : Form
    {
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        public frmDirections()
        {
            Text = "Directions";
            ClientSize = new System.Drawing.Size(480, 360);
            Controls.Add(grid);
        }

        public IList<RouteNode> Nodes
        {
            // A null list sets DataSource to null and empties the grid. ToList materialises the
            // projection, so the grid binds to a concrete list rather than a lazy query.
            set { grid.DataSource = value?.Select(n => new { Road = n.Name, n.Weight, n.AdditionalWeight }).ToList(); }
        }
    }
}
