/*
 * Hosts the ribbon, menus and toolbar of the main user control and turns each click into a call on
 * the embedded main control. Almost every action first asks IsLicensed, which defers to a handler
 * the host supplies, and then brackets the work between the StartUsageTracking and
 * StopUsageTracking callbacks. Start-up is split in two: Load restores layouts at once, and a
 * one-shot timer loads metadata and picks the current peg group a second later. The settings
 * dialog can change the data source, which triggers the same reload and also clears the cache.
 * Ribbon minimised state is read from application settings in the constructor and written back by
 * SaveSettings.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

using BrireLix.Survey.MineModellerDAL;

using BrireLix.Survey.MineModeller.Properties;

namespace BrireLix.Survey.MineModeller
{
	public partial class ucMainForm : UserControl
	{
		/// <summary>
		/// Holds at most one mesh boolean window; it is reset to null when that window closes, so
		/// the next check creates a fresh one.
		/// </summary>
		private Forms.frmMeshBoolean mMeshBoolean;
		/// <summary>
		/// The default title, pushed to the main control and the window text through the AppName
		/// setter.
		/// </summary>
		private string mAppName = "Mine Modeller";
		/// <summary>
		/// Used only as a one-shot delay: it is started on Load and stopped on its first tick.
		/// </summary>
		private Timer mInstrumentTimer = new Timer();

		#region CTOR. and Controls / Events
			public ucMainForm ( BrireLix.Survey.MineModellerGAL.IGraphics graphics )
			{
				// Must run first, because the AppName setter below writes to cMainControl, which
				// only exists after InitializeComponent.
				InitializeComponent();
				AppName = mAppName;
				this.UpdateTitle();
				cMainControl.Graphics = graphics;
				// Restores the ribbon's collapsed state saved by SaveSettings in an earlier
				// session.
				ucRibbonControl.Minimized = Settings.Default.RibbonMinimised;
			}


			public string AppName
			{
				get { return mAppName ; }
				// Keeps the main control's AppName and the window text in step with this field;
				// HelpContents and the message box captions also read it.
				set
				{
					mAppName = value;
					cMainControl.AppName = mAppName;
					this.UpdateTitle();
				}
			}


			private void UpdateTitle ()
			{
				// The title is the app name followed by " - v" and the full four-part version of
				// the assembly that contains this control.
				this.Text = mAppName + " - v" + this.GetType().Assembly.GetName().Version.ToString();
			}


			private void ucMainForm_Load ( object sender, EventArgs e )
			{
				//	we start the timer to give the main ucMainForm a bit of time to sort itself.
				mInstrumentTimer.Interval = 1000;
				// The first tick comes one interval after Start, so subscribing on the next line
				// still catches it.
				mInstrumentTimer.Start ();
				mInstrumentTimer.Tick += new EventHandler( InstrumentTimer_Tick );
				// Runs immediately, before the deferred metadata load in the timer tick.
				cMainControl.RestoreLayouts ();
			}


			private void InstrumentTimer_Tick ( object sender, EventArgs e )
			{
				// Stopping first makes this a one-shot, so metadata is loaded only once per Load.
				mInstrumentTimer.Stop ();
				// InitialiseGroup reads the peg group rows that ReloadMetaData fills, so this
				// order must hold.
				this.ReloadMetaData ();
				this.InitialiseGroup ();
			}


			public void CloseForm ()
			{
				cMainControl.ClearData ();
			}


			public bool DataDirty ()
			{
				return cMainControl.DataDirty ();
			}


			public void SaveLayouts ()
			{
				cMainControl.SaveLayouts ();
				// Persists the ribbon state along with the layouts, so a host that calls this on
				// shutdown keeps both.
				this.SaveSettings ();
			}
			#endregion


		#region Click handlers

			private void TsmHelpAbout_Click ( object sender, EventArgs e )
			{
				this.HelpAbout ();
			}

			private void TsmJoin_Click ( object sender, EventArgs e )
			{
				Join ();
			}

			private void TsmCutAndFill_Click ( object sender, EventArgs e )
			{
				CutAndFill ();
			}

			private void TsmExit_Click ( object sender, EventArgs e )
			{
				ExitApplication ();
			}

			private void TsmTraverse_Click ( object sender, EventArgs e )
			{
				Traverse ();
			}

			private void TsmBreakdown_Click ( object sender, EventArgs e )
			{
				BreakdownNotAvailable ();
			}

			private void BtnBreakdown_Click ( object sender, EventArgs e )
			{
				BreakdownNotAvailable ();
			}

			private void TsmSingleButton_Click ( object sender, EventArgs e )
			{
				SingleButtonSetup ();
			}

			private void TsmOptions_Click ( object sender, EventArgs e )
			{
				// Options and Check only run the licence check, between tracking calls; the result
				// is discarded.
				StartUsageTracking?.Invoke("Options");
				CheckLicence ();
				StopUsageTracking?.Invoke("Options");
			}

			private void BtnCheck_Click ( object sender, EventArgs e )
			{
				StartUsageTracking?.Invoke("Check");
				CheckLicence ();
				StopUsageTracking?.Invoke("Check");
			}

			private void TsmHelpContents_Click ( object sender, EventArgs e )
			{
				StartUsageTracking?.Invoke("Help");
				this.HelpContents ();
				StopUsageTracking?.Invoke("Help");
			}

			private void TsmPolar_Click ( object sender, EventArgs e )
			{
				Polar ();
			}

			private void BtnTraverse_Click ( object sender, EventArgs e )
			{
				Traverse ();
			}

			private void TsmOffsets_Click ( object sender, EventArgs e )
			{
				Offsets ();
			}

			private void BtnOffsets_Click ( object sender, EventArgs e )
			{
				Offsets ();
			}

			private void TsmSettings_Click ( object sender, EventArgs e )
			{
				ShowSettings ();
			}

			private void TsmDoubleSetup_Click ( object sender, EventArgs e )
			{
				DoubleSetup ();
			}

			private void TsmDoubleButton_Click ( object sender, EventArgs e )
			{
				DoubleButton ();
			}

			private void TsmHistory_Click ( object sender, EventArgs e )
			{
				HistoryNotAvailable ();
			}

			private void BtnMakeLine_Click ( object sender, EventArgs e )
			{
				this.MakeLine ( true );
			}

			private void BtnMakePolygon_Click ( object sender, EventArgs e )
			{
				this.MakeLine ( false );
			}

			private void TsmEditPegs_Click ( object sender, EventArgs e )
			{
				EditPegs ();
			}

			private void BtnMakePillars_Click ( object sender, EventArgs e )
			{
				MakePillarsFromGrid ();
			}

			private void TsmCreateSurfaceFromStrings_Click ( object sender, EventArgs e )
			{
				CreateSurfaceFromStrings ();
			}

			private void TsmCreateSurface_Click ( object sender, EventArgs e )
			{
				CreateSurface ();
			}

			private void TsmContours_Click ( object sender, EventArgs e )
			{
				Contours ();
			}

			private void TsmMeasure_Click ( object sender, EventArgs e )
			{
				Measure ();
			}

			private void TsmTransferFileImport_Click ( object sender, EventArgs e )
			{
				ImportFile ();
			}

			private void TsmTransferFileExport_Click ( object sender, EventArgs e )
			{
				ExportFile ();
			}

			private void TsmTransferInstrumentImport_Click ( object sender, EventArgs e )
			{
				ImportInstrument ();
			}

			private void TsmTransferInstrumentExport_Click ( object sender, EventArgs e )
			{
				ExportInstrument ();
			}

			private void TsmSetOut_Click ( object sender, EventArgs e )
			{
				SetOut ();
			}

			private void BtnOfflineMining_Click ( object sender, EventArgs e )
			{
				OfflineMining ();
			}

			private void BtnMeasure_Click ( object sender, EventArgs e )
			{
				// Same steps as Measure, written inline: licence gate, then tracking around
				// HandleMeasure.
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("Measure");
				cMainControl.HandleMeasure ();
				StopUsageTracking?.Invoke("Measure");
			}

			private void TsmImportCSV_Click ( object sender, EventArgs e )
			{
				// The File-menu import items track usage but do not check the licence, unlike most
				// actions here.
				StartUsageTracking?.Invoke("ImportCSV");
				cMainControl.HandleImportPointsCSV ();
				StopUsageTracking?.Invoke("ImportCSV");
			}

			private void TsmImportXYZ_Click ( object sender, EventArgs e )
			{
				StartUsageTracking?.Invoke("ImportXYZ");
				cMainControl.HandleImportXYZ ();
				StopUsageTracking?.Invoke("ImportXYZ");
			}

			private void TsmImportInstrument_Click ( object sender, EventArgs e )
			{
				StartUsageTracking?.Invoke("ImportFromInstrument");
				cMainControl.HandleImportPointsFromInstrument ();
				StopUsageTracking?.Invoke("ImportFromInstrument");
			}

			private void TsmImportGis_Click ( object sender, EventArgs e )
			{
				StartUsageTracking?.Invoke("ImportGis");
				cMainControl.HandleImportGis ();
				StopUsageTracking?.Invoke("ImportGis");
			}

			private void TsmImportDxf_Click ( object sender, EventArgs e )
			{
				StartUsageTracking?.Invoke("ImportDxf");
				cMainControl.HandleImportDxf ();
				StopUsageTracking?.Invoke("ImportDxf");
			}

			private void TsmImportLandXml_Click ( object sender, EventArgs e )
			{
				StartUsageTracking?.Invoke("ImportLandXml");
				cMainControl.HandleImportLandXml ();
				StopUsageTracking?.Invoke("ImportLandXml");
			}

			private void TsmImportOther_Click ( object sender, EventArgs e )
			{
			}

			private void TsmPlotGrid_Click ( object sender, EventArgs e )
			{
				PlotGridParameters ();
			}

			private void BtnPrint_Click ( object sender, EventArgs e )
			{
				Print ();
			}

			private void TsmPrint_Click ( object sender, EventArgs e )
			{
				Print ();
			}

			private void ShowProfiles_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				Profiles ();
			}

			private void BtnSettings_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				ShowSettings ();
			}

			private void BtnPrintItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				Print ();
			}

			private void BtnExit_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				ExitApplication ();
			}

			private void BtnEditPegs_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				EditPegs ();
			}

			private void BtnDoubleSetup_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				DoubleSetup ();
			}

			private void BtnDoubleButton_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				DoubleButton ();
			}

			private void BtnFreeStation_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				FreeStation ();
			}

			private void BtnHistory_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				HistoryNotAvailable ();
			}

			private void BtnSingleButton_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				SingleButtonSetup ();
			}

			private void BtnPolar_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				Polar ();
			}

			private void BtnLineSetup_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				LineSetup ();
			}

			private void BtnImportCSV_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				// The ribbon import buttons call the main control directly, with no licence check
				// and no usage tracking.
				cMainControl.HandleImportPointsCSV ();
			}

			private void BtnImportXYZ_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				cMainControl.HandleImportXYZ ();
			}

			private void BtnImportInstrument_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				cMainControl.HandleImportPointsFromInstrument ();
			}

			private void BtnImportGis_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				cMainControl.HandleImportGis ();
			}

			private void BtnImportDxf_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				cMainControl.HandleImportDxf ();
			}

			private void BtnImportLandXml_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				cMainControl.HandleImportLandXml ();
			}

			private void BtnImportGps_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				cMainControl.HandleImportGps ();
			}

			private void BtnTraverseItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				Traverse ();
			}

			private void BtnTapeOffsetting_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				TapeOffsetting ();
			}

			private void BtnOffsetsItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				Offsets ();
			}

			private void BtnBreakdownItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				BreakdownNotAvailable ();
			}

			private void BtnJoinItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				Join ();
			}

			private void BtnMeasureItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				Measure ();
			}

			private void BtnSetOutItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				SetOut ();
			}

			private void BtnCreateSurfaceItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				CreateSurface ();
			}

			private void BtnCreateSurfaceFromStringsItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				CreateSurfaceFromStrings ();
			}

			private void BtnContoursItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				Contours ();
			}

			private void BtnCutAndFillItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				CutAndFill ();
			}

			private void ChkMeshBoolean_CheckedChanged ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				// This handler fires on every checked-state change, both on and off, and
				// MeshBoolean reads ChkMeshBoolean.Checked to decide which way to go.
				MeshBoolean ();
			}

			private void BtnTransferFileImport_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				ImportFile ();
			}

			private void BtnTransferFileExport_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				ExportFile ();
			}

			private void BtnTransferInstrumentImport_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				ImportInstrument ();
			}

			private void BtnTransferInstrumentExport_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				ExportInstrument ();
			}

			private void BtnPlotGrid_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				PlotGridParameters ();
			}

			private void BtnOfflineMiningItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				OfflineMining ();
			}

			private void BtnCheckItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				CheckLicence ();
			}

			private void BtnMakeLineItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				this.MakeLine ( true );
			}

			private void BtnMakePolygonItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				this.MakeLine ( false );
			}

			private void BtnMakePillarsItem_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				MakePillarsFromGrid ();
			}

			private void BtnAnnotate_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				AnnotateItems ();
			}

			private void BtnHelpContents_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				HelpContents ();
			}

			private void BtnHelpAbout_ItemClick ( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
			{
				HelpAbout ();
			}

			private void MeshBoolean_FormClosed ( object sender, FormClosedEventArgs e )
			{
				// Clearing the field before unchecking matters: unchecking raises CheckedChanged,
				// which re-enters MeshBoolean, and there it finds no window left to close.
				mMeshBoolean = null;
				ChkMeshBoolean.Checked = false;
			}

		#endregion


		#region Handlers

		/// <summary>
		/// Public callbacks the host assigns; a null tracking callback is skipped through ?.Invoke,
		/// while a null licence handler counts as unlicensed.
		/// </summary>
		public System.Action AboutHandler;
		public System.Func<bool> IsLicensedHandler;
		public System.Action<string> StartUsageTracking;
		public System.Action<string> StopUsageTracking;

		/// <summary>
		/// Every gated action depends on this: with no IsLicensedHandler set, the user sees a
		/// prompt and the action does nothing.
		/// </summary>
		public bool IsLicensed()
		{
			if ( IsLicensedHandler != null )
				return IsLicensedHandler();
			else
			{
                MessageBox.Show("Please license this product to use");
                return false;
			}
		}


		public void SaveSettings ()
		{
			// Reads the live ribbon state so the constructor can restore it on the next start.
			Settings.Default.RibbonMinimised = ucRibbonControl.Minimized;
			Settings.Default.Save ();
		}


		public void HandleClose()
		{
			// Only editors that implement IEditorDocument are closed; any other editor, or none,
			// is left untouched.
			if ( cMainControl.CurrentEditor is IEditorDocument ucd ) ucd.Close();
		}

	#endregion

		#region form functions

			private void HelpAbout ()
			{
				if ( AboutHandler != null )
					AboutHandler ();
			}


			private void ExitApplication ()
			{
				// Both prompts must be answered Yes; No or Cancel at either one stops the exit.
				if ( this.Ask ( "Are you sure you want to close?", MessageBoxButtons.YesNoCancel ) != DialogResult.Yes )
					return;

				if ( this.Ask ( "Any unsaved changes will be lost. Continue?", MessageBoxButtons.YesNoCancel ) != DialogResult.Yes )
					return;

				// The exit path ends by clearing the main control's data through CloseForm.
				CloseForm ();
			}


			private void SingleButtonSetup ()
			{
				if (!IsLicensed())
				return;
				// In this and the similar wrappers, StopUsageTracking runs only if the wrapped
				// call returns normally; an exception skips it.
				StartUsageTracking?.Invoke("SingleButtonSetup");
				cMainControl.HandleSingleButtonSetup ();
				StopUsageTracking?.Invoke("SingleButtonSetup");
			}


			private void BreakdownNotAvailable ()
			{
				if (!IsLicensed())
				return;
				this.ShowMessage ( "This feature is not currently available.", null );
			}


			private void Polar ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("Polar");
				cMainControl.HandlePolar ();
				StopUsageTracking?.Invoke("Polar");
			}


			private void LineSetup ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("LineSetup");
				cMainControl.HandleLineSetup ();
				StopUsageTracking?.Invoke("LineSetup");
			}


			private void CutAndFill ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("CutAndFill");
				cMainControl.HandleCutAndFill ();
				StopUsageTracking?.Invoke("CutAndFill");
			}


            private void MeshBoolean ()
            {
                if (!IsLicensed())
                    return;
                StartUsageTracking?.Invoke("MeshBoolean");

                // Unchecking closes any open window and returns, still pairing the tracking calls.
                if (!ChkMeshBoolean.Checked)
                {
                    if (mMeshBoolean != null && !mMeshBoolean.IsDisposed)
                    {
                        // Close raises FormClosed, which also nulls the field; the assignment
                        // below leaves the same end state either way.
                        mMeshBoolean.Close();
                        mMeshBoolean = null;
                    }
                    StopUsageTracking?.Invoke("MeshBoolean");
                    return;
                }

                // A window that was closed some other way is disposed, so it is replaced rather
                // than shown again.
                if (mMeshBoolean == null || mMeshBoolean.IsDisposed)
                {
					mMeshBoolean = new Forms.frmMeshBoolean(cMainControl.Graphics);
					mMeshBoolean.FormClosed += MeshBoolean_FormClosed;
                }
                // Shown modeless with this control as owner, so StopUsageTracking runs right after
                // the window opens, not when it closes.
                mMeshBoolean.Show(this);
                StopUsageTracking?.Invoke("MeshBoolean");
            }


			private void CheckLicence ()
			{
				// Runs only for its side effect; an unlicensed user sees the prompt from
				// IsLicensed when no handler is set.
				IsLicensed ();
			}


			private void HelpContents ()
			{
				// The help page depends on the current app name: an exact match on the 3D title
				// opens one page, and any other name opens the default page.
				if ( mAppName == "Mine Modeller 3D" )
				{
					Process.Start( @"https://help.example/mine-modeller-3d/" );
					return;
				}
				Process.Start( @"https://help.example/mine-modeller/" );
			}


			private void Traverse ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("Traverse");
				cMainControl.HandleTraverse ();
				StopUsageTracking?.Invoke("Traverse");
			}


			private void Offsets ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("Offsets");
				cMainControl.HandleOffsets ();
				StopUsageTracking?.Invoke("Offsets");
			}


			private void TapeOffsetting ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("TapeOffsetting");
				cMainControl.HandleTapeOffsetting ();
				StopUsageTracking?.Invoke("TapeOffsetting");
			}


			private void ShowMessage ( string message, Exception ex )
			{
				if ( ex == null )
				{
					// With no exception, only the message is shown; otherwise the chain of
					// exception messages follows after a blank line.
					MessageBox.Show ( this, message, mAppName );
					return;
				}
				MessageBox.Show ( this, message + "\r\n\r\n" + GetExceptionMessages ( ex ), AppName );
			}


			private DialogResult Ask ( string message, MessageBoxButtons buttons )
			{
				return MessageBox.Show ( this, message, mAppName, buttons );
			}


			private void ShowSettings ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("Settings");

				// The dialog receives the main control as its edit container, so it can act on the
				// live data.
				frmSettings settingsForm = new frmSettings ();
				settingsForm.EditContainer = cMainControl;
				// The data-source settings are captured before the dialog opens, so they can be
				// compared afterwards with whatever the dialog saved.
				string connectionString = Settings.Default.ConnectionString;
				string dal = Settings.Default.DAL;

				if ( settingsForm.ShowDialog () == DialogResult.OK )
				{
					// The comparison ignores case, so changing only the letter case of the
					// connection string or DAL does not trigger a reload.
					if ( string.Compare ( connectionString, Settings.Default.ConnectionString, true ) != 0 || string.Compare ( dal, Settings.Default.DAL, true ) != 0 )
					{
						// Reload, then group selection, then cache clear: the group is chosen from
						// the newly loaded rows, and cached values from the old source are
						// dropped.
						ReloadMetaData ();
						InitialiseGroup ();
						Cacheing.Cache.Clear ();
					}
				}
				settingsForm.Dispose ();
				StopUsageTracking?.Invoke("Settings");
			}


			private void CreateSurface ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("CreateSurface");
				cMainControl.HandleCreateSurface ();
				StopUsageTracking?.Invoke("CreateSurface");
			}


			private void CreateSurfaceFromStrings ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("CreateSurfaceFromStrings");
				cMainControl.HandleCreateSurfaceFromStrings ();
				StopUsageTracking?.Invoke("CreateSurfaceFromStrings");
			}


			private void ImportFile ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("TransferFileImport");
				cMainControl.HandleImportFile ();
				StopUsageTracking?.Invoke("TransferFileImport");
			}


			private void ExportFile ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("TransferFileExport");
				cMainControl.HandleExportFile ();
				StopUsageTracking?.Invoke("TransferFileExport");
			}


			private void ImportInstrument ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("TransferInstrumentImport");
				cMainControl.HandleImportInstrument ();
				StopUsageTracking?.Invoke("TransferInstrumentImport");
			}


			private void ExportInstrument ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("TransferInstrumentExport");
				cMainControl.HandleExportInstrument ();
				StopUsageTracking?.Invoke("TransferInstrumentExport");
			}


			private void Join ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("Join");
				cMainControl.HandleJoin ();
				StopUsageTracking?.Invoke("Join");
			}


			private void ReloadMetaData ()
			{
				try
				{
					// The wait cursor covers both loads and is always restored in finally, even
					// when a load throws.
					Cursor.Current = Cursors.WaitCursor;
					cMainControl.LoadMetaData ();
					// Templates are loaded after metadata; if metadata throws, templates are not
					// loaded and the error is shown instead.
					cMainControl.LoadTemplates ();
				}
				catch ( Exception ex )
				{
					this.ShowMessage ( "An error occurred while loading " + mAppName + " data.", ex );
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}


			private static string GetExceptionMessages ( Exception ex )
			{
				StringBuilder messages = new StringBuilder ();
				// Walks the InnerException chain from the outermost exception inward, one message
				// per line; for example, outer "A" wrapping inner "B" gives "A\r\nB".
				for ( ; ex != null; ex = ex.InnerException )
				{
					if ( messages.Length > 0 )
						messages.Append ( "\r\n" );
					messages.Append ( ex.Message );
				}
				return messages.ToString ();
			}


			private void InitialiseGroup ()
			{
				try
				{
					string group = Settings.Default.LastPegGroup;
					// A saved group wins; if none is saved and there is exactly one peg group row,
					// that row's code is used; with zero or several rows the group stays empty.
					if ( group == string.Empty && cMainControl.Data.PegGroup.Rows.Count == 1 )
					{
						group = ( cMainControl.Data.PegGroup.Rows[0] as MineModellerData.PegGroupRow ).PegGroupCode;
					}
					cMainControl.CurrentGroup = group;
				}
				catch ( Exception ex )
				{
					// Failures here, such as a row that does not cast to PegGroupRow, are reported
					// with the same message that ReloadMetaData uses.
					this.ShowMessage ( "An error occurred while loading " + mAppName + " data.", ex );
				}
			}


			private void EditPegs ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("EditPegs");
				cMainControl.HandleNewEditPegs ();
				StopUsageTracking?.Invoke("EditPegs");
			}


			private void MakeLine ( bool asLine )
			{
				if (!IsLicensed())
				return;
				// asLine picks the tracking key: true gives "MakeLine" and false gives
				// "MakePolygon", the same key for start and stop.
				StartUsageTracking?.Invoke( asLine ? "MakeLine" : "MakePolygon" );
				// The Closed ribbon check box is read at click time and passed along with the
				// line-or-polygon choice.
				cMainControl.HandleMakeLine ( asLine, ChkClosed.Checked );
				StopUsageTracking?.Invoke( asLine ? "MakeLine" : "MakePolygon" );
			}


			private void MakePillarsFromGrid ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("MakePillarsFromGrid");
				cMainControl.HandleMakePillarsFromGrid ();
				StopUsageTracking?.Invoke("MakePillarsFromGrid");
			}


			private void AnnotateItems ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("AnnotateItems");
				cMainControl.HandleAnnotateItems ();
				StopUsageTracking?.Invoke("AnnotateItems");
			}


			private void DoubleSetup ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("DoubleSetup");
				cMainControl.HandleDoubleSetup ();
				StopUsageTracking?.Invoke("DoubleSetup");
			}


			private void DoubleButton ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("DoubleButton");
				cMainControl.HandleDoubleButton ();
				StopUsageTracking?.Invoke("DoubleButton");
			}


			private void FreeStation ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("FreeStation");
				cMainControl.HandleFreeStation ();
				StopUsageTracking?.Invoke("FreeStation");
			}


			private void OfflineMining ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("OfflineMining");
				cMainControl.HandleOfflineMining ();
				StopUsageTracking?.Invoke("OfflineMining");
			}


			private void Contours ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("Contours");
				cMainControl.HandleContours ();
				StopUsageTracking?.Invoke("Contours");
			}


			private void Profiles ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("Profiles");
				cMainControl.HandleProfiles ();
				StopUsageTracking?.Invoke("Profiles");
			}


			private void Measure ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("Measure");
				cMainControl.HandleMeasure ();
				StopUsageTracking?.Invoke("Measure");
			}


			private void HistoryNotAvailable ()
			{
				// The licence is still checked first, so an unlicensed user gets the licence
				// prompt and not this notice.
				if (!IsLicensed())
				return;
				this.ShowMessage ( "This feature is not currently available.", null );
			}


			private void PlotGridParameters ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("PlotGrid");

				// A new modeless window is created on each click, so several can be open at once;
				// tracking stops as soon as it is shown.
				frmPlotGridParameters plotGridParameters = new frmPlotGridParameters(cMainControl.Graphics);
				plotGridParameters.SetContainer(cMainControl);

				plotGridParameters.Show(this);
				StopUsageTracking?.Invoke("PlotGrid");
			}


			private void SetOut ()
			{
				if (!IsLicensed())
				return;
				StartUsageTracking?.Invoke("SetOut");
				cMainControl.HandleSetOut ();
				StopUsageTracking?.Invoke("SetOut");
			}


			private void Print ()
			{
				// Printing runs with no licence check and no usage tracking.
				cMainControl.Print ();
			}

			#endregion
        }
}
