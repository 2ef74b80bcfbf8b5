/*
 * Finds which row of a region table contains a given geometry and returns values from that row.
 * Setting Table, or changing IndexDepth, rebuilds an octree over the row geometries. Classify and
 * ClassifyMulti look up the rows whose bounds touch the query's bounds and return column values
 * from the first row whose geometry contains it.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace BrireLix.Spatial
{
  public class ContainsClassifier
  {

    private DataTable _Table;
    private Octree<DataRow> _SpatialIndex;

    private int _ClassificationIndex;
    private IList<int> _ClassificationIndices = new int[] {};
    private int _GeometryColumnNumber = -1;
    private int _IndexDepth = 8;

    public ContainsClassifier()
    {

    }

    public DataTable Table
    {
      get { return _Table; }
      set 
      { 
        _Table = value; 
        BuildIndex();
      }
    }

    public int ClassificationIndex { get { return _ClassificationIndex; } set { _ClassificationIndex = value; } }

    public IList<int> ClassificationIndices { get { return _ClassificationIndices; } set { _ClassificationIndices = value; } }

    public int IndexDepth { get { return _IndexDepth; } set { if (_IndexDepth != value){ _IndexDepth = value; BuildIndex();} } }
    /// <summary>
    /// Uses the first column whose type is Geometry or a type derived from it, and throws
    /// SpatialVUException if there is none. The octree spans the union of all row bounds, so
    /// rows added later are not indexed until Table is set again.
    /// </summary>
    private void BuildIndex()
    {

      _GeometryColumnNumber = -1;
      if (_Table == null)
      {
        _SpatialIndex = null;
        return;
      }
      foreach (DataColumn Column in _Table.Columns)
      {
        if (typeof(Geometry).IsAssignableFrom(Column.DataType))
        {
          _GeometryColumnNumber = Column.Ordinal;
          break;
        }
      }

      
      if (_GeometryColumnNumber == -1)
      {
        throw new SpatialVUException("Datatable must have a geometry column in ContainsClassifier");
      }

      BoundingBox AllBounds = BoundingBox.Null;
      foreach (DataRow R in _Table.Rows)
      {
        AllBounds.UnionWithBox((R[_GeometryColumnNumber] as Geometry).Bounds());
      }

      _SpatialIndex = new Octree<DataRow>(AllBounds, IndexDepth);

      foreach (DataRow R in _Table.Rows)
      {
        Geometry g = R[_GeometryColumnNumber] as Geometry;
        _SpatialIndex.Add(g.Bounds(), R);
      }
    
    }

    public object Classify(Geometry geo)
    {


      if (_Table == null)
      {
        return null;
      }

      // A classification column outside the table gives null rather than an exception.
      if ((_ClassificationIndex < 0) || (_ClassificationIndex >= _Table.Columns.Count))
      {
        return null;
      }

      // When several regions contain the geometry, the octree's enumeration order decides which
      // one wins.
      foreach (DataRow R in _SpatialIndex.TouchingBounds(geo.Bounds()))
      {
        if ((R[_GeometryColumnNumber] as Geometry).Contains(geo) == 1)
        {
          return R[_ClassificationIndex];
        }
      }

      return null;

    }

    public object[] ClassifyMulti(Geometry geo)
    {
      if (_Table == null)
      {
        return null;
      }

      // A null index list gives an empty array, while no table or no containing row gives null, so
      // callers can tell these cases apart.
      if (_ClassificationIndices == null)
      {
        return new object[0];
      }

      int i;

      int nCol = _Table.Columns.Count;

      int nGet = _ClassificationIndices.Count;
      foreach (DataRow R in _SpatialIndex.TouchingBounds(geo.Bounds()))
      {
        if ((R[_GeometryColumnNumber] as Geometry).Contains(geo) == 1)
        {

          object[] DArray = new object[nGet];

          for (i = 0; i < nGet; i++)
          {

            int j = _ClassificationIndices[i];

            // An out-of-range index yields a null entry while the other entries are still filled.
            if ((j < 0) || (j >= nCol))
            {
              DArray[i] = null;
            }
            else
            {
              DArray[i] = R[j];
            }

          }
          return DArray;
        }
      }

      return null;

    }

  }

}
