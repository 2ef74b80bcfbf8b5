/*
 * Holds the named units of one kind of quantity, each created with a number relating it to the
 * base unit, and provides prebuilt sets for distance, mass and time. Units are looked up by short
 * name through the dictionary's comparer, or else by full name ignoring case.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.SqlServer
{
    public class Measurement
    {
        private string _Name;
        private string _BaseUnit;
        /// <summary>
        /// Keyed by each unit's short name.
        /// </summary>
        private Dictionary<string, Unit> _Units = new Dictionary<string, Unit>(new CaseInsensitiveStringComparer());

        public Measurement(string name, string baseUnit)
        {
            _Name = name;
            _BaseUnit = baseUnit;
        }

        /// <summary>
        /// Built once at class initialization. Each set is a separate instance, so "M" means Meter
        /// in Distance and Minute in Time without clashing.
        /// </summary>
        public static readonly Measurement Distance = setupDistances();
        public static readonly Measurement Mass = setupMasses();
        public static readonly Measurement Time = setupTimes();

        public string Name { get { return _Name; } }
        public string BaseUnit { get { return _BaseUnit; } }

        public void AddUnit(Unit u)
        {
            // A unit whose short name is already present replaces the earlier one.
            _Units[u.Name] = u;
        }

        /// <summary>
        /// Tries the short-name key first, then scans every unit for a case-insensitive full-name
        /// match, so "KM" and "kilometer" both find the kilometer unit in Distance. Returns null
        /// when neither matches.
        /// </summary>
        public Unit Lookup(string nameOrDesc)
        {
            Unit u;
            if (_Units.TryGetValue(nameOrDesc, out u))
            {
                return u;
            }
            foreach (Unit uv in _Units.Values)
            {
                if (string.Compare(uv.FullName, nameOrDesc, true) == 0)
                {
                    return uv;
                }
            }
            return null;
        }

        /// <summary>
        /// Exposes the live dictionary, so units added through it are found by Lookup.
        /// </summary>
        public IDictionary<string, Unit> Units { get { return _Units; } }

        /// <summary>
        /// Each number is the size of one unit in the base unit, as the standard values show: one
        /// foot is 0.3048 meters and one mile 1609.344.
        /// </summary>
        private static Measurement setupDistances()
        {
            Measurement dd = new Measurement("Distance", "M");
            dd.AddUnit(new Unit("M", 1.0, "Meter"));
            dd.AddUnit(new Unit("MM", 0.001, "Millimeter"));
            dd.AddUnit(new Unit("CM", 0.01, "Centimeter"));
            dd.AddUnit(new Unit("KM", 1000, "Kilometer"));
            dd.AddUnit(new Unit("IN", 0.0254, "Inch"));
            dd.AddUnit(new Unit("FT", 0.3048, "Foot"));
            dd.AddUnit(new Unit("MI", 1609.344, "Mile"));
            dd.AddUnit(new Unit("YD", 0.9144, "Yard"));
            return dd;
        }

        private static Measurement setupMasses()
        {
            Measurement mm = new Measurement("Mass", "g");
            mm.AddUnit(new Unit("G", 1, "Gram"));
            mm.AddUnit(new Unit("MG", 0.001, "Milligram"));
            mm.AddUnit(new Unit("KG", 1000, "Kilogram"));
            mm.AddUnit(new Unit("T", 1000000, "Ton"));
            mm.AddUnit(new Unit("lb", 453.5924, "Pound"));
            mm.AddUnit(new Unit("Oz", 28.34952, "Ounce"));
            mm.AddUnit(new Unit("St", 6350.293, "Stone"));
            return mm;
        }

        private static Measurement setupTimes()
        {
            Measurement time = new Measurement("Time", "s");
            time.AddUnit(new Unit("S", 1, "Second"));
            time.AddUnit(new Unit("MS", 0.001, "Millisecond"));
            time.AddUnit(new Unit("M", 60, "Minute"));
            time.AddUnit(new Unit("H", 3600, "Hour"));
            return time;
        }
        
    }
}
