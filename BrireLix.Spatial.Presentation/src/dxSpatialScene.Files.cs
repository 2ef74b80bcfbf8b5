/*
 * Turns files chosen by the user into layers of the scene and manages the saved scene files, the
 * recent-files list, background map layers, the projection indicator, the view-scale box and the
 * toggled view commands. A user pick in the open dialog is mapped to a Loading.Sources entry,
 * whose Handler is one of the Add…Layer methods here; each builds a Layer on SceneView.Engine,
 * attaches a loader, sets CommandText or ConnectionString, Description and Dimension, then passes
 * it to AddLayer with the entry's Prompt. OpenSpatialFile and SaveSpatial read and write the whole
 * scene through SceneView/MainScene streams and keep Engine.BasePath pointing at the file.
 * Read-only mode is lifted and reapplied around file prompts through MakeReadOnly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraVerticalGrid.Rows;
using BrireLix.Spatial.Controls.UITools;
using BrireLix.Spatial.Dashboard;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.Controls.Forms.Publish_Spatial;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.Controls.Commands.Scene_Commands;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Data;
using BrireLix.Spatial.VU.Models;
using VU.Schema;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.Controls.Renderers;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.LayerLoaders.Windows_Forms;
using BrireLix.Spatial.Utilities;
using VU.Server;
using BrireLix.Spatial.Presentation.Properties;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.VU.Geometry;
using BrireLix.Spatial.VU.Option;
using Data = BrireLix.Spatial.VU.Data;
using DevExpress.XtraEditors.Controls;

namespace BrireLix.Spatial.Presentation
{
    public partial class dxSpatialScene : UserControl, ISpatialUIHost, IUINotify, IBusyNotify, IStoryBoard, IViewState
    {
        /// <summary>
        /// Precondition: file must exist, because it is opened to measure its size.
        /// entry.LoaderType must implement ILayerLoader and have a public parameterless
        /// constructor; otherwise the loader is null and the next line throws. The loader is linked
        /// back to its layer before any other property is set.
        /// </summary>
        private void AddFileLayer(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            var newLayer = new Layer(SceneView.Engine);
            newLayer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
            newLayer.Loader.Layer = newLayer;
            newLayer.CommandText = file;
            newLayer.Description = GetLayerDisplayName(file);
            newLayer.Dimension = 2;
            using (var fs = File.OpenRead(file))
            {
                // Files larger than 5,000,000 bytes are marked for dynamic loading, so a
                // 6,000,000-byte file gets DynamicLoad = true, while a 4,999,999-byte file keeps
                // the layer's default.
                if (fs.Length > 5000000)
                {
                    newLayer.DynamicLoad = true;
                }
            }
            AddLayer(newLayer, (parent as Layer), bNoPrompt, entry.Prompt, false);
            return;

        }

        /// <summary>
        /// The ":World" suffix on CommandText is passed to the loader as part of its command
        /// string; the file itself is not opened here.
        /// </summary>
        private void AddProjectedLayer(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            var newLayer = new Layer(SceneView.Engine);
            newLayer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
            newLayer.Loader.Layer = newLayer;
            newLayer.CommandText = file + ":World";
            newLayer.Description = GetLayerDisplayName(file);
            newLayer.Dimension = 3;

            // The world Mercator WKT is applied only when the engine has no projection data or its
            // projection is not a projected one; otherwise ProjectionWKT keeps the layer's
            // default.
            if ((SceneView.Engine.ProjectionData == null) || (!SceneView.Engine.ProjectionData.IsProjected))
            {
                newLayer.ProjectionWKT = CoordinateTransformation.WorldMercatorWKT;
            }
            AddLayer(newLayer, (parent as Layer), bNoPrompt, entry.Prompt, false);
        }

        /// <summary>
        /// Chooses Dimension from the entry's description text. Checks run in order, so "Point"
        /// wins over the others: "Multi-Polygon" gives 3, "Multi-Line String" gives 1, and a
        /// description matching none of the three leaves Dimension at the Layer default.
        /// </summary>
        private void AddDimensionedLayer(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            var newLayer = new Layer(SceneView.Engine);

            newLayer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
            newLayer.Loader.Layer = newLayer;
            newLayer.CommandText = file;
            newLayer.Description = GetLayerDisplayName(file);

            if (entry.Description.Contains("Point"))
            {
                newLayer.Dimension = 0;
            }
            else if (entry.Description.Contains("Multi-Line"))  // _must_ test multiline before line, as line is a subset of multiline
            {
                newLayer.Dimension = 1;
            }
            else if (entry.Description.Contains("Multi-Poly"))  // _must_ test multipoly before poly, as poly is a subset of multipoly
            {
                newLayer.Dimension = 3;
            }
            AddLayer(newLayer, (parent as Layer), bNoPrompt, entry.Prompt, false);
            return;
        }

        /// <summary>
        /// Same dimension choice as AddDimensionedLayer, but the chosen path or text goes into
        /// ConnectionString instead of CommandText. GetLayerDisplayName still cuts it at the last
        /// '\' or ':', so a connection string containing either character is shown only from that
        /// point on.
        /// </summary>
        private void AddConnectionLayer(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            var newLayer = new Layer(SceneView.Engine);
            newLayer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
            newLayer.Loader.Layer = newLayer;

            newLayer.ConnectionString = file;
            newLayer.Description = GetLayerDisplayName(file);
            if (entry.Description.Contains("Point"))
            {
                newLayer.Dimension = 0;
            }
            else if (entry.Description.Contains("Multi-Line"))  // _must_ test multiline before line, as line is a subset of multiline
            {
                newLayer.Dimension = 1;
            }
            else if (entry.Description.Contains("Multi-Poly"))  // _must_ test multipoly before poly, as poly is a subset of multipoly
            {
                newLayer.Dimension = 3;
            }

            AddLayer(newLayer, (parent as Layer), bNoPrompt, entry.Prompt, false);
            return;
        }

        /// <summary>
        /// Strips the extension, turns underscores into spaces, then keeps only the text after the
        /// last '\' or ':'. Example: "C:\data\road_lines.shp" becomes "C:\data\road lines", then
        /// "road lines". A name with no extension loses nothing at the first step, and
        /// "C:roads.shp" becomes "roads" through the ':' case.
        /// </summary>
        private string GetLayerDisplayName(string file)
        {
            string desc = file.Substring(0, file.Length - Path.GetExtension(file).Length).Replace('_', ' ');
            int iDrv = desc.LastIndexOfAny(new char[] { '\\', ':' });
            if (iDrv >= 0)
            {
                desc = desc.Substring(iDrv + 1);
            }

            return desc;
        }

        /// <summary>
        /// Uses ShapeFileLayerLoader directly and ignores entry.LoaderType. When
        /// EnsureDynamicLoadBounds returns true, the user sees the computed MaximumScale, but the
        /// layer is still added afterwards.
        /// </summary>
        private void AddShapeFileLayer(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            var newLayer = new Layer(SceneView.Engine);
            var loader = new ShapeFileLayerLoader();
            newLayer.Loader = loader;

            newLayer.Loader.Layer = newLayer;
            newLayer.CommandText = file;
            newLayer.Description = GetLayerDisplayName(file);
            if (loader.EnsureDynamicLoadBounds())
            {
                System.Windows.Forms.MessageBox.Show("The scale you have selected for this theme is too large and may cause it to be displayed incorrectly. Applying it anyway. To have no maximum scale limit on your theme, enter a value of 0 as the maximum view scale.\r\n\r\nThe calculated maximum scale is " + newLayer.MaximumScale.ToString());
            }
            AddLayer(newLayer, (parent as Layer), bNoPrompt, entry.Prompt, false);
            return;
        }

        /// <summary>
        /// Like the generic handlers, but always uses MapFileLayerLoader, whatever type the entry
        /// names.
        /// </summary>
        private void AddMapFileLayer(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            var newLayer = new Layer(SceneView.Engine);
            var loader = new MapFileLayerLoader();
            newLayer.Loader = loader;

            newLayer.Loader.Layer = newLayer;
            newLayer.CommandText = file;
            newLayer.Description = GetLayerDisplayName(file);
            AddLayer(newLayer, (parent as Layer), bNoPrompt, entry.Prompt, false);
        }

        /// <summary>
        /// Adds the layer with Display set to false, so it joins the layer set but is not drawn
        /// until it is switched on.
        /// </summary>
        private void AddHiddenLayer(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            var newLayer = new Layer(SceneView.Engine);

            newLayer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
            newLayer.Loader.Layer = newLayer;
            newLayer.CommandText = file;
            newLayer.Display = false;
            newLayer.Description = GetLayerDisplayName(file);

            AddLayer(newLayer, (parent as Layer), bNoPrompt, entry.Prompt, false);
            return;
        }

        /// <summary>
        /// Builds an OLE DB connection string from the file name. A name ending in "mdb" in any
        /// letter case gets the first provider prefix, and any other name gets the second. "Data
        /// Source=" plus the path is then appended, so "parcels.mdb" ends as the first prefix
        /// followed by "Data Source=parcels.mdb".
        /// </summary>
        private void AddDataFileLayer(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            var newLayer = new Layer(SceneView.Engine);
            newLayer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
            newLayer.Loader.Layer = newLayer;
            if (file.ToLower().EndsWith("mdb"))
            {
                newLayer.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;";
            }
            else
            {
                newLayer.ConnectionString = "Provider=Microsoft.VFPOLEDB.1;";
            }
            newLayer.ConnectionString = newLayer.ConnectionString + "Data Source=" + file;
            newLayer.Description = GetLayerDisplayName(file);
            AddLayer(newLayer,
                      (parent as Layer),
                      bNoPrompt, entry.Prompt, false);
        }

        private void AddReplacedPathLayer(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            var newLayer = new Layer(SceneView.Engine);
            newLayer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
            newLayer.Loader.Layer = newLayer;
            // The whole path is lowercased before ".xyz" is replaced with ".shp", so an upper-case
            // extension also matches. The original path is kept after "::". Example:
            // "C:\Data\Roads.XYZ" gives "c:\data\roads.shp::C:\Data\Roads.XYZ". Every ".xyz" in
            // the path is replaced, including any inside folder names.
            newLayer.CommandText = file.ToLower().Replace(".xyz", @".shp") + "::" + file;
            newLayer.Dimension = 3;
            newLayer.Description = GetLayerDisplayName(file);
            AddLayer(newLayer,
                      (parent as Layer),
                      bNoPrompt, entry.Prompt, false);
        }

        private void AddDefinitionLayer(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            var newLayer = new Layer(SceneView.Engine);
            newLayer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
            newLayer.Loader.Layer = newLayer;
            newLayer.Dimension = 3;
            newLayer.Description = GetLayerDisplayName(file);
            // The order is the reverse of AddReplacedPathLayer: the chosen file comes first and
            // its sibling .shp second. Example: "D:\m\zones.def" gives
            // "D:\m\zones.def::D:\m\zones.shp".
            newLayer.CommandText = file + "::" + Path.ChangeExtension(file, ".shp");
            AddLayer(newLayer,
                      (parent as Layer),
                      bNoPrompt, entry.Prompt, false);
        }

        private void AddSuffixedLayer(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            var newLayer = new Layer(SceneView.Engine);
            newLayer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
            newLayer.Loader.Layer = newLayer;
            // ".map" is appended to the full name rather than replacing the extension, so
            // "roads.shp" becomes "roads.shp.map".
            newLayer.CommandText = file + ".map";
            newLayer.Dimension = 3;
            newLayer.Description = GetLayerDisplayName(file);
            AddLayer(newLayer,
                      (parent as Layer),
                      bNoPrompt, entry.Prompt, false);
        }

        /// <summary>
        /// Loads the file itself with the "::This" suffix and forces a line dimension (1).
        /// AddPointLayer below does the same with dimension 0.
        /// </summary>
        private void AddLineLayer(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            var newLayer = new Layer(SceneView.Engine);
            newLayer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
            newLayer.Loader.Layer = newLayer;
            newLayer.CommandText = file + "::This";
            newLayer.Description = GetLayerDisplayName(file);
            newLayer.Dimension = 1;
            AddLayer(newLayer,
                      (parent as Layer),
                      bNoPrompt, entry.Prompt, false);
        }

        private void AddPointLayer(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            var newLayer = new Layer(SceneView.Engine);
            newLayer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
            newLayer.Loader.Layer = newLayer;
            newLayer.CommandText = file + "::This";
            newLayer.Description = GetLayerDisplayName(file);
            newLayer.Dimension = 0;
            AddLayer(newLayer,
                      (parent as Layer),
                      bNoPrompt, entry.Prompt, false);
        }

        /// <summary>
        /// Forwards to the layer tree control, which decides how the other layers are hidden or
        /// dimmed.
        /// </summary>
        public void IsolateLayer(Layer layer)
        {
            layerSetControl.IsolateLayer(layer);
            return;
        }

        /// <summary>
        /// Returns the loaded layer, or null after showing a message when the engine throws. The
        /// finally block hides the wait indicator on both paths. The tree's Manager is reassigned
        /// after loading so it rebinds to the engine's updated layers before the new layer is
        /// expanded and its relations are applied to the data set.
        /// </summary>
        public Layer LoadLayerFile(string path)
        {
            try
            {
                ShowWait("Loading Spatial Layer file...", GetLayerDisplayName(path));
                var loadedLayer = SceneView.Engine.LoadLayerFile(path);
                layerSetControl.Manager = SceneView.Engine;
                SceneView.Refresh();
                layerSetControl.ExpandLayer(loadedLayer);
                loadedLayer.Relations.ApplyToDataSet();
                return loadedLayer;
            }
            catch (Exception ex)
            {
                ShowMessage("Layers.spatial is corrupt: " + ex.Message, MessageBoxIcon.Information);
            }
            finally
            {
                HideWait();
            }
            return null;
        }

        /// <summary>
        /// Matches the handler signature used by Loading.Sources, but ignores entry, parent and the
        /// prompt flag, and discards the returned layer.
        /// </summary>
        private void AddLayerFromFile(string file, Loading.SourceEntry entry, object parent, bool bNoPrompt)
        {
            this.LoadLayerFile(file);
        }

        /// <summary>
        /// In read-only mode this lifts the read-only flag on the engine, the layer set, each layer
        /// and each parent set, then shows the scene-file prompt. The finally block reapplies
        /// MakeReadOnly even if opening throws. After that, a layer's IsReadOnly comes only from
        /// its PublishReadOnly flag, because the earlier loop cleared it.
        /// </summary>
        public void PromptAndLoadData()
        {
            if (this.SceneManager.IsReadOnly)
            {
                try
                {
                    this.MainScene.Engine.IsReadOnly = false;
                    this.MainScene.Layers.IsReadOnly = false;
                    foreach (Layer layer in this.MainScene.Layers.ItemsPlusDescendents)
                    {
                        layer.IsReadOnly = false;
                        layer.ParentSet.IsReadOnly = false;
                    }
                    this.PromptOpenFile();
                }
                finally
                {
                    this.MakeReadOnly();
                }
            }
            else
            {
                var dialog = new OpenFileDialog();
                dialog.AutoUpgradeEnabled = true;
                dialog.Filter = Loading.FilterString();
                dialog.Title = "Load Spatial Data or Layers";

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    string file = dialog.FileName;
                    int filterIndex = dialog.FilterIndex;
                    // FilterIndex is 1-based and must line up with the order of Loading.Sources,
                    // which is assumed to be the order used by Loading.FilterString. Choosing the
                    // third filter, for example, runs the handler of Sources[2].
                    if ((filterIndex < 1) || (filterIndex > Loading.Sources.Count))
                    {
                        ShowMessage("Invalid selection!", MessageBoxIcon.Information);
                        return;
                    }
                    var entry = Loading.Sources[filterIndex - 1];
                    string pAppPath = this.MainScene.Engine.BasePath;
                    // The handler receives the path made relative to the engine's BasePath, while
                    // the recent-files list stores the full path. The selected tree layer becomes
                    // the parent; if it is null, the handlers' "as Layer" cast passes null.
                    entry.Handler(Layer.ContractPath(pAppPath, file), entry, this.layerSetControl.SelectedLayer, false);

                    AddRecentOpenedFile(file);
                }
            }
        }

        /// <summary>
        /// Adds a file to the recently opened file menu in the file ribbon.
        /// </summary>
        /// <param name="file">Full path to the file.</param>
        public void AddRecentOpenedFile(string file)
        {
            // Always insert the file in first position, removing it if it occured previously.
            int i;
            // The match ignores letter case, so "C:\A.shp" and "c:\a.shp" count as one entry and
            // only the first match is removed before the path moves to the top.
            for (i = 0; i < this.listItem1.Strings.Count; i++)
            {
                if (string.Compare(this.listItem1.Strings[i], file, true) == 0)
                {
                    this.listItem1.Strings.RemoveAt(i);
                    break;
                }
            }
            this.listItem1.Strings.Insert(0, file);
            Settings.Default.RecentFiles.Clear();
            // j is checked before it is incremented, so entries with j from 0 to 20 are saved: at
            // most 21 paths go to settings, even if the menu list holds more.
            int j = 0;
            foreach (string str in this.listItem1.Strings)
            {
                if (j > 20) { break; }
                j++;
                Settings.Default.RecentFiles.Add(str);
            }
            Settings.Default.Save();
        }


        /// <summary>
        /// Removes the file from the MRU list.
        /// </summary>
        /// <param name="file">Full path of the file to remove in the MRU file list.</param>
        private void RemoveRecentFile(string file)
        {
            // Remove from the drop down file list, if there
            for (int i = 0; i < this.listItem1.Strings.Count; i++)
            {
                // Only the first case-insensitive match is removed from the menu list; settings
                // are then updated and saved separately.
                if (string.Compare(this.listItem1.Strings[i], file, true) == 0)
                {
                    this.listItem1.Strings.RemoveAt(i);
                    break;
                }
            }
            // Remove from settings
            if (Settings.Default.RecentFiles.Contains(file))
            {
                Settings.Default.RecentFiles.Remove(file);
            }
            Settings.Default.Save();
        }

        /// <summary>
        /// The button is created once and reused for every later menu. The first link matching
        /// IsToggleLink is removed each time the menu opens. The button is added, and LastFilePath
        /// is set, only when the menu belongs to a link owned by the recent-files list item.
        /// </summary>
        private void OnRibbonCustomizationMenu(object sender,
                                                     DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventArgs e)
        {
            if (this.CustomizationButton == null)
            {
                this.CustomizationButton = new BarButtonItem();
                this.CustomizationButton.Caption = "Generate SQL";
                this.CustomizationButton.ItemClick += OnOpenFileClick;
            }
            var toRemove = e.CustomizationMenu.ItemLinks.FirstOrDefault(IsToggleLink);
            if (toRemove != null)
            {
                e.CustomizationMenu.RemoveLink(toRemove);
            }
            if (e.Link?.OwnerItem == this.listItem1)
            {
                this.LastFilePath = e.Link.Item?.ToString();
                e.CustomizationMenu.AddItem(this.CustomizationButton);
            }
        }

        /// <summary>
        /// The extension is compared ignoring case: ".spatial" opens directly and ".csf" goes
        /// through extraction. Any other extension does nothing.
        /// </summary>
        private void PromptOpenFile()
        {
            var dialog = new OpenFileDialog();
            dialog.AutoUpgradeEnabled = true;
            dialog.Title = "Browse to the .Spatial file to open";
            dialog.Filter = "Spatial Files (*.Spatial)|*.Spatial|Compressed Spatial Files (*.csf)|*.csf";
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                string file = dialog.FileName;
                if (string.Equals(Path.GetExtension(file), ".Spatial", StringComparison.OrdinalIgnoreCase))
                {
                    this.OpenSpatialFile(file);
                }
                else if (string.Equals(Path.GetExtension(file), ".csf", StringComparison.OrdinalIgnoreCase))
                {
                    this.OpenSelfExtractingFile(file);
                }
            }
        }

        /// <summary>
        /// The folder layout is expected to have "layers.spatial" at its root. Only extraction
        /// failures reach this catch, because OpenSpatialFile reports its own errors and returns
        /// false.
        /// </summary>
        private void OpenSelfExtractingFile(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            // Example: "C:\x\Parcels.csf" extracts to %LOCALAPPDATA%\BrireLix\Spatial\Parcels;
            // archives with the same file name share that folder.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BrireLix\\Spatial", name);
            try
            {
                SelfExtractor.SelfExtractorUtils.Extract(folder, file);
                this.OpenSpatialFile(Path.Combine(folder, "layers.spatial"));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error extracting file to temporary location: " + System.Environment.NewLine + System.Environment.NewLine + ex.Message, "Unable to Open File", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds and removes handlers without a lock. Each loop reads changeHandler, builds the
        /// combined delegate and swaps it in only if the field still holds the value that was read.
        /// If another thread changed it in between, the loop retries with the new value, so neither
        /// change is lost.
        /// </summary>
        public event EventHandler SpatialFileLoaded
        {
            add
            {
                System.EventHandler expected;
                System.EventHandler current = this.changeHandler;
                do
                {
                    expected = current;
                    System.EventHandler updated = (EventHandler)Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref this.changeHandler, updated, expected);
                }
                while (current != expected);
            }
            remove
            {
                System.EventHandler expected;
                System.EventHandler current = this.changeHandler;
                do
                {
                    expected = current;
                    System.EventHandler updated = (EventHandler)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref this.changeHandler, updated, expected);
                }
                while (current != expected);
            }
        }

        /// <summary>
        /// Raises the event with empty arguments, and does nothing when no handler is attached.
        /// </summary>
        public void FireSpatialFileLoaded()
        {
            if (changeHandler != null)
            {
                changeHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Scene redraws are locked while the stream is read, then unlocked after the checks.
        /// Returns true whenever no exception escapes. If the expiry or password check clears the
        /// layers, the method still continues: it registers scripts, refreshes the view and raises
        /// SpatialFileLoaded on an empty layer set.
        /// </summary>
        public bool OpenSpatialFile(string file)
        {
            FileStream fs = null;
            try
            {
                ShowWait("Loading Spatial Layer file...", GetLayerDisplayName(file));
                Cursor.Current = Cursors.WaitCursor;
                fs = File.OpenRead(file);
                SceneView.UpdateLocked = true;
                SceneView.LoadFromStream(fs);
                SceneView.Engine.BasePath = file;

                //check expiration date
                if (SceneView.Layers.HasExpiry)
                {
                    // The date-only comparison means content stays loadable through its expiry day
                    // and is cleared from the next day on.
                    var expiresDate = SceneView.Layers.ExpiryDate;
                    if (DateTime.Today > expiresDate)
                    {
                        HideWait();
                        ShowMessage("The content of this Spatial File has expired as of the date: " + expiresDate.ToString("D"), MessageBoxIcon.Information);
                        SceneView.Layers.Clear();
                    }
                }

                //check password
                if (SceneView.Layers.HasPassword)
                {
                    HideWait();
                    var passwordForm = new VerifyPasswordForm();
                    bool verified = false;
                    // The form's DialogResult starts as something other than Cancel, so the dialog
                    // always appears at least once. It repeats after each wrong password until the
                    // password is accepted or the user cancels.
                    while (!verified && passwordForm.DialogResult != DialogResult.Cancel)
                    {
                        passwordForm.ShowDialog(this);
                        if (passwordForm.DialogResult == DialogResult.OK)
                        {
                            verified = SceneView.Layers.CheckPassword(passwordForm.Password);
                            if (!verified)
                            {
                                ShowMessage("Access Denied", MessageBoxIcon.Information);
                            }
                        }
                    }
                    passwordForm.Dispose();
                    if (!verified)
                    {
                        SceneView.Layers.Clear();
                    }
                }

                //Check for file override
                var spatialPath = Environment.GetEnvironmentVariable("SPATIAL_FILE");
                // When the SPATIAL_FILE environment variable is set, its value replaces the opened
                // path as BasePath, so relative layer paths resolve against that location instead.
                if (spatialPath == null)
                {
                    spatialPath = file;
                }

                SceneView.Engine.BasePath = spatialPath;
                SceneView.UpdateLocked = false;
                RegisterScripts();
                SceneView.Refresh();
                layerSetControl.RefreshData();
                this.RestoreEngineUISettings();
                // The last layer in the engine's layer set becomes current, or null if the set is
                // empty.
                this.SceneView.Engine.CurrentLayer = this.SceneView.Engine.LayerSet.LastOrDefault();

                if (SceneView.Engine.IsReadOnly)
                {
                    layerSetControl.HideNonReadOnlyCommands();
                }

                if (changeHandler != null)
                {
                    changeHandler(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                // The redraw lock is released here as well, so a failed load does not leave the
                // view frozen.
                SceneView.UpdateLocked = false;
                MessageBox.Show("Error reading from file: " + Environment.NewLine + Environment.NewLine + ex.Message, "Unable to Open File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                }
                HideWait();
            }

            return true;
        }

        public void PublishSpatial()
        {
            // UI settings are stored into the engine first, so the publish command captures the
            // current layout. Assigning CurrentCommand is what starts the publish.
            this.SaveEngineUISettings();
            SceneView.CurrentCommand = new PublishSpatialCommand(new FilePublisher()
            {
                Notify = this
            });
        }

        public void PublishSpatialBriefcase(string briefcasePath)
        {
            this.SaveEngineUISettings();
            // Dashboard content is included in the briefcase only while isRendering is true.
            var briefcaseP = new Spatial_Publish.BriefcasePublisher(briefcasePath)
            {
                Notify = this,
                PublishDashboard = this.isRendering
            };
            SceneView.CurrentCommand = new PublishSpatialCommand(briefcaseP);
        }



        /// <summary>
        /// Returns the chosen path, or null on cancel. The filter chosen in the dialog does not
        /// change compression: SaveSpatial runs with its default compress = true for either
        /// extension.
        /// </summary>
        public string SaveSpatialAs()
        {
            var dialog = new SaveFileDialog();
            dialog.Title = "Save Spatial File";
            dialog.Filter = "Spatial Files (*.Spatial)|*.Spatial|Compressed Spatial Files (*.csf)|*.csf";

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                this.SaveSpatial(dialog.FileName);
                return dialog.FileName;
            }
            return null;
        }

        /// <summary>
        /// File.Create replaces any existing file. BasePath is updated before the UI settings and
        /// layers are serialized. The baseline and story-board clean state are reset only after a
        /// successful write; when writing throws, those steps are skipped and the error is shown
        /// instead.
        /// </summary>
        public void SaveSpatial(string fName, bool compress = true)
        {
            try
            {
                ShowWait("Saving Spatial Layer file...", GetLayerDisplayName(fName));
                using (FileStream fs = File.Create(fName))
                {
                    this.MainScene.Engine.BasePath = fName;
                    this.SaveEngineUISettings();
                    MainScene.SaveToStream(fs, compress);
                }
                MainScene.Layers.SetBaseline(true);
                MainScene.Engine.MakeStoryBoardClean();
            }
            catch (Exception ex)
            {
                ShowMessage("Error writing to file: " + ex.Message, MessageBoxIcon.Information);
            }
            finally
            {
                HideWait();
            }
        }

        public void MakeReadOnly()
        {
            this.MainScene.Engine.IsReadOnly = true;
            this.MainScene.Layers.IsReadOnly = true;
            foreach (var lay in this.MainScene.Layers.ItemsPlusDescendents)
            {
                // Flags are OR-ed, so a layer that is already read-only stays read-only, and a
                // layer published as read-only becomes so even if it was editable.
                lay.IsReadOnly = lay.PublishReadOnly || lay.IsReadOnly;
                lay.IsDataReadOnly = lay.PublishDataReadOnly || lay.IsDataReadOnly;
                lay.ParentSet.IsReadOnly = true;
            }
            layerSetControl.HideNonReadOnlyCommands();
            // Every bar item in barItems is hidden, and dashboard editing is turned off together
            // with the engine and layer flags.
            barItems.ForEach(btn => btn.Visibility = BarItemVisibility.Never);
            AllowDashboardEdits = false;
        }

        /// <summary>
        /// Runs through all layers looking for a Layer with a Loader matching the Type provided.  If found, return the iteration, otherwise return null.
        /// </summary>
        /// <param name="loaderType"></param>
        /// <returns></returns>
        private Layer FindLayerByLoaderType(Type loaderType)
        {
            // Compares exact runtime types, so a loader derived from loaderType does not match.
            // The first match in ItemsPlusDescendents order is returned.
            foreach (Layer l in this.SceneManager.LayerSet.ItemsPlusDescendents)
            {
                if (l.Loader.GetType() == loaderType)
                {
                    return l;
                }
            }
            return null;
        }

        public void AddGoogleMapsLayer()
        {
            // Acts as a toggle: an existing layer of this loader type is removed and the method
            // returns; otherwise a new one is added. The parent set's read-only flag is lifted
            // only around the removal and then restored.
            Layer existing = this.FindLayerByLoaderType(typeof(BrireLix.Spatial.LayerLoaders.GoogleLayerLoader));
            if (existing != null)
            {
                //Remove the layer...
                LayerSet ls = existing.ParentSet;
                bool isReadOnly = ls.IsReadOnly;
                ls.IsReadOnly = false;
                ls.Remove(existing, true);
                ls.IsReadOnly = isReadOnly;
                this.SceneManager.RefreshScenes();
                return;
            }

            //Create the Layer..
            var layer = new Layer(this.SceneManager);
            layer.Loader = new GoogleLayerLoader();
            layer.Loader.Layer = layer;
            layer.IsBackgroundLayer = true;
            layer.Selectable = false;
            // The layer set's read-only flag is saved, cleared for the add and restored, so the
            // background layer can be added even in read-only mode. SetBaseline(false) runs after
            // the add, before the scenes are refreshed.
            bool wasReadOnly = this.SceneManager.LayerSet.IsReadOnly;
            this.SceneManager.LayerSet.IsReadOnly = false;
            this.SceneManager.LayerSet.Add(layer, true, true);
            this.SceneManager.LayerSet.IsReadOnly = wasReadOnly;
            layer.SetBaseline(false);
            this.SceneManager.RefreshScenes();
        }

        public void AddBingMapsLayer()
        {
            // See if there is a map to remove
            Layer existing = this.FindLayerByLoaderType(typeof(BrireLix.Spatial.LayerLoaders.BingLayerLoader));
            if (existing != null)
            {
                LayerSet ls = existing.ParentSet;
                bool isReadOnly = ls.IsReadOnly;
                ls.IsReadOnly = false;
                ls.Remove(existing, true);
                ls.IsReadOnly = isReadOnly;
                this.SceneManager.RefreshScenes();
                return;
            }
            // Okay, add the layer....
            Layer layer = new Layer(this.SceneManager);
            layer.Loader = new BingLayerLoader();
            layer.Loader.Layer = layer;
            layer.IsBackgroundLayer = true;
            layer.Selectable = false;
            bool wasReadOnly = this.SceneManager.LayerSet.IsReadOnly;
            this.SceneManager.LayerSet.IsReadOnly = false;
            this.SceneManager.LayerSet.Add(layer, true, true);
            this.SceneManager.LayerSet.IsReadOnly = wasReadOnly;
            layer.SetBaseline(false);
            this.SceneManager.RefreshScenes();
        }

        private void UpdateProjectionStatus()
        {
            CoordinateTransformation.CoordinateSystemData spatialRef = SceneView.Engine.ProjectionData;
            SuperToolTip tip = new SuperToolTip();
            // A missing projection, a null name or the non-spatial name all count as unprojected:
            // the status item turns red and its tooltip says non-spatial. Otherwise the tooltip
            // shows the name plus a click hint on a transparent background.
            if (spatialRef == null || spatialRef.Name == CoordinateTransformation.NonSpatialStr || spatialRef.Name == null)
            {
                this.barStatic5.Caption = string.Empty;
                tip.Items.AddTitle("Projection");
                tip.Items.Add("Non-spatial (Lat/Long).");
                this.barStatic5.ItemAppearance.Normal.BackColor = Color.Red;
            }
            else
            {
                this.barStatic5.Caption = string.Empty;
                tip.Items.AddTitle("Projection");
                tip.Items.Add(spatialRef.Name ?? String.Empty);
                tip.Items.Add("Click to set projection.");
                this.barStatic5.ItemAppearance.Normal.BackColor = Color.Transparent;
            }
            this.barStatic5.SuperTip = tip;
        }

        private void OnSceneSettingsClick(object sender, ItemClickEventArgs e)
        {
            this.SceneView.CurrentCommand = new SceneSettingsCommand(1);
        }

        private void OnViewScaleEditChanged(object sender, EventArgs e)
        {
            this.ApplyViewScaleEdit();
        }

        private void ApplyViewScaleEdit()
        {
            // isBusy suppresses the update while the control itself is busy. Text that does not
            // parse as a number in the current culture is ignored, and the scale stays unchanged.
            if (!this.isBusy)
            {
                double val;
                if (this.barEdit7.EditValue != null && double.TryParse(this.barEdit7.EditValue.ToString(), out val))
                {
                    this.ApplyViewScale(val);
                }
            }
        }

        private void ApplyViewScale(double val)
        {
            if (this.SceneView?.Engine?.FocusedScene == null)
            {
                return;
            }
            this.SceneView.Engine.FocusedScene.ViewScale = val;
            SuperToolTip tip = new SuperToolTip();
            tip.Items.AddTitle("Scene Zoom Scale");
            // The "#,#.00" format groups thousands and always shows two decimals, but drops a zero
            // before the point: 12500.5 shows as "12,500.50" and 0.5 as ".50".
            string v = this.SceneView.Engine.FocusedScene.ViewScale.ToString("#,#.00");
            tip.Items.Add("Current Zoom Scale: " + v);
            this.barEdit7.SuperTip = tip;
            this.RefreshViewScaleChoices();
        }

        private void RefreshViewScaleChoices()
        {
            if (this.SceneView?.Engine?.FocusedScene == null)
            {
                return;
            }
            // Works on a copy of scaleSteps, adds the rounded current scale if it is missing, then
            // sorts. Example: steps {1000, 5000} with a scale of 2499.6 give choices {1000, 2500,
            // 5000}.
            var scales = new List<double>(this.scaleSteps);
            double currentScale = Math.Round(this.SceneView.Engine.FocusedScene.ViewScale);
            if (!scales.Contains(currentScale))
            {
                scales.Add(currentScale);
            }
            scales.Sort();
            this.comboRepo2.Items.Clear();
            this.comboRepo2.Items.AddRange(scales);
        }

        private void OnZoomFitClick(object sender, ItemClickEventArgs e)
        {
            this.SceneView.CurrentCommand = new ZoomFitCommand();
        }

        private void ToggleCommandCheck(BarCheckItem checkItem, Func<ICommandHandler> fetchCommand)
        {
            // When the item is checked, the command's OnEnded handler unchecks it, so the ribbon
            // follows the command's end. Unchecking clears MainScene's current command.
            if (checkItem.Checked == true)
            {
                // Define an anonymous _boundary_ function who's only purpose is to uncheck its corresponding ribbon clickable item
                var command = fetchCommand();
                command.OnEnded += (object spatialCommand, EventArgs e) =>
                {
                    checkItem.Checked = false;
                };
                MainScene.CurrentCommand = command;
            }
            else
            {
                MainScene.CurrentCommand = null;
            }
        }

        private void OnFirstCommandClick(object sender, ItemClickEventArgs e)
        {
            // The lambda also assigns SceneView.CurrentCommand as it returns the engine command,
            // so that command is set on SceneView before ToggleCommandCheck sets it on MainScene.
            // The pan and zoom handlers below follow the same pattern.
            this.ToggleCommandCheck(barCheck66, () => SceneView.CurrentCommand = SceneView.Engine.HighlightCommand);
        }

        private void OnSecondCommandClick(object sender, ItemClickEventArgs e)
        {
            this.ToggleCommandCheck(barCheck1, () => SceneView.CurrentCommand = SceneView.Engine.PanCommand);
        }

        private void OnThirdCommandClick(object sender, ItemClickEventArgs e)
        {
            this.ToggleCommandCheck(barCheck2, () => SceneView.CurrentCommand = SceneView.Engine.ZoomCommand);

        }
    }
}
