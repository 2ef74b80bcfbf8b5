/*
 * Holds static helpers for the routing controls: exporting routes and tables to delimited text,
 * reading an X/Y pair from the clipboard, turning table rows into tagged points, and checking a
 * layer before analysis. SerializeRoute writes the route text, and SaveRouteToCsv asks for a file
 * and sends that text to it. CheckLayerData returns the layer's table and geometry column that
 * later analysis steps need. Logging builds timestamped log paths under a per-user application
 * data folder and creates the folders on demand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;


namespace RoutingDBControls
{
    public class Functions
    {
        public Functions()
        {
           
        }

        /// <summary>
        /// Writes a header line, then one line per route node in the same eight-column order,
        /// separated by commas. Values are written as they are, with no quoting.
        /// </summary>
        public static void SerializeRoute(IList<BrireLix.Spatial.RoutingDB.RouteNode> rc, System.IO.StringWriter sw)
        {
            sw.Write("NodeID");
            sw.Write(",");
            sw.Write("PrevNodeID");
            sw.Write(",");
            sw.Write("Weight");
            sw.Write(",");
            sw.Write("AdditionalWeight");
            sw.Write(",");
            sw.Write("PrevX");
            sw.Write(",");
            sw.Write("PrevY");
            sw.Write(",");
            sw.Write("X");
            sw.Write(",");
            sw.Write("Y");

            sw.WriteLine();
            foreach (var wb in rc)
            {
                sw.Write(wb.NodeID);
                sw.Write(",");
                sw.Write(wb.PrevNodeID);
                sw.Write(",");
                sw.Write(wb.Weight);
                sw.Write(",");
                sw.Write(wb.AdditionalWeight);
                sw.Write(",");
                sw.Write(wb.PrevX);
                sw.Write(",");
                sw.Write(wb.PrevY);
                sw.Write(",");
                sw.Write(wb.X);
                sw.Write(",");
                sw.Write(wb.Y);
                sw.WriteLine();
            }
        }

        public static bool SaveRouteToCsv(IList<BrireLix.Spatial.RoutingDB.RouteNode> rc)
        {
            var sfd = new SaveFileDialog
            {
                Title = "Save Route",
                Filter = "Delimited|*.txt;*.csv;*.tab|All Files|*.*",
                DefaultExt = "csv",
            };
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // File.CreateText overwrites any existing file and writes UTF-8.
                using (var sw = System.IO.File.CreateText(sfd.FileName))
                {
                    var sb = new StringBuilder();
                    // The route is serialised into memory first and then written to the file in a
                    // single call.
                    SerializeRoute(rc, new System.IO.StringWriter(sb));
                    sw.Write(sb.ToString());
                    sw.Close();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only when both coordinates parse. On every failure path x and y stay 0, and
        /// a message is shown except when the clipboard holds no text.
        /// </summary>
        public static bool GetCoordsFromClipBoard(out double x, out double y)
        {
            x = 0;
            y = 0;
            if (Clipboard.ContainsText())
            {
                try
                {
                    string klb = Clipboard.GetText();
                    klb = klb.Trim();
                    // Space, comma, semicolon and tab all count as separators. For "12.5, 40.1"
                    // the first separator is the comma at index 4, so X is "12.5".
                    int firstSpaceIndex = klb.IndexOfAny(new[] { ' ', ',', ';', '\t' });
                    if (firstSpaceIndex < 0)
                    {
                        MessageBox.Show("Coord pair should be of form X, Y or X Y");
                        return false;
                    }
                    if (!double.TryParse(klb.Substring(0, firstSpaceIndex), out x))
                    {
                        MessageBox.Show("Invalid X coordinate, clipboard text should be of form X, Y or X Y");
                        return false;
                    }
                    // The rest of the text is trimmed and cut at its next separator. For "12.5
                    // 40.1 7", Y is read from "40.1" and the trailing value is ignored.
                    string slb = klb.Substring(firstSpaceIndex + 1).Trim();
                    firstSpaceIndex = slb.IndexOfAny(new[] { ' ', ',', ';', '\t' });
                    if (firstSpaceIndex >= 0)
                        slb = slb.Substring(0, firstSpaceIndex);
                    if (!double.TryParse(slb, out y))
                    {
                        MessageBox.Show("Invalid Y coordinate, clipboard text should be of form X, Y or X Y");
                        return false;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Clipboard text invalid/unreadable: " + ex.Message);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Roll nodes into a list of points tagged with their associated data row
        /// </summary>
        public static List<Geometry> GetPoints(DataTable dt)
        {
            var geoms = new List<Geometry>();
            for (var rowx = 0; rowx < dt.Rows.Count; rowx++)
            {
                var row = dt.Rows[rowx];
                // get coordinates from any 'X' and 'Y' columns
                double x = Convert.ToDouble(row["X"]);
                double y = Convert.ToDouble(row["Y"]);
                Geometry g = new PointZ(new SPoint3D(x, y, 0));
                // Tagging the point with its row lets callers get back to the row's attributes
                // from the geometry.
                g.Tag = row;
                geoms.Add(g);
            }
            return geoms;
        }

        public static DataTable ConvertToDataTable(IList<BrireLix.Spatial.RoutingDB.NodeWeights> ilist)
        {
            // Null input gives null, while an empty list gives an empty table with the five
            // columns.
            if (ilist == null)
                return null;
            var tb = new DataTable();
            tb.Columns.Add("NodeID", typeof(string));
            tb.Columns.Add("Weight", typeof(float));
            tb.Columns.Add("AdditionalWeight", typeof(float));
            tb.Columns.Add("X", typeof(float));
            tb.Columns.Add("Y", typeof(float));
            foreach (var item in ilist)
            {
                var dr = tb.NewRow();
                // The indexes follow the order in which the columns were added above.
                dr[0] = item.NodeID;
                dr[1] = item.Weight;
                dr[2] = item.AdditionalWeight;
                dr[3] = item.X;
                dr[4] = item.Y;
                tb.Rows.Add(dr);
            }
            return tb;
        }

        /// <summary>
        /// Each column function is called once with null to get its header text, so every function
        /// must accept null. It is then called once per item to get that item's cell.
        /// </summary>
        public static void SaveCsv<T>(List<T> list, string fileName, params Func<T, string>[] columns) where T : class
        {
            int columnCount = columns.Length;
            using (var outCsv = System.IO.File.CreateText(fileName))
            {
                // write the header
                for (var i = 0; i < columnCount; i++)
                {
                    if (i > 0) outCsv.Write(",");
                    outCsv.Write("\"");
                    outCsv.Write(columns[i](null));
                    outCsv.Write("\"");
                }
                outCsv.Write("\r\n");
                var doubleQuoteChar = '"';
                int count = 0;
                var problemChars = new char[] { doubleQuoteChar, ',' };
                foreach (T t in list)
                {
                    count++;
                    // write the data
                    for (var i = 0; i < columnCount; i++)
                    {
                        if (i > 0) outCsv.Write(",");
                        var x = columns[i](t);
                        // A cell that holds a quote or a comma is wrapped in quotes, with inner
                        // quotes doubled. For example, a,"b" becomes "a,""b""".
                        if (x.IndexOfAny(problemChars) >= 0)
                        {
                            x = "\"" + x.Replace("\"", "\"\"") + "\"";
                        }
                        outCsv.Write(x);
                    }
                    outCsv.Write("\r\n");
                }
                outCsv.Close();
            }
        }

        public static bool CheckLayerData(BrireLix.Spatial.VU.Layer layer, out DataTable dt, out int geoCol)
        {
            // The out values are set before any check so that callers get -1 and null whenever
            // false is returned.
            geoCol = -1;
            dt = null;
            if (layer == null)
            {
                ucRoutingPresentation.ShowError("No layer was selected, please select a layer and then the analysis you wish to perform");
                return false;
            }
            // The checks run in order: a layer, then DataTable data, then a geometry column. Only
            // the first failure is reported.
            dt = layer.Data as DataTable;
            if (dt == null)
            {
                ucRoutingPresentation.ShowError("Routing edit currently only works on Layers that wrap Data Tables");
                return false;
            }
            geoCol = BrireLix.Spatial.VU.GeometryExtensions.GetGeometryColumnIndex(dt);
            if (geoCol == -1)
            {
                ucRoutingPresentation.ShowError("Must have a geometry column in the data before running analysis, please select the column that contains the geometry");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces the editor's context menu. The dialogs are owned by the editor, and a null
        /// prompt or extension falls back to the SQL defaults.
        /// </summary>
        public static void SetEditorMenus(FastColoredTextBoxNS.FastColoredTextBox tb, string filePrompt, string defaultExt)
        {
            ContextMenuStrip mnu = new ContextMenuStrip();
            mnu.Items.Add("Undo", Properties.Resources.undo_16x16, (s, e) => tb.Undo());
            mnu.Items.Add("Redo", Properties.Resources.redo_16x16, (s, e) => tb.Redo());
            mnu.Items.Add("Cut", Properties.Resources.cut_16x16, (s, e) => tb.Cut());
            mnu.Items.Add("Copy", Properties.Resources.copy_16x16, (s, e) => tb.Copy());
            mnu.Items.Add(new ToolStripSeparator());
            mnu.Items.Add("Save To...", Properties.Resources.save_16x16, (s, e) =>
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Title = (filePrompt ?? "Select file to save SQL to");
                sfd.Filter = "Script Files (*.sql)|*.sql|Text Files|*.txt|All Files|*.*";
                sfd.DefaultExt = (defaultExt ?? "sql");
                if (sfd.ShowDialog(tb) == DialogResult.OK)
                    System.IO.File.WriteAllText(sfd.FileName, tb.Text);
            });
            mnu.Items.Add("Open From...", Properties.Resources.folder_16x16, (s, e) =>
            {
                OpenFileDialog sfd = new OpenFileDialog();
                sfd.Title = (filePrompt ?? "Select file to open SQL from");
                sfd.Filter = "Script Files (*.sql)|*.sql|Text Files|*.txt|All Files|*.*";
                sfd.DefaultExt = (defaultExt ?? "sql");
                if (sfd.ShowDialog(tb) == DialogResult.OK)
                    tb.Text = System.IO.File.ReadAllText(sfd.FileName);
            });

            tb.ContextMenuStrip = mnu;
        }

    }

    /// <summary>
    /// Log paths are rooted in the user's roaming application data folder.
    /// </summary>
    public static partial class Logging
    {
        public static string LogRootFolder;

        static Logging()
        {
            LogRootFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Spatial_RoadPrep");
        }

        /// <summary>
        /// A blank or whitespace name gives the root folder itself. The folder is created if it is
        /// missing, so the returned path always exists.
        /// </summary>
        public static string GetLogFolder(string name)
        {
            string logFolder;
            if (string.IsNullOrWhiteSpace(name))
                logFolder = LogRootFolder;
            else
                logFolder = System.IO.Path.Combine(LogRootFolder, name);
            if (!System.IO.Directory.Exists(logFolder))
                System.IO.Directory.CreateDirectory(logFolder);
            return logFolder;
        }

        public static string GetLogFile(string name, string pfx, string ext)
        {
            var now = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            // ext is appended directly, so it must include its dot. For example, name "qvr", pfx
            // "run" and ext ".log" give <root>\qvr\<yyyyMMdd_HHmmss>_run.log.
            return GetLogFolder(name) + "\\" + now + "_" + pfx + ext;
        }

    }
}
