using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial
{
    /// <summary>
    /// A physical measurement that defines measurement units and how they are formatted.
    /// </summary>
    public class Measurement
    {
        private string _name;
        private string _baseUnit;

        /// <summary>
        /// Unit keys ignore case, so within Time "MS" and "ms" are the same unit, and Distance "M"
        /// differs from Time "M" only because they are separate measurements.
        /// </summary>
        private Dictionary<string, Unit> _units = new Dictionary<string, Unit>(new StringKeyComparer()); // case insensitive keys

        /// <summary>
        /// Creates the named measurement based on the base unit specified.
        /// </summary>
        /// <param name="name">The name of the physical measurement, such as length.</param>
        /// <param name="baseUnit">The base measurement unit, such as meters.</param>
        public Measurement(string name, string baseUnit)
        {
            _name = name;
            _baseUnit = baseUnit;
        }

        /// <summary>
        /// The distance measurement.
        /// </summary>
        public static readonly Measurement Distance = _Distance();

        /// <summary>
        /// The mass measurement.
        /// </summary>
        public static readonly Measurement Mass = _Mass();

        /// <summary>
        /// The time measurement.
        /// </summary>
        public static readonly Measurement Time = _Time();

        /// <summary>
        /// The name of the measurement, such as 'Time' or 'Distance'.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The name of the base unit for this measurement, such as 's' or 'M'.
        /// </summary>
        public string BaseUnit
        {
            get { return _baseUnit; }
        }

        /// <summary>
        /// Adds a unit of measurement to this measurement.
        /// </summary>
        /// <param name="u">The unit to add.</param>
        public void AddUnit(Unit u)
        {
            // A unit with an existing name replaces the earlier one.
            _units[u.Name] = u;
        }

        /// <summary>
        /// Gets a unit by its key name or its description.
        /// </summary>
        /// <param name="nameOrDesc">The key name or description of the desired unit.</param>
        /// <returns>The found unit, or null if the unit was not found.</returns>
        public Unit Lookup(string nameOrDesc)
        {
            Unit u;
            // The key name is checked before descriptions, so a name wins over a matching
            // description; the description search is linear and ignores case.
            if (_units.TryGetValue(nameOrDesc, out u)) return u;
            foreach (Unit u1 in _units.Values)
            {
                if (string.Compare(u1.FullName, nameOrDesc, true) == 0) return u1;
            }
            return null; // not found
        }

        /// <summary>
        /// Gets the collection of units defined for this measurement.
        /// </summary>
        public IDictionary<string, Unit> Units
        {
            get { return _units; }
        }

        static Measurement _Distance()
        {
            Measurement m = new Measurement("Distance", "M");
            // Factors convert to the base unit: 1 FT = 0.3048 M, so 10 FT is 3.048 M.
            m.AddUnit(new Unit("M", 1.000000e+000, "Meter"));
            m.AddUnit(new Unit("MM", 1.000000e-003, "Millimeter"));
            m.AddUnit(new Unit("CM", 1.000000e-002, "Centimeter"));
            m.AddUnit(new Unit("KM", 1.000000e+003, "Kilometer"));
            m.AddUnit(new Unit("IN", 2.540000e-002, "Inch"));
            m.AddUnit(new Unit("FT", 0.304800, "Foot"));
            m.AddUnit(new Unit("MI", 1.609344e+003, "Mile"));
            m.AddUnit(new Unit("YD", 0.914400, "Yard"));
            return m;
        }

        static Measurement _Mass()
        {
            // The base is grams, so KG is 1000 and lb is 453.5924 grams per pound.
            Measurement m = new Measurement("Mass", "g");
            m.AddUnit(new Unit("G", 1.000000e+000, "Gram"));
            m.AddUnit(new Unit("MG", 1.000000e-003, "Milligram"));
            m.AddUnit(new Unit("KG", 1.000000e+003, "Kilogram"));
            m.AddUnit(new Unit("T", 1.000000e+006, "Ton"));
            m.AddUnit(new Unit("lb", 453.5924, "Pound"));
            m.AddUnit(new Unit("Oz", 28.34952, "Ounce"));
            m.AddUnit(new Unit("St", 6350.293, "Stone"));
            return m;
        }

        static Measurement _Time()
        {
            Measurement m = new Measurement("Time", "s");
            m.AddUnit(new Unit("S", 1.000000e+000, "Second"));
            m.AddUnit(new Unit("MS", 1.000000e-003, "Millisecond"));
            // In Time, "M" is a minute (60 s), while in Distance it is a metre.
            m.AddUnit(new Unit("M", 60.0, "Minute"));
            m.AddUnit(new Unit("H", 3600.0, "Hour"));
            return m;
        }
    }
}
