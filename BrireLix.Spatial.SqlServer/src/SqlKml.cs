/*
 * Reads geometries from KML text for SQL Server, either as one geometry from a fragment or as a
 * table with one row per node that an XPath filter selects. The table function yields a
 * KmlGeometryResult for each node. SQL Server passes each one to FillSelectedKmlGeometries, which
 * builds the geometry and evaluates up to four column XPaths against the node.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
	public static partial class SqlKml
	{
		/// <summary>
		/// LoadXml throws on malformed text; otherwise the root element is converted by
		/// Kml.FromKmlNode.
		/// </summary>
		[SqlMethod(IsDeterministic = true)]
		public static Geometry FromKmlFragment(String kml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(kml);
			return Kml.FromKmlNode(doc.DocumentElement);
		}

		[SqlFunction(DataAccess = DataAccessKind.None, FillRowMethodName = "FillSelectedKmlGeometries", IsDeterministic = true, SystemDataAccess = SystemDataAccessKind.None, TableDefinition = "Geometry ST.GeometryPlus, col1 nvarchar(255), col2 nvarchar(255), col3 nvarchar(255), col4 nvarchar(255)")]
		public static System.Collections.IEnumerable SelectKmlGeometries(SqlChars kml,
			string filter, string col1XPath, string col2XPath, string col3XPath, string col4XPath)
		{
			// As an iterator, the method parses the text only when SQL Server starts reading rows,
			// so parse errors surface then.
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(new string(kml.Value));
			XmlNamespaceManager nsMgr = new XmlNamespaceManager(doc.NameTable);
			// XPath matches unprefixed names only outside any namespace, so the filter and column
			// paths must use the kml prefix bound here to the root's namespace, for example
			// //kml:Placemark with kml:name.
			nsMgr.AddNamespace("kml", doc.DocumentElement.NamespaceURI);
			string[] columnPaths = new string[] { col1XPath, col2XPath, col3XPath, col4XPath };
			foreach (XmlNode node in doc.SelectNodes(filter, nsMgr))
			{
				yield return new KmlGeometryResult(node, columnPaths, nsMgr);
			}
		}
		public static void FillSelectedKmlGeometries(object obj, out SqlGeometry geo, out string col1, out string col2, out string col3, out string col4)
		{
			var p = obj as KmlGeometryResult;
			geo = new SqlGeometry(Kml.FromKmlNode(p.Node));
			col1 = SelectInnerText(p.ColumnPaths[0], p.Namespaces, p.Node);
			col2 = SelectInnerText(p.ColumnPaths[1], p.Namespaces, p.Node);
			col3 = SelectInnerText(p.ColumnPaths[2], p.Namespaces, p.Node);
			col4 = SelectInnerText(p.ColumnPaths[3], p.Namespaces, p.Node);
		}
		/// <summary>
		/// A null or empty path, or one that matches nothing, yields null, which becomes SQL NULL
		/// in the column.
		/// </summary>
		private static string SelectInnerText(string xPath, XmlNamespaceManager nsMgr, XmlNode node)
		{
			if (string.IsNullOrEmpty(xPath))
				return null;
			XmlNode found = node.SelectSingleNode(xPath, nsMgr);
			return found != null ? found.InnerText : null;
		}
		/// <summary>
		/// All rows share the same columnPaths array and namespace manager; only the node differs.
		/// </summary>
		private sealed class KmlGeometryResult
		{
			public XmlNode Node;
			public string[] ColumnPaths;
			public XmlNamespaceManager Namespaces;
			public KmlGeometryResult(XmlNode node, string[] columnPaths, XmlNamespaceManager namespaces)
			{
				Node = node;
				ColumnPaths = columnPaths;
				Namespaces = namespaces;
			}
		}
	}
}
