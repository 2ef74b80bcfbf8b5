using System;
using System.Data;
using System.Windows.Forms;
using BrireLix.SQL.Engine;

namespace BrireLix.SQL.QueryBuilderControls
{
    /// <summary>
    /// Shows rows in a grid: the result of SQLToExecute when it is set, else the rows of TableToBrowse, read
    /// through DBDataQuery on ConnectionString when the form loads. A failure is shown in place of the rows.
    /// </summary>
    public class frmBrowseData : Form
    {
        private readonly DataGridView grid = new DataGridView();
        private readonly Label status = new Label();

        public frmBrowseData()
        {
            Width = 640;
            Height = 400;
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            status.Dock = DockStyle.Bottom;
            Controls.Add(grid);
            Controls.Add(status);
        }

        public SQLTable TableToBrowse { get; set; }
        public string SQLToExecute { get; set; }
        public string ConnectionString { get; set; }
        public IDBDataQuery DBDataQuery { get; set; }
        public int MaxRecords { get; set; } = 1000;

        /// <summary>The rows shown (null until loaded or when the query failed).</summary>
        public DataTable Data { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                Data = string.IsNullOrEmpty(SQLToExecute)
                    ? DBDataQuery.GetTableData(ConnectionString, TableToBrowse, MaxRecords)
                    : DBDataQuery.Execute(ConnectionString, SQLToExecute, MaxRecords);
                grid.DataSource = Data;
                status.Text = Data.Rows.Count + " rows";
            }
            catch (Exception ex)
            {
                status.Text = ex.Message;
            }
        }
    }
}
