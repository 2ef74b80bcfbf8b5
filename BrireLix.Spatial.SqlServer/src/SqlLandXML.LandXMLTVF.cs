using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Xml;
using System.Xml.XPath;

using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// A mechanism for reading LandXML geometry
/// </summary>
public static partial class SqlLandXML
{
    #region Methods
    /// <summary>
    /// Extracts data from a LandXML file
    /// </summary>
    /// <param name="filename">The filename</param>
    /// <param name="l_objectid">The object name column</param>
    /// <param name="l_levelsystem">The level system column</param>
    /// <param name="l_level">The level column</param>
    /// <param name="l_side">The side column</param>
    /// <param name="xpath">The query selecting the geometry nodes</param>
    /// <returns>A list of rows</returns>
    public static IEnumerable LandXMLTVF(string filename,
        string l_objectid,
        string l_levelsystem,
        string l_level,
        string l_side,
        string xpath)
    {
        // The whole file is read when enumeration starts, not when the method is called, so file
        // errors surface on the first row.
        var text = File.ReadAllText(filename);
        // Column names go to each row in this fixed order: object id, level system, level, side.
        var columns = new string[] { l_objectid, l_levelsystem, l_level, l_side };
        // The parsed document goes to every row so each can resolve against it.
        var xml = new LandXML(text);
        foreach (XmlNode node in xml.GeometryNodes(xpath))
            yield return new LandXmlGeometryResult(node, columns, xml);
    }

    /// <summary>
    /// Extracts data from a LandXML document held in a string
    /// </summary>
    /// <param name="l_objectid">The object name column</param>
    /// <param name="l_levelsystem">The level system column</param>
    /// <param name="l_level">The level column</param>
    /// <param name="l_side">The side column</param>
    /// <param name="stringXml">The input document as a string</param>
    /// <param name="xpath">The query selecting the geometry nodes</param>
    /// <returns>A list of rows</returns>
    public static IEnumerable LandXMLDocument(
        string l_objectid,
        string l_levelsystem,
        string l_level,
        string l_side,
        SqlString stringXml,
        string xpath)
    {
        // Column names go to each row in the same fixed order as the file version.
        var columns = new string[] { l_objectid, l_levelsystem, l_level, l_side };
        // Reading Value on a null SqlString throws, and this happens on the first iteration.
        var xml = new LandXML(stringXml.Value);
        foreach (XmlNode node in xml.GeometryNodes(xpath))
            yield return new LandXmlGeometryResult(node, columns, xml);
    }
    #endregion
}
