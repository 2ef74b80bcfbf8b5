/*
 * Lets the user pick a links shape file, and optionally a separate nodes shape file, then map
 * their dBase columns onto a NetworkColumns object and hand the result to the network builder.
 * Loading a file fills the drop-downs from its dBase fields, then restores the last saved choices
 * if the saved settings mention that file. Building copies the selections into Columns, verifies
 * and saves them to Settings, clears or keeps the Router depending on the append box, disables the
 * panel and calls one of two builder methods. The four shape and dBase fields are shared between
 * loading and building.
 */
using BrireLix.Routing.Network;
using RoutingDBControls.Properties;
using BrireLix.Spatial;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RoutingDBControls.Build_Network
{
    public partial class ucShapeFileNetworkBuilder : NetworkBuilderControl
    {
        /// <summary>
        /// The node pair stays null unless a nodes file is loaded; HideNodesFile resets both to
        /// null, so in the single-file layout BuildNetworkFromShapeFile receives null nodes.
        /// </summary>
        ShapeFile nodeSF = null;
        DBaseFile nodeDBF = null;
        ShapeFile linkSF = null;
        DBaseFile linkDBF = null;
        /// <summary>
        /// Columns is both the target of Deserialize when restoring settings and the object
        /// SaveColumns fills and passes to the builder.
        /// </summary>
        NetworkColumns Columns = new NetworkColumns();

        public ucShapeFileNetworkBuilder()
        {
            InitializeComponent();
            // Starts the control in the single-file layout: rows 3 and 4 get zero height, the ID
            // combo is hidden and the node pair is null.
            HideNodesFile();
        }

        private void LoadNodes(object sender, EventArgs e)
        {
            long loadtime;
            string nodesFile;
            string projectionWKT;

            ShapeFile sf;
            DBaseFile dbf;

            if (LoadShapeFile(out loadtime, out nodesFile, out sf, out dbf, out projectionWKT))
            {
                nodeSF = sf;
                nodeDBF = dbf;
                txtNodesFile.Text = nodesFile;
                if (!String.IsNullOrWhiteSpace(projectionWKT))
                {
                    // Only a non-blank projection replaces Router.ProjectionWKT, so a file without
                    // one keeps the projection from an earlier load.
                    Router.ProjectionWKT = projectionWKT;
                }
                // This must run before LoadLastColumnValues, because the restored ID index selects
                // among the items added here.
                LoadIDColumns(nodeDBF); // For selecting the ID column
                LoadLastColumnValues(nodesFile); // From serialized settings
                OnStatusAlert("Load nodes in " + loadtime.ToString(@"#,#.#") + " milliseconds.", 100);
            }
        }

        private void LoadLinks(object sender, EventArgs e)
        {
            long loadtime;
            string linksFile;
            string projectionWKT;

            ShapeFile sf;
            DBaseFile dbf;

            if (LoadShapeFile(out loadtime, out linksFile, out sf, out dbf, out projectionWKT))
            {
                linkSF = sf;
                linkDBF = dbf;
                txtLinksFile.Text = linksFile;
                
                if (!String.IsNullOrWhiteSpace(projectionWKT))
                {
                    Router.ProjectionWKT = projectionWKT;
                }

                // Must precede LoadLastColumnValues, since the restored SelectedIndex values index
                // into the items LoadColumns adds.
                LoadColumns(linkDBF); // All common selection columns
                LoadLastColumnValues(linksFile); // From serialized settings
                OnStatusAlert("Load links in " + loadtime.ToString(@"#,#.#") + " milliseconds.", 100);            
            }
        }

        /// <summary>
        /// Restores only when the stored settings text contains this file name as a substring. Any
        /// exception is swallowed; for example, a saved index beyond a combo's item count makes
        /// SelectedIndex throw, leaving the selections applied before it.
        /// </summary>
        private void LoadLastColumnValues(string shapeFileName)
        {
            try
            {
                // if it's the last settings then apply those settings, otherwise leave blank because this isn't the right shape file!
                string lastSettingsText = Settings.GetInstance().LastShapeFileSettings;
                
                if(lastSettingsText.Contains(shapeFileName))
                {
                    // Deserialize overwrites every member of Columns, including LinksFile and
                    // NodesFile, so the comparisons below use the saved paths.
                    Columns.Deserialize(lastSettingsText);

                    // is this the links file?
                    if (Columns.LinksFile == shapeFileName) 
                    {
                        // update links and nodes gui
                        UpdateLinksNodesGUI(); 

                        // let's check for special case when link and node file is the same shapefile
                        if (Columns.LinksFile == Columns.NodesFile)
                        {
                            // Unchecking raises CheckedChanged, whose handler calls HideNodesFile
                            // and drops any loaded node file; the nodes text is then set to this
                            // file.
                            if (chkUnifiedLinksNodesShapeFile.Checked)
                            {
                                chkUnifiedLinksNodesShapeFile.Checked = false; // should invoke a change event, do grid column event
                            }

                            // update nodes text control
                            txtNodesFile.Text = shapeFileName;
                        }
                    }
                    else if (Columns.NodesFile == shapeFileName) // is this the nodes file
                    {
                        // For a nodes file only the ID index is restored; the links-side
                        // selections are left as they are.
                        cmbIDCol.SelectedIndex = Columns.ID;
                    }
                }
            }
            catch
            {
                //exception retrieving properties, skip.
            }
        }

        /// <summary>
        /// The offsets undo those in SaveColumns. OneWayColumn adds 2 because None and Dynamic
        /// precede the field names: saved -2 selects None, -1 Dynamic, 0 the first field at index
        /// 2. NameColumn adds 1 for the blank first entry, so saved -1 selects the blank.
        /// </summary>
        private void UpdateLinksNodesGUI()
        {
            cmbStartNode.SelectedIndex = Columns.StartNode;
            cmbEndNode.SelectedIndex = Columns.EndNode;
            cmbOneWayColName.SelectedIndex = Columns.OneWayColumn + 2;
            txtOneWayVal.Text = Columns.OneWayValue;
            cmbWeight1Value.SelectedIndex = Columns.FirstWeight;
            // Changing Checked raises the handler that enables either the column combo or the
            // script editor, never both.
            chkUseWeight1Script.Checked = Columns.FirstWeightUseScript;
            uscWeight1.Script = Columns.FirstWeightScript;
            chkUseWeight2Script.Checked = Columns.SecondWeightUseScript;
            cmbWeight2Value.SelectedIndex = Columns.SecondWeight;
            uscWeight2.Script = Columns.SecondWeightScript;
            uscFilteredNetwork.Script = Columns.FilterScript;
            cmbNameColumn.SelectedIndex = Columns.NameColumn + 1;
        }

        /// <summary>
        /// The ID combo has no blank or fixed entries, so Columns.ID is a plain field index, or -1
        /// when nothing is selected.
        /// </summary>
        private void LoadIDColumns(DBaseFile dbfFile)
        {
            cmbIDCol.Items.Clear();
            
            if (dbfFile == null)
                return;

            foreach (DBaseFile.Field f in dbfFile.Fields)
            {
                cmbIDCol.Items.Add(f.Name);
            }
        }

        /// <summary>
        /// Each field goes into all six combos in the same order, so start, end and weight indices
        /// are plain field indices; only the one-way and name combos are offset by their leading
        /// entries. With a null file the combos stay empty, without even None, Dynamic or the
        /// blank, and the script editors receive an empty list.
        /// </summary>
        private void LoadColumns(DBaseFile dbfFile)
        {
            ClearColumns();

            List<string> fieldNames = new List<string>();

            if (dbfFile != null)
            {
                cmbOneWayColName.Items.Add(PrimeStrings.LabelNone);
                cmbOneWayColName.Items.Add(PrimeStrings.LabelDynamic);
                cmbNameColumn.Items.Add(String.Empty); // blank value

                foreach (DBaseFile.Field f in dbfFile.Fields)
                {
                    cmbStartNode.Items.Add(f.Name);
                    cmbEndNode.Items.Add(f.Name);
                    cmbWeight1Value.Items.Add(f.Name);
                    cmbWeight2Value.Items.Add(f.Name);
                    cmbOneWayColName.Items.Add(f.Name);
                    cmbNameColumn.Items.Add(f.Name);

                    fieldNames.Add(f.Name);
                }
            }

            uscWeight1.SetColumns(fieldNames);
            uscWeight2.SetColumns(fieldNames);
            uscFilteredNetwork.SetColumns(fieldNames);
        }

        private void ClearColumns()
        {
            cmbStartNode.Items.Clear();
            cmbEndNode.Items.Clear();
            cmbWeight1Value.Items.Clear();
            cmbWeight2Value.Items.Clear();
            cmbOneWayColName.Items.Clear();
            cmbNameColumn.Items.Clear();
        }
        

        private void BuildNetwork(object sender, EventArgs e)
        {
            // Make routable requires ucRoutingPresentation.IsQvrwEnabled(); otherwise a message is
            // shown and nothing is saved or built.
            if (chkMakeRoutable.Checked && !ucRoutingPresentation.IsQvrwEnabled())
            {
                System.Windows.Forms.MessageBox.Show("To create a new routable map, go to the color map selector tab and double click your preferred color map.");
                return;
            }

            // Set before SaveColumns so that both flags are included in the serialized settings.
            Columns.MakeRoutable = chkMakeRoutable.Checked;
            Columns.Reverse = chkReverseLinks.Checked;

            // A failed verification stops the build before the Router is touched.
            if (!SaveColumns())
            {
                return;
            }

            OnStatusAlert("Building network...", 0);

            // Without append the Router is cleared and MapIds turned on. When appending, MapIds is
            // switched off only for a make-routable build and otherwise keeps its current value.
            if (!chkAppendToNetwork.Checked)
            {
                Router.Clear();
                Router.MapIds = true;
            }
            else
            {
                if (Router.MapIds && chkMakeRoutable.Checked)
                    Router.MapIds = false;
            }
            
            // Every control in pnlMain is disabled before the builder call.
            DisableControls(pnlMain);
            if(chkMakeRoutable.Checked)
            {
                // The make-routable path passes only the links data; any loaded node file is not
                // used.
                _NetworkBuilder.AddNetworkFromShapeFile(linkSF, linkDBF, Columns);
            }
            else
            {
                _NetworkBuilder.BuildNetworkFromShapeFile(linkSF, linkDBF, Columns, nodeSF, nodeDBF);
            }
        }

        /// <summary>
        /// Example of the offsets: in the one-way combo, None at index 0 stores -2, Dynamic at 1
        /// stores -1, and the first field at 2 stores 0. In the name combo, the blank at 0 stores
        /// -1.
        /// </summary>
        private bool SaveColumns()
        {
                Columns.ID = cmbIDCol.SelectedIndex;
                Columns.StartNode = cmbStartNode.SelectedIndex;
                Columns.EndNode = cmbEndNode.SelectedIndex;
                Columns.OneWayColumn = cmbOneWayColName.SelectedIndex - 2; // -1 for dynamic, -2 for none
                Columns.OneWayValue = txtOneWayVal.Text;
                Columns.NodesFile = txtNodesFile.Text;
                Columns.LinksFile = txtLinksFile.Text;
                Columns.FirstWeight = cmbWeight1Value.SelectedIndex;
                Columns.FirstWeightScript = uscWeight1.Script;
                Columns.FirstWeightUseScript = chkUseWeight1Script.Checked;
                Columns.SecondWeight = cmbWeight2Value.SelectedIndex;
                Columns.SecondWeightScript = uscWeight2.Script;
                Columns.SecondWeightUseScript = chkUseWeight2Script.Checked;
                Columns.NameColumn = cmbNameColumn.SelectedIndex - 1; //-1 (blank first value)
                Columns.FilterScript = uscFilteredNetwork.Script;

                // Returning false here leaves the previously saved settings unchanged, so only a
                // verified configuration is persisted.
                if (!Columns.Verify())
                {
                    System.Windows.Forms.MessageBox.Show("Update the grid with all required fields.", "Update Grid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

            // then serialize the object and save string to the settings
                Settings.GetInstance().LastShapeFileSettings = Columns.Serialize();
                Settings.GetInstance().Save();
            return true;
        }

        private void chkUnifiedLinksNodesShapeFile_CheckedChanged(object sender, EventArgs e)
        {
            // Checking this box shows the nodes file rows and the ID combo; unchecking it returns
            // to the single-file layout.
            if(chkUnifiedLinksNodesShapeFile.Checked)
            {
                ShowNodesFile();
            }
            else 
            {
                HideNodesFile();
            }
        }

        private void ShowNodesFile()
        {
            // Only the text is cleared; a node file loaded earlier stays in nodeSF and nodeDBF
            // until HideNodesFile runs.
            txtNodesFile.Text = string.Empty; // Show that they're different
            tblEdit.RowStyles[3].Height = 54;
            tblEdit.RowStyles[4].Height = 54;
            cmbIDCol.Visible = true;
        }

        private void HideNodesFile()
        {
            txtNodesFile.Text = txtLinksFile.Text; // Show that they're the same
            // Dropping the node data here is what makes the build receive null nodes once the
            // nodes rows are hidden.
            nodeDBF = null;
            nodeSF = null;

            tblEdit.RowStyles[3].Height = 0;
            tblEdit.RowStyles[4].Height = 0;
            cmbIDCol.Visible = false;
        }

        /// <summary>
        /// Wired to the weight-2 checkbox, while chkUseScript_CheckedChanged serves weight 1; each
        /// enables exactly one of its combo and script editor.
        /// </summary>
        private void chkUseScript1_CheckedChanged(object sender, EventArgs e)
        {
            if (chkUseWeight2Script.Checked)
            {
                cmbWeight2Value.Enabled = false;
                uscWeight2.Enabled = true;
            }
            else
            {
                cmbWeight2Value.Enabled = true;
                uscWeight2.Enabled = false;
            }
        }

        private void chkUseScript_CheckedChanged(object sender, EventArgs e)
        {
            if (chkUseWeight1Script.Checked)
            {
                cmbWeight1Value.Enabled = false;
                uscWeight1.Enabled = true;
            }
            else
            {
                cmbWeight1Value.Enabled = true;
                uscWeight1.Enabled = false;
            }
        }

        /// <summary>
        /// All outputs are assigned first so every return leaves them defined. It returns false
        /// only when opening or loading throws, after showing the error. The wait cursor and
        /// DoEvents let the UI repaint before the load, and finally restores the cursor. The
        /// stopwatch times only Loaders.OpenShapeFile.
        /// </summary>
        public static bool LoadShapeFile(out long loadTime, out string fileName, out ShapeFile sf, out DBaseFile dbf, out string projectionWKT)
        {
            loadTime = 0;
            fileName = string.Empty;
            
            sf = null;
            dbf = null;
            projectionWKT = string.Empty;

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select a shape file.";
            dlg.Filter = "ShapeFile (*.shp) | *.shp";

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();

                    fileName = dlg.FileName;

                    using (FileStream fs = File.OpenRead(fileName))
                    {
                        BinaryReader br = new BinaryReader(fs);                        

                        // Load the shape file
                        Stopwatch st = Stopwatch.StartNew();
                        Loaders.OpenShapeFile(fileName, out sf, out dbf, out projectionWKT);
                        loadTime = st.ElapsedMilliseconds;

                        fs.Close();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error reading Shape file. " + ex.Message);
                    return false;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            else
                return true;

            return true;
        }

        private void chkMakeRoutable_CheckedChanged(object sender, EventArgs e)
        {
            // Make routable locks the separate-nodes controls. Unchecking the unified box also
            // runs its handler, which hides the nodes rows and clears any loaded node file.
            chkUnifiedLinksNodesShapeFile.Enabled = !chkMakeRoutable.Checked;
            pnlNodes.Enabled = !chkMakeRoutable.Checked;

            if(chkMakeRoutable.Checked)
            {
                chkUnifiedLinksNodesShapeFile.Checked = false;
                // Hide the Nodes Row
                tblEdit.RowStyles[5].Height = 0;
                // Rows 5 and 6 hold the ID column and the start node in the layout.
                tblEdit.RowStyles[6].Height = 0;
            }
            else
            {
                //Show the Nodes Row
                tblEdit.RowStyles[5].Height = 54;
                tblEdit.RowStyles[6].Height = 54;
            }
            
        }
    }
}
