/*
 * Edits a shapefile layer: a base folder (or a named connection) plus command text holding the
 * shapefile path and an optional column list. Setting Loader fills the boxes from the layer, and
 * the CommandText setter splits the text at its first comma or semicolon. Save writes both back
 * and fills a blank projection from a matching .prj file. It then reads the .shp settings so the
 * loader can switch a large file to dynamic loading. GetFullFilePath combines the base folder and
 * path and feeds the .prj, .shp and .dbf lookups. connectionName works as a named connection: when
 * set, ConnectionString returns the name and the folder controls are disabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.IO;


using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    /// <summary>
    /// Shape file layer loader user control
    /// </summary>
    internal partial class ShapeFileLayerLoaderUICtl : UserControl, ILayerLoaderUI
    {
        private ILayerLoader _Loader = null;

        // Connection string if we are using one
        private string connectionName = null;

        /// <summary>
        /// Layer loader
        /// </summary>
        public ILayerLoader Loader
        {
            get { return _Loader; }
            set 
            {
                _Loader = value;
                // Clears the boxes directly and calls EnableControls, since the ConnectionString
                // setter dereferences _Loader without a null check.
                if (_Loader == null)
                {
                    this.txtPath.Text = "";
                    this.txtColumns.Text = "";
                    this.connectionName = null;
                    this.txtBaseFolder.Text = "";
                    EnableControls();
                    return;
                }
                
                // Must follow the _Loader assignment because the setter looks names up through
                // _Loader.Layer.
                ConnectionString = _Loader.Layer.ConnectionString;
                // Parse command text into shape filename and columns
                CommandText = _Loader.Layer.CommandText.RemoveUnNeededWhiteSpace();
            }
        }


        /// <summary>
        /// Save changes to layer loader and close ctl
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // Rejoined path and columns, in the form the CommandText setter parses.
            _Loader.Layer.CommandText = this.CommandText;

            

            _Loader.Layer.ConnectionString = this.ConnectionString;
            
            // Ensure we have a projection
            if (_Loader.Layer.ProjectionWKT.Trim()=="")
            {
                try
                {
                    // ChangeExtension swaps only the extension: "roads.shp" becomes "roads.prj".
                    // Any failure is swallowed and the projection stays blank.
                    string prjName = Path.ChangeExtension(GetFullFilePath(), "prj");
                    if (File.Exists(prjName))
                    {
                        _Loader.Layer.ProjectionWKT = File.ReadAllText(prjName);
                    }
                }
                catch (Exception) { }
            }

            // Not inside a try, so a failure reading the settings propagates out of Save.
            ShapeFile file = ShapeFile.GetSettings(Path.ChangeExtension(GetFullFilePath(),"shp"));

            // If big, set dynamic load
            if ((this._Loader as Spatial.LayerLoaders.ShapeFileLayerLoader).EnsureDynamicLoadBounds(file))
                MessageBox.Show("Since this shape file is large this layer has been set to dynamic load with maximum scale " + this._Loader.Layer.MaximumScale.ToString());
            
            
            
            
            return true;
        }

        /// <summary>
        /// Validate 
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            // No checks are made; any input is accepted.
            return true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loader"></param>
        public ShapeFileLayerLoaderUICtl(ILayerLoader loader)
        {
            // Must precede the Loader assignment, whose setter writes to the text boxes.
            InitializeComponent();
            Loader = loader;
        }

        /// <summary>
        /// Connection string for shapefile
        /// </summary>
        public string ConnectionString
        {
            get 
            {
                if (this.connectionName != null)
                    return this.connectionName;

                return this.txtBaseFolder.Text; 
            }
            set 
            {
                string connStr = value.RemoveUnNeededWhiteSpace();
                // Requires a non-null _Loader.
                string connectionVal = _Loader.Layer.LookupConnectionString(connStr);

                // A non-null lookup means connStr is a known connection name. Its value is shown
                // and the name kept; otherwise the text is used as the folder.
                if (connectionVal != null)
                {
                    this.connectionName = connStr;
                    connectionVal = connectionVal.RemoveUnNeededWhiteSpace();
                }
                else
                {
                    connectionName = null;
                    connectionVal = connStr; 
                }

                this.txtBaseFolder.Text = connectionVal;
                EnableControls();
            }
        }

        /// <summary>
        /// Enable or disable controls depending on whether we have basepath or connection string
        /// </summary>
        private void EnableControls()
        {
            // A resolved connection value cannot be edited or browsed over.
            this.txtBaseFolder.Enabled = this.connectionName==null;
            this.cmdBrowseFolder.Enabled = this.connectionName == null;
            
        }

        /// <summary>
        /// Browse for basepath
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdBrowseFolder_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFolder("Browse for base shape file folder", _Loader.Layer,this.txtBaseFolder);
        }

        /// <summary>
        /// Browse for shapefile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdBrowseFile_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFile("Browse for shape file","Shape Files (*.shp)|*.shp|All Files (*.*)|*.*", _Loader.Layer,this.txtPath,this.txtBaseFolder);
        }

        // Return full file path as per shapefile path and basepath values
        private string GetFullFilePath()
        {
            // The base folder is trimmed; the path text is passed as typed.
            return Loader.Layer.GetFullFilePath(this.txtBaseFolder.Text.Trim(), txtPath.Text);
        }

        /// <summary>
        /// Choose columns for shapefile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdChooseColumns_Click(object sender, EventArgs e)
        {
            // dbfile is set to null after a normal Close, so the finally block closes it only when
            // an exception interrupted reading.
            DBaseFile dbfile = null;
            List<string> possColumns = new List<string>();
            try
            {
                dbfile = new DBaseFile();
                dbfile.OpenRead(Path.ChangeExtension(GetFullFilePath(), "dbf"));
                foreach (DBaseFile.Field fld in dbfile.Fields)
                {
                    possColumns.Add(fld.Name);
                }
                dbfile.Close(); dbfile = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to open shapefile: " + ex.Message);
                // On failure the chooser dialog is not shown and txtColumns is left unchanged.
                return;
            }
            finally
            {
                if (dbfile != null)
                    dbfile.Close();
            }


            // Open column chooser dialog
            frmChooseColumns frm = new frmChooseColumns();
            frm.PossibleColumns = possColumns;
            // Splits on space, CR, LF, semicolon and comma, dropping empty entries: "A, B;C" gives
            // A, B and C.
            string[] cols = txtColumns.Text.Split(" \r\n;,".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
            frm.SelectedColumns = new List<string>(cols);
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // Rebuilt as a comma-and-space list: A and B become "A, B".
                this.txtColumns.Clear();
                foreach (string col in frm.SelectedColumns)
                {
                    if (this.txtColumns.Text.Length > 0)
                        this.txtColumns.Text += ", ";

                    this.txtColumns.Text += col;
                }
            }

        }

        /// <summary>
        /// Whether to enable editing of CommandText
        /// </summary>
        public bool EditCommandText
        {
            set 
            {
                // Only the command text controls toggle; the base folder controls stay visible.
                this.txtColumns.Visible = value;
                this.txtPath.Visible = value;
                this.cmdBrowseFile.Visible = value;
                this.lblPath.Visible = value;
                this.lblColumns.Visible = value;
                this.lblColumns.Visible = value;
                this.cmdChooseColumns.Visible =value;
            }
        }
        /// <summary>
        /// Command text (in this case shapefile path and optionally column list)
        /// </summary>
        public string CommandText
        {
            get 
            { 
                string s= this.txtPath.Text ;
                
                // Columns are appended only when non-blank. Path "roads.shp" and columns "A, B"
                // give "roads.shp,A, B"; blank columns give just "roads.shp".
                if (txtColumns.Text.Trim()!="") 
                    s = s + ","+txtColumns.Text;

                return s;
            }
            set 
            {
                txtPath.Text = "";
                txtColumns.Text = "";
                
                // Splits at the first comma or semicolon: "roads.shp,A, B" gives path "roads.shp"
                // and columns "A, B". Without either separator the whole value is the path.
                int idx = value.IndexOfAny(",;".ToCharArray());
                if (idx >= 0)
                {
                    txtPath.Text = value.Substring(0, idx);
                    txtColumns.Text = value.Substring(idx+1);
                }
                else
                {
                    txtPath.Text = value;
                    txtColumns.Text = "";
                }
            }
        }


    }
}
