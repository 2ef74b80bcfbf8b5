using System;
using System.Collections.Generic;
using System.Security;

namespace BrireLix.Spatial.Tesselation
{
    #region Class BaseTesselator

    public abstract partial class BaseTesselator : ITesselator
    {
        /// <summary>
        /// Tesselates the geometries provided to this object, dividing them into a series of voxels.
        /// </summary>
        /// <remarks>
        /// Results are computed by enumerating.  NOTE that this means only one enumerator may be active
        /// per object!
        /// </remarks>
        public IEnumerable<Geometry> GetEnumerator()
        {
            // Local storage for precomputed enclosure points.
            HashSet<int> completedEnclosures = new HashSet<int>();
            // Grid ordinates come from rounding the bounds outwards, so each shape's range covers
            // every cell it might touch.
            int xEnclosureStart, yEnclosureStart, xEnclosureStop, yEnclosureStop, zEnclosureStart, zEnclosureStop;
            Geometry pCellGeometry;
            BoundingBox gt;
            done = 0;
            total = 0;

            // First pass - pre-compute total number of "refs" to cells.
            foreach (Geometry geom in boundaries)
            {
                BoundingBox bounds = axes.GetBounds(geom);
                int minX = (int)Math.Floor(bounds.Lower.X);
                int maxX = (int)Math.Ceiling(bounds.Upper.X);
                int minY = (int)Math.Floor(bounds.Lower.Y);
                int maxY = (int)Math.Ceiling(bounds.Upper.Y);
                int minZ = (int)Math.Floor(bounds.Lower.Z);
                int maxZ = (int)Math.Ceiling(bounds.Upper.Z);
                // Counts every candidate cell across all shapes, including cells shared by several
                // shapes, so done and total may finish unequal if cells are skipped or cancelled.
                total += (maxX - minX + 1) * (maxY - minY + 1) * (maxZ - minZ + 1);
            }

            // Enumerate over all elements in the provided collection.
            foreach (Geometry geom in boundaries)
            {
                gt = axes.GetBounds(geom);
                xEnclosureStart = (int)Math.Floor(gt.Lower.X);
                xEnclosureStop = (int)Math.Ceiling(gt.Upper.X);
                yEnclosureStart = (int)Math.Floor(gt.Lower.Y);
                yEnclosureStop = (int)Math.Ceiling(gt.Upper.Y);
                zEnclosureStart = (int)Math.Floor(gt.Lower.Z);
                zEnclosureStop = (int)Math.Ceiling(gt.Upper.Z);
                // Cancel is reset on the way out so the next enumeration starts fresh.
                if (Cancel)
                {
                    Cancel = false;
                    break;
                }

                // Loop through all x, y, and z ordinates.
                for (int xPos = xEnclosureStart; xPos <= xEnclosureStop; xPos = xPos + 1)
                {
                    if (Cancel)
                        break;
                    for (int yPos = yEnclosureStart; yPos <= yEnclosureStop; yPos = yPos + 1)
                    {
                        if (Cancel)
                            break;
                        for (int zPos = zEnclosureStart; zPos <= zEnclosureStop; zPos = zPos + 1)
                        {
                            // Cancel breaks only the current inner loop; the outer loops see it on
                            // their next check and stop too.
                            if (Cancel)
                                break;

                            // Increment workforce counter.
                            done = done + 1;
                            // Did we already do this guy?
                            int key = IntArrayIndexer.GetKey(xPos, yPos, zPos);
                            // A cell is yielded at most once across all shapes, even when several
                            // shapes overlap it.
                            if (completedEnclosures.Contains(key))
                                continue;
                            // Nope.

                            pCellGeometry = GetGeometry(xPos, yPos, zPos);

                            // Does our shape clip this grid cell?
                            if (pCellGeometry.Intersection(geom).IsNull)
                                continue;
                            // Add this item.
                            completedEnclosures.Add(key);
                            // Flat ranges, where z has one value, get a 2D label; labels are
                            // relative to the shape's own lower corner.
                            if (zEnclosureStop != zEnclosureStart)
                                pCellGeometry.Tag = ToCellLabel(xPos - xEnclosureStart, yPos - yEnclosureStart, zPos - zEnclosureStart);
                            else
                                pCellGeometry.Tag = ToLabel(xPos - xEnclosureStart, yPos - yEnclosureStart);
                            yield return pCellGeometry;
                            // After a hit the rest of this z column is skipped, so at most one
                            // cell per x and y column is yielded for each shape.
                            break;
                        }
                    }
                }
            }
            Cancel = false;
            yield break;
        }
    }

    #endregion
}
