using System;
using System.Linq;

namespace BrireLix.Spatial
{
    /// <summary>
    /// Represents the dimensionally extended nine-intersection-matrix (see DE-9IM).  The three situations, or primative regions are: Exterior, Boundary and Interior. These are compared as the matrix of:
    ///                   Interior   Boundary     Exterior
    ///    Interior       --         --           --
    ///    Boundary       --         --           --
    ///    Exterior       --         --           --
    /// where -- is an efficient computer representation of how much cartesian space is shared by the situations. Notice that the arrangement above is slanted, so that the "shadows" of Interior A/B and Boundry A/B are in the same column for comparison.
    /// The -- element can be one of { 'F', '0', '1', '2', '*', 'T' }, where F = ∅, * is don't care, and T is “could be non-empty” (one of 0 to 3).
    /// For example a polygon overlapping a line might have this relation that would be expressed as '10TF00102'.
    /// Currently, there is no difference between no relation at all and 'F'.
    /// </summary>
    public sealed class GeometryRelation
    {
        /// <summary>
        /// The three regions (situations) of a geometry. These are primative regions.
        /// Boundary is not the same as a mulit-dimensional boundary, it is a region that the spatial entity can touch it's own ephemeris, but not exit. Such as the edge of a line or a polygon.
        /// Interior is the remaining two-or-more dimensional internal region of a polygon or linear network, excluding the boundary.
        /// Exterior is the remaining space surrounding the spatial entity.
        /// </summary>
        public enum Situation
        {
            Interior = 0,
            Boundary,
            Exterior
        }
        /// <summary>
        /// Starts as all 'F', the state the class treats the same as no relation. Every constructor
        /// path overwrites all nine cells, so this only matters if the array is read before the
        /// constructor finishes.
        /// </summary>
        private char[] dbi = new char[] { 'F', 'F', 'F', 'F', 'F', 'F', 'F', 'F', 'F' };

        /// <summary>
        /// Create a GeometryRelation from a give text mask, unspecified characters are defaulted to '*'.
        /// </summary>
        /// <param name="mask">A mask of up to nine characters as per the DE-9IM. The values must be one of { 'F', 'f', '0', '1', '2', '3', '*', 'T', 't' }. If the mask is shorter than 9 characters, the unspecified characters are set to '*'. Ignores case.</param>
        public GeometryRelation(string mask)
        {
            // Nine cells is the hard limit. A shorter mask is padded with '*', so "" gives
            // "*********", and Transpose relies on that.
            if (mask.Length > 9)
                throw new SpatialVUException("Invalid DE-9IM mask, too long: " + mask);
            for (int n = 0; n < 9; n++)
                if (n < mask.Length)
                {
                    // '3' passes this check even though the DE-9IM only uses dimensions up to 2. A
                    // null mask fails earlier, on the Length check.
                    if ("TF0123*tf".IndexOf(mask[n]) < 0)
                        throw new SpatialVUException("Invalid DE-9IM mask: " + mask);
                    // Cells are stored in upper case, so every later comparison only has to handle
                    // 'T' and 'F'.
                    dbi[n] = Char.ToUpper(mask[n]);
                }
                else dbi[n] = '*';
        }

        /// <summary>
        /// Do a union of this GeometryRelation and a 'rhs' GeometryRelation, setting the character mask in this to the maximum accomplished so far across the two relations.
        /// </summary>
        /// <param name="rhs">A GeometryRelation to combine to this one to find out the field union of them, resetting this.</param>
        public void UnionWith(GeometryRelation rhs)
        {
            // Cells are indexed row by row: left situation times 3 plus right situation. For
            // example, Boundary against Exterior is cell 1*3+2 = 5.
            for (int n = 0; n < dbi.GetLength(0); n++) // for each 'situation'
                switch (dbi[n])
                {
                    // A '*' cell stays '*' whatever rhs holds, so don't-care is never narrowed by
                    // a union.
                    case '*':  // ignore *
                        continue;
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                        // For two digits the larger character wins, because '0' to '3' are
                        // consecutive codes. For example, '1' union '2' gives '2'.
                        if (rhs.dbi[n] < '0' || rhs.dbi[n] > '3') continue; // numerically bigger count has precedence, ignore anything else
                        dbi[n] = (char)Math.Max(dbi[n], rhs.dbi[n]);
                        continue;
                    case 'T':
                        // A 'T' is refined to a concrete digit from rhs. If rhs holds 'F', '*' or
                        // 'T', the 'T' is kept.
                        if (rhs.dbi[n] < '0' || rhs.dbi[n] > '3') continue; // numerically bigger count has precedence, ignore anything else
                        dbi[n] = rhs.dbi[n];
                        continue;
                    case 'F':
                        // 'F' takes any digit or 'T' from rhs. A '*' in rhs leaves 'F' unchanged.
                        if (rhs.dbi[n] >= '0' && rhs.dbi[n] <= '3') dbi[n] = rhs.dbi[n];
                        else if (rhs.dbi[n] == 'T') dbi[n] = rhs.dbi[n];
                        continue;
                }
        }

        /// <summary>
        /// Creates a new GeometryRelation object, opposite-axed from this one. That is, The left and right hand situations are exchanged, with all the axis points updated, accordingly as is described in the class descdription (DE-9IM).
        /// </summary>
        /// <returns>A new GeometryRelation object that is transposed from this one.</returns>
        public GeometryRelation Transpose()
        {
            // The empty mask makes a nine-cell '*' relation. Every cell is then overwritten below.
            GeometryRelation rt = new GeometryRelation("");

            // This swaps row and column, so cell r*3+c moves to c*3+r. The diagonal cells 0, 4 and
            // 8 stay in place.
            rt.dbi[0] = dbi[0];
            rt.dbi[1] = dbi[3];
            rt.dbi[2] = dbi[6];
            rt.dbi[3] = dbi[1];
            rt.dbi[4] = dbi[4];
            rt.dbi[5] = dbi[7];
            rt.dbi[6] = dbi[2];
            rt.dbi[7] = dbi[5];
            rt.dbi[8] = dbi[8];

            return rt;
        }

        /// <summary>
        /// Gets or sets the mask character for a given pair of left and right hand situations (DE-9IM).
        /// </summary>
        public char this[Situation left, Situation right]
        {
            get
            {
                // The left situation picks the row (0, 3 or 6) and the right situation adds the
                // column (0, 1 or 2). Interior is 0 on both axes.
                int n = 0;
                switch (left)
                {
                    case Situation.Boundary:
                        n += 3;
                        break;
                    case Situation.Exterior:
                        n += 6;
                        break;
                }
                switch (right)
                {
                    case Situation.Boundary:
                        n++;
                        break;
                    case Situation.Exterior:
                        n += 2;
                        break;
                }
                return dbi[n];
            }
            set
            {
                int n = 0;
                switch (left)
                {
                    case Situation.Boundary:
                        n += 3;
                        break;
                    case Situation.Exterior:
                        n += 6;
                        break;
                }
                switch (right)
                {
                    case Situation.Boundary:
                        n++;
                        break;
                    case Situation.Exterior:
                        n += 2;
                        break;
                }
                // Only case is normalised here. Unlike the constructor, any character is accepted,
                // so later logic may see values outside the mask alphabet.
                dbi[n] = Char.ToUpper(value);
            }
        }

        /// <summary>
        /// Determines whether or not this relationship satisfies a given relationship.
        /// </summary>
        /// <param name="test">The GeometryRelation to compare this one to in determining whether it is satisfied by this relation.</param>
        /// <returns>TRUE if this GeometryRelation satisfies the conditions in 'test', otherwise false.</returns>
        public bool Satisfies(GeometryRelation test)
        {
            // '*', 'T', '0', '1', '2' or '3', 'F'
            for (int n = 0; n < 9; n++)
                if (dbi[n] != test.dbi[n])                // if things are equal, i.e. * = * then it is satisfied
                    switch (test.dbi[n])                  // things are not equal, so define the condition satisfaction
                    {
                        // Both sides already differ at this point, so each case only has to decide
                        // whether the difference is allowed.
                        case '*':
                            break;
                        case 'T':
                            // Any non-'F' value satisfies 'T', including '*'.
                            if (dbi[n] == 'F') return false; // if there is no intersection, it cant be a T (could be an intersection) so return false.
                            break;
                        case 'F':
                            if (dbi[n] != 'F') return false; // no match if primary non F, i.e. there is an intersection, then it cant be a match.
                            break;
                        case '0':
                        case '1':
                        case '2':
                        // A digit in the pattern needs an exact digit match, and the cells are
                        // already known to differ, so this always fails. A 'T' in this relation
                        // does not satisfy a digit.
                        case '3': //cases are the same so proceed the same
                            if (dbi[n] != test.dbi[n]) return false; // if theyre not exactly the same, then no match.
                            break;
                    }
            return true;
        }

        /// <summary>
        /// Display the current state as a text string.
        /// </summary>
        /// <returns>The current value as a text string.</returns>
        public override string ToString()
        {
            return new string(dbi);
        }

        /// <summary>
        /// Get the mask character for a given dimension.
        /// </summary>
        /// <param name="dimension">The dimension to get the mask character of.</param>
        /// <returns>The digit character of the dimension, or 'F' if the dimension is negative.</returns>
        public static char DimensionToChar(int dimension)
        {
            if (dimension < 0) return 'F';
            // 0x30 is '0', so dimension 2 gives '2'. Values above 9 give characters that are not
            // digits.
            return (char)(0x30 + dimension);
        }
    }
}
