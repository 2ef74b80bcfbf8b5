/*
 * Hosts a dashboard designer whose data sources are built from the tables of a Model, and stores
 * the layout as XML on a Dashboard object. Setting Dashboard either loads that object's saved XML
 * or, when there is none, creates one object data source per model table through SyncDataSources.
 * Each source gets a sanitized display Name and an encoded ComponentName, and OnDataLoading
 * decodes that ComponentName to find the table whose rows are returned. Saving serializes the
 * designer's dashboard back to XML, either onto the current Dashboard or into a file the user
 * picks. Model should be assigned before Dashboard, because the sources are built from whatever
 * model is current at that moment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Xml.Linq;

using BrireLix.QubeXL.Objects;

using DB = BrireLix.QubeXL.Objects;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Viewing;
using DevExpress.DashboardWin;
using DevExpress.DataAccess.Sql;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    public partial class frmDashboardDesigner : System.Windows.Forms.Form, IUIUpdate
    {
        public frmDashboardDesigner()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter reads value.Xml without a null check, so a null value throws; the new
        /// designer dashboard takes its title from the object's Name.
        /// </summary>
        public DB.Dashboard Dashboard
        {
            get { return currentDashboard; }
            set
            {
                currentDashboard = value;

                DevExpress.DashboardCommon.Dashboard dx = new DevExpress.DashboardCommon.Dashboard();

                // With no saved layout, the sources come from the model; otherwise they come from
                // the parsed XML, and OnDashboardLoaded reconciles them afterwards.
                if (string.IsNullOrWhiteSpace(currentDashboard.Xml))
                {
                    SyncDataSources(dx);
                }
                else
                {
                    var xd = System.Xml.Linq.XDocument.Parse(currentDashboard.Xml);

                    dx.LoadFromXDocument(xd);
                }

                dx.Title.Text = currentDashboard.Name;

                dashboardDesigner.Dashboard = dx;

                this.UpdateTitle();
            }
        }

        public Model Model
        {
            get { return currentModel; }
            set { currentModel = value; }
        }

        public void UpdateTitle()
        {
            if (currentDashboard != null)
            {
                this.Text = @"Dashboard Designer : " + currentDashboard.Name;
            }
            else
            {
                this.Text = @"Dashoard Designer";
            }
        }

        /// <summary>
        /// Adds a source for each model table that lacks one, matched by sanitized name, then
        /// removes every source whose Name matches no table. Removal is collected first, because
        /// removing while enumerating DataSources would break the loop. With no model, nothing is
        /// added or removed.
        /// </summary>
        void SyncDataSources(DevExpress.DashboardCommon.Dashboard dashboard)
        {
            if (currentModel == null)
            {
                return;
            }


            foreach (var item in currentModel.Tables)
            {
                string srcName = ToSafeIdentifier(item.FullName());
                string srcKey = EncodeName(item.FullName());

                if (!HasDataSource(srcName, dashboard))
                {
                    // ComponentName carries the encoded full name, and OnDataLoading later
                    // reverses it to find the table.
                    var objectDataSource1 = new DevExpress.DashboardCommon.DashboardObjectDataSource() { DataSource = item, Name = srcName, ComponentName = srcKey };

                    dashboard.DataSources.Add(objectDataSource1);
                }
            }

            var staleSources = new List<IDashboardDataSource>();

            var tableNames = new HashSet<string>(currentModel.Tables.Select(t => ToSafeIdentifier(t.FullName())));

            foreach (IDashboardDataSource source in dashboard.DataSources)
            {
                if (!tableNames.Contains(source.Name))
                {
                    staleSources.Add(source);
                }
            }

            foreach (IDashboardDataSource source in staleSources)
            {
                dashboard.DataSources.Remove(source);
            }
        }

        /// <summary>
        /// Drops the leading "[Local]." segment, cutting at the first "].[": for
        /// "[Local].[Sales].[Orders]" the index is 6, so the result starts at 8 and is
        /// "[Sales].[Orders]". Other strings are returned unchanged.
        /// </summary>
        string StripKeyPrefix(string nn)
        {
            if (nn.StartsWith("[Local]."))
            {
                var idx = nn.IndexOf("].[");
                nn = nn.Substring(idx + 2);
            }

            return nn;
        }

        private void OnDashboardLoaded(object sender, DevExpress.DashboardWin.DashboardLoadedEventArgs e)
        {
            SyncDataSources(dashboardDesigner.Dashboard);
        }

        /// <summary>
        /// A plain Save stores the XML on the current Dashboard, and any other command asks for a
        /// file. Handled and Saved are set afterwards so the designer runs no save of its own.
        /// </summary>
        void OnDashboardSaving(object sender, DevExpress.DashboardWin.DashboardSavingEventArgs e)
        {
            string xml = SerializeDashboard(e.Dashboard);

            if (e.Command == DashboardSaveCommand.Save)
            {
                currentDashboard.Xml = xml;
            }
            else
            {
                var dlg = new SaveFileDialog()
                {
                    DefaultExt = ".xml",
                    Title = "Save Dashboard",
                    Filter = "Xml Files|*.xml|All Files|*.*"
                };

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Save the file...
                    try
                    {
                        File.WriteAllText(dlg.FileName, xml);
                    }
                    catch (Exception ee)
                    {
                        MessageBox.Show("Unable to write file. Reason: " + ee.Message);
                    }
                }
            }

            e.Handled = true;
            e.Saved = true;
        }

        /// <summary>
        /// Writes the dashboard's XDocument into an in-memory string, then passes the text through
        /// StripKeyPrefix.
        /// </summary>
        string SerializeDashboard(DevExpress.DashboardCommon.Dashboard dashboard)
        {
            var sb = new StringBuilder();

            var writer = new StringWriter(sb);

            var xdoc = dashboard.SaveToXDocument();

            xdoc.Save(writer);

            writer.Flush();

            return StripKeyPrefix(sb.ToString());
        }

        /// <summary>
        /// Marks the event handled, so the designer does not show its own open dialog; a failed
        /// load is reported in a message box.
        /// </summary>
        private void OnDashboardOpening(object sender, DevExpress.DashboardWin.DashboardOpeningEventArgs e)
        {
            var dialog = new OpenFileDialog() { DefaultExt = ".xml", Title = "Open Dashboard", Filter = "Xml Files|*.xml|All Files|*.*" };

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    dashboardDesigner.LoadDashboard(dialog.FileName);
                }
                catch (Exception ee)
                {
                    MessageBox.Show("Unable to write file. Reason: " + ee.Message);
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Assigns the designer's selected data source to every data-bound item, skipping items
        /// that are not DataDashboardItem. The callers reload data afterwards so the change shows.
        /// </summary>
        private void ApplyDataSourcesToItems()
        {
            foreach (DashboardItem item in dashboardDesigner.Dashboard.Items)
            {
                var dataDashboardItem = item as DataDashboardItem;
                if (dataDashboardItem != null)
                {
                    dataDashboardItem.DataSource = dashboardDesigner.SelectedDataSource;
                }
            }
        }

        void ApplyDataSourceToSelectedItem()
        {
            var dataDashboardItem = dashboardDesigner.SelectedDashboardItem as DataDashboardItem;
            if (dataDashboardItem != null)
            {
                dataDashboardItem.DataSource = dashboardDesigner.SelectedDataSource;
            }
        }

        private void OnApplyDataSourceClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ApplyDataSourceToSelectedItem();

            dashboardDesigner.ReloadData();
        }

        private void OnApplyAllDataSourcesClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ApplyDataSourcesToItems();

            dashboardDesigner.ReloadData();
        }

        /// <summary>
        /// Supplies rows on demand; an unknown or unencoded component name yields null data.
        /// </summary>
        private void OnDataLoading(object sender, DataLoadingEventArgs ee)
        {
            ee.Data = GetDataFromSource(ee.DataSourceComponentName, currentModel);
        }

        /// <summary>
        /// Swaps '.', '-', '(', '&amp;' for '_' and ')' for '-', so "Sales.Orders" becomes
        /// "Sales_Orders"; SyncDataSources compares these names to find sources.
        /// </summary>
        static string ToSafeIdentifier(string nn)
        {
            string s = nn.Replace('.', '_').Replace('-', '_').Replace('(', '_').Replace(')', '-').Replace('&', '_');

            return s;
        }

        /// <summary>
        /// Prefixes "dKey" and spells out punctuation, so "Sales.Orders" becomes
        /// "dKeySalesDotOrders".
        /// </summary>
        public static string EncodeName(string key)
        {
            return "dKey" + key.Replace(".", "Dot").Replace("$", "Ds").Replace("-", "Dash").Replace("(", "LPar").Replace(")", "RPar").Replace("&", "Amp").Replace("%", "Perc");
        }

        /// <summary>
        /// Reverses EncodeName by dropping the four-character "dKey" prefix and restoring the
        /// symbols; "dKeySalesDotOrders" gives "Sales.Orders". Names without the prefix return
        /// null.
        /// </summary>
        public static string DeEncodeName(string encKey)
        {
            if (encKey.StartsWith("dKey"))
            {
                encKey = encKey.Substring(4);
                return encKey.Replace("LPar", "(").Replace("Dash", "-").Replace("Ds", "$").Replace("Dot", ".").Replace("RPar", ")").Replace("Amp", "&").Replace("Perc", "%");
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Decodes the component name, looks the table up in the model's objects and wraps it in a
        /// BindableTable for the dashboard. A missing prefix or an unknown table returns null.
        /// </summary>
        public static object GetDataFromSource(string name, Objects.Model model)
        {
            string modelName = DeEncodeName(name);

            if (modelName != null)
            {
                var tbl = model.Objects.Table(modelName);

                if (tbl != null)
                {
                    return new BrireLix.Spatial.Tabular.BindableTable(tbl);
                }
                else
                {
                    return null;
                }
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Must be paired with EndUpdateData: the designer stays disabled and the dashboard stays
        /// in update mode until that call.
        /// </summary>
        public void BeginUpdateData()
        {
            this.dashboardDesigner.Enabled = false;

            dashboardDesigner.Dashboard.BeginUpdate();
        }

        public void EndUpdateData()
        {
            this.dashboardDesigner.Enabled = true;

            // Data is reloaded before EndUpdate, so it is refreshed while the dashboard is still
            // in update mode.
            RefreshData();

            dashboardDesigner.Dashboard.EndUpdate();
        }

        /// <summary>
        /// Any exception from the reload is swallowed, so a failing source leaves the old data
        /// shown and is not reported.
        /// </summary>
        public void RefreshData()
        {
            try
            {
                dashboardDesigner.ReloadData(false);
            }
            catch { }
        }

        /// <summary>
        /// Unlike the designer's Save command, this writes the XML without going through the save
        /// event.
        /// </summary>
        public void SaveData()
        {
            currentDashboard.Xml = SerializeDashboard(dashboardDesigner.Dashboard);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
