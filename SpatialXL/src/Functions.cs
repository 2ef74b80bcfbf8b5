/*
 * Exposes spatial geometry functions to Excel worksheets and macros through COM. Worksheet
 * formulas take the calling cell range and find the layer loaded from the same sheet. They match
 * worksheet row numbers to that layer's DataTable rows, then read or set geometry values on those
 * rows. Most calls use ThisAddIn.SpatialAddin directly. RefreshLayers and SelectedLayerDescription
 * fall back to the IFunctions object of a loaded COM add-in, found through the Excel application
 * that OnConnection stores. The async row lookups open the spatial panel first when it is not
 * shown, and every caller blocks on them with Wait or Result.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Presentation;
using Excel = Microsoft.Office.Interop.Excel;
using BrireLix.Spatial.LayerLoaders;

namespace SpatialXL
{
    /// <summary>
    /// The fixed GUID is what type.GUID returns for this class, so it sets the CLSID registry path
    /// used by registration and unregistration.
    /// </summary>
    [GuidAttribute("AF00D5A6-7D36-4928-B258-7407A567A53E")]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IFunctions))]
    public class Functions : Extensibility.IDTExtensibility2, IFunctions
    {
        #region Com Registration
        /// <summary>
        /// Registers the function in the Component Object Model (COM).
        /// </summary>
        /// <param name="type">The type of the function to register.</param>
        [ComRegisterFunctionAttribute()]
        public static void RegisterFunction(Type type)
        {
            // Modify the registry to allow Excel to work with this referenced type.
            Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(GetSubKeyName(type, "Programmable"));
            // An empty value name sets the key's default value, pointing the in-process server at
            // mscoree.dll in the system directory.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(GetSubKeyName(type, "InprocServer32"), true);
            key.SetValue("", System.Environment.SystemDirectory + @"\mscoree.dll", Microsoft.Win32.RegistryValueKind.String);
        }

        /// <summary>
        /// Unregisters the function in the Component Object Model (COM).
        /// </summary>
        /// <param name="type">The type of the function to unregister.</param>
        [ComUnregisterFunctionAttribute()]
        public static void UnregisterFunction(Type type)
        {
            // Only the Programmable subkey is removed; passing false means no exception is thrown
            // when it is already absent.
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKey(GetSubKeyName(type, "Programmable"), false);
        }

        /// <summary>
        /// Gets the relevant sub key name in the registry.
        /// </summary>
        /// <param name="type">The type of the function to check for.</param>
        /// <param name="subKeyName">The name of the key to create and return.</param>
        /// <returns>A string of the keyname to obtain.</returns>
        private static string GetSubKeyName(Type type, string subKeyName)
        {
            // Guid.ToString gives lowercase hex without braces, so braces and upper-casing are
            // added; with this class and "Programmable" the result is
            // CLSID\{AF00D5A6-7D36-4928-B258-7407A567A53E}\Programmable.
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            s.Append(@"CLSID\{");
            s.Append(type.GUID.ToString().ToUpper());
            s.Append(@"}\");
            s.Append(subKeyName);
            return s.ToString();
        }

        #endregion Com Registration

        /// <summary>
        /// The Excel application.
        /// </summary>
        private Excel.Application xlApp = null;
        /// <summary>
        /// Cached IFunctions object of the running add-in, filled on first successful lookup by
        /// InternalIF and reused afterwards.
        /// </summary>
        private IFunctions internalIF = null;

        private IFunctions InternalIF
        {
            get
            {
                // Excel's COM add-ins are scanned only while nothing is cached; the first add-in
                // with either ProgId is kept. If none matches, null is returned and the scan
                // repeats on the next access. It reads xlApp, so OnConnection must have run.
                if (internalIF == null)
                {
                    foreach (Microsoft.Office.Core.COMAddIn x in xlApp.COMAddIns)
                    {
                        if (x.ProgId == "SpatialXL" || x.ProgId == "BrireLix.SpatialXL")
                        {
                            internalIF = x.Object as IFunctions;
                            break;
                        }
                    }
                }
                return internalIF;
            }
        }

        /// <summary>
        /// Within the add-in's own process the refresh runs directly and this call blocks until it
        /// completes; otherwise it is forwarded to the add-in's COM object.
        /// </summary>
        public void RefreshLayers()
        {
            if (ThisAddIn.SpatialAddin != null)
            {
                ThisAddIn.SpatialAddin.RefreshExcelLayers().Wait();
            }
            else
            {
                this.InternalIF.RefreshLayers();
            }
        }

        /// <summary>
        /// Falls back to the COM object both when there is no local add-in and when no layer is
        /// selected locally.
        /// </summary>
        public string SelectedLayerDescription()
        {
            if (ThisAddIn.SpatialAddin != null)
            {
                var sl = ThisAddIn.SpatialAddin.ucSpatial.LayerControl.SelectedLayer;
                if (sl != null) return sl.Description;
            }
            return this.InternalIF.SelectedLayerDescription();
        }

        #region Helper

        /// <summary>
        /// Searches all layers and their descendants, stopping at the first Excel-loaded layer
        /// whose sheet name matches ignoring case. That layer decides the result: null when it has
        /// no DataTable or no row whose "row" column equals the range's first row, even if a later
        /// layer might match.
        /// </summary>
        async Task<DataRow> GetDataRow(Excel.Range range)
        {
            if (ThisAddIn.SpatialAddin.ucSpatial == null)
            {
                await ThisAddIn.SpatialAddin.ShowSpatial();
            }
            var sheetname = range.Worksheet.Name;
            var dsr = range.Row;
            foreach (var layer in ThisAddIn.SpatialAddin.ucSpatial.MainScene.Layers.ItemsPlusDescendents)
            {
                if (layer.Loader != null && layer.Loader is ExcelLayerLoader)
                {
                    var l = layer.Loader as ExcelLayerLoader;
                    if (string.Compare(l.SheetName, sheetname, true) == 0)
                    {
                        if (l.Layer.Data is System.Data.DataTable dt)
                        {
                            // DataView.Find searches on the sort key, so the view must be sorted
                            // by "row"; the sort is reassigned only when different, so the index
                            // is not rebuilt on every call.
                            if (dt.DefaultView.Sort != "row")
                            {
                                dt.DefaultView.Sort = "row";
                            }
                            var rowi = dt.DefaultView.Find(dsr);
                            if (rowi != -1)
                            {
                                return dt.DefaultView[rowi].Row;
                            }
                        }
                        return null;
                    }
                }
            }
            return null;
        }

        async Task<DataRow[]> GetDataRows(Excel.Range range)
        {
            if (ThisAddIn.SpatialAddin.ucSpatial == null)
            {
                await ThisAddIn.SpatialAddin.ShowSpatial();
            }
            var sheetname = range.Worksheet.Name;
            var dsr = range.Row;
            // Last worksheet row covered by the range; for B5:B8, dsr is 5 and Rows.Count is 4, so
            // dsre is 8 and rows 5 through 8 are looked up.
            int dsre = dsr + range.Rows.Count - 1;
            var rows = new System.Collections.Generic.List<DataRow>();
            foreach (var layer in ThisAddIn.SpatialAddin.ucSpatial.MainScene.Layers.ItemsPlusDescendents)
            {
                if (layer.Loader != null && layer.Loader is ExcelLayerLoader)
                {
                    var l = layer.Loader as ExcelLayerLoader;
                    if (string.Compare(l.SheetName, sheetname, true) == 0)
                    {
                        if (l.Layer.Data is System.Data.DataTable dt)
                        {
                            if (dt.DefaultView.Sort != "row")
                            {
                                dt.DefaultView.Sort = "row";
                            }
                            // Worksheet rows with no matching table row are skipped, so the array
                            // can be shorter than the range and its entries then shift against the
                            // cells.
                            for (int i = dsr; i <= dsre; i++)
                            {
                                var rowi = dt.DefaultView.Find(i);
                                if (rowi != -1)
                                {
                                    rows.Add(dt.DefaultView[rowi].Row);
                                }
                            }
                        }
                        return rows.ToArray();
                    }
                }
            }
            return rows.ToArray();
        }

        #endregion Helper

        #region Worksheet formulas

        /// <summary>
        /// Caller is the range holding the formula; the result is one column with one entry per
        /// matched row, left null where the row has no geometry.
        /// </summary>
        public object[,] Area()
        {
            var rows = GetDataRows(ThisAddIn.ExcelApplication.Caller).Result;
            object[,] results = new object[rows.Length, 1];
            for (int i = 0; i < rows.Length; i++)
            {
                var row = DataSetExtensions.GetGeometry(rows[i]);
                if (row != null)
                {
                    results[i, 0] = row.Area();
                }
            }
            return results;
        }

        public object[,] Volume()
        {
            var rows = GetDataRows(ThisAddIn.ExcelApplication.Caller).Result;
            object[,] results = new object[rows.Length, 1];
            for (int i = 0; i < rows.Length; i++)
            {
                var row = DataSetExtensions.GetGeometry(rows[i]);
                if (row != null)
                {
                    results[i, 0] = row.Volume();
                }
            }
            return results;
        }

        public object[,] Length()
        {
            var rows = GetDataRows(ThisAddIn.ExcelApplication.Caller).Result;
            object[,] results = new object[rows.Length, 1];
            for (int i = 0; i < rows.Length; i++)
            {
                var row = DataSetExtensions.GetGeometry(rows[i]);
                if (row != null)
                {
                    results[i, 0] = row.Length();
                }
            }
            return results;
        }

        /// <summary>
        /// Same row lookup as Area, returning each geometry's highlighted flag.
        /// </summary>
        public object[,] Selected()
        {
            var rows = GetDataRows(ThisAddIn.ExcelApplication.Caller);
            rows.Wait();
            var tasksResult = rows.Result;
            object[,] results = new object[tasksResult.Length, 1];
            for (int i = 0; i < tasksResult.Length; i++)
            {
                var row = DataSetExtensions.GetGeometry(tasksResult[i]);
                if (row != null)
                {
                    results[i, 0] = row.Highlighted;
                }
            }
            return results;
        }

        /// <summary>
        /// Sets the highlight on every matched row's geometry; the display is not redrawn here, and
        /// Refresh does that.
        /// </summary>
        public void SetSelected(Excel.Range range, bool sel)
        {
            var rows = GetDataRows(range);
            rows.Wait();
            var tasksResult = rows.Result;
            for (int i = 0; i < tasksResult.Length; i++)
            {
                var row = DataSetExtensions.GetGeometry(tasksResult[i]);
                if (row != null)
                {
                    row.Highlighted = sel;
                }
            }
        }

        /// <summary>
        /// Applies the i-th cell value of the range as the highlight of the i-th matched row, only
        /// when the layer of the first row is displayed.
        /// </summary>
        public void SetSelectedFromRange(Excel.Range range)
        {
            var rows = GetDataRows(range);
            // Value2 is a two-dimensional array only for multi-cell ranges; a single cell gives a
            // scalar, so cellvals is null and nothing is changed.
            var cellvals = range.Value2 as object[,];
            rows.Wait();
            var tasksResult = rows.Result;
            if (tasksResult.Length == 0) return;
            var theLayer = BrireLix.Spatial.VU.Layer.FromObject(tasksResult[0]);
            if (cellvals != null)
            {
                // Bounds are read rather than assumed because arrays from Excel usually start at
                // 1.
                int cvi = cellvals.GetLowerBound(0);
                int cvj = cellvals.GetLowerBound(1);
                for (int i = 0; i < tasksResult.Length; i++)
                {
                    // An empty cell converts to false; text that is not a boolean makes
                    // Convert.ToBoolean throw.
                    var s = Convert.ToBoolean(cellvals[cvi + i, cvj]);
                    if (theLayer != null)
                    {
                        if (theLayer.Display)
                        {
                            var row = DataSetExtensions.GetGeometry(tasksResult[i]);
                            if (row != null)
                            {
                                row.Highlighted = s;
                            }
                        }
                    }
                }
            }
        }

        #endregion Worksheet formulas

        #region Worksheet Macros

        /// <summary>
        /// Raises the highlighted-changed notification before redrawing, so highlights set through
        /// SetSelected become visible.
        /// </summary>
        public void Refresh()
        {
            ThisAddIn.SpatialAddin.ucSpatial.MainScene.Engine.FireHighlightedChanged();
            ThisAddIn.SpatialAddin.ucSpatial.MainScene.Engine.RefreshScenes();
        }

        #endregion Worksheet Macros

        #region Sub-calls

        /// <summary>
        /// Parses the WKT and measures it directly, with no layer or panel involved.
        /// </summary>
        public double AreaWKT(string wkt)
        {
            return Geometry.FromWKT(wkt).Area();
        }

        public double LengthWKT(string wkt)
        {
            return Geometry.FromWKT(wkt).Length();
        }

        public double VolumeWKT(string wkt)
        {
            return Geometry.FromWKT(wkt).Volume();
        }

        #endregion Sub-calls

        #region Application Events

        public void OnAddInsUpdate(ref Array custom)
        {
        }

        public void OnBeginShutdown(ref Array custom)
        {
        }

        /// <summary>
        /// Stores the Excel application that InternalIF later scans for the add-in.
        /// </summary>
        public void OnConnection(object Application, Extensibility.ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            xlApp = Application as Excel.Application;
        }

        public void OnDisconnection(Extensibility.ext_DisconnectMode RemoveMode, ref Array custom)
        {
            // Only the application reference is cleared; a cached internalIF stays set.
            xlApp = null;
        }

        public void OnStartupComplete(ref Array custom)
        {
        }

        #endregion Application Events

        /// <summary>
        /// Converts x and y from the given projection into the scene's projection, then sets scale
        /// and centre. When either projection string is empty the view is not moved. A failed
        /// transform shows a message and leaves the view unchanged.
        /// </summary>
        public void ZoomTo(double x, double y, double scale, string projectionWKT)
        {
            var control = ThisAddIn.SpatialAddin.ucSpatial;
            if (control == null || control.MainScene == null) return;
            var currProjWKT = control.MainScene.Engine.ProjectionWKT;
            if (currProjWKT != "" && projectionWKT != "")
            {
                try
                {
                    var transform = new BrireLix.Spatial.CoordinateTransformation(projectionWKT, currProjWKT);
                    var point = transform.Transform2D(new SPoint2D(x, y));
                    x = point.X;
                    y = point.Y;
                }
                catch (Exception ex)
                {
                    control.ShowMessage("Invalid projection from address set: " + ex.Message, System.Windows.Forms.MessageBoxIcon.Asterisk); 
                    return;
                }
                control.MainScene.SetViewScalePosition(scale, new SPoint3D(x, y));
            }
        }

        /// <summary>
        /// The layer keyed by description is reused if present, else added; its data is replaced,
        /// its source reloaded and the view fitted to it.
        /// </summary>
        public void AddLayer(System.Data.DataTable dt, string description)
        {
            if (dt == null || ThisAddIn.SpatialAddin.ucSpatial == null || ThisAddIn.SpatialAddin.ucSpatial.MainScene == null) return;
            var scene = ThisAddIn.SpatialAddin.ucSpatial.MainScene;
            var ls = scene.Engine.LayerSet;
            var l = ls.ContainsKey(description) ? ls[description] : ls.Add(description, true);
            l.Description = description;
            l.Data = dt;
            l.RefreshSource();
            scene.ZoomFit(l);
            scene.Refresh();
        }

        /// <summary>
        /// Builds contours from the named layer's geometries into a new table, then attaches that
        /// table to a child layer.
        /// </summary>
        public void ContourLayer(double start, double end, double interval, string contourVariable, string layerDesc)
        {
            var scene = ThisAddIn.SpatialAddin.ucSpatial.MainScene;
            var ls = scene.Engine.LayerSet;
            var l = ls[layerDesc];
            if (l == null) throw new SpatialVUException($"Layer {layerDesc} not found!");
            System.Data.DataTable ndt = new System.Data.DataTable();
            try
            {
                // Checks the range and variable against the layer and returns the field used to
                // build the TIN.
                var field = ContourFunctions.CheckContourParameters(start, end, interval, contourVariable, l);
                var tinz = ContourFunctions.GetContourTinz(new List<Geometry>(l.AllGeometries), field, false, null);
                // Contour count rounds up; start 0, end 10, interval 3 gives 10/3 = 3.33, so 4
                // contours.
                int nContours = (int)Math.Ceiling((end - start) / interval);
                // A temporary layer wraps ndt so PopulateContourLayer fills that table, which is
                // then given to the child layer below.
                ContourFunctions.PopulateContourLayer(new Layer(scene.Engine) { Data = ndt }, start, interval, nContours, tinz, true, false, null);
            }
            catch(Exception ex)
            {
                // Any failure is rethrown as a plain Exception carrying only the message, and the
                // child layer is left untouched.
                throw new System.Exception(ex.Message);
            }
            string contourName = "DTA - Contours";
            // The child is always named "DTA - Contours", so each run replaces the previous
            // contours of this layer.
            var cl = l.Children.ContainsKey(contourName) ? l.Children[contourName] : l.Children.Add(contourName, true);
            cl.Description = contourName;
            cl.Data = ndt;
            cl.RefreshSource();
            // Fits the view to the source layer together with its new contour child.
            scene.ZoomFitIncludingDescendents(l);
        }

        public void SetCrossHairsVisible(bool on)
        {
            ThisAddIn.SpatialAddin.ucSpatial.MainScene.DisplayCrossHair = on;
        }

        /// <summary>
        /// Reads the same scene flag that SetCrossHairsVisible writes.
        /// </summary>
        public bool GetGrossHairsVisible()
        {
            return ThisAddIn.SpatialAddin.ucSpatial.MainScene.DisplayCrossHair;
        }
    }
}
