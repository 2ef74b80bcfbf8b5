/*
 * Loads a DWG drawing into the layer's data as tables of entities carrying geometry and render
 * attributes, either on the calling thread through Load or on a BackgroundWorker through
 * StartLoad, with both paths running LoadDrawing. LoadDrawing calls PreLoad to split the layer's
 * command text into a file path and a load type, opens the file with DWGAccess and walks its
 * elements. Flat puts every element into one table, while ByLayer and ByBlock group elements into
 * one table per layer or block and attach each table to _layer as a dependent child layer. Every
 * table starts with the seven columns from AddStandardColumns, which FillDWGRow fills by index in
 * the same order. Failures are caught into Error rather than thrown, Loaded fires when a
 * background run completes, and CanSave is false.
 */
using System;
using BrireLix.Spatial.VU;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using BrireLix.Spatial.VU.Saving;
using System.Drawing;
using SpatialVUDWG;

namespace BrireLix.Spatial.LayerLoaders
{
    public class DWGFileLayerLoader : ILayerLoader
    {
        /// <summary>
        /// Static, so the lock in LoadDrawing makes DWG loads wait for each other across every
        /// instance of this loader, not just within one.
        /// </summary>
        public static object LockVar = new object();
        private BackgroundWorker _backgroundWorker;
        private Layer _layer;
        private string _fullFilePath;
        private EventHandler _loaded;
        private Exception _error;
        private long _elapsedMilliseconds;
        private string _UISaveConnectionString;
        private string _UISaveCommandText;
        /// <summary>
        /// PreLoad overwrites this on every load, so the initial ByLayer value and anything set
        /// through LoadType only last until the next LoadDrawing call.
        /// </summary>
        private LoadTypeEnum _loadType = LoadTypeEnum.ByLayer;

        public enum LoadTypeEnum { Flat = 0, ByLayer = 1, ByBlock = 2};

        public string Name
        {
            get
            {
                return "DWG Layer Loader";
            }
        }

        public bool HasLoadableProjection()
        {
            return false;
        }

        public bool CanSave
        {
            get
            {
                return false;
            }
        }

        public void RefreshSource()
        {
            // no need to do anything (only iloader sources need to regenerate when this is called)
        }

        public Layer Layer
        {
            get
            {
                return _layer;
            }
            set
            {
                _layer = value;
            }
        }

        public void StartLoad()
        {
            // A previous worker is only asked to stop. Because _backgroundWorker is replaced
            // below, that worker's completion is later dropped by the sender check in
            // _backgroundWorker_RunWorkerCompleted.
            Cancel();
            _elapsedMilliseconds = 0;
            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_ThingToDo);
            _backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(_backgroundWorker_ProgressChanged);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            // The worker is passed as the argument, but the DoWork handler does not read
            // e.Argument.
            _backgroundWorker.RunWorkerAsync(_backgroundWorker);
        }

        void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Ignores completions from workers that StartLoad has since replaced, so Loaded fires
            // only for the latest run.
            if (_backgroundWorker != sender) return;
            _backgroundWorker = null;
            // The RunWorkerCompletedEventArgs go out as plain EventArgs. Their Error is always
            // null because the DoWork handler catches every exception, so listeners must read the
            // Error property instead.
            if (_loaded != null) _loaded(this, e);
        }

        void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
         
        }

        void _backgroundWorker_ThingToDo(object sender, DoWorkEventArgs e)
        {
            // Failures are stored rather than rethrown, as in Load, so both load paths report
            // through the Error property.
            try
            {
                LoadDrawing();
                _error = null;
            }
            catch (Exception ex)
            {
                _error = ex;
            }
        }

        /// <summary>
        /// Splits the command text on spaces. With one token, the whole trimmed text is the file
        /// name and the load type is Flat. With two or more tokens, the first is the file name, the
        /// second names the load type and any others are ignored. Enum.Parse accepts a name or a
        /// number and is case-sensitive here, so "plan.dwg ByBlock" or "plan.dwg 2" gives ByBlock.
        /// "plan.dwg 7" parses to an undefined value and "plan.dwg byblock" throws, and both fall
        /// back to ByLayer.
        /// </summary>
        private void PreLoad()
        {
            string lCommandText = _layer.SubstitutedCommandText().Trim();
            string[] lDWGTokens = lCommandText.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            _loadType = LoadTypeEnum.Flat;
            if (lDWGTokens.Length > 1)
            {
                lCommandText = lDWGTokens[0];
                try
                {
                    _loadType = (LoadTypeEnum)Enum.Parse(typeof(LoadTypeEnum), lDWGTokens[1]);
                    if (!Enum.IsDefined(typeof(LoadTypeEnum), _loadType)) _loadType = LoadTypeEnum.ByLayer;
                }
                catch { _loadType = LoadTypeEnum.ByLayer; }
            }
            // The path is resolved against the mapped connection string only after any load-type
            // token has been split off.
            _fullFilePath = _layer.GetFullFilePath(_layer.MappedConnectionString, lCommandText);
        }

        /// <summary>
        /// FlatByLayerByBlock - load flat (all records), by layer (one table per layer), by (drawing) block (one table per block) 
        /// </summary>
        public LoadTypeEnum LoadType
        {
            get
            {
                return _loadType;
            }
            set
            {
                _loadType = value;
            }
        }

        /// <summary>
        /// Computes (value / 1000) * 96 / 2.54 and truncates toward zero. For example, 100 gives
        /// 0.1 * 96 / 2.54 = 3.78, returned as 3, and any value from 0 to 26 gives 0.
        /// </summary>
        private int toPixel(int value_mm)
        {
            return (int)((value_mm / 1000.0) * 96 / 2.54);
        }

        private void LoadDrawing()
        {
            // The lock is held for the whole load, file access included.
            lock (LockVar)
            {
                DWGElement Element;

                var ParseTimer = System.Diagnostics.Stopwatch.StartNew();

                // These checks run before PreLoad, so a rejected load leaves _fullFilePath and
                // _loadType as the previous load set them.
                if (_layer.DynamicLoad)
                    throw new SpatialVUException("Dynamic load feature not supported for loader");

                if (!_layer.Engine.ActiveScene.SceneSettings.OdaLicense())
                    throw new SpatialVUException("Unable to load DWG files because ODA license key has not been purchased");

                // Must run before OpenDWGFile, because it sets both _fullFilePath and the
                // _loadType that chooses the branch below.
                PreLoad();
                using (DWGAccess access = new DWGAccess())
                {
                    access.OpenDWGFile(_fullFilePath);

                    // The level table is read before element iteration starts. It supplies layer
                    // colours and weights to PopulateSVURenderAttributes and, in ByLayer mode,
                    // child-layer visibility.
                    List<DWGLevel> lTable = access.GetLevelTable();

                    access.StartElementIteration();

                    // A single DWGElement is refilled by each NextElement call, which returns
                    // false once the elements run out.
                    Element = new DWGElement();

                    if (_loadType == LoadTypeEnum.Flat)
                    {
                        DataTable lTableToAdd = new DataTable();
                        AddStandardColumns(lTableToAdd);

                        // Row buffer reused for every element. DataRowCollection.Add(object[])
                        // copies the values into a new row, so overwriting the buffer leaves
                        // earlier rows unchanged.
                        object[] lData = new object[StandardColumnCount];

                        // The filter wrapper is given the same buffer that FillDWGRow writes, so
                        // each EvaluateBool call below judges the element just filled. A row is
                        // added only when it returns true.
                        Layer.ArrayWrapper lArrayEvaluator = new Layer.ArrayWrapper(lTableToAdd) { Array = lData, Script = _layer.LoadFilterScript };
                        lTableToAdd.BeginLoadData();


                        while (access.NextElement(Element))
                        {
                            FillDWGRow(Element, lData);

                            PopulateSVURenderAttributes(lTable, Element);

                            if (lArrayEvaluator.EvaluateBool())
                                lTableToAdd.Rows.Add(lData);
                        }
                        lTableToAdd.EndLoadData();
                        lTableToAdd.AcceptChanges();
                        _layer.Children.ClearDependentChildren();
                        _layer.Data = lTableToAdd;

                        // Flat returns early, so the timer is read here as well as at the end of
                        // the method.
                        _elapsedMilliseconds = ParseTimer.ElapsedMilliseconds;
                        return;
                    }
                    else if (_loadType == LoadTypeEnum.ByBlock)
                    {
                        // One table per block name, plus the empty-string key for elements with no
                        // block attributes. The comparer decides whether names that differ only in
                        // case share a table.
                        var lBlockLayerPairTable = new Dictionary<string, DataTable>(new CaseInsensitiveComparer());

                        // treat drawing as a block
                        var lTableToAdd = new DataTable();
                        AddStandardColumns(lTableToAdd);
                        lBlockLayerPairTable[string.Empty] = lTableToAdd;
                        object[] lData_bl = new object[StandardColumnCount];

                        while (access.NextElement(Element))
                        {
                            DataTable lTable1;
                            // Elements without attributes go to the drawing table with render
                            // attributes populated. The attributed path below does not call
                            // PopulateSVURenderAttributes, and ByBlock applies no load filter
                            // script to any element.
                            if (Element.Attributes == null)
                            {
                                FillDWGRow(Element, lData_bl);
                                PopulateSVURenderAttributes(lTable, Element);
                                lBlockLayerPairTable[string.Empty].Rows.Add(lData_bl);
                                continue;
                            }

                            string lLayerName = Element.Attributes.Name;
                            // The first element of each block creates its table, named after the
                            // block so that a child layer can be matched to it by name later.
                            if (!lBlockLayerPairTable.ContainsKey(lLayerName))
                            {
                                lTable1 = new DataTable();
                                AddStandardColumns(lTable1);
                                lBlockLayerPairTable[lLayerName] = lTable1;
                                lTable1.TableName = lLayerName;
                                lTable1.BeginLoadData();
                            }
                            else
                                lTable1 = lBlockLayerPairTable[lLayerName];

                            // Attribute keys become string columns as they first appear. Rows
                            // added before a column existed hold DBNull in it.
                            foreach (string lFieldKey in Element.Attributes.Attributes.Keys)
                            {
                                if (!lTable1.Columns.Contains(lFieldKey))
                                    lTable1.Columns.Add(lFieldKey, typeof(string));
                            }

                            // NewRow is used instead of an object[] buffer because the column set
                            // grows per table.
                            DataRow lDataRow = lTable1.NewRow();

                            FillDWGRow(Element, lDataRow);
                            foreach (KeyValuePair<string, string> lFieldValue in Element.Attributes.Attributes)
                            {
                                lDataRow[lFieldValue.Key] = lFieldValue.Value;
                            }
                            lTable1.Rows.Add(lDataRow);
                        }

                        // Only the drawing table exists when no element had attributes, so it
                        // becomes the parent's data directly and no child layers are kept.
                        if (lBlockLayerPairTable.Count == 1)
                        {
                            lBlockLayerPairTable[string.Empty].EndLoadData();
                            lBlockLayerPairTable[string.Empty].AcceptChanges();
                            _layer.Data = lBlockLayerPairTable[string.Empty];
                            _layer.Children.ClearDependentChildren();
                            _elapsedMilliseconds = ParseTimer.ElapsedMilliseconds;
                            return;
                        }

                        List<Layer> lLayersInUse = new List<Layer>();

                        // Every table becomes a dependent child layer, including the drawing table
                        // whose TableName is the empty string. An existing child with the same
                        // name is reused, so repeated loads update children instead of adding
                        // duplicates.
                        foreach (DataTable lDT in lBlockLayerPairTable.Values)
                        {
                            lDT.EndLoadData();
                            lDT.AcceptChanges();

                            Layer lChildLayer;
                            if (_layer.Children.ContainsKey(lDT.TableName))
                                lChildLayer = _layer.Children[lDT.TableName];
                            else
                                lChildLayer = _layer.Children.Add(lDT.TableName, true);

                            lChildLayer.IsDependent = true;
                            lChildLayer.Description = "DWG by Block - " + lDT.TableName;
                            lChildLayer.Data = lDT;

                            lLayersInUse.Add(lChildLayer);
                        }

                        // clear out
                        for (int i = 0; i < _layer.Children.Count; )
                        {
                            // i advances only when nothing is removed, because RemoveAt shifts the
                            // next child into index i. Dependent children not produced by this
                            // load are dropped, and non-dependent children are kept.
                            Layer lLayer = _layer.Children[i];
                            if (lLayer.IsDependent && (!lLayersInUse.Contains(lLayer)))
                            {
                                _layer.Children.RemoveAt(i);
                                continue;
                            }
                            i++;
                        }

                        // The parent keeps only an empty table with the standard columns, while
                        // the rows live in the child layers.
                        var lTable2 = new DataTable();
                        AddStandardColumns(lTable2);
                        _layer.Data = lTable2;
                    }
                    else if (_loadType == LoadTypeEnum.ByLayer)
                    {
                        // Same grouping and child-layer handling as ByBlock, but keyed by each
                        // element's layer name, with the load filter applied to every element.
                        Dictionary<string, DataTable> lLayerTablePair = new Dictionary<string, DataTable>(new CaseInsensitiveComparer());

                        DataTable lTable1 = new DataTable();
                        AddStandardColumns(lTable1);
                        lLayerTablePair[string.Empty] = lTable1;

                        object[] lData_bl = new object[StandardColumnCount];

                        // Unlike Flat, the filter wrapper is given the standard column names
                        // directly rather than a table, together with the shared buffer.
                        Layer.ArrayWrapper lArrayEvaluator = new Layer.ArrayWrapper(new string[] {
                            "SVU_Geometry", "Entity", "Block", "Layer", "GUID", "Paperspace", "Type" }) 
                        { Array = lData_bl, Script = _layer.LoadFilterScript};

                        while (access.NextElement(Element))
                        {
                            FillDWGRow(Element, lData_bl);
                            PopulateSVURenderAttributes(lTable, Element);

                            string lLayerName = Element.Layer;
                            DataTable lWithColumns;
                            // A table is created for every layer name met, even one whose rows the
                            // filter later rejects, so such a layer still gets an empty child
                            // layer.
                            if (!lLayerTablePair.ContainsKey(lLayerName))
                            {
                                lWithColumns = new DataTable();
                                AddStandardColumns(lWithColumns);
                                lLayerTablePair[lLayerName] = lWithColumns;
                                lWithColumns.TableName = lLayerName;
                                lWithColumns.BeginLoadData();
                            }
                            else
                                lWithColumns = lLayerTablePair[lLayerName];

                            if (lArrayEvaluator.EvaluateBool())
                                lWithColumns.Rows.Add(lData_bl);
                        }

                        // Only the empty-key table exists when no element had a layer name other
                        // than the empty one, so it becomes the parent's data with no children.
                        if (lLayerTablePair.Count == 1)
                        {
                            lLayerTablePair[string.Empty].EndLoadData();
                            lLayerTablePair[string.Empty].AcceptChanges();
                            _layer.Data = lLayerTablePair[string.Empty];
                            _layer.Children.ClearDependentChildren();
                            _elapsedMilliseconds = ParseTimer.ElapsedMilliseconds;
                            return;
                        }

                        List<Layer> lLayersInUse = new List<Layer>();

                        foreach (DataTable lDT in lLayerTablePair.Values)
                        {
                            lDT.EndLoadData();
                            lDT.AcceptChanges();

                            Layer lChildLayer;
                            if (_layer.Children.ContainsKey(lDT.TableName))
                                lChildLayer = _layer.Children[lDT.TableName];
                            else
                                lChildLayer = _layer.Children.Add(lDT.TableName, true);

                            lChildLayer.IsDependent = true;
                            lChildLayer.Description = "DWG by Layer - " + lDT.TableName;
                            lChildLayer.Data = lDT;

                            // Visibility follows the first level whose name matches the table name
                            // ignoring case. With no match, Visible is left as it was.
                            foreach (DWGLevel lDWGLevel in lTable)
                                if (string.Compare(lDWGLevel.Name, lDT.TableName, true) == 0)
                                {
                                    lChildLayer.Visible = !lDWGLevel.Hidden;
                                    break;
                                }

                            lLayersInUse.Add(lChildLayer);
                        }

                        // clear out
                        for (int i = 0; i < _layer.Children.Count; )
                        {
                            Layer lLayer = _layer.Children[i];
                            if (lLayer.IsDependent && (!lLayersInUse.Contains(lLayer)))
                            {
                                _layer.Children.RemoveAt(i);
                                continue;
                            }
                            i++;
                        }


                        var lTable3 = new DataTable();
                        AddStandardColumns(lTable3);
                        _layer.Data = lTable3;
                    }
                }
                // Reached by the ByBlock and ByLayer paths that create child layers, since the
                // other paths return earlier.
                _elapsedMilliseconds = ParseTimer.ElapsedMilliseconds;
            }
        }


        /// <summary>
        /// Indexes follow AddStandardColumns: geometry, then ElementID into Entity, block, layer,
        /// EntityID into GUID, MsLink into Paperspace and ElementType into Type.
        /// </summary>
        private static void FillDWGRow(DWGElement Element, DataRow Row)
        {
            Row[0] = Element.Geometry;
            Row[1] = Element.ElementID;
            Row[2] = Element.Block;
            Row[3] = Element.Layer;
            Row[4] = Element.EntityID;
            Row[5] = Element.MsLink;
            Row[6] = Element.ElementType;
        }

        /// <summary>
        /// Same mapping for the reusable object[] buffer. Geometry is written last, which is
        /// harmless because nothing reads the buffer until the row is added.
        /// </summary>
        private static void FillDWGRow(DWGElement Element, object[] Row)
        {
            Row[1] = Element.ElementID;
            Row[2] = Element.Block;
            Row[3] = Element.Layer;
            Row[4] = Element.EntityID;
            Row[5] = Element.MsLink;
            Row[6] = Element.ElementType;
            Row[0] = Element.Geometry;
        }

        /// <summary>
        /// Attaches RenderAttributes to the element's geometry, using the element's own colour and
        /// line weight, or its level's when the element defers to its layer. Polygons get their
        /// fill colour in SourceRenderAttributes and their outline colour and width in
        /// SourceBorderRenderAttributes. Other geometry gets only a line colour and width in
        /// SourceRenderAttributes.
        /// </summary>
        private void PopulateSVURenderAttributes(List<DWGLevel> SymbologyLayers, DWGElement Element)
        {
            if ((Element.Geometry.GeometryCode == GeometryTypeCode.POLYGON)
                || (Element.Geometry.GeometryCode == GeometryTypeCode.POLYGON_Z)
                || (Element.Geometry.GeometryCode == GeometryTypeCode.POLYGON_Z)
                || (Element.Geometry.GeometryCode == GeometryTypeCode.POLYGON_Z)
                )
            {
                RenderAttributes lSVURenderAttributes = new RenderAttributes();
                lSVURenderAttributes.Colour = Element.FillColor.SVUColor();
                Element.Geometry.SourceRenderAttributes = lSVURenderAttributes;

                lSVURenderAttributes = new RenderAttributes();
                if (Element.ColorMethod == DWGColorMethod.ByLayer)
                {
                    // Levels are matched to the element's layer by exact, case-sensitive name.
                    // With no match, Colour keeps the RenderAttributes default.
                    DWGLevel lDWGLevel = SymbologyLayers.Find(delegate (DWGLevel Level) { return Level.Name == Element.Layer; });
                    if (lDWGLevel != null)
                    {
                        Color lC = lDWGLevel.Color;
                        lSVURenderAttributes.Colour = lC.SVUColor();
                    }
                }
                else
                    lSVURenderAttributes.Colour = Element.Color.SVUColor();
                // A negative line weight defers to the level's weight. For example, a level weight
                // of 100 becomes a width of toPixel(100) = 3. With no matching level, Width keeps
                // its default.
                if (Element.LineWeight < 0)
                {
                    DWGLevel lDWGLevel = SymbologyLayers.Find(delegate (DWGLevel Level) { return Level.Name == Element.Layer; });
                    if (lDWGLevel != null)
                        lSVURenderAttributes.Width = toPixel(lDWGLevel.LineWeight);
                }
                else
                    lSVURenderAttributes.Width = toPixel(Element.LineWeight);

                Element.Geometry.SourceBorderRenderAttributes = lSVURenderAttributes;
            }
            else
            {
                RenderAttributes lSVURenderAttributes = new RenderAttributes();

                // Same colour and width rules as the polygon outline, applied to the geometry's
                // main attributes.
                if (Element.ColorMethod == DWGColorMethod.ByLayer)
                {
                    DWGLevel lDWGLevel = SymbologyLayers.Find(delegate (DWGLevel Level) { return Level.Name == Element.Layer; });
                    if (lDWGLevel != null)
                    {
                        Color lC = lDWGLevel.Color;
                        lSVURenderAttributes.Colour = lC.SVUColor();
                    }
                }
                else
                    lSVURenderAttributes.Colour = Element.Color.SVUColor();

                if (Element.LineWeight < 0)
                {
                    DWGLevel lDWGLevel = SymbologyLayers.Find(delegate (DWGLevel Level) { return Level.Name == Element.Layer; });
                    if (lDWGLevel != null)
                        lSVURenderAttributes.Width = toPixel(lDWGLevel.LineWeight);
                }
                else
                    lSVURenderAttributes.Width = toPixel(Element.LineWeight);

                Element.Geometry.SourceRenderAttributes = lSVURenderAttributes;
            }
        }

        public event EventHandler Loaded
        {
            add => _loaded += value;
            remove => _loaded -= value;
        }

        public void Cancel()
        {
            if (_backgroundWorker == null) return;
            // Only sets the worker's cancellation flag. LoadDrawing never reads it, so a running
            // load continues until it ends.
            _backgroundWorker.CancelAsync();
        }

        public Exception Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }

        public long ElapsedMilliseconds
        {
            get
            {
                return _elapsedMilliseconds;
            }
        }

        /// <summary>
        /// Runs the same LoadDrawing on the calling thread and does not raise Loaded.
        /// </summary>
        public void Load()
        {
            try
            {
                LoadDrawing();
                _error = null;
            }
            catch (Exception ex)
            {
                _error = ex;
            }
        }

        public void Save(string connectionString, FieldList fields, string tableName)
        {
            DataTable lData = _layer.Data as DataTable;
            // Throws only when the data has edits since the last AcceptChanges. With no changes,
            // or with data that is not a DataTable, it returns without doing anything.
            if (lData != null && lData.GetChanges() != null)
                throw new Exception("Saving back to a DWG file not supported");
        }

        public FieldList GetFieldList()
        {
            return null;
        }

        public bool Busy
        {
            get
            {
                // False once a run completes, because the completion handler clears
                // _backgroundWorker.
                if (_backgroundWorker == null)
                    return false;
                return _backgroundWorker.IsBusy;
            }
        }

        public void ClearErrors()
        {
            _error = null;
        }

        public object LoadSchema()
        {
            DataTable lReturn = new DataTable();
            AddStandardColumns(lReturn);
            return lReturn;
        }

        /// <summary>
        /// Must equal the number of columns AddStandardColumns adds and FillDWGRow writes, because
        /// the object[] row buffers are sized from it.
        /// </summary>
        public int StandardColumnCount
        {
            get
            {
                return 7;
            }
        }

        /// <summary>
        /// FillDWGRow writes by index, so the column order here must not change without changing
        /// both overloads.
        /// </summary>
        public static void AddStandardColumns(DataTable dt)
        {
            dt.Columns.Add("SVU_Geometry", typeof(Geometry));
            dt.Columns.Add("Entity", typeof(long));
            dt.Columns.Add("Block", typeof(string));
            dt.Columns.Add("Layer", typeof(string));
            dt.Columns.Add("GUID", typeof(long));
            dt.Columns.Add("Paperspace", typeof(int));
            dt.Columns.Add("Type", typeof(string));
        }

        public bool IsCancellationPending
        {
            get
            {
                // False when no worker exists, including after a run completes and clears
                // _backgroundWorker.
                if (_backgroundWorker == null)
                    return false;
                return _backgroundWorker.CancellationPending;
            }
        }

        public void ClearCacheing()
        {
        }

        public string UISaveConnectionString
        {
            get
            {
                return _UISaveConnectionString;
            }
            set
            {
                _UISaveConnectionString = value;
            }
        }

        public string UISaveCommandText
        {
            get
            {
                return _UISaveCommandText;
            }
            set
            {
                _UISaveCommandText = value;
            }
        }


        public bool CanBrowseData
        {
            get
            {
                return true;
            }
        }
    }
}
