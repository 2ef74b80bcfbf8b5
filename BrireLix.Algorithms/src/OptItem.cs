/*
 * Abstract base for optimized items. CompareTo orders them by ascending Weight, so sorting puts
 * the best item first.
 */
using System;

namespace BrireLix.Algorithms 
{
    public abstract class OptItem : IComparable<OptItem>
    {
        /// <summary>
        /// Lower weight is better.
        /// </summary>
        public abstract double Weight { get; }

        protected OptItem()
        {
        }

        public int CompareTo(OptItem other)
        {
            return Weight.CompareTo(other.Weight);
        }
    }
}
