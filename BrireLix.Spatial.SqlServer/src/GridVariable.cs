/*
 * Holds a three-dimensional array of one numeric struct type, indexed [ix, iy, iz] with iz varying
 * fastest in every full-grid loop, plus an optional map of extra arrays keyed by the flat cell
 * index that ComputeIndex derives. Missing cells carry a per-type marker that IsMissing recognises
 * (NaN for double and float, MinValue for decimal, long, int and short), and Range, AllValues and
 * ProcessPoints skip those cells. Static factories turn a type number, name or Type into a
 * GridVariable of one of seven element types. Most arithmetic methods branch on typeof(T) and cast
 * the array to its concrete element type so the built-in operators apply. The processing loops
 * report percentage progress to an optional handler, and a true answer from it surfaces as an
 * exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A 3D grid of given the base generic type.  
    /// This version uses non abstract types as a reference
    /// for methods that need to work on values. 
    /// The boxing and unboxing step with that version is a problem.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class GridVariable<T> : IGridVariable
        where T : struct, IComparable, IConvertible
    {
        // total values
        private T[,,] _grid = null;

        // progress indicator
        private Func<int,bool> _progress = null;

        // name of the variable
        private string _name = "";

        // splits - each has an index, counts, and a grid
        private Dictionary<int, T[,,]> _splitMap = new Dictionary<int, T[,,]>();

        // default constructor
        public GridVariable()
        {
        }

        // constructor with a set of indeces
        public GridVariable(int nx, int ny, int nz)
        {
            // Allocates a zero-filled nx by ny by nz array through Create; the name stays empty
            // and no splits exist, which is why grids built this way by Clone, Process and the
            // operators carry no name of their own.
            Create(nx, ny, nz);
        }
        /// <summary>
        /// Create a grid with the given name.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="nx"></param>
        /// <param name="ny"></param>
        /// <param name="nz"></param>
        public GridVariable(string name, int nx, int ny, int nz)
        {
            // The name is stored before allocation; Write emits it first and Read restores it
            // first, so it travels with the values in the binary format.
            _name = name;
            Create(nx, ny, nz);
        }
        // arrays of supported types
        private static Type[] _numberTypes = new Type[] {
            typeof(byte), // 0  -- sort manipulations use this number
            typeof(Int16), // 1
            typeof(Int32), // 2
            typeof(Int64), // 3
            typeof(float), // 4
            typeof(double), // 5
            typeof(decimal) }; // 6
        // names corresponding to the type array
        // arrays of supported types
        private static string[] _numberTypeNames = new string[] {
            "Byte", // 0  -- sort manipulations use this number
            "Short", // 1
            "Integer", // 2
            "Long", // 3
            "Single", // 4
            "Double", // 5
            "Decimal" }; // 6

        /// <summary>
        /// Clone the grid returning a grid of the same type
        /// and dimensions.
        /// </summary>
        /// <returns></returns>
        public IGridVariable Clone()
        {
            // Only the shape and name are reproduced: every cell of the new array holds
            // default(T), which for double is 0.0 rather than the NaN marker, and neither splits
            // nor the progress handler are carried over.
            GridVariable<T> gv = new GridVariable<T>(NX, NY, NZ); // creates a zero valued grid
            gv.Name = Name;
            return gv;
        }
        /// <summary>
        /// The clone copies the data so it returns the same values.
        /// </summary>
        /// <returns></returns>
        public IGridVariable CloneData()
        {
            GridVariable<T> gv = new GridVariable<T>(NX, NY, NZ); // creates a zero valued grid
            gv.Name = Name;
            // Array.Clone copies the elements into a new array of the same shape, so later writes
            // to either grid leave the other alone; the split map is not copied, so the clone
            // starts with no splits even when this grid has some.
            gv._grid = _grid.Clone() as T[,,];
            return gv;
        }

        /// <summary>
        /// This is called by a constructor or explicty this allows varied dimensions to be
        /// used.  The orientation of the grid is ny as the outer index.  This way data
        /// might be read into or out of the grid in an OGC standard way.
        /// </summary>
        /// <param name="nx"></param>
        /// <param name="ny"></param>
        /// <param name="nz"></param>
        public void Create(int nx, int ny, int nz)
        {
            // Replaces the main array with a new zero-filled one, dropping earlier values; the
            // split map is left as it is, and its keys, computed from the old NY and NZ, decode
            // against the new dimensions afterward. A negative size makes the allocation throw
            // OverflowException.
            _grid = new T[nx, ny, nz];
        }
        /// <summary>
        /// Return the numeric type number of the grid.
        /// </summary>
        /// <returns></returns>
        public static int TypeNumber(IGridVariable gv) 
        {
            // Linear search over the seven supported types; the position found is the persistent
            // type number, so the result equals TypeNumberFromType(gv.ComponentType). Worked: a
            // GridVariable<float> gives 4, and any other component type falls through to -1.
            for (int i = 0; i < _numberTypes.Length; i++)
            {
                if (_numberTypes[i] == gv.ComponentType)
                {
                    return i;
                }
            }
            return -1; // was not a number type
        }
        /// <summary>
        /// Return the type associated with a number.  
        /// These may be stored in files and such.
        /// </summary>
        /// <param name="typeNumber"></param>
        /// <returns></returns>
        public static Type NumberType(int typeNumber)
        {
            // The range check guards the array lookup, so a stored number outside 0..6 gives null
            // instead of IndexOutOfRangeException; NumberType(5) returns typeof(double) and
            // NumberType(7) returns null.
            if (typeNumber < 0 || typeNumber >= _numberTypes.Length)
            {
                return null;
            }
            return _numberTypes[typeNumber];
        }

        /// <summary>
        /// Convert from a number type to a create-d grid variable.
        /// </summary>
        /// <returns></returns>
        public static IGridVariable Create(string typeName, int nx, int ny, int nz) 
        {
            // Resolution goes name to number to instance, with the name matched
            // case-insensitively; a name matching nothing becomes -1, which the int overload turns
            // into null. Worked: "integer" matches index 2 and yields a GridVariable<int>.
            return Create(TypeNumberFromName(typeName), nx, ny, nz);
        }
        public static IGridVariable Create(Type type, int nx, int ny, int nz)
        {
            // A Type outside the seven yields -1 and so a null grid, for example typeof(uint) or
            // typeof(char), even though both satisfy the class constraints.
            return Create(TypeNumberFromType(type), nx, ny, nz);
        }
        public static IGridVariable Create(int typeNumber, int nx, int ny, int nz) 
        {
            // The case numbers follow the positions in the type and name tables, so the tables and
            // this switch must keep the same order. Each case builds its own closed type, so the T
            // of the class used to call this static method plays no part in the result.
            switch (typeNumber)
            {
                case 0: return new GridVariable<byte>(nx, ny, nz);
                case 1: return new GridVariable<short>(nx, ny, nz);
                case 2: return new GridVariable<int>(nx, ny, nz);
                case 3: return new GridVariable<long>(nx, ny, nz);
                case 4: return new GridVariable<float>(nx, ny, nz);
                case 5: return new GridVariable<double>(nx, ny, nz);
                case 6: return new GridVariable<decimal>(nx, ny, nz);
            }
            // Reached for -1 and any number outside 0..6; callers get null rather than an
            // exception and must test for it.
            return null;
        }
        public static int TypeNumberFromName(string name)
        {

            // The comparison ignores case, so "DOUBLE" and "double" both give 5; string.Compare
            // orders a null name before every entry, so null gives -1 instead of throwing.
            for (int i = 0; i < _numberTypeNames.Length; i++)
            {
                if (string.Compare(name, _numberTypeNames[i], true) == 0)
                {
                    return i;
                }
            }             
            return -1;
        }
        public static int TypeNumberFromType(Type type)
        {
            // Matches by exact Type identity, so typeof(double?) does not match typeof(double); -1
            // signals an unsupported type.
            for (int i = 0; i < _numberTypes.Length; i++)
            {
                if (type == _numberTypes[i])
                {
                    return i;
                }
            }
            return -1;
        }
        public static string TypeNameFromType(Type type)
        {
            // Same search as TypeNumberFromType but returns the parallel display name, e.g.
            // typeof(short) gives "Short"; an unsupported type returns null, which handed to
            // Create(string, ...) gives -1 and a null grid.
            for (int i = 0; i < _numberTypes.Length; i++)
            {
                if (type == _numberTypes[i])
                {
                    return _numberTypeNames[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Return the type of the individual grid items.
        /// </summary>
        /// <returns></returns>
        public Type ComponentType
        {
            // Reports the closed generic argument, which the static type-number helpers and the
            // untyped CutAndFill use to decide how to reinterpret RawData.
            get { return typeof(T); }
        }
        /// <summary>
        /// Raw data.  This can be used as a quick faster way to get to
        /// values, but it is not good programming.  Try to represent
        /// data items with the IGridVariable interface.
        /// 
        /// </summary>
        public T[,,] Data
        {
            // Returns the live array rather than a copy, so writes through it change this grid
            // directly and bypass the marker rules; it is null until the grid has been created.
            get { return _grid; }
        }
        /// <summary>
        /// Raw data as an array.  For legacy code it is better
        /// to use a casted version of the data to directly get
        /// to the values.
        /// </summary>
        public Array RawData
        {
            // Same array reference as Data, typed as System.Array so callers holding only
            // IGridVariable can cast it to the concrete element array, as the static CutAndFill
            // does.
            get { return _grid; }
        }
        /// <summary>
        /// Raw data item.  Data type might be an unboxed struct.
        /// Legacy code function.
        /// </summary>
        public object RawDataItem(int ix, int iy, int iz)
        {
            // The element comes back boxed, a copy of the cell's value; writing goes through
            // SetRawItem or SetRawNumberItem.
            return _grid[ix, iy, iz];
        }
        /// <summary>
        /// Get the zero index value.  This may copy if using a struct type.
        /// It is important if using struct types such as int or float that the
        /// actual data is manipulated and not a copy.  With reference types the
        /// difference might not be apparent unless copying pointers.
        /// </summary>
        public T DataItem(int ix, int iy, int iz) 
        {
            // Returns the element by value, so changing the returned value never changes the cell;
            // out-of-range indices throw IndexOutOfRangeException.
            return _grid[ix, iy, iz];
        }
        /// <summary>
        /// Set the value in the grid.
        /// This may not be Safe if rounding or truncation causes a conformance error.
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="iy"></param>
        /// <param name="iz"></param>
        /// <param name="value"></param>
        public void SetRawNumberItem(int ix, int iy, int iz, double value) 
        {
            // Convert.ChangeType turns the double into T before Array.SetValue stores it: integer
            // types round to nearest with halves going to the even neighbour (2.5 becomes 2, 3.5
            // becomes 4), and NaN or an out-of-range value throws OverflowException, so the double
            // NaN marker cannot be written into an integer grid this way.
            _grid.SetValue(Convert.ChangeType(value, typeof(T)), ix, iy, iz);
        }
        public void SetRawItem(int ix, int iy, int iz, object value) 
        {
            // The value goes through Array.SetValue, so a value the array cannot accept fails at
            // run time with an exception rather than at compile time; the indices follow the
            // value, in ix, iy, iz order.
            _grid.SetValue(value, ix, iy, iz);
        }
        public string Name
        {
            get { return _name; }
            // Setting the name touches neither values nor splits; Read overwrites it from the
            // stream.
            set { _name = value; }
        }
        // X direction dimension
        public int NX
        {
            // Dimensions come straight from the array, so NX, NY and NZ agree with _grid and
            // change when Create replaces it; on a grid from the default constructor the array is
            // null and this getter throws NullReferenceException.
            get { return _grid.GetLength(0); }
        }
        // Y direction dimension
        public int NY
        {
            // NY is also the multiplier ComputeIndex applies to ix, so changing NY changes which
            // cell an existing split key decodes to.
            get { return _grid.GetLength(1); }
        }
        // Z direction dimension
        public int NZ
        {
            // NZ is the innermost multiplier in ComputeIndex and the first divisor in SplitIndex.
            get { return _grid.GetLength(2); }
        }
        /// <summary>
        /// Conforms with a grid means, coincident corners.
        /// This may not always be the right definition.
        /// </summary>
        public bool ConformsWith(IGridVariable rhs)
        {
            // Only the three dimensions are compared; element types may differ, which lets
            // DivideAndMark, MarkMissing and Assign take a grid of another type. A 10x10x1 grid
            // conforms with any other 10x10x1 grid whatever its origin or spacing, since neither
            // is stored here.
            return NX == rhs.NX && NY == rhs.NY && NZ == rhs.NZ;
        }
        public void CheckConforms(IGridVariable rhs)
        {
            // Throwing instead of returning means the arithmetic methods that call this first
            // leave both grids untouched when shapes differ.
            if (!ConformsWith(rhs))
            {
                throw new SpatialVUException("Nonconforming grid variables");
            }
        }
        /// <summary>
        /// Return the values in the grid.  No splits.
        /// </summary>
        public IEnumerable<T> AllValues()
        {
            // As an iterator, this body runs lazily: the bounds are read when enumeration begins,
            // not when AllValues is called.
            int nx = _grid.GetLength(0);
            int ny = _grid.GetLength(1);
            int nz = _grid.GetLength(2);

            for (int ix = 0; ix < nx; ix++)
            {
                for (int iy = 0; iy < ny; iy++)
                {
                    for (int iz = 0; iz < nz; iz++)
                    {
                        T val = _grid[ix, iy, iz];
                        // Missing cells are skipped, so fewer than NX*NY*NZ values may come out;
                        // byte grids never report a missing cell, so every byte value is yielded.
                        // Worked: a double grid holding 1, NaN, 4 yields 1 and 4.
                        if (!IsMissing(val))
                        {
                            yield return val;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Define an explicit comparator.
        /// </summary>
        public T MissingValue
        {
            get 
            {
                // The double cast (T)((IConvertible)x) boxes the value and unboxes it as T, which
                // succeeds only because this branch has established that T is exactly double.
                if (typeof(T) == typeof(double))
                {
                    return (T)((IConvertible)Double.NaN);
                }
                else if (typeof(T) == typeof(float))
                {
                    return (T)((IConvertible)float.NaN);
                }
                else if (typeof(T) == typeof(decimal))
                {
                    // decimal has no NaN, so its smallest value serves as the marker; IsMissing,
                    // DivideAndMark and MarkMissing use the same value.
                    return (T)((IConvertible)(decimal.MinValue));
                }
                else
                {
                    // All remaining types get default(T), which is zero for long, int, short and
                    // byte.
                    return default(T);
                }
            }
        }
        public object MissingValueObject
        {
            get
            {
                // Same selection as MissingValue, with the result returned boxed for callers
                // working through object or IGridVariable.
                if (typeof(T) == typeof(double))
                {
                    return (T)((IConvertible)Double.NaN);
                }
                else if (typeof(T) == typeof(float))
                {
                    return (T)((IConvertible)float.NaN);
                }
                else if (typeof(T) == typeof(decimal))
                {
                    return (T)((IConvertible)(decimal.MinValue));
                }
                else
                {
                    return default(T);
                }
            }
        }

        /// <summary>
        /// Define an explicit comparator.
        /// </summary>
        public bool IsMissing(T val) 
        {
            // The typeof(T) chain picks one marker test per element type, and Convert turns the
            // generic value into the concrete type for the comparison. Worked for an int grid:
            // Int32.MinValue (-2147483648) is missing, while 0 and -1 are not.
            if (typeof(T) == typeof(double))
            {
                return Double.IsNaN(Convert.ToDouble(val)); // there may be other dreck values
            }
            else if (typeof(T) == typeof(float))
            {
                return Single.IsNaN(Convert.ToSingle(val));  // there may be other dreck values
            }
            else if (typeof(T) == typeof(decimal))
            {
                return Convert.ToDecimal(val) == decimal.MinValue;
            }
            else if (typeof(T) == typeof(long))
            {
                return Convert.ToInt64(val) == Int64.MinValue;
            }
            else if (typeof(T) == typeof(int))
            {
                return Convert.ToInt32(val) == Int32.MinValue;
            }
            else if (typeof(T) == typeof(short))
            {
                return Convert.ToInt16(val) == Int16.MinValue;
            }
            // byte and any unlisted type fall through here, so those grids have no missing cells
            // and every value counts in Range, AllValues and ProcessPoints.
            return false;
        }


        /// <summary>
        /// Define an explicit comparator.
        /// </summary>
        public bool IsMissing(object val) 
        {
            // Dispatch is on the runtime type of the boxed value, not on T, so a boxed int handed
            // to a double grid is tested against Int32.MinValue; a null argument throws
            // NullReferenceException at GetType.
            Type checkType = val.GetType();
            if (checkType == typeof(double))
            {
                return Double.IsNaN(Convert.ToDouble(val)); // there may be other dreck values
            }
            else if (checkType == typeof(float))
            {
                return Single.IsNaN(Convert.ToSingle(val));  // there may be other dreck values
            }
            else if (checkType == typeof(decimal))
            {
                return Convert.ToDecimal(val) == decimal.MinValue;
            }
            else if (checkType == typeof(long))
            {
                return Convert.ToInt64(val) == Int64.MinValue;
            }
            else if (checkType == typeof(int))
            {
                return Convert.ToInt32(val) == Int32.MinValue;
            }
            else if (checkType == typeof(short))
            {
                return Convert.ToInt16(val) == Int16.MinValue;
            }
            // As in the generic overload, byte and unlisted types are never missing.
            return false;
        }

        /// <summary>
        /// Compute the range of the grid.  It is the minimum and maximum
        /// without missing values.  If there is not range - false is returned.
        /// Why in the world is this method typed as object?  Avoid?
        /// </summary>
        public bool Range(out object min, out object max)
        {
            T tmin;
            T tmax;
            // Delegates to the typed overload and boxes both results; when there is no range the
            // outputs still receive boxed default(T) values, so the return value must be checked
            // before using them.
            bool ret = Range(out tmin, out tmax);
            min = tmin;
            max = tmax;
            return ret;
        }
        /// <summary>
        /// Compute the range of the grid.  It is the minimum and maximum
        /// without missing values.  If there is not range - false is returned.
        /// </summary>
        public bool Range(out T min, out T max)
        {
            T val;
            int nx = _grid.GetLength(0);      // get grid dimensions
            int ny = _grid.GetLength(1);      //.
            int nz = _grid.GetLength(2);      //.

            // first doubles as the result: it turns true at the first non-missing cell, which
            // seeds both bounds, so an empty grid or one whose cells are all missing returns false
            // with min and max left at default(T).
            bool first = false;
            min = default(T);
            max = min;
            for (int ix = 0; ix < nx; ix++)
            {
                for (int iy = 0; iy < ny; iy++)
                {
                    for (int iz = 0; iz < nz; iz++)
                    {
                        val = _grid[ix, iy, iz];
                        if (!IsMissing(val))
                        {
                            if (!first)
                            {
                                min = val;
                                max = val;
                                first = true;
                            }
                            else
                            {
                                // CompareTo on the generic value orders every supported type, and
                                // missing cells never get here, so NaN cannot disturb the bounds.
                                // Worked: cells 3, NaN, 1, 7 seed both bounds with 3, skip NaN,
                                // lower min to 1, raise max to 7, and return (1, 7) with true.
                                if (val.CompareTo(min) < 0)
                                {
                                    min = val;
                                }
                                if (val.CompareTo(max) > 0)
                                {
                                    max = val;
                                }
                            }
                        }
                    }
                }
            }
            return first;
        }
        /// <summary>
        /// Accumulate the function over the grid using the incoming value.
        /// </summary>
        public void Accumulate(Func<T, T, T> fun, ref T val)
        {
            // Folds every cell, missing ones included, in ix, iy, iz order, passing the cell first
            // and the running value second. Worked: with fun = (c, acc) => c + acc, val = 0 and
            // cells 1, 2, 3, val ends at 6; one NaN cell in a double grid makes the sum NaN.
            int nx = _grid.GetLength(0);      // get grid dimensions
            int ny = _grid.GetLength(1);      //.
            int nz = _grid.GetLength(2);      //.
            for (int ix = 0; ix < nx; ix++)
            {
                for (int iy = 0; iy < ny; iy++)
                {
                    for (int iz = 0; iz < nz; iz++)
                    {
                        val = fun(_grid[ix, iy, iz], val);
                    }
                }
            }
        }
        public void Accumulate(Func<T, T, T> fun, T val, System.Collections.Generic.IEnumerable<int[]> indices)
        {
            // Each array in indices must have at least three entries, read as ix, iy, iz; extra
            // entries are ignored and a shorter array throws IndexOutOfRangeException.
            foreach (int[] item in indices)
            {
                int ix = item[0];
                int iy = item[1];
                int iz = item[2];
                val = fun(_grid[ix, iy, iz], val);
            }
        }
        /// <summary>
        /// Test.
        /// </summary>
        /// <param name="fun"></param>
        /// <param name="val"></param>
        /// <param name="ix"></param>
        /// <param name="iy"></param>
        /// <param name="iz"></param>
        public void Accumulate(Func<T, T, T> fun, ref T val, int ix, int iy, int iz)
        {
            // Single-cell step of the same fold: val becomes fun(cell, val), so repeated calls
            // over chosen cells give what the whole-grid overload would give over just those
            // cells.
            val = fun(_grid[ix, iy, iz], val);
        }

        // Aggregation by type for this version.

        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateMax(T val, int ix, int iy, int iz)
        {
            // Keeps the larger of the stored value and val, with equal values leaving the cell as
            // it is. Double and float CompareTo order NaN below every number, so a NaN cell is
            // replaced by the first non-NaN value offered, while an offered NaN never replaces
            // anything.
            T gridVal = _grid[ix, iy, iz];
            if (val.CompareTo(gridVal) > 0)
            {
                _grid[ix, iy, iz] = val;
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateMin(T val, int ix, int iy, int iz)
        {
            // Unlike the max case, the marker needs its own test: NaN already sorts lowest and the
            // integer and decimal markers are the smallest values of their types, so no offered
            // value could compare below them. Worked on a double cell holding NaN: offering 5
            // stores 5, then 8 keeps 5, then 2 stores 2.
            T gridVal = _grid[ix, iy, iz] ;
            // The cell is replaced by a strictly smaller value, or by any value when the cell
            // is missing.
            if (IsMissing(gridVal) || val.CompareTo(gridVal) < 0)
            {
                _grid[ix, iy, iz] = val;
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateMax(object val, int ix, int iy, int iz)
        {
            // val must be a boxed T: its CompareTo(object) receives the boxed cell and the later
            // (T) cast unboxes, so a boxed value of another numeric type makes CompareTo throw
            // ArgumentException and a null val throws NullReferenceException. Otherwise the rule
            // matches the typed overload.
            IComparable xifVal = val as IComparable;
            T gridVal = _grid[ix, iy, iz];
            if (xifVal.CompareTo(gridVal) > 0)
            {
                _grid[ix, iy, iz] = (T)xifVal;
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateMin(object val, int ix, int iy, int iz)
        {
            // Same preconditions as the object AggregateMax, combined with the missing-cell test
            // of the typed AggregateMin: a missing cell takes any offered value, otherwise only a
            // strictly smaller one wins.
            IComparable xifVal = val as IComparable;
            T gridVal = _grid[ix, iy, iz];
            if (IsMissing(gridVal) || xifVal.CompareTo(gridVal) < 0)
            {
                _grid[ix, iy, iz] = (T)xifVal;
            }
        }

        /// <summary>
        /// Return an aggregator for summing a type that may be unknown to the caller.
        /// Call this before using this method and use as a delegate for aggregating sums. 
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public Action<object, int, int, int> GetSumAggregator(Type type)
        {
            // The delegate is picked by the type argument, not by T, and each sum method ends by
            // unboxing its total as T, so the argument must equal ComponentType: a
            // GridVariable<double> given typeof(int) returns a delegate that throws
            // InvalidCastException on its first non-null value. Unsupported types give null.
            if (type == typeof(double))
            {
                return AggregateSumDouble;
            }
            else if (type == typeof(decimal))
            {
                return AggregateSumDecimal;
            }
            else if (type == typeof(float))
            {
                return AggregateSumFloat;
            }
            else if (type == typeof(long))
            {
                return AggregateSumLong;
            }
            else if (type == typeof(int))
            {
                return AggregateSumInt;
            }
            else if (type == typeof(short))
            {
                return AggregateSumShort;
            }
            else if (type == typeof(byte))
            {
                return AggregateSumByte;
            }
            return null;
        }
        /// <summary>
        /// Return an aggregator for summing a type that may be unknown to the caller.
        /// Call this before using this method and use as a delegate for aggregating sums. 
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public Action<object, int, int, int> GetIncrementAggregator(Type type)
        {
            // Chosen the same way as GetSumAggregator, with the same need for the type argument to
            // equal ComponentType; the returned delegate counts calls whose value is not null or
            // DBNull and ignores the value itself.
            if (type == typeof(double))
            {
                return AggregateIncrementDouble;
            }
            else if (type == typeof(decimal))
            {
                return AggregateIncrementDecimal;
            }
            else if (type == typeof(float))
            {
                return AggregateIncrementFloat;
            }
            else if (type == typeof(long))
            {
                return AggregateIncrementLong;
            }
            else if (type == typeof(int))
            {
                return AggregateIncrementInt;
            }
            else if (type == typeof(short))
            {
                return AggregateIncrementShort;
            }
            else if (type == typeof(byte))
            {
                return AggregateIncrementByte;
            }
            return null ;
        }

        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateSumDouble(object val, int ix, int iy, int iz)
        {
            // null and DBNull.Value both mean no value and leave the cell untouched. The offered
            // value is converted to double with Convert, so strings are parsed and other numeric
            // types widened, then added to the cell and the total unboxed back as T; a cell
            // holding NaN stays NaN after any addition.
            if (val != null && val != DBNull.Value)
            {
                double sum = Convert.ToDouble(val);
                double gridVal = Convert.ToDouble(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(sum + gridVal));
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateSumFloat(object val, int ix, int iy, int iz)
        {
            // Float version of the sum: both operands become Single, so the addition runs in float
            // precision and a double input is first rounded to the nearest float.
            if (val != null && val != DBNull.Value)
            {
                float sum = Convert.ToSingle(val);
                float gridVal = Convert.ToSingle(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(sum + gridVal));
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateSumDecimal(object val, int ix, int iy, int iz)
        {
            // Decimal sums are exact within decimal precision, but Convert.ToDecimal throws
            // OverflowException for a NaN or infinite double input, and the decimal addition
            // throws OverflowException when the total leaves decimal range.
            if (val != null && val != DBNull.Value)
            {
                decimal sum = Convert.ToDecimal(val);
                decimal gridVal = Convert.ToDecimal(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(sum + gridVal));
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateSumLong(object val, int ix, int iy, int iz)
        {
            if (val != null && val != DBNull.Value)
            {
                // Long addition wraps on overflow in an unchecked context; Convert.ToInt64 of a
                // double input rounds halves to even, so 2.5 adds 2 and 3.5 adds 4.
                Int64 sum = Convert.ToInt64(val);
                Int64 gridVal = Convert.ToInt64(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(sum + gridVal));
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateSumInt(object val, int ix, int iy, int iz)
        {
            if (val != null && val != DBNull.Value)
            {
                // Int version; sum and cell are both int, so the total is already an int and
                // unboxes as T without a further cast.
                int sum = Convert.ToInt32(val);
                int gridVal = Convert.ToInt32(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(sum + gridVal));
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateSumShort(object val, int ix, int iy, int iz)
        {
            if (val != null && val != DBNull.Value)
            {
                // short plus short is computed as int in C#, so the explicit (Int16) cast is what
                // makes the boxed total a short that unboxes as T; without it the unboxing throws
                // InvalidCastException. Worked: 30000 + 10000 = 40000 becomes -25536 after the
                // cast in an unchecked context.
                Int16 sum = Convert.ToInt16(val);
                Int16 gridVal = Convert.ToInt16(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(Int16)(sum + gridVal));
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateSumByte(object val, int ix, int iy, int iz)
        {
            if (val != null && val != DBNull.Value)
            {
                // Same widening as the short case: 200 + 100 = 300 is an int, and the (byte) cast
                // keeps the low eight bits, storing 44 in an unchecked context. Convert.ToByte
                // throws OverflowException for an input outside 0..255, such as -1 or 256.
                byte sum = Convert.ToByte(val);
                byte gridVal = Convert.ToByte(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(byte)(sum + gridVal));
            }
        }
                /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateIncrementDouble(object val, int ix, int iy, int iz)
        {
            if (val != null && val != DBNull.Value)
            {
                // Only presence matters: any non-null, non-DBNull value, even 0 or a string, adds
                // exactly 1. Worked: a cell at 2.0 offered 7, DBNull and -3 ends at 4.0. A sum
                // grid and a count grid of the same shape fit DivideAndMark and DivideAndIgnore,
                // which take the counts as a GridVariable<int>.
                double gridVal = Convert.ToDouble(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(1.0d + gridVal));
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateIncrementFloat(object val, int ix, int iy, int iz)
        {
            if (val != null && val != DBNull.Value)
            {
                // Float counter; a float holds consecutive integers exactly only up to 16777216,
                // past which adding 1.0f leaves the cell unchanged.
                float gridVal = Convert.ToSingle(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(1.0f + gridVal));
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateIncrementDecimal(object val, int ix, int iy, int iz)
        {
            if (val != null && val != DBNull.Value)
            {
                // Decimal counter; adding 1.0m keeps the count exact across the whole decimal
                // range.
                decimal gridVal = Convert.ToDecimal(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(1.0m + gridVal));
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateIncrementLong(object val, int ix, int iy, int iz)
        {
            if (val != null && val != DBNull.Value)
            {
                // Long counter adding 1L per non-null value; at Int64.MaxValue the next increment
                // wraps in an unchecked context.
                Int64 gridVal = Convert.ToInt64(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(1L + gridVal));
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateIncrementInt(object val, int ix, int iy, int iz)
        {
            if (val != null && val != DBNull.Value)
            {
                // Int counter; the int result unboxes directly as T.
                int gridVal = Convert.ToInt32(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(1 + gridVal));
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateIncrementShort(object val, int ix, int iy, int iz)
        {
            if (val != null && val != DBNull.Value)
            {
                // The int sum 1 + gridVal is narrowed with (Int16) so the boxed value unboxes as
                // short; at 32767 the next increment wraps to -32768 in an unchecked context.
                Int16 gridVal = Convert.ToInt16(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(Int16)(1 + gridVal));
            }
        }
        /// <summary>
        /// Math for the type.
        /// </summary>
        public void AggregateIncrementByte(object val, int ix, int iy, int iz)
        {
            if (val != null && val != DBNull.Value)
            {
                // As with short, the (byte) cast is needed for unboxing; a count at 255 wraps back
                // to 0 on the next increment.
                byte gridVal = Convert.ToByte(_grid[ix, iy, iz]);
                _grid[ix, iy, iz] = (T)((IConvertible)(byte)(1 + gridVal));
            }
        }

        /// <summary>
        /// Set a progress indicator Func for this grid.
        /// </summary>
        public Func<int,bool> ProgressHandler
        {
            // The handler receives a whole percentage and its true result cancels the running
            // operation; null turns reporting off.
            get { return _progress; }
            set { _progress = value; }
        }
        // Call the progress delegate and check to see if returns false, if so throw
        // and exit from the grid.  Or if someone else does before.  This jector
        // works as an interruptor from another computing context or UI thread.
        void ReportProgress(int ip, int tot)
        {
            // With no handler there is nothing to ask, so the loops run to completion.
            if (ProgressHandler == null)
            {
                return;
            }
            // returns true for cancel
            if (ProgressHandler(ip*100/tot))
            {
                // Cancellation is a plain Exception thrown from inside the processing loop, so the
                // operation stops partway and the caller must catch it; cells already handled keep
                // their new values. Worked: with done = 3000 and tot = 12000 the handler receives
                // 3000*100/12000 = 25.
                throw new Exception("Grid operation cancelled");
            }
        }


        // A delegate used to provide convenient point locations when processing a grid.
        public delegate void PointProcessDelegate(T val, GridZ.LocationCell loc);
        /// <summary>
        /// Process the points processing the parameters.
        /// </summary>
        public void ProcessPoints(SPoint3D basePoint, SPoint3D vx,
                                    SPoint3D vy, SPoint3D vz, 
            PointProcessDelegate proc)
        {
            // Visits every cell in ix, iy, iz order and passes non-missing values to proc with a
            // reused cell object. The location for cell (ix, iy, iz) is built by a half step from
            // the base point on each axis plus one whole step per earlier index, i.e. basePoint +
            // (ix + 0.5)vx + (iy + 0.5)vy + (iz + 0.5)vz as the point operators combine them.
            int nx = _grid.GetLength(0);      // x direction
            int ny = _grid.GetLength(1);      // y direction
            int nz = _grid.GetLength(2);      // z direction

            // this is where location accumulates, it will be passed in with each item.
            SPoint3D pix = basePoint + vx / 2.0;  

            // add and reuse, procedures better not hang onto the itern..
            GridZ.LocationCell item = new GridZ.LocationCell();
            // The step vectors are set once on the shared cell object; only its indices and
            // location change inside the loops.
            item.Vx = vx;
            item.Vy = vy;
            item.Vz = vz;
            T val;

            // tot serves only as the divisor of the progress percentage; if any dimension is zero
            // the loops never run, so ReportProgress is never called with tot = 0.
            int tot = nx*ny*nz;
            int done = 0;   // for reporting progress

            for (int ix = 0; ix < nx; ix++)
            {
                // location updated here
                SPoint3D piy = pix + vy / 2.0;    
                // Each loop level writes its index as it starts, so proc sees all three indices of
                // the current cell, and piy restarts from the current pix for every ix.
                item.Ix = ix;

                for (int iy = 0; iy < ny; iy++)
                {
                    // location updated here
                    SPoint3D piz = piy + vz / 2.0;  
                    item.Iy = iy;

                    for (int iz = 0; iz < nz; iz++)
                    {
                        item.Iz = iz;
                        val = _grid[ix, iy, iz];
                        if (!IsMissing(val))
                        {
                            // Location is set only for cells handed to proc, but piz below
                            // advances for every cell, so skipping a missing cell does not shift
                            // later positions. Worked with base (0,0,0) and vz = (0,0,2), leaving
                            // x and y aside: iz = 0 sits at z = 1 and iz = 3 at z = 7.
                            item.Location = piz;
                            proc(val, item);
                        }
                        piz += vz;

                        // Every once and awhile check for cancel
                        if ((done % 1000) == 0)
                        {
                            // Checked every 1000 cells beginning with the first, at done = 0,
                            // 1000, 2000 and so on, so cancellation can only take effect at those
                            // points.
                            ReportProgress(done, tot);
                        }
                        done++;

                    }
                    // piy and pix advance only after their inner loops finish, stepping one cell
                    // along y and x respectively.
                    piy += vy;
                }
                pix += vx;
            }
        }


        /// <summary>
        /// Process the points by changing the values to the function results.
        /// </summary>
        public void ProcessInPlace(Func<T, T> fun)
        {
            // Applies fun to every cell, missing ones included, writing each result back before
            // moving on, so fun alone decides how NaN or MinValue markers are treated; splits are
            // not visited. If the handler cancels, earlier cells hold results and later ones their
            // old values.
            int nx = _grid.GetLength(0);      // x direction
            int ny = _grid.GetLength(1);      // y direction
            int nz = _grid.GetLength(2);      // z direction

            int tot = nx * ny * nz;
            int done = 0;   // for reporting progress

            for (int ix = 0; ix < nx; ix++)
            {
                for (int iy = 0; iy < ny; iy++)
                {
                    for (int iz = 0; iz < nz; iz++)
                    {
                        _grid[ix, iy, iz] = fun(_grid[ix, iy, iz]);

                        // Every once and awhile check for cancel
                        if ((done % 1000) == 0)
                        {
                            ReportProgress(done, tot);
                        }
                        done++;
                    }
                }
            }
        }
        /// <summary>
        /// Given a process return back a new object.
        /// </summary>
        public GridVariable<U> Process<U>(Func<T, U> fun)
            where U : struct, IComparable, IConvertible
        {
            // Builds a grid of another element type cell by cell; the result has the same shape,
            // an empty name and no splits, and this grid is left unchanged. Worked: Process<int>(v
            // => (int)v) on a double grid holding 2.7 stores 2.
            int nx = _grid.GetLength(0);      // x direction
            int ny = _grid.GetLength(1);      // y direction
            int nz = _grid.GetLength(2);      // z direction

            GridVariable<U> rets = new GridVariable<U>(nx, ny, nz);
            // rg aliases the result's array, so the writes below fill the returned grid directly.
            U[, ,] rg = rets._grid;

            int tot = nx * ny * nz;
            int done = 0;   // for reporting progress

            for (int ix = 0; ix < nx; ix++)
            {
                for (int iy = 0; iy < ny; iy++)
                {
                    for (int iz = 0; iz < nz; iz++)
                    {
                        rg[ix, iy, iz] = fun(_grid[ix, iy, iz]);

                        // Every once and awhile check for cancel
                        if ((done % 1000) == 0)
                        {
                            ReportProgress(done, tot);
                        }
                        done++;
                    }
                }
            }
            return rets;
        }
        /// <summary>
        /// Process object and this object into a new output object.
        /// </summary>
        public GridVariable<V> Process<U, V>(GridVariable<U> rhs, Func<T, U, V> fun)
            where U : struct, IComparable, IConvertible
            where V : struct, IComparable, IConvertible
        {
            // rhs is read with this grid's indices, so it must be at least as large in every
            // dimension, or an IndexOutOfRangeException interrupts the loop. Worked: Process(b,
            // (a, c) => a - c) on two double grids yields their cell-wise difference as a new
            // grid.
            int nx = _grid.GetLength(0);      // x direction
            int ny = _grid.GetLength(1);      // y direction
            int nz = _grid.GetLength(2);      // z direction

            GridVariable<V> rets = new GridVariable<V>(nx, ny, nz);
            V[, ,] rg = rets._grid;
            U[, ,] rgrhs = rhs._grid;

            int tot = nx * ny * nz;
            int done = 0;   // for reporting progress

            for (int ix = 0; ix < nx; ix++)
            {
                for (int iy = 0; iy < ny; iy++)
                {
                    for (int iz = 0; iz < nz; iz++)
                    {
                        rg[ix, iy, iz] = fun(_grid[ix, iy, iz], rgrhs[ix, iy, iz]);
                        // Every once and awhile check for cancel
                        if ((done % 1000) == 0)
                        {
                            ReportProgress(done, tot);
                        }
                        done++;
                    }
                }
            }
            return rets;
        }
        /// <summary>
        /// Perform cut and fill calculations to determine the sums of volumes for analysis
        /// of how a grid fits into the bottom grid.  This is a method of comparisiom.
        /// </summary>
        /// <param name="cut">Returns the total volume cut from the bottom grid.</param>
        /// <param name="fill">Returns the total volume needed to flow on top of it.</param>
        public void CutAndFill(GridVariable<T> bottom, out double cut, out double fill)
        {
            // Shapes must match; a mismatch throws before any summing starts.
            CheckConforms(bottom);

            int nx = _grid.GetLength(0);      // x direction
            int ny = _grid.GetLength(1);      // y direction
            int nz = _grid.GetLength(2);      // z direction

            // Both totals start at zero and only grow: fill gathers positive top-minus-bottom
            // differences and cut gathers the size of the negative ones.
            cut = 0.0;
            fill = 0.0 ;

            T[, ,] rg = _grid;
            T[, ,] bg = bottom._grid;

            double diff;

            for (int ix = 0; ix < nx; ix++)
            {
                for (int iy = 0; iy < ny; iy++)
                {
                    for (int iz = 0; iz < nz; iz++)
                    {
                        // Values pass through double so one formula serves every T. Worked: top 5,
                        // bottom 3 adds 2 to fill; top 1, bottom 4 gives diff -3 and adds 3 to
                        // cut; equal values add 0 to cut.
                        diff = Convert.ToDouble(rg[ix, iy, iz]) - Convert.ToDouble(bg[ix, iy, iz]);
                        if (diff > 0)
                        {
                            fill += diff; 
                        }
                        else if (!double.IsNaN(diff))
                        {
                            // A NaN diff, from a NaN cell in a double or float grid on either
                            // side, fails diff > 0 and then this test, so it reaches neither
                            // total.
                            cut -= diff ;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Perform cut and fill calculations to determine the sums of volumes for analysis
        /// of how a grid fits into the bottom grid.  This is a method of comparisiom.
        /// This method can handle different data types.
        /// </summary>
        /// <param name="values">Receives the pairs of top and bottom values.</param>
        public static void CutAndFill(IGridVariable top, IGridVariable bottom, CutAndFillLevelList values)
        {
            // Works through IGridVariable so the two grids need not share a static type, but they
            // must share dimensions and element type; each branch then casts RawData to the
            // concrete array and passes the pairs it accepts to values.Add in ix, iy, iz order.
            int nx = top.NX;      // x direction
            int ny = top.NY;      // y direction
            int nz = top.NZ;      // z direction

            if (nx != bottom.NX || ny != bottom.NY || nz != bottom.NZ)
            {
                throw new SpatialVUException("Nonconforming grids in cut and fill");
            }
            if (top.ComponentType != bottom.ComponentType)
            {
                throw new SpatialVUException("Types of grid components mismatch in Cut and Fill");
            }
            // values.Zero() runs only after both checks pass, so a failed check leaves the list as
            // it was.
            values.Zero();
            if (top.ComponentType == typeof(double))
            {
                double[, ,] ta = top.RawData as double[, ,];
                double[, ,] ba = bottom.RawData as double[, ,];
                double tv;
                double bv;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            tv = ta[ix, iy, iz];
                            bv = ba[ix, iy, iz];
                            // A pair is passed on only when neither side is NaN, so a missing cell
                            // on either grid drops that position from the list.
                            if (!double.IsNaN(tv) && !double.IsNaN(bv))
                            {
                                values.Add(tv, bv);
                            }
                        }
                    }
                }
            }
            else if (top.ComponentType == typeof(float))
            {
                float[, ,] ta = top.RawData as float[, ,];
                float[, ,] ba = bottom.RawData as float[, ,];
                float tv;
                float bv;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            tv = ta[ix, iy, iz];
                            bv = ba[ix, iy, iz];
                            // Float pairs are screened with float.IsNaN in the same way before
                            // reaching values.Add.
                            if (!float.IsNaN(tv) && !float.IsNaN(bv))
                            {
                                values.Add(tv, bv);
                            }
                        }
                    }
                }
            }
            else if (top.ComponentType == typeof(byte))
            {
                byte[, ,] ta = top.RawData as byte[, ,];
                byte[, ,] ba = bottom.RawData as byte[, ,];
                byte tv;
                byte bv;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            tv = ta[ix, iy, iz];
                            bv = ba[ix, iy, iz];
                            if (!double.IsNaN(tv) && !double.IsNaN(bv))
                            {
                                values.Add(tv, bv);
                            }
                        }
                    }
                }
            }
            else if (top.ComponentType == typeof(short))
            {
                short[, ,] ta = top.RawData as short[, ,];
                short[, ,] ba = bottom.RawData as short[, ,];
                short tv;
                short bv;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            tv = ta[ix, iy, iz];
                            bv = ba[ix, iy, iz];
                            if (!double.IsNaN(tv) && !double.IsNaN(bv))
                            {
                                values.Add(tv, bv);
                            }
                        }
                    }
                }
            }
            else if (top.ComponentType == typeof(int))
            {
                int[, ,] ta = top.RawData as int[, ,];
                int[, ,] ba = bottom.RawData as int[, ,];
                int tv;
                int bv;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            tv = ta[ix, iy, iz];
                            bv = ba[ix, iy, iz];
                            if (!double.IsNaN(tv) && !double.IsNaN(bv))
                            {
                                values.Add(tv, bv);
                            }
                        }
                    }
                }
            }
            else if (top.ComponentType == typeof(decimal))
            {
                decimal[, ,] ta = top.RawData as decimal[, ,];
                decimal[, ,] ba = bottom.RawData as decimal[, ,];
                decimal tv;
                decimal bv;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            tv = ta[ix, iy, iz];
                            bv = ba[ix, iy, iz];
                            // Decimal has no NaN, so decimal.MinValue is the screen here, matching
                            // IsMissing; accepted pairs are converted explicitly to double, which
                            // rounds values carrying more digits than a double holds.
                            if (tv != decimal.MinValue && bv != decimal.MinValue)
                            {
                                values.Add((double)tv, (double)bv);
                            }
                        }
                    }
                }
            }
            else if (top.ComponentType == typeof(long))
            {
                long[, ,] ta = top.RawData as long[, ,];
                long[, ,] ba = bottom.RawData as long[, ,];
                long tv;
                long bv;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            tv = ta[ix, iy, iz];
                            bv = ba[ix, iy, iz];
                            if (!double.IsNaN(tv) && !double.IsNaN(bv))
                            {
                                values.Add(tv, bv);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set the value for all items in the grid matrix and in any splits.
        /// </summary>
        /// <param name="value"></param>
        public void SetValue(T value)
        {
            // Set in the grid.
            int nx = _grid.GetLength(0);
            // Fills the main array and then every split array with the same value, so passing NaN
            // marks the whole grid, splits included, as missing.
            int ny = _grid.GetLength(1);
            int nz = _grid.GetLength(2);
            T[, ,] st;
            for (int ix = 0; ix < nx; ix++)
            {
                for (int iy = 0; iy < ny; iy++)
                {
                    for (int iz = 0; iz < nz; iz++)
                    {
                        _grid[ix, iy, iz] = value;
                    }
                }
            }
            // Set in any splits.
            foreach (KeyValuePair<int, T[, ,]> item in _splitMap)
            {
                // Each split has its own dimensions, so the bounds come from the split array
                // rather than being reused from the main grid.
                st = item.Value;
                nx = st.GetLength(0);
                ny = st.GetLength(1);
                nz = st.GetLength(2);
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            st[ix, iy, iz] = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Change the values in the matrix to uninitialized state.  This is not default(T)
        /// because there are types that are structs so zero is not the right value as default(T).
        /// For example, a variable of type FID, will have zero value, but that is not considered
        /// missing.  So setting to NaN is what this method does.
        /// </summary>
        public void ClearValues()
        {
            // cases because of struct types, nullable types would work fine
            // in the IsMissing methods
            if (ComponentType == typeof(double))
            {
                (this as GridVariable<double>).SetValue(double.NaN);
            }
            else if (ComponentType == typeof(float))
            {
                (this as GridVariable<float>).SetValue(float.NaN);
            }
            else if (ComponentType == typeof(decimal))
            {
                (this as GridVariable<decimal>).SetValue(decimal.MinValue);
            }
            else if (ComponentType == typeof(long))
            {
                (this as GridVariable<long>).SetValue(0L);
            }
            else if (ComponentType == typeof(int))
            {
                (this as GridVariable<int>).SetValue(0);
            }
            else if (ComponentType == typeof(short))
            {
                (this as GridVariable<short>).SetValue(0);
            }
            else if (ComponentType == typeof(byte))
            {
                (this as GridVariable<byte>).SetValue(byte.MinValue);
            }
            else
            {
                // Reached for element types outside the seven supported ones, such as uint, char
                // or bool, which satisfy the class constraints but have no clearing rule; the grid
                // is left unchanged.
                throw new SpatialVUException("Invalid variable type for clearing value");
            }
        }

        #region Grid Scale and Math

        /// <summary>
        /// Vector addition (differently sized grids won't work)
        /// </summary>
        public void AddFrom(GridVariable<T> rhs)
        {
            // Adds rhs into this grid in place after the shape check, leaving rhs unchanged; NaN
            // in either cell makes a double or float result NaN, and element types outside the
            // seven branches leave the grid as it was without an error.
            CheckConforms(rhs);
            int nx = _grid.GetLength(0);
            int ny = _grid.GetLength(1);
            int nz = _grid.GetLength(2);

            // some code duplication here is required by compiler (using == for equals)

            if (typeof(T) == typeof(double))
            {
                // The as cast to double[,,] succeeds only because T is double in this branch; the
                // concrete array type is what lets the built-in + apply, since T itself offers no
                // arithmetic operators.
                double[, ,] lg = _grid as double[, ,];
                double[, ,] rg = rhs._grid as double[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            lg[ix, iy, iz] += rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(decimal))
            {
                decimal[, ,] lg = _grid as decimal[, ,];
                decimal[, ,] rg = rhs._grid as decimal[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            lg[ix, iy, iz] += rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(float))
            {
                float[, ,] lg = _grid as float[, ,];
                float[, ,] rg = rhs._grid as float[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            lg[ix, iy, iz] += rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(int))
            {
                int[, ,] lg = _grid as int[, ,];
                int[, ,] rg = rhs._grid as int[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            lg[ix, iy, iz] += rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(short))
            {
                short[, ,] lg = _grid as short[, ,];
                short[, ,] rg = rhs._grid as short[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // short + short yields int in C#, so the sum is cast back; 30000 +
                            // 10000 stores -25536 in an unchecked context.
                            lg[ix, iy, iz] = (short)(lg[ix, iy, iz] + rg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(byte))
            {
                byte[, ,] lg = _grid as byte[, ,];
                byte[, ,] rg = rhs._grid as byte[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // Byte addition also goes through int and keeps the low eight bits,
                            // e.g. 250 + 10 stores 4 in an unchecked context.
                            lg[ix, iy, iz] = (byte)(lg[ix, iy, iz] + rg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(long))
            {
                long[, ,] lg = _grid as long[, ,];
                long[, ,] rg = rhs._grid as long[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            lg[ix, iy, iz] += rg[ix, iy, iz];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Needs a test before it is used!!!
        /// </summary>
        public static GridVariable<T> operator *(GridVariable<T> lhs, double value)
        {
            // Returns a new grid with no name and no splits; lhs is left unchanged.
            int nx = lhs._grid.GetLength(0);
            int ny = lhs._grid.GetLength(1);
            int nz = lhs._grid.GetLength(2);

            GridVariable<T> retg = new GridVariable<T>(nx, ny, nz);

            if (typeof(T) == typeof(double))
            {
                double[, ,] lg = lhs._grid as double[, ,];
                double[, ,] rg = retg._grid as double[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // NaN cells stay NaN, since NaN times any number is NaN.
                            rg[ix, iy, iz] = value * lg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(decimal))
            {
                decimal[, ,] lg = lhs._grid as decimal[, ,];
                decimal[, ,] rg = retg._grid as decimal[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // The factor is converted to decimal first; a NaN, infinite or
                            // too-large double makes that conversion throw OverflowException, and
                            // the product itself is exact within decimal precision.
                            rg[ix, iy, iz] = (decimal)value * lg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(float))
            {
                float[, ,] lg = lhs._grid as float[, ,];
                float[, ,] rg = retg._grid as float[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // The product is computed in double and narrowed to float, rounding to
                            // the nearest float.
                            rg[ix, iy, iz] = (float)(value * lg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(int))
            {
                int[, ,] lg = lhs._grid as int[, ,];
                int[, ,] rg = retg._grid as int[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // The double product is truncated toward zero by the cast: 2.5 * 3 =
                            // 7.5 stores 7, and 2.5 * -3 = -7.5 stores -7.
                            rg[ix, iy, iz] = (int)(value * lg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(short))
            {
                short[, ,] lg = lhs._grid as short[, ,];
                short[, ,] rg = retg._grid as short[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // Truncation as for int, narrowed to short; a product outside the
                            // short range gives an unspecified value under an unchecked
                            // double-to-short conversion.
                            rg[ix, iy, iz] = (short)(value * lg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(byte))
            {
                byte[, ,] lg = lhs._grid as byte[, ,];
                byte[, ,] rg = retg._grid as byte[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // Truncation as for int, e.g. 0.5 * 9 = 4.5 stores 4.
                            rg[ix, iy, iz] = (byte)(value * lg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(long))
            {
                long[, ,] lg = lhs._grid as long[, ,];
                long[, ,] rg = retg._grid as long[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // The product is formed in double, so long cells above 2^53 lose low
                            // bits before the cast back.
                            rg[ix, iy, iz] = (long)(value * lg[ix, iy, iz]);
                        }
                    }
                }
            }
            else
            {
                // Unsupported element types throw here before retg is returned; Scale has no such
                // branch and leaves those grids unchanged.
                throw new SpatialVUException("Invalid grid type for scaling");
            }
            return retg;
        }
        /// <summary>
        /// Needs a test before it is used!!!
        /// </summary>
        public void Scale(double value)
        {
            // In-place counterpart of the grid-times-double operator: the same conversions and
            // truncation apply, each cell is overwritten, and splits are not scaled.
            int nx = _grid.GetLength(0);
            int ny = _grid.GetLength(1);
            int nz = _grid.GetLength(2);

            if (typeof(T) == typeof(double))
            {
                double[, ,] lg = _grid as double[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // Scaling by 0 sets finite cells to 0 but leaves NaN cells NaN.
                            lg[ix, iy, iz] = value * lg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(decimal))
            {
                decimal[, ,] lg = _grid as decimal[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // (decimal)value is evaluated for every cell and throws
                            // OverflowException for a NaN or out-of-range factor on the first
                            // cell, before anything is written.
                            lg[ix, iy, iz] = (decimal)value * lg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(float))
            {
                float[, ,] lg = _grid as float[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            lg[ix, iy, iz] = (float)(value * lg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(int))
            {
                int[, ,] lg = _grid as int[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // Truncates toward zero per cell, so scaling by 0.5 turns 3 into 1 and
                            // -3 into -1.
                            lg[ix, iy, iz] = (int)(value * lg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(short))
            {
                short[, ,] lg = _grid as short[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            lg[ix, iy, iz] = (short)(value * lg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(byte))
            {
                byte[, ,] lg = _grid as byte[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            lg[ix, iy, iz] = (byte)(value * lg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(long))
            {
                long[, ,] lg = _grid as long[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            lg[ix, iy, iz] = (long)(value * lg[ix, iy, iz]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Vector addition (differently sized grids won't work)
        /// </summary>
        public static GridVariable<T> operator +(GridVariable<T> lhs, GridVariable<T> rhs)
        {
            // The shape check runs before allocation, so mismatched operands throw without
            // creating a result.
            lhs.CheckConforms(rhs); // on this

            int nx = lhs._grid.GetLength(0);
            int ny = lhs._grid.GetLength(1);
            int nz = lhs._grid.GetLength(2);

            // The result starts zero-filled with no name, and the branch matching T then
            // overwrites every cell.
            GridVariable<T> retg = new GridVariable<T>(nx, ny, nz);

            // some cases need to be in there because compiler cannot deduce constraints that mean pointer semantics
            // on addition like comparing structs as values (==).
            if (typeof(T) == typeof(double))
            {
                double[, ,] lg = lhs._grid as double[, ,];
                double[, ,] rg = rhs._grid as double[, ,];
                double[, ,] pg = retg._grid as double[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] + rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(decimal))
            {
                decimal[, ,] lg = lhs._grid as decimal[, ,];
                decimal[, ,] rg = rhs._grid as decimal[, ,];
                decimal[, ,] pg = retg._grid as decimal[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] + rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(float))
            {
                float[, ,] lg = lhs._grid as float[, ,];
                float[, ,] rg = rhs._grid as float[, ,];
                float[, ,] pg = retg._grid as float[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] + rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(int))
            {
                int[, ,] lg = lhs._grid as int[, ,];
                int[, ,] rg = rhs._grid as int[, ,];
                int[, ,] pg = retg._grid as int[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] + rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(short))
            {
                short[, ,] lg = lhs._grid as short[, ,];
                short[, ,] rg = rhs._grid as short[, ,];
                short[, ,] pg = retg._grid as short[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // Casting back is needed because short arithmetic runs in int; 20000 +
                            // 20000 becomes -25536 in an unchecked context.
                            pg[ix, iy, iz] = (short)(lg[ix, iy, iz] + rg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(byte))
            {
                byte[, ,] lg = lhs._grid as byte[, ,];
                byte[, ,] rg = rhs._grid as byte[, ,];
                byte[, ,] pg = retg._grid as byte[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // Byte sums keep the low eight bits: 200 + 100 stores 44 in an
                            // unchecked context.
                            pg[ix, iy, iz] = (byte)(lg[ix, iy, iz] + rg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(long))
            {
                long[, ,] lg = lhs._grid as long[, ,];
                long[, ,] rg = rhs._grid as long[, ,];
                long[, ,] pg = retg._grid as long[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] + rg[ix, iy, iz];
                        }
                    }
                }
            }
            else
            {
                // Unsupported element types throw after the shape check has passed; the allocated
                // result is simply dropped.
                throw new SpatialVUException("Invalid type for addition of grids");
            }
            return retg;
        }
        /// <summary>
        /// Vector difference (differently sized grids won't work)
        /// </summary>
        public static GridVariable<T> operator -(GridVariable<T> lhs, GridVariable<T> rhs)
        {
            // Same structure as addition, producing lhs minus rhs cell by cell into a new grid.
            lhs.CheckConforms(rhs); // on this

            int nx = lhs._grid.GetLength(0);
            int ny = lhs._grid.GetLength(1);
            int nz = lhs._grid.GetLength(2);

            GridVariable<T> retg = new GridVariable<T>(nx, ny, nz);

            if (typeof(T) == typeof(double))
            {
                double[, ,] lg = lhs._grid as double[, ,];
                double[, ,] rg = rhs._grid as double[, ,];
                double[, ,] pg = retg._grid as double[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] - rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(float))
            {
                float[, ,] lg = lhs._grid as float[, ,];
                float[, ,] rg = rhs._grid as float[, ,];
                float[, ,] pg = retg._grid as float[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] - rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(decimal))
            {
                decimal[, ,] lg = lhs._grid as decimal[, ,];
                decimal[, ,] rg = rhs._grid as decimal[, ,];
                decimal[, ,] pg = retg._grid as decimal[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] - rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(int))
            {
                int[, ,] lg = lhs._grid as int[, ,];
                int[, ,] rg = rhs._grid as int[, ,];
                int[, ,] pg = retg._grid as int[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] - rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(short))
            {
                short[, ,] lg = lhs._grid as short[, ,];
                short[, ,] rg = rhs._grid as short[, ,];
                short[, ,] pg = retg._grid as short[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // short subtraction is computed in int and cast back, so -30000 -
                            // 10000 wraps to 25536 in an unchecked context.
                            pg[ix, iy, iz] = (short)(lg[ix, iy, iz] - rg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(byte))
            {
                byte[, ,] lg = lhs._grid as byte[, ,];
                byte[, ,] rg = rhs._grid as byte[, ,];
                byte[, ,] pg = retg._grid as byte[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // Byte subtraction below zero wraps: 3 - 5 = -2 as int stores 254.
                            pg[ix, iy, iz] = (byte)(lg[ix, iy, iz] - rg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(long))
            {
                long[, ,] lg = lhs._grid as long[, ,];
                long[, ,] rg = rhs._grid as long[, ,];
                long[, ,] pg = retg._grid as long[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] - rg[ix, iy, iz];
                        }
                    }
                }
            }
            else
            {
                throw new SpatialVUException("Invalid type for subtraction of grids");
            }
            return retg;
        }
        /// <summary>
        /// Vector product (differently sized grids won't work)
        /// </summary>
        public static GridVariable<T> operator *(GridVariable<T> lhs, GridVariable<T> rhs)
        {
            // Cell-wise product, not a matrix product: each result cell is lhs times rhs at the
            // same index.
            lhs.CheckConforms(rhs); // on this

            int nx = lhs._grid.GetLength(0);
            int ny = lhs._grid.GetLength(1);
            int nz = lhs._grid.GetLength(2);

            GridVariable<T> retg = new GridVariable<T>(nx, ny, nz);

            if (typeof(T) == typeof(double))
            {
                double[, ,] lg = lhs._grid as double[, ,];
                double[, ,] rg = rhs._grid as double[, ,];
                double[, ,] pg = retg._grid as double[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] * rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(decimal))
            {
                decimal[, ,] lg = lhs._grid as decimal[, ,];
                decimal[, ,] rg = rhs._grid as decimal[, ,];
                decimal[, ,] pg = retg._grid as decimal[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] * rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(float))
            {
                float[, ,] lg = lhs._grid as float[, ,];
                float[, ,] rg = rhs._grid as float[, ,];
                float[, ,] pg = retg._grid as float[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] * rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(int))
            {
                int[, ,] lg = lhs._grid as int[, ,];
                int[, ,] rg = rhs._grid as int[, ,];
                int[, ,] pg = retg._grid as int[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] * rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(short))
            {
                short[, ,] lg = lhs._grid as short[, ,];
                short[, ,] rg = rhs._grid as short[, ,];
                short[, ,] pg = retg._grid as short[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // 200 * 200 = 40000 as int wraps to -25536 when cast to short in an
                            // unchecked context.
                            pg[ix, iy, iz] = (short)(lg[ix, iy, iz] * rg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(byte))
            {
                byte[, ,] lg = lhs._grid as byte[, ,];
                byte[, ,] rg = rhs._grid as byte[, ,];
                byte[, ,] pg = retg._grid as byte[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // 16 * 16 = 256 stores 0 after the byte cast.
                            pg[ix, iy, iz] = (byte)(lg[ix, iy, iz] * rg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(long))
            {
                long[, ,] lg = lhs._grid as long[, ,];
                long[, ,] rg = rhs._grid as long[, ,];
                long[, ,] pg = retg._grid as long[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // Long products wrap on overflow in an unchecked context.
                            pg[ix, iy, iz] = lg[ix, iy, iz] * rg[ix, iy, iz];
                        }
                    }
                }
            }
            else
            {
                throw new SpatialVUException("Invalid type for multiplication of grids");
            }
            return retg;
        }
        /// <summary>
        /// Divide this by the contents of rhs.
        /// </summary>
        public void DivideAndMark(GridVariable<int> rhs)
        {
            // Divides this grid in place by the matching int cell of rhs; a cell whose divisor is
            // zero or negative gets NaN or decimal.MinValue for double, float and decimal, and
            // zero for the integer types. Worked: a double cell 12.0 with divisor 4 becomes 3.0,
            // and with divisor 0 becomes NaN.
            CheckConforms(rhs); // on this
            int nx = NX;
            int ny = NY;
            int nz = NZ;
            if (typeof(T) == typeof(double))
            {
                double[, ,] lg = _grid as double[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                // The int divisor is promoted to double, so 7.0 / 2 gives 3.5.
                                lg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                            }
                            else
                            {
                                lg[ix, iy, iz] = Double.NaN;
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(decimal))
            {
                decimal[, ,] lg = _grid as decimal[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                // Decimal division by the promoted int is exact within decimal
                                // precision, e.g. 1m / 3 gives 0.3333333333333333333333333333.
                                lg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                            }
                            else
                            {
                                lg[ix, iy, iz] = decimal.MinValue;
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(float))
            {
                float[, ,] lg = _grid as float[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                lg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                            }
                            else
                            {
                                lg[ix, iy, iz] = float.NaN;
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(int))
            {
                int[, ,] lg = _grid as int[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                // Integer division truncates toward zero: 7 / 2 stores 3 and -7 /
                                // 2 stores -3.
                                lg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                            }
                            else
                            {
                                lg[ix, iy, iz] = 0;
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(short))
            {
                short[, ,] lg = _grid as short[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                // The short is promoted to int for the division and cast back;
                                // with a positive divisor the quotient is never larger in
                                // magnitude than the dividend, so the cast cannot wrap.
                                lg[ix, iy, iz] = (short)(lg[ix, iy, iz] / rg[ix, iy, iz]);
                            }
                            else
                            {
                                lg[ix, iy, iz] = 0;
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(byte))
            {
                byte[, ,] lg = _grid as byte[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                // As with short, a positive divisor keeps the quotient within
                                // 0..255, so the byte cast cannot wrap.
                                lg[ix, iy, iz] = (byte)(lg[ix, iy, iz] / rg[ix, iy, iz]);
                            }
                            else
                            {
                                lg[ix, iy, iz] = byte.MinValue;
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(long))
            {
                long[, ,] lg = _grid as long[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                // The int divisor is promoted to long, and the quotient truncates
                                // toward zero.
                                lg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                            }
                            else
                            {
                                lg[ix, iy, iz] = 0L;
                            }
                        }
                    }
                }
            }
            else
            {
                // Other element types throw after the shape check; no cell has been modified by
                // then.
                throw new SpatialVUException("Invalid type for division of grids");
            }
        }
        /// <summary>
        /// Divide this by the contents of rhs.
        /// </summary>
        public void DivideAndIgnore(GridVariable<int> rhs)
        {
            // Same in-place division as DivideAndMark, except that a cell whose divisor is zero or
            // negative keeps its current value. Worked: a cell 12 with divisor 0 stays 12, and
            // with divisor 3 becomes 4.
            CheckConforms(rhs); // on this
            int nx = NX;
            int ny = NY;
            int nz = NZ;
            if (typeof(T) == typeof(double))
            {
                double[, ,] lg = _grid as double[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                // Only strictly positive divisors are used, so no branch of this
                                // method divides by zero.
                                lg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(decimal))
            {
                decimal[, ,] lg = _grid as decimal[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                lg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(float))
            {
                float[, ,] lg = _grid as float[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                lg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(int))
            {
                int[, ,] lg = _grid as int[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                lg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(short))
            {
                short[, ,] lg = _grid as short[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                lg[ix, iy, iz] = (short)(lg[ix, iy, iz] / rg[ix, iy, iz]);
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(byte))
            {
                byte[, ,] lg = _grid as byte[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                lg[ix, iy, iz] = (byte)(lg[ix, iy, iz] / rg[ix, iy, iz]);
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(long))
            {
                long[, ,] lg = _grid as long[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] > 0)
                            {
                                lg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                            }
                        }
                    }
                }
            }
            else
            {
                throw new SpatialVUException("Invalid type for division of grids");
            }
        }

        /// <summary>
        /// Mask the values in this grid with the grid but don't divide.  Missing remains
        /// missing, values not in the mask get a missing value.  Mask must be zero values
        /// or missing values only.
        /// </summary>
        /// <param name="rhs">The mask.  Zero values cause missing values.</param>
        public void MarkMissing(GridVariable<int> rhs)
        {
            // Masks this grid in place by rhs: each cell whose mask value is exactly 0 receives
            // the type's marker, and every other mask value, negative ones included, leaves the
            // cell as it is.
            CheckConforms(rhs); // on this
            int nx = NX;
            int ny = NY;
            int nz = NZ;
            if (typeof(T) == typeof(double))
            {
                double[, ,] lg = _grid as double[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] == 0)
                            {
                                // NaN is the marker IsMissing recognises for double, so masked
                                // cells drop out of Range, AllValues and ProcessPoints.
                                lg[ix, iy, iz] = Double.NaN;
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(decimal))
            {
                decimal[, ,] lg = _grid as decimal[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] == 0)
                            {
                                lg[ix, iy, iz] = decimal.MinValue;
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(float))
            {
                float[, ,] lg = _grid as float[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] == 0)
                            {
                                lg[ix, iy, iz] = float.NaN;
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(int))
            {
                int[, ,] lg = _grid as int[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] == 0)
                            {
                                // Int32.MinValue matches the int test in IsMissing, so masked
                                // cells disappear from Range and AllValues.
                                lg[ix, iy, iz] = Int32.MinValue;
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(short))
            {
                short[, ,] lg = _grid as short[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] == 0)
                            {
                                lg[ix, iy, iz] = Int16.MinValue;
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(byte))
            {
                byte[, ,] lg = _grid as byte[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] == 0)
                            {
                                // byte.MinValue is 0, and IsMissing never reports a byte as
                                // missing.
                                lg[ix, iy, iz] = byte.MinValue;
                            }
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(long))
            {
                long[, ,] lg = _grid as long[, ,];
                int[, ,] rg = rhs._grid;
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            if (rg[ix, iy, iz] == 0)
                            {
                                lg[ix, iy, iz] = Int64.MinValue;
                            }
                        }
                    }
                }
            }
            else
            {
                throw new SpatialVUException("Invalid type for mark missing");
            }
        }

        /// <summary>
        /// Vector division (differently sized grids won't work)
        /// </summary>
        public static GridVariable<T> operator /(GridVariable<T> lhs, GridVariable<T> rhs)
        {
            // Cell-wise quotient lhs / rhs into a new grid. For double and float a zero divisor
            // gives infinity or, for 0 / 0, NaN; for decimal and the integer types it throws
            // DivideByZeroException partway through.
            lhs.CheckConforms(rhs); // on this

            int nx = lhs._grid.GetLength(0);
            int ny = lhs._grid.GetLength(1);
            int nz = lhs._grid.GetLength(2);

            GridVariable<T> retg = new GridVariable<T>(nx, ny, nz);

            if (typeof(T) == typeof(double))
            {
                double[, ,] lg = lhs._grid as double[, ,];
                double[, ,] rg = rhs._grid as double[, ,];
                double[, ,] pg = retg._grid as double[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // Worked: 1.0 / 0.0 gives positive infinity, while 0.0 / 0.0 gives NaN
                            // and so becomes a missing cell.
                            pg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(decimal))
            {
                decimal[, ,] lg = lhs._grid as decimal[, ,];
                decimal[, ,] rg = rhs._grid as decimal[, ,];
                decimal[, ,] pg = retg._grid as decimal[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(float))
            {
                float[, ,] lg = lhs._grid as float[, ,];
                float[, ,] rg = rhs._grid as float[, ,];
                float[, ,] pg = retg._grid as float[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(int))
            {
                int[, ,] lg = lhs._grid as int[, ,];
                int[, ,] rg = rhs._grid as int[, ,];
                int[, ,] pg = retg._grid as int[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(short))
            {
                short[, ,] lg = lhs._grid as short[, ,];
                short[, ,] rg = rhs._grid as short[, ,];
                short[, ,] pg = retg._grid as short[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // short division runs in int: -32768 / -1 = 32768, which becomes
                            // -32768 after the cast in an unchecked context.
                            pg[ix, iy, iz] = (short)(lg[ix, iy, iz] / rg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(byte))
            {
                byte[, ,] lg = lhs._grid as byte[, ,];
                byte[, ,] rg = rhs._grid as byte[, ,];
                byte[, ,] pg = retg._grid as byte[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = (byte)(lg[ix, iy, iz] / rg[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(long))
            {
                long[, ,] lg = lhs._grid as long[, ,];
                long[, ,] rg = rhs._grid as long[, ,];
                long[, ,] pg = retg._grid as long[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            pg[ix, iy, iz] = lg[ix, iy, iz] / rg[ix, iy, iz];
                        }
                    }
                }
            }
            else
            {
                throw new SpatialVUException("Invalid type for division of grids");
            }
            return retg;

        }
        #endregion

        #region IGridVariable interface
        /// <summary>
        /// Quick returns an enumerator written as a method that will harvest
        /// all the values in the grid.
        /// </summary>
        IEnumerable<object> IGridVariable.AllValues()
        {
            // Wraps the typed iterator and boxes each non-missing value, so consumers of the
            // interface see the same values in the same ix, iy, iz order.
            foreach (T item in AllValues())
            {
                yield return item;
            }
        }

        /// <summary>
        /// Assign from another grid, converting the types.
        /// </summary>
        public void Assign<U>(GridVariable<U> rhs)
            where U : struct, IComparable, IConvertible
        {
            // Copies rhs into this grid's existing array, converting element type where needed;
            // shapes must match, neither name nor splits are copied, and element types outside the
            // seven branches leave the grid unchanged.
            CheckConforms(rhs); // on this

            int nx = _grid.GetLength(0);
            int ny = _grid.GetLength(1);
            int nz = _grid.GetLength(2);
            U[, ,] src = rhs._grid;

            // When T and U are the same type, _grid as U[,,] returns this array itself, so values
            // are copied unconverted, markers included.
            if (typeof(T) == typeof(U))
            {
                // Use this quick simple approach
                U[, ,] dest = _grid as U[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            dest[ix, iy, iz] = src[ix, iy, iz];
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(double))
            {
                double[, ,] lg = _grid as double[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            lg[ix, iy, iz] = Convert.ToDouble(src[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(decimal))
            {
                decimal[, ,] lg = _grid as decimal[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // Convert.ToDecimal throws OverflowException for a NaN, infinite or
                            // too-large source, so a double or float grid holding NaN cells stops
                            // the copy at the first one.
                            lg[ix, iy, iz] = Convert.ToDecimal(src[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(float))
            {
                float[, ,] lg = _grid as float[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            lg[ix, iy, iz] = Convert.ToSingle(src[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(long))
            {
                long[, ,] lg = _grid as long[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // Convert.ToInt64 rounds to nearest with halves to even and throws
                            // OverflowException for NaN or out-of-range values, so a double or
                            // float source with NaN cells throws here.
                            lg[ix, iy, iz] = Convert.ToInt64(src[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(int))
            {
                int[, ,] lg = _grid as int[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // As for long: 2.5 becomes 2, 3.5 becomes 4, and NaN throws
                            // OverflowException.
                            lg[ix, iy, iz] = Convert.ToInt32(src[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(short))
            {
                short[, ,] lg = _grid as short[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // A source outside -32768..32767, such as an int 40000, throws
                            // OverflowException instead of wrapping.
                            lg[ix, iy, iz] = Convert.ToInt16(src[ix, iy, iz]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(byte))
            {
                byte[, ,] lg = _grid as byte[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // Only 0..255 converts; -1 or 256 throws OverflowException.
                            lg[ix, iy, iz] = Convert.ToByte(src[ix, iy, iz]);
                        }
                    }
                }
            }
        }
        #endregion
        #region IO

        /// <summary>
        /// Read from the binary data.
        /// </summary>
        public void Read ( OGCBinaryReader rr)
        {
            // Splits are cleared first so the loaded state holds only what the stream contains.
            // The stream order matches Write: name, the main grid's three dimensions and values, a
            // split count, then for each split its key, dimensions and values.
            ClearSplits();
            _name = rr.ReadString();
            int nx = rr.ReadInt32();
            int ny = rr.ReadInt32();
            int nz = rr.ReadInt32();
            // The existing array is reused when its shape already matches, saving an allocation;
            // wgRead then overwrites every cell either way.
            if (_grid == null || nx != NX || ny != NY || nz != NZ)
            {
                Create(nx, ny, nz);
            }
            // wgRead expects an array that is already sized; the dimensions wgWrite put before the
            // values have just been read here, which is why the reading side consumes them outside
            // wgRead.
            wgRead(_grid, rr);

            int nsplits = rr.ReadInt32();
            T[, ,] split;
            for (int isplit = 0; isplit < nsplits; isplit++)
            {
                int id = rr.ReadInt32();
                nx = rr.ReadInt32();
                ny = rr.ReadInt32();
                nz = rr.ReadInt32();
                split = new T[nx, ny, nz];
                wgRead(split, rr);
                // Dictionary.Add throws ArgumentException on a repeated key, so a stream
                // containing the same split key twice stops the read with the main grid and
                // earlier splits already loaded.
                _splitMap.Add(id, split);
            }
        }
        private void wgRead(T[, ,] grid, OGCBinaryReader rr)
        {
            // Reads values in ix, iy, iz order with iz fastest, the same order wgWrite uses, and
            // the branch for T decides the encoding of each value.
            int nx = grid.GetLength(0);
            int ny = grid.GetLength(1);
            int nz = grid.GetLength(2);
            // carefully copy the numbers to avoid runtime type checks
            if (typeof(T) == typeof(double))
            {
                double[, ,] dest = grid as double[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            dest[ix, iy, iz] = rr.ReadDouble();
                        }
                    }
                }
                // Each branch returns once its array is filled, so the later type tests and the
                // final throw are skipped.
                return;
            }
            if (typeof(T) == typeof(float))
            {
                float[, ,] dest = grid as float[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // float values were written as doubles, so each is read as a double
                            // and narrowed, giving back the float that was written, NaN included.
                            dest[ix, iy, iz] = (float)rr.ReadDouble();
                        }
                    }
                }
                return;
            }
            if (typeof(T) == typeof(long))
            {
                long[, ,] dest = grid as long[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // long values were also written as doubles, so magnitudes above 2^53
                            // come back rounded, e.g. 9007199254740993 reads as 9007199254740992.
                            dest[ix, iy, iz] = (long)rr.ReadDouble();
                        }
                    }
                }
                return;
            }
            if (typeof(T) == typeof(int))
            {
                int[, ,] dest = grid as int[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // int, short and byte are read at their own widths, matching the
                            // writer.
                            dest[ix, iy, iz] = rr.ReadInt32();
                        }
                    }
                }
                return;
            }
            if (typeof(T) == typeof(short))
            {
                short[, ,] dest = grid as short[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            dest[ix, iy, iz] = rr.ReadInt16();
                        }
                    }
                }
                return;
            }
            if (typeof(T) == typeof(byte))
            {
                byte[, ,] dest = grid as byte[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            dest[ix, iy, iz] = rr.ReadByte();
                        }
                    }
                }
                return;
            }
            if (typeof(T) == typeof(decimal))
            {
                decimal[, ,] dest = grid as decimal[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // decimal values are read through the Reader member of the wrapper,
                            // matching the Writer member on the output side.
                            dest[ix, iy, iz] = rr.Reader.ReadDecimal();
                        }
                    }
                }
                return;
            }
            if (typeof(T) == typeof(string))
            {
                string[, ,] dest = grid as string[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            dest[ix, iy, iz] = rr.ReadString();
                        }
                    }
                }
                return;
            }
            // Element types without a branch throw before any value is consumed.
            throw new SpatialVUException("Unsuported type for grid");
        }
        /// <summary>
        /// Write this number grid to a binary format that provides naming and
        /// also multiple splits counts that are optionaly assigned to the grid.
        /// This method is used by the FileIO methods to write out values on a
        /// as-needed basis.
        /// </summary>
        public void Write(OGCBinaryWriter ww)
        {
            // The write order here is the format Read consumes: name, main grid through wgWrite,
            // split count, then key and grid for each split in the dictionary's enumeration order.
            ww.Write(_name);
            wgWrite(_grid, ww);
            ww.Write(_splitMap.Count);
            foreach (KeyValuePair<int, T[,,]> item in _splitMap)
            {
                ww.Write(item.Key);
                wgWrite(item.Value, ww);
            }
        }
        private void wgWrite(T[, ,] grid, OGCBinaryWriter ww)
        {
            int nx = grid.GetLength(0);
            int ny = grid.GetLength(1);
            int nz = grid.GetLength(2);
            // Each array is prefixed with its own three dimensions, so splits can differ in size
            // from the main grid and from each other.
            ww.Write(nx);
            ww.Write(ny);
            ww.Write(nz);
            // carefully copy the numbers to avoid runtime type checks
            if (typeof(T) == typeof(double))
            {
                double[, ,] dest = grid as double[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            ww.Write(dest[ix, iy, iz]);
                        }
                    }
                }
                return;
            }
            if (typeof(T) == typeof(float))
            {
                float[, ,] dest = grid as float[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // float is widened to double for writing, and wgRead narrows it back
                            // to the same float.
                            ww.Write((double)(dest[ix, iy, iz]));
                        }
                    }
                }
                return;
            }
            if (typeof(T) == typeof(long))
            {
                long[, ,] dest = grid as long[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // long is written as a double, so only magnitudes up to 2^53
                            // round-trip exactly.
                            ww.Write((double)(dest[ix, iy, iz]));
                        }
                    }
                }
                return;
            }
            if (typeof(T) == typeof(int))
            {
                int[, ,] dest = grid as int[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            ww.Write(dest[ix, iy, iz]);
                        }
                    }
                }
                return;
            }
            if (typeof(T) == typeof(short))
            {
                short[, ,] dest = grid as short[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            ww.Write(dest[ix, iy, iz]);
                        }
                    }
                }
                return;
            }
            if (typeof(T) == typeof(byte))
            {
                byte[, ,] dest = grid as byte[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            ww.Write(dest[ix, iy, iz]);
                        }
                    }
                }
                return;
            }
            if (typeof(T) == typeof(decimal))
            {
                decimal[, ,] dest = grid as decimal[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            // decimal goes through the Writer member, matching the Reader member
                            // used in wgRead.
                            ww.Writer.Write(dest[ix, iy, iz]);
                        }
                    }
                }
                return;
            }
            if (typeof(T) == typeof(string))
            {
                string[, ,] dest = grid as string[, ,];
                for (int ix = 0; ix < nx; ix++)
                {
                    for (int iy = 0; iy < ny; iy++)
                    {
                        for (int iz = 0; iz < nz; iz++)
                        {
                            ww.Write(dest[ix, iy, iz]);
                        }
                    }
                }
                return;
            }
            // Element types without a branch throw after the three dimensions have already been
            // written.
            throw new SpatialVUException("Unsuported type for grid");
        }
        #endregion

        #region Localized (split) Grids

        // The orientation of the grid is ny is the outer index.  This way data
        // might be read into or out of the grid in an OGC standard way.

        /// <summary>
        /// Return the index to a split.
        /// </summary>
        public int ComputeIndex(int ix, int iy, int iz)
        {
            // Flattens (ix, iy, iz) with iz fastest using the main grid's NY and NZ, giving the
            // key for a split at that cell. Worked with NY = 4 and NZ = 5: (2, 3, 1) gives yptr =
            // 2*4 + 3 = 11 and key 11*5 + 1 = 56. Indices are not range-checked, so (0, 0, 5) and
            // (0, 1, 0) both give 5 there.
            int yptr = ix * NY + iy;
            int zptr = yptr * NZ + iz;
            return zptr;
        }
        /// <summary>
        /// Based on the index, return an index triple.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="ix"></param>
        /// <param name="iy"></param>
        /// <param name="iz"></param>
        public void SplitIndex(int index, ref int ix, ref int iy, ref int iz)
        {
            int nz = NZ;
            int ny = NY;
            // Reverses ComputeIndex by peeling off iz as the remainder by NZ, then iy by NY,
            // leaving ix. Worked: key 56 with NY = 4 and NZ = 5 gives iz = 56 % 5 = 1, leaves 11,
            // iy = 11 % 4 = 3, ix = 11 / 4 = 2.
            iz = index % nz;
            index = index / nz;
            iy = index % ny;
            index = index / ny;
            ix = index;
        }

        /// <summary>
        /// How many splits?
        /// </summary>
        public int SplitCount
        {
            // Each split is keyed by one cell, so there is at most one split per cell.
            get { return _splitMap.Count; }
        }
        /// <summary>
        /// Create a splt with the given indices and dimensions.
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="iy"></param>
        /// <param name="iz"></param>
        /// <param name="nx"></param>
        /// <param name="ny"></param>
        /// <param name="nz"></param>
        public void AddSplit(int ix, int iy, int iz, int nx, int ny, int nz)
        {
            // Assigns through the indexer, so a split already at this cell is replaced by a new
            // zero-filled array rather than raising an error; the split's nx, ny, nz are
            // independent of the main grid's.
            int index = ComputeIndex(ix, iy, iz);
            _splitMap[index] = new T[nx, ny, nz];
        }
        /// <summary>
        /// Remove a split from at the place given.
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="iy"></param>
        /// <param name="iz"></param>
        public void RemoveSplit(int ix, int iy, int iz)
        {
            int index = ComputeIndex(ix, iy, iz);
            // Removing at a cell that holds no split does nothing.
            _splitMap.Remove(index);
        }

        /// <summary>
        /// Remove all splits.
        /// </summary>
        public void ClearSplits()
        {
            // Only the split map is emptied; the main grid keeps its values.
            _splitMap.Clear();
        }

        /// <summary>
        /// Get a three dimension array as a split.
        /// If it is not there return null.
        /// </summary>
        public T[, ,] Split(int ix, int iy, int iz)
        {
            // Returns the stored array itself, so writes into it change the split this grid holds;
            // null means no split at that cell.
            int index = ComputeIndex(ix, iy, iz);
            T[, ,] split;
            if (_splitMap.TryGetValue(index, out split))
            {
                return split;
            }
            return null;
        }
        // Same as split, but since non abstract it doesn't need to copy. they are the same really...
        public T[, ,] SplitData(int ix, int iy, int iz)
        {
            // Identical lookup to Split, returning the same stored array.
            int index = ComputeIndex(ix, iy, iz);
            T[, ,] split;
            if (_splitMap.TryGetValue(index, out split))
            {
                return split;
            }
            return null;
        }

        // Raw data version of use SplitData instead
        public Array RawSplitData(int ix, int iy, int iz)
        {
            // Returns the split as System.Array for callers without the element type; null passes
            // through for a cell with no split.
            return SplitData(ix, iy, iz);
        }

        /// <summary>
        /// Return all the splits.  Do not modified this collection, but you can 
        /// modify the splits that come back.
        /// </summary>
        public IEnumerable<GridZ.SplitItem> AllSplits
        {
            get
            {
                // done as a special bypass to avoid casting 
                GridZ.SplitItem sitem;
                // Each key is decoded with the current NY and NZ, and a new item is created per
                // split so items already yielded keep their indices. The arrays are live, so
                // changing them changes this grid's splits, while adding a split at a new cell
                // during enumeration makes the dictionary enumerator throw
                // InvalidOperationException.
                foreach (KeyValuePair<int, T[,,]> item in _splitMap)
                {
                    sitem = new GridZ.SplitItem();
                    SplitIndex(item.Key, ref sitem.Ix, ref sitem.Iy, ref sitem.Iz);
                    sitem.SplitData = item.Value;
                    yield return sitem;
                }
            }
        }
        #endregion
    }
}
