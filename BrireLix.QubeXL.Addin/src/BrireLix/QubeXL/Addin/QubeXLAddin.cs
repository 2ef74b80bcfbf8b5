/*
 * Connects the QubeXL workspace to the spatial host and offers its tables as a table service.
 * Startup keeps the host, takes the active scene's form as main form, creates the "QubeXL" bar
 * category and toolbar button, and creates a named mutex. Clicking the button installs
 * OpenQubeXLCommand, which calls ShowQubeXL. That method creates the workspace form once, adds a
 * "Send To VU" ribbon button, and subscribes to model load and unload. Those events clear layers
 * fed by this service, and reload them on load. The qbForm field is shared state, reset on close;
 * table lookups read its model. ShutDown removes the category's bar items.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using BrireLix.QubeXL.Objects;
using BrireLix.QubeXL.Windows.Forms.Controls;
using BrireLix.QubeXL.Windows.Forms.Forms;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.Presentation;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WaitCursor = BrireLix.Spatial.VU.WaitCursor;

namespace BrireLix.QubeXL.Addin
{
    /// <summary>
    /// Main QubeXL AddIn
    /// </summary>
    public class QubeXLAddin : ISpatialVUAddin , Spatial.Tabular.ITableService
    {
        /// <summary>
        /// Set only in Startup; ShutDown and every handler dereference it, so Startup must run
        /// first.
        /// </summary>
        private ISpatialUIHost host;
        /// <summary>
        /// Used both to tag the toolbar button and by ShutDown to find the items to remove.
        /// </summary>
        private BarManagerCategory category;
        /// <summary>
        /// Null until ShowQubeXL first runs and again after the form closes; the table service
        /// methods then return nothing.
        /// </summary>
        private frmQubeXLWorkSpace qbForm;
        private Form mainForm;

        [DllImport("kernel32.dll", EntryPoint = "CreateMutex", SetLastError = true)]
        private static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);

        public string Name
        {
            get { return "QubeXL"; }
        }

        public bool AllStartedUp(ISpatialUIHost host)
        {
            return true;
        }

        public void ShutDown()
        {
            // Matches are gathered first and removed in a second pass, so the Items collection is
            // not changed while it is being enumerated.
            List<BarItem> toRemove = new List<BarItem>();
            foreach (BarItem itm in host.BarManager.Items)
            {
                if (itm.Category == category)
                    toRemove.Add(itm);
            }

            foreach (BarItem itm in toRemove)
            {
                host.BarManager.Items.Remove(itm);

            }
        }

        public bool Startup(ISpatialUIHost host)
        {
            this.host = host;
            // The form hosting the active scene becomes the owner of the workspace window.
            MainForm = host.SceneManager.ActiveScene.FindForm();
            // Must precede AddToolbarItems, which reads category.Name and would throw on a null
            // category.
            AddMainMenuBar();
            AddToolbarItems();
            CreateMutex(IntPtr.Zero, false, "QubeXL");

            return true;
        }


        private void AddCommandHandler(DevExpress.XtraBars.BarCheckItem itm , Func<ICommandHandler> creator)
        {
            // A checked item creates and installs a new command, which unchecks the item when it
            // ends. An unchecked item clears the scene's current command.
            if (itm.Checked)
            {
                var cmd = creator.Invoke();
                cmd.OnEnded += delegate { itm.Checked = false; };
                host.SceneManager.ActiveScene.CurrentCommand = cmd;
            }
            else
                host.SceneManager.ActiveScene.CurrentCommand = null;
        }

        private void AddToolbarItems()
        {
            host.AddToolBarButton("QubeXL TolBar", category.Name, "QubeXL", ImageResources.GetToolbarIcon(), OnQubeBtn_Click);
        }

        private void AddMainMenuBar()
        {
            category = host.AddBarManagerCategory("QubeXL");
        }

        public Form MainForm
        {
            get { return mainForm; }
            set { mainForm = value; }
        }

        public string ServiceName
        {
            get { return "QubeXL"; }
        }

        /// <summary>
        /// This method makes sure that the tables used in the VisualUnderstanding add-on refer
        /// to the about definitions.   This is a hack, but expected to be needed when working 
        /// at a solution level rather than a single model.
        /// </summary>
        /// <param name="forceDeferred"></param>
        private void UpdateLinkedLayers(bool forceDeferred)
        {
            // Find each layer that refers to a tabular data loader
            foreach (Layer layer in host.SceneManager.LayerSet.ItemsPlusDescendents)
            {
                RowSetLayerLoader loader = layer.Loader as RowSetLayerLoader;
                // Only layers whose row-set loader names this service as its source are touched;
                // other layers keep their data.
                if(loader != null && loader.SourceName == this.ServiceName)
                {
                    // Remove 
                    layer.Data = null;
                    // On unload (true) the data is only cleared. On load (false) the layer reloads
                    // at once from the new model.
                    if(!forceDeferred)
                        loader.Load();
                }
            }
        }

        public void ShowQubeXL()
        {
            using (new WaitCursor())
            {
                // Only one workspace form exists at a time; later calls reuse it.
                if (qbForm == null)
                {
                    qbForm = new frmQubeXLWorkSpace();
                    qbForm.FormClosed += new FormClosedEventHandler(OnVisualUnderstanding_Closed);
                    qbForm.Owner = mainForm;

                    // Runs after qbForm is assigned, because the method returns early when the
                    // form is null.
                    AddQubeXLStuffToRibbon();

                    qbForm.ModelLoaded += OnMainForm_ModelUpdated;
                    qbForm.ModelUnloaded += OnMainForm_ModelUnloaded;

                    qbForm.Show(mainForm);
                }
                else
                { 
                    // The existing form may have been hidden rather than closed, so it is made
                    // visible before activation.
                    qbForm.Visible = true;
                    qbForm.Activate();
                }
            }
        }

        private void OnVisualUnderstanding_Closed(object sender, FormClosedEventArgs e)
        {
            // Clearing the field makes the next ShowQubeXL build a fresh form and ribbon group.
            qbForm = null;
        }


        private void AddQubeXLStuffToRibbon()
        {
            if (qbForm == null)
                return;

            RibbonPage appPage = qbForm.Ribbon.Pages[0];
            // The group name guards against adding the VU group twice to the first ribbon page.
            if(appPage.Groups.Any(g => g.Name == "VusIntegrationStuff"))
                return;

            RibbonPageGroup rpg = new RibbonPageGroup("VU");
            rpg.Name = "VusIntegrationStuff";
            appPage.Groups.Add(rpg);

            BarButtonItem itmOpenInVu = new BarButtonItem(qbForm.Ribbon.Manager, "Send To VU");
            itmOpenInVu.Name = "SendToVu";
            itmOpenInVu.ImageOptions.Image = ImageResources.GetQubeXLIcon();
            itmOpenInVu.ItemClick += itmOpenInVu_ItemClick;
            // The item gets an id from the ribbon's own bar manager.
            itmOpenInVu.Id = qbForm.Ribbon.Manager.GetNewItemId();
            rpg.ItemLinks.Add(itmOpenInVu);

            qbForm.Ribbon.SetCurrentLayoutAsDefault();
        }


        /// <summary>
        /// Loads the currently selected table in the QubeXL table pane and plots it on the map.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void itmOpenInVu_ItemClick(object sender, ItemClickEventArgs e)
        {
            Table t = qbForm.SelectedItem<Table>();
            // With nothing selected, the user is told and no layer is created.
            if (t == null)
            {
                MessageBox.Show("No table selected");
                return;
            }

            Layer layer = new Layer(host.SceneManager);
            // A null full name gives an empty description, while CommandText takes the value
            // unchanged.
            layer.Description = t.FullName() ?? string.Empty;
            layer.Data = t;
            layer.CommandText = t.FullName();
            layer.ConnectionString = ServiceName;

            RowSetLayerLoader loader = new RowSetLayerLoader();
            layer.Loader = loader;
            // Loader and layer refer to each other; the new layer is added relative to the scene's
            // current layer.
            loader.Layer = layer;
            this.host.AddLayer(layer, host.SceneManager.CurrentLayer, false, true, false);
        }

        private void OnMainForm_ModelUpdated(object sender, EventArgs e)
        {
            UpdateLinkedLayers(false);
        }
        private void OnMainForm_ModelUnloaded(object sender, EventArgs e)
        {
            UpdateLinkedLayers(true);
        }

        public ITable LookupTable(string tableFullName)
        {
            // Returns null when no form is open, no model is loaded or no table matches; with
            // duplicate names the first match wins.
            return qbForm?.Model?.Tables.FirstOrDefault(t => t.FullName() == tableFullName);
        }

        public IEnumerable<ITable> Tables()
        {
            // Falls back to an empty sequence rather than null, so callers can enumerate without
            // checks.
            return qbForm?.Model?.Tables ?? Enumerable.Empty<ITable>();
        }

        private void OnQubeBtn_Click(object sender, ItemClickEventArgs e)
        {
            // Opening goes through a command, so the scene's command handling drives the call to
            // ShowQubeXL.
            host.SceneManager.CurrentCommand = new Commands.OpenQubeXLCommand(this);
        }
    }



}
