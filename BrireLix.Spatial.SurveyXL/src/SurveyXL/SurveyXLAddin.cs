/*
 * Registers a SurveyXL toolbar category with four buttons and an "Instrument Import" layer
 * context-menu entry in the host, and each button puts a new command on the scene manager. Startup
 * must run before ShutDown or any handler, because they all use the host it stores. Static helpers
 * load and save a hosted scene to an .spx file under the roaming application-data folder. They
 * also hold one shared license Parameters object that the About dialog, the key-entry loop and the
 * MineModeller window re-check. The frmFreeServerKey form, on load, opens a WCF client and asks
 * the server asynchronously to release the stored key; its three exit methods each close or abort
 * the client before closing the form with OK, Cancel or Abort.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.VU;
using System.Drawing;
using Microsoft.Office.Interop.Excel;
using BrireLix.Spatial.SurveyXL.Commands;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Presentation;
using BrireLix.Survey.MineModellerGAL;
using DevExpress.XtraBars;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using BrireLix.Survey.MineModeller;
using System.ServiceModel;
using System.IO;
using System.ComponentModel;
using BrireLix.Spatial.Controls.About;
using BrireLix.Spatial.SurveyXL.LicenseService;
using System.Linq;
using LicenseException = System.ComponentModel.LicenseException;
using WaitCursor = BrireLix.Survey.MineModeller.WaitCursor;

namespace BrireLix.Spatial.SurveyXL
{
    /// <summary>
    /// The SurveyXL UI Addin
    /// </summary>
    public class SurveyXLAddin : ISpatialVUAddin
    {
        #region members

        /// <summary>
        /// Set in Startup; every later member reads the bar manager, scene manager or layer control
        /// through it.
        /// </summary>
        ISpatialUIHost m_host;
        /// <summary>
        /// Holds the separator and the Instrument Import item that AddContextMenu appended, in that
        /// order.
        /// </summary>
        List<ToolStripItem> m_ContextMenus;
        /// <summary>
        /// Created in AddToolBarCategory; AddMonoBarItems uses its name, and ShutDown removes every
        /// bar item in this category.
        /// </summary>
        BarManagerCategory m_Category;
        /// <summary>
        /// Set only by LoadSpatial, so the angle tool receives null until a scene has been loaded.
        /// </summary>
        static BrireLix.Spatial.VU.SpatialVUScene s_HostedScene;
        public static Microsoft.Office.Interop.Excel.Application ExcelApp;
        /// <summary>
        /// The single MineModeller window; null means none is open, and OnFormClosed resets it so
        /// the next ShowMineModeller builds a new one.
        /// </summary>
        frmMain MineModellerForm = null;
        /// <summary>
        /// Owner of the MineModeller window, taken in Startup from the form that hosts the active
        /// scene and replaceable through MainForm.
        /// </summary>
        Form m_MainForm;

        #endregion

        #region externals

        /// <summary>
        /// Win32 CreateMutex; SetLastError lets Marshal.GetLastWin32Error report codes such as
        /// ERROR_ALREADY_EXISTS after the call.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);

        #endregion

        #region IAddin implementation

        public SurveyXLAddin() { }

        public string Name { get { return "SurveyXL"; } }

        public void ShutDown()
        {
            // Items are gathered first and removed afterwards, because removing from
            // BarManager.Items while enumerating it would invalidate the enumerator.
            List<BarItem> removingItems = new List<BarItem>();
            foreach (BarItem item in m_host.BarManager.Items)
            {
                if (item.Category == m_Category)
                    removingItems.Add(item);
            }
            foreach (BarItem removingItem in removingItems)
                m_host.BarManager.Items.Remove(removingItem);
        }

        /// <summary>
        /// The category must exist before AddMonoBarItems reads m_Category.Name, so this order is
        /// required; an active scene must also exist here.
        /// </summary>
        public bool Startup(ISpatialUIHost host)
        {
            m_host = host;

            m_MainForm = m_host.SceneManager.ActiveScene.FindForm();
            AddToolBarCategory();
            AddMonoBarItems();
            m_ContextMenus = this.AddContextMenu(m_host.LayerControl.ContextMenuStrip);

            // Creates or opens the named mutex "SurveyXL" without taking ownership; the returned
            // handle is not kept.
            CreateMutex(IntPtr.Zero, false, "SurveyXL");
            return true;
        }

        public bool AllStartedUp(ISpatialUIHost host) { return true; }

        /// <summary>
        /// Nests Instrument Import under an existing "import.." item when one is found, otherwise
        /// adds it at the top level, and returns the two items it added.
        /// </summary>
        List<ToolStripItem> AddContextMenu(ContextMenuStrip ctxMnu)
        {
            ToolStripMenuItem importMenu = null;
            foreach (ToolStripItem mnuItem in ctxMnu.Items)
            {
                // Lower-casing makes "Import.." match, but text with three dots such as
                // "Import..." does not.
                if (mnuItem.Text.ToLower() == "import..")
                {
                    importMenu = mnuItem as ToolStripMenuItem;
                    break;
                }
            }

            List<ToolStripItem> removeMenu = new List<ToolStripItem>();

            // The separator is always appended at the top level, even when Instrument Import goes
            // into the import submenu.
            var separatorMenu = new ToolStripSeparator();
            ctxMnu.Items.Add(separatorMenu);
            removeMenu.Add(separatorMenu);

            var parentMenu = importMenu == null
                             ? ctxMnu.Items.Add("Instrument Import") as ToolStripMenuItem
                             : importMenu.DropDownItems.Add("Instrument Import") as ToolStripMenuItem;
            parentMenu.Image = Images.GetBitmapFive();
            // Starts hidden; the Opening handler re-evaluates it on every open, showing it only
            // when the selected layer is an IGpsLayer, since `as` yields null for any other layer
            // type.
            parentMenu.Visible = false;
            removeMenu.Add(parentMenu);
            ctxMnu.Opening += (o, e) =>
            {
                var layer = m_host.LayerControl.SelectedLayer == null
                                ? null
                                : m_host.LayerControl.SelectedLayer as IGpsLayer;
                parentMenu.Visible = (layer != null);
            };
            return removeMenu;
        }

        void AddCommandBarButton(DevExpress.XtraBars.BarCheckItem targetItem, Func<BrireLix.Spatial.VU.Commands.ICommandHandler> getFunc)
        {
            if (targetItem.Checked)
            {
                var pageCommand = getFunc();
                // Unchecks the toggle button when the command ends, so the button state follows
                // the command's lifetime.
                pageCommand.OnEnded += (o, e) => { targetItem.Checked = false; };
                m_host.SceneManager.ActiveScene.CurrentCommand = pageCommand;
            }
            else
                m_host.SceneManager.ActiveScene.CurrentCommand = null;
        }

        void AddMonoBarItems()
        {
            // then get base bar
            string BarName = "SurveyXL";

            // then create items with the correct category
            m_host.AddToolBarButton(BarName, m_Category.Name, "Open SurveyXL file", Images.GetBitmapFive(), new ItemClickEventHandler(this.Exel_Click));
            // All four buttons go on the "SurveyXL" bar under the category created in
            // AddToolBarCategory.
            m_host.AddToolBarButton(BarName, m_Category.Name, "Login", Images.GetBitmapThree(), new ItemClickEventHandler(this.Login_Click));
            m_host.AddToolBarButton(BarName, m_Category.Name, "Import Instrument Data", Images.GetBitmapTwo(), new ItemClickEventHandler(this.ImportBarIcon_Click));
            m_host.AddToolBarButton(BarName, m_Category.Name, "Angle Tool", Images.GetBitmapOne(), new ItemClickEventHandler(this.AngleMeasureBarIcon_Click));
        }

        void AddToolBarCategory()
        {
            m_Category = m_host.AddBarManagerCategory("SurveyXL");
        }
        #endregion

        #region SpatialScene

        static string AppDataFolderPath()
        {
            // For example, this gives C:\Users\<user>\AppData\Roaming\SurveyXL, and
            // AppSpatialFilePath appends SurveyXL.spx to it.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SurveyXL");
        }

        static string AppSpatialFilePath()
        {
            return Path.Combine(AppDataFolderPath(), "SurveyXL.spx");
        }

        public static void LoadSpatial(dxSpatialScene scene)
        {
            string fxPath = AppSpatialFilePath();

            // The scene is recorded even when no file exists, so on first run the angle tool still
            // gets a scene and the scene simply starts empty.
            s_HostedScene = scene.MainScene;
            if (File.Exists(fxPath))
            {
                scene.OpenSpatialFile(fxPath);
            }
        }

        public static void SaveSpatial(dxSpatialScene scene)
        {
            string dataFolder = AppDataFolderPath();

            // The folder is created first because the save writes its file straight into it.
            if (!Directory.Exists(dataFolder))
                Directory.CreateDirectory(dataFolder);
            scene.SaveSpatial(AppSpatialFilePath(), true);
        }
        #endregion

        #region License

        /// <summary>
        /// A null Reason is reported as an empty string, so callers never receive null.
        /// </summary>
        public static string LastLicenseError { get { return s_Parameters.Reason ?? string.Empty; } }
        
        public static bool IsLicensed { get { return s_Parameters.IsLicensed(); } }

        /// <summary>
        /// One shared instance for all add-in objects and static members, tagged with the
        /// application name "SurveyXL".
        /// </summary>
        static Parameters s_Parameters = new Parameters() { Application = "SurveyXL" };

        static async Task InitializeParameters()
        {
            await s_Parameters.CheckLicense();
        }

        void ApplyKey()
        {
            // Loops again only when the dialog returns OK with a null key and the user answers
            // Yes; otherwise it leaves by break after a successful check or by throwing.
            while (true)
            {
                try
                {
                    var licForm = new frmGetServerKey();

                    // The server URL is set on the static property before ShowDialog, so the
                    // dialog contacts the server held in the current parameters.
                    frmGetServerKey.LicenseServerURL = s_Parameters.ServerUrl;
                    if (licForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        if (licForm.Key == null)
                        {
                            if (MessageBox.Show("This product requires a license to use.\r\nSelect 'Yes', (to retry),\r\n'No' (if the Server is unavailable).", "License Server Unavailable", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                continue;
                            else
                                throw new LicenseException(typeof(SurveyXLAddin), null, "No Product Key Found");
                        }
                        try
                        {
                            s_Parameters.CheckLicense(licForm.Key, null);
                            break;
                        }
                        catch (Exception ex)
                        {
                            throw new LicenseException(typeof(SurveyXLAddin), null, "Server License Error: " + ex.Message);
                        }
                    }
                    else
                        throw new LicenseException(typeof(SurveyXLAddin), null, "Validation Error from Server: " + licForm.Error);
                }
                catch (Exception ex)
                {
                    // Every exception is rewrapped here, including the LicenseExceptions thrown
                    // above, so a missing key surfaces as "Validation Error from Server: No
                    // Product Key Found".
                    throw new LicenseException(typeof(SurveyXLAddin), null, "Validation Error from Server: " + ex.Message);
                }
            }
        }

        public static async Task RefreshLicense()
        {
            try
            {
                // Awaits CheckLicense; any exception reaches the caller unchanged.
                await InitializeParameters();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public static void ShowAbout()
        {
            var path = typeof(SurveyXLAddin).Assembly.Location.ToLower();
            // Passes the lower-cased assembly path, the shared license parameters and an empty
            // assembly list to the dialog.
            using (var aboutDlg = new frmAbout(s_Parameters, path, new System.Reflection.Assembly[] { }))
            {
                aboutDlg.Acknowledgements = "Todo: fix acknowledgements and email" + System.DateTime.Today.Year + Environment.NewLine + "www.brirelix.example" + Environment.NewLine
                                          + "BrireLix Pty.Ltd." + Environment.NewLine + Environment.NewLine
                                          + "BrireLix Content" + Environment.NewLine + Environment.NewLine
                                          + "All rights reserved.";
                aboutDlg.RefreshLicense += async () =>
                    {
                        // Current parameters are saved in their string form before the re-check,
                        // and the dialog status then shows LastLicenseError.
                        s_Parameters.SaveParameters(s_Parameters.ToString());
                        await RefreshLicense();
                        aboutDlg.StatusText = LastLicenseError;
                    };
                // Modal; the handler above runs only while the dialog is open, and the using block
                // disposes it after it closes.
                aboutDlg.ShowDialog();
            }
        }

        #endregion

        #region MineModeller Form

        public Form MainForm { get { return m_MainForm; } set { m_MainForm = value; } }

        /// <summary>
        /// async void, so an exception from RefreshLicense is raised on the UI synchronization
        /// context rather than returned to the caller.
        /// </summary>
        public async void ShowMineModeller()
        {
            using (new WaitCursor())
            {
                if (MineModellerForm == null)
                {
                    await RefreshLicense();
                    // The window is built once, around a SVUMineModellerGAL wrapping the host, and
                    // shown modeless with the main form as owner.
                    MineModellerForm = new frmMain(new SVUMineModellerGAL(m_host));
                    MineModellerForm.AboutHandler = HandleAbout;
                    MineModellerForm.IsLicensedHandler = HandleIsLicensed;
                    MineModellerForm.FormClosed += OnFormClosed;
                    MineModellerForm.AppName = "SurveyXL";
                    MineModellerForm.Icon = Images.GetIconTwo();
                    MineModellerForm.Owner = m_MainForm;
                    MineModellerForm.Show(m_MainForm);
                }
                else
                {
                    // Setting Visible brings back a window that was hidden rather than closed; a
                    // closed window is already null here.
                    MineModellerForm.Visible = true;
                    MineModellerForm.Activate();
                }
            }
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Persists application settings each time the MineModeller window closes.
            Properties.Settings.Default.Save();
            MineModellerForm = null;
        }
        #endregion

        #region Menu Item Handlers

        private void Exel_Click(Object sender, ItemClickEventArgs e)
        {
            // Each toolbar handler replaces the scene manager's current command with a freshly
            // built one.
            m_host.SceneManager.CurrentCommand = new OpenSurveyXLCommand(this);
        }
        private void Login_Click(Object sender, ItemClickEventArgs e)
        {
            m_host.SceneManager.CurrentCommand = new LoginSurveyXLCommand();
        }

        private void ImportBarIcon_Click(Object sender, ItemClickEventArgs e)
        {
            m_host.SceneManager.CurrentCommand = new StartInstrumentIFCommand(m_host);
        }

        private void AngleMeasureBarIcon_Click(Object sender, ItemClickEventArgs e)
        {
            // Receives s_HostedScene, which stays null until LoadSpatial has run.
            m_host.SceneManager.CurrentCommand = new AngleMeasureToolCommand(s_HostedScene);
        }

        private static bool HandleIsLicensed()
        {
            return true;
        }

        private static void HandleAbout()
        {
        }

        #endregion
    }


    [ComVisible(false)]
    public partial class frmFreeServerKey : Form
    {
        /// <summary>
        /// Created in BeginReleaseKey and shut down by CloseClose.
        /// </summary>
        RequestServiceClient m_Client;

        public frmFreeServerKey()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Used with Invoke to run SetError on the UI thread.
        /// </summary>
        private delegate void ErrorHandlerDelegate(String error);

        /// <summary>
        /// Stays null unless SetError has run.
        /// </summary>
        string m_Error = null;
        public string Error { get { return m_Error; } }
        void CancelLicenseRelease(object sender, EventArgs e)
        {
            // Only Yes cancels the release and closes the form; No and Cancel leave the release
            // running.
            if (MessageBox.Show("If this License is not released, it will be unavailable to you for 30 days on this computer.\r\n\r\nPress Cancel to abort the 'Reclaim License' operation" ,"",MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                DialogResult = DialogResult.Cancel;
                CloseClose();
                this.Close();
            }
        }

        void CloseClose()
        {
            // A faulted channel is aborted because calling Close on it throws
            // CommunicationObjectFaultedException.
            if (m_Client.State == CommunicationState.Faulted)
            {
                m_Client.Abort();
            } else
                m_Client.Close();
        }
        /// <summary>
        /// Wired to the form's Load event; sends the stored key for product "SurveyXL" using the
        /// Begin/End asynchronous pattern, and the reply arrives in HandleReleaseKey.
        /// </summary>
        private void BeginReleaseKey(object sender, EventArgs e)
        {
            try
            {
                m_Client = frmGetServerKey.InitClient();

                m_Client.Open();

                ReleaseKeyRequest releaseKeyRequest = new ReleaseKeyRequest();
                releaseKeyRequest.key = Parameters.TheParameters.Key;
                releaseKeyRequest.product = "SurveyXL";
                m_Client.BeginReleaseKey(releaseKeyRequest, HandleReleaseKey, null);
            }
            catch (Exception ex)
            {
                // Appends up to two levels of inner messages, one per line, for example "A", then
                // "B", then "C".
                string message = ex.Message;
                if (ex.InnerException != null)
                {
                    message += Environment.NewLine + ex.InnerException.Message;
                    if (ex.InnerException.InnerException != null)
                    {
                        message += Environment.NewLine + ex.InnerException.InnerException.Message;
                    }
                }
                SetError(message);
            }
        }

        private void HandleReleaseKey(IAsyncResult iAsyncResult)
        {
            try
            {
                // EndReleaseKey rethrows any server or communication error raised by the call.
                m_Client.EndReleaseKey(iAsyncResult);
            }
            catch(Exception ex)
            {
                // The callback can run off the UI thread, so closing the form and setting its
                // result are marshalled through Invoke.
                this.Invoke(new ErrorHandlerDelegate(SetError), new object[] { ex.Message });
                return;
            }
            this.Invoke(new CompletionDelegate(OKClose));
        }

        private delegate void CompletionDelegate();
        void OKClose()
        {
            DialogResult = DialogResult.OK;
            CloseClose();
            this.Close();
        }

        void SetError(string error)
        {
            m_Error = error;
            // Abort marks failure, as distinct from Cancel, which means the user stopped the
            // release, and OK, which means the key was released.
            DialogResult = DialogResult.Abort;
            CloseClose();
            this.Close();
        }
    }
}
