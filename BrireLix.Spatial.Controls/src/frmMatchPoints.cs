/*
 * Matches each feature of an input layer to one record of a reference table, which is either
 * another layer's table or a shapefile read in full, by scoring shared words in chosen text
 * columns among reference records whose bounds fall within a search radius. The user edits a list
 * of MatchItem rules bound to a grid. The Match button starts Process on a background task, which
 * builds a spatial index over the reference rows, keeps the best-scoring candidate for each input
 * row and hands a joined results table back to the UI thread. The joined table is laid out as
 * Score, Distance, Count, then every input column, then every reference column, and inputRowsMap
 * links each result row back to its input row. Every later action relies on that layout, on the
 * map, and on currentInputDataTable and currentBaseDataTable still being the tables the results
 * were built from: choosing another candidate, unmatching, highlighting, copying columns to the
 * input layer, freezing the sort, saving and restoring.
 */
using ColorMine.ColorSpaces.Comparisons;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

namespace BrireLix.Spatial.Controls
{
    public partial class frmMatchPoints : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        private SceneManager _Manager;
        public SceneManager Manager
        {
            get { return _Manager; }
            // Both layer pickers receive the same manager, so set this before the form is used;
            // Distance, GetRadius, GraphicsHighlight and ReadXml also read it through _Manager.
            set { _Manager = value; cbLayerToMatchFrom.Manager = value; cbUsingBaseLayer.Manager = value; }
        }
        /// <summary>
        /// Exposes the input-layer picker so a caller can preselect the layer to match from.
        /// </summary>
        public Layer LayerToMatch
        {
            get { return cbLayerToMatchFrom.SelectedLayer; }
            set { cbLayerToMatchFrom.SelectedLayer = value; }
        }
        /// <summary>
        /// One distinct word found by GetCounts: how many rows contain it, that count as a
        /// percentage of all rows scanned, and Used, which marks it as an ignore word for the
        /// ignore-words dialog.
        /// </summary>
        public class WordOccurrence
        {
            public string Word { get; set; }

            public int Count { get; set; }

            public double Percentage { get; set; }

            public bool Used { get; set; }
        }
        /// <summary>
        /// One matching rule compares a set of input columns with a set of reference columns after
        /// tokenising both. The form's score for a pair of rows is the sum of Match over all rules.
        /// </summary>
        public class MatchItem
        {
            public const string RootElementName = "MatchItem";
            /// <summary>
            /// Characters that split the concatenated text into words; the default is space, comma,
            /// semicolon and full stop.
            /// </summary>
            public string Separators { get; set; } = " ,;.";

            /// <summary>
            /// Characters removed from the text before splitting, so with the defaults "O'Neil"
            /// becomes the single word "ONeil". They are removed only when Split runs with ignore
            /// true, that is during scoring.
            /// </summary>
            public string IgnoreChars { get; set; } = "/'\"";

            /// <summary>
            /// Multiplies this rule's percentage: a rule with weighting 2 and a 50% overlap
            /// contributes 100 to the total score.
            /// </summary>
            public double Weighting { get; set; } = 1.0;

            /// <summary>
            /// Comma-separated column list as edited in the grid, and the array split from it. The
            /// setter keeps the two in step, so Match never splits the string again.
            /// </summary>
            string _InMatchColumns = "";
            string[] inMatchColumbns = new string[0];

            public string[] GetInMatchColumns()
            {
                return inMatchColumbns;
            }
            public string InMatchColumns
            {
                get { return _InMatchColumns; }
                // Empty entries are dropped, so "Name,,Street" and "Name,Street," both yield two
                // columns.
                set { _InMatchColumns = value; inMatchColumbns = _InMatchColumns.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries); }
            }

            string _BaseMatchColumns = "";
            string[] baseMatchColumns = new string[0];

            public string[] GetBaseMatchColumns()
            {
                return baseMatchColumns;
            }
            public string BaseMatchColumns
            {
                get { return _BaseMatchColumns; }
                // Rebuilt on every assignment; ReadXml assigns through this setter, so restored
                // rules get their array too.
                set { _BaseMatchColumns = value; baseMatchColumns = _BaseMatchColumns.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries); }
            }

            /// <summary>
            /// Words dropped from the text during scoring. The set is rebuilt from IgnoreWords
            /// whenever that property is assigned and is never edited directly.
            /// </summary>
            HashSet<string> ignoreSet = new HashSet<string>();

            public IEnumerable<string> IgnoreList
            {
                get { return ignoreSet; }
            }

            string _IgnoreWords = "";
            public string IgnoreWords
            {
                get { return _IgnoreWords; }
                // Assigning rebuilds ignoreSet, so callers must assign the whole text. ReadXml and
                // the ignore-words dialog both go through this setter.
                set {_IgnoreWords= value; ignoreSet = GetIgnoreSet(); }
            }


            /// <summary>
            /// Match an input row with a base row and return the score
            /// </summary>
            /// <param name="inpDr"></param>
            /// <param name="baseDr"></param>
            /// <returns></returns>
            public double Match(DataRow inpDr, DataRow baseDr)
            {
                // Both sides become sets of lowercase words, so repeats within a row count once
                // and word order does not matter.
                HashSet<string> baseSet = Split(Concat(baseDr, baseMatchColumns));
                HashSet<string> matchSet = Split(Concat(inpDr, inMatchColumbns));
                int count = 0;


                // Counts distinct input words that also occur among the reference words.
                foreach (string s in matchSet)
                {
                    if (baseSet.Contains(s))
                    {
                        count++;
                    }
                }

                // The overlap is measured against the reference row's word count. Example:
                // reference words {main, st, cafe} and input words {main, cafe, bar} give count 2,
                // so 100*2/3*1.0 = 66.7; with Weighting 0.5 the result is 33.3.
                if (baseSet.Count == 0)
                {
                    return 0;
                }
                return 100.0 * count / baseSet.Count * Weighting;
            }

            /// <summary>
            /// Make a HashSet of ignore words
            /// </summary>
            /// <returns></returns>
            HashSet<string> GetIgnoreSet()
            {
                // Words split on spaces, commas, semicolons and line breaks. Both the comma list
                // typed in the grid and the CRLF list written back by the ignore-words dialog
                // therefore parse to the same words.
                HashSet<string> rc = new HashSet<string>(new CaseInsensitiveComparer());
                string[] words = IgnoreWords.Split(new char[] { ' ', ',', ';', '\r', '\n' },StringSplitOptions.RemoveEmptyEntries);
                foreach (string w in words)
                {
                    // A word that the set's comparer already holds is kept only once.
                    if (!rc.Contains(w))
                    {
                        rc.Add(w);
                    }
                }

                return rc;
            }



            /// <summary>
            /// Counts, for each word, how many reference and input rows contain it, for the
            /// ignore-words dialog. Split is called with ignore false, so ignore characters and
            /// ignore words stay and every word is counted. Each row yields a set, so a word
            /// repeated within one row counts once. Either table may be null and is then skipped.
            /// </summary>
            public Dictionary<string,WordOccurrence> GetCounts(DataTable baseDt, DataTable inputDt)
            {
                Dictionary<string, WordOccurrence> rc = new Dictionary<string, WordOccurrence>(new CaseInsensitiveComparer());

                // Local helper that starts a word at 1 or increments its count.
                void Add(string s)
                {
                    if (rc.TryGetValue(s,out WordOccurrence wo))
                    {
                        wo.Count++;
                    } else
                    {
                        rc[s] = new WordOccurrence() { Word = s, Count = 1 };
                    }
                }

                if (baseDt != null)
                {
                    foreach (DataRow dr in baseDt.Rows)
                    {
                        foreach (string s in Split(Concat(dr, baseMatchColumns),false))
                        {
                            Add(s);
                        }
                    }
                }

                if (inputDt != null)
                {
                    foreach (DataRow dr in inputDt.Rows)
                    {
                        foreach (string s in Split(Concat(dr, inMatchColumbns), false))
                        {
                            Add(s);
                        }
                    }
                }

                // Words already in the ignore list are flagged Used, so the dialog receives the
                // current choices.
                foreach (string s in ignoreSet)
                {
                    if (rc.TryGetValue(s, out WordOccurrence wo))
                    {
                        wo.Used = true;
                    }
                }


                // Percentages are relative to the total row count of both tables. Example: 30
                // reference rows and 10 input rows, with a word found in 8 of them, give 8*100/40
                // = 20%.
                int total = 0;
                if (baseDt != null)
                {
                    total += baseDt.Rows.Count;
                }
                if (inputDt != null)
                {
                    total += inputDt.Rows.Count;
                }

                // With no rows at all the divisor becomes 1 to avoid dividing by zero; the
                // dictionary is empty in that case anyway.
                if (total == 0)
                {
                    total++;
                }
                foreach (WordOccurrence wo in rc.Values)
                {
                    wo.Percentage = wo.Count * 100.0 / total;
                }

                return rc;
            }

            /// <summary>
            /// Joins the named column values of a row with single spaces, and a DBNull value
            /// contributes nothing. A space is added only after non-empty output. A column name the
            /// row's table lacks throws from the DataRow indexer, so rule columns must exist in the
            /// table they are applied to.
            /// </summary>
            private string Concat(DataRow dr, string[] cols)
            {
                StringBuilder sb = new StringBuilder();
                foreach (string c in cols)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(' ');
                    }
                    sb.Append(dr[c] == DBNull.Value ? "" : dr[c].ToString());
                }

                return sb.ToString();
            }

            /// <summary>
            /// Split the string first removing ignore chars and then splitting on field separators. Convert words to lower and remove ignore words.
            /// </summary>
            /// <param name="s"></param>
            /// <returns></returns>
            HashSet<string> Split(string s, bool ignore=true)
            {
                // With ignore true, every character listed in IgnoreChars is dropped before
                // splitting.
                StringBuilder sb = new StringBuilder();
                foreach (char c in s)
                {
                    if (!ignore || IgnoreChars.IndexOf(c) < 0)
                    {
                        sb.Append(c);
                    }
                }

                // Each character of Separators is its own delimiter. An empty Separators string
                // gives String.Split an empty array, which splits on white space instead.
                string[] words = sb.ToString().Split(Separators.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                HashSet<string> rc = new HashSet<string>();
                foreach (string w in words)
                {
                    // Ignore words are tested before lowercasing, and stored words are lowercase,
                    // so "Main" and "MAIN" match each other.
                    if (!ignore || !ignoreSet.Contains(w))
                    {
                        rc.Add(w.ToLower());
                    }
                }
                return rc;
            }

            /// <summary>
            /// Writes the rule as a MatchItem element with attributes and an IgnoreWords child;
            /// ReadXml reads back the same names.
            /// </summary>
            public void WriteXml(XmlWriter xw)
            {
                xw.WriteStartElement(RootElementName);
                xw.WriteAttributeString("InMatchColumns", InMatchColumns);
                xw.WriteAttributeString("BaseMatchColumns", BaseMatchColumns);
                xw.WriteAttributeString("Separators", Separators);
                xw.WriteAttributeString("Weighting", NumberFormatter.ToString(Weighting));
                xw.WriteStartElement("IgnoreWords");
                xw.WriteString(IgnoreWords);
                xw.WriteEndElement();
                
                xw.WriteEndElement();
            }

            /// <summary>
            /// Throws SpatialVUException unless given a MatchItem element. Values missing from the
            /// element fall back to the defaults passed here: empty strings, and 1.0 for the
            /// weighting. Assigning through the properties rebuilds the column arrays and the
            /// ignore set.
            /// </summary>
            public void ReadXml(XmlElement elt)
            {
                if (elt.Name != RootElementName)
                {
                    throw new SpatialVUException("Expected element: " + RootElementName);
                }

                InMatchColumns = XmlHelper.Attribute(elt, "InMatchColumns", "");
                BaseMatchColumns = XmlHelper.Attribute(elt, "BaseMatchColumns", "");
                Separators = XmlHelper.Attribute(elt, "Separators", "");
                Weighting = XmlHelper.AttributeDouble(elt, "Weighting", 1.0);
                IgnoreWords = XmlHelper.InnerText(elt, "IgnoreWords", "");
            }
        }

        public frmMatchPoints()
        {
            InitializeComponent();

            // Binding the rule list to the grid lets the grid's new-item row at the bottom add
            // MatchItem objects directly to items.
            gdColumns.DataSource = items;
        }

        /// <summary>
        /// Matching rules edited in the settings grid; Score sums over all of them.
        /// </summary>
        BindingList<MatchItem> items = new BindingList<MatchItem>();

        /// <summary>
        /// Picks a shapefile and reads its schema straight away to fill the reference column
        /// choices.
        /// </summary>
        private void cmdBrowseShape_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Browns for shape file";
            ofd.Filter = "Shape files (*.shp)|*.shp|All files (*.*)|*.*";
            ofd.FileName = txtShapeFile.Text;

            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                txtShapeFile.Text = ofd.FileName;
                OpenShapeFile();
            }
        }

        /// <summary>
        /// Opens the shapefile only to list its columns; GetMatchDataTable reads the rows later.
        /// Any failure, including a bad path, is shown in the prompt label rather than thrown.
        /// </summary>
        void OpenShapeFile()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                lblShapeFilePrompt.Text = "Loading...";
                using (ShapeFileAccessor sfa = new ShapeFileAccessor())
                {
                    sfa.Open(txtShapeFile.Text);
                    SetBaseColumns(sfa.DataTable);
                    lblShapeFilePrompt.Text = "";
                }
            }
            catch (Exception ex)
            {
                lblShapeFilePrompt.Text = "Failed: " + ex.Message;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Fills the input column checklist with every non-geometry column; a null table leaves the
        /// list empty.
        /// </summary>
        void SetInputColumns(DataTable dataTable)
        {
            repositoryItemChkInputCols.Items.Clear();
            if (dataTable != null)
            {
                foreach (DataColumn dc in dataTable.Columns)
                {
                    if (dc.DataType != typeof(Geometry))
                    {
                        repositoryItemChkInputCols.Items.Add(dc.ColumnName);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the reference column checklist the same way, with every non-geometry column; a
        /// null table leaves it empty.
        /// </summary>
        void SetBaseColumns(DataTable dataTable)
        {
            repositoryItemChkBaseColumns.Items.Clear();
            if (dataTable != null)
            {
                foreach (DataColumn dc in dataTable.Columns)
                {
                    if (dc.DataType != typeof(Geometry))
                    {
                        repositoryItemChkBaseColumns.Items.Add(dc.ColumnName);
                    }
                }
            }

        }

        /// <summary>
        /// Distance between the centroids of the two rows' geometries, computed with the manager's
        /// projection. Returns 0 when either row is null, which is the case for an input row with
        /// no match.
        /// </summary>
        double Distance(DataRow inpDr, DataRow outDr)
        {
            if (outDr == null || inpDr == null)
            {
                return 0;
            }
            SPoint3D inp = inpDr.GetGeometry().Centroid().UnderlyingPoint;
            SPoint3D outp = outDr.GetGeometry().Centroid().UnderlyingPoint;
            return _Manager.ProjectionData.DistanceEarth(inp.Project(), outp.Project());
        }

        /// <summary>
        /// A pair's total is the sum of each rule's weighted percentage. Example: two rules scoring
        /// 66.7 and 50 give 116.7.
        /// </summary>
        double Score(DataRow inpDr, DataRow outDr)
        {
            double score = 0;
            foreach (MatchItem mi in items)
            {
                score += mi.Match(inpDr,outDr);
            }
            return score;
        }

        /// <summary>
        /// Refreshes the reference column choices when the base layer changes; a layer without a
        /// DataTable clears them.
        /// </summary>
        private void cbUsingLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            Layer l = cbUsingBaseLayer.SelectedLayer;
            if (l != null)
            {
                SetBaseColumns(l.Data as DataTable);
            }
        }

        Layer InputLayer => cbLayerToMatchFrom.SelectedLayer;

        /// <summary>
        /// Returns the base layer only while the layer tab is selected, and null otherwise.
        /// WriteXml relies on exactly one of MatchLayer and MatchShapeFile being non-null.
        /// </summary>
        Layer MatchLayer
        {
            get
            {
                if (tabUsing.SelectedIndex == 0)
                {
                    return cbUsingBaseLayer.SelectedLayer;
                }
                return null;
            }
        }
        /// <summary>
        /// Returns the shapefile path only while the shapefile tab is selected.
        /// </summary>
        string MatchShapeFile
        {
            get
            {
                if (tabUsing.SelectedIndex == 1)
                {
                    return txtShapeFile.Text;
                }
                return null;
            }
        }

        /// <summary>
        /// Return the data table to match or null if it could not be got
        /// </summary>
        /// <returns></returns>
        DataTable GetMatchDataTable()
        {
            // The layer tab returns the layer's own live table; the shapefile tab builds a new,
            // separate table on every call.
            if (tabUsing.SelectedIndex == 0)
            {
                Layer l = cbUsingBaseLayer.SelectedLayer;
                if (l == null)
                {
                    return null;
                }
                return l.Data as DataTable;
            }
            else
            {
                try
                {
                    using (ShapeFileAccessor sfa = new ShapeFileAccessor())
                    {
                        sfa.Open(txtShapeFile.Text);
                        // Clone copies only the schema. Each row read is added by value through
                        // its ItemArray until Read returns null.
                        DataTable rc = sfa.DataTable.Clone();
                        while (true)
                        {
                            DataRow dr = sfa.Read();
                            if (dr == null) break;
                            rc.Rows.Add(dr.ItemArray);
                        }

                        return rc;
                    }
                }
                catch (Exception)
                {
                    // Any read error reaches callers as null, and they show their own message.
                    return null;
                }
            }
        }

        /// <summary>
        /// Adds a copy of a column definition under a unique name. Example with dupPrefix "ref": if
        /// "Name" is free the column is "Name"; if it is taken, "ref_Name"; if that is taken too,
        /// "ref_Name_1", then "ref_Name_2" and so on.
        /// </summary>
        DataColumn AddCol(DataTable dt, DataColumn dc, string dupPrefix)
        {
            if (!dt.Columns.Contains(dc.ColumnName))
            {
                return dt.Columns.Add(dc.ColumnName, dc.DataType);
            }
            string newName = dupPrefix + "_" + dc.ColumnName;
            if (!dt.Columns.Contains(newName))
            {
                return dt.Columns.Add(newName, dc.DataType);
            }
            int ix = 1;
            while (true)
            {
                string coln = string.Format("{0}_{1}", newName, ix);
                if (!dt.Columns.Contains(coln))
                {
                    return dt.Columns.Add(coln, dc.DataType);
                }
                ix++;
            }
        }

        /// <summary>
        /// Builds the empty result schema: Score at 0, Distance at 1, Count at 2, all input columns
        /// from 3, then all reference columns. Later code addresses these columns by position, so
        /// this order fixes the offsets used in AddJoinedRow, UpdateJoinedRow, UnmatchJoinedRow,
        /// ShowInResults and the add-columns action. Input names that clash with the three fixed
        /// columns get "inp_"; reference names that clash with any earlier column get "ref_".
        /// </summary>
        DataTable JoinedTable(DataTable inpDt, DataTable baseDt)
        {
            DataTable rc = new DataTable();
            rc.Columns.Add("Score", typeof(double));
            rc.Columns.Add("Distance", typeof(double));
            rc.Columns.Add("Count", typeof(int));
            
            foreach (DataColumn dc in inpDt.Columns)
            {
                AddCol(rc, dc, "inp");
            }
            foreach (DataColumn dc in baseDt.Columns)
            {
                AddCol(rc, dc, "ref");
            }
            return rc;
        }
        
        /// <summary>
        /// Add a row to the join table
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="inDr"></param>
        /// <param name="matchDr"></param>
        void AddJoinedRow(DataTable dt, double score, double dist, int count, DataRow inDr, DataRow matchDr)
        {
            // Fills a result row by position. Without a match, Score and Distance stay DBNull and
            // the reference columns stay empty, but Count still records how many candidates were
            // found. Every row is registered in pendingRowsMap, which becomes inputRowsMap when the
            // run completes, so later actions can find the input row behind it.
            DataRow dr = dt.NewRow();

            if (matchDr != null)
            {
                dr[0] = score;
                dr[1] = dist;
            }
            // Count is written even for unmatched rows.
            dr[2] = count;
            int col = 3;
            for (int i = 0; i < inDr.Table.Columns.Count; i++)
            {
                dr[col++] = inDr[i];
            }
            if (matchDr != null)
            {
                for (int i = 0; i < matchDr.Table.Columns.Count; i++)
                {
                    dr[col++] = matchDr[i];
                }
            }
            dt.Rows.Add(dr);
            // The key is the result DataRow instance, so replacing the result table means
            // rebuilding the map.
            pendingRowsMap[dr] = inDr;
        }

        void UpdateJoinedRow(DataRow resRow, DataRow newMatch)
        {
            // newMatch comes from a GetCandidates table laid out as Score, Distance and the
            // reference columns, so this offset is the first reference column in the result row.
            // Example: 3 fixed + 5 input + 4 reference = 12 result columns, and 2 + 4 = 6
            // candidate columns, give 12 - 6 + 2 = 8 = 3 + 5. This holds only while the candidate
            // table has the same reference columns as the result table.
            int col = resRow.Table.Columns.Count - newMatch.Table.Columns.Count + 2;
            // The candidate's Score and Distance replace the stored ones; Count is kept.
            resRow[0] = newMatch[0];
            resRow[1] = newMatch[1];
            if (newMatch != null)
            {
                for (int i = 0; i < newMatch.Table.Columns.Count - 2; i++)
                {
                    resRow[col++] = newMatch[i+2];
                }
            }

            
        }

        /// <summary>
        /// Clear a join of its match returning it to an unmatched state
        /// </summary>
        /// <param name="resRow"></param>
        void UnmatchJoinedRow(DataRow resRow)
        {
            // With no base table, nothing is cleared.
            if (currentBaseDataTable != null)
            {
                // The reference block is the last currentBaseDataTable.Columns.Count columns, so
                // this must be the table the results were built from. Example: with 12 columns and
                // 4 reference columns, clearing starts at 8.
                int col = resRow.Table.Columns.Count - currentBaseDataTable.Columns.Count;
                resRow[0] = DBNull.Value;
                resRow[1] = DBNull.Value;
                for (int i = 0; i < currentBaseDataTable.Columns.Count; i++)
                {
                    resRow[col++] = DBNull.Value;
                }
            }


        }

        /// <summary>
        /// Return the input data table or null if it could not be got
        /// </summary>
        /// <returns></returns>
        DataTable InputTable()
        {
            // Shows a message box and returns null when no layer is chosen or the layer has no
            // DataTable, so callers need only check for null.
            Layer l = cbLayerToMatchFrom.SelectedLayer;
            if (l == null)
            {
                MessageBox.Show("No layer to match selected");
                return null;
            }
            DataTable rc = l.Data as DataTable;
            if (rc == null)
            {
                MessageBox.Show("Layer to match has no compatible data loaded");
                return null;
            }

            return rc;
        }

        private void cmdMatch_Click(object sender, EventArgs e)
        {
            // task also serves as the busy flag. Null means idle, so the click starts a run;
            // otherwise it cancels the running one. Process resets it to null on the UI thread
            // when it finishes.
            if (task == null)
            {
                currentInputDataTable = InputTable();
                if (currentInputDataTable == null) return;

                // In selected-only mode the click stops here when the input layer reports no
                // highlighted geometries.
                if (barChkSelectedOnly.Checked && Layer.FromObject(currentInputDataTable).HighlightedGeometries().Count == 0)
                {
                    MessageBox.Show("No selected features to match");
                    return;
                }
                // The reference table is fixed at this point, so changing the layer or shapefile
                // afterwards does not affect the finished results.
                currentBaseDataTable = GetMatchDataTable();
                if (currentBaseDataTable == null)
                {
                    MessageBox.Show("Base match layer has no data or shapefile could not be loaded");
                    return;
                }
                SetBusy(true);
                tokenSource = new CancellationTokenSource();
                // Process runs on a pool task and reports back only through BeginInvoke; the token
                // lets the same button cancel it.
                task = taskFactory.StartNew(() => Process(GetRadius(), barChkSelectedOnly.Checked, tokenSource.Token));
            } else
            {
                // Cancelling is cooperative: Process checks the token between candidates and stops
                // at the next check.
                tokenSource.Cancel();
            }
        }

        /// <summary>
        /// Get the radius to include nearby features in map units
        /// </summary>
        /// <returns></returns>
        double GetRadius()
        {
            // The edit value is in metres.
            double rc = Convert.ToDouble(barEditSearchRadius.EditValue);

            // For unprojected data, map units are degrees, so the metres are divided by
            // CoordinateTransformation.MetersPerDegree; projected data uses the metres unchanged.
            if (!_Manager.ProjectionData.IsProjected)
            {
                rc /= CoordinateTransformation.MetersPerDegree;
            }
            return rc;
        }

        /// <summary>
        /// Get the max number of candidates to show
        /// </summary>
        /// <returns></returns>
        int GetNumCandidates()
        {
            return Convert.ToInt32(barEditMaxCandidates.EditValue);
        }


        /// <summary>
        /// If you change this make sure you mirror it in Process
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="radius"></param>
        /// <param name="maxCandidates"></param>
        /// <returns></returns>
        DataTable GetCandidates(DataRow dr, double radius, int maxCandidates)
        {
            // Mirrors the search in Process: a box extending radius in each direction around the
            // row's centroid is queried on the index, then filtered to rows whose own bounds
            // intersect it.
            BoundingBox bnds = BoundingBox.MakeAboutPoint(dr.GetGeometry().Centroid().UnderlyingPoint, radius, radius, radius);
            List<DataRow> batch = new List<DataRow>(index.TouchingBounds(bnds).Where(d => d.GetGeometry().Bounds().Intersects(bnds)));
            DataTable rc = new DataTable();
            
            rc.Columns.Add("Score", typeof(double));
            rc.Columns.Add("Distance", typeof(double));
            int batchCount = 0;
            foreach (DataRow rb in batch)
            {
                // Reference columns are added on the first candidate, so an empty batch yields a
                // table with only Score and Distance.
                if (rc.Columns.Count == 2)
                {
                    foreach (DataColumn dc in rb.Table.Columns)
                    {
                        rc.Columns.Add(dc.ColumnName, dc.DataType);
                    }
                }
                double s = Score(dr, rb);
                double dist = Distance(dr, rb);
                DataRow newRow = rc.NewRow();
                newRow[0] = s;
                newRow[1] = dist;
                // Values are copied by position, offset by 2, which is the layout UpdateJoinedRow
                // expects.
                for (int i=0; i < rb.Table.Columns.Count; i++)
                {
                    newRow[i + 2] = rb[i];
                }
                rc.Rows.Add(newRow);

                batchCount++;
                // The first maxCandidates rows found are kept, in index order, not the
                // best-scoring ones.
                if (batchCount >= maxCandidates)
                {
                    break;
                }
            }
            return rc;
        }

        /// <summary>
        /// Spatial index over the reference rows. Process and ReadXml build it, and GetCandidates
        /// needs it afterwards.
        /// </summary>
        Octree<DataRow> index;
        Task task;

        /// <summary>
        /// Progress counters, written by the worker and read by the timer. processTotal starts at 1
        /// so that an early tick cannot divide by zero.
        /// </summary>
        long processCount;
        long processTotal = 1;

        TaskFactory taskFactory = new TaskFactory();

        /// <summary>
        /// Maps each result row to the input row it came from.
        /// </summary>
        Dictionary<DataRow, DataRow> inputRowsMap = new Dictionary<DataRow, DataRow>();
        /// <summary>
        /// Map built by the running match; it replaces inputRowsMap only when the run completes.
        /// </summary>
        Dictionary<DataRow, DataRow> pendingRowsMap = new Dictionary<DataRow, DataRow>();
        CancellationTokenSource tokenSource;

        /// <summary>
        /// Runs on the worker task. For each input row, or only highlighted ones in selected-only
        /// mode, it scores every nearby reference row and keeps the best. The result table reaches
        /// the grid only at the end, through BeginInvoke, so the UI never sees a partial table.
        /// </summary>
        private void Process(double radius, bool selectedOnly, CancellationToken cancellationToken)
        {


            try
            {
                // Rebuilt on every run so the index reflects the reference table chosen for this
                // run.
                index = currentBaseDataTable.BuildSpatialIndex(false);
                Dictionary<DataRow, DataRow> newMap = new Dictionary<DataRow, DataRow>();
                pendingRowsMap = newMap;
                processCount = 0;
                // Counts all input rows, including those skipped in selected-only mode.
                // processCount advances for every row, so progress still reaches 100%.
                processTotal = currentInputDataTable.Rows.Count;
                DataTable resDt = JoinedTable(currentInputDataTable, currentBaseDataTable);
                foreach (DataRow inpDr in currentInputDataTable.AsEnumerable())
                {
                    processCount++;
                    if (!selectedOnly || inpDr.GetGeometry().Highlighted)
                    {
                        BoundingBox bnds = BoundingBox.MakeAboutPoint(inpDr.GetGeometry().Centroid().UnderlyingPoint, radius, radius, radius);
                        List<DataRow> batch = new List<DataRow>(index.TouchingBounds(bnds).Where(d => d.GetGeometry().Bounds().Intersects(bnds)));
                        DataRow bestDr = null;
                        double bestScore = 0;
                        foreach (DataRow rb in batch)
                        {

                            if (cancellationToken.IsCancellationRequested)
                            {
                                // Returning here skips the hand-off of results below, but the
                                // finally block still clears the busy state.
                                return;
                            }
                            double s = Score(inpDr, rb);
                            // The first candidate is taken even at score 0, so any row with a
                            // candidate nearby gets a match. A later candidate replaces it only
                            // with a strictly higher score, so ties keep the earlier one. Example:
                            // scores 0, 40, 40, 25 keep the second candidate.
                            if (bestDr == null)
                            {
                                bestDr = rb;
                                bestScore = s;
                            }
                            else if (s > bestScore)
                            {
                                bestDr = rb;
                                bestScore = s;
                            }

                        }
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }
                        // bestDr is null when nothing lay within the radius. Distance then returns
                        // 0, and AddJoinedRow leaves the match empty.
                        double dist = Distance(inpDr, bestDr);
                        AddJoinedRow(resDt, bestScore, dist, batch.Count, inpDr, bestDr);
                    }

                }

                // Results are assigned on the UI thread, which owns the grid.
                this.BeginInvoke(new Action(() =>
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        MessageBox.Show("Cancelled");
                        gdResults.DataSource = null;
                    }
                    else
                    {
                        inputRowsMap = newMap;
                        gdResults.DataSource = resDt;
                        tabMain.SelectedTabPageIndex = 1;
                    }
                }));
            }
            catch (Exception ex)
            {
                this.BeginInvoke(new Action(() =>
                {
                    gdResults.DataSource = null;

                    // Uses the first inner exception so the message shows the underlying cause.
                    if (ex is AggregateException)
                    {
                        AggregateException ae = ex as AggregateException;
                        MessageBox.Show("Failed: " + ae.InnerExceptions[0].Message);
                    }
                    else
                    {
                        MessageBox.Show("Failed: " + ex.Message);
                    }
                }));
            } finally
            {
                // Runs on every exit path: it re-enables the form and marks the task finished so
                // the button starts a new run.
                this.BeginInvoke(new Action(() => {
                    SetBusy(false);
                    task = null;
                }));
            }
        }

        /// <summary>
        /// Locks the inputs a run depends on, turns the Match button into Cancel and shows the
        /// progress bar that the timer feeds.
        /// </summary>
        void SetBusy(bool isBusy)
        {
            cbLayerToMatchFrom.Enabled = !isBusy;
            barChkSelectedOnly.Enabled = !isBusy;
            tabUsing.Enabled = !isBusy;
            gdColumns.Enabled = !isBusy;

            cmdMatch.Text = isBusy ? "Cancel" : "Match";
            barStsProgress.Visibility = isBusy ? BarItemVisibility.Always : BarItemVisibility.Never;
            tmrProgress.Enabled = isBusy;
        }

        private void tmrProgress_Tick(object sender, EventArgs e)
        {
            if (barStsProgress.Visibility == BarItemVisibility.Always)
            {
                if (processTotal > 0)
                {
                    // Integer percentage. Example: 250 of 1000 rows gives 250*100/1000 = 25.
                    barStsProgress.EditValue = (int)(processCount * 100 / processTotal);
                }
                else
                {
                    barStsProgress.EditValue = 0;
                }
            }
        }

        /// <summary>
        /// The tables the current results were built from; the column offsets in the results depend
        /// on them.
        /// </summary>
        DataTable currentBaseDataTable;
        DataTable currentInputDataTable;

        private void cbLayerToMatch_SelectedLayerChanged(object sender, EventArgs e)
        {

            // No layer, or a layer without a DataTable, clears the input column choices.
            DataTable dt = cbLayerToMatchFrom.SelectedLayer?.Data as DataTable;
            SetInputColumns(dt);
        }

        private void CandidatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowCandidates();
        }

        private void ShowCandidates()
        {
            // The focused result row is translated to its input row through inputRowsMap.
            // Candidates are recomputed live with the current rules, radius and cap, so they can
            // differ from what Process saw.
            DataRow v = gvResults.GetFocusedDataRow();
            if (v == null)
            {
                MessageBox.Show("No current row");
            } else
            {
                frmMatchChoices _form = new frmMatchChoices();
                _form.Data = GetCandidates(inputRowsMap[v], GetRadius(), GetNumCandidates());
                _form.ShowDialog();
                // ChosenRow is a row of the candidate table, the shape UpdateJoinedRow expects; a
                // null ChosenRow leaves the result row unchanged.
                if (_form.ChosenRow != null)
                {
                    UpdateJoinedRow(gvResults.GetFocusedDataRow(), _form.ChosenRow);
                }
            }
        }

        private void GdResults_DataSourceChanged(object sender, EventArgs e)
        {
            // Runs whenever the results grid gets a new table, including after a restore or a
            // freeze sort, and formats Score and Distance with one decimal place.
            GridColumn gc = gvResults.Columns["Score"];
            gc.DisplayFormat.FormatType = FormatType.Numeric;
            gc.DisplayFormat.FormatString = "0.0";
            GridColumn gcd = gvResults.Columns["Distance"];
            gcd.DisplayFormat.FormatType = FormatType.Numeric;
            gcd.DisplayFormat.FormatString = "0.0";
            gcd.ToolTip = "Distance to candidate in metres";
        }

        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int[] sel = gvColumns.GetSelectedRows();
            if (MessageBox.Show($"Are you sure you want to delete {sel.Length} items?", "Delete items", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                // Removing from the highest index down keeps the remaining indices valid. Example:
                // with 1 and 3 selected, 3 goes first and then 1; in ascending order, the second
                // removal would hit the row that had been at 4.
                foreach (int s in sel.OrderByDescending(i => i))
                {
                    items.RemoveAt(s);
                }
            }
        }

        private void ShowInResultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentBaseDataTable == null || currentInputDataTable == null) return;

            int[] sel = gvColumns.GetSelectedRows();
            // Visible positions start after Score, Distance and Count.
            int ix = 3; // number of score, distance and count columns
            foreach (int s in sel)
            {
                MatchItem mi = items[s];
                foreach (string col in mi.GetInMatchColumns())
                {
                    int i = currentInputDataTable.Columns.IndexOf(col);
                    // The input column at index i of the input table sits at result position 3 +
                    // i, following the JoinedTable layout, so this must be the same input table
                    // that built the results.
                    GridColumn gc =  gvResults.Columns[3 + i];
                    gc.VisibleIndex = ix++;
                    gc.AppearanceHeader.BackColor = Color.Bisque;
                }

                foreach (string col in mi.GetBaseMatchColumns())
                {
                    int i = currentBaseDataTable.Columns.IndexOf(col);
                    // Reference columns follow the whole input block.
                    GridColumn gc = gvResults.Columns[3 + currentInputDataTable.Columns.Count + i];
                    gc.VisibleIndex = ix++;
                    gc.AppearanceHeader.BackColor = Color.BurlyWood;
                }

            }

            tabMain.SelectedTabPageIndex = 1;
        }

        private void BarBtnShowCandidates_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowCandidates();
        }

        private void BarBtnMakeUnmatched_ItemClick(object sender, ItemClickEventArgs e)
        {
            MakeUnmatched();
        }

        /// <summary>
        /// After confirmation, clears Score, Distance and the reference values of each selected
        /// result row. Count, the input values and inputRowsMap are left as they are.
        /// </summary>
        void MakeUnmatched()
        {
            int[] sel = gvResults.GetSelectedRows();
            if (sel.Length == 0)
            {
                return;
            }
            if (MessageBox.Show("Are you sure you want to remove matches for the selected rows?", "Remove matches", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                if (gdResults.DataSource is DataTable res)
                {

                    try
                    {
                        barStsProgress.EditValue = 0;
                        barStsProgress.Visibility = BarItemVisibility.Always;
                        res.BeginLoadData();
                        res.RespondToEvents(false);
                        int ic = 0;
                        // Grid row handles are resolved to DataRows up front, so the loop works on
                        // fixed rows while the table is edited.
                        List<DataRow> selectedRows = new List<DataRow>();
                        foreach (int i in sel)
                        {
                            selectedRows.Add(gvResults.GetDataRow(i) as DataRow);
                        }
                        for (int i = 0; i < selectedRows.Count; i++)
                        {
                            // Progress is refreshed every 10 rows, and DoEvents lets the bar
                            // repaint during the loop. Example: at row 30 of 100 the bar shows 30.
                            if (ic % 10 == 0)
                            {
                                barStsProgress.EditValue = (int)(ic * 100 / sel.Length);
                                Application.DoEvents();
                            }
                            ic++;
                            UnmatchJoinedRow(selectedRows[i]);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Failed: " + ex.Message);
                    }
                    finally
                    {
                        // Event handling and data loading are restored in finally, even when a row
                        // fails.
                        res.RespondToEvents(true);
                        res.EndLoadData();
                        barStsProgress.Visibility = BarItemVisibility.Never;
                    }
                }
            }
        }

        private void UnmatchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MakeUnmatched();
        }

        private void SelectInGraphicsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GraphicsHighlight(true);
        }

        /// <summary>
        /// Sets or clears Highlighted on the input features behind the selected result rows, then
        /// notifies the manager and redraws. This is the flag Process tests in selected-only mode.
        /// </summary>
        void GraphicsHighlight(bool highlight)
        {
            int[] sel = gvResults.GetSelectedRows();
            if (sel.Length == 0)
            {
                return;
            }

            foreach (int i in sel)
            {
                inputRowsMap[gvResults.GetDataRow(i) as DataRow].GetGeometry().Highlighted = highlight;
            }
            _Manager.FireHighlightedChanged();
            _Manager.RefreshScenes();
        }
        private void UnselectInGraphicsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GraphicsHighlight(false);
        }

        private void BarBtnExportExcel_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog()
            {
                Title = "Export to Excel",
                DefaultExt = ".xlsx",
                Filter = "Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*"
            };

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Exports through the results view, not the underlying table.
                    gvResults.ExportToXlsx(sfd.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Export failed: " + ex.Message);
                }
            }
        }

        private void BarBtnExportCsv_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog()
            {
                Title = "Export to Csv",
                DefaultExt = ".csv",
                Filter = "Csv files (*.csv)|*.csv|All files (*.*)|*.*"
            };
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    gvResults.ExportToCsv(sfd.FileName);
                } catch (Exception ex)
                {
                    MessageBox.Show("Export failed: " + ex.Message);
                }
            }
        }

        private void CopySelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Copies the view's selected rows to the clipboard.
                gvResults.CopyToClipboard();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }
        }

        private void BarBtnCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                gvResults.CopyToClipboard();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }

        }

        /// <summary>
        /// Copies chosen columns of the result rows into new columns of the input layer's table,
        /// one value per mapped input row.
        /// </summary>
        private void BarBtnAddColumns_ItemClick(object sender, ItemClickEventArgs e)
        {
            frmChooseColumns cols = new frmChooseColumns();
            List<string> possible = new List<string>();
            possible.Add("Score");
            possible.Add("Distance");
            possible.Add("Count");

            DataTable dtr = gdResults.DataSource as DataTable;
            if (dtr == null || currentBaseDataTable == null)
            {
                MessageBox.Show("No results generated yet");
                return;
            }
            DataTable dtan = InputTable();
            if (dtan == null) return;

            // Offers Score, Distance, Count and the reference-side columns, skipping the input
            // block that starts at 3. This relies on the reference table still having the column
            // count it had when the results were built.
            possible.AddRange(dtr.Columns.Cast<DataColumn>().Skip(dtr.Columns.Count - currentBaseDataTable.Columns.Count).Select(c => c.ColumnName));

            cols.PossibleColumns = possible;

            if (cols.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    barStsProgress.EditValue = 0;
                    barStsProgress.Visibility = BarItemVisibility.Always;
                    this.Cursor = Cursors.WaitCursor;
                    var use = cols.SelectedColumns;
                    if (use.Count == 0)
                    {
                        MessageBox.Show("Please choose some columns to add");
                        return;
                    }
                    // New columns are appended, so they start at the old column count. Example: an
                    // input table with 6 columns receives the added columns at 6, 7 and so on.
                    int start = dtan.Columns.Count; ;
                    foreach (string s in use)
                    {
                        // With an empty prefix, a clash gives "_Name", then "_Name_1". Example:
                        // adding "Name" when the input already has "Name" creates "_Name".
                        AddCol(dtan, dtr.Columns[s], "");
                    }

                    dtan.BeginLoadData();
                    dtan.RespondToEvents(false);
                    int ic = 0;
                    // Every mapped result row writes into its input row, so unmatched rows copy
                    // DBNull. Input rows with no entry in the map, such as rows skipped in
                    // selected-only mode, are left untouched.
                    foreach (KeyValuePair<DataRow, DataRow> kv in inputRowsMap)
                    {
                        if (ic%10 == 0)
                        {
                            barStsProgress.EditValue = (int)(ic * 100 / inputRowsMap.Count);
                            Application.DoEvents();
                        }
                        ic++;
                        DataRow from = kv.Key;
                        DataRow to = kv.Value;
                        for (int i = 0; i < use.Count; i++)
                        {

                            // Values are read by result column name and written by position into
                            // the newly appended columns.
                            to[start + i] = from[use[i]];
                        }
                    }
                    dtan.RespondToEvents(true);
                    dtan.EndLoadData();
                    // Only the columns appended here are reported to the manager.
                    _Manager.FireLayerColumnDataChanged(Layer.FromObject(dtan), dtan.Columns.Cast<DataColumn>().Skip(start).Select(c => c.ColumnName));
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed: " + ex.Message);
                }
                finally
                {
                    barStsProgress.EditValue = 0;
                    barStsProgress.Visibility = BarItemVisibility.Never;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Writes the whole dialog state under a MatchPoints element: settings as attributes, then
        /// the MatchItem elements, the results table, the result-to-input map and the saved grid
        /// layout. ReadXml finds each part by element name.
        /// </summary>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement(RootElementName);
            xw.WriteAttributeString("radius", NumberFormatter.ToString(Convert.ToDouble(barEditSearchRadius.EditValue)));
            xw.WriteAttributeString("candidates", GetNumCandidates().ToString());
            xw.WriteAttributeString("inputlayer", InputLayer.Key);
            // Both baselayer and shapefile are always written, and only one of them is non-empty.
            if (MatchLayer != null)
            {
                xw.WriteAttributeString("baselayer", MatchLayer.Key);
            } else
            {
                xw.WriteAttributeString("baselayer", "");
            }

            if (MatchShapeFile != null)
            {
                xw.WriteAttributeString("shapefile", MatchShapeFile);
            }
            else
            {
                xw.WriteAttributeString("shapefile", "");
            }

            foreach (MatchItem mi in items)
            {
                mi.WriteXml(xw);
            }


            DataTable dt = gdResults.DataSource as DataTable;
            if (dt != null)
            {
                dt.WriteDataSourceXml(xw, 0, 0, false);
            }

            xw.WriteStartElement("map"); // write the mapping from results to input table
            DataTable dtin = currentInputDataTable;
            // Each result row is stored as the index of its input row in the input table,
            // space-separated and in result-table order. Example: three results from input rows 4,
            // 0 and 7 give "4 0 7 ". The indices stay valid only if the input layer's rows are not
            // reordered or removed before a restore.
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    xw.WriteString(dtin.Rows.IndexOf(inputRowsMap[dr]).ToString());
                    xw.WriteString(" ");
                }
            }
            xw.WriteEndElement();

            // The grid layout is saved as base64 text, together with the focused row handle.
            MemoryStream ms = new MemoryStream();
            gvResults.SaveLayoutToStream(ms);
            xw.WriteStartElement("gvResults");
            xw.WriteAttributeString("current", gvResults.FocusedRowHandle.ToString());
            xw.WriteString(Convert.ToBase64String(ms.ToArray()));
            xw.WriteEndElement();


            xw.WriteEndElement();
        }

        /// <summary>
        /// Restores in dependency order: the layers and the base tab first, so that
        /// GetMatchDataTable reads the right source, then the rules, the saved results table, the
        /// map and the grid layout. Any inconsistency throws SpatialVUException, and the restore
        /// stops part-way.
        /// </summary>
        public void ReadXml(XmlElement elt)
        {
            if (elt.Name != RootElementName)
            {
                throw new SpatialVUException("Expected naode: " + RootElementName);
            }

            // These defaults match the designer's 500 m radius and 30 candidates.
            barEditSearchRadius.EditValue = XmlHelper.AttributeDouble(elt, "radius", 500.0);
            barEditMaxCandidates.EditValue = XmlHelper.AttributeInt(elt, "candidates", 30);

            string inputLayerKey = XmlHelper.Attribute(elt, "inputlayer", null);
            string baseLayerKey = XmlHelper.Attribute(elt, "baselayer", null);
            string shapeFile = XmlHelper.Attribute(elt, "shapefile", null);

            Layer InputLayerb = _Manager.LayerSet.Lookup(inputLayerKey);
            if (InputLayerb == null)
            {
                throw new SpatialVUException("Unable to locate the input layer you were working with. Restore aborted");
            }
            cbLayerToMatchFrom.SelectedLayer = InputLayerb;
            Layer baseLayer = _Manager.LayerSet.Lookup(baseLayerKey);
            // If the base key does not resolve, any shapefile attribute, even an empty one,
            // selects the shapefile tab; only a missing attribute aborts.
            if (baseLayer == null)
            {
                if (shapeFile == null)
                {
                    throw new SpatialVUException("Unable to locate the input layer or shapefile you were working with. Restore aborted");
                }
                else
                {
                    tabUsing.SelectedIndex = 1; // switch to shapefile page
                    txtShapeFile.Text = shapeFile;
                }
            }
            else
            {
                cbUsingBaseLayer.SelectedLayer = baseLayer;
                tabUsing.SelectedIndex = 0;
            }
            // The rules in the file replace the existing rules.
            XmlNodeList mis = elt.SelectNodes(MatchItem.RootElementName);
            items.Clear();
            foreach (XmlElement e in mis)
            {
                MatchItem item = new MatchItem();
                item.ReadXml(e);
                items.Add(item);
            }

            DataTable dt = new DataTable();
            XmlNode table = elt.SelectSingleNode("table");
            dt.ReadDataSourceXml(table);
            // Map text "4 0 7 " parses to {4, 0, 7}; a non-numeric entry throws from int.Parse.
            int[] map = XmlHelper.InnerText(elt, "map", "").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s)).ToArray();

            currentInputDataTable = InputTable();
            DataTable dtin = currentInputDataTable;
            // Exactly one map entry is required per saved result row.
            if (dt.Rows.Count != map.Length)
            {
                throw new SpatialVUException("Internal error: Number result rows does not match the map. Restore aborted");
            }

            currentBaseDataTable = GetMatchDataTable();
            if (currentBaseDataTable == null)
            {
                throw new SpatialVUException("Unable to load base match data. Restore aborted");
            }
            // The index is rebuilt so that Candidates works on restored results without a new
            // match run.
            index = currentBaseDataTable.BuildSpatialIndex(false);
            inputRowsMap.Clear();
            for (int i = 0; i < map.Length; i++)
            {
                int ix = map[i];
                // An index past the end of the current input table means rows were removed since
                // the work was saved.
                if (ix >= dtin.Rows.Count || ix < 0)
                {
                    throw new SpatialVUException("Data has been removed from the input records. Restore aborted");
                }
                // Result row i maps to the input row at the saved index.
                inputRowsMap[dt.Rows[i]] = dtin.Rows[map[i]];
            }
            gdResults.DataSource = dt;
            MemoryStream gridViewState = new MemoryStream(Convert.FromBase64String(XmlHelper.InnerText(elt, "gvResults", "")));
            gridViewState.Position = 0;
            // Restores the saved layout, then focuses and scrolls to the saved row handle, which
            // is -1 when the attribute is absent.
            gvResults.RestoreLayoutFromStream(gridViewState);
            int current = XmlHelper.AttributeInt(elt.SelectSingleNode("gvResults"), "current", -1);
            gvResults.FocusedRowHandle = current;
            gvResults.TopRowIndex = current;

            tabMain.SelectedTabPageIndex = 1; // results page

        }

        private void BarBtnSaveWorkToFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog()
            {
                Title = "Save match work",
                Filter = workFilter,
                DefaultExt = workExt
            };
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    splshMain.ShowWaitForm();
                    splshMain.SetWaitFormDescription("Saving work...");
                    // Disposing the XmlWriter flushes and closes the file.
                    using (XmlWriter xw = XmlWriter.Create(sfd.FileName))
                    {
                        WriteXml(xw);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed: " + ex.Message);
                }
                finally
                {
                    splshMain.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Root element name of saved work files; ReadXml rejects any other root.
        /// </summary>
        const string RootElementName = "MatchPoints";

        const string workFilter = "Work files (*.matchWork)|*.matchWork|All files (*.*)|*.*";
        const string workExt = "matchWork";

        private void BarBtnRestoreWorkFromFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog()
            {
                Title = "Restore match work",
                Filter = workFilter,
                DefaultExt = workExt
            };
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    splshMain.ShowWaitForm();
                    splshMain.SetWaitFormDescription("Restoring...");
                    // The whole file is parsed before ReadXml, so malformed XML fails before any
                    // dialog state changes.
                    doc.Load(ofd.FileName);
                    ReadXml(doc.DocumentElement);
                } catch (Exception ex)
                {
                    MessageBox.Show("Failed: " + ex.Message);
                } finally
                {
                    splshMain.CloseWaitForm();
                }
            }
        }

        private void BarBtnFreezeSort_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to make the current sort order the actual order of the rows",
                "Freeze Sort", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                try
                {
                    splshMain.ShowWaitForm();
                    splshMain.SetWaitFormDescription("Computing...");
                    DataTable dt = gdResults.DataSource as DataTable;
                    if (dt == null)
                    {
                        throw new Exception("No results generated yet");
                    }
                    // Clone copies only the schema. Rows are added again in the order the view
                    // presents them, so the current sort becomes the physical row order.
                    DataTable sortedTable = dt.Clone();
                    Dictionary<DataRow, DataRow> newMap = new Dictionary<DataRow, DataRow>();
                    // RowCount counts only the rows the view lists, so rows hidden by the
                    // auto-filter row are dropped from the new table and from the map.
                    for (int i = 0; i < gvResults.RowCount; i++)
                    {
                        DataRow dr = (gvResults.GetDataRow(i) as DataRow);
                        DataRow newRow = sortedTable.Rows.Add(dr.ItemArray);
                        // inputRowsMap is keyed by DataRow instance, so each new row needs its own
                        // entry; the old map would match none of them.
                        newMap[newRow] = inputRowsMap[dr];

                    }

                    inputRowsMap = newMap;

                    // Sorting is cleared before the new table is assigned, so the grid shows the
                    // frozen order as it stands.
                    gvResults.ClearSorting();
                    gdResults.DataSource = sortedTable;
                    splshMain.CloseWaitForm();

                }
                catch (Exception ex)
                {
                    // The wait form is closed here and again in finally, each time only if it is
                    // visible, so it is closed only once.
                    if (splshMain.IsSplashFormVisible)
                    {
                        splshMain.CloseWaitForm();
                    }
                    MessageBox.Show("Failed: " + ex.Message);
                } finally
                {
                    if (splshMain.IsSplashFormVisible)
                    {
                        splshMain.CloseWaitForm();
                    }
                }
            }
        }

        /// <summary>
        /// Shows word frequencies for the focused rule so the user can tick words to ignore, then
        /// writes the ticked words back as that rule's IgnoreWords.
        /// </summary>
        private void ComputeIgnoreWordsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MatchItem mi = gvColumns.GetFocusedRow() as MatchItem;
            if (mi == null)
            {
                MessageBox.Show("Please select a match");
                return;
            }

            try
            {
                splshMain.ShowWaitForm();
                splshMain.SetWaitFormDescription("Computing...");
                Forms.frmIgnoreWords _form = new Forms.frmIgnoreWords();
                // Reloads both tables into locals, leaving the shared fields the result actions read.
                DataTable baseDt = GetMatchDataTable();
                DataTable inputDt = InputTable();
                // Counting goes ahead with only one of the two tables; only both missing is an
                // error.
                if (inputDt == null && baseDt == null)
                {
                    throw new Exception("No input layer or base data setup");
                }

                Dictionary<string, WordOccurrence> counts = mi.GetCounts(baseDt, inputDt);
                foreach (string s in mi.IgnoreList)
                {
                    if (counts.TryGetValue(s, out WordOccurrence wc))
                    {
                        wc.Used = true;
                    }
                }
                splshMain.CloseWaitForm();

                _form.WordOccurrences = counts.Values;
                if (_form.ShowDialog() == DialogResult.OK)
                {
                    StringBuilder sb = new StringBuilder();
                    // Only words flagged Used are kept, joined with CRLF. GetIgnoreSet splits on
                    // line breaks, so the list reads back as the same words.
                    foreach (WordOccurrence wo in counts.Values)
                    {
                        if (wo.Used)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append("\r\n");
                            }
                            sb.Append(wo.Word);
                        }
                    }
                    mi.IgnoreWords = sb.ToString();
                    // Refreshes the grid so the new IgnoreWords text is displayed.
                    gvColumns.RefreshData();
                }
            } catch (Exception ex)
             {
                if (splshMain.IsSplashFormVisible)
                {
                    splshMain.CloseWaitForm();
                }
                MessageBox.Show("Failed: " + ex.Message);
            } finally
            {
                if (splshMain.IsSplashFormVisible)
                {
                    splshMain.CloseWaitForm();
                }
            }
        }
    }
}
