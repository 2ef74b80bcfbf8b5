/*
 * Reads and writes CAD drawings through DGN and DWG access objects, one element at a time. Open
 * loads the level or layer table and starts iteration, then each Read fills the same element
 * object and returns it. Create starts an empty drawing, Write adds the current Element, and
 * SaveAs, SaveDWG or SaveDXF store it. RecordNumber counts elements read or written since the last
 * Open or Create and is -1 before either. For DGN, Read also names each element's level and sets
 * its render colours and widths from the element or its level.
 */
namespace BrireLix.Spatial.VU
{
  using System;
  using System.Collections.Generic;
  using System.Drawing.Imaging;

  public class DGNFileAccessor : IDisposable
  {
    private SpatialVUDGN.DGNAccess dgn;
    private Dictionary<int, SpatialVUDGN.DGNLevel> levels;
    private int recordNumber = -1;
    /// <summary>
    /// This one instance is refilled by every Read and sent by Write, so a caller must copy what it
    /// needs before the next Read.
    /// </summary>
    private SpatialVUDGN.DGNElement element = new SpatialVUDGN.DGNElement();

    public DGNFileAccessor()
    {

    }

    public SpatialVUDGN.DGNElement Element { get => element; set => element = value; }

    public int RecordNumber { get => recordNumber; }

    public Dictionary<int, SpatialVUDGN.DGNLevel> Levels { get => levels; set => levels = value; }

    public RenderAttributes DefaultRenderAttributes
    {
      get
      {
        return dgn.DefaultRenderAttributes;
      }
      set
      {
        dgn.DefaultRenderAttributes = value;
      }
    }


    public void Open(string path)
      {
      // Any open file is closed first, so one accessor holds at most one drawing.
      Close();
      dgn = new SpatialVUDGN.DGNAccess();
      dgn.OpenDesignFile(path);
      dgn.OpenCurrentModel(false);
      // The level table is loaded before iteration starts because Read and the attribute step look
      // up each element's level in it.
      levels = dgn.GetLevelTable();
      dgn.StartElementIteration();
      recordNumber = 0;
    }

    public void Close()
    {
      if (dgn != null)
      {
        dgn.CloseDesignFile();
        dgn = null;
      }
    }

    public SpatialVUDGN.DGNElement Read()
    {
      if (dgn == null)
      {
        return null;
      }

      if (!dgn.NextElement(element))
      {
        return null;
      }

      if (levels.ContainsKey(element.LevelNumber))
      {
        element.Level = levels[element.LevelNumber].Name;
      }
      else
      {
        // Levels not in the table get a generated name, so level 7 becomes %level_7.
        element.Level = "%level_" + element.LevelNumber.ToString();
      }

      Fix(this.levels, element);

      recordNumber++;

      return element;
    }

    /// <summary>
    /// Polygons get two attribute sets: the fill colour as source attributes, and a border colour
    /// and width as border attributes. Other geometries get one set with line colour and width.
    /// </summary>
    private static void Fix(Dictionary<int, SpatialVUDGN.DGNLevel> levels, SpatialVUDGN.DGNElement element)
    {
      RenderAttributes attr;
      if (
        element.Geometry.GeometryCode == GeometryTypeCode.POLYGON ||
        element.Geometry.GeometryCode == GeometryTypeCode.POLYGON_Z ||
        element.Geometry.GeometryCode == GeometryTypeCode.MULTIPOLYGON ||
        element.Geometry.GeometryCode == GeometryTypeCode.MULTIPOLYGON_Z
        )
      {
        attr = new RenderAttributes();
        attr.Colour = element.FillColor.SVUColor();
        element.Geometry.SourceRenderAttributes = attr;

        attr = new RenderAttributes();
        // ByLayer colour comes from the element's level; when the level is not in the table the
        // colour stays at the RenderAttributes default.
        if (element.ColorMethod == SpatialVUDGN.DGNColorMethod.ByLayer)
        {
          if (levels.ContainsKey(element.LevelNumber))
          {
            var col = levels[element.LevelNumber].Color;
            attr.Colour = col.SVUColor();
          }
        }
        else
        {
          attr.Colour = element.Color.SVUColor();
        }

        attr.Width = (float)element.LineWeight;
        // A negative weight means the level's weight is used, so -1 on a level with weight 2 gives
        // 2; with no such level the negative value stays.
        if (attr.Width < 0 && levels.ContainsKey(element.LevelNumber))
        {
          SpatialVUDGN.DGNLevel lev = levels[element.LevelNumber];
          attr.Width = (float)lev.LineWeight;
        }
        // Polygon borders of zero width become 1; the non-polygon branch has no such rule.
        if (attr.Width == 0)
        {
          attr.Width = 1;
        }

        element.Geometry.SourceBorderRenderAttributes = attr;
      }
      else
      {
        attr = new RenderAttributes();
        if (element.ColorMethod == SpatialVUDGN.DGNColorMethod.ByLayer)
        {
          if (levels.ContainsKey(element.LevelNumber))
          {
            var col = levels[element.LevelNumber].Color;
            attr.Colour = col.SVUColor();
          }
        }
        else
        {
          attr.Colour = element.Color.SVUColor();
        }

        attr.Width = (float)element.LineWeight;
        if (attr.Width < 0 && levels.ContainsKey(element.LevelNumber))
        {
          SpatialVUDGN.DGNLevel lev = levels[element.LevelNumber];
          attr.Width = (float)lev.LineWeight;
        }

        element.Geometry.SourceRenderAttributes = attr;
      }
    }

    /////////////////// Write /////////////////////////

    public void Create()
    {
      // Starts a new empty drawing after closing any file; Element then receives each new
      // element's data before Write.
      Close();
      dgn = new SpatialVUDGN.DGNAccess();
      dgn.CreateDesignFile();
      dgn.OpenCurrentModel(true);
      dgn.InitializeModel();
      recordNumber = 0;
    }

    public void SaveAs(string path)
    {
      if (dgn == null)
      {
        throw new SpatialVUException("No DGN file is currently open");
      }

      // Throws when neither Open nor Create has run, or after Close.
      dgn.SaveDesignFile(path);
    }

    public void Write()
    {
      // Adds Element as it stands, so its fields must be set before each call.
      dgn.AddElement(element);
      recordNumber++;
    }

    /// <summary>
    /// Disposing closes the file, so a using block releases it.
    /// </summary>
    public void Dispose()
    {
      Close();
    }
  }


  /////////////////// DWG Files /////////////////////////

  public class DWGFileAccessor : IDisposable
  {
    private SpatialVUDWG.DWGAccess dwg;
    private List<SpatialVUDWG.DWGLevel> layers;
    private int recordNumber = -1;
    private SpatialVUDWG.DWGElement element = new SpatialVUDWG.DWGElement();

    public DWGFileAccessor()
    {

    }

    public SpatialVUDWG.DWGElement Element { get => element; set => element = value; }

    public int RecordNumber { get => recordNumber; }

    public List<SpatialVUDWG.DWGLevel> Layers { get => layers; set => layers = value; }

    public void Open(string path)
    {
      Close();
      dwg = new SpatialVUDWG.DWGAccess();
      dwg.OpenDWGFile(path);
      layers = dwg.GetLevelTable();
      dwg.StartElementIteration();
      recordNumber = 0;
    }

    public void Close()
    {
      if (dwg != null)
      {
        dwg.CloseDWGFile();
        dwg = null;
      }
    }

    public SpatialVUDWG.DWGElement Read()
    {
      if (dwg == null)
      {
        return null;
      }

      if (!dwg.NextElement(element))
      {
        return null;
      }

      // Unlike the DGN reader, no level names or render attributes are filled in here.
      recordNumber++;

      return element;
    }

    /// <summary>
    /// Defaults to use when a color cannot be sourced from the DWG style
    /// </summary>
    public RenderAttributes DefaultRenderAttributes
    {
      get
      {
        return dwg.DefaultRenderAttributes;
      }
      set
      {
        dwg.DefaultRenderAttributes = value;
      }
    }

    /// <summary>
    /// Functions to write DWG/DXF format
    /// </summary>
    public void Create()
    {
      Close();
      dwg = new SpatialVUDWG.DWGAccess();
      // SaveDWG and SaveDXF both store this same created drawing.
      dwg.CreateDWGFile();
      dwg.InitializeDWG();
      recordNumber = 0;
    }

    public void SaveDWG(string path)
    {
      if (dwg == null)
      {
        throw new SpatialVUException("No DWG file is currently open");
      }

      dwg.SaveDwgFile(path);
    }

    public void SaveDXF(string path)
    {
      if (dwg == null)
      {
        throw new SpatialVUException("No DWG file is currently open");
      }

      dwg.SaveDxfFile(path);
    }

    public void Write()
    {
      dwg.AddElement(element);
      recordNumber++;
    }

    public void Dispose()
    {
      Close();
    }
  }
}
