/*
 * Reads geometries from LandXML for SQL Server through table-valued functions, taking the XML
 * either as a string or from a file. Both paths end in XmlQuery(string), which builds one LandXML
 * parser and yields a LandXmlGeometryResult for each node that parser.GeometryNodes selects with
 * the filter. SQL Server then calls FillSelectedLandXmlGeometries for each row, which converts the
 * node and evaluates up to four column XPaths through the same parser.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
	public static partial class SqlLandXML
	{
		[SqlFunction(DataAccess = DataAccessKind.None, FillRowMethodName = "FillSelectedLandXmlGeometries", IsDeterministic = true, SystemDataAccess = SystemDataAccessKind.None, TableDefinition = "Geometry ST.GeometryPlus, Type nvarchar(25), col1 nvarchar(255), col2 nvarchar(255), col3 nvarchar(255), col4 nvarchar(255)")]
		public static System.Collections.IEnumerable SelectLandXmlGeometries(SqlString xml,
			string filter, string col1XPath, string col2XPath, string col3XPath, string col4XPath)
		{
			// xml.Value throws for a SQL NULL at call time, because this method is not an
			// iterator; parsing waits until rows are read.
			return XmlQuery(xml.Value, filter, col1XPath, col2XPath, col3XPath, col4XPath);
		}

		[SqlFunction(DataAccess = DataAccessKind.None, FillRowMethodName = "FillSelectedLandXmlGeometries", IsDeterministic = true, SystemDataAccess = SystemDataAccessKind.None, TableDefinition = "Geometry ST.GeometryPlus, type nvarchar(25), col1 nvarchar(255), col2 nvarchar(255), col3 nvarchar(255), col4 nvarchar(255)")]
		public static System.Collections.IEnumerable SelectLandXmlGeometriesFromFile(string fileName,
			string filter, string col1XPath, string col2XPath, string col3XPath, string col4XPath)
		{
			XmlDocument xmlDocument = new XmlDocument();
			// The file is loaded and parsed here; XmlQuery then turns it back into text through
			// OuterXml, and LandXML parses it a second time.
			xmlDocument.Load(fileName);

			return XmlQuery(xmlDocument, filter, col1XPath, col2XPath, col3XPath, col4XPath);
		}
		public static void FillSelectedLandXmlGeometries(object obj, out SqlGeometry geo, out string type, out string col1, out string col2, out string col3, out string col4)
		{
			var p = obj as LandXmlGeometryResult;
			geo = new SqlGeometry(p.Parser.FromLandXmlNode(p.Node));
			type = geo.Tag.ToString(); // The LandXML "Type" is "Boundary" for all sorts surfaces of all names, so we look at the tag instead
			// Each column path is evaluated by the shared parser against this row's node.
			col1 = p.Parser.GetQueryInnerText(p.ColumnPaths[0], p.Node);
			col2 = p.Parser.GetQueryInnerText(p.ColumnPaths[1], p.Node);
			col3 = p.Parser.GetQueryInnerText(p.ColumnPaths[2], p.Node);
			col4 = p.Parser.GetQueryInnerText(p.ColumnPaths[3], p.Node);
		}

		// One row per geometry node that the filter selects, each carrying the parser and the four
		// column XPaths for FillSelectedLandXmlGeometries.
		private static System.Collections.IEnumerable XmlQuery(XmlDocument xmlDocument, string filter, params string[] columnPaths)
		{
			return XmlQuery(xmlDocument.OuterXml, filter, columnPaths);
		}

		/// <summary>
		/// Because this is an iterator, the parser is built only when enumeration starts, and every
		/// row shares that one parser and the one columnPaths array.
		/// </summary>
		private static System.Collections.IEnumerable XmlQuery(string xml, string filter, params string[] columnPaths)
		{
			LandXML parser = new LandXML(xml);
			foreach (XmlNode node in parser.GeometryNodes(filter))
				yield return new LandXmlGeometryResult(node, columnPaths, parser);
		}

		private sealed class LandXmlGeometryResult
		{
			public XmlNode Node;
			public string[] ColumnPaths;
			public LandXML Parser;
			public LandXmlGeometryResult(XmlNode node, string[] columnPaths, LandXML parser)
			{
				Node = node;
				ColumnPaths = columnPaths;
				Parser = parser;
			}
		}

	}
}
