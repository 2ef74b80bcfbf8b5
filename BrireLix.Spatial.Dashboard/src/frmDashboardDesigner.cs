/*
 * Hosts a DevExpress dashboard designer for one DashBoardItem and feeds it data from a
 * SceneManager's layers, plus a picture of the active scene. A dashboard is built from the item's
 * stored XML, or created empty, and then each layer with data and a description becomes an object
 * data source whose component name encodes the layer key. When the designer asks for data, that
 * name is decoded back to a layer key and the rows are filtered by geometry visibility. Saving
 * writes the XML back into the item or to a file. Setting Manager subscribes to filter changes so
 * the designer reloads, and closing the form clears it.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.DashboardCommon;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.DashBoard;
using DevExpress.DashboardWin;
using DevExpress.Utils;

namespace BrireLix.Spatial.Dashboard
{
    public partial class frmDashboardDesigner : Form
    {
        static frmDashboardDesigner()
        {
            // Runs once per process, before any instance loads a dashboard, so DataTable passes
            // DevExpress's deserialization checks when LoadFromXDocument runs inside
            // InvokeTrusted.
            DeserializationSettings.RegisterTrustedClass(typeof(DataTable));
        }

        public frmDashboardDesigner()
        {
            InitializeComponent();
        }

        public SceneManager Manager
        {
            get => sceneManager;
            set
            {
                // Detach from the previous manager so a replaced manager no longer triggers
                // reloads of this window.
                if (sceneManager != null)
                {
                    sceneManager.FilteredChanged -= OnFilteredChanged;
                }
                sceneManager = value;
                if (sceneManager != null)
                {
                    // Removing before adding keeps a single subscription even when the same
                    // manager is assigned twice.
                    sceneManager.FilteredChanged -= OnFilteredChanged;
                    sceneManager.FilteredChanged += OnFilteredChanged;
                }
            }
        }

        private void OnFilteredChanged(object sender, EventArgs e)
        {
            try
            {
                // Any exception from the reload is discarded, so a filter change never surfaces an
                // error from this window.
                dashboardDesigner.ReloadData(false);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Scans all open forms and returns the first designer whose item compares equal with == to
        /// the given one, or null if none does.
        /// </summary>
        public static frmDashboardDesigner Find(DashBoardItem item)
        {
            frmDashboardDesigner designer = null;

            foreach (var frm in Application.OpenForms)
            {
                if (frm is frmDashboardDesigner)
                {
                    designer = frm as frmDashboardDesigner;
                    if (designer != null && designer.GetDashboardItem() == item)
                    {
                        return designer;
                    }
                    // Reset after a mismatch so the last designer seen is not returned when
                    // nothing matches.
                    designer = null;
                }
            }
            return designer;
        }

        /// <summary>
        /// An existing window is returned as it is, without resetting its manager. A new one gets
        /// Manager before LoadDashboardItem, because binding data sources needs the scene manager.
        /// </summary>
        public static frmDashboardDesigner FindOrCreate(SceneManager manager, DashBoardItem item)
        {
            var d = Find(item);
            if (d == null)
            {
                d = new frmDashboardDesigner();
                d.Manager = manager;
                d.LoadDashboardItem(item);
                d.Show();
            }
            return d;
        }

        private DashBoardItem GetDashboardItem()
        {
            return dashboardItem;
        }

        private void LoadDashboardItem(DashBoardItem item)
        {
            dashboardItem = item;
            var result = new DevExpress.DashboardCommon.Dashboard();
            // Empty or whitespace XML means a new dashboard whose data sources are bound here.
            // Otherwise the XML is parsed, and a parse error propagates to the caller.
            if (string.IsNullOrWhiteSpace(dashboardItem.Xml))
            {
                BindDataSources(result);
            }
            else
            {
                var xDoc = XDocument.Parse(dashboardItem.Xml);
                DeserializationSettings.InvokeTrusted(() => { result.LoadFromXDocument(xDoc); });
            }

            // The item's name always overrides the title stored in the XML.
            result.Title.Text = dashboardItem.Name;
            dashboardDesigner.Dashboard = result;
            UpdateTitle();
        }

        /// <summary>
        /// Example: "roads.main-2" becomes "roads_main_2". "a.b" and "a-b" both become "a_b", so
        /// only the first such layer gets a data source.
        /// </summary>
        private static string SanitizeKey(string key)
        {
            return key.Replace('.', '_').Replace('-', '_');
        }
        
        /// <summary>
        /// Rebinds after any load, so data sources match the current layers.
        /// </summary>
        private void OnDashboardLoaded(object sender, DashboardLoadedEventArgs e)
        {
            BindDataSources(dashboardDesigner.Dashboard);
        }

        /// <summary>
        /// Adds one source per layer and one for the scene image, skipping names already present.
        /// It then removes every source whose name matches no layer description or "Image".
        /// Existing sources with a matching name keep their old DataSource object.
        /// </summary>
        private void BindDataSources(DevExpress.DashboardCommon.Dashboard dashboard)
        {
            if (sceneManager == null)
            {
                return;
            }
            foreach (Layer layer in sceneManager.AllLayers)
            {
                if (layer.Data != null && layer.Description != null)
                {
                    var tn = SanitizeKey(layer.Description);
                    DashboardObjectDataSource dsLayer;
                    if (!dashboard.DataSources.Any(d => d.Name == tn))
                    {
                        dsLayer = new DashboardObjectDataSource
                        {
                            DataSource = layer.Data,
                            Name = tn,
                            ComponentName = EncodeKey(layer.Key)
                        };
                        dashboard.DataSources.Add(dsLayer);
                    }
                }
            }

            // SanitizeKey("Image") is "Image", so this check and the prune step use the same name.
            if (!dashboard.DataSources.Any(d => d.Name == "Image"))
            {
                var ds = new DashboardObjectDataSource
                {
                    DataSource = CreateImageTable(sceneManager),
                    Name = SanitizeKey("Image"),
                    ComponentName = EncodeKey("Image")
                };
                dashboard.DataSources.Add(ds);
            }

            // Removals are collected first so the collection is not changed while it is being
            // enumerated. Layers with a description but no data still count as known here, so
            // their sources survive.
            var removed = new List<IDashboardDataSource>();
            var layerKeys = new HashSet<string>(sceneManager.AllLayers.Select(l => l.Description == null ? null : SanitizeKey(l.Description)));
            layerKeys.Add(SanitizeKey("Image"));
            foreach (var ds in dashboard.DataSources)
            {
                if (!layerKeys.Contains(ds.Name))
                {
                    removed.Add(ds);
                }
            }
            foreach (var ds in removed)
            {
                dashboard.DataSources.Remove(ds);
            }
        }

        /// <summary>
        /// One Image column and one row holding the active scene rendered at its own width, height
        /// and DPI. This requires ActiveScene to be non-null.
        /// </summary>
        private static DataTable CreateImageTable(SceneManager manager)
        {
            var result = new DataTable();
            result.Columns.Add("DXColumn", typeof(Image));
            result.Rows.Add(new object[]
            {
                manager.ActiveScene.GetPicture(manager.ActiveScene.Width, manager.ActiveScene.Height, manager.ActiveScene.DPIX, manager.ActiveScene.DPIY),
            });
            return result;
        }

        /// <summary>
        /// Example: "roads.main-2" becomes "VU._roads__main_2", and "Image" becomes "VU._Image".
        /// </summary>
        public static string EncodeKey(string key)
        {
            return "VU._" + key.Replace('-', '_').Replace(".", "__");
        }

        public static string DeEncodeKey(string encKey)
        {
            if (encKey.StartsWith("VU._"))
            {
                encKey = encKey.Substring(4);
                // Reverses EncodeKey: "roads__main_2" gives "roads.main-2". An underscore in the
                // original key comes back as "-", so "a_b" gives "a-b".
                encKey = encKey.Replace("__", ".").Replace('_', '-');
                return encKey;
            }
            // Names without the prefix yield null, which makes GetDataFromSource return null.
            return null;
        }

        /// <summary>
        /// The designer asks by component name, and here it always gets the visible rows, never the
        /// highlighted-only set.
        /// </summary>
        private void OnDataLoading(object sender, DataLoadingEventArgs e)
        {
            e.Data = GetDataFromSource(e.DataSourceComponentName, sceneManager, false);
        }

        /// <summary>
        /// Decodes the component name. "Image" yields a fresh picture table, and any other name is
        /// looked up as a layer key. Unknown names and layers give null.
        /// </summary>
        public static object GetDataFromSource(string name, SceneManager manager, bool selectedOnly)
        {
            var tableName = DeEncodeKey(name);
            if (tableName == "Image")
            {
                return CreateImageTable(manager);
            }
            else if (tableName != null)
            {
                var layer = manager.LayerSet.Lookup(tableName);
                if (layer != null)
                {
                    var vuTable = layer.Data as DataTable;
                    if (vuTable != null)
                    {
                        // Clone copies only the schema. BeginLoadData suspends notifications and
                        // index upkeep while rows are copied.
                        var subset = vuTable.Clone();
                        subset.BeginLoadData();
                        var gcol = vuTable.GeoColumnIndex();
                        foreach (DataRow dr in vuTable.AsEnumerable())
                        {
                            // A table without a geometry column (index -1) yields an empty table
                            // with the schema. Rows whose geometry cell is not a Geometry are
                            // dropped.
                            if (gcol != -1)
                            {
                                var geom = dr[gcol] as Geometry;
                                // With selectedOnly false a row is kept if its geometry is
                                // visible. With true it is kept if its geometry is highlighted.
                                if (geom != null && ((geom.Visible && !selectedOnly) || (geom.Highlighted && selectedOnly)))
                                {
                                    subset.Rows.Add(dr.ItemArray);
                                }
                            }
                        }
                        subset.EndLoadData();

                        return subset;
                    }
                    else
                    {
                        // Data that is not a DataTable is returned unfiltered.
                        return layer.Data;
                    }
                }
                return null;
            }
            else
            {
                return null;
            }
        }

        public void UpdateTitle()
        {
            if (dashboardItem != null)
            {
                Text = "Dashboard Designer : " + dashboardItem.Name;
            }
            else
            {
                Text = "Dashboard Designer";
            }
        }
        
        /// <summary>
        /// Serializes the dashboard to a string. The Save command stores it in the item, and any
        /// other command asks for a file. Handled and Saved are set in every branch, including a
        /// cancelled dialog or a failed write.
        /// </summary>
        private void OnDashboardSaving(object sender, DashboardSavingEventArgs e)
        {
            var doc = e.Dashboard.SaveToXDocument();
            StringBuilder sb = new StringBuilder();
            var sw = new StringWriter(sb);
            doc.Save(sw);
            sw.Flush();
            if (e.Command == DashboardSaveCommand.Save)
            {
                dashboardItem.Xml = StripXmlHeader(sb.ToString());
            }
            else
            {
                var dialog = new SaveFileDialog();
                dialog.DefaultExt = ".xml";
                dialog.Title = "Save dashboard to file";
                dialog.Filter = "XML files|*.xml|All files|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        File.WriteAllText(dialog.FileName, StripXmlHeader(sb.ToString()));
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show("Failed to save file : " + exc.Message);
                    }
                }
            }
            e.Handled = true;
            e.Saved = true;
        }

        /// <summary>
        /// Saving an XDocument to a StringWriter emits an XML declaration. Everything up to the
        /// first "?&gt;" is dropped, and the text after it is kept as is.
        /// </summary>
        private string StripXmlHeader(string xml)
        {
            if (xml.StartsWith("<?xml"))
            {
                var pos = xml.IndexOf("?>");
                xml = xml.Substring(pos + 2);
            }
            return xml;
        }

        /// <summary>
        /// Replaces the designer's own open action with a file dialog. Handled is set even when the
        /// dialog is cancelled or loading fails.
        /// </summary>
        private void OnDashboardOpening(object sender, DashboardOpeningEventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.DefaultExt = ".xml";
            dialog.Title = "Load dashboard from file";
            dialog.Filter = "XML files|*.xml|All files|*.*";
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    dashboardDesigner.LoadDashboard(dialog.FileName);
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Failed to open file : " + exc.Message);
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Clearing Manager unsubscribes from FilteredChanged, so a closed window is not reloaded
        /// on later filter changes.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            Manager = null;
        }

        /// <summary>
        /// Only items that are DataDashboardItem take a data source. Other items are left
        /// unchanged.
        /// </summary>
        private void ApplyDataSourceToAll()
        {
            foreach (var item in dashboardDesigner.Dashboard.Items)
            {
                var i = item as DataDashboardItem;
                if (i != null)
                {
                    i.DataSource = dashboardDesigner.SelectedDataSource;
                }
            }
        }

        private void ApplyDataSourceToSelected()
        {
            var i = dashboardDesigner.SelectedDashboardItem as DataDashboardItem;
            if (i != null)
            {
                i.DataSource = dashboardDesigner.SelectedDataSource;
            }
        }

        private void OnApplyToSelectedClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ApplyDataSourceToSelected();
            // Reloading makes the items fetch rows for the new source through OnDataLoading.
            dashboardDesigner.ReloadData();
        }

        private void OnApplyToAllClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ApplyDataSourceToAll();
            dashboardDesigner.ReloadData();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
