/*
 * A Windows Forms control that edits a SQLite connection string as a file path. The user can pick
 * an existing file, or choose a save target where tables are then created through an assigned data
 * access object. Paths inside the assembly's folder are shown with a "[.]" placeholder.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace BrireLix.Survey.MineModellerDAL
{
    public partial class ucSQLiteUI : UserControl, IMineModellerDataUI
    {
        /// <summary>
        /// May be null, in which case migrating only updates the path.
        /// </summary>
        private SQLiteDataAccess _sqliteDataAccess;

		#region Constructor

		public ucSQLiteUI()
        {
            InitializeComponent();
        }

		#endregion

		#region Properties

		/// <summary>
		/// The file path is stored after the "Data Source=file=" prefix; the setter strips that
		/// prefix and treats null as empty.
		/// </summary>
		public string ConnectionString
        {
            get
            {
				string s = txtFileName.Text;
				// Any "[.]" placeholder stays unexpanded in the returned string.
				return "Data Source=file=" + s;
            }
            set 
            {
				if (value != null)
					txtFileName.Text = value.Replace("Data Source=file=", string.Empty);
				else
					txtFileName.Text = string.Empty;
			}
        }

		public SQLiteDataAccess SqliteDataAccess { get { return _sqliteDataAccess; } set { _sqliteDataAccess = value; } }

		#endregion

		#region EventHandlers

        private void cmbFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
			string dir = Path.GetDirectoryName(this.GetType().Assembly.Location);
			fd.Title = "Select an MDB Database";
            fd.Filter = "SQLite Database Files (*.sqlite)|*.sqlite";
			// "[.]" stands for the assembly's folder, expanded for the dialog and restored
			// afterwards.
			fd.FileName = txtFileName.Text.Replace("[.]", dir);
            // For example, with the assembly in C:\App, picking C:\App\data\m.sqlite shows
            // [.]\data\m.sqlite.
            if (fd.ShowDialog(this) == DialogResult.OK)
				txtFileName.Text = fd.FileName.Replace(dir, "[.]");
        }


		private void btnMigrate_Click(object sender, EventArgs e)
		{
			SaveFileDialog fd = new SaveFileDialog();
			string dir = Path.GetDirectoryName(this.GetType().Assembly.Location);
			fd.Title = "Select an MDB Database";
			fd.Filter = "SQLite Database Files (*.sqlite)|*.sqlite";
			fd.FileName = txtFileName.Text.Replace("[.]", dir);
			if (fd.ShowDialog(this) != DialogResult.OK)
				return;
			// This must run before the ConnectionString getter is read below, because that getter
			// builds the string from this text box.
			txtFileName.Text = fd.FileName.Replace(dir, "[.]");

			// create a new sqlite database file
			if (this._sqliteDataAccess != null)
			{
				// Points the data access object at the newly chosen file before its tables are
				// created.
				_sqliteDataAccess.ConnectionString = this.ConnectionString;
				_sqliteDataAccess.CreateTables();
			}
		}

		#endregion

		/// <summary>
		/// Explicit implementation, so calls through the interface return the control's base
		/// validation result.
		/// </summary>
		bool IMineModellerDataUI.Validate()
		{
			return base.Validate();
		}
	}
}
