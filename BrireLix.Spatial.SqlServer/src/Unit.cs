/*
 * Holds a named unit with a scale factor to a common base, and converts values between units
 * through that base.
 */
namespace BrireLix.Spatial.SqlServer
{
    public class Unit
    {
        public Unit(string name, double fractionOfBase, string description)
        {
            this._Name = name;
            this._FractionOfBase = fractionOfBase;
            this._Description = description;
        }

        private string _Name;
        public string Name { get { return _Name; } }

        private string _Description;
        public string FullName { get { return _Description; } }

        private double _FractionOfBase;
        public double FractionOfBase { get { return _FractionOfBase; } }

        /// <summary>
        /// Multiplies into the base, then divides by the target's factor: 2 with factor 1000,
        /// converted to factor 1, gives 2000.
        /// </summary>
        public double ConvertTo(double value, Unit to)
        {
            return value * FractionOfBase / to.FractionOfBase;
        }
    }
}
