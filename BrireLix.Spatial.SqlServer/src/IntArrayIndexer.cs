/*
 * Maps integer grid coordinates to non-negative int keys by walking outward in square (2D) or
 * cubic (3D) shells around the origin. Each method takes the shell number as the largest absolute
 * coordinate, counts the points in all smaller shells, then adds the point's offset on its own
 * shell. The 3D method calls the 2D one for points on its top and bottom faces.
 */
namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Utility class used to index arrays. This is mostly used internally.
    /// </summary>
    public static class IntArrayIndexer
    {
        public static int GetKey(int i, int j)
        {
            // max ends as the largest absolute coordinate and dim as its index; a later coordinate
            // replaces it only when strictly larger, so ties go to the earlier one, e.g. (3,-3)
            // gives dim 0.
            int max = 0, dim = 0;
            if (i > max)
            {
                max = i;
                dim = 0;
            }
            else if (-i > max)
            {
                max = -i;
                dim = 0;
            }
            if (j > max)
            {
                max = j;
                dim = 1;
            }
            else if (-j > max)
            {
                max = -j;
                dim = 1;
            }

            if (max == 0)
                return 0;


            // For max 1 the inner square is just the origin, so shell 1 keys start at 1.
            int adds = (2 * max - 1) * (2 * max - 1);
            // The 8*max shell points run left side, right side, then top and bottom without
            // corners: (-1,-1) gives 1, (1,0) gives 1+3+1+0=5, (0,-1) gives 8.
            if (dim == 0 && i < 0)
            {
                adds += max + j;
            }
            else if (dim == 0)
            {
                adds += 3 * max + 1 + j;
            }
            else if (j > 0)
            {
                adds += 5 * max + 1 + i;
            }
            else
            {
                adds += 7 * max + i;
            }





            return adds;
        }

        public static int GetKey(int i, int j, int k)
        {
            int max = 0, dim = 0;
            if (i > max)
            {
                max = i;
                dim = 0;
            }
            else if (-i > max)
            {
                max = -i;
                dim = 0;
            }
            if (j > max)
            {
                max = j;
                dim = 1;
            }
            else if (-j > max)
            {
                max = -j;
                dim = 1;
            }
            if (k > max)
            {
                max = k;
                dim = 2;
            }
            else if (-k > max)
            {
                max = -k;
                dim = 2;
            }

            if (max == 0)
                return 0;


            int adds = (2 * max - 1) * (2 * max - 1) * (2 * max - 1);
            // On the bottom face |i| and |j| are at most max, so the 2D key runs 0 to
            // (2max+1)^2-1.
            if (dim == 2 && k < 0)
            {
                adds += GetKey(i, j);
            }
            else
            {
                adds += (2 * max + 1) * (2 * max + 1);

                // ring is the 8*max perimeter points of one layer between the faces.
                int ring = 2 * (2 * max + 1) + 2 * (2 * max - 1);

                if (dim == 2)
                {
                    // The top face skips all 2*max-1 middle layers, then counts the 2D key
                    // backwards from the face size.
                    adds += ring * (2 * max - 1);
                    adds += (2 * max + 1) * (2 * max + 1) - GetKey(i, j);
                }
                else
                {
                    // For the lowest side layer, k = 1-max, the multiplier is 2.
                    adds += ring * (max + 1 + k);

                    if (dim == 0)
                    {
                        if (i < 0)
                        {
                            adds += (2 * max) + (2 * max) + (2 * max) + 1 - j;
                        }
                        else
                        {
                            adds += (2 * max + 1) + j;
                        }
                    }
                    else
                    {
                        if (j < 0)
                        {
                            adds += (2 * max) + (2 * max) + (2 * max) + (2 * max) + 1 + i;
                        }
                        else
                        {
                            adds += (2 * max) + (2 * max) + 1 + i;
                        }
                    }
                }
            }
            return adds;

        }
    }
}
