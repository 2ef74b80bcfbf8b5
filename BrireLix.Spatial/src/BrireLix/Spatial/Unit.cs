/*
 * Defines a named unit of measure by its size relative to a base unit, and converts values between
 * units.
 */
namespace BrireLix.Spatial
{
    public class Unit
    {
        string name;
        double fractionOfBase;
        string description;
        public Unit(string name, double fractionOfBase, string description)
        {
            this.name = name;
            this.fractionOfBase = fractionOfBase;
            this.description = description;
        }
        public string Name { get { return name; } }
        public string FullName { get { return description; } }
        public double FractionOfBase { get { return fractionOfBase; } }
        /// <summary>
        /// Converts through the base unit: 2 in a unit with FractionOfBase 1000, converted to one
        /// with 0.001, gives 2 × 1000 / 0.001 = 2,000,000. A target of 0 yields infinity or NaN.
        /// </summary>
        public double ConvertTo(double value, Unit to)
        {
            return value * this.FractionOfBase / to.FractionOfBase;
        }
    }
}
