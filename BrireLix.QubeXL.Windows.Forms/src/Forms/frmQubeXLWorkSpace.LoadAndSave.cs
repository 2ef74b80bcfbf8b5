/*
 * Registers the two model file extensions under the current user's registry classes, loads saved
 * UI layout and license state when the workspace form opens, and saves the model with the current
 * editor text. The shell association code only writes registry values that differ, and notifies
 * the shell once if any did. The Host class gives other code access to the workspace's update,
 * logging and message calls. The small structs and classes at the end hold a single piece of
 * context, and two of them offer predicates over dashboards and tree nodes.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using BrireLix.QubeXL.Objects;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTreeList.Nodes;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
	public partial class frmQubeXLWorkSpace : RibbonForm, IUIUpdate, IStoryBoard, IViewState
	{
		public class FileAssociation
		{
			
			public string Extension { get; set; }

	
			public string ProgId { get; set; }

		
			public string FileTypeDescription { get; set; }

		
			public string ExecutableFilePath { get; set; }
		}

		public class FileAssociations
		{
			[System.Runtime.InteropServices.DllImport("Shell32.dll")]
			private static extern int SHChangeNotify(int eventId, int flags, IntPtr item, IntPtr item2);

			
			public static void EnsureAssociationsSet()
			{
				var filePath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
				EnsureAssociationsSet(
					new FileAssociation
					{
						Extension = ".qubexl",
						ProgId = "QubeModel",
						FileTypeDescription = "QubeModel",
						ExecutableFilePath = filePath
					});
				EnsureAssociationsSet(
					new FileAssociation
					{
						Extension = ".qrys",
						ProgId = "QubeXL.Model",
						FileTypeDescription = "QubeXL.Model",
						ExecutableFilePath = filePath
					});
			}

			
			/// <summary>
			/// Uses |= rather than ||, so every association is written even after an earlier one
			/// has already reported a change; the shell notification then fires at most once per
			/// call.
			/// </summary>
			public static void EnsureAssociationsSet(
				params FileAssociation[] associations)
			{
				var madeChanges = false;
				foreach (var association in associations)
				    madeChanges |= SetAssociation(
						association.Extension,
						association.ProgId,
						association.FileTypeDescription,
						association.ExecutableFilePath);

				if (madeChanges)
					SHChangeNotify(0x08000000, 0x1000, IntPtr.Zero, IntPtr.Zero);
			}

			
			/// <summary>
			/// Writes three default values: extension to ProgId, ProgId to description, and
			/// ProgId's open command. The command quotes the executable path and the %1
			/// placeholder, so paths with spaces survive.
			/// </summary>
			public static bool SetAssociation(string extension, string progId, string fileTypeDescription, string applicationFilePath)
			{
				var madeChanges = false;
				madeChanges |= SetRegistryDefault(@"Software\Classes\" + extension, progId);
				madeChanges |= SetRegistryDefault(@"Software\Classes\" + progId, fileTypeDescription);
				madeChanges |= SetRegistryDefault(@"Software\Classes\" + progId + @"\shell\open\command", "\"" + applicationFilePath + "\" \"%1\"");
				return madeChanges;
			}

			/// <summary>
			/// Opens or creates the key under HKEY_CURRENT_USER and writes only when the current
			/// default value differs. For example, if ".qubexl" already holds "QubeModel", nothing
			/// is written and false is returned.
			/// </summary>
			private static bool SetRegistryDefault(string keyPath, string value)
			{
				using (var key = Registry.CurrentUser.CreateSubKey(keyPath))
				{
					if (key.GetValue(null) as string != value)
					{
						key.SetValue(null, value);
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Exposes a narrow set of workspace operations to callers holding only this object; each
		/// call forwards to the wrapped form.
		/// </summary>
		public class Host
		{
			private frmQubeXLWorkSpace workspace;

			public Host(frmQubeXLWorkSpace ws)
			{
				workspace = ws;
			}

			public void BeginUpdateData()
			{
				workspace.BeginUpdateData();
			}

			public void EndUpdateData()
			{
				workspace.EndUpdateData();
			}

			public void LogProgress(string text)
			{
				workspace.LogProgress(text);
			}

			public void LogResults(object res)
			{
				workspace.LogResults(res);
			}

			/// <summary>
			/// Returns true only when the user picks Yes; closing the box counts as No.
			/// </summary>
			public bool WarningMessage(string title, string text)
			{
				return MessageBox.Show(text, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
			}
			
			public void InformationMessage(string title, string text)
			{
				MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			public void StatusMessage(string text)
			{
				workspace.AppendLogLine(text, 0);
			}
		}

#pragma warning disable 1998
        private async void frmQubeXLWorkSpace_Load(object sender, EventArgs e)
        {
            // Check to see if we want to reset the layout...
            if (Control.ModifierKeys != Keys.Shift)
            {
                if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.DefaultSkin))
                {
                    DevExpress.XtraEditors.WindowsFormsSettings.DefaultLookAndFeel.SetSkinStyle(Properties.Settings.Default.DefaultSkin);
                }

                dockManager.ForceInitialize();
                // The dock layout registry key is taken from GetTitleText, and the tree layout key
                // from GetStatusText.
                dockManager.RestoreLayoutFromRegistry(GetTitleText());

                treeList.RestoreLayoutFromRegistry(GetStatusText());
                
                if (File.Exists(ResolveLayoutPath()))
                {
                    try
                    {
                        ribbonControl.RestoreLayoutFromXml(ResolveLayoutPath());
                    }
                    catch
                    {
                        
                    }
                }

                ribbonControl.CommandLayout = Properties.Settings.Default.RibbonMinimized ? CommandLayout.Simplified : CommandLayout.Classic;
            }

            TreeDepth = Properties.Settings.Default.DefaultTreeDepth;

            DarkSkinItem.Checked = TreePanel.Visibility != DockVisibility.Hidden;
            HighlightItem.Checked = ScriptPanel.Visibility != DockVisibility.Hidden;

            ShowLineNumbersItem.Checked = DiagramPanel.Visibility != DockVisibility.Hidden;
            AutoCompleteItem.Checked = GridPanel.Visibility != DockVisibility.Hidden;
            WordWrapItem.Checked = LogPanel.Visibility != DockVisibility.Hidden;
            WrapLinesItem.Checked = EditorPanel.Visibility != DockVisibility.Hidden;
            
            // Both license checks finish, one after the other, before UpdateLicenseState reads
            // their results.
            await BrireLix.QubeXL.Objects.Model.TheParameters.CheckLicense();
            await BrireLix.Spatial.Parameters.TheParameters.CheckLicense();

            UpdateLicenseState();
            
            if (Args != null && Args.Length > 0)
                LoadFileAsync(Args[0]);
            
            // Runs on every load; SetRegistryDefault leaves matching values alone, so repeat loads
            // normally write nothing.
            FileAssociations.EnsureAssociationsSet();
        }

        /// <summary>
        /// Returns false after showing the exception text; the bars are re-enabled in every case by
        /// the finally block.
        /// </summary>
        private async Task<bool> SaveDataFile()
        {
            bool success = true;
            
            try
            {
                HasPendingChanges = true;
                SetBarsEnabled(false);

                AppendLogLine("Saving " + model.FileName + ".", 0);
                SaveData();

                // The scratchpad and both script editors are flushed into the model before
                // SaveFileAsync, so the file holds their current text.
                frmScratchpad.GetActiveForm()?.Save();
                model.ScriptCode = MainScriptEditor.Text;
                model.ActionScriptCode = SideScriptEditor.Text;
                await model.SaveFileAsync();

                // Reached only when the save did not throw, so the caption shows the new file name
                // only after success.
                ribbonControl.ApplicationDocumentCaption = Path.GetFileName(model.FileName);

                AppendLogLine("Saved " + model.FileName, 0);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error trying to SaveData() --> " + FormatExceptionMessages(e));
                success = false;
            }
            finally
            {
                HasPendingChanges = false;
                SetBarsEnabled(true);
            }

            return success;
        }

#pragma warning restore 1998

		struct DocumentName
		{
			public string Path;
		}

		struct ClipboardImportSettings
		{
			public string Name;
			public int Start;
			public string Value;
			public int Length;
			public int Kind;
		}

		struct NodeListContext
		{
			public TreeListNode Node;
		}

		struct KeyContext
		{
			public string Text;
		}

		private sealed class DashboardFilter
		{
		    public BrireLix.QubeXL.Objects.Dashboard Dashboard;

		    /// <summary>
		    /// True when the owning collection of dashboards does not already contain the given
		    /// name.
		    /// </summary>
		    internal bool IsNewDashboardName(string name) => !Dashboard.Parent.Dashboards.Contains(name);
		}
		
		private sealed class AlModelContext
		{
			public frmQubeXLWorkSpace Workspace;

			public Table Table;

			/// <summary>
			/// The cast to object makes == compare references, so the node matches only when it
			/// holds this exact Table instance.
			/// </summary>
			internal bool MatchesTable(TreeListNode n) => n.GetValue(Workspace.dataColumn) == (object)Table;

			/// <summary>
			/// Same reference test, against the table's ALModels object instead of the table
			/// itself.
			/// </summary>
			internal bool MatchesAllModels(TreeListNode n) => n.GetValue(Workspace.dataColumn) == (object)Table.ALModels;
		}
	}
}
