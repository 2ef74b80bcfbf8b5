#region using

using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Data;
using System.IO;


#endregion

namespace BrireLix.Spatial.SqlServer {
    /// <summary>
    ///     ReverseGeocoder summary
    /// </summary>
    public class ReverseGeocoder {
        #region Public Classes

        /// <summary>
        ///     LocationItem contains geometry, table row and other attributes
        ///     of a reverse geocoding result
        /// </summary>
        public class LocationItem : IComparable<LocationItem> {
            #region Instance Fields

            private Geometry _Geometry;
            private double _Distance;
            private DataRow _DataRow;

            #endregion

            #region Constructors

            /// <summary>
            ///     Minimal constructor
            /// </summary>
            public LocationItem() {
            }

            #endregion

            #region Public Properties

            /// <summary>
            ///     Gets the Geometry property
            /// </summary>
            public Geometry Geometry => _Geometry;

            internal void SetGeometry(Geometry geo) {
                _Geometry = geo;
            }

            /// <summary>
            ///     Gets the Distance property
            /// </summary>
            public double Distance => _Distance;

            internal void SetDistance(double d) {
                _Distance = d;
            }

            /// <summary>
            ///     Gets the ID property - the ID from the source 
            /// </summary>
            public long ID {
                get {
                    // The tag is set by the loaders: the record index for shapefiles, the ID
                    // column value for the database loader. Tags that are missing or not
                    // convertible give -1.
                    if (_Geometry.Tag == null) {
                        return -1;
                    }

                    try {
                        return Convert.ToInt64(_Geometry.Tag);
                    } catch (Exception) {
                        return -1;
                    }
                }
            }

            /// <summary>
            ///     Gets the DataRow property
            /// </summary>
            public DataRow DataRow => _DataRow;

            internal void SetDataRow(DataRow dr) {
                _DataRow = dr;
            }

            /// <summary>
            ///     Gets the StringRepresentation property
            /// </summary>
            public string StringRepresentation {
                get {
                    StringBuilder sb = new StringBuilder();
                    if (_DataRow == null) {
                        // Items from the database loader and from the base index never get a data
                        // row, so they show this text.
                        sb.Append("No Data"); // If index - no data row, no attributes
                    } else {
                        int n = _DataRow.Table.Columns.Count;
                        for (int i = 0; i < n; i++) {
                            if (i > 0) {
                                sb.Append(", ");
                            }

                            sb.Append(_DataRow.Table.Columns[i].ColumnName);
                            sb.Append(": ");
                            if (_DataRow.IsNull(i)) {
                                sb.Append("null");
                            } else {
                                sb.Append(_DataRow[i].ToString());
                            }
                        }
                    }

                    return sb.ToString();
                }
            }

            #endregion

            #region Implementation of IComparable

            /// <summary>
            /// Orders by distance ascending for List.Sort; differences too small to change the sign
            /// compare as equal.
            /// </summary>
            public int CompareTo(LocationItem other) {
                return Math.Sign(_Distance - other._Distance);
            }

            #endregion
        }

        /// <summary>
        ///     ShapeFileReverseGeocoder reverse geocoder backed by a dbase shapefile
        ///     with associated dbf file
        /// </summary>
        public class ShapeFileReverseGeocoder : IReverseGeocoder {
            #region instance fields

            private BoundingBox _Bounds;
            /// <summary>
            /// A tolerance of 0 skips thinning during Load.
            /// </summary>
            private double _FilterTolerance = 0.3;
            private string _FileName;
            private int _Nx = 1024;
            private int _Ny = 1024;
            private ReverseGeocoder _ReverseGeoCoder;
            private DBaseFile _DbFile;
            private DataTable _Schema;
            private LoadProgressDelegate _LoadProgress;

            #endregion

            #region Constructors and Destructor

            /// <summary>
            ///     Default constructor
            /// </summary>
            public ShapeFileReverseGeocoder() {
            }

            #endregion

            #region public Properties

            /// <summary>
            ///     Gets the overall spatial bounds of the reverse geocoder
            /// </summary>
            public BoundingBox Bounds => _Bounds;

            /// <summary>
            ///     Gets/Sets the File property - the shape file name
            /// </summary>
            public string FileName {
                get => _FileName;
                set => _FileName = value;
            }

            /// <summary>
            ///     Gets/Sets the FilterTolerance property - passed to geometry
            ///     Thin during Loading
            /// </summary>
            public double FilterTolerance {
                get => _FilterTolerance;
                set => _FilterTolerance = value;
            }

            /// <summary>
            ///     Gets/Sets the Nx property - the Nx dimension
            /// </summary>
            public int Nx {
                get => _Nx;
                set => _Nx = value;
            }

            /// <summary>
            ///     Gets/Sets the Ny property - the Ny dimension
            /// </summary>
            public int Ny {
                get => _Ny;
                set => _Ny = value;
            }

            /// <summary>
            ///     Gets the ReverseGeoCoder property
            /// </summary>
            public ReverseGeocoder ReverseGeoCoder => _ReverseGeoCoder;

            #endregion

            #region Implementation of IReverseGeocoder

            /// <summary>
            ///     Load the reverse geocoder
            /// </summary>
            public void Load() {
                // The shapefile and attribute table are found from FileName alone, whatever
                // extension it has.
                string shpFileName = Path.ChangeExtension(_FileName, ".shp");
                string dbfFileName = Path.ChangeExtension(_FileName, ".dbf");

                ShapeFile shp = new ShapeFile();
                // Reloading closes the previous attribute file; it stays open after Load for
                // GetRowData lookups.
                if (_DbFile != null) {
                    _DbFile.Close();
                }

                _DbFile = new DBaseFile();
                try {
                    _DbFile.OpenRead(dbfFileName);
                    _Schema = new DataTable();
                    _DbFile.AddColumns(_Schema);
                    shp.OpenRead(shpFileName, 32000);
                    _Bounds = shp.Bounds;
                    // The index grid covers the shapefile's own bounds, split into Nx by Ny cells.
                    _ReverseGeoCoder = new ReverseGeocoder(shp.Bounds, _Nx, _Ny);
                    int n = 0;
                    Geometry geo;
                    while ((geo = shp.ReadNext()) != null) {
                        if (_FilterTolerance != 0) {
                            geo = geo.Thin(_FilterTolerance);
                        }

                        // set geom attribute to ID
                        geo.Tag = n;
                        _ReverseGeoCoder.Add(geo);
                        n++;
                        // Progress fires every 100 shapes and once more at the end with the final
                        // count, even when it is 0.
                        if ((n % 100 == 0) && (_LoadProgress != null)) {
                            _LoadProgress(n);
                        }
                    }

                    if (_LoadProgress != null) {
                        _LoadProgress(n);
                    }
                } finally {
                    shp.Close();
                }
            }

            /// <summary>
            ///     Count of indexed objects
            /// </summary>
            public int Count => _ReverseGeoCoder.Count;

            /// <summary>
            ///     Find closest location item to a point within radius
            /// </summary>
            /// <param name="pt">Reference point</param>
            /// <param name="radius">Radius </param>
            /// <returns>Nearest location item</returns>
            public ReverseGeocoder.LocationItem FindClosest(SPoint2D pt, double radius) {
                LocationItem result = _ReverseGeoCoder.FindClosest(pt, radius);
                GetRowData(result);
                return result;
            }

            private void GetRowData(ReverseGeocoder.LocationItem lc) {
                if (lc == null) {
                    return;
                }

                long id = lc.ID;
                if (id >= 0) {
                    // Moves the attribute file's current record; concurrent lookups on one
                    // instance share this position.
                    _DbFile.RecordNumber = (int)id;
                    // The row is created from the schema but not added to the table.
                    DataRow dr = _Schema.NewRow();
                    dr.ItemArray = _DbFile.GetValues();
                    lc.SetDataRow(dr);
                }
            }

            /// <summary>
            ///     Find first location item containing a point
            /// </summary>
            /// <param name="pt">Reference point</param>
            /// <returns>Containing location or null</returns>
            public ReverseGeocoder.LocationItem FindFirstContaining(SPoint2D pt) {
                LocationItem result = _ReverseGeoCoder.FindFirstContaining(pt);
                GetRowData(result);
                return result;
            }

            /// <summary>
            ///     Find closest location item to a point within radius
            /// </summary>
            /// <param name="pt">Reference point</param>
            /// <param name="radius">Radius (maximum)</param>
            /// <returns>List of location items</returns>
            public IList<ReverseGeocoder.LocationItem> FindClosestList(SPoint2D pt, double radius) {
                IList<LocationItem> result = _ReverseGeoCoder.FindClosestList(pt, radius);
                foreach (LocationItem lc in result) {
                    GetRowData(lc);
                }

                return result;
            }

            /// <summary>
            ///     Find all locations containing point
            /// </summary>
            /// <param name="pt">Search point</param>
            /// <returns>List of containing location items</returns>
            public IList<ReverseGeocoder.LocationItem> FindContaining(SPoint2D pt) {
                IList<LocationItem> result = _ReverseGeoCoder.FindContaining(pt);

                foreach (LocationItem lc in result) {
                    GetRowData(lc);
                }

                return result;
            }

            /// <summary>
            ///     Occurs from time to time during a lengthy load
            ///     so that you can update a progress bar
            /// </summary>
            public event LoadProgressDelegate LoadProgress {
                // Lock-free add: retries the combine until no other thread changed the delegate
                // between read and swap.
                add {
                    LoadProgressDelegate initialValue;
                    LoadProgressDelegate newValue;
                    do {
                        initialValue = _LoadProgress;
                        LoadProgressDelegate combinedValue = (LoadProgressDelegate)Delegate.Combine(initialValue, value);
                        newValue =
                            Interlocked.CompareExchange(ref _LoadProgress, combinedValue,
                                initialValue);
                    } while (newValue != initialValue);
                }
                // Same retry loop as add, using Delegate.Remove.
                remove {
                    LoadProgressDelegate initialValue;
                    LoadProgressDelegate newValue;
                    do {
                        initialValue = _LoadProgress;
                        LoadProgressDelegate combinedValue = (LoadProgressDelegate)Delegate.Remove(initialValue, value);
                        newValue = Interlocked.CompareExchange(ref _LoadProgress, combinedValue,
                            initialValue);
                    } while (newValue != initialValue);
                }
            }

            #endregion
        }

        public class WKBDatabaseReverseGeocoder : IReverseGeocoder {
            #region Instance Fields

            private string _GeometryField = "geometry";
            private string _IDField = "ID";
            private ReverseGeocoder _ReverseGeocoder;
            private string _TableName = "ROADS_SUBURBS";
            private int _Nx = 1024;
            private int _Ny = 1024;
            private IDbConnection _Connection;
            /// <summary>
            /// Used as the index extent; Geometry outside it is still added but the grid only
            /// covers this box, so set Bounds before Load for other regions.
            /// </summary>
            private BoundingBox _Bounds = new BoundingBox(new SPoint3D(-18, -35, 0), new SPoint3D(58, 38, 0));
            private LoadProgressDelegate _LoadProgress;

            #endregion

            #region Constructors

            /// <summary>
            /// Default constructor
            /// </summary>
            public WKBDatabaseReverseGeocoder() {
            }

            #endregion

            #region Public Properties

            /// <summary>
            /// Gets/Sets the Connection property - connection that must be open to load
            /// </summary>
            public IDbConnection Connection {
                get => _Connection;
                set => _Connection = value;
            }

            /// <summary>
            /// Gets/Sets the GeometryField property - the geometry field
            /// </summary>
            public string GeometryField {
                get => _GeometryField;
                set => _GeometryField = value;
            }

            /// <summary>
            /// Gets/Sets the IDField property - the id field
            /// </summary>
            public string IDField {
                get => _IDField;
                set => _IDField = value;
            }

            /// <summary>
            /// Gets/Sets the TableName property - the table that is load from
            /// </summary>
            public string TableName {
                get => _TableName;
                set => _TableName = value;
            }

            /// <summary>
            /// Gets/Sets number of x indices in load
            /// </summary>
            public int Nx {
                get => _Nx;
                set => _Nx = value;
            }

            /// <summary>
            /// Gets/Sets number of y indices in load
            /// </summary>
            public int Ny {
                get => _Ny;
                set => _Ny = value;
            }

            /// <summary>
            /// Gets/Sets the Bounds property
            /// </summary>
            public BoundingBox Bounds {
                get => _Bounds;
                set => _Bounds = value;
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// Load the geocoder
            /// </summary>
            public void Load() {
                // Column names are bracket-quoted with any ] doubled; the table name is inserted
                // as given, so it must already be a valid, quoted SQL name.
                StringBuilder q = new StringBuilder("select ");
                q.Append('[');
                q.Append(_GeometryField?.Replace("]", "]]"));
                q.Append(']');
                q.Append(',');
                q.Append('[');
                q.Append(_IDField?.Replace("]", "]]"));
                q.Append(']');
                q.Append(" from ");
                q.Append(_TableName);
                // The connection must already be open; Load does not open or close it.
                using (IDbCommand sqlCommand = _Connection.CreateCommand()) {
                sqlCommand.CommandText = q.ToString();
                using (IDataReader dr = sqlCommand.ExecuteReader()) {
                    // Any earlier index is replaced, so results from a previous Load are gone.
                    _ReverseGeocoder = new ReverseGeocoder(_Bounds, _Nx, _Ny);
                    int n = 0;
                    while (dr.Read()) {
                        Geometry geo = Geometry.FromBinary(dr[0] as byte[]);
                        // The tag is the raw ID column value; LocationItem.ID converts it to long
                        // or gives -1.
                        geo.Tag = dr[1];
                        _ReverseGeocoder.Add(geo);
                        n++;
                        if ((n % 100 == 0) && (_LoadProgress != null)) {
                            _LoadProgress(n);
                        }
                    }

                    if (_LoadProgress != null) {
                        _LoadProgress(n);
                    }
                }
                }
            }

            /// <summary>
            /// Gets the Count property
            /// </summary>
            public int Count => _ReverseGeocoder.Count;

            /// <summary>
            /// Find closest within radius
            /// </summary>
            /// <param name="pt">Reference point</param>
            /// <param name="radius">Reference radius</param>
            /// <returns>Closest location within radius ot null</returns>
            public ReverseGeocoder.LocationItem FindClosest(SPoint2D pt, double radius) {
                // Results from this loader carry no DataRow; only the geometry, its tag and
                // distance are returned.
                LocationItem li = _ReverseGeocoder.FindClosest(pt, radius);
                if (li == null) {
                    return null;
                }

                return li;
            }

            /// <summary>
            /// Find first containing 
            /// </summary>
            /// <param name="pt">Reference point</param>
            /// <returns>First location within to containing point or null </returns>
            public ReverseGeocoder.LocationItem FindFirstContaining(SPoint2D pt) {
                LocationItem li = _ReverseGeocoder.FindFirstContaining(pt);
                if (li == null) {
                    return null;
                }

                return li;
            }

            /// <summary>
            /// Find all closest within radius
            /// </summary>
            /// <param name="pt">Reference point</param>
            /// <param name="radius">Radius</param>
            /// <returns>List of location items or null</returns>
            public IList<ReverseGeocoder.LocationItem> FindClosestList(SPoint2D pt, double radius) {
                IList<LocationItem> lis = _ReverseGeocoder.FindClosestList(pt, radius);

                return lis;
            }

            /// <summary>
            /// Find all containing
            /// </summary>
            /// <param name="pt">Reference point</param>
            /// <returns>All containing location items</returns>
            public IList<ReverseGeocoder.LocationItem> FindContaining(SPoint2D pt) {
                IList<LocationItem> lis = _ReverseGeocoder.FindContaining(pt);

                return lis;
            }

            /// <summary>
            /// Load progress
            /// </summary>
            public event LoadProgressDelegate LoadProgress {
                add {
                    LoadProgressDelegate initialValue;
                    LoadProgressDelegate newValue;
                    do {
                        initialValue = _LoadProgress;
                        LoadProgressDelegate combinedValue = (LoadProgressDelegate)Delegate.Combine(initialValue, value);
                        newValue =
                            Interlocked.CompareExchange(ref _LoadProgress, combinedValue,
                                initialValue);
                    } while (newValue != initialValue);
                }
                remove {
                    LoadProgressDelegate initialValue;
                    LoadProgressDelegate newValue;
                    do {
                        initialValue = _LoadProgress;
                        LoadProgressDelegate combinedValue = (LoadProgressDelegate)Delegate.Remove(initialValue, value);
                        newValue = Interlocked.CompareExchange(ref _LoadProgress, combinedValue,
                            initialValue);
                    } while (newValue != initialValue);
                }
            }

            #endregion
        }

        #endregion

        #region instance fields

        private GeoIndexer _GeoIndexer;
        private int _Count;

        #endregion

        public ReverseGeocoder(BoundingBox bounds, int nx, int ny) {
            // The index is fixed to these bounds and grid; the final argument is passed through to
            // GeoIndexer as 1.
            this._GeoIndexer = new GeoIndexer(bounds, nx, ny, 1);
        }

        /// <summary>
        ///     Clears the index
        /// </summary>
        public void Clear() {
            this._GeoIndexer.Clear();
            this._Count = 0;
        }

        /// <summary>
        ///     Trim to actual use size
        /// </summary>
        public void Trim() {
            this._GeoIndexer.Trim();
        }

        /// <summary>
        ///     Gets the count
        /// </summary>
        public int Count => _Count;

        /// <summary>
        ///     Add a geometric item to the index
        /// </summary>
        /// <param name="geo"></param>
        public void Add(Geometry geo) {
            // Overwrites the caller's geometry SRID, so the geometry passed in is changed.
            geo.SRID = 0; // prevents reverse geocoder from thinking all bounding boxes superimposed
            this._GeoIndexer.Add(geo);
            _Count++;
        }

        /// <summary>
        ///     Find closest item to point
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public ReverseGeocoder.LocationItem FindClosest(SPoint2D pt, double radius) {
            // The index lookup is a square of side 2 * radius around the point; a shape whose box
            // touches the square may still lie farther than radius, so the nearest found is
            // checked against radius below.
            BoundingBox search = new BoundingBox(pt.X - radius, pt.Y - radius, 0, pt.X + radius, pt.Y + radius, 0);
            Geometry geo = null;
            double closest = double.MaxValue;
            Point cp = new Point(pt);
            foreach (object o in this._GeoIndexer.TouchingBounds(search)) {
                Geometry geo0 = (Geometry)o;
                double dist = geo0.Distance(cp);
                if (dist < closest) {
                    closest = dist;
                    geo = geo0;
                }
            }

            // Null when no indexed shape lies within radius of the point.
            if (geo == null || closest > radius) {
                return null;
            }

            LocationItem result = new LocationItem();
            result.SetGeometry(geo);
            result.SetDistance(closest);
            return result;
        }

        public IList<LocationItem> FindClosestList(SPoint2D pt, double radius) {
            BoundingBox search = new BoundingBox(pt.X - radius, pt.Y - radius, 0, pt.X + radius, pt.Y + radius, 0);
            Point cp = new Point(pt);
            List<LocationItem> lx = new List<LocationItem>();
            foreach (object o in this._GeoIndexer.TouchingBounds(search)) {
                Geometry geo0 = (Geometry)o;

                double dist = geo0.Distance(cp);
                // Unlike FindClosest, this strictly keeps only shapes closer than radius; a shape
                // at exactly radius is dropped.
                if (dist >= radius) {
                    continue;
                }

                LocationItem rx = new LocationItem();
                rx.SetGeometry(geo0);
                rx.SetDistance(dist);
                lx.Add(rx);
            }

            // Sorted nearest first through LocationItem.CompareTo.
            lx.Sort();
            return lx;
        }

        /// <summary>
        ///     Find first geometry (if any) containing a point
        ///     search is around index bounds of the point so if index large and rectangatular
        ///     search can be slow
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public ReverseGeocoder.LocationItem FindFirstContaining(SPoint2D pt) {
            // A zero-size box at the point picks candidates by bounds; Contains then has to return
            // 1 to count as inside.
            BoundingBox search = new BoundingBox(pt.X, pt.Y, 0, pt.X, pt.Y, 0);
            Geometry geo = null;
            Point cp = new Point(pt);
            foreach (Geometry geo0 in this._GeoIndexer.TouchingBounds(search)) {
                if (geo0.Contains(cp) == 1) {
                    geo = geo0;
                    // Returns whichever containing shape the index yields first, not a chosen one
                    // when shapes overlap.
                    break;
                }
            }

            if (geo == null) {
                return null;
            }

            LocationItem result = new LocationItem();
            result.SetGeometry(geo);
            // Distance is 0 for containment results.
            result.SetDistance(0);
            return result;
        }

        /// <summary>
        ///     Find containing geometry (if any) containing a point
        ///     search is around index bounds of the point so if index large and rectangatular
        ///     search can be slow
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public IList<LocationItem> FindContaining(SPoint2D pt) {
            BoundingBox search = new BoundingBox(pt.X, pt.Y, 0, pt.X, pt.Y, 0);
            Point cp = new Point(pt);
            List<LocationItem> ll = new List<LocationItem>();
            foreach (Geometry geo0 in this._GeoIndexer.TouchingBounds(search)) {
                // Only a Contains result of 1 counts; any other return value is treated as
                // outside.
                if (geo0.Contains(cp) == 1) {
                    LocationItem li = new LocationItem();
                    li.SetGeometry(geo0);
                    li.SetDistance(0);
                    ll.Add(li);
                }
            }

            return ll;
        }

        #region Other Public Types

        /// <summary>
        ///     Provides progress information
        /// </summary>
        /// <param name="recsLoaded">Number of records loaded or processed</param>
        public delegate void LoadProgressDelegate(int recsLoaded);

        /// <summary>
        /// Implemented by the shapefile loader, which fills DataRow, and the database loader, which
        /// does not. Load must be called before Count or any search, or these use an uninitialised
        /// index.
        /// </summary>
        public interface IReverseGeocoder {
            #region methods

            /// <summary>
            ///     Loads the geocoder
            /// </summary>
            void Load();

            /// <summary>
            ///     Gets count of indexed items
            /// </summary>
            int Count { get; }

            /// <summary>
            ///     Finds closest geometry to a point within a specified radius
            /// </summary>
            /// <param name="pt">Reference location</param>
            /// <param name="radius">Search radius (metres)</param>
            /// <returns>Geometry and other details</returns>
            ReverseGeocoder.LocationItem FindClosest(SPoint2D pt, double radius);

            /// <summary>
            ///     Find list of all geometries within radius of a point
            /// </summary>
            /// <param name="pt">Reference location</param>
            /// <param name="radius">Search radius (metres)</param>
            /// <returns>List of results</returns>
            IList<ReverseGeocoder.LocationItem> FindClosestList(SPoint2D pt, double radius);

            /// <summary>
            ///     Finds first geometry(if any) withinfrom index containing reference location
            /// </summary>
            /// <param name="pt">Reference location</param>
            /// <returns>Geometry and other details</returns>
            ReverseGeocoder.LocationItem FindFirstContaining(SPoint2D pt);

            /// <summary>
            ///     Find list of all geometries in index containing a reference location
            /// </summary>
            /// <param name="pt">Reference location</param>
            /// <returns>List of results</returns>
            IList<ReverseGeocoder.LocationItem> FindContaining(SPoint2D pt);

            /// <summary>
            ///     Optional event for providing feedback during load
            /// </summary>
            event LoadProgressDelegate LoadProgress;

            #endregion
        }

        #endregion
    }
}
