using System;
using System.Collections.Generic;
using System.Xml;
using System.Data;

using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace BrireLix.OfficeTools
{
    public partial class ExcelTools
    {
        static Dictionary<string, string> nameSpaceToPrefix = new Dictionary<string, string>();
        static int nsNumber = 1;

        /// <summary>
        /// Converts the specified range to a data table.  If the first row is the headers
        /// this function will preserve valid header names as data table column names.
        /// </summary>
        public static DataTable RangeToTable(Excel.Range range, bool hasHeaders)
        {
            // A null range gives a null table rather than an empty one, so callers must check for
            // null.
            if (range == null) return null;

            DataTable dt;
            // For a multi-cell range the values array is 1-based, while for a single cell it is a
            // 1x1 array with index 0, so the code below must branch on shape.
            object[,] values = GetRangeValue(range);

            //Read header values into Datatable
            dt = new DataTable();
            // Range.Column is the 1-based sheet column, so i - range.Column + 1 maps back to the
            // 1-based column index of the values array.
            for (int i = range.Column; i < range.Column + range.Columns.Count; ++i) 
            {
                // The default name is the column letter plus the first row number, for example
                // "C5" for a range starting at row 5 in the third column. The caption always keeps
                // this reference, even when a header replaces the column name.
                string defaultColName = ExcelReference.ColRef(i - 1) + range.Row.ToString();
               
                DataColumn dc = dt.Columns.Add();
                dc.Caption = defaultColName;
                if (hasHeaders)
                {
                    // A single-cell range has lower bound 0, so a header row is never read from it
                    // and its column keeps the name DataTable generated.
                    if (values.GetLowerBound(0) >= 1)
                    {
                        string colName = values[1, i - range.Column + 1] as string;
                        // Blank or repeated header text is skipped, and the column keeps its
                        // generated name. Only string headers are used, so a numeric header cell
                        // is ignored.
                        if (!string.IsNullOrWhiteSpace(colName) && !dt.Columns.Contains(colName))
                        {
                            dc.ColumnName = colName;
                        }
                    }
                }
                else
                {
                    dc.ColumnName = defaultColName;
                }
            }


            // The 1x1 case must index [0,0]; the loop below would index from 1 and overflow the
            // array.
            if (values.GetLength(0) == 1 && values.GetLength(1) == 1)
            {
                DataRow dr = dt.NewRow();
                dr[0] = values[0, 0];
                dt.Rows.Add(dr);
            }
            else
            {

                // Rows are counted on the range, not the array, so both must have the same row
                // count. With headers, row 1 holds the captions and is not copied as data.
                for (int r = 1; r <= range.Rows.Count; ++r)
                {
                    if (hasHeaders == false || r != 1)
                    {
                        DataRow dr = dt.NewRow();
                        for (int c = 1; c <= dt.Columns.Count; ++c)
                        {
                            dr[c - 1] = values[r, c];
                        }
                        dt.Rows.Add(dr);
                    }
                }
            }

            return dt;
        }

        public static object[,] GetRangeValue(Excel.Range range)
        {
            object[,] values;

            // Value2 returns a bare value for one cell and an object[,] for several cells, so both
            // shapes are handled here.
            object val = range.Value2;
            values = val as object[,];
            if (values != null)
            {
                //this is (for some reason) 1 based
                int rows = values.GetLength(0);
                int columns = values.GetLength(1);

                for (int r = 1; r <= rows; ++r)
                {
                    for (int c = 1; c <= columns; ++c)
                    {
                        // Empty cells come back as null and are replaced with an empty string, so
                        // no table cell is left null.
                        if (values[r, c] == null)
                        {
                            values[r, c] = string.Empty;
                        }
                    }
                }
            }
            else
            {
                // The single value is wrapped in a 0-based 1x1 array. RangeToTable depends on this
                // lower bound of 0 to tell the two shapes apart.
                values = new Object[1, 1];
                values[0, 0] = val;

                if (values[0, 0] == null)
                {
                    values[0, 0] = string.Empty;
                }
            }

            return values;
        }

        /// <summary>
        /// Writes a <see cref="System.Data.DataTable"/> to a worksheet
        /// </summary>
        /// <param name="sheet">The worksheet to write to</param>
        /// <param name="dt">The data to be written to the worksheet</param>
        /// <param name="showHeaders">Boolead flag to tell the function to write the column 
        /// or property names to the top of the sheet (True) or not to (False).</param>
        /// <param name="startRow">The first row to write the values to. Leave null to fill entire worksheet
        /// including headers</param>
        /// <param name="startCol">The first column to write the values to. Leave null to fill entire worksheet
        /// including headers</param>
        /// <param name="rowIndex">The row in the table that should be written to the top of the </param>
        public static void DisplayTable(Excel.Worksheet sheet, DataTable dt, bool showHeaders,
            int startRow = -1, int startCol = -1, int rowIndex = 0)
        {
            DisplayTableColumns(sheet, dt, null, showHeaders, startRow, startCol, rowIndex);
        }

        public static Excel.Range GetSelectedRange(Excel.Application xlApp)
        {
            Excel.Range range = xlApp.Selection as Excel.Range;
            if (range == null) return null;

            //Any time you want to extract information from a range that
            //could potentially have hidden cells/rows you need to use
            //instead use "visible range" or every hidden row will have
            //null for all the values
            return GetVisibleRange(range);
        }

        public static Excel.Range GetVisibleRange(Excel.Range range)
        {
            int cols = range.Columns.Count;
            int rows = range.Rows.Count;
            Excel.Range x = range;

            // SpecialCells is skipped for a single cell. The inner test is true for any range that
            // reaches it.
            if (!(rows == 1 && cols == 1))  // speed up for single-cell range
                if (rows >= 1 || cols >= 1)
                    x = range.SpecialCells(Excel.XlCellType.xlCellTypeVisible, System.Reflection.Missing.Value);

            return x;
        }

        public static XmlDocument GetCustomXMLDocument(Excel.Workbook wb, string customXMLNamespace)
        {
            // The part is created when the workbook has none for this namespace, so reading can
            // add a part to the workbook.
            Office.CustomXMLPart part = NewOrExistingDocumentPart(wb, customXMLNamespace);

            XmlDocument x;
            x = new XmlDocument();
            // The root element is created without a namespace, so the namespace mapping in
            // AddCustomXmlNodesToDOM starts at its children and attributes.
            x.AppendChild(x.CreateElement(part.DocumentElement.BaseName));
            AddCustomXmlNodesToDOM(part.DocumentElement, x.DocumentElement, customXMLNamespace);

            // Just to be sure all the parent nodes have the child count correct, each node gets reset
            XmlNamespaceManager ns = new XmlNamespaceManager(x.NameTable);
            ns.AddNamespace(Constants.XSLT_NAMESPACE_PREFIX, Constants.XSLT_NAMESPACE);
            XmlNodeList stylesheetNodeList = x.DocumentElement.SelectNodes(@"//xsl:stylesheet", ns);
            if (stylesheetNodeList != null)
            {
                foreach (XmlNode stylesheetNode in stylesheetNodeList)
                {
                    // Setting InnerXml to its own value reparses the stylesheet subtree, so the
                    // copied nodes are rebuilt as parsed XML.
                    stylesheetNode.InnerXml = stylesheetNode.InnerXml;  // this forces all child nodes to update.  fuuun.
                }
            }
            return x;
        }

        private static Office.CustomXMLPart NewOrExistingDocumentPart(Excel.Workbook wb, string customXMLNamespace)
        {
            if (wb.CustomXMLParts.SelectByNamespace(customXMLNamespace).Count > 0)
            {
                // CustomXMLParts collections are 1-based, so [1] is the first matching part.
                return wb.CustomXMLParts.SelectByNamespace(customXMLNamespace)[1];
            }
            else
            {
                XmlDocument newxml = new XmlDocument();
                XmlElement tagNode = newxml.CreateElement("customXmlDocument");
                newxml.AppendChild(tagNode);

                XmlAttribute attr = newxml.CreateAttribute("xmlns");
                tagNode.Attributes.Append(attr);

                newxml.AppendChild(tagNode);

                //WARNING: attribute count MUST be 1
                newxml.ChildNodes[0].Attributes[0].Value = customXMLNamespace;

                // Insert the new part into the package
                return wb.CustomXMLParts.Add(newxml.InnerXml, System.Type.Missing);
            }
        }

        private static string GetNameSpacePrefix(string ns)
        {
            // The map is static and filled only once, so prefixes and the ns counter are shared
            // across all workbooks in the process and are never reset.
            if (nameSpaceToPrefix.Count == 0)  // initial setup
            {
                nameSpaceToPrefix.Add(string.Empty, string.Empty); // need a fake default entry
                nameSpaceToPrefix.Add(Constants.XSLT_NAMESPACE, Constants.XSLT_NAMESPACE_PREFIX);
                // These two entries are keyed by namespace like the XSLT entry, so lookups here are
                // by the namespace constant.
                nameSpaceToPrefix.Add(Constants.K2_WORK_PACKAGE_NAMESPACE, Constants.K2_WORK_PACKAGE_NAMESPACE_PREFIX);
                nameSpaceToPrefix.Add(Constants.K2_INSTANCE_NAMESPACE, Constants.K2_INSTANCE_NAMESPACE_PREFIX);
            }

            string prefix;
            if (!nameSpaceToPrefix.TryGetValue(ns, out prefix))
            {
                // Each unknown namespace gets the next number, for example ns1, then ns2, and
                // later lookups of the same namespace reuse it.
                prefix = "ns" + nsNumber++;

                // add this new namespace to dictionary so that it will work when outputting child nodes.
                nameSpaceToPrefix.Add(ns, prefix);

            }
            return prefix;
        }

        private static void AddCustomXmlNodesToDOM(Office.CustomXMLNode part, XmlNode parent, string customXMLNamespace)
        {
            foreach (Office.CustomXMLNode node in part.Attributes)
            {
                // The workbook's own namespace is removed from the URI, so nodes in it end up with
                // an empty namespace and the empty prefix.
                string ns = node.NamespaceURI.Replace(customXMLNamespace, string.Empty);
                XmlAttribute att = parent.OwnerDocument.CreateAttribute(GetNameSpacePrefix(ns), node.BaseName, ns);
                att.Value = node.NodeValue;
                parent.Attributes.Append(att);
            }
            foreach (Office.CustomXMLNode node in part.ChildNodes)
            {
                // Text nodes are copied as text. Other node kinds that are not elements are
                // skipped.
                if (node.BaseName == "#text")
                {
                    parent.AppendChild(parent.OwnerDocument.CreateTextNode(node.NodeValue));
                }
                else if (node.NodeType == Office.MsoCustomXMLNodeType.msoCustomXMLNodeElement)
                {
                    string ns = node.NamespaceURI.Replace(customXMLNamespace, string.Empty);
                    XmlElement el = parent.OwnerDocument.CreateElement(GetNameSpacePrefix(ns), node.BaseName, ns);
                    parent.AppendChild(el);

                    AddCustomXmlNodesToDOM(node, el, customXMLNamespace);
                }
            }
        }
    }
}
