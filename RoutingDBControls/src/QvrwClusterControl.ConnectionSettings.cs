/*
 * Handles the control's grid and step-button events, and defines two nested helpers: connection
 * settings stored as one XML element, and a converter for spreadsheet cells exported to data
 * columns. Each step button calls one map action on the selected points. ConnectionSettings writes
 * its four values as attributes of a single element and reads them back from an element of the
 * same name; ToString and ReadXmlString wrap this for strings. The converter maps empty cells to a
 * configurable value, error cells to fixed text and other cells to formatted date-time text.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Spreadsheet;
using DevExpress.Spreadsheet.Export;
using BrireLix.Spatial;
using BrireLix.Spatial.RoutingDB;

namespace RoutingDBControls
{
	public partial class QvrwClusterControl : UserControl, IRoutingControl
	{
		public delegate void ShowArcDelegate(Geometry geo);

		private void OnGridDataSourceChanged(object sender, EventArgs e)
		{
			// Skipped while nothing is bound, so column 0 is only touched once a source is set;
			// VisibleIndex -1 hides that column from view.
			if (null != gridView.DataSource)
			{
				gridView.Columns[0].VisibleIndex = -1;
			}
		}

		private void OnStepOneClick(object sender, EventArgs e)
		{
			ZoomToSelectedPoint();
		}

		private void OnStepTwoClick(object sender, EventArgs e)
		{
			CenterOnSelectedPoint();
		}

		private void OnStepThreeClick(object sender, EventArgs e)
		{
			HighlightSelectedPoints();
		}

		private void OnStepFourClick(object sender, EventArgs e)
		{
			UnhighlightSelectedPoints();
		}

		private sealed class ConnectionSettings
		{
			private string name;

			private string server;

			private string database;

			private string username;

			public string Name
			{
				get
				{
					return name;
				}
				set
				{
					name = value;
				}
			}

			public string Server
			{
				get
				{
					return server;
				}
				set
				{
					server = value;
				}
			}

			public string Database
			{
				get
				{
					return database;
				}
				set
				{
					database = value;
				}
			}

			public string Username
			{
				get
				{
					return username;
				}
				set
				{
					username = value;
				}
			}

			/// <summary>
			/// Null, empty or whitespace-only text in any one of the four values makes the settings
			/// invalid.
			/// </summary>
			public bool IsValid()
			{
				return !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Name) && !string.IsNullOrWhiteSpace(Server) && !string.IsNullOrWhiteSpace(Database);
			}

			public void WriteXml(XmlWriter writer)
			{
				// Null values are written as empty attributes, so the element always carries all
				// four attributes.
				writer.WriteStartElement(StringTable.gf(-1931729079));
				writer.WriteAttributeString(StringTable.gf(-1931729049), Name ?? string.Empty);
				writer.WriteAttributeString(StringTable.gf(-1931730798), Server ?? string.Empty);
				writer.WriteAttributeString(StringTable.gf(-1931730815), Database ?? string.Empty);
				writer.WriteAttributeString(StringTable.gf(-1931730758), Username ?? string.Empty);
				writer.WriteEndElement();
			}

			public void ReadXml(XmlElement element)
			{
				// The element name must match the one WriteXml writes; otherwise this throws
				// before any property is changed.
				if (element.Name != StringTable.gf(-1931729079))
				{
					throw new SpatialVUException(StringTable.gf(-1931730773));
				}
				Name = XmlHelper.Attribute(element, StringTable.gf(-1931729049), null);
				Server = XmlHelper.Attribute(element, StringTable.gf(-1931730798), null);
				Database = XmlHelper.Attribute(element, StringTable.gf(-1931730815), null);
				Username = XmlHelper.Attribute(element, StringTable.gf(-1931730758), null);
			}

			public override string ToString()
			{
				StringBuilder builder = new StringBuilder();
				// Disposing the writer flushes its buffered output into the builder before the
				// builder is read.
				using (XmlWriter writer = XmlWriter.Create(builder))
				{
					WriteXml(writer);
				}
				return builder.ToString();
			}

			public void ReadXmlString(string xml)
			{
				XmlDocument document = new XmlDocument();
				// With no resolver, external resources referenced by the XML are not fetched while
				// loading.
				document.XmlResolver = null;
				document.LoadXml(xml);
				ReadXml(document.DocumentElement);
			}
		}

		private sealed class CellValueConverter : ICellValueToColumnTypeConverter
		{
			private bool skipEmpty;

			private CellValue emptyCellValue;

			public bool SkipEmpty
			{
				get
				{
					return skipEmpty;
				}
				set
				{
					skipEmpty = value;
				}
			}

			public CellValue EmptyCellValue
			{
				get
				{
					return emptyCellValue;
				}
				set
				{
					emptyCellValue = value;
				}
			}

			public ConversionResult Convert(Cell readOnlyCell, CellValue cellValue, Type dataColumnType, out object result)
			{
				// Placeholder only; every path below overwrites it.
				result = DBNull.Value;
				ConversionResult conversion = ConversionResult.Success;
				if (cellValue.IsEmpty)
				{
					// Returned as stored, without checking SkipEmpty.
					result = EmptyCellValue;
					return conversion;
				}
				if (cellValue.IsError)
				{
					// Error cells still report Success, so the export continues with fixed text
					// instead of failing.
					result = StringTable.gf(-1931730714);
					return ConversionResult.Success;
				}
				// Every other cell is read through DateTimeValue and formatted with a format
				// string from the table.
				result = string.Format(StringTable.gf(-1931730708), cellValue.DateTimeValue);
				return conversion;
			}
		}
	}
}
