/*
 * Decides whether the workspace window may close and, on a clean close, persists its state.
 * Closing is blocked while HasPendingChanges is set. A dirty model needs a Yes to close. A clean
 * close saves tree, dock and ribbon layouts plus user settings, raises PendingRefreshHandler and
 * then stops the helper process. ResolveLayoutPath supplies the ribbon layout file path under
 * roaming application data.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using Veldevik.Syntax;
using Jint;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;
using BrireLix.QubeXL.Objects;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    public partial class frmQubeXLWorkSpace : DevExpress.XtraBars.Ribbon.RibbonForm, IUIUpdate, IStoryBoard, IViewState
    {
        private string ResolveLayoutPath()
        {
            string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "f40f6814-28c3-4084-8ce4-66d5e21343f4", "196baec2-7c86-434d-ae20-b83d971e7af7");
            // The directory is created first because SaveLayoutToXml writes a file into it and
            // would fail on a missing folder.
            if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);
            return Path.Combine(directory, "9451d1e7-e007-4098-87b5-a0874810b483");
        }

        private void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            if (HasPendingChanges)
            {
                // Cancelling keeps the form open, so the user can retry once the pending work is
                // done.
                e.Cancel = true;
                MessageBox.Show("Unable to close while model is loading.", "Close Workbook", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // When the model is dirty, closing proceeds only on Yes, and then layouts and settings
            // are left as they are while the helper process is stopped; only a clean close reaches
            // the save branch.
            if (model.Dirty)
            {
                // Both No and Cancel fall to the else branch, so only Yes lets the window close.
                if (MessageBox.Show("There are unsaved changes. Would you like to exit without saving?", "Close Workbook", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    e.Cancel = false;
                    if (ExternalProcess != null && !ExternalProcess.HasExited)
                    {
                        try
                        {
                            // The process can exit between the HasExited check and Kill, so any
                            // exception is swallowed to keep closing from failing.
                            ExternalProcess.Kill();
                        }
                        catch {}
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                // The registry keys are the current status and title texts, so the stored layout's
                // location changes whenever those texts change.
                treeList.SaveLayoutToRegistry(GetStatusText());
                dockManager.SaveLayoutToRegistry(GetTitleText());
                ribbonControl.SaveLayoutToXml(ResolveLayoutPath());

				Properties.Settings.Default.DefaultTreeDepth    = TreeDepth;
				// Only the Simplified command layout is recorded as minimized.
				Properties.Settings.Default.RibbonMinimized     = ribbonControl.CommandLayout == DevExpress.XtraBars.Ribbon.CommandLayout.Simplified;
				Properties.Settings.Default.DefaultSkin         = DevExpress.XtraEditors.WindowsFormsSettings.DefaultLookAndFeel.ActiveLookAndFeel.ActiveSkinName;
				Properties.Settings.Default.NumBackups          = model.numBackups;
				// A null edit value is stored as an empty string rather than throwing.
				Properties.Settings.Default.OdataBasePath       = ((object) OdataBasePathItem.EditValue)?.ToString() ?? string.Empty;

				// Without Save the assigned values last only for this session.
				Properties.Settings.Default.Save();

				// The model is passed as sender, and this runs only on a clean close.
				PendingRefreshHandler?.Invoke(model, EventArgs.Empty);

				if (ExternalProcess != null && !ExternalProcess.HasExited)
				{
					try
					{
						ExternalProcess.Kill();
					}
					catch {}
				}
            }
        }
    }

}
