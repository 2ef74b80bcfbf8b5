/*
 * Helper routines for the routing controls. Route nodes become comma-separated text, either into a
 * caller's writer or, through a save dialog, into a file. Clipboard text is parsed into an x,y
 * pair. Node weights become a DataTable whose X and Y columns GetPoints can turn back into points
 * tagged with their rows, and any list can be written to CSV through per-column delegates.
 * GetCoordsFromClipBoard and CheckLayerData report problems in dialogs and return false so callers
 * can stop. The methods share no state and can be called in any order.
 */
using BrireLix.Spatial;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace RoutingDBControls
{
    public class Functions
    {
        /// <summary>
        /// Writes one header line and then one line per node, with eight comma-separated fields in
        /// the same order as the header. Values are written unquoted with the writer's own number
        /// formatting, and an empty list yields only the header line.
        /// </summary>
        public static void SerializeRoute(IList<RouteNode> rc, StringWriter sw)
        {
            // header info
            sw.Write("NodeID");
            sw.Write(',');

            sw.Write("PrevNodeID");
            sw.Write(',');

            sw.Write("Weight");
            sw.Write(',');

            sw.Write("AdditionalWeight");
            sw.Write(',');

            sw.Write("PrevX");
            sw.Write(',');

            sw.Write("PrevY");
            sw.Write(',');

            sw.Write("X");
            sw.Write(',');

            sw.Write("Y");
            sw.WriteLine();

            foreach (RouteNode node in rc)
            {
                sw.Write(node.NodeID);
                sw.Write(',');

                sw.Write(node.PrevNodeID);
                sw.Write(',');

                sw.Write(node.Weight);
                sw.Write(',');

                sw.Write(node.AdditionalWeight);
                sw.Write(',');

                sw.Write(node.PrevX);
                sw.Write(',');

                sw.Write(node.PrevY);
                sw.Write(',');

                sw.Write(node.X);
                sw.Write(',');

                sw.Write(node.Y);
                sw.WriteLine();
            }
        }

        /// <summary>
        /// Shows a save dialog and, when it is confirmed, builds the whole CSV in memory with
        /// SerializeRoute before writing it in a single call. File.CreateText replaces any existing
        /// file of that name, and I/O exceptions are not caught here, so they reach the caller.
        /// </summary>
        public static bool SaveRouteToCsv(IList<RouteNode> rc)
        {
            var sfd = new SaveFileDialog();
            sfd.Title = "Save to CSV File";
            sfd.Filter = "CSV File (*.csv)|*.csv";
            sfd.DefaultExt = "csv";
            if (sfd.ShowDialog() != DialogResult.OK)
                return false;
                using (StreamWriter sw = File.CreateText(sfd.FileName))
                {
                    var sb = new StringBuilder();

                    var sw1 = new StringWriter(sb);
                    SerializeRoute(rc, sw1);

                    sw.Write(sb.ToString());
                    sw.Close();
                }
            // Returns true only when the file has been written; a cancelled dialog returns false.
            return true;
        }


        /// <summary>
        /// x and y are set to 0 first because out parameters must be assigned on every path. For
        /// "12.5, 40.1" the text is trimmed and the first delimiter is the comma at index 4, so x =
        /// 12.5. The rest, " 40.1", is trimmed to "40.1", has no delimiter and gives y = 40.1.
        /// Anything after a second delimiter is ignored, so "1 2 3" gives x = 1 and y = 2.
        /// </summary>
        public static bool GetCoordsFromClipBoard(out double x, out double y)
        {
            x = 0;
            y = 0;
            // ensure that the clipboard has text on it that we can parse
            if (!Clipboard.ContainsText())
                return false;

            try
            {
                // get the text and split it on some delimiters
                string s = Clipboard.GetText();
                s = s.Trim();
                // we want the first part, with no spaces, etc.
                int pos = s.IndexOfAny(new[] { ' ', ',', ';', '\t' });
                // A single number with no delimiter ends up here, so one value on its own is never
                // accepted.
                if (pos < 0)
                {
                    //reject all of the data if the clipboard string is invalid.
                    MessageBox.Show("Clipboard data invalid. Must contain coordinates.");
                    return false;
                }

                // double.TryParse uses the current culture. If x parses but y later fails, x keeps
                // its parsed value while the method returns false.
                if (double.TryParse(s.Substring(0, pos), out x) == false)
                {
                    MessageBox.Show("Invalid Clipboard Data. Must contain coordinates.");
                    return false;
                }

                string s2 = s.Substring(pos + 1).Trim();
                pos = s2.IndexOfAny(new[] { ' ', ',', ';', '\t' });
                if (pos >= 0)
                {
                    s2 = s2.Substring(0, pos);
                }

                if (double.TryParse(s2, out y) == false)
                {
                    MessageBox.Show("Invalid Clipboard Data. Must contain coordinates.");
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Error processing Clipboard Data: " + e.Message);
                return false;
            }
        }


        public static List<Geometry> GetPoints(DataTable dt)
        {
            var output = new List<Geometry>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                var dr = dt.Rows[i];
                var x = Convert.ToDouble(dr["X"]);
                var y = Convert.ToDouble(dr["Y"]);
                var pz = new PointZ(new SPoint3D(x, y, 0));
                pz.Tag = dr;
                output.Add(pz);
            }
            return output;
        }
        
        /// <summary>
        /// Returns null for null input, and an empty table with the five columns for an empty list.
        /// Its X and Y column names match the ones GetPoints reads, so the result can be passed
        /// straight to it.
        /// </summary>
        public static DataTable ConvertToDataTable(IList<NodeWeights> ilist)
        {
            if (ilist == null)
                return null;

            var output = new DataTable();
            output.Columns.Add("NodeID", typeof(string));
            output.Columns.Add("WEIGHT", typeof(float));
            output.Columns.Add("ADDITIONAL_WEIGHT", typeof(float));
            output.Columns.Add("X", typeof(float));
            output.Columns.Add("Y", typeof(float));

            foreach (var rnw in ilist)
            {
                // Values are stored by index, so these positions must stay in step with the
                // Columns.Add order above.
                var dr = output.NewRow();
                dr[0] = rnw.NodeID;
                dr[1] = rnw.Weight;
                dr[2] = rnw.AdditionalWeight;
                dr[3] = rnw.X;
                dr[4] = rnw.Y;
                output.Rows.Add(dr);
            }
            return output;
        }
        
        /// <summary>
        /// Each delegate serves twice: called with null it must return the header text, and called
        /// with an item it returns that item's cell. Headers are always quoted. A cell is quoted
        /// only when it contains a quote or a comma, with any inner quotes doubled, so a"b is
        /// written as "a""b". Lines end with a bare '\n', and the file is created or overwritten.
        /// </summary>
        public static void SaveCsv<T>(List<T> list, string fileName, params Func<T, string>[] columns) where T : class
        {
            int cc = columns.Length;
            using (var sw = File.CreateText(fileName))
            {
                // write the headers
                for (int i = 0; i < cc; i++)
                {
                    if (i > 0)
                        sw.Write(',');
                    sw.Write('\"');
                    sw.Write(columns[i](null));
                    sw.Write('\"');
                }
                sw.Write('\n');
                char[] delim = { '\"', ',' };
                foreach (var item in list)
                {
                    for (int i = 0; i < cc; i++)
                    {
                        if (i > 0)
                            sw.Write(',');
                        string s = columns[i](item);
                        if (s.IndexOfAny(delim) >= 0)
                            s = "\"" + s.Replace("\"", "\"\"") + "\"";
                        sw.Write(s);
                    }
                    sw.Write('\n');
                }
                sw.Close();
            }
        }

        /// <summary>
        /// Checks run in order (the layer, then its data table, then a geometry column) and stop at
        /// the first failure after showing an error. The out values are reset first, so on failure
        /// geoCol stays -1, and dt is null unless the table was found but had no geometry column.
        /// </summary>
        public static bool CheckLayerData(Layer layer, out DataTable dt, out int geoCol)
        {
            geoCol = -1;
            dt = null;
            if (layer == null)
            {
                ucRoutingPresentation.ShowError( "No layer has been selected from the Layer List");
                return false;
            }

            dt = layer.Data as DataTable;
            if (dt == null)
            {
                ucRoutingPresentation.ShowError("The selected Layer does not have any data associated with it.");
                return false;
            }

            geoCol = dt.GetGeometryColumnIndex();
            if (geoCol == -1)
            {
                ucRoutingPresentation.ShowError("The Data table associated with the selected Layer does not have a valid geometry column.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces any context menu tb already had with edit commands plus script open and save
        /// items. The lambdas capture tb, filePrompt and defaultExt, so each menu acts only on the
        /// box it was built for.
        /// </summary>
        public static void SetEditorMenus(FastColoredTextBoxNS.FastColoredTextBox tb, string filePrompt, string defaultExt)
        {
            var cms = new ContextMenuStrip();
            cms.Items.Add("Cut", ImageResources.BitmapResource13(), (o, e) => tb.Cut());
            cms.Items.Add("Copy", ImageResources.BitmapResource37(), (o, e) => tb.Copy());
            cms.Items.Add("Paste", ImageResources.BitmapResource14(), (o, e) => tb.Paste());
            cms.Items.Add("Select All", ImageResources.BitmapResource51(), (o, e) => tb.SelectAll());

            cms.Items.Add(new ToolStripSeparator());
            cms.Items.Add("Open Script", ImageResources.BitmapResource45(), (o, e) => tb.OpenBindingFile(filePrompt, defaultExt));
            cms.Items.Add("Save Script", ImageResources.BitmapResource33(), (o, e) => tb.SaveToFile(filePrompt, defaultExt));

            tb.ContextMenuStrip = cms;
        }
    }
}
