using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml;
using System.Xml.XPath;

using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// A mechanism for using KML spatial type
/// </summary>
public static partial class SqlKml
{
    #region Methods
    /// <summary>
    /// Extracts data from a KML Document
    /// </summary>
    /// <param name="l_objectid">The object name column</param>
    /// <param name="l_levelsystem">The level system column</param>
    /// <param name="l_level">The level column</param>
    /// <param name="l_side">The side column</param>
    /// <param name="kml">The KML document text</param>
    /// <param name="xpath">The query selecting the geometry nodes</param>
    /// <returns>A list of rows</returns>
    public static IEnumerable KmlTVF(
        string l_objectid,
        string l_levelsystem,
        string l_level,
        string l_side,
        SqlChars kml,
        string xpath)
    {
        // The four column names are passed to every row in this fixed order.
        var columns = new string[] { l_objectid, l_levelsystem, l_level, l_side };
        XmlNamespaceManager ns = null;
        // The document is parsed only when enumeration starts, and kml.Buffer is taken up to
        // kml.Length; a null SqlChars throws here.
        foreach (XmlNode node in Kml.GeometryNodes(new string(kml.Buffer, 0, (int)kml.Length), xpath))
        {
            // The namespace manager is built once from the first node's document and shared by all
            // later rows.
            if (ns == null)
                ns = Kml.GetNSManager(node.OwnerDocument);
            yield return new KmlGeometryResult(node, columns, ns);
        }
    }
    #endregion
}
