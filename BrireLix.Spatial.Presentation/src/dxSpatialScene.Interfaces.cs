/*
 * Implements the host-facing members of the scene control: addins, status and progress, loading a
 * scene from a URL, adding and saving layers, the skin, and saving and restoring the UI layout.
 * Addins are found in registry subkeys by loading each listed assembly and creating its exported
 * ISpatialVUAddin types. They are merged into addinEntries, and RefreshAddins then starts or stops
 * them by their Enabled flag and writes those flags back to the settings. AddAddin reads those
 * saved flags. Layer adding picks a contrasting colour from a shared cycle, may prompt for a
 * projection and properties, and places the layer in the layer tree. Layout state travels between
 * the ribbon, layer control, dock manager and quick toolbar and the settings, the engine's
 * UISettings, the registry, a file or a stream; holding Shift skips the restores and holding
 * Control shows diagnostic messages.
 */
using System;
using System.Text;
using System.Linq;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

using Microsoft.Win32;

using BrireLix.Spatial.VU;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.Extensions;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.Scripting;

using DevExpress.XtraBars;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Addins;

namespace BrireLix.Spatial.Presentation
{
    public partial class dxSpatialScene : UserControl, ISpatialUIHost, IUINotify, IBusyNotify, IStoryBoard, IViewState
    {
        #region IViewState Members

        #region Viewsettings

        #region Addins

        /// <summary>
        ///  Add all available addins
        /// </summary>
        void LoadAddinsFromRegistry(RegistryKey rk)
        {
            // A null key ends the call at once without a message, so no addins come from this
            // source.
            if (rk == null) return;

            string[] keyNames = rk.GetSubKeyNames();

            // The empty check must come before the diagnostic below: Aggregate without a seed
            // throws on an empty sequence.
            if (keyNames == null || keyNames.Length == 0) return;

            // Diagnostics appear only while the Control key is held during the call; e.g. subkeys
            // "A" and "B" show "Addin Keys:A, B".
            if (Control.ModifierKeys == Keys.Control)
                if (keyNames != null) ShowMessage("Addin Keys:" + keyNames.Aggregate((string current, string next) => current + ", " + next), MessageBoxIcon.Asterisk);

            foreach (string key in keyNames)
            {
                if (key != null)
                {
                    // Each subkey is opened read-only and disposed after use; a subkey that cannot
                    // be opened gives null and is skipped.
                    using (RegistryKey rk2 = rk.OpenSubKey(key))
                    if (rk2 != null)
                    {
                        // The empty-string default means a subkey without a "Location" value falls
                        // through the whitespace check below and loads nothing.
                        object location = rk2.GetValue("Location", string.Empty);
                        if (Control.ModifierKeys == Keys.Control)
                            ShowMessage(string.Format("Key {0} has location {1}", key, location != null ? location : string.Empty), MessageBoxIcon.Asterisk);

                        if (location != null && !string.IsNullOrWhiteSpace(location.ToString()))
                        {
                            string loc = location.ToString();

                            // Any failure for this key, from loading the assembly through creating
                            // addins, is reported once with the key name, and the loop goes on to
                            // the next subkey.
                            try
                            {
                                Assembly a = Assembly.LoadFrom(loc);

                                if (Control.ModifierKeys == Keys.Control)
                                    ShowMessage(string.Format("Assembly {0} loaded as {1}", loc, a), MessageBoxIcon.Asterisk);

                                List<AddinEntry> foundaddins = new List<AddinEntry>();
                                // Only public types are inspected. The filter matches just the
                                // exact ISpatialVUAddin interface, so each implementing type
                                // yields one match and one instance, created by full name with its
                                // parameterless constructor.
                                foreach (Type t in a.GetExportedTypes())
                                {
                                    Type[] ts = t.FindInterfaces(new System.Reflection.TypeFilter(IsSpatialVUAddinType), null);
                                    foreach (Type t2 in ts)
                                    {
                                        ISpatialVUAddin addin = a.CreateInstance(t.FullName) as ISpatialVUAddin;
                                        if (Control.ModifierKeys == Keys.Control)
                                            ShowMessage(string.Format("Assembly {0} has addin {1}", key, addin), MessageBoxIcon.Asterisk);

                                        foundaddins.Add(new AddinEntry(addin));
                                    }
                                }

                                // An assembly with no addin gets a message but is otherwise
                                // skipped, since nothing is added to the list.
                                if (foundaddins.Count == 0)
                                    ShowMessage("The assembly in the core registry under " + key + " does not define an addin with the ISpatialVUAddin interface - please contact the supplier of " + key, MessageBoxIcon.Asterisk);

                                // One flag covers every addin in this assembly; a missing value
                                // defaults to "true".
                                object currentSettings = rk2.GetValue("AddinContentLoadbehaviour", "true");

                                foreach (AddinEntry entry in foundaddins)
                                {
                                    bool enabled;
                                    // bool.TryParse ignores case, so "False" disables the addin,
                                    // while anything unparseable such as "no" or "0" leaves it
                                    // enabled.
                                    if (bool.TryParse(currentSettings.ToString(), out enabled))
                                        entry.Enabled = enabled;
                                    else entry.Enabled = true;

                                    if (Control.ModifierKeys == Keys.Control)
                                        ShowMessage(string.Format("Contained Addin {0} enabled: {1}", key, entry.Enabled), MessageBoxIcon.Asterisk);

                                    // Entries are matched by Name, so an addin whose name is
                                    // already listed, from an earlier key or an earlier call, is
                                    // dropped and the first one stays.
                                    if (addinEntries.Count(a2 => a2.Addin.Name == entry.Addin.Name) == 0)
                                        addinEntries.Add(entry);
                                }
                            }
                            catch (Exception ex)
                            {
                                ShowMessage("An error occurred while loading the addins in " + key + ": " + ex.Message, MessageBoxIcon.Asterisk);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add a specific addin and enable its content if not already known
        /// </summary>
        /// <param name="addin"></param>
        public void AddAddin(ISpatialVUAddin addin)
        {
            // Unlike the registry loader, this duplicate check compares the addin instance by
            // reference, not by name.
            if (addinEntries.Find(se => se.Addin == addin) == null)
            {
                AddinEntry entry = new AddinEntry(addin);

                // The map is parsed from the XML that RefreshAddins stores with GetListXml, so a
                // user's earlier enable or disable choice survives restarts.
                Dictionary<string,bool> settings =
                    AddinEntry.ReadListXml(Properties.Settings.Default.AddinLoadbehaviour);

                // An addin never seen before is not in the map and starts enabled.
                if (settings.ContainsKey(addin.Name))
                    entry.Enabled = settings[addin.Name];
                else entry.Enabled = true;

                addinEntries.Add(entry);
            }
        }

        /// <summary>
        /// Only triggers start and stop for those addins whose value has changed
        /// - otherwise purely informatively executed
        /// </summary>
        public void RefreshAddins()
        {
            if (Control.ModifierKeys == Keys.Control)
                ShowMessage("Refreshing addins as they are loaded now.\r\nAddins with a green exclamation mark are old and are going to be revoked as they cannot be enabled by the user anymore.", MessageBoxIcon.Asterisk);

            foreach (AddinEntry se in addinEntries)
            {
                if (Control.ModifierKeys == Keys.Control)
                    ShowMessage(string.Format("Checking addin {0} already loaded {1} or not loaded but enabled {2}", se.Name, se.Loaded, se.Enabled), MessageBoxIcon.Asterisk);

                // Only changes act: loaded and disabled shuts down, not loaded and enabled starts
                // up; loaded and enabled, or neither, is left as it is.
                if (se.Loaded)
                {
                    if (!se.Enabled)
                    {
                        se.Addin.ShutDown();
                        se.Loaded = false;
                    }
                }
                else if (se.Enabled)
                {
                    try
                    {
                        // Loaded takes Startup's return value, so a false result leaves the entry
                        // unloaded and it is tried again on the next refresh.
                        se.Loaded = se.Addin.Startup(this);
                    }
                    catch (Exception ex)
                    {
                        // The exception is kept on the entry and Loaded stays false.
                        se.LastException = ex;
                        ShowMessage("An error occurred while starting the addin " + se.Addin.Name + ": " + ex.Message, MessageBoxIcon.Asterisk);
                    }
                }
            }

            // This pass runs only after every entry had its startup pass, so AllStartedUp sees all
            // addins started in this refresh. It is called for every loaded entry, including ones
            // loaded by earlier refreshes, and a false return marks the entry unloaded.
            foreach (AddinEntry se in addinEntries)
            {
                try
                {
                    if (se.Loaded)
                        se.Loaded = se.Addin.AllStartedUp(this);
                }
                catch (Exception ex)
                {
                    se.LastException = ex;
                    ShowMessage("An error occurred while starting the addin " + se.Addin.Name + ": " + ex.Message, MessageBoxIcon.Asterisk);
                }
            }
            // The current Enabled flags are persisted here so AddAddin can apply them in the next
            // session.
            Properties.Settings.Default.AddinLoadbehaviour = AddinEntry.GetListXml(addinEntries);
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Used as a TypeFilter for FindInterfaces; the criteria argument is ignored and only the
        /// exact ISpatialVUAddin type matches.
        /// </summary>
        bool IsSpatialVUAddinType(Type typeObj, Object criteriaObj)
        {
            return typeObj == typeof(ISpatialVUAddin);
        }
        #endregion

        #endregion

        #endregion

        #region ISpatialUIHost Members

        /// <summary>
        /// The bar manager is the ribbon's own manager, not a separate component.
        /// </summary>
        public BarManager BarManager { get { return MainRibbon.Manager; } }

        public DevExpress.XtraBars.Docking.DockManager DockManager { get { return dockManager; } }

        public object ExternalHost
        {
            get { return externalHost; }
            set { externalHost = value; }
        }

        public void StatusMessage(string text)
        {
            // Normal status text is black; StatusErrorMessage uses the same label in red.
            Action a = new Action(() => { lblStatus.Text = text; lblStatus.ForeColor = Color.Black; });
            DoInvoke(a);
        }

        public void StatusErrorMessage(string text)
        {
            Action a = new Action(() => { lblStatus.Text = text; lblStatus.ForeColor = Color.Red; });
            DoInvoke(a);
        }

        /// <summary>
        /// Invoke is synchronous, so a caller on another thread waits until the UI thread has
        /// applied the change; on the UI thread the action runs directly.
        /// </summary>
        void DoInvoke(Action a)
        {
            if (InvokeRequired)
                Invoke(a);
            else a();
        }

        public void SetProgressPercentage(int perc)
        {
            Action a = new Action(() =>
            {
                // A negative value hides the bar; e.g. -1 hides it, while 45 shows it at position
                // 45. Update repaints at once, so the bar changes even during long work on the UI
                // thread.
                if (perc < 0)
                    progressBarControl.Visible = false;
                else
                {
                    progressBarControl.Visible = true;
                    progressBarControl.Position = perc;
                }
                progressBarControl.Update();
            });
            DoInvoke(a);
        }

        /// <summary>
        /// Returns the same list the addin loaders fill, so callers see later additions.
        /// </summary>
        public IList<AddinEntry> Addins { get { return addinEntries; } }
        #endregion

        #region IStoryBoard Members

        /// <summary>
        /// HostName just reads and writes currentPath.
        /// </summary>
        public string HostName { get { return currentPath; } set { currentPath = value; } }

        ///<summary>
        ///Method that generates state information regarding the representation's visualisation settings
        ///</summary>
        ///<returns>
        ///A string-based XML stream that contains the visualisation settings
        ///</returns>
        ///<param name="layer">The layer to anchor the state from (this is the layer that the state descriptor holds as a child)</param>
        ///<param name="nameSpace">The namespace attribute to assign to the state XML element in which the description is stored</param>
        public string GetXMLStateString(Layer layer, string nameSpace)
        {
            // The XML is written into a StringBuilder, so the result is returned as a string
            // rather than written to a file.
            StringBuilder sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                //Write the type of state information
                writer.WriteStartElement("StateInformation", nameSpace);

                // A null layer gives an empty StateInformation element in the given namespace.
                if (layer != null)
                {
                    //Write the state information, but save working settings rather than savebale settings
                    layer.WriteXML(writer, true);
                }
                writer.WriteEndElement();
                writer.Close();
            }
            return sb.ToString();
        }

        ///<summary>
        ///The source file URL
        ///</summary>
        public string Source
        {
            get { return defaultText1; }

            set
            {
                // While a retrieval is running the assignment is ignored entirely, so the getter
                // keeps returning the previous value.
                if (retriever != null)
                    return;

                defaultText1 = value;

                // A blank value is stored but starts no download.
                if (string.IsNullOrWhiteSpace(defaultText1)) return;

                Uri url = null;
                try
                {
                    // An unparseable URI shows an error and returns, but the value stays stored
                    // and is what Source returns.
                    url = new Uri(Source);
                }
                catch (UriFormatException ex)
                {
                    MessageBox.Show(ex.Message, Resources.ResourceNames.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                // TimeSpan(0,0,1,1,0) is 0 days, 0 hours, 1 minute, 1 second, so the timeout is 61
                // seconds; progress fires every 400 milliseconds.
                retriever = new WMSRetriever(this)
                {
                    RequestUri = url,
                    ResultType = WMSRetriever.ResultTypes.Binary,
                    TimeoutInterval = new TimeSpan(0, 0, 1, 1, 0),
                    ProgressInterval = new TimeSpan(0, 0, 0, 0, 400)
                };
                retriever.Done -= OnRetrieverDone;
                retriever.Done += OnRetrieverDone;
                // The progress overlay is one shared instance, so its Canceled handler is removed
                // before being added to keep exactly one subscription across repeated loads.
                ucProgress.Instance.Canceled -= OnCancelRequested;
                ucProgress.Instance.Canceled += OnCancelRequested;
                retriever.Progress += OnRetrieverProgress;
                // The overlay is shown before Start so it is already in place when progress or
                // completion events arrive.
                ShowLoadingProgress();
                retriever.Start();
            }
        }

        void OnRetrieverProgress(object sender, RetrieverProgressArgs e)
        {
            // DoEvents is pumped only on the UI thread, keeping the window and its cancel button
            // responsive between progress reports; from another thread it is skipped.
            if (!InvokeRequired)
                Application.DoEvents();
        }

        void OnCancelRequested(object sender, EventArgs e)
        {
            retriever.Cancel();
        }

        private void OnRetrieverDone(object sender, RetrieverDoneArgs e)
        {
            // The retriever is cleared first, so Source accepts a new value again whatever the
            // outcome, even if loading the stream throws.
            retriever = null;
            if (e.Reason == RetrieverDoneArgs.CompletionReason.Exception)
                MessageBox.Show("The connection request failed to sucessfully handle the data retrieval as follows:\r\n" + e.Message, Resources.ResourceNames.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            else if (e.Reason == RetrieverDoneArgs.CompletionReason.Canceled)
                MessageBox.Show("User manually cancelled the request.", Resources.ResourceNames.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            else if (e.Reason == RetrieverDoneArgs.CompletionReason.Success)
            {
                try
                {
                    // Rewinding makes LoadFromStream read from the first byte, whatever position
                    // the stream was left at.
                    e.Stream.Position = 0;
                    MainScene.LoadFromStream(e.Stream);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Resources.ResourceNames.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            // The overlay is removed and the wait cursor cleared for every completion reason,
            // including failure and cancel.
            HideLoadingProgress();
        }

        private void ShowLoadingProgress()
        {
            // The wait cursor applies to the whole application; HideLoadingProgress turns it off
            // and removes the overlay again.
            Application.UseWaitCursor = true;
            // The overlay is docked to fill MainScene and brought to the front so it covers the
            // scene while loading.
            MainScene.Controls.Add(ucProgress.Instance);
            ucProgress.Instance.Dock = DockStyle.Fill;
            ucProgress.Instance.BringToFront();
        }

        void HideLoadingProgress()
        {
            MainScene.Controls.Remove(ucProgress.Instance);
            Application.UseWaitCursor = false;
        }

        SVUColor NextBoldColour()
        {
            SVUColor retVal;
            // boldColourIndex persists between calls, so successive layers get successive colours;
            // e.g. with five bold colours calls return 0,1,2,3,4, then colour 0 with the index set
            // to 1, so the next call returns 1.
            if (boldColourIndex < SVUColor.BoldColours.Count)
            {
                retVal = SVUColor.BoldColours[boldColourIndex];
                boldColourIndex++;
            }
            else
            {
                retVal = SVUColor.BoldColours[0];
                boldColourIndex = 1;
            }
            return retVal;
        }

        /// <summary>
        /// Get a colour that does not overlap too much with the scene view background colour
        /// </summary>
        /// <returns></returns>
        SVUColor PickContrastingColour()
        {
            // At most one full cycle is tried, starting where the last call stopped; each rejected
            // colour still advances the shared index.
            for (int i = 0; i < SVUColor.BoldColours.Count; i++)
            {
                var intensity = NextBoldColour();

                // The background is read on each try, and a colour is accepted only when its
                // distance from it is above 6.
                var background = SceneView.BackColor.SVUColor();
                var backDif = intensity.DistanceTo(background);
                if (backDif > 6)
                    return intensity;
            }
            // Red is the fallback when every bold colour is too close to the background.
            return SVUColor.Red;
        }

        /// <summary>
        /// Add a layer to the scene and optionally prompt for its properties
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        public bool AddLayer(Layer layer, Layer associated = null, bool addUnder = false, bool prompt = true, bool addBottom = false)
        {
            try
            {
                // Theme defaults are applied first, so the contrasting colour picked next
                // overrides any default colour they set; opacity 224 of 255 is about 88%.
                Defaults.SetLayerThemeDefaults(layer);

                layer.DefaultColour = PickContrastingColour().ChangeOpacity((byte)224);

                // Captured before the layer is added, so a scene with no graphics yet is zoomed to
                // fit once the new layer is in.
                bool scene = SceneView.Layers.HasGraphics();

                //If the projection is empty and cannot be loaded, ask the user what projection it should have:
                if (layer.Display && string.IsNullOrWhiteSpace(layer.ProjectionWKT) && !layer.Loader.HasLoadableProjection())
                {
                    frmChooseProjection frm = new frmChooseProjection();
                    frm.SceneProjectionWkt = MainScene.Engine.ProjectionWKT;

                    if (frm.ShowDialog(this) != DialogResult.OK) return false;

                    layer.ProjectionWKT = frm.ProjectionWKT;
                }
                // The properties dialog opens on tab index 2; cancelling returns false and the
                // layer is not added.
                if (prompt)
                {
                    frmLayerProperties frm = new frmLayerProperties();
                    frm.Layer = layer;
                    frm.CurrentTabPageIndex = 2;
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return false;
                }
                // With associated and no addUnder, the layer becomes the next sibling; with
                // addUnder it becomes a child, first when addBottom is set, else last. Without
                // associated it is appended to the top-level layers, and addBottom then has no
                // effect.
                if (associated != null)
                {
                    if (!addUnder)
                    {
                        int assocIndex = associated.ParentSet.IndexOf(associated);
                        associated.ParentSet.Insert(assocIndex + 1, layer, true);
                    }
                    else
                    {
                        if (addBottom)
                            associated.Children.Insert(0, layer, true);
                        else  associated.Children.Add(layer, false, true);
                    }
                }
                else
                {
                    SceneView.Layers.Add(layer, false, true);
                }
                // The layer panel is brought forward so the new layer is visible in the tree.
                dockManager.ActivePanel = layerDockPanel;

                using (new WaitCursor())
                {
                    if (layer.Loader != null)
                    {
                        // The handler is attached before StartLoad, so a load that completes
                        // during StartLoad still reaches it.
                        layer.Loader.Loaded += OnLayerLoaded;
                        layer.Loader.StartLoad();
                    }
                }
                // All scenes are refreshed once the layer is placed and its loading has started.
                SceneView.Engine.RefreshScenes();

                if (!scene) SceneView.ZoomFit();
                
                return true;
            }
            catch (Exception ex)
            {
                // Any exception gives a message and false, even if the layer was already inserted
                // into the tree before the failure.
                ShowMessage("There was a problem adding this spatial data: " + ex.Message, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// The handler detaches itself from the loader so it runs once per subscription, and then
        /// queues the same detach through SceneView.DoInvoke.
        /// </summary>
        void OnLayerLoaded(object sender, EventArgs e)
        {
            ILayerLoader loader = sender as ILayerLoader;
            loader.Loaded -= OnLayerLoaded;
            Action a = () =>
            {
                if (sender is ILayerLoader)
                    ((ILayerLoader)sender).Loaded -= OnLayerLoaded;
            };
            SceneView.DoInvoke(a);
        }

        public void SaveLayerFile(Layer layer)
        {
            try
            {
                // The file at the layer's own Path is created or overwritten.
                string path = layer.Path;

                XmlWriterSettings settings = new XmlWriterSettings();
                // Indentation and a new line per attribute make the saved layer file readable by
                // hand.
                settings.Indent = true;
                settings.NewLineOnAttributes = true;

                using (XmlWriter writer = XmlWriter.Create(path, settings))
                {
                    //Store the location of the layer image(s) in relation to the layer file
                    layer.MakeImagePathsRelative(Path.GetDirectoryName(layer.Path));
                    layer.Children.MakeImagePathsRelative(Path.GetDirectoryName(layer.Path));

                    // The true flag is the same one GetXMLStateString passes.
                    layer.WriteXML(writer, true);

                    // Paths are turned back to absolute so the layer in memory keeps working after
                    // the save.
                    layer.MakeImagePathsAbsolute(Path.GetDirectoryName(layer.Path));
                    layer.Children.MakeImagePathsAbsolute(Path.GetDirectoryName(layer.Path));

                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                ShowMessage("The description of this layer could not be saved: " + ex.Message, MessageBoxIcon.Asterisk);
            }
        }

        #endregion

        #region IMinimalisticSpatialUI Members

        private void OnSceneEventIgnoredA(object sender, EventArgs e)
        {
        }

        private void OnSceneEventIgnoredB(object sender, EventArgs e)
        {
        }

        public void SaveCurrentSkin()
        {
            // The skin name saved here is read back by RestoreCurrentSkin.
            Properties.Settings.Default.CurrentSkin = DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The default skin applied when no saved skin is restored
        /// </summary>
        public static string DefaultSkin
        {
            // Static, so one default skin is shared by every instance of the control.
            get { return defaultSkin; }
            set { defaultSkin = value; }
        }

        public void RestoreCurrentSkin()
        {
            // Holding Shift skips the saved skin, and a blank saved name also falls through, so in
            // both cases DefaultSkin is applied.
            if (System.Windows.Forms.Control.ModifierKeys != System.Windows.Forms.Keys.Shift)
            {
                string skinname = Properties.Settings.Default.CurrentSkin;

                if (!string.IsNullOrWhiteSpace(skinname))
                {
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = skinname;
                    return;
                }
            }

            DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = DefaultSkin;
        }

        public string CurrentLayoutFile
        {
            get { return currentLayoutFile; }
            set { currentLayoutFile = value; }
        }

        public string CurrentLayoutRegistryKey
        {
            get { return currentLayoutRegistryKey; }
            set { currentLayoutRegistryKey = value; }
        }

        public string LayoutRegistryKey
        {
            // A read-only view of the same value as CurrentLayoutRegistryKey.
            get { return CurrentLayoutRegistryKey; }
        }


        /// <summary>
        /// Save the layout parts to the destination registry key
        /// </summary>
        /// <param name="path"></param>
        public void SavelayoutToRegistry(string path = "")
        {
            // Only the empty default falls back to the current key. Suffixes are appended with no
            // separator, so a key like "Layout\" gives "Layout\RibbonLayout", while "Layout" gives
            // "LayoutRibbonLayout".
            if (path == string.Empty) path = currentLayoutRegistryKey;
            string toolbarPath = path + "ToolbarsLayout";
            string ribbonPath = path + "RibbonLayout";
            string dockingPath = path + "DockingLayout";
            string quickToolbarPath = path + "QuickToolbarsLayout";

            MainRibbon.Manager.SaveLayoutToRegistry(ribbonPath);
            layerSetControl.SaveLayoutToRegistry(toolbarPath);
            dockManager.SaveLayoutToRegistry(dockingPath);

            MainRibbon.Toolbar.SaveLayoutToRegistry(quickToolbarPath);
        }

        /// <summary>
        /// Checks whether a running application settings has required localised data
        /// </summary>
        /// <returns></returns>
        public bool HasSettingsLayout()
        {
            // True only when all four layout settings hold non-blank text; one missing part makes
            // it false.
            return
                    !string.IsNullOrWhiteSpace(Properties.Settings.Default.DockPanelsLayout)
                    &&!string.IsNullOrWhiteSpace(Properties.Settings.Default.LayerControlLayout)
                    &&!string.IsNullOrWhiteSpace(Properties.Settings.Default.RibbonLayout)
                    &&!string.IsNullOrWhiteSpace(Properties.Settings.Default.QuickToolbarLayout);
        }

        public void SaveEngineUISettings()
        {
            // Each layout is serialised to memory, rewound and read back as text into the engine's
            // UISettings under keys that RestoreEngineUISettings looks up.
            MemoryStream sStream = new MemoryStream();
            layerSetControl.SaveLayoutToStream(sStream);
            sStream.Position = 0;
            MainScene.Engine.UISettings["LayerControlLayout"] = new StreamReader(sStream).ReadToEnd();

            sStream = new MemoryStream();
            dockManager.SaveLayoutToStream(sStream);
            sStream.Position = 0;
            MainScene.Engine.UISettings["DockingLayout"] = new StreamReader(sStream).ReadToEnd();

            // The expand state is stored as the string GetExpandState returns.
            MainScene.Engine.UISettings["LayerControlExpand"] = layerSetControl.GetExpandState();
        }

        public void RestoreEngineUISettings()
        {
            // Holding Shift skips every restore here, leaving the current layout.
            if (System.Windows.Forms.Control.ModifierKeys != System.Windows.Forms.Keys.Shift)
            {
                string layerControl;
                // The layout is applied only when present and not blank; a layout that fails to
                // restore is ignored and the current one stays.
                if (MainScene.Engine.UISettings.TryGetValue("LayerControlLayout", out layerControl) && !string.IsNullOrWhiteSpace(layerControl))
                {
                    MemoryStream sStream = new MemoryStream();
                    StreamWriter sWriter = new StreamWriter(sStream);
                    sWriter.Write(layerControl);
                    sWriter.Flush();
                    sStream.Position = 0;
                    try
                    {
                        layerSetControl.RestoreLayoutFromStream(sStream);
                    }
                    catch { }
                }

                string dockingLayout;
                // The docking layout from the engine settings is applied only when it is
                // present and not blank; otherwise the current docking stays.
                if (MainScene.Engine.UISettings.TryGetValue("DockingLayout", out dockingLayout) && !string.IsNullOrWhiteSpace(dockingLayout))
                {
                    MemoryStream dStream = new MemoryStream();
                    StreamWriter dWriter = new StreamWriter(dStream);
                    dWriter.Write(dockingLayout);
                    dWriter.Flush();
                    dStream.Position = 0;
                    try
                    {
                        // ForceInitialize makes the dock manager finish initialising before the
                        // saved layout is applied to it.
                        dockManager.ForceInitialize();
                        dockManager.RestoreLayoutFromStream(dStream);
                    }
                    catch { }
                }
                string layerControlExpand;
                // Unlike the two layouts, the expand state is applied whenever the key exists,
                // even if its text is blank.
                if (MainScene.Engine.UISettings.TryGetValue("LayerControlExpand", out layerControlExpand))
                {
                    layerSetControl.SetExpandedState(layerControlExpand);
                }
            }
        }

        #endregion

        #region ISettingsLayout Members
      
        public void SaveLayoutToSettings()
        {
            // Each part is saved to memory, rewound and stored as text in its own setting; Save at
            // the end persists all four together.
            MemoryStream dStream = new MemoryStream();
            dockManager.SaveLayoutToStream(dStream);
            dStream.Position = 0;
            Properties.Settings.Default.DockPanelsLayout = new StreamReader(dStream).ReadToEnd();

            MemoryStream cStream = new MemoryStream();
            layerSetControl.SaveLayoutToStream(cStream);
            cStream.Position = 0;
            Properties.Settings.Default.LayerControlLayout = new StreamReader(cStream).ReadToEnd();

            // The ribbon saves to a file path, so a temporary file carries its XML into the
            // setting and is deleted afterwards.
            string tempPath = Path.GetTempFileName();
            MainRibbon.SaveLayoutToXml(tempPath);
            string ribbonSave = File.ReadAllText(tempPath);    
            Properties.Settings.Default.RibbonLayout = ribbonSave;
            File.Delete(tempPath);

            MemoryStream qtStream = new MemoryStream();
            MainRibbon.Toolbar.SaveLayoutToStream(qtStream);
            qtStream.Position = 0;
            Properties.Settings.Default.QuickToolbarLayout = new StreamReader(qtStream).ReadToEnd();

            Properties.Settings.Default.Save();
        }

        public void RestoreLayoutFromSettings()
        {
            // Holding Shift skips all restores, but the dock checks and toolbar visibility below
            // are still updated.
            if (System.Windows.Forms.Control.ModifierKeys != System.Windows.Forms.Keys.Shift)
            {
                //If application settings present, restore the saved layouts
                if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.DockPanelsLayout))
                {
                    MemoryStream dStream = new MemoryStream();
                    string dockingLayout = Properties.Settings.Default.DockPanelsLayout;
                    StreamWriter dWriter = new StreamWriter(dStream);
                    dWriter.Write(dockingLayout);
                    dWriter.Flush();
                    dStream.Position = 0;
                    try
                    {
                        dockManager.ForceInitialize();
                        dockManager.RestoreLayoutFromStream(dStream);
                    }
                    catch { }
                }

                if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.LayerControlLayout))
                {
                    MemoryStream cStream = new MemoryStream();
                    string layerControlLayout = Properties.Settings.Default.LayerControlLayout;
                    StreamWriter cWriter = new StreamWriter(cStream);
                    cWriter.Write(layerControlLayout);
                    cWriter.Flush();
                    cStream.Position = 0;
                    try
                    {
                        layerSetControl.RestoreLayoutFromStream(cStream);
                    }
                    catch { }
                }
                if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.RibbonLayout))
                {
                    // The ribbon restores from a file path, so the saved XML is written to a
                    // temporary file that the finally block deletes even when the restore throws.
                    string tempPath = Path.GetTempFileName();
                    string ribbonRestore = Properties.Settings.Default.RibbonLayout;
                    File.WriteAllText(tempPath, ribbonRestore);
                    try
                    {
                        MainRibbon.RestoreLayoutFromXml(tempPath);
                    }
                    catch { }
                    finally
                    {
                        File.Delete(tempPath);
                    }
                }

                if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.QuickToolbarLayout))
                {
                    MemoryStream qtStream = new MemoryStream();
                    string qToolbarRestore = Properties.Settings.Default.QuickToolbarLayout;
                    StreamWriter qtWriter = new StreamWriter(qtStream);
                    qtWriter.Write(qToolbarRestore);
                    qtWriter.Flush();
                    qtStream.Position = 0;
                    try
                    {
                        MainRibbon.Toolbar.RestoreLayoutFromStream(qtStream);
                    }
                    catch { }
                }
            }

            UpdateDockVisibilityChecks();
            ShowToolbarVisibility();
        }

        void ShowToolbarVisibility()
        {
            // barEdit1 is hidden after every layout restore before the panel checks are synced.
            barEdit1.Visibility = BarItemVisibility.Never;
            SyncPanelChecks();
        }

        #endregion

        #region ISpatialRegistryLayout Members

        ///<summary>
        ///Restore the workspace layout from a registry subkey
        ///</summary>
        ///<param name="path">Source registry path of the workspace layout (if none, restores from the current registry layout key)</param>
        public void RestoreLayoutFromRegistry(string path = "")
        {
            // Holding Shift skips the whole restore, including the check updates.
            if (System.Windows.Forms.Control.ModifierKeys != System.Windows.Forms.Keys.Shift)
            {
                if (path == string.Empty) path = currentLayoutRegistryKey;
                string toolbarPath = path + "ToolbarsLayout";
                string ribbonPath = path + "RibbonLayout";
                string dockingPath = path + "DockingLayout";

                MainRibbon.Manager.RestoreLayoutFromRegistry(ribbonPath);
                layerSetControl.RestoreLayoutFromRegistry(toolbarPath);
                dockManager.RestoreLayoutFromRegistry(dockingPath);
                // The path is remembered, so a later SavelayoutToRegistry call without an argument
                // writes back to the same key.
                currentLayoutRegistryKey = path;
                UpdateDockVisibilityChecks();
                ShowToolbarVisibility();
           }
        }

        /// <summary>
        /// Store the UI layout in a filesystem file
        /// </summary>
        /// <param name="path">The file path</param>
        public void SaveLayoutToFile(string path)
        {
            // Only the bar manager layout goes to the file, and currentLayoutFile is not updated
            // by a save.
            if (path == string.Empty) path = currentLayoutFile;

            MainRibbon.Manager.SaveLayoutToXml(path);
        }

        public void RestoreLayoutFromFile(string path)
        {
            // A blank or missing path restores nothing, but the dock checks and toolbar visibility
            // are still updated; a successful restore remembers the path.
            if (!string.IsNullOrWhiteSpace(path))
            {
                if (File.Exists(path))
                {
                    MainRibbon.Manager.RestoreLayoutFromXml(path);
                    currentLayoutFile = path;
                }
            }
            UpdateDockVisibilityChecks();
            ShowToolbarVisibility();
        }

        ///<summary>
        ///Serialise the complete workspace layout to a stream
        ///</summary>
        ///<param name="stream">Target stream of the workspace layout</param>
        public void SaveLayoutToStream(Stream stream)
        {
            // The three layout parts are stored as text under fixed keys that
            // RestoreLayoutFromStream reads back.
            PropertyBag bag = new PropertyBag();
            bag["barmanager_layout"] = CaptureStreamText(SaveRibbonLayout);
            bag["layercontrol_layout"] = CaptureStreamText(SaveLayerPanelLayout);
            bag["dockmanager_layout"] = CaptureStreamText(SaveDockLayout);

            // The writer is flushed but not disposed, which leaves the caller's stream open.
            StreamWriter sw = new StreamWriter(stream);
            sw.Write(bag.ToString());
            sw.Flush();
        }

        ///<summary>
        ///Restores the workspace layout from a stream
        ///</summary>
        ///<param name="stream">Source stream of the workspace layout</param>
        public void RestoreLayoutFromStream(Stream stream)
        {
            try
            {
                // Updates on all four scenes are locked while the layout changes, and the finally
                // block unlocks them even if a restore throws.
                MainScene.UpdateLocked = true;
                leftScene.UpdateLocked = true;
                bottomScene.UpdateLocked = true;
                orthoScene.UpdateLocked = true;
                // The whole stream is read from its current position, so a caller that has just
                // written it must rewind first.
                string bagData = new StreamReader(stream).ReadToEnd();
                PropertyBag bag = new PropertyBag();
                bag.FromString(bagData);

                MainRibbon.Manager.RestoreLayoutFromStream(CreateStreamFromText(bag["barmanager_layout"]));
                layerSetControl.RestoreLayoutFromStream(CreateStreamFromText(bag["layercontrol_layout"]));
                dockManager.RestoreLayoutFromStream(CreateStreamFromText(bag["dockmanager_layout"]));

                UpdateDockVisibilityChecks();
                ShowToolbarVisibility();
            }
            finally
            {
                MainScene.UpdateLocked = false;
                leftScene.UpdateLocked = false;
                bottomScene.UpdateLocked = false;
                orthoScene.UpdateLocked = false;
            }
        }

        string GetCurrentLayoutRegistryKey()
        {
            return currentLayoutRegistryKey;
        }

        /// <summary>
        /// Whether there is a registry settings layout
        /// </summary>
        /// <returns></returns>
        public bool HasRegistryLayout()
        {
            // The key is looked up under the current user's hive; it is disposed at once and only
            // its existence counts.
            using (RegistryKey layoutKey = Registry.CurrentUser.OpenSubKey(GetCurrentLayoutRegistryKey()))
                return layoutKey != null;
        }

        ///<summary>
        ///Removes any saved registry settings and thus forces a Normal default layout
        ///</summary>
        public void ClearSavedRegistryLayout()
        {
            // DeleteSubKeyTree removes the key with its subkeys and throws when the key is missing.
            Registry.CurrentUser.DeleteSubKeyTree(GetCurrentLayoutRegistryKey());
        }

        #endregion

    }
}
