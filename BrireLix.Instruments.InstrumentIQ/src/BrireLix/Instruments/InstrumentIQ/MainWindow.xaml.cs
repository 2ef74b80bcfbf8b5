/*
 * Runs the main window of a desktop tool that gets survey observations from a configured
 * instrument or from parsed files, computes coordinates for unknown points from them, and merges
 * the results into an editable points file. Instrument settings, the points file and the import
 * folder are restored at start-up from application settings, and written back when the window
 * closes. Downloads run through the instrument's StartDownload, whose DataArrivedEvent and
 * ErrorEvent are sent to the UI thread with Dispatcher.BeginInvoke. Each loaded MeasurementSet
 * gets SnapshotOriginal, and the cell-appearance handlers and RevertChanges compare against that
 * snapshot. CalculatePoints fills calculatedPoints, which AcceptCalculatedPoints then merges into
 * points by station name.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;

namespace BrireLix.Instruments.InstrumentIQ
{
	public sealed partial class MainWindow : DXRibbonWindow
	{
		/// <summary>
		/// Created in OnWindowLoaded, so any handler that uses it (settings, parser lists,
		/// serialization) relies on the window having loaded first.
		/// </summary>
		private InstrumentLoader loader = null;

		/// <summary>
		/// Current instrument; null means none is configured, and StartDownload refuses to run in
		/// that case.
		/// </summary>
		private IInstrument instrument = null;

		/// <summary>
		/// Set only through SetMeasurementSet, which also passes it to measurementServer and
		/// rebinds the station grid.
		/// </summary>
		private MeasurementSet measurementSet = null;

		/// <summary>
		/// Shown at the start of the constructor and closed at the end of OnWindowLoaded, so it
		/// stays up while settings and files load.
		/// </summary>
		private winSplash splash = null;

		/// <summary>
		/// Decides whether the station and measurement grids can be edited (ApplyPrivileges) and
		/// whether the title shows the admin marker.
		/// </summary>
		private bool isAdmin = false;

		/// <summary>
		/// Created in OnSourceInitialized, once the window handle exists.
		/// </summary>
		private DeviceNotifier deviceNotifier = null;

		/// <summary>
		/// Started in the constructor and stopped at the end of OnWindowClosing.
		/// </summary>
		private MeasurementServer measurementServer = new MeasurementServer();

		/// <summary>
		/// An empty value means the settings have not been saved to a file yet, so SaveSettings
		/// falls back to Save As.
		/// </summary>
		private string settingsFilePath = string.Empty;

		/// <summary>
		/// Volume currently shown in the folder tree. An empty value means no USB volume is open,
		/// and only then do changes to the default import folder refresh the tree.
		/// </summary>
		private string usbVolume = string.Empty;

		/// <summary>
		/// Points file contents, bound to PointsGrid. Its IsDirty flag drives the save prompt on
		/// close.
		/// </summary>
		private PointList points = new PointList();

		/// <summary>
		/// Results of the last calculation that have not been accepted yet. FindStation checks them
		/// before points.
		/// </summary>
		private PointList calculatedPoints = new PointList();

		[DllImport("kernel32.dll", EntryPoint = "CreateMutex", SetLastError = true)]
		private static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);

		/// <summary>
		/// Each saved window and option setting is applied after InitializeComponent, because the
		/// named ribbon items and grids exist only after that call.
		/// </summary>
		public MainWindow()
		{
			this.splash = new winSplash();
			this.splash.Show();
			this.InitializeComponent();
			this.UpdateTitle();
			try
			{
				// A failure to start the server is reported but does not stop the window from
				// opening.
				this.measurementServer.Start();
			}
			catch (Exception ex)
			{
				global::System.Windows.MessageBox.Show("Communications Error. " + ex.Message);
			}
			base.Topmost = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.AlwaysOnTop;
			base.Left = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.WindowTopLeft.X;
			base.Top = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.WindowTopLeft.Y;
			base.Width = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.WindowSize.Width;
			base.Height = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.WindowSize.Height;
			this.DmsCheckItem.IsChecked = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.DMS;
			// Column visibility must follow the restored DMS check state before any data is shown.
			this.UpdateDmsColumns();
			// Creates a named mutex without taking ownership. The handle is not stored or closed
			// here, so the object stays open until the process exits, and other processes can open
			// it by this name.
			MainWindow.CreateMutex(IntPtr.Zero, false, "NewGuiMutex");
			this.AutoOpenUsbCheckItem.IsChecked = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.AutoOpenUSB;
			this.OnlyOpenUsbIfDefaultItem.IsChecked = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.OnlyOpenUSBIfDefaultExists;
			this.DefaultImportFolderItem.EditValue = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.DefaultImportFolder;
			this.UsbSubFolderItem.EditValue = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.DefaultUSBSubFolder;
		}

		public MeasurementSet GetMeasurementSet()
		{
			return this.measurementSet;
		}

		/// <summary>
		/// Replaces the shown observation set and passes the same set to the measurement server.
		/// </summary>
		public void SetMeasurementSet(MeasurementSet measurementSet)
		{
			this.measurementSet = measurementSet;
			this.measurementServer.SetMeasurements(measurementSet);
			// The measurement grid is emptied because no station is selected in the new set.
			// OnStationChanged fills it again when a row gets focus.
			this.MeasurementGrid.ItemsSource = null;
			// Setting the source to null first forces the grid to rebind even when the same set is
			// passed again, as RevertChanges does.
			this.StationGrid.ItemsSource = null;
			this.StationGrid.ItemsSource = measurementSet;
		}

		public IInstrument GetInstrument()
		{
			return this.instrument;
		}

		/// <summary>
		/// Shows the instrument's name in the device box, or clears the box when null is passed.
		/// </summary>
		public void SetInstrument(IInstrument instrument)
		{
			this.instrument = instrument;
			if (this.instrument != null)
			{
				this.DeviceNameItem.EditValue = instrument.Name;
			}
			else
			{
				this.DeviceNameItem.EditValue = string.Empty;
			}
		}

		public string GetSettingsFilePath()
		{
			return this.settingsFilePath;
		}

		/// <summary>
		/// Shows only the file name in the item, and puts the full path in its Content.
		/// </summary>
		public void SetSettingsFilePath(string fileName)
		{
			this.settingsFilePath = fileName;
			this.SettingsFileItem.EditValue = Path.GetFileName(fileName);
			this.SettingsFileItem.Content = fileName;
		}

		private void UpdateTitle()
		{
			// The title carries the assembly version and gets an admin marker when isAdmin is set.
			// ApplyPrivileges calls this again after privileges change.
			Version version = base.GetType().Assembly.GetName().Version;
			base.Title = "InstrumentIQ v" + version.ToString();
			if (this.isAdmin)
			{
				base.Title += " **** ADMIN ****";
			}
		}

		private void SetStatus(string status)
		{
			this.StatusTextItem.Content = status;
		}

		/// <summary>
		/// Start-up order matters: first the loader is created, then the last instrument is
		/// restored from saved XML, and then the newest settings file in the history, which
		/// replaces that instrument if it parses. Points, privileges and the import folder come
		/// next, and the splash closes last.
		/// </summary>
		private void OnWindowLoaded(object oSender, RoutedEventArgs e)
		{
			base.Cursor = global::System.Windows.Input.Cursors.Wait;
			this.loader = new InstrumentLoader();
			base.Cursor = global::System.Windows.Input.Cursors.Arrow;
			if (!string.IsNullOrWhiteSpace(global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.LastSettings))
			{
				try
				{
					// Saved XML that fails to parse is ignored, and the window starts with no
					// instrument.
					this.SetInstrument(this.loader.FromXml(global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.LastSettings));
				}
				catch
				{
				}
			}
			StringCollection settingsFileHistory = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.SettingsFileHistory;
			if (settingsFileHistory != null && settingsFileHistory.Count > 0)
			{
				try
				{
					this.SetStatus("Loading Last Config");
					// Any failure while loading is ignored, including a history entry for a file
					// that no longer exists.
					this.LoadSettingsFile(settingsFileHistory[0]);
				}
				catch
				{
				}
			}
			// Subscribed after the settings load, so station focus changes are handled only from
			// here on.
			this.StationGrid.CurrentItemChanged += this.OnStationChanged;
			this.PointsGrid.ItemsSource = this.points;
			// A placeholder row is added and the list cleared right away. IsDirty is then reset,
			// so this start-up step is not taken as an edit when the window closes.
			this.points.Add(new StationMeasurements
			{
				StationName = "  Press To Add New Measurement"
			});
			this.points.Clear();
			this.points.IsDirty = false;
			try
			{
				this.SetStatus("Loading Last Points");
				// An empty LastPointsFile takes the reset branch of OpenPointsFile instead of
				// opening a file.
				this.OpenPointsFile(global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.LastPointsFile);
			}
			catch (Exception ex)
			{
				// On failure the remembered points file is cleared and saved, so the next start
				// does not try the same file again.
				this.points.FileName = string.Empty;
				global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.LastPointsFile = string.Empty;
				global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.Save();
				this.SetStatus("Line 992 - " + ex.Message);
			}
			this.SetStatus("Starting");
			// Checks the current Windows identity, because null is passed.
			this.isAdmin = this.IsPrivileged(null);
			this.ApplyPrivileges();
			this.ShowDefaultImportFolder();
			this.splash.Close();
			this.SetStatus("Ready");
		}

		/// <summary>
		/// Shows the measurements of the newly focused station and records its position as
		/// CurrentIndex, which OnMeasurementCellAppearance reads.
		/// </summary>
		private void OnStationChanged(object oSender, CurrentItemChangedEventArgs e)
		{
			this.MeasurementGrid.ItemsSource = null;
			StationMeasurements stationMeasurements = e.NewItem as StationMeasurements;
			if (stationMeasurements != null)
			{
				this.MeasurementGrid.ItemsSource = stationMeasurements.MeasureMents;
				this.measurementSet.CurrentIndex = this.measurementSet.IndexOf(stationMeasurements);
			}
		}

		private void ApplyPrivileges()
		{
			this.MeasurementGrid.View.AllowEditing = this.isAdmin;
			this.StationGrid.View.AllowEditing = this.isAdmin;
			this.UpdateTitle();
		}

		/// <summary>
		/// Reads the group name from a subkey of HKEY_LOCAL_MACHINE. A missing key, a missing value
		/// or a value that is not a string gives null.
		/// </summary>
		private string GetPrivilegedGroup()
		{
			using (global::Microsoft.Win32.RegistryKey registryKey = global::Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\BrireLix"))
			{
				return registryKey?.GetValue("GuiPrivilegedGroup") as string;
			}
		}

		/// <summary>
		/// Returns true for everyone when no privileged group is set in the registry. Otherwise the
		/// identity must be in the group, either by the bare name or by the name prefixed with the
		/// user's domain. Any exception, such as a registry or role lookup error, gives false.
		/// </summary>
		private bool IsPrivileged(WindowsIdentity windowsIdentity)
		{
			try
			{
				string text = this.GetPrivilegedGroup();
				if (string.IsNullOrEmpty(text))
				{
					return true;
				}
				// Sets the principal policy of the app domain to WindowsPrincipal before any role
				// check runs.
				AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
				if (windowsIdentity == null)
				{
					windowsIdentity = WindowsIdentity.GetCurrent();
				}
				WindowsPrincipal windowsPrincipal = new WindowsPrincipal(windowsIdentity);
				bool flag = windowsPrincipal.IsInRole(text);
				if (!flag)
				{
					// Example: for the group "Admins" in domain "CORP", the bare name is tried
					// first and then "CORP\Admins".
					flag = windowsPrincipal.IsInRole(Environment.UserDomainName + "\\" + text);
				}
				return flag;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The dialog gets the loader and the current instrument. Only an OK result replaces the
		/// instrument, and a non-null result is saved as XML in LastSettings so the next start
		/// restores it.
		/// </summary>
		private void OpenDeviceSettings(object oSender, RoutedEventArgs e)
		{
			bool? flag = true;
			DeviceSettingsWindow deviceSettingsWindow = new DeviceSettingsWindow();
			deviceSettingsWindow.SetLoader(this.loader);
			deviceSettingsWindow.Owner = this;
			deviceSettingsWindow.SetSelectedInstrument(this.instrument);
			bool? dialogResult = deviceSettingsWindow.ShowDialog();
			// Same as checking that dialogResult is true: a null or false result changes nothing.
			if (dialogResult.GetValueOrDefault() == flag.GetValueOrDefault() && dialogResult.HasValue)
			{
				this.SetInstrument(deviceSettingsWindow.GetSelectedInstrument());
				if (this.GetInstrument() != null)
				{
					global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.LastSettings = this.loader.ToXml(this.GetInstrument());
					global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.Save();
				}
			}
		}

		private void OpenSettingsFile(object oSender, RoutedEventArgs e)
		{
			System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.Title = "Select Serial Port and Instrument Settings";
			openFileDialog.Filter = "Settings files (*.xml)|*.xml|All files (*.*)|*.*";
			openFileDialog.FileName = this.settingsFilePath;
			if (openFileDialog.ShowDialog() == global::System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					string fileName = openFileDialog.FileName;
					this.LoadSettingsFile(fileName);
				}
				catch (Exception ex)
				{
					global::System.Windows.MessageBox.Show("Loading Error. " + ex.Message);
				}
			}
		}

		/// <summary>
		/// The file is read and parsed inside a catch that swallows errors. Even a file that fails
		/// to read or parse is still recorded as the settings path and moved to the front of the
		/// history.
		/// </summary>
		private void LoadSettingsFile(string fileName)
		{
			try
			{
				this.SetInstrument(this.loader.FromXml(File.ReadAllText(fileName)));
			}
			catch
			{
			}
			this.SetSettingsFilePath(fileName);
			StringCollection stringCollection = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.SettingsFileHistory;
			if (stringCollection == null)
			{
				stringCollection = new StringCollection();
				global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.SettingsFileHistory = stringCollection;
			}
			// Moves the path to the front of the history without duplicates, then trims the list
			// to MaxHistory. Example: history [a, b, c] with MaxHistory 3; loading d gives [d, a,
			// b, c], which is trimmed to [d, a, b].
			stringCollection.Remove(this.settingsFilePath);
			stringCollection.Insert(0, this.settingsFilePath);
			while (stringCollection.Count > global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.MaxHistory)
			{
				stringCollection.RemoveAt(stringCollection.Count - 1);
			}
			// When parsing failed, this stores the instrument that was already current.
			if (this.GetInstrument() != null)
			{
				global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.LastSettings = this.loader.ToXml(this.GetInstrument());
			}
			global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.Save();
		}

		/// <summary>
		/// Builds a context menu with one item per history entry. OnSettingsHistoryClick loads the
		/// entry from the item's Header, and no menu opens when the history is empty or null.
		/// </summary>
		private void ShowSettingsHistory(object oSender, ItemClickEventArgs e)
		{
			ContextMenu contextMenu = new ContextMenu();
			StringCollection settingsFileHistory = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.SettingsFileHistory;
			if (settingsFileHistory != null)
			{
				foreach (string header in settingsFileHistory)
				{
					MenuItem menuItem = new MenuItem
					{
						Header = header
					};
					menuItem.Click += this.OnSettingsHistoryClick;
					contextMenu.Items.Add(menuItem);
				}
			}
			if (contextMenu.Items.Count > 0)
			{
				contextMenu.PlacementTarget = this;
				contextMenu.IsOpen = true;
			}
		}

		private void OnSettingsHistoryClick(object oSender, RoutedEventArgs e)
		{
			try
			{
				string fileName = (oSender as MenuItem).Header.ToString();
				this.LoadSettingsFile(fileName);
			}
			catch (Exception ex)
			{
				global::System.Windows.MessageBox.Show("Loading Error. " + ex.Message);
			}
		}

		/// <summary>
		/// With no current settings path, the user is asked for one first.
		/// </summary>
		private void SaveSettings(object oSender, ItemClickEventArgs e)
		{
			if (this.settingsFilePath == string.Empty)
			{
				this.SaveSettingsAs(oSender, e);
			}
			else
			{
				this.WriteSettings(this.settingsFilePath);
			}
		}

		private void SaveSettingsAs(object oSender, ItemClickEventArgs e)
		{
			System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.Title = "Save PrimeProbe Settings";
			saveFileDialog.Filter = "Settings files (*.xml)|*.xml|All files (*.*)|*.*";
			saveFileDialog.FileName = this.settingsFilePath;
			if (saveFileDialog.ShowDialog() == global::System.Windows.Forms.DialogResult.OK)
			{
				this.WriteSettings(saveFileDialog.FileName);
			}
		}

		/// <summary>
		/// Serializes the current instrument with the loader. The shown path is updated only after
		/// the write succeeds, and the history list is not touched.
		/// </summary>
		private void WriteSettings(string sFilename)
		{
			try
			{
				File.WriteAllText(sFilename, this.loader.ToXml(this.instrument));
				this.SetSettingsFilePath(sFilename);
			}
			catch (Exception ex)
			{
				global::System.Windows.MessageBox.Show("Error saving settings. " + ex.Message);
			}
		}

		/// <summary>
		/// Puts the control returned by the instrument into the host, at the origin and sized to
		/// the host's Width and Height (cast to int). Passing null clears the host.
		/// </summary>
		private void ShowDeviceControl(System.Windows.Forms.Control control)
		{
			this.DeviceHost.Child = control;
			if (control != null)
			{
				control.Top = 0;
				control.Left = 0;
				control.Width = (int)this.DeviceHost.Width;
				control.Height = (int)this.DeviceHost.Height;
				control.Parent.Width = control.Width;
				control.Parent.Height = control.Height;
			}
		}

		/// <summary>
		/// While a download runs, only Cancel is enabled, and the measure and file groups are
		/// disabled so no other action can start.
		/// </summary>
		private void SetDownloading(bool downloading)
		{
			this.CancelDownloadButton.IsEnabled = downloading;
			this.StartDownloadButton.IsEnabled = !downloading;
			this.MeasureButtonGroup.IsEnabled = !downloading;
			this.FileButtonGroup.IsEnabled = !downloading;
			this.DownloadPanel.Visibility = (downloading ? Visibility.Visible : Visibility.Collapsed);
		}

		/// <summary>
		/// Needs an instrument. The download UI state is set before StartDownload, so the catch
		/// block can return the UI to idle.
		/// </summary>
		private void StartDownload(object oSender, ItemClickEventArgs e)
		{
			if (this.instrument == null)
			{
				global::System.Windows.MessageBox.Show("No device configured.", "Configuration incomplete", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}
			try
			{
				this.SetDownloading(downloading: true);
				// Removing each handler before adding it keeps exactly one subscription per event,
				// however many downloads are started.
				this.instrument.DataArrivedEvent -= this.OnDataArrived;
				this.instrument.DataArrivedEvent += this.OnDataArrived;
				this.instrument.ErrorEvent -= this.OnDownloadError;
				this.instrument.ErrorEvent += this.OnDownloadError;
				System.Windows.Forms.Control control = this.instrument.StartDownload();
				this.ShowDeviceControl(control);
			}
			catch (Exception ex)
			{
				global::System.Windows.MessageBox.Show("Download Error.\n\n" + ex.Message, "Download Error", MessageBoxButton.OK, MessageBoxImage.Hand);
				this.ShowDeviceControl(null);
				this.SetDownloading(downloading: false);
			}
		}

		private void ShowDownloadError(string strErrorMsg)
		{
			global::System.Windows.MessageBox.Show("Error:\n" + strErrorMsg, "Download Error", MessageBoxButton.OK, MessageBoxImage.Hand);
			this.ShowDeviceControl(null);
			this.SetDownloading(downloading: false);
		}

		/// <summary>
		/// May be raised from a thread other than the UI thread. BeginInvoke queues
		/// ShowDownloadError on the window's dispatcher and returns without waiting.
		/// </summary>
		private void OnDownloadError(string strErrorMsg)
		{
			base.Dispatcher.BeginInvoke(new StatusErrorDelegate(this.ShowDownloadError), strErrorMsg);
		}

		/// <summary>
		/// Runs on the UI thread through the dispatcher. It removes the device control, returns the
		/// UI to idle and shows the new set, labelled with the instrument's name when one is set.
		/// </summary>
		private void OnMeasurementsLoaded(MeasurementSet mItems)
		{
			this.ShowDeviceControl(null);
			this.SetDownloading(downloading: false);
			this.SetMeasurementSet(mItems);
			if (this.GetInstrument() != null)
			{
				this.DataPanel.Caption = "Observations From '" + this.GetInstrument().Name + "'";
			}
			else
			{
				this.DataPanel.Caption = "Observations";
			}
		}

		private void OnDataArrived(MeasurementSet mItems)
		{
			// The snapshot is taken on the raising thread, before the set is queued, so the
			// highlighting and RevertChanges compare against the data as it arrived.
			mItems.SnapshotOriginal();
			base.Dispatcher.BeginInvoke(new LoadedSetDelegate(this.OnMeasurementsLoaded), mItems);
		}

		/// <summary>
		/// The UI is reset before the instrument is told to cancel. The button is enabled only
		/// during a download, which StartDownload starts only when an instrument is set.
		/// </summary>
		private void CancelDownload(object oSender, ItemClickEventArgs e)
		{
			this.ShowDeviceControl(null);
			this.SetDownloading(downloading: false);
			this.instrument.CancelDownload();
		}

		/// <summary>
		/// Filter index 1 is the fixed first entry. Parser k (zero-based, in ParserMap.Values
		/// order) becomes filter index k + 2, and LoadObservations relies on this mapping. Example:
		/// a parser with Description "Text" and FileFilter "*.txt" appends "|Text(*.txt)|*.txt".
		/// </summary>
		private string BuildParserFilter()
		{
			StringBuilder stringBuilder = new StringBuilder("Euro-Cal Coordinate Files (*.csv;*.txt)|*.csv;*.txt");
			foreach (IInstrumentDataParser value in this.loader.ParserMap.Values)
			{
				// Always true, because the builder starts with the first entry, so a separator
				// comes before every parser.
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append('|');
				}
				stringBuilder.Append(value.Description);
				stringBuilder.Append('(');
				stringBuilder.Append(value.FileFilter);
				stringBuilder.Append(')');
				stringBuilder.Append('|');
				stringBuilder.Append(value.FileFilter);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// A focused folder toggles its expansion, and a focused file is loaded with filter index
		/// 1, so the parser is picked by the file's extension.
		/// </summary>
		private void OpenFocusedEntry(object oSender, ItemClickEventArgs e)
		{
			FolderEntry folderEntry = this.FolderTreeView.FocusedRowData.Row as FolderEntry;
			if (folderEntry != null)
			{
				if (folderEntry.IsFolder)
				{
					this.FolderTreeView.FocusedNode.IsExpanded = !this.FolderTreeView.FocusedNode.IsExpanded;
				}
				else
				{
					this.LoadObservations(folderEntry.FullName, 1);
				}
			}
		}

		/// <summary>
		/// Same behaviour as OpenFocusedEntry, triggered by a double-click on a row.
		/// </summary>
		private void OnFolderRowDoubleClick(object oSender, RowDoubleClickEventArgs e)
		{
			FolderEntry folderEntry = this.FolderTreeView.FocusedRowData.Row as FolderEntry;
			if (folderEntry != null)
			{
				if (folderEntry.IsFolder)
				{
					this.FolderTreeView.FocusedNode.IsExpanded = !this.FolderTreeView.FocusedNode.IsExpanded;
				}
				else
				{
					this.LoadObservations(folderEntry.FullName, 1);
				}
			}
		}

		private void OpenObservations(object oSender, ItemClickEventArgs e)
		{
			System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.Title = "Load observations";
			openFileDialog.Filter = this.BuildParserFilter();
			// The last chosen filter index is restored and saved again after OK, so the dialog
			// reopens on the same file type.
			openFileDialog.FilterIndex = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.LastOpenObsFilterIndex;
			if (openFileDialog.ShowDialog() == global::System.Windows.Forms.DialogResult.OK)
			{
				global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.LastOpenObsFilterIndex = openFileDialog.FilterIndex;
				global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.Save();
				this.LoadObservations(openFileDialog.FileName, openFileDialog.FilterIndex);
			}
		}

		/// <summary>
		/// filterIndex 1 or less picks a parser by file extension. A higher index maps directly to
		/// a parser, as built by BuildParserFilter. Parsers with a configuration UI first go
		/// through a parameter dialog, and cancelling it aborts the load. Every error ends in a
		/// message box, and the current set stays as it was.
		/// </summary>
		private void LoadObservations(string fileName, int filterIndex)
		{
			try
			{
				string extension = Path.GetExtension(fileName);
				IInstrumentDataParser instrumentDataParser = null;
				if (filterIndex <= 1)
				{
					foreach (IInstrumentDataParser parser in this.loader.ParserMap.Values)
					{
						// Each semicolon-separated pattern is checked for ending with the
						// extension, and the first match across parsers wins. Example: ".csv"
						// matches "*.csv" in "*.csv;*.txt". A file with no extension matches the
						// first pattern checked, because every string ends with an empty string.
						string[] patterns = parser.FileFilter.Split(';');
						bool found = false;
						foreach (string pattern in patterns)
						{
							if (pattern.EndsWith(extension, StringComparison.CurrentCultureIgnoreCase))
							{
								instrumentDataParser = parser;
								found = true;
								break;
							}
						}
						if (found)
						{
							break;
						}
					}
				}
				else
				{
					// Example: filterIndex 3 selects the element at index 1, the second parser.
					instrumentDataParser = this.loader.ParserMap.Values.ToArray()[filterIndex - 2];
				}
				if (instrumentDataParser == null)
				{
					global::System.Windows.MessageBox.Show("Unable to determine file type. Please select the file type from the list.");
					return;
				}
				if (instrumentDataParser.GetConfigUI() != null)
				{
					PromptFilePars promptFilePars = new PromptFilePars();
					promptFilePars.Owner = this;
					promptFilePars.SetParser(instrumentDataParser);
					// The parser gets the saved parameters before the dialog opens, so the dialog
					// starts from the last used settings.
					promptFilePars.GetParser().Parameters = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.CsvSettings;
					StringCollection csvSettingsFileHistory = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.CsvSettingsFileHistory;
					if (csvSettingsFileHistory != null)
					{
						foreach (string item in csvSettingsFileHistory)
						{
							promptFilePars.GetSettingsHistory().Add(item);
						}
					}
					promptFilePars.SetSampleText(File.ReadAllText(fileName));
					bool? dialogResult = promptFilePars.ShowDialog();
					// A cancelled or closed dialog leaves the saved parameters and history as they
					// were.
					if (!dialogResult.HasValue || !dialogResult.Value)
					{
						return;
					}
					global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.CsvSettings = promptFilePars.GetParser().Parameters;
					if (csvSettingsFileHistory == null)
					{
						csvSettingsFileHistory = new StringCollection();
						global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.CsvSettingsFileHistory = csvSettingsFileHistory;
					}
					// The saved history is replaced with the dialog's list, including any
					// additions or removals made there.
					csvSettingsFileHistory.Clear();
					foreach (string item2 in promptFilePars.GetSettingsHistory())
					{
						csvSettingsFileHistory.Add(item2);
					}
					global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.Save();
				}
				// The file is read again here for parsing. The new set is snapshotted before it is
				// shown, so no cell starts out highlighted.
				MeasurementSet measurementSet = instrumentDataParser.Parse(File.ReadAllText(fileName), false);
				measurementSet.SnapshotOriginal();
				this.SetMeasurementSet(measurementSet);
				this.DataPanel.Caption = "Observations From '" + instrumentDataParser.Name + "' '" + fileName;
			}
			catch (Exception ex)
			{
				global::System.Windows.MessageBox.Show("Loading Error. " + ex.Message);
			}
		}

		/// <summary>
		/// Writes the text that the current set's ToString produces to the chosen file.
		/// </summary>
		private void SaveObservations(object oSender, ItemClickEventArgs e)
		{
			System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.Title = "Save observations";
			saveFileDialog.Filter = "CSV Files (*.csv)|*.csv|All files (*.*)|*.*";
			if (saveFileDialog.ShowDialog() == global::System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					File.WriteAllText(saveFileDialog.FileName, this.measurementSet.ToString());
				}
				catch (Exception ex)
				{
					global::System.Windows.MessageBox.Show("Error saving file. " + ex.Message);
				}
			}
		}

		/// <summary>
		/// A null edit value gives an empty string, and Path.Combine then returns the root
		/// unchanged.
		/// </summary>
		private string GetUsbSubFolder()
		{
			return this.UsbSubFolderItem.EditValue?.ToString() ?? string.Empty;
		}

		private string GetDefaultImportFolder()
		{
			return this.DefaultImportFolderItem.EditValue?.ToString() ?? string.Empty;
		}

		private bool OnlyOpenUsbIfDefaultExists()
		{
			return this.OnlyOpenUsbIfDefaultItem.IsChecked.GetValueOrDefault();
		}

		/// <summary>
		/// Waits for the volume root and shows either the configured subfolder or the root. With
		/// the only-if-default option, it shows nothing when the subfolder is missing. usbVolume is
		/// cleared first and set only at the end, so every early return leaves no USB volume
		/// recorded.
		/// </summary>
		private void OpenUsbVolume(string volume)
		{
			Cursor cursor = base.Cursor;
			this.usbVolume = string.Empty;
			try
			{
				base.Cursor = global::System.Windows.Input.Cursors.Wait;
				string text = volume + ":";
				// Polls up to 15 times at 100 ms, about 1.5 seconds at most, on the UI thread,
				// because the drive may not be reachable as soon as the arrival is reported.
				for (int i = 0; i < 15; i++)
				{
					Thread.Sleep(100);
					if (Directory.Exists(text))
					{
						break;
					}
				}
				if (!Directory.Exists(text))
				{
					return;
				}
				string path = Path.Combine(text, this.GetUsbSubFolder());
				if (Directory.Exists(path))
				{
					text = path;
				}
				else if (this.OnlyOpenUsbIfDefaultExists())
				{
					return;
				}
				this.FolderTree.ItemsSource = new FolderEntry(string.Empty, text, isFolder: true).Folders;
				this.FolderPanel.Caption = "Import Points From '" + text;
				this.usbVolume = volume;
			}
			catch (Exception ex)
			{
				global::System.Windows.MessageBox.Show("Error initializing USB:\n" + ex.Message, "USB Error", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			finally
			{
				// The cursor saved at entry is restored on every exit path, including the early
				// returns.
				base.Cursor = cursor;
			}
		}

		/// <summary>
		/// Acts only when the removed volume is the one shown. The tree then falls back to the
		/// default import folder.
		/// </summary>
		private void CloseUsbVolume(string volume)
		{
			if (!(volume != this.usbVolume))
			{
				this.usbVolume = string.Empty;
				this.ShowDefaultImportFolder();
			}
		}

		/// <summary>
		/// An empty folder setting shows a generic caption and an empty tree. A folder that does
		/// not exist throws into the method's own catch block, which resets the panel the same way
		/// and reports the error.
		/// </summary>
		private void ShowDefaultImportFolder()
		{
			Cursor cursor = base.Cursor;
			try
			{
				base.Cursor = global::System.Windows.Input.Cursors.Wait;
				if (!string.IsNullOrEmpty(this.GetDefaultImportFolder()))
				{
					if (Directory.Exists(this.GetDefaultImportFolder()))
					{
						this.FolderTree.ItemsSource = new FolderEntry(string.Empty, this.GetDefaultImportFolder(), isFolder: true).Folders;
						this.FolderPanel.Caption = "Import Points From '" + this.GetDefaultImportFolder();
					}
					else
					{
						this.FolderTree.ItemsSource = null;
						throw new Exception("Local folder does not exist");
					}
				}
				else
				{
					this.FolderPanel.Caption = "Import Points From Local Folder";
					this.FolderTree.ItemsSource = null;
				}
			}
			catch (Exception ex)
			{
				this.FolderPanel.Caption = "Import Points From Local Folder";
				this.FolderTree.ItemsSource = null;
				global::System.Windows.MessageBox.Show("Error initializing USB:\n" + ex.Message, "Folder Error", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			finally
			{
				base.Cursor = cursor;
			}
		}

		/// <summary>
		/// The chosen folder is shown at once only when no USB volume is open, so an open USB view
		/// is kept. The setting is saved only when the window closes.
		/// </summary>
		private void BrowseImportFolder(object oSender, RoutedEventArgs e)
		{
			System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			folderBrowserDialog.Description = "Select folder containing GeoPoint.txt";
			folderBrowserDialog.SelectedPath = this.GetDefaultImportFolder();
			if (folderBrowserDialog.ShowDialog() == global::System.Windows.Forms.DialogResult.OK)
			{
				this.DefaultImportFolderItem.EditValue = folderBrowserDialog.SelectedPath;
				if (this.usbVolume == string.Empty)
				{
					this.ShowDefaultImportFolder();
				}
			}
		}

		private void OnImportFolderChanged(object oSender, RoutedEventArgs e)
		{
			if (this.usbVolume == string.Empty)
			{
				this.ShowDefaultImportFolder();
			}
		}

		/// <summary>
		/// Needs an open USB volume. The chosen path is stored relative to the drive root, and the
		/// volume is then reopened to show it.
		/// </summary>
		private void BrowseUsbSubFolder(object oSender, RoutedEventArgs e)
		{
			if (this.usbVolume == string.Empty)
			{
				global::System.Windows.MessageBox.Show("No USB Device Attached or Initialized", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
				return;
			}
			System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			folderBrowserDialog.Description = "Select folder containing GeoPoint.txt";
			folderBrowserDialog.SelectedPath = Path.Combine(this.usbVolume + ":", this.GetUsbSubFolder());
			if (folderBrowserDialog.ShowDialog() == global::System.Windows.Forms.DialogResult.OK)
			{
				// Drops the first three characters, the drive root. Example: "E:\Data\Sub" becomes
				// "Data\Sub".
				this.UsbSubFolderItem.EditValue = folderBrowserDialog.SelectedPath.Substring(3);
				this.OpenUsbVolume(this.usbVolume);
			}
		}

		/// <summary>
		/// The native window handle first exists here. The device notifier is registered for it and
		/// WndProc is hooked into its message loop.
		/// </summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			HwndSource hwndSource = PresentationSource.FromVisual(this) as HwndSource;
			this.deviceNotifier = new DeviceNotifier(hwndSource.Handle);
			this.deviceNotifier.Register();
			hwndSource.AddHook(this.WndProc);
		}

		/// <summary>
		/// For WM_PTDEVINTSHOW, Topmost is set to true and then restored, which brings the window
		/// to the front before Show. For message 537, the volume read from lParam is opened when
		/// wParam is 32768 and auto-open is checked, and closed when wParam is 32772. handled is
		/// left false, and zero is returned.
		/// </summary>
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (msg == ExternalInterface.WM_PTDEVINTSHOW)
			{
				bool topmost = base.Topmost;
				base.Topmost = true;
				base.Topmost = topmost;
				this.Show();
			}
			else if (msg == 537)
			{
				int num = wParam.ToInt32();
				if (num != 32768)
				{
					if (num == 32772)
					{
						string removedVolume = DeviceNotifier.ReadHeader(lParam).GetVolume();
						// An empty volume string from the header is ignored.
						if (removedVolume != string.Empty)
						{
							this.CloseUsbVolume(removedVolume);
						}
					}
				}
				else
				{
					string text = DeviceNotifier.ReadHeader(lParam).GetVolume();
					if (text != string.Empty && this.AutoOpenUsbCheckItem.IsChecked.GetValueOrDefault())
					{
						this.OpenUsbVolume(text);
					}
				}
				handled = false;
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// Copies the focused station as CSV built by the measurement set. Nothing happens when the
		/// focused row is not a station.
		/// </summary>
		private void CopyStationCsv(object oSender, RoutedEventArgs e)
		{
			if (this.StationGrid.GetFocusedRow() is StationMeasurements stationMeasurements)
			{
				Clipboard.SetText(this.measurementSet.StationMeasurementsToCsv(stationMeasurements));
			}
		}

		private void CopySetCsv(object oSender, RoutedEventArgs e)
		{
			Clipboard.SetText(this.measurementSet.MeasurementSetToCSV());
		}

		private void OnAlwaysOnTopChecked(object oSender, RoutedEventArgs e)
		{
			base.Topmost = true;
		}

		private void OnAlwaysOnTopUnchecked(object oSender, RoutedEventArgs e)
		{
			base.Topmost = false;
		}

		/// <summary>
		/// Two prompts run in turn: first for unaccepted calculated points, then for unsaved point
		/// edits. Cancel, or a save that fails, keeps the window open, and then no settings are
		/// saved. Only when both prompts pass are the window and option settings saved and the
		/// server stopped.
		/// </summary>
		private void OnWindowClosing(object oSender, CancelEventArgs e)
		{
			if (this.calculatedPoints.Count > 0)
			{
				MessageBoxResult messageBoxResult = global::System.Windows.MessageBox.Show("Unsaved Points Translations. \rClick OK to discard translations.\rClick Ok & Save to save translations.", "Save Translations?", MessageBoxButton.YesNoCancel);
				if (messageBoxResult == MessageBoxResult.Cancel)
				{
					e.Cancel = true;
					return;
				}
				// Yes accepts the calculated points into the points list. No discards them and
				// goes on with the close.
				if (messageBoxResult == MessageBoxResult.Yes && !this.AcceptCalculatedPoints())
				{
					e.Cancel = true;
					return;
				}
			}
			if (this.points.IsDirty)
			{
				MessageBoxResult messageBoxResult2 = global::System.Windows.MessageBox.Show("Points have been modified. Save changes?", "Save Translations?", MessageBoxButton.YesNoCancel);
				if (messageBoxResult2 == MessageBoxResult.Cancel)
				{
					e.Cancel = true;
					return;
				}
				// SavePoints may open Save As. Cancelling that dialog returns false, which keeps
				// the window open.
				if (messageBoxResult2 == MessageBoxResult.Yes && !this.SavePoints())
				{
					e.Cancel = true;
					return;
				}
			}
			global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.AlwaysOnTop = base.Topmost;
			global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.WindowTopLeft = new Point(base.Left, base.Top);
			global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.WindowSize = new Size(base.Width, base.Height);
			global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.DMS = this.DmsCheckItem.IsChecked.Value;
			global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.AutoOpenUSB = this.AutoOpenUsbCheckItem.IsChecked.GetValueOrDefault();
			global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.OnlyOpenUSBIfDefaultExists = this.OnlyOpenUsbIfDefaultItem.IsChecked.GetValueOrDefault();
			global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.DefaultImportFolder = this.DefaultImportFolderItem.EditValue?.ToString() ?? string.Empty;
			global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.DefaultUSBSubFolder = this.UsbSubFolderItem.EditValue?.ToString() ?? string.Empty;
			global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.Save();
			this.measurementServer.Stop();
		}

		private void OpenWebsite(object oSender, ItemClickEventArgs e)
		{
			try
			{
				Process.Start("https://docs.example/InstrumentIQ/InstrumentIQ_Readme.md");
			}
			catch (Exception ex)
			{
				global::System.Windows.MessageBox.Show("Error opening readme. " + ex.Message);
			}
		}

		private void ShowAbout(object oSender, ItemClickEventArgs e)
		{
			About about = new About();
			about.ShowDialog();
		}

		/// <summary>
		/// The grid's source is set to null before it is assigned again, so the refilled list shows
		/// even though it is the same object.
		/// </summary>
		private void Calculate(object oSender, ItemClickEventArgs e)
		{
			this.CalculatePoints();
			this.CalculatedGrid.ItemsSource = null;
			this.CalculatedGrid.ItemsSource = this.calculatedPoints;
		}

		/// <summary>
		/// The panel is visible only while the check item is checked. A null check state hides it.
		/// </summary>
		private void ToggleMeasurementsPanel(object oSender, ItemClickEventArgs e)
		{
			this.MeasurementsPanel.Visibility = ((!(e.Item as BarCheckItem).IsChecked.GetValueOrDefault()) ? Visibility.Collapsed : Visibility.Visible);
		}

		/// <summary>
		/// An empty name resets the points list and shows it empty. Otherwise the file is opened,
		/// and errors from Open reach the caller. FileName is set before Open runs, so a failed
		/// open leaves it changed, and OnWindowLoaded resets it in its catch block.
		/// </summary>
		private void OpenPointsFile(string fileName)
		{
			if (fileName == string.Empty)
			{
				this.points.FileName = fileName;
				this.PointsFileItem.EditValue = string.Empty;
				this.PointsFileItem.Content = string.Empty;
				this.PointsGrid.ItemsSource = null;
				this.points.Clear();
				this.points.IsDirty = false;
				this.PointsGrid.ItemsSource = this.points;
				return;
			}
			this.points.FileName = fileName;
			this.points.Open();
			this.PointsGrid.ItemsSource = null;
			this.PointsGrid.ItemsSource = this.points;
			this.PointsFileItem.EditValue = Path.GetFileName(fileName);
			this.PointsFileItem.Content = fileName;
			StringCollection stringCollection = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.PointsFileHistory;
			if (stringCollection == null)
			{
				stringCollection = new StringCollection();
				global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.PointsFileHistory = stringCollection;
			}
			// Keeps the points history most-recent-first with no duplicates and at most MaxHistory
			// entries, the same rule as the settings history.
			stringCollection.Remove(fileName);
			stringCollection.Insert(0, fileName);
			while (stringCollection.Count > global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.MaxHistory)
			{
				stringCollection.RemoveAt(stringCollection.Count - 1);
			}
			global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.LastPointsFile = fileName;
			global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.Save();
			this.SetStatus(this.points.Count + " Points Loaded");
			// For an empty file, a placeholder row is added and then removed, and IsDirty is reset
			// so that opening does not count as an edit.
			if (this.points.Count == 0)
			{
				StationMeasurements stationMeasurements = new StationMeasurements
				{
					StationName = "  Press To Add New Measurement"
				};
				this.points.Add(stationMeasurements);
				this.points.Remove(stationMeasurements);
				this.points.IsDirty = false;
			}
		}

		private void BrowsePointsFile(object oSender, RoutedEventArgs e)
		{
			System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.Title = "Open Points";
			openFileDialog.Filter = "RTO Files (*.txt)|*.txt|All files (*.*)|*.*";
			openFileDialog.FileName = this.points.FileName;
			if (openFileDialog.ShowDialog() == global::System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					this.OpenPointsFile(openFileDialog.FileName);
				}
				catch (Exception ex)
				{
					global::System.Windows.MessageBox.Show("Loading Error. " + ex.Message);
				}
			}
		}

		private void SavePointsClick(object oSender, ItemClickEventArgs e)
		{
			this.SavePoints();
		}

		/// <summary>
		/// Returns whether the points were saved. With no file name it goes to SavePointsAs, so a
		/// cancelled dialog also returns false, and OnWindowClosing uses that to keep the window
		/// open.
		/// </summary>
		private bool SavePoints()
		{
			if (this.points.FileName == string.Empty)
			{
				return this.SavePointsAs();
			}
			try
			{
				this.points.Save();
				return true;
			}
			catch (Exception ex)
			{
				global::System.Windows.MessageBox.Show("Error saving file. " + ex.Message);
				return false;
			}
		}

		private void SavePointsAsClick(object oSender, ItemClickEventArgs e)
		{
			this.SavePointsAs();
		}

		/// <summary>
		/// The chosen name is assigned before Save. After a successful save it moves to the front
		/// of the points history, and the history is trimmed to MaxHistory. Returns false on cancel
		/// or on error.
		/// </summary>
		private bool SavePointsAs()
		{
			System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.Title = "Save Points";
			saveFileDialog.Filter = "RTO Files (*.txt)|*.txt|All files (*.*)|*.*";
			if (saveFileDialog.ShowDialog() == global::System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					this.points.FileName = saveFileDialog.FileName;
					this.points.Save();
					StringCollection stringCollection = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.PointsFileHistory;
					if (stringCollection == null)
					{
						stringCollection = new StringCollection();
						global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.PointsFileHistory = stringCollection;
					}
					stringCollection.Remove(this.points.FileName);
					stringCollection.Insert(0, this.points.FileName);
					while (stringCollection.Count > global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.MaxHistory)
					{
						stringCollection.RemoveAt(stringCollection.Count - 1);
					}
					global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.Save();
				}
				catch (Exception ex)
				{
					global::System.Windows.MessageBox.Show("Error saving file. " + ex.Message);
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// One menu item per points history entry, each opening that file through
		/// OnPointsHistoryClick. No menu opens when the history is empty or null.
		/// </summary>
		private void ShowPointsHistory(object oSender, ItemClickEventArgs e)
		{
			ContextMenu contextMenu = new ContextMenu();
			StringCollection pointsFileHistory = global::BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.PointsFileHistory;
			if (pointsFileHistory != null)
			{
				foreach (string header in pointsFileHistory)
				{
					MenuItem menuItem = new MenuItem
					{
						Header = header
					};
					menuItem.Click += this.OnPointsHistoryClick;
					contextMenu.Items.Add(menuItem);
				}
			}
			if (contextMenu.Items.Count > 0)
			{
				contextMenu.PlacementTarget = this;
				contextMenu.IsOpen = true;
			}
		}

		private void OnPointsHistoryClick(object oSender, RoutedEventArgs e)
		{
			try
			{
				string fileName = (oSender as MenuItem).Header.ToString();
				this.OpenPointsFile(fileName);
			}
			catch (Exception ex)
			{
				global::System.Windows.MessageBox.Show("Loading Error. " + ex.Message);
			}
		}

		/// <summary>
		/// Marks the points as modified, so closing the window asks to save them.
		/// </summary>
		private void OnPointCellValueChanged(object oSender, CellValueChangedEventArgs e)
		{
			if (e.OldValue != e.Value)
			{
				this.points.IsDirty = true;
			}
		}

		/// <summary>
		/// ChangeKey returning false, when the new name is already taken, marks the row invalid
		/// with a critical error. The grid then keeps the row in error until the name is fixed.
		/// </summary>
		private void OnPointValidateRow(object oSender, GridRowValidationEventArgs e)
		{
			StationMeasurements stationMeasurements = e.Row as StationMeasurements;
			if (!this.points.ChangeKey(stationMeasurements))
			{
				e.IsValid = false;
				e.ErrorContent = "Name Change Failed! Observation Name Exists";
				e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
			}
		}

		private void OnPointInvalidRowException(object oSender, InvalidRowExceptionEventArgs e)
		{
			// Shows the validation error in the grid, not as an exception dialog.
			e.ExceptionMode = ExceptionMode.DisplayError;
		}

		private void CopyPoints(object oSender, RoutedEventArgs e)
		{
			this.PointsGrid.View.ClipboardCopyWithHeaders = false;
			this.PointsGrid.View.CopyToClipboard();
		}

		private void CopyPointsWithHeaders(object oSender, RoutedEventArgs e)
		{
			this.PointsGrid.View.ClipboardCopyWithHeaders = true;
			this.PointsGrid.View.CopyToClipboard();
		}

		/// <summary>
		/// Selected rows are gathered first and removed afterwards. Removing during the index loop
		/// would shift the indexes and skip rows. Only a Yes answer deletes, and No or Cancel
		/// leaves the list as it is.
		/// </summary>
		private void DeletePoints(object oSender, RoutedEventArgs e)
		{
			List<StationMeasurements> list = new List<StationMeasurements>();
			for (int i = 0; i < this.points.Count; i++)
			{
				if (this.PointsGrid.View.IsRowSelected(i))
				{
					list.Add(this.points[i] as StationMeasurements);
				}
			}
			if (list.Count > 0 && global::System.Windows.MessageBox.Show("Are you sure you want to delete selected observations?", "Delete Locations", MessageBoxButton.YesNoCancel) == MessageBoxResult.Yes)
			{
				foreach (StationMeasurements item in list)
				{
					this.points.Remove(item);
				}
			}
		}

		/// <summary>
		/// calculatedPoints is searched before points. A point computed earlier in the same run can
		/// therefore act as a known point for later stations, and it takes priority over a stored
		/// point with the same name.
		/// </summary>
		private StationMeasurements FindStation(string stationName)
		{
			StationMeasurements stationMeasurements = this.calculatedPoints.Lookup(stationName);
			if (stationMeasurements == null)
			{
				stationMeasurements = this.points.Lookup(stationName);
			}
			return stationMeasurements;
		}

		/// <summary>
		/// Needs a loaded set. calculatedPoints is cleared, and then each station is processed in
		/// set order. When a station yields nothing, the user can stop the run with Cancel, and
		/// points already computed stay in the list.
		/// </summary>
		private void CalculatePoints()
		{
			if (this.measurementSet == null)
			{
				global::System.Windows.MessageBox.Show("No observations");
				return;
			}
			this.calculatedPoints.Clear();
			foreach (StationMeasurements item in this.measurementSet)
			{
				if (!this.CalculateFromStation(item) && global::System.Windows.MessageBox.Show("No points defined for '" + item.StationName + "'\n\nPress OK to continue; otherwise Press Cancel.", "Missing points", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Returns false when the station itself has no known coordinates, or when none of its
		/// computations succeed. The found station's X, Y and Z must all be set, because their
		/// Value is read.
		/// </summary>
		private bool CalculateFromStation(StationMeasurements obs)
		{
			StationMeasurements stationMeasurements = this.FindStation(obs.StationName);
			if (stationMeasurements == null)
			{
				return false;
			}
			PointCalculationList pointCalculationList = new PointCalculationList();
			// Walks consecutive pairs of measurements, so n measurements give n − 1 pairs. With
			// zero or one measurement nothing is computed. A pair adds a computation only when
			// exactly one of its two points is known, and pairs with both or neither known are
			// skipped.
			for (int num = 0; num < obs.MeasureMents.Count - 1; num++)
			{
				Measurement measurement = obs.MeasureMents[num];
				Measurement measurement2 = obs.MeasureMents[num + 1];
				StationMeasurements stationMeasurements2 = this.FindStation(measurement.PointName);
				StationMeasurements stationMeasurements3 = this.FindStation(measurement2.PointName);
				if (stationMeasurements2 != null)
				{
					if (stationMeasurements3 == null && measurement2.HA.HasValue && measurement.HA.HasValue && measurement2.VA.HasValue && measurement2.SD.HasValue)
					{
						// The bearing to the unknown point is the known point's BearingFrom the
						// station, plus the horizontal-angle difference. Example: a bearing of 90,
						// a known HA of 10 and an unknown HA of 40 give 120. VA and SD come from
						// the unknown point's measurement, and the reflector height comes from the
						// known point's measurement.
						pointCalculationList.Add(measurement2.PointName, measurement.ReflectorHeight, stationMeasurements2.BearingFrom(stationMeasurements) + measurement2.HA.Value - measurement.HA.Value, measurement2.VA.Value, measurement2.SD.Value);
					}
				}
				else if (stationMeasurements3 != null && measurement2.HA.HasValue && measurement.HA.HasValue && measurement.VA.HasValue && measurement.SD.HasValue)
				{
					// The mirror case, where the second point of the pair is the known one. The
					// angle difference is reversed to match.
					pointCalculationList.Add(measurement.PointName, measurement2.ReflectorHeight, stationMeasurements3.BearingFrom(stationMeasurements) + measurement.HA.Value - measurement2.HA.Value, measurement.VA.Value, measurement.SD.Value);
				}
			}
			bool result = false;
			foreach (PointCalculation item in pointCalculationList)
			{
				double result2 = 0.0;
				double result3 = 0.0;
				double result4 = 0.0;
				// Calculate starts from the station's coordinates and returns the new point's X, Y
				// and Z through out parameters. Only a true result adds the point, which copies
				// the field-book details of the observation.
				if (item.Calculate(stationMeasurements.X.Value, stationMeasurements.Y.Value, stationMeasurements.Z.Value, out result2, out result3, out result4))
				{
					StationMeasurements item2 = new StationMeasurements
					{
						StationName = item.PointName,
						InstrumentHeight = obs.InstrumentHeight,
						Date = obs.Date,
						FieldBook = obs.FieldBook,
						FieldBookPage = obs.FieldBookPage,
						Surveyor = obs.Surveyor,
						Location = obs.Location,
						X = result2,
						Y = result3,
						Z = result4
					};
					this.calculatedPoints.Add(item2);
					result = true;
				}
			}
			return result;
		}

		private void TogglePointsPanel(object oSender, ItemClickEventArgs e)
		{
			this.PointsPanel.Visibility = ((!(e.Item as BarCheckItem).IsChecked.GetValueOrDefault()) ? Visibility.Collapsed : Visibility.Visible);
		}

		private void CopyCalculatedPoints(object oSender, RoutedEventArgs e)
		{
			this.CalculatedGrid.View.ClipboardCopyWithHeaders = false;
			this.CalculatedGrid.View.CopyToClipboard();
		}

		private void CopyCalculatedPointsWithHeaders(object oSender, RoutedEventArgs e)
		{
			this.CalculatedGrid.View.ClipboardCopyWithHeaders = true;
			this.CalculatedGrid.View.CopyToClipboard();
		}

		/// <summary>
		/// Same select-then-remove pattern as DeletePoints, applied to the calculated list.
		/// </summary>
		private void DeleteCalculatedPoints(object oSender, RoutedEventArgs e)
		{
			List<StationMeasurements> list = new List<StationMeasurements>();
			for (int i = 0; i < this.calculatedPoints.Count; i++)
			{
				if (this.CalculatedGrid.View.IsRowSelected(i))
				{
					list.Add(this.calculatedPoints[i] as StationMeasurements);
				}
			}
			if (list.Count > 0 && global::System.Windows.MessageBox.Show("Are you sure you want to delete selected observations?", "Delete Locations", MessageBoxButton.YesNoCancel) == MessageBoxResult.Yes)
			{
				foreach (StationMeasurements item in list)
				{
					this.calculatedPoints.Remove(item);
				}
			}
		}

		private void TransferPoints(object oSender, ItemClickEventArgs e)
		{
			if (global::System.Windows.MessageBox.Show("Translations should be preview before accepting.  Accept translations?", "Accept Translations?", MessageBoxButton.YesNoCancel) == MessageBoxResult.Yes)
			{
				this.AcceptCalculatedPoints();
			}
		}

		/// <summary>
		/// Merges each calculated point into points by station name. Missing names are added, and
		/// existing entries have their details and coordinates overwritten. The calculated list is
		/// then cleared, and the method always returns true.
		/// </summary>
		private bool AcceptCalculatedPoints()
		{
			foreach (StationMeasurements item in this.calculatedPoints)
			{
				StationMeasurements stationMeasurements = this.points.Lookup(item.StationName);
				if (stationMeasurements == null)
				{
					stationMeasurements = new StationMeasurements
					{
						StationName = item.StationName
					};
					this.points.Add(stationMeasurements);
				}
				stationMeasurements.Date = item.Date;
				stationMeasurements.FieldBook = item.FieldBook;
				stationMeasurements.FieldBookPage = item.FieldBookPage;
				stationMeasurements.InstrumentHeight = item.InstrumentHeight;
				stationMeasurements.Location = item.Location;
				stationMeasurements.Surveyor = item.Surveyor;
				stationMeasurements.X = item.X;
				stationMeasurements.Y = item.Y;
				stationMeasurements.Z = item.Z;
			}
			this.calculatedPoints.Clear();
			return true;
		}

		/// <summary>
		/// Needs both a focused measurement and a focused station, and the user must confirm. The
		/// grid is rebound after the removal to show the shorter list.
		/// </summary>
		private void DeleteMeasurement(object oSender, RoutedEventArgs e)
		{
			Measurement measurement = this.MeasurementGrid.GetFocusedRow() as Measurement;
			if (measurement != null && global::System.Windows.MessageBox.Show("Sure you want to delete this observation?", "Delete Observation", MessageBoxButton.YesNo) == MessageBoxResult.Yes && this.StationGrid.GetFocusedRow() is StationMeasurements stationMeasurements)
			{
				stationMeasurements.MeasureMents.Remove(measurement);
				this.MeasurementGrid.ItemsSource = null;
				this.MeasurementGrid.ItemsSource = stationMeasurements.MeasureMents;
			}
		}

		/// <summary>
		/// Swaps the focused measurement with the one before it. Nothing happens at index 0, or
		/// when it is not found (IndexOf gives -1). The grid is then rebound and focus goes back to
		/// the moved row.
		/// </summary>
		private void MoveMeasurementUp(object oSender, RoutedEventArgs e)
		{
			Measurement measurement = this.MeasurementGrid.GetFocusedRow() as Measurement;
			if (measurement != null && this.StationGrid.GetFocusedRow() is StationMeasurements stationMeasurements)
			{
				int index = stationMeasurements.MeasureMents.IndexOf(measurement);
				if (index > 0)
				{
					Measurement item = stationMeasurements.MeasureMents[index - 1];
					stationMeasurements.MeasureMents[index - 1] = stationMeasurements.MeasureMents[index];
					stationMeasurements.MeasureMents[index] = item;
					this.MeasurementGrid.ItemsSource = null;
					this.MeasurementGrid.ItemsSource = stationMeasurements.MeasureMents;
					this.MeasurementGrid.View.FocusedRow = measurement;
				}
			}
		}

		/// <summary>
		/// Swaps the focused measurement with the one after it, then rebinds the grid and focuses
		/// the moved row again.
		/// </summary>
		private void MoveMeasurementDown(object oSender, RoutedEventArgs e)
		{
			Measurement measurement = this.MeasurementGrid.GetFocusedRow() as Measurement;
			if (measurement != null && this.StationGrid.GetFocusedRow() is StationMeasurements stationMeasurements)
			{
				int index = stationMeasurements.MeasureMents.IndexOf(measurement);
				if (index < stationMeasurements.MeasureMents.Count - 1)
				{
					Measurement item = stationMeasurements.MeasureMents[index + 1];
					stationMeasurements.MeasureMents[index + 1] = stationMeasurements.MeasureMents[index];
					stationMeasurements.MeasureMents[index] = item;
					this.MeasurementGrid.ItemsSource = null;
					this.MeasurementGrid.ItemsSource = stationMeasurements.MeasureMents;
					this.MeasurementGrid.View.FocusedRow = measurement;
				}
			}
		}

		private void OnDmsChanged(object oSender, ItemClickEventArgs e)
		{
			this.UpdateDmsColumns();
		}

		/// <summary>
		/// visibleIndex gives the visible columns consecutive indexes in collection order; the angle
		/// columns that are hidden get -1 and take no slot.
		/// </summary>
		private void UpdateDmsColumns()
		{
			int visibleIndex = 0;
			bool dms = this.DmsCheckItem.IsChecked == true;
			for (int i = 0; i < this.MeasurementGrid.Columns.Count; i++)
			{
				GridColumn gridColumn = this.MeasurementGrid.Columns[i];
				switch (gridColumn.Name)
				{
				case "DMSHA":
				case "DMSVA":
					if (!dms)
					{
						gridColumn.Visible = false;
						gridColumn.VisibleIndex = -1;
					}
					else
					{
						gridColumn.Visible = true;
						gridColumn.VisibleIndex = visibleIndex++;
					}
					break;
				case "HA":
				case "VA":
					if (!dms)
					{
						gridColumn.Visible = true;
						gridColumn.VisibleIndex = visibleIndex++;
					}
					else
					{
						gridColumn.Visible = false;
						gridColumn.VisibleIndex = -1;
					}
					break;
				default:
					// Columns other than the angle ones keep their Visible state and only get the
					// next index.
					gridColumn.VisibleIndex = visibleIndex++;
					break;
				}
			}
		}

		/// <summary>
		/// Restores the snapshot and then rebinds the same set through SetMeasurementSet, which
		/// also sends it to the server again.
		/// </summary>
		private void RevertChanges(object oSender, ItemClickEventArgs e)
		{
			this.measurementSet.RevertToOriginal();
			this.SetMeasurementSet(this.GetMeasurementSet());
		}

		/// <summary>
		/// The row handle is used as an index into both the current set and OriginalList, so a row
		/// is compared with the original at the same position. A moved station is therefore
		/// compared with whatever original now sits at its index.
		/// </summary>
		private void OnStationCellAppearance(object oSender, CustomCellAppearanceEventArgs e)
		{
			int rowHandle = e.RowHandle;
			if (rowHandle < 0 || rowHandle >= this.measurementSet.Count || e.Column == null)
			{
				return;
			}
			StationMeasurements stationMeasurements = this.measurementSet[rowHandle];
			StationMeasurements stationMeasurements2 = this.measurementSet.OriginalList[rowHandle];
			bool flag = false;
			string fieldName = e.Column.FieldName;
			if (fieldName != null)
			{
				// Dispatches on the name's length and then on one character before the full string
				// comparison. Only X, Y, Z, StationCode, StationName, InstrumentHeight,
				// ReflectorHeight and Date are compared, and any other column is never
				// highlighted.
				switch (fieldName.Length)
				{
				case 1:
					switch (fieldName[0])
					{
					case 'X':
						flag = !this.ValuesEqual(stationMeasurements.X, stationMeasurements2.X);
						break;
					case 'Y':
						flag = !this.ValuesEqual(stationMeasurements.Y, stationMeasurements2.Y);
						break;
					case 'Z':
						flag = !this.ValuesEqual(stationMeasurements.Z, stationMeasurements2.Z);
						break;
					}
					break;
				case 11:
					switch (fieldName[7])
					{
					case 'C':
						if (fieldName == "StationCode")
						{
							flag = stationMeasurements.StationCode != stationMeasurements2.StationCode;
						}
						break;
					case 'N':
						if (fieldName == "StationName")
						{
							flag = stationMeasurements.StationName != stationMeasurements2.StationName;
						}
						break;
					}
					break;
				case 16:
					if (fieldName == "InstrumentHeight")
					{
						flag = !this.ValuesEqual(stationMeasurements.InstrumentHeight, stationMeasurements2.InstrumentHeight);
					}
					break;
				case 15:
					if (fieldName == "ReflectorHeight")
					{
						flag = !this.ValuesEqual(stationMeasurements.ReflectorHeight, stationMeasurements2.ReflectorHeight);
					}
					break;
				case 4:
					if (fieldName == "Date")
					{
						// Only the calendar date is compared, so a change in the time of day alone
						// is not highlighted.
						flag = stationMeasurements.Date.Date != stationMeasurements2.Date.Date;
					}
					break;
				}
			}
			// A changed value gets a light red foreground. Setting Handled keeps the grid's
			// default colour from applying.
			if (flag && e.Property == TextBlock.ForegroundProperty)
			{
				e.Result = new SolidColorBrush(global::System.Windows.Media.Color.FromRgb(byte.MaxValue, 128, 128));
				e.Handled = true;
			}
		}

		/// <summary>
		/// Two missing values are equal, and one missing value is not equal to a present one. Two
		/// present values are equal within 1E-08. Example: 1.000000001 and 1.0 differ by 1E-09 and
		/// count as equal.
		/// </summary>
		private bool ValuesEqual(double? value1, double? value2)
		{
			if (!value1.HasValue)
			{
				if (!value2.HasValue)
				{
					return true;
				}
				return false;
			}
			if (!value2.HasValue)
			{
				if (!value1.HasValue)
				{
					return true;
				}
				return false;
			}
			return Math.Abs(value1.Value - value2.Value) < 1E-08;
		}

		private void OnMeasurementCellAppearance(object oSender, CustomCellAppearanceEventArgs e)
		{
			// A negative CurrentIndex means no station has been focused yet, so nothing is
			// highlighted.
			if (this.measurementSet.CurrentIndex < 0)
			{
				return;
			}
			StationMeasurements stationMeasurements = this.measurementSet[this.measurementSet.CurrentIndex];
			StationMeasurements stationMeasurements2 = this.measurementSet.OriginalList[this.measurementSet.CurrentIndex];
			int rowHandle = e.RowHandle;
			if (rowHandle < 0 || rowHandle >= stationMeasurements.MeasureMents.Count || e.Column == null)
			{
				return;
			}
			bool flag = false;
			// A row past the end of the original station's list is new, so each of its cells is
			// highlighted.
			if (rowHandle >= stationMeasurements2.MeasureMents.Count)
			{
				flag = true;
			}
			else
			{
				Measurement measurement = stationMeasurements.MeasureMents[rowHandle];
				Measurement measurement2 = stationMeasurements2.MeasureMents[rowHandle];
				string fieldName = e.Column.FieldName;
				if (fieldName != null)
				{
					switch (fieldName.Length)
					{
					case 2:
						switch (fieldName[0])
						{
						case 'H':
							if (!(fieldName == "HA"))
							{
								if (fieldName == "HD")
								{
									flag = !this.ValuesEqual(measurement.HD, measurement2.HD);
								}
							}
							else
							{
								flag = !this.ValuesEqual(measurement.HA, measurement2.HA);
							}
							break;
						case 'S':
							if (fieldName == "SD")
							{
								flag = !this.ValuesEqual(measurement.SD, measurement2.SD);
							}
							break;
						case 'V':
							if (!(fieldName == "VA"))
							{
								if (fieldName == "VD")
								{
									flag = !this.ValuesEqual(measurement.VD, measurement2.VD);
								}
							}
							else
							{
								flag = !this.ValuesEqual(measurement.VA, measurement2.VA);
							}
							break;
						}
						break;
					case 5:
						switch (fieldName[0])
						{
						case 'H':
							if (fieldName == "HADMS")
							{
								flag = measurement.HADMS != measurement2.HADMS;
							}
							break;
						case 'V':
							if (fieldName == "VADMS")
							{
								flag = measurement.VADMS != measurement2.VADMS;
							}
							break;
						}
						break;
					case 9:
						switch (fieldName[5])
						{
						case 'C':
							if (fieldName == "PointCode")
							{
								flag = measurement.PointCode != measurement2.PointCode;
							}
							break;
						case 'N':
							if (fieldName == "PointName")
							{
								flag = measurement.PointName != measurement2.PointName;
							}
							break;
						}
						break;
					case 1:
						switch (fieldName[0])
						{
						case 'X':
							flag = !this.ValuesEqual(measurement.X, measurement2.X);
							break;
						case 'Y':
							flag = !this.ValuesEqual(measurement.Y, measurement2.Y);
							break;
						case 'Z':
							flag = !this.ValuesEqual(measurement.Z, measurement2.Z);
							break;
						}
						break;
					case 15:
						if (fieldName == "ReflectorHeight")
						{
							flag = !this.ValuesEqual(measurement.ReflectorHeight, measurement2.ReflectorHeight);
						}
						break;
					// Field names of three or four characters are never compared.
					case 3:
					case 4:
						break;
					}
				}
			}
			if (flag && e.Property == TextBlock.ForegroundProperty)
			{
				e.Result = new SolidColorBrush(global::System.Windows.Media.Color.FromRgb(byte.MaxValue, 128, 128));
				e.Handled = true;
			}
		}

		/// <summary>
		/// Swaps the focused station with the previous one. The grid is rebound to show the new
		/// order, and focus is put back on the moved station.
		/// </summary>
		private void MoveStationUp(object oSender, ItemClickEventArgs e)
		{
			if (this.StationGrid.GetFocusedRow() is StationMeasurements stationMeasurements)
			{
				int index = this.measurementSet.IndexOf(stationMeasurements);
				if (index > 0)
				{
					StationMeasurements neighbour = this.measurementSet[index - 1];
					this.measurementSet[index - 1] = this.measurementSet[index];
					this.measurementSet[index] = neighbour;
					this.StationGrid.ItemsSource = null;
					this.StationGrid.ItemsSource = this.measurementSet;
					this.StationGrid.View.FocusedRow = stationMeasurements;
				}
			}
		}

		/// <summary>
		/// Swaps the focused station with the next one, then rebinds the grid and focuses the moved
		/// station again.
		/// </summary>
		private void MoveStationDown(object oSender, ItemClickEventArgs e)
		{
			if (this.StationGrid.GetFocusedRow() is StationMeasurements stationMeasurements)
			{
				int index = this.measurementSet.IndexOf(stationMeasurements);
				if (index < this.measurementSet.Count - 1)
				{
					StationMeasurements neighbour = this.measurementSet[index + 1];
					this.measurementSet[index + 1] = this.measurementSet[index];
					this.measurementSet[index] = neighbour;
					this.StationGrid.ItemsSource = null;
					this.StationGrid.ItemsSource = this.measurementSet;
					this.StationGrid.View.FocusedRow = stationMeasurements;
				}
			}
		}

		/// <summary>
		/// The login dialog is shown only when the current Windows user fails the privilege check.
		/// Admin rights are granted only when the identity from that dialog passes IsPrivileged. A
		/// cancelled dialog changes nothing.
		/// </summary>
		private void AdminLogin(object oSender, ItemClickEventArgs e)
		{
			bool? flag = true;
			WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
			if (!this.IsPrivileged(windowsIdentity))
			{
				winLogin winLogin = new winLogin();
				bool? flag2 = winLogin.ShowDialog();
				if (!(flag2.GetValueOrDefault() == flag.GetValueOrDefault() && flag2.HasValue))
				{
					return;
				}
				if (this.IsPrivileged(winLogin.GetIdentity()))
				{
					this.isAdmin = flag.Value;
					this.ApplyPrivileges();
				}
				else
				{
					global::System.Windows.MessageBox.Show("You do now have sufficient privileges.\r\rAdministrator privileges are required.\r\rPlease use the Administrator login.");
				}
			}
		}

		/// <summary>
		/// Used with Dispatcher.BeginInvoke to queue an error message onto the UI thread.
		/// </summary>
		private delegate void StatusErrorDelegate(string message);

		/// <summary>
		/// Used with Dispatcher.BeginInvoke to queue a downloaded set onto the UI thread.
		/// </summary>
		private delegate void LoadedSetDelegate(MeasurementSet measurementSet);
	}
}
