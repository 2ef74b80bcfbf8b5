/*
 * Handles the scene control's ribbon clicks, drag-and-drop, layer adding, message boxes and addin
 * loading. The ribbon handlers either set SceneView.CurrentCommand to a new command object or pass
 * a check item and a command factory to ToggleCommandCheck. The factories are created on first use
 * and stored on SceneFilterCache. Dropped files, SQL tables, colours and colour sets arrive
 * through HandleSceneDragDrop, HandleLayerDrop or ApplyThemeDrop. Files and tables then go to
 * AddLayerFiles and AddTable, and shell virtual files (FileContents) are first copied to a temp
 * folder and loaded like dropped files. LoadAddins reads addin entries from the user and machine
 * registry, applies enabled flags from the load-behaviour XML, then calls RefreshAddins;
 * UnloadAddins shuts the loaded addins down.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.Presentation.Properties;

namespace BrireLix.Spatial.Presentation
{
    public partial class dxSpatialScene : UserControl, BrireLix.Spatial.Controls.Addins.ISpatialUIHost, BrireLix.Spatial.VU.IUINotify, BrireLix.Spatial.VU.IBusyNotify, BrireLix.Spatial.StoryBoard.IStoryBoard, BrireLix.Spatial.VU.IViewState
    {
        /// <summary>
        /// Passed as the flag to IStream.Stat below so that STATSTG comes back without the stream
        /// name; only cbSize is read from it.
        /// </summary>
        private const int StatFlagNoName = 1;

        private void OnApplyThemeClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The check item and its factory go to ToggleCommandCheck, which every check-style
            // handler in this file shares.
            ToggleCommandCheck(applyThemeItem, CreateInspectCommand);
        }

        private void OnDbBrowserClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The browser gets AddSqlTable as its callback, which is how a table picked there
            // reaches this control.
            SceneView.CurrentCommand = new BrireLix.Spatial.Controls.Commands.DBBrowserCommand() { AddTableFunction = AddSqlTable };
        }

        private void OnRegisterImageClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Plain buttons like this one replace the view's current command with a fresh instance
            // on every click, rather than toggling.
            SceneView.CurrentCommand = new BrireLix.Spatial.Controls.Commands.RegisterImageCommand();
        }

        private void OnXmlBrowserClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new BrireLix.Spatial.Controls.Commands.XmlBrowserCommand();
        }

        private void OnThemeColourClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The ?? assignment builds the factory delegate from SceneFilterCache.Instance on the
            // first click and stores it, so later clicks pass the stored delegate. The same
            // pattern repeats in each handler down to barCheck36.
            ToggleCommandCheck(barCheck4, SceneFilterCache.Draw2DPolygonFactory ?? (SceneFilterCache.Draw2DPolygonFactory = SceneFilterCache.Instance.CreateDraw2DPolygonCommand));
        }

        private void OnThemeNumberClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck5, SceneFilterCache.Draw3DPointFactory ?? (SceneFilterCache.Draw3DPointFactory = SceneFilterCache.Instance.CreateDraw3DPointCommand));
        }

        private void OnThemeStringClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck6, SceneFilterCache.Draw3DLineFactory ?? (SceneFilterCache.Draw3DLineFactory = SceneFilterCache.Instance.CreateDraw3DLineCommand));
        }

        private void OnThemeRangeClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck7, SceneFilterCache.Draw3DPolygonFactory ?? (SceneFilterCache.Draw3DPolygonFactory = SceneFilterCache.Instance.CreateDraw3DPolygonCommand));
        }

        private void OnThemeBandClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck8, SceneFilterCache.SplitPolygonFactory ?? (SceneFilterCache.SplitPolygonFactory = SceneFilterCache.Instance.CreateSplitPolygonCommand));
        }

        private void OnThemeGradientClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck9, SceneFilterCache.SplitSurfaceFactory ?? (SceneFilterCache.SplitSurfaceFactory = SceneFilterCache.Instance.CreateSplitSurfaceCommand));
        }

        private void OnThemeRampClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck10, SceneFilterCache.SplitLineStringsFactory ?? (SceneFilterCache.SplitLineStringsFactory = SceneFilterCache.Instance.CreateSplitLineStringsCommand));
        }

        private void OnThemePaletteClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck11, SceneFilterCache.CopyCoordinatesFactory ?? (SceneFilterCache.CopyCoordinatesFactory = SceneFilterCache.Instance.CreateCopyCoordinatesCommand));
        }

        private void OnThemeSymbolClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck12, SceneFilterCache.CopyCoordinates2DFactory ?? (SceneFilterCache.CopyCoordinates2DFactory = SceneFilterCache.Instance.CreateCopyCoordinates2DCommand));
        }

        private void OnThemeIconClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck13, SceneFilterCache.CommandFactoryU ?? (SceneFilterCache.CommandFactoryU = SceneFilterCache.Instance.CreateCommandU));
        }

        private void OnDrawCircleClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new BrireLix.Spatial.Controls.Commands.ShowDrawCircleCommand();
        }

        private void OnDrawRectangleClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new BrireLix.Spatial.Controls.Commands.ShowDrawRectangleCommand();
        }

        private void OnThemeSizeClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck14, SceneFilterCache.CommandFactoryV ?? (SceneFilterCache.CommandFactoryV = SceneFilterCache.Instance.CreateCommandV));
        }

        private void OnThemeLabelClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck15, SceneFilterCache.CommandFactoryW ?? (SceneFilterCache.CommandFactoryW = SceneFilterCache.Instance.CreateCommandW));
        }

        private void OnThemeSelectClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck36, SceneFilterCache.CommandFactoryX ?? (SceneFilterCache.CommandFactoryX = SceneFilterCache.Instance.CreateCommandX));
        }

        private void OnSelectAllClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new BrireLix.Spatial.VU.Commands.SelectAllCommand();
        }

        private void OnZoomSelectedClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new BrireLix.Spatial.VU.Commands.ZoomSelectedCommand();
        }

        private void OnUnselectAllClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Unlike the other selection commands, this one is given MainScene.Engine as its
            // manager.
            SceneView.CurrentCommand = new BrireLix.Spatial.VU.Commands.UnSelectAllCommand() { Manager = MainScene.Engine };
        }

        private void OnFlipSelectionClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new BrireLix.Spatial.VU.Commands.FlipSelectionCommand();
        }

        private void OnSelectByLayerClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new BrireLix.Spatial.Controls.Commands.SelectByLayerCommand();
        }

        private void OnShowSelectedClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new BrireLix.Spatial.Controls.Commands.ShowSelectedCommand(layerSetControl);
        }

        private void OnShowSelectedLayerClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Builds the same command as OnShowSelectedClick, tied to the layer set control.
            SceneView.CurrentCommand = new BrireLix.Spatial.Controls.Commands.ShowSelectedCommand(layerSetControl);
        }

        private void OnTessellateClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Tessellation gets the view's own engine, SceneView.Engine, rather than
            // MainScene.Engine.
            SceneView.CurrentCommand = new BrireLix.Spatial.Controls.Commands.TessellateCommand() { Manager = SceneView.Engine };
        }

        private void OnSaveLayerDataClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new BrireLix.Spatial.Controls.Commands.SaveLayerDataCommand();
        }

        private void OnSaveAllLayersDataClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new BrireLix.Spatial.Controls.Commands.SaveAllLayersDataCommand();
        }

        private void OnSynchronizeOfflineClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new BrireLix.Spatial.Controls.Commands.SynchronizeOfflineCommand();
        }

        private void OnLoadOfflineClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new BrireLix.Spatial.Controls.Commands.LoadOfflineCommand();
        }

        #region Event Handlers

        private void HandleSceneDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Files are tested before a SQL table, so a drop that offers both is treated as files.
            // Files are added with no target layer, and a table goes next to the currently
            // selected layer.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                AddLayerFiles(null, e.Data.GetData(DataFormats.FileDrop) as string[], false);
            } else if (e.Data.GetDataPresent("SQLTable"))
            {
                AddTable(layerSetControl.SelectedLayer, false, e.Data.GetData("SQLTable") as BrireLix.SQL.Engine.SQLTable);
            }
        }

        private void HandleSceneDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // The effects set here match the two formats HandleSceneDragDrop accepts. Any other
            // data gets None, so the drop is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.All;
            }
            else if (e.Data.GetDataPresent("SQLTable"))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Applies a dropped colour or colour set to the theme item ts of a layer's colour mapper,
        /// then pushes the change to the layer, the layer list and every scene.
        /// </summary>
        private void ApplyThemeDrop(BrireLix.Spatial.VU.LayerThemeItem ts, System.Windows.Forms.IDataObject data)
        {
            // Makes the window that received the drop the active one before any message or redraw.
            ParentForm?.Activate();
            if (data.GetDataPresent("System.Drawing.Color"))
            {
                // Just set colour then, why not
                System.Drawing.Color c = (System.Drawing.Color)data.GetData(typeof(System.Drawing.Color));
                ts.Color = c;
                // After the colour change, the mapper text and icons, the layer source, its entry
                // in the layer list and all scenes are refreshed, in that order.
                ts.Layer.NumberColourMapper.RegenerateDescriptions();
                ts.Layer.NumberColourMapper.RegenerateIcons();
                ts.Layer.RefreshSource();
                layerSetControl.UpdateLayer(ts.Layer);
                MainScene.Engine.RefreshScenes();

            }
            else if (data.GetDataPresent("ColorSet"))
            {
                BrireLix.Spatial.VU.Colours.ColorSet cs = data.GetData("ColorSet") as BrireLix.Spatial.VU.Colours.ColorSet;
                // Ok so now remap the colours
                int idx = ts.Layer.StringColourMapper.IndexOf(ts);
                
                // IndexOf returns -1 when ts is not in the string mapper; that case falls to the
                // number mapper below.
                if (idx >= 0)
                {
                    // Colours are applied from the dropped item onwards and stop at whichever runs
                    // out first. For example, with 5 mapper items, the item at index 3 and a set
                    // of 4 colours, count is min(4, 5 - 3) = 2, so items 3 and 4 change.
                    int count = Math.Min(cs.Count, ts.Layer.StringColourMapper.Count - idx);
                    for (int i = 0; i < count; i++)
                    {
                        ts.Layer.StringColourMapper[i + idx].Color = cs[i];
                    }
                }
                else
                {
                    // The number mapper is searched by item, and colours are written by position
                    // in Items.Values starting at that index.
                    idx = ts.Layer.NumberColourMapper.Items.IndexOf(ts);
                    int count = Math.Min(cs.Count, ts.Layer.NumberColourMapper.Items.Count - idx);
                    for (int i = 0; i < count; i++)
                    {
                        ts.Layer.NumberColourMapper.Items.Values[i + idx].Color = cs[i];                        
                    }
                    // Only the number mapper branch regenerates descriptions and icons after a
                    // colour set.
                    ts.Layer.NumberColourMapper.RegenerateDescriptions();
                    ts.Layer.NumberColourMapper.RegenerateIcons();
                }                
                ts.Layer.RefreshSource();
                layerSetControl.UpdateLayer(ts.Layer);
                MainScene.Engine.RefreshScenes();
            }
        }

        /// <summary>
        /// Handles a drop onto layer ts in the layer list. Formats are tested in a fixed order, so
        /// data holding files is taken as files even if it also carries a colour.
        /// </summary>
        private void HandleLayerDrop(BrireLix.Spatial.VU.Layer ts, System.Windows.Forms.IDataObject data, bool droppedUnder)
        {
            ParentForm?.Activate();

            if (data.GetDataPresent("FileDrop") && data.GetData("FileDrop") != null)
            {
                // File drops here do not use ts; the files are added with no target layer, as on
                // the scene.
                AddLayerFiles(null, data.GetData("FileDrop") as string[], false);

            }
            else if (data.GetDataPresent("SQLTable"))
            {
                // The table is placed next to the selected layer, which need not be ts.
                AddTable(layerSetControl.SelectedLayer, false, data.GetData("SQLTable") as BrireLix.SQL.Engine.SQLTable);

            }
            else if (data.GetDataPresent("System.Drawing.Color"))
            {
                // Just set colour then, why not
                System.Drawing.Color c = (System.Drawing.Color)data.GetData("System.Drawing.Color");
                // A single colour becomes the layer's default colour, converted by SVUColor. Only
                // the list is repainted here, with no UpdateLayer call.
                ts.DefaultColour = c.SVUColor();
                layerSetControl.Refresh();
                MainScene.Engine.RefreshScenes();
            }
            else if (data.GetDataPresent("ColorSet"))
            {
                // Ok so now remap the colours
                if (ts.StringColourMapper != null)
                {
                    BrireLix.Spatial.VU.Colours.ColorSet cs = data.GetData("ColorSet") as BrireLix.Spatial.VU.Colours.ColorSet;
                    // Unlike ApplyThemeDrop, colours are applied from the first mapper item. With
                    // 3 mapper items and a set of 5 colours, count is 3, so items 0 to 2 change.
                    // Layers without a string mapper ignore a dropped colour set.
                    int count = Math.Min(cs.Count, ts.StringColourMapper.Count);
                    for (int i = 0; i < count; i++)
                    {
                        ts.StringColourMapper[i].Color = cs[i];
                    }
                    ts.RefreshSource();
                    layerSetControl.UpdateLayer(ts);

                    MainScene.Engine.RefreshScenes();
                }
            }
            else if (data.GetDataPresent("FileContents"))
            {
                // Any failure while copying the virtual file is caught below and shown as a
                // message, so it does not escape the drop handler.
                try
                {
                    // The file's name comes from the group descriptor that goes with FileContents.
                    // Only a MemoryStream descriptor is handled; any other form is ignored.
                    System.IO.MemoryStream dSimple = data.GetData("FileGroupDescriptorW") as System.IO.MemoryStream;
                    if (dSimple != null)
                    {
                        // Skips the four-byte item count that precedes the descriptors in the
                        // shell's FileGroupDescriptorW data, so the buffer starts at the first
                        // file's descriptor.
                        dSimple.ReadByte();
                        dSimple.ReadByte();
                        dSimple.ReadByte();
                        dSimple.ReadByte();
                        // The buffer is sized to the FileGroupDescriptor struct and pinned only
                        // while PtrToStructure copies it into fd; the handle is freed straight
                        // after.
                        byte[] buffer = new byte[Marshal.SizeOf(typeof(FileGroupDescriptor))];
                        dSimple.Read(buffer, 0, buffer.Length);
                        GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                        FileGroupDescriptor fd = (FileGroupDescriptor)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(FileGroupDescriptor));
                        handle.Free();

                        // Dropped contents are written to an RXPLORER folder under the user's temp
                        // path, which is created when missing.
                        string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "RXPLORER");

                        if (!System.IO.Directory.Exists(path))
                        {
                            System.IO.Directory.CreateDirectory(path);
                        }

                        // GetFileName keeps only the last part of the descriptor's name, and the
                        // prefix check rejects any full path outside the folder. The exception is
                        // caught below and shown as a message. folderRoot ends in a separator, so
                        // a sibling folder such as RXPLORER2 does not match.
                        string file = System.IO.Path.Combine(path, System.IO.Path.GetFileName(fd.FileName));
                        string folderRoot = System.IO.Path.GetFullPath(path).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                        if (!System.IO.Path.GetFullPath(file).StartsWith(folderRoot, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new InvalidOperationException("The dropped file name is not valid.");
                        }


                        // The contents are requested through COM IDataObject.GetData in the
                        // FileContents format as an IStream. lindex 0 selects the first file,
                        // matching the first descriptor read above.
                        System.Runtime.InteropServices.ComTypes.IDataObject IDataObject = (System.Runtime.InteropServices.ComTypes.IDataObject)data;
                        System.Runtime.InteropServices.ComTypes.FORMATETC fmtetc = new System.Runtime.InteropServices.ComTypes.FORMATETC();
                        // RegisterClipboardFormat returns the id of the named clipboard format and
                        // registers it if needed.
                        fmtetc.cfFormat = (short)RegisterClipboardFormat("FileContents");
                        fmtetc.tymed = System.Runtime.InteropServices.ComTypes.TYMED.TYMED_ISTREAM;
                        fmtetc.lindex = 0;
                        System.Runtime.InteropServices.ComTypes.STGMEDIUM medium;
                        IDataObject.GetData(ref fmtetc, out medium);


                        // Get an IStream from the medium
                        System.Runtime.InteropServices.ComTypes.IStream iStream = (System.Runtime.InteropServices.ComTypes.IStream)Marshal.GetTypedObjectForIUnknown(medium.unionmember, typeof(System.Runtime.InteropServices.ComTypes.IStream));

                        // Get its stats
                        System.Runtime.InteropServices.ComTypes.STATSTG iStreamStat;
                        // Stat supplies cbSize, the total number of bytes to copy.
                        iStream.Stat(out iStreamStat, StatFlagNoName);

                        // Allocate room for the data to be read into
                        byte[] streamBytes = new byte[32768];

                        // Write out the data to a new file
                        FileStream fStream = File.Create(file);
                        try
                        {
                            // Copies in chunks of up to 32768 bytes. For a 70000-byte stream, the
                            // passes read 32768, 32768 and 4464 bytes, leaving iReadLen at 0.
                            Int64 iReadLen = iStreamStat.cbSize;
                            while (iReadLen > 0)
                            {
                                long cBytesRead = Math.Min(iReadLen, streamBytes.Length);
                                // Read fills the buffer from its start with the requested count,
                                // and the same count is written out. IntPtr.Zero asks for no
                                // bytes-read value.
                                iStream.Read(streamBytes, (int)cBytesRead, IntPtr.Zero);
                                fStream.Write(streamBytes, 0, (int)cBytesRead);
                                iReadLen -= cBytesRead;
                            }
                            fStream.Close();
                        }
                        finally
                        {
                            // The finally block disposes the file even when a read or write throws
                            // partway through.
                            if (fStream != null)
                            {
                                fStream.Dispose();
                            }
                        }
                        // The COM stream reference is released only after the copy. The temp file
                        // is then loaded like any dropped file, with no target layer.
                        Marshal.ReleaseComObject(iStream);
                        AddLayerFiles(null, new string[] { file }, false);


                    } 

                }
                catch (Exception ex2)
                {
                    ShowMessage("Failed to process file contents:" + ex2.Message, MessageBoxIcon.Asterisk);
                }                
            }
        }

        #endregion        

        /// <summary>
        /// Builds a layer whose query selects every row of the table, and hands it to AddLayer next
        /// to associated.
        /// </summary>
        public void AddTable(BrireLix.Spatial.VU.Layer associated, bool droppedUnder, BrireLix.SQL.Engine.SQLTable sqlTable, bool display = true)
        {
            // This and AddLayerFiles both check the read-only flag first; if it is set, they show
            // a plain message box and return without adding anything.
            if (SceneView.Layers.IsReadOnly)
            {
                System.Windows.Forms.MessageBox.Show("Could not add layer, engine was read only");
                return;
            }
            // I don't want a sqltableviewer, so..., I'll assume that it's spatial.
            var layer = new BrireLix.Spatial.VU.Layer(SceneView.Engine);
            // The layer is labelled with the table's name.
            layer.Description = sqlTable.Name;


            // Set the loader
            switch (sqlTable.Schema.Database.Source.SqlDialectName)
            {
                case BrireLix.SQL.Engine.Constants.Sqlite:
                    layer.Loader = new LayerLoaders.SqliteLayerLoader();
                    break;
                case BrireLix.SQL.Engine.Constants.OleDB:
                    layer.Loader = new LayerLoaders.OleDBLayerLoader();
                    break;
                case "Oracle":
                    layer.Loader = new LayerLoaders.OracleLayerLoader();
                    break;
                case "MSSQL":
                    layer.Loader = new LayerLoaders.SqlLayerLoader();
                    break;
                case BrireLix.SQL.Engine.Constants.MSAccess:
                    layer.Loader = new LayerLoaders.MsAccessLayerLoader();
                    break;
                case BrireLix.SQL.Engine.Constants.PostgreSQL:
                    layer.Loader = new LayerLoaders.PostgreSQLLayerLoader();
                    break;
            }
            // The loader needs a back reference to the layer it loads.
            layer.Loader.Layer = layer;
            layer.ConnectionString = sqlTable.Schema.Database.Source.ConnectionString;
            // The table name is wrapped in the dialect's own name quotes, so a name with spaces or
            // reserved words stays a single identifier.
            layer.CommandText = "SELECT * FROM " + sqlTable.Schema.Database.Source.Dialect.StartNameQuote() + sqlTable.Name + sqlTable.Schema.Database.Source.Dialect.EndNameQuote();
            layer.Display = display;

            AddLayer(layer, associated, droppedUnder, false, false);

        }

        /// <summary>
        /// Adds each file in turn. Files ending in rxp load through LoadLayerFile; the others load
        /// through a source entry chosen from Loading.
        /// </summary>
        public void AddLayerFiles(BrireLix.Spatial.VU.Layer layer, string[] files, bool droppedUnder)
        {
            if (SceneView.Layers.IsReadOnly)
            {
                System.Windows.Forms.MessageBox.Show("Could not add layer, engine was read only");
                return;
            }
            foreach (var file in files)
            {
                // The check is on the final three characters, ignoring case, with no dot required.
                if (file.EndsWith("rxp", StringComparison.CurrentCultureIgnoreCase))
                {
                    LoadLayerFile(file);
                }
                else
                {
                    // When no source matches the file, every source is offered instead.
                    var entries = Loading.MatchingSources(file);
                    if (entries.Count == 0)
                    {
                        entries = Loading.Sources;
                    }

                    // The target layer, null for plain drops, becomes the list's selection before
                    // the handler runs.
                    layerSetControl.SelectedLayer = layer;
                    Loading.SourceEntry use;

                    // The user chooses only when more than one source applies. Cancelling the
                    // dialog breaks out of the loop, so this file and any later ones in files are
                    // skipped.
                    if (entries.Count > 1)
                    {
                        using (frmChooseLoadType dlg = new frmChooseLoadType() { Text = "Choose loading options to add " + GetLayerDisplayName(file) + " as layer", Entries = entries, Location = layerSetControl.PointToScreen(System.Drawing.Point.Empty) })
                        {
                            if (dlg.ShowDialog(layerSetControl) != System.Windows.Forms.DialogResult.OK)
                            {
                                break;
                            }
                            use = dlg.SelectedItem;
                        }
                    }
                    else
                    {
                        // With a single entry, that entry is used without asking.
                        use = entries[0];
                    }
                    // The handler gets the inverse of droppedUnder as its last argument.
                    use.Handler(file, use, layer, !droppedUnder);
                    // Only non-rxp files are added to the recent list, and only after their
                    // handler returns.
                    AddRecentOpenedFile(file);
                }
            }

        }

        /// <summary>
        /// Shows a message box owned by this control, with currentPath as the caption. When called
        /// from another thread, Invoke runs it on the UI thread and waits for the user's answer.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowMessage(string msg, System.Windows.Forms.MessageBoxIcon icon = System.Windows.Forms.MessageBoxIcon.Asterisk)
        {
            if (this.InvokeRequired)
            {
                return (System.Windows.Forms.DialogResult)this.Invoke(new Func<System.Windows.Forms.DialogResult>(() => { return System.Windows.Forms.MessageBox.Show(this, msg, currentPath, MessageBoxButtons.OK, icon); }));
            }
            else
            {
                return System.Windows.Forms.MessageBox.Show(this, msg, currentPath, MessageBoxButtons.OK, icon);
            }
        }

        /// <summary>
        /// Same as the overload above, but the caller chooses the buttons, and the icon defaults to
        /// exclamation.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowMessage(string msg, MessageBoxButtons buttons, MessageBoxIcon icon = MessageBoxIcon.Exclamation)
        {
            if (this.InvokeRequired)
            {
                return (System.Windows.Forms.DialogResult)this.Invoke(new Func<System.Windows.Forms.DialogResult>(() => { return System.Windows.Forms.MessageBox.Show(this, msg, currentPath, buttons, icon); }));
            }
            else
            {
                return System.Windows.Forms.MessageBox.Show(this, msg, currentPath, buttons, icon);
            }
        }

        /// <summary>
        /// Runs the addin manager modally. Only when it returns OK are the addins refreshed and the
        /// emptied ribbon parts pruned, under a wait cursor.
        /// </summary>
        private void OnAddinManagerClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            AddinManagerForm frmManager = new AddinManagerForm() { Addins = addinEntries };
            if (frmManager.ShowDialog(this.MainScene) == System.Windows.Forms.DialogResult.OK)
            {
                // The cursor found in Cursor.Current before the wait cursor is saved here and
                // restored after the refresh.
                savedCursor = Cursor.Current;
                Cursor = Cursors.WaitCursor;
                this.RefreshAddins();
                this.RemoveEmptyRibbonItems();                    
                Cursor = savedCursor;
            }

        }

        /// <summary>
        /// Once we disable an addin from our interface, any tools it has need to be removed as well.
        /// </summary>
        private void RemoveEmptyRibbonItems()
        {
            // Both loops run backwards so that RemoveAt does not shift the indices still to be
            // visited.
            for (int i = this.MainRibbon.Pages.Count - 1; i >= 0; i--)
            {
                var page = this.MainRibbon.Pages[i];                
                for (var j = page.Groups.Count - 1; j >=0; j--)
                {
                    if (page.Groups[j].ItemLinks.Count == 0)
                    {
                        page.Groups.RemoveAt(j);
                    }
                }
                // A page is checked only after its empty groups are removed, so a page whose
                // groups were all empty is removed as well.
                if (page.Groups.Count == 0)
                {
                    this.MainRibbon.Pages.RemoveAt(i);
                    
                }
            }
            // Toolbars left with no item links are removed the same way.
            for (int i = this.MainRibbon.Manager.Bars.Count - 1; i >= 0; i--)
            {
                if (this.MainRibbon.Manager.Bars[i].ItemLinks.Count == 0)
                {
                    this.MainRibbon.Manager.Bars.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Opens HKCU SOFTWARE, then CompanyName, ProductName and Addins one level at a time, and
        /// returns null as soon as a level is missing. OpenSubKey with one argument opens each
        /// level read-only.
        /// </summary>
        private Microsoft.Win32.RegistryKey GetUserRegistryKey()
        {
            Microsoft.Win32.RegistryKey ownKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE");
            if (ownKey == null) return ownKey;
            ownKey = ownKey.OpenSubKey(CompanyName);
            if (ownKey == null) return ownKey;
            ownKey = ownKey.OpenSubKey(ProductName);
            if (ownKey == null) return ownKey;
            ownKey = ownKey.OpenSubKey("Addins");
            return ownKey;
        }

        /// <summary>
        /// Same walk as GetUserRegistryKey, under HKLM instead of HKCU.
        /// </summary>
        private Microsoft.Win32.RegistryKey GetMachineRegistryKey()
        {
            Microsoft.Win32.RegistryKey ownKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE");
            if (ownKey == null) return ownKey;
            ownKey = ownKey.OpenSubKey(CompanyName);
            if (ownKey == null) return ownKey;
            ownKey = ownKey.OpenSubKey(ProductName);
            if (ownKey == null) return ownKey;
            ownKey = ownKey.OpenSubKey("Addins");
            return ownKey;
        }

        public void UnloadAddins()
        {
            // Each loaded addin is shut down inside its own try. An exception from one addin is
            // ignored, and the rest are still shut down.
            foreach (var addin in addinEntries)
            {
                try
                {
                    if (addin.Loaded)
                    {
                        addin.Addin.ShutDown();
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        public void LoadAddins()
        {
            // Addins are read from the user key first and then from the machine key; either key
            // may be null if its path is missing.
            Microsoft.Win32.RegistryKey ownKey = GetUserRegistryKey();
            LoadAddinsFromRegistry(ownKey);
            Microsoft.Win32.RegistryKey ownKey2 = GetMachineRegistryKey();
            LoadAddinsFromRegistry(ownKey2);
            // Holding only Ctrl while this runs shows a message at each step. ModifierKeys must
            // equal Control exactly, so Ctrl with Shift shows nothing.
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
            {
                ShowMessage("Reading addins from " + Settings.Default.AddinLoadbehaviour, MessageBoxIcon.Asterisk);
            }
            // The load-behaviour XML maps addin names to enabled flags.
            var addinXml = AddinEntry.ReadListXml(Settings.Default.AddinLoadbehaviour);

            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
            {
                ShowMessage(string.Format("Found {0} items disabled in loadbehaviour file...", addinXml.Count), MessageBoxIcon.Asterisk);
            }

            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
            {
                ShowMessage(string.Format("Loading {0} addins...", addinEntries.Count), MessageBoxIcon.Asterisk);
            }
            if ((addinEntries.Count > 0) && (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control))
            {
                ShowMessage("FIRST: " + addinEntries[0].Name, MessageBoxIcon.Asterisk);
            }
            foreach (var addin in addinEntries)
            {
                if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                {
                    ShowMessage("Reading settings for Addin " + addin.Name, MessageBoxIcon.Asterisk);
                }
                // An addin missing from the XML keeps the Enabled value it already has.
                if (addinXml.ContainsKey(addin.Name))
                {
                    if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                    {
                        ShowMessage(addin.Name + "  in xml file  ", MessageBoxIcon.Asterisk);
                    }
                    addin.Enabled = addinXml[addin.Name];
                }
            }
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
            {
                ShowMessage("Refreshing addin items", MessageBoxIcon.Asterisk);
            }
            // RefreshAddins runs after Enabled is set, so the XML flags take effect.
            RefreshAddins();
            // Saving the ribbon as the default layout is best effort; any exception from it is
            // ignored.
            try
            {
                MainRibbon.SetCurrentLayoutAsDefault();
            }
            catch
            {

            }
        }
    }
}
