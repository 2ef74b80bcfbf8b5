/*
 * Plugs a schedule panel into a host application. Startup keeps the host, hooks an assembly
 * resolver and, when no such panel exists yet, builds a docked panel holding the schedules
 * control, its header buttons and a ribbon toggle. The project list is kept in the host's add-in
 * property bag under Name: Save writes it, and Load reads it back at first startup and whenever
 * the host loads a project. The ribbon toggle and the panel's visibility follow each other through
 * two handlers, and ShutDown removes the panel again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using BrireLix.Schedule.Core;
using BrireLix.Spatial.Controls.Addins;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace BrireLix.Spatial.ScheduleXL
{
    public class ScheduleXLAddin : ISpatialVUAddin
    {
        private ISpatialUIHost host;

        public static Application ExcelApp;
        private DevExpress.XtraBars.Docking.DockPanel _dockPanel;
        private ProjectList _projectList = new ProjectList();
        private BarCheckItem button;

        /// <summary>
        /// This id is stamped on the panel at creation, so a later Startup finds the existing panel
        /// and does not build a second one.
        /// </summary>
        private static Guid DockId = new Guid("6b1d3f0e-8c4a-4f27-9e55-1a2b7c9d4e60");

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);



        public string Name => "Schedule XL";
        public ISpatialUIHost Host => host;
        public ProjectList ProjectList => _projectList;

        /// <summary>
        /// Stores the list's string form under Name, the same key Load reads.
        /// </summary>
        public void Save()
        {
            Host.SceneManager.AddinPropertyBag[this.Name] = _projectList.ToString();
        }

        /// <summary>
        /// Clearing first means a missing or blank entry leaves an empty list, not the previous
        /// project's data.
        /// </summary>
        public void Load()
        {
            // Clear out and start fresh
            _projectList.Clear();

            if (Host.SceneManager.AddinPropertyBag.ContainsKey(this.Name))
            {
                var json = Host.SceneManager.AddinPropertyBag[this.Name];
                if (!string.IsNullOrWhiteSpace(json))
                {
                    _projectList.FromString(json);
                }
            }
        }

        public void ShutDown()
        {
            // Setting the field to null after removal makes a repeated ShutDown do nothing.
            if (_dockPanel is not null)
            {
                host.DockManager.RemovePanel(_dockPanel);
                _dockPanel = null;
            }
        }

        public bool Startup(ISpatialUIHost host)
        {
            this.host = host;

            var mutex = CreateMutex(IntPtr.Zero, false, "Schedule XL");

            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            // Create the panels
            _dockPanel = host.DockManager.Panels.FirstOrDefault(panel => panel.ID == DockId);

            // When the panel already exists, Load, the event hooks and the ribbon button are all
            // skipped, so button stays null in that case.
            if (_dockPanel is null)
            {
                Load();


                // Create the user control
                var uc = new UcSchedules
                {
                    Dock = DockStyle.Fill,
                    Addin = this
                };

                // Create schedular panel
                _dockPanel = host.DockManager.RootPanels.FirstOrDefault(panel => true).AddPanel();
                _dockPanel.Controls.Add(uc);
                _dockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
                _dockPanel.Text = "Schedule XL";

                // Add the custom header buttons
                var chIconSvgImage = SvgImage.FromResources("BrireLix.Spatial.ScheduleXL.Resources.Logo.svg",
                    this.GetType().Assembly);
                _dockPanel.CustomHeaderButtons.Add(new CustomHeaderButton("Help", false,
                    new CustomHeaderButtonImageOptions { SvgImage = chIconSvgImage, SvgImageSize = new Size(16, 16) })
                {
                    ToolTip = "Click to view user guide"
                });

                _dockPanel.CustomHeaderButtons.Add(new CustomHeaderButton("About", false,
                    new CustomHeaderButtonImageOptions { Image = ResourceImages.GetFirstButtonImage() })
                {
                    ToolTip = "Click to view application details"
                });

                _dockPanel.CustomHeaderButtons.Add(new CustomHeaderButton("Privacy", false,
                    new CustomHeaderButtonImageOptions {
                        Image =  ResourceImages.GetSecondButtonImage() })
                {
                    ToolTip = "Click to view privacy policy"
                });

                _dockPanel.CustomHeaderButtons.Add(new CustomHeaderButton("Excel", false,
                    new CustomHeaderButtonImageOptions { Image = ResourceImages.GetThirdButtonImage() })
                {
                    ToolTip = "Click to open Excel"
                });

                // Dispatches on the button caption, so each case string must match a caption added
                // above; a caption with no case does nothing.
                _dockPanel.CustomButtonClick += async (sender, e) =>
                {
                    switch (e.Button.Properties.Caption)
                    {
                        case "About":
                            uc.ShowAbout();
                            break;
                        case "Excel":
                            await uc.AddProjectAsync();
                            break;
                        case "Help":
                            await uc.RemoveProjectAsync();
                            break;
                        case "Privacy":
                            await uc.OpenProjectAsync();
                            break;
                    }
                };

                // Visibility is set before VisibilityChanged is hooked and before button exists;
                // hooking first would let this change reach PanelVisibleChanged while button is
                // still null.
                _dockPanel.Visibility = DockVisibility.Visible;
                // Synchronize ribbon button state with dock panel visibility
                _dockPanel.VisibilityChanged += PanelVisibleChanged;
                // Set the dock panel id so that we can find it later
                _dockPanel.ID = DockId;

                // Hook into the load so we can refresh the schedule panel
                host.SceneManager.OnProjectLoaded += SceneManager_OnProjectLoaded;

                // Create a ribbon item for the panel
                button = new BarCheckItem
                {
                    Caption = "Schedule XL",
                    ImageOptions = { Image = ResourceImages.GetCheckItemImage() }
                };

                // CheckedChanged drives the panel from the button, and PanelVisibleChanged drives
                // the button from the panel, so a change on either side shows up on the other.
                button.CheckedChanged += OnShowPanel;

                host.AddItemToRibbonPage("BrireLix", "Project Management", button);
            }

            return true;
        }

        /// <summary>
        /// Only names containing DocumentFormat.OpenXml are handled. The simple name before the
        /// first comma becomes a file beside this add-in's assembly: "DocumentFormat.OpenXml,
        /// Version=x, Culture=neutral" becomes DocumentFormat.OpenXml.dll. Any other name, or a
        /// file that is not there, returns null, so the load falls through to other resolvers.
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (args.Name.Contains("DocumentFormat.OpenXml"))
            {
                var path = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                var idx = args.Name.IndexOf(",");
                if (idx >= 0)
                    path = Path.Combine(path, args.Name.Substring(0, idx) + ".dll");
                else
                    path = Path.Combine(path, args.Name + ".dll");
                if (File.Exists(path))
                    return Assembly.LoadFrom(path);
            }

            return null;
        }

        /// <summary>
        /// Nothing is left for this second startup step, and it always reports success.
        /// </summary>
        public bool AllStartedUp(ISpatialUIHost host)
        {
            return true;
        }

        private void PanelVisibleChanged(object sender, VisibilityChangedEventArgs e)
        {
            button.Checked = _dockPanel.Visibility == DockVisibility.Visible;
        }

        private void SceneManager_OnProjectLoaded(object sender, EventArgs e)
        {
            Load();
        }

        private void OnShowPanel(object sender, ItemClickEventArgs e)
        {
            // The null-conditional call skips initialization when the host has no dock manager;
            // the panel's visibility then follows the new checked state.
            host.DockManager?.ForceInitialize();
            _dockPanel.Visibility = button.Checked ? DockVisibility.Visible : DockVisibility.Hidden;
        }

    }
}
