/*
 * Holds one band of levels, from From to To, with Cut and Fill amounts summed into it by the list
 * that owns it. Bands sort by From, and their text form is the four numbers separated by spaces,
 * which FromStringParser reads back in the same order.
 */
using System;
using System.Linq;
using System.Text;

namespace BrireLix.Spatial.SqlServer
{
    public class CutAndFillLevel : IComparable<CutAndFillLevel>
    {
        /// <summary>
        /// 1-based position in the owning list, set only through SetIndex when the list renumbers
        /// its items.
        /// </summary>
        int index;
        public int Index
        {
            get
            {
                return index;
            }
        }

        internal void SetIndex(int index)
        {
            this.index = index;
        }

        double from;
        public double From
        {
            get
            {
                return from;
            }
            set
            {
                from = value;
            }
        }
        double to;
        public double To
        {
            get
            {
                return to;
            }
            set
            {
                to = value;
            }
        }
        double cut;
        public double Cut
        {
            get
            {
                return cut;
            }
            set
            {
                cut = value;
            }
        }
        double fill;
        public double Fill
        {
            get
            {
                return fill;
            }
            set
            {
                fill = value;
            }
        }

        /// <summary>
        /// Compares only the lower bound, so two bands with equal From sort as equal whatever their
        /// To, Cut or Fill; a null other throws NullReferenceException.
        /// </summary>
        public int CompareTo(CutAndFillLevel other)
        {
            return from.CompareTo(other.from);
        }

        /// <summary>
        /// Writes From, To, Cut, Fill with single spaces between, the order FromStringParser
        /// expects.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(NumberFormatter.ToString(from));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(to));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(cut));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(fill));
            return sb.ToString();
        }

        /// <summary>
        /// Reads four doubles in turn and throws at the first one missing; values already read stay
        /// stored, so a failed parse can leave the band partly changed.
        /// </summary>
        public void FromStringParser(StringParser sp)
        {
            if (!sp.PassDouble(ref from))
            {
                throw new SpatialVUException("Expected from value in cut and fill item");
            }
            if (!sp.PassDouble(ref to))
            {
                throw new SpatialVUException("Expected to value after from value in cut and fill item");
            }
            if (!sp.PassDouble(ref cut))
            {
                throw new SpatialVUException("Expected cut value value after to value in cut and fill item");
            }
            if (!sp.PassDouble(ref fill))
            {
                throw new SpatialVUException("Expected fill value after cut value in cut and fill item");
            }
        }

        public void FromString(string st)
        {
            StringParser sp = new StringParser(st);
            FromStringParser(sp);
        }
    }
}
