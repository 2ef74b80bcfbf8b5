/*
 * Loads a DGN design file into the owning layer's data as DataTables, and writes edited rows back
 * to it. Read opens the file under a static lock, shifts every element's geometry by the negated
 * global origin and sets its render attributes. InternalLoadDGN then builds one flat table, one
 * table per level, or one table per tag set, and hangs the grouped tables off the layer as
 * dependent child layers. StartLoad runs the same work on a BackgroundWorker, and Load runs it on
 * the calling thread. Failures never propagate: load and save store the exception in Error. Save
 * reuses the connection string resolved by the last load.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using OsGeo.OGR;
using OsGeo.GDAL;
using System.ComponentModel;
using SpatialVUDGN;
using System.Drawing;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// Layer loader for DGN files. Load type and resolved file path are recomputed from the layer
    /// on every load, so a load must run before Save can find the file.
    /// </summary>
    public class DGNFileLayerLoader : ILayerLoader
    {
        /// <summary>
        /// The worker of the most recent StartLoad, or null when none is running. The completion
        /// handler compares against it so that results from replaced workers are ignored.
        /// </summary>
        private BackgroundWorker builder = null;
        private Layer mLayer;

        private string mConnectionString;
        private string uiSaveConnectionString;
        private string uiSaveCommandText;

        /// <summary>
        /// Overwritten by ParseConString from the command text's "|type" suffix on each load, so a
        /// value set through LoadType lasts only until the next load.
        /// </summary>
        private LoadTypeEnum mLoadType = LoadTypeEnum.Flat;
        /// <summary>
        /// Flat puts every element in one table. ByLayer makes one table per level name. ByTagSet
        /// makes one table per tag set, plus one untagged table.
        /// </summary>
        public enum LoadTypeEnum
        {
            Flat,
            ByLayer,
            ByTagSet
        }

        /// <summary>
        /// Static, so DGNAccess reads in Read are serialized across all loader instances, not just
        /// within one.
        /// </summary>
        static object serializeLock = new object();

        public string Name
        {
            get
            {
                return "DGN File Layer Loader";
            }
        }
        public bool HasLoadableProjection()
        {
            return false;
        }

        public Layer Layer
        {
            get { return this.mLayer; }
            set { this.mLayer = value; }
        }

        public bool CanSave { get { return true; } }

        public void RefreshSource()
        {
        }

        /// <summary>
        /// Only requests cancellation of any earlier worker and does not wait for it. Replacing
        /// builder is what makes the earlier worker's completion be ignored. All three worker
        /// events are wired to overloads of builder_DoWork, chosen by delegate type.
        /// </summary>
        public void StartLoad()
        {
            this.Cancel();
            mElapsedMilliseconds = 0;
            builder = new BackgroundWorker();
            builder.WorkerSupportsCancellation = true;
            builder.DoWork += new DoWorkEventHandler(builder_DoWork);
            builder.ProgressChanged += new ProgressChangedEventHandler(builder_DoWork);
            builder.RunWorkerCompleted += new RunWorkerCompletedEventHandler(builder_DoWork);
            builder.RunWorkerAsync(builder);
        }

        /// <summary>
        /// Runs when a worker finishes. A sender that is no longer builder belongs to a superseded
        /// StartLoad, so it neither clears the newer worker nor raises Loaded. Load failures are
        /// caught in the DoWork overload, so callers should read Error rather than e.Error.
        /// </summary>
        void builder_DoWork(object sender, RunWorkerCompletedEventArgs e)
        {
            if ((this.builder != sender))
            {
                return;
            }

            this.builder = null;
            if (Loaded != null)
            {
                Loaded(this, e);
            }
        }

        void builder_DoWork(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Worker-thread body. The same try/catch as Load, so exceptions end up in mError and the
        /// worker always completes without an error of its own.
        /// </summary>
        void builder_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.InternalLoadDGN();
                this.mError = null;
            }
            catch (Exception ex)
            {
                this.mError = ex;
            }
        }

        /// <summary>
        /// Splits an optional load-type suffix off the file part. "site.dgn|ByLayer" gives
        /// "site.dgn" and ByLayer. "site.dgn|bylayer" fails the case-sensitive Enum.Parse and falls
        /// back to Flat. Pieces after the second are ignored.
        /// </summary>
        string ParseConString(string merged, string cmdText, out LoadTypeEnum type)
        {
            string[] pieces = cmdText.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            type = LoadTypeEnum.Flat;

            if (pieces.Length > 1)
            {
                cmdText = pieces[0];
                try
                {
                    // Enum.Parse also accepts numeric text such as "7", which yields an undefined
                    // value. The IsDefined check then resets it to Flat.
                    type = (LoadTypeEnum)(Enum.Parse(typeof(LoadTypeEnum), pieces[1]));
                    if (!Enum.IsDefined(typeof(LoadTypeEnum), type)) type = LoadTypeEnum.Flat;
                }
                catch
                {
                    type = LoadTypeEnum.Flat;
                }
            }

            // The merged connection string and the stripped file part are combined by the layer
            // into the path that Read and Save open.
            return this.mLayer.GetFullFilePath(merged, cmdText);
        }

        /// <summary>
        /// Out-assigns mLoadType directly, so each load resets the type chosen by the layer's
        /// command text.
        /// </summary>
        private void InternalLoad()
        {
            this.mConnectionString = this.ParseConString(this.mLayer.MappedConnectionString.Trim(), this.mLayer.SubstitutedCommandText().Trim(), out this.mLoadType);
        }

        public LoadTypeEnum LoadType
        {
            get { return this.mLoadType; }
            set { this.mLoadType = value; }
        }

       
        /// <summary>
        /// Returns every element of the current model, each geometry already offset and styled by
        /// RenderProperties. The level table comes back through levels for the row-building steps.
        /// </summary>
        private IList<DGNElement> Read(string connectionString, out Dictionary<int, DGNLevel> levels)
        {
            List<DGNElement> lst = new List<DGNElement>();

            lock (serializeLock)
            {
                using (SpatialVUDGN.DGNAccess m = new SpatialVUDGN.DGNAccess())
                {
                    m.OpenDesignFile(connectionString);
                    levels = m.GetLevelTable();
                    m.OpenCurrentModel(false);

                    // Built from the global origin negated. It is applied in place to each
                    // element's geometry as it is read.
                    var transformation = new AffineTransform(m.GetGlobalOrigin().UnderlyingPoint * -1d);

                    m.StartElementIteration();

                    // A fresh element is needed after each Add because the list keeps the
                    // reference. Reusing one object would leave every entry pointing at the last
                    // element read.
                    DGNElement e = new DGNElement();

                    while (m.NextElement(e))
                    {
                        e.Geometry.TransformInPlace(transformation);
                        RenderProperties(levels, e);
                        lst.Add(e);
                        e = new DGNElement();
                    }

                    m.CloseDesignFile();
                }
            }
            return lst;
        }


        /// <summary>
        /// Holds the same static lock as the DWG loader, so DGN and DWG loads never overlap. The
        /// dynamic-load and licence checks throw before any file is opened. The thrown exceptions
        /// reach Error through Load or the worker.
        /// </summary>
        void InternalLoadDGN()
        {
            lock (DWGFileLayerLoader.LockVar)
            {
                Stopwatch stopwatch = Stopwatch.StartNew();

                if (this.mLayer.DynamicLoad)
                {
                    throw new SpatialVUException("DXF/DWG reader does not yet support dynamic feature loading.");
                }
                if (!mLayer.Engine.ActiveScene.SceneSettings.OdaLicense())
                {
                    throw new SpatialVUException("DXF/DWG reader is not licensed.");
                }

                this.InternalLoad();

                Dictionary<int, DGNLevel> levels;

                // From here on, every element already carries render attributes. The row helpers
                // below also set element.Level.
                var list = this.Read(this.mConnectionString, out levels);

                // Flat mode applies the layer's load filter script to each element before adding
                // it.
                if (this.mLoadType == LoadTypeEnum.Flat)
                {
                    DataTable mainTable = new DataTable();
                    AddStandardColumns(mainTable);
                    // One array is reused for every element. Rows.Add(object[]) copies the values
                    // into a new row, so later elements do not overwrite earlier rows.
                    object[] rowValues = new object[StandardColumnsCount];
                    VU.Layer.ArrayWrapper wrapper = new VU.Layer.ArrayWrapper(mainTable) { Array = rowValues, Script = this.mLayer.LoadFilterScript };

                    mainTable.BeginLoadData();

                    foreach (var element in list)
                    {
                        RenderProperties(rowValues, levels, element);

                        if (wrapper.EvaluateBool())
                        {
                            mainTable.Rows.Add(rowValues);
                        }
                    }

                    mainTable.EndLoadData();
                    mainTable.AcceptChanges();

                    // Dependent children left by an earlier grouped load are cleared, because the
                    // whole result now lives in the layer's own table.
                    this.mLayer.Children.ClearDependentChildren();
                    this.mLayer.Data = mainTable;
                }
                else if (mLoadType == LoadTypeEnum.ByTagSet)
                {
                    // Key "" holds elements that get no tag-set row. Every other key is a tag set
                    // name.
                    var dict = new Dictionary<string, DataTable>(new CaseInsensitiveComparer());
                    var allElements = new Dictionary<int, DGNElement>();

                    foreach (var element in list)
                    {
                        // Keyed by ElementID, so a repeated ID keeps only the last element read.
                        allElements[element.ElementID] = element;
                    }

                    var mainTable = new DataTable();
                    AddStandardColumns(mainTable);
                    dict[""] = mainTable;

                    // First pass. Every tag element adds its tag name as a string column to its
                    // tag set's table, so all columns exist before any row is filled.
                    foreach (var element in allElements.Values)
                    {
                        if (element.TagInfo != null)
                        {
                            string tagName = element.TagInfo.TagSetName;

                            DataTable specificTable;

                            if (!dict.ContainsKey(tagName))
                            {
                                specificTable = new DataTable();
                                AddStandardColumns(specificTable);
                                dict[tagName] = specificTable;

                                specificTable.TableName = tagName;
                                specificTable.BeginLoadData();
                            }
                            else
                            {
                                specificTable = dict[tagName];
                            }

                            if (!specificTable.Columns.Contains(element.TagInfo.TagName))
                            {
                                specificTable.Columns.Add(element.TagInfo.TagName, typeof(string));
                            }
                        }
                    }

                    // Second pass. Geometry.Tag of the element a tag points to serves as scratch
                    // space for its row, so all tags of one element fill one row. For example, two
                    // "Survey" tags "Owner" and "Parcel" on element 42 give a single row in the
                    // Survey table. The row sits in the table of the first tag set met for that
                    // element. Tags whose associated ID isn't in allElements are skipped.
                    foreach (var element in allElements.Values)
                    {
                        if (element.TagInfo != null)
                        {
                            DGNElement associatedElement;
                            if (allElements.TryGetValue(element.TagInfo.AssociatedElementID, out associatedElement))
                            {
                                var row = associatedElement.Geometry.Tag as DataRow;
                                if (row == null)
                                {
                                    string key = element.TagInfo.TagSetName;
                                    var tagTable = dict[key];
                                    row = tagTable.NewRow();
                                    RenderProperties(row, levels, associatedElement);
                                    associatedElement.Geometry.Tag = row;
                                    tagTable.Rows.Add(row);
                                }
                                row[element.TagInfo.TagName] = element.TagInfo.TagValue;
                            }
                        }
                    }

                    var remainTable = dict[""];
                    // Third pass. Elements without a row, tag elements included, go into the ""
                    // table. Tags set in the second pass are reset to null so the scratch rows
                    // don't stay on the stored geometries.
                    foreach (var element in allElements.Values)
                    {
                        if (element.Geometry.Tag == null)
                        {
                            var row = remainTable.NewRow();
                            RenderProperties(row, levels, element);
                            remainTable.Rows.Add(row);
                        }
                        else
                        {
                            element.Geometry.Tag = null;
                        }
                    }

                    // Now construct
                    if (dict.Count == 1)
                    {
                        dict[""].EndLoadData();
                        dict[""].AcceptChanges();
                        this.mLayer.Data = dict[""];
                        this.mLayer.Children.ClearDependentChildren();
                    }
                    else
                    {
                        List<Layer> newLayers = new List<Layer>();
                        // The "" table also becomes a child layer here, under an empty name.
                        // Existing children with a matching name are reused, so their other
                        // settings survive a reload.
                        foreach (var rtable in dict.Values)
                        {
                            rtable.EndLoadData();
                            rtable.AcceptChanges();
                            Layer iLayer;
                            if (this.mLayer.Children.ContainsKey(rtable.TableName))
                            {
                                iLayer = this.mLayer.Children[rtable.TableName];
                            }
                            else
                            {
                                iLayer = this.mLayer.Children.Add(rtable.TableName, true);
                            }

                            iLayer.IsDependent = true;
                            iLayer.Description = "DGN TagSet " + rtable.TableName;
                            iLayer.Data = rtable;
                            newLayers.Add(iLayer);
                        }

                        // Remove Stale layers
                        for (int i = 0; i < this.mLayer.Children.Count; )
                        {
                            var cLayer = this.mLayer.Children[i];
                            if (cLayer.IsDependent && !newLayers.Contains(cLayer))
                            {
                                this.mLayer.Children.RemoveAt(i);
                            }
                            else
                            {
                                i++;
                            }
                        }

                        // The parent gets an empty table with the standard columns, so it keeps
                        // the schema while its data lives in the children.
                        DataTable mtable = new DataTable();
                        AddStandardColumns(mtable);

                        this.mLayer.Data = mtable;
                    }
                }
                else if (this.mLoadType == LoadTypeEnum.ByLayer)
                {
                    Dictionary<string, DataTable> dict = new Dictionary<string, DataTable>(new CaseInsensitiveComparer());
                    object[] rowValues = new object[StandardColumnsCount];

                    VU.Layer.ArrayWrapper wrapper = new VU.Layer.ArrayWrapper(new string[] { "DGNElement", "ElementID", "LevelName", "EntityID", "ElementType", "MsLink" }, null) { Array = rowValues, Script = this.mLayer.LoadFilterScript };

                    foreach (var element in list)
                    {
                        // Must run before tableName is read, because it sets element.Level. A
                        // level number missing from the level table becomes a name like "#12".
                        RenderProperties(rowValues, levels, element);

                        var tableName = element.Level;

                        DataTable specificTable;

                        // The table is created before the filter runs, so a level whose elements
                        // are all filtered out still gets an empty table and child layer.
                        if (!dict.ContainsKey(tableName))
                        {
                            specificTable = new DataTable();

                            AddStandardColumns(specificTable);
                            dict[tableName] = specificTable;


                            specificTable.TableName = tableName;
                            // Records the level number of the first element seen for this name.
                            // Later levels that map to the same key share the table and are looked
                            // up by this number only.
                            specificTable.ExtendedProperties["LevelNumber"] = element.LevelNumber;

                            specificTable.BeginLoadData();
                        }
                        else
                        {
                            specificTable = dict[tableName];
                        }

                        if (wrapper.EvaluateBool())
                        {
                            specificTable.Rows.Add(rowValues);
                        }
                    }

                    // With a single level there is nothing to group, and the layer takes that
                    // level's table directly. An empty file gives zero tables and takes the else
                    // branch: it removes all dependent children and leaves an empty parent table.
                    if (dict.Count == 1)
                    {
                        DataTable lvtable = null;

                        foreach (var table in dict.Values)
                        {
                            lvtable = table;
                        }

                        // if only one table, obviously no need for levels to be grouped
                        lvtable.EndLoadData();
                        lvtable.AcceptChanges();
                        this.mLayer.Data = lvtable;
                        this.mLayer.Children.ClearDependentChildren();
                    }
                    else
                    {
                        List<Layer> newLayers = new List<Layer>();
                        foreach (var table in dict.Values)
                        {
                            // Refresh Table
                            table.EndLoadData();
                            table.AcceptChanges();

                            // Make layer
                            Layer iLayer;
                            if (this.mLayer.Children.ContainsKey(table.TableName))
                            {
                                iLayer = this.mLayer.Children[table.TableName];
                            }
                            else
                            {
                                iLayer = this.mLayer.Children.Add(table.TableName, true);
                            }
                            iLayer.IsDependent = true;
                            iLayer.Description = "DGN Level " + table.TableName;
                            iLayer.Data = table;
                            DGNLevel currentLevel;
                            // Visibility is copied from the level table. "#n" levels have no entry
                            // there, so their child layers keep their current visibility.
                            if (levels.TryGetValue((int)table.ExtendedProperties["LevelNumber"], out currentLevel))
                            {
                                iLayer.Visible = currentLevel.Visible;
                            }

                            newLayers.Add(iLayer);
                        }

                        // Remove Stale layers
                        for (int i = 0; i < this.mLayer.Children.Count; )
                        {
                            var cLayer = this.mLayer.Children[i];
                            if (cLayer.IsDependent && !newLayers.Contains(cLayer))
                            {
                                this.mLayer.Children.RemoveAt(i);
                            }
                            else
                            {
                                i++;
                            }
                        }

                        DataTable mtable = new DataTable();
                        AddStandardColumns(mtable);

                        this.mLayer.Data = mtable;
                    }
                }


                // Reached only when the load succeeds. After a failure the value stays at 0 from
                // StartLoad, or at the previous load's time when Load was called directly.
                mElapsedMilliseconds = stopwatch.ElapsedMilliseconds;
            }
        }

        /// <summary>
        /// Sets display attributes from the element and its level. The two numeric codes are
        /// handled like POLYGON and MULTIPOLYGON. Filled shapes put the fill colour in
        /// SourceRenderAttributes and the outline in SourceBorderRenderAttributes. Other geometry
        /// puts its line style in SourceRenderAttributes and gets default border attributes.
        /// ByLayer colour and a negative line weight fall back to the level, and stay at their
        /// defaults when the level number isn't in the table.
        /// </summary>
        private static void RenderProperties(Dictionary<int, DGNLevel> levels, DGNElement element)
        {
            if (element.Geometry.GeometryCode == GeometryTypeCode.POLYGON || (int)element.Geometry.GeometryCode == 1003 ||
                    element.Geometry.GeometryCode == GeometryTypeCode.MULTIPOLYGON || (int)element.Geometry.GeometryCode == 1006)
            {
                var rf = new RenderAttributes();
                rf.Colour = (element.FillColor.SVUColor());
                element.Geometry.SourceRenderAttributes = rf;

                RenderAttributes r = new RenderAttributes();

                if (element.ColorMethod == DGNColorMethod.ByLayer)
                {
                    if (levels.ContainsKey(element.LevelNumber))
                    {
                        var c2 = levels[element.LevelNumber].Color;
                        r.Colour = c2.SVUColor();
                    }
                }
                else
                {
                    r.Colour = (element.Color.SVUColor());
                }

                r.Width = (float)element.LineWeight;
                if (r.Width < 0)
                {
                    if (levels.ContainsKey(element.LevelNumber))
                    {
                        var lev = levels[element.LevelNumber];
                        r.Width = (float)lev.LineWeight;
                    }
                }
                // Runs after the level fallback, so a level weight of 0 also becomes 1. A weight
                // still negative because the level is missing is left as is. Non-polygons get no
                // such bump: a weight of -1 with level weight 0 gives a polygon border of 1 but a
                // line width of 0.
                if (r.Width == 0)
                {
                    r.Width = 1;
                }

                element.Geometry.SourceBorderRenderAttributes = r;
            }
            else
            {
                RenderAttributes r = new RenderAttributes();

                if (element.ColorMethod == DGNColorMethod.ByLayer)
                {
                    if (levels.ContainsKey(element.LevelNumber))
                    {
                        var c = levels[element.LevelNumber].Color;
                        r.Colour = c.SVUColor();
                    }
                }
                else
                {
                    r.Colour = (element.Color.SVUColor());
                }

                r.Width = (float)element.LineWeight;
                if (r.Width < 0)
                {
                    if (levels.ContainsKey(element.LevelNumber))
                    {
                        var lev = levels[element.LevelNumber];
                        r.Width = (float)lev.LineWeight;
                    }
                }

                element.Geometry.SourceRenderAttributes = r;
                element.Geometry.SourceBorderRenderAttributes = new RenderAttributes();
            }
        }

        /// <summary>
        /// Fills the six positional slots used with AddStandardColumns. It also writes
        /// element.Level, which ByLayer uses as the table name.
        /// </summary>
        private static void RenderProperties(object[] values, Dictionary<int, DGNLevel> levels, DGNElement element)
        {
            values[1] = element.ElementID;

            if (levels.ContainsKey(element.LevelNumber))
            {
                element.Level = levels[element.LevelNumber].Name;
            }
            else
            {
                element.Level = "#" + element.LevelNumber.ToString();
            }

            values[2] = element.Level;
            values[3] = element.EntityID;
            values[4] = element.MsLink;
            values[5] = element.ElementType;
            values[0] = element.Geometry;
        }

        /// <summary>
        /// Same as the array overload, but writes into a DataRow. ByTagSet uses it for rows it
        /// creates one at a time.
        /// </summary>
        private static void RenderProperties(DataRow row, Dictionary<int, DGNLevel> levels, DGNElement element)
        {
            row[1] = element.ElementID;

            if (levels.ContainsKey(element.LevelNumber))
            {
                element.Level = levels[element.LevelNumber].Name;
            }
            else
            {
                element.Level = "#" + element.LevelNumber.ToString();
            }

            row[2] = element.Level;
            row[3] = element.EntityID;
            row[4] = element.MsLink;
            row[5] = element.ElementType;
            row[0] = element.Geometry;
        }

        public event EventHandler Loaded;

        /// <summary>
        /// Only sets the worker's cancellation flag. The load itself doesn't poll it, so the worker
        /// runs to completion.
        /// </summary>
        public void Cancel()
        {
            if (this.builder == null)
            {
                return;
            }
            this.builder.CancelAsync();
        }

        private Exception mError = null;
        private long mElapsedMilliseconds;

        public Exception Error
        {
            get { return this.mError; }
            set { this.mError = value; }
        }

        public long ElapsedMilliseconds
        {
            get { return mElapsedMilliseconds; }
        }

        /// <summary>
        /// Synchronous version of the worker body, with the same error capture into mError.
        /// </summary>
        public void Load()
        {
            try
            {
                this.InternalLoadDGN();
                this.mError = null;
            }
            catch (Exception ex)
            {
                this.mError = ex;
            }
        }

        /// <summary>
        /// Writes the layer table's pending changes into the file last loaded, or into another file
        /// for Save As. The file is opened and written only when there are changes. The early
        /// returns skip SaveDesignFile and AcceptChanges.
        /// </summary>
        public void Save(string connectionString, FieldList fields, string fileName)
        {
            this.mError = null;
            try
            {
                using (SpatialVUDGN.DGNAccess dgnAccess = new SpatialVUDGN.DGNAccess())
                {
                    var table = this.mLayer.Data as DataTable;
                    if (table == null)
                    {
                        return;
                    }

                    // Lists only the table's modified rows, sorted by ElementID, so Find can
                    // locate the table row matching a modified row from the changes copy.
                    var view = new DataView(table, "", "ElementID", DataViewRowState.ModifiedCurrent);

                    dgnAccess.OpenDesignFile(this.mConnectionString);
                    dgnAccess.GetLevelTable();
                    dgnAccess.OpenCurrentModel(true);

                    // GetChanges returns a copy, so values written into its rows would not reach
                    // the layer table. That is why added and modified rows are mapped back to the
                    // table through addedRows and view.
                    var changes = table.GetChanges();

                    if (changes == null)
                    {
                        return;
                    }

                    var addedRows = new List<DataRow>();
                    // Collected in table order. GetChanges keeps that order, so addedIndex pairs
                    // the n-th added row of the copy with the n-th added row of the table.
                    foreach (DataRow row in table.Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            addedRows.Add(row);
                        }
                    }
                    int addedIndex = 0;

                    // Starts from the highest EntityID among the added rows. With added IDs 5,
                    // null and 8 it becomes 8, so the null row is given 9. With all IDs null, the
                    // first row gets 1. Modified rows aren't scanned.
                    int nextEntityID = 0;
                    foreach (DataRow row in changes.Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            int? entityID = row.Field<int?>(3);
                            if (entityID.HasValue)
                            {
                                nextEntityID = Math.Max(nextEntityID, entityID.Value);
                            }
                        }
                    }

                    foreach (DataRow row in changes.Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            DGNElement element = new DGNElement();

                            Geometry geom = row[0] as Geometry;
                            element.Geometry = geom.TransformCoordinateSystem(mLayer.ReverseCoordinateTransformation);
                            element.Level = row[2].ToString();
                            element.EntityID = this.GetEntityID(ref nextEntityID, row);
                            element.MsLink = GetMsLink(row);

                            dgnAccess.AddElement(element);
                            // The ElementID read from element after AddElement is copied into the
                            // table's original row, not into the copy.
                            addedRows[addedIndex++][1] = element.ElementID;
                        }
                        else if (row.RowState == DataRowState.Deleted)
                        {
                            // A deleted row's current values can't be read. Rejecting the change
                            // on the copy restores them, so the ElementID in column 1 is
                            // available. The layer table's row stays deleted until AcceptChanges.
                            row.RejectChanges();
                            dgnAccess.DeleteElement(Convert.ToInt32(row.ItemArray[1]));
                        }
                        else if (row.RowState == DataRowState.Modified)
                        {
                            DGNElement element = new DGNElement();

                            Geometry geom = row[0] as Geometry;
                            element.Geometry = geom.TransformCoordinateSystem(mLayer.ReverseCoordinateTransformation);
                            element.Level = row[2].ToString();
                            element.EntityID = this.GetEntityID(ref nextEntityID, row);
                            element.MsLink = GetMsLink(row);

                            element.ElementID = Convert.ToInt32(row[1]);
                            // Looked up before UpdateElement, using the ElementID taken from the
                            // row.
                            var find = view.Find(element.ElementID);
                            dgnAccess.UpdateElement(element);

                            if (find != -1)
                            {
                                view[find].Row[1] = element.ElementID;
                            }
                        }
                    }
                    {
                        string cs = this.mConnectionString;

                        // Both arguments are needed for a Save As. The target is resolved like a
                        // load path, and any load-type suffix is discarded.
                        if (!String.IsNullOrWhiteSpace(connectionString) && !String.IsNullOrWhiteSpace(fileName))
                        {
                            // This save is being done as a Save As.
                            LoadTypeEnum _ignore;
                            cs = this.ParseConString(connectionString, fileName, out _ignore);
                        }

                        dgnAccess.SaveDesignFile(cs);
                        // Marks every row unchanged, so the next Save writes only newer edits. It
                        // is skipped when an exception is caught, leaving the changes pending.
                        table.AcceptChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                this.mError = ex;
            }
        }

        /// <summary>
        /// Returns the row's EntityID. If it is null, it advances the counter and uses the new
        /// value.
        /// </summary>
        private int GetEntityID(ref int NextEntityID, DataRow row)
        {
            int? id = row.Field<int?>(3);
            if (!id.HasValue)
            {
                // The counter is passed by ref, so successive null rows get consecutive IDs: 8
                // gives 9, then 10.
                NextEntityID++;
                id = NextEntityID;
            }
            return id.Value;
        }

        /// <summary>
        /// Reads column index 4 as a nullable int, with null giving 0.
        /// </summary>
        private static int GetMsLink(DataRow row)
        {
            int? value = row.Field<int?>(4);
            if (!value.HasValue)
            {
                value = 0;
            }
            return value.Value;
        }

        public FieldList GetFieldList()
        {
            return null;
        }

        public bool Busy
        {
            get
            {
                // False when no background load has been started or when it has completed, since
                // completion clears builder.
                if (this.builder == null)
                {
                    return false;
                }
                return this.builder.IsBusy;
            }
        }

        public void ClearErrors()
        {
            this.mError = null;
        }

        public object LoadSchema()
        {
            DataTable mainTable = new DataTable();
            AddStandardColumns(mainTable);
            return mainTable;
        }

        /// <summary>
        /// Must equal the number of columns AddStandardColumns adds. Row arrays are sized with it
        /// and passed whole to Rows.Add.
        /// </summary>
        public int StandardColumnsCount
        {
            get
            {
                return 6;
            }
        }

        /// <summary>
        /// Column order matters. The RenderProperties overloads and Save address these columns by
        /// index (0 to 5), not by name.
        /// </summary>
        public static void AddStandardColumns(DataTable dt)
        {
            dt.Columns.Add("DGNElement", typeof(Geometry));
            dt.Columns.Add("ElementID", typeof(long));
            dt.Columns.Add("LevelName", typeof(string));
            dt.Columns.Add("EntityID", typeof(int));
            dt.Columns.Add("ElementType", typeof(int));
            dt.Columns.Add("MsLink", typeof(string));
        }

        public bool IsCancellationPending
        {
            get
            {
                if (this.builder == null)
                {
                    return false;
                }
                return this.builder.CancellationPending;
            }
        }

        public void ClearCacheing()
        {
        }

        public string UISaveConnectionString
        {
            get { return uiSaveConnectionString; }
            set { uiSaveConnectionString = value; }
        }

        public string UISaveCommandText
        {
            get { return uiSaveCommandText; }
            set { uiSaveCommandText = value; }
        }

        public bool CanBrowseData
        {
            get { return true; }
        }
    }
}
