/*
 * Pairs a geometry with an integer id and a name. Each constructor sets only the values it is
 * given, so id stays -1 and name stays empty otherwise.
 */
using System.IO;

internal sealed class SpatialRecord : BrireLix.Spatial.IBinarySerialize
{
    private BrireLix.Spatial.Geometry geometry;
    private BrireLix.Spatial.Geometry secondGeometry;
    private int id = -1;
    private string name = "";

    /// <summary>
    /// Sets the same values the field initializers already give, which leaves id at -1.
    /// </summary>
    public SpatialRecord()
    {
        geometry = null;
        name = "";
    }

    public SpatialRecord(BrireLix.Spatial.Geometry geometry, string name)
    {
        this.geometry = geometry;
        this.name = name;
    }

    public SpatialRecord(BrireLix.Spatial.Geometry geometry, int id)
    {
        this.geometry = geometry;
        this.id = id;
    }

    public SpatialRecord(BrireLix.Spatial.Geometry geometry, int id, string name)
    {
        this.geometry = geometry;
        this.id = id;
        this.name = name;
    }

    public void Read(BinaryReader reader)
    {
    }

    public void Write(BinaryWriter writer)
    {
    }
}
