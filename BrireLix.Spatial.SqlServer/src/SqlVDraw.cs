using System.Collections;
using System.Collections.Generic;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;

namespace BrireLix.Spatial.SqlServer;


/// <summary>
/// A table valued function to extract geometries from a vdraw file
/// </summary>
public static class SqlVDraw
{
    /// <summary>
    /// 
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    [SqlFunction(FillRowMethodName="FillGeometries",TableDefinition="Geometry ST.GeometryPlus, Level nvarchar(255)",IsDeterministic=true,DataAccess=DataAccessKind.None,SystemDataAccess=SystemDataAccessKind.None)]
    public static IEnumerable SelectVdrawGeometries(string fileName)
    {
        // A new reader is made for each call; the file name is passed through as given.
        VDraw	vd=new VDraw();
        return	vd.SearchGeometries(fileName);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="geo"></param>
    /// <param name="layer"></param>
    public static void FillGeometries(object obj,out SqlGeometry geo,out string layer)
    {
        // Each row object is expected to be a geometry whose Tag holds its level name; anything
        // else throws here.
        Geometry g=obj as Geometry;
        // Layer becomes null when the tag is not a string.
        layer=g.Tag as string;
        geo=new SqlGeometry(g);
        // The tag is cleared on the output wrapper because its value has already gone into the
        // Level column.
        geo.Tag=null;
    }
}
