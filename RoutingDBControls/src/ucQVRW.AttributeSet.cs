/*
 * Keeps a grid's first column hidden after each data load, forwards four button clicks to
 * parameterless actions, and carries a four-value setting that round-trips through XML.
 * AttributeSet serialises through WriteXml and ToString and restores through LoadFromString and
 * ReadXml, so the element and attribute keys used when writing must match those used when reading.
 * CellTextConverter is a spreadsheet export converter that turns every cell into a result: a
 * configured value for empty cells, marker text for error cells and formatted text for the rest.
 */
using DevExpress.PivotGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.PrimeSpatialRouting;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.RoutingDB.Optimisers;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.RoutingDB.TSP;
using BrireLix.Spatial.VU;
using RoutingDBControls.Routing.Cluster;
using RoutingDBControls.Routing.Constraints;
using RoutingDBControls.Routing.Routes;
using RoutingDBControls.Routing.Route;
using RoutingDBTools;
using RoutingDBTools.LiteDBUtils;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Spreadsheet.Export;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraTreeList;
using FastColoredTextBoxNS;
using BrireLix.RoutingNetwork;
using BrireLix.Spatial.PrimeSpatialDBRead;
using BrireLix.Spatial.RoutingDB.TSPOpt;
using BrireLix.Spatial.RoutingDB.Writer;
using RoutingDBControls.Routing.Optimise;
using RoutingDBControls.Routing.SolnDB;
using RoutingDBControls.Routing.SolnDB.Mapping;
using RoutingDBControls.Routing.SolnDB.QVRW;
using RoutingDBTools.Utils;
using DevExpress.Office.History;
using DevExpress.XtraGrid.Views.BandedGrid;
using BrireLix.Spatial.RoutingDB.Enrichers;
using DevExpress.Spreadsheet;
using DevExpress.XtraSpreadsheet;
using Point = System.Drawing.Point;

namespace RoutingDBControls
{
    public partial class ucQVRW : UserControl, IRoutingControl
    {
        private void OnGridViewDataSourceChanged(object sender, EventArgs e)
        {
            // This runs on every data source change, so the first column is hidden again each time
            // new data is bound; clearing the source leaves the columns untouched.
            if (bkt.DataSource != null)
            {
                // A VisibleIndex of -1 hides the column but keeps it in the Columns collection;
                // this line needs at least one column to exist.
                bkt.Columns[0].VisibleIndex = -1;
            }
        }

        /// <summary>
        /// Each of the four handlers ignores sender and event arguments and calls one parameterless
        /// method, so the action is the same whichever control raised the event.
        /// </summary>
        private void OnActionAClick(object sender, EventArgs e)
        {
            bml();
        }

        private void OnActionBClick(object sender, EventArgs e)
        {
            bmm();
        }

        private void OnActionCClick(object sender, EventArgs e)
        {
            bmn();
        }

        private void OnActionDClick(object sender, EventArgs e)
        {
            bmo();
        }

        public delegate void ShowArcDelegate(Geometry geo);

        /// <summary>
        /// Holds four independent strings, each null until set; each getter and setter share a name
        /// and differ only by the parameter.
        /// </summary>
        private sealed class AttributeSet
        {
            private string valueA;

            private string valueB;

            private string valueC;

            private string valueD;

            public string ValueA()
            {
                return this.valueA;
            }

            public void ValueA(string value)
            {
                this.valueA = value;
            }

            public string ValueB()
            {
                return this.valueB;
            }

            public void ValueB(string value)
            {
                this.valueB = value;
            }

            public string ValueC()
            {
                return this.valueC;
            }

            public void ValueC(string value)
            {
                this.valueC = value;
            }

            public string ValueD()
            {
                return this.valueD;
            }

            public void ValueD(string value)
            {
                this.valueD = value;
            }

            public bool IsComplete()
            {
                // All four values must contain a non-whitespace character: a ValueC of "  " or
                // null makes the set incomplete even when the other three are filled.
                return !string.IsNullOrWhiteSpace(this.ValueD()) && !string.IsNullOrWhiteSpace(this.ValueA()) && !string.IsNullOrWhiteSpace(this.ValueB()) && !string.IsNullOrWhiteSpace(this.ValueC());
            }

            /// <summary>
            /// Writes one element with four attributes; a null value is written as an empty string,
            /// so all four attributes are always present.
            /// </summary>
            public void WriteXml(XmlWriter writer)
            {
                writer.WriteStartElement(t.gf(1463225450));
                writer.WriteAttributeString(t.gf(1463225412), this.ValueA() ?? string.Empty);
                writer.WriteAttributeString(t.gf(1463225265), this.ValueB() ?? string.Empty);
                writer.WriteAttributeString(t.gf(1463225250), this.ValueC() ?? string.Empty);
                writer.WriteAttributeString(t.gf(1463225241), this.ValueD() ?? string.Empty);
                writer.WriteEndElement();
            }

            public void ReadXml(XmlElement element)
            {
                // The element name is checked against the same key WriteXml uses for its start
                // element, so only output of WriteXml, or XML of the same shape, is accepted.
                if (element.Name != t.gf(1463225450))
                {
                    throw new SpatialVUException(t.gf(1463225224));
                }
                this.ValueA(XmlHelper.Attribute(element, t.gf(1463225412), null));
                this.ValueB(XmlHelper.Attribute(element, t.gf(1463225265), null));
                this.ValueC(XmlHelper.Attribute(element, t.gf(1463225250), null));
                this.ValueD(XmlHelper.Attribute(element, t.gf(1463225241), null));
            }

            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();
                // The writer is disposed before the builder is read so buffered output is flushed.
                // The default settings also emit an XML declaration ahead of the element.
                using (XmlWriter writer = XmlWriter.Create(builder))
                {
                    this.WriteXml(writer);
                }
                return builder.ToString();
            }

            /// <summary>
            /// This is the inverse of ToString. LoadXml throws on malformed text, and the root
            /// element must pass the name check in ReadXml.
            /// </summary>
            public void LoadFromString(string xml)
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(xml);
                this.ReadXml(document.DocumentElement);
            }
        }

        /// <summary>
        /// Converts spreadsheet cells for export to data columns, always returning Success and
        /// never consulting the target column type.
        /// </summary>
        private sealed class CellTextConverter : ICellValueToColumnTypeConverter
        {
            private bool skipErrorValues;

            private DevExpress.Spreadsheet.CellValue emptyCellValue;

            public bool SkipErrorValues
            {
                get
                {
                    return this.skipErrorValues;
                }
                set
                {
                    this.skipErrorValues = value;
                }
            }

            public DevExpress.Spreadsheet.CellValue EmptyCellValue
            {
                get
                {
                    return this.emptyCellValue;
                }
                set
                {
                    this.emptyCellValue = value;
                }
            }

            public ConversionResult Convert(DevExpress.Spreadsheet.Cell readOnlyCell, DevExpress.Spreadsheet.CellValue cell, Type dataColumnType, out object result)
            {
                // The result starts as DBNull and every branch below replaces it.
                result = DBNull.Value;
                ConversionResult conversion = ConversionResult.Success;
                if (cell.IsEmpty)
                {
                    // An empty cell yields whatever EmptyCellValue currently holds, with no
                    // further formatting.
                    result = this.EmptyCellValue;
                    return conversion;
                }
                if (cell.IsError)
                {
                    // Error cells are tested only after empty cells and get a fixed marker text
                    // instead of their error value.
                    result = t.gf(1463225285);
                    return ConversionResult.Success;
                }
                // Every other cell is rendered as text by formatting its DateTimeValue with a
                // format string.
                result = string.Format(t.gf(1463225295), cell.DateTimeValue);
                return conversion;
            }
        }
    }
}
