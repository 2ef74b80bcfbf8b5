using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BrireLix.Spatial.Tesselation
{
    /// <summary>
    /// Base implementation of the tesselator interface which provides
    /// some common components which fill out the base requirements of
    /// this interface.  To implement a new tesselator simply extend
    /// this class, set the Name and override the GetGeometry
    /// </summary>
    public abstract partial class BaseTesselator : ITesselator
    {
        private int total;
        private int done;

        /// <summary>
        /// Returns the name of this tesselation function
        /// </summary>
        public abstract string Name { get; }

        private bool cancel;

        private Axes axes = new Axes();
        private List<Geometry> boundaries = new List<Geometry>();

        /// <summary>
        /// Constructs a new tesselator
        /// </summary>
        protected BaseTesselator() { }

        /// <summary>
        /// Return the Axes represent the the orientation of the
        /// tesselation
        /// </summary>
        public Axes Axes
        {
            get { return this.axes; }
        }

        /// <summary>
        /// Return the geometries that bound the tesselation
        /// </summary>
        public IList<Geometry> BoundaryGeometries
        {
            get { return this.boundaries; }
        }

        /// <summary>
        /// Base method which always returns the null geometry
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public virtual Geometry GetGeometry(int i, int j, int k)
        {
            return Geometry.Null;
        }

        /// <summary>
        /// Simple function to convert an index into an alphabetic
        /// string, so 0 = A, 1 = B etc
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private static string ToColumnLetters(int i)
        {
            // Negative indexes take the same letters as their absolute value.
            if (i < 0) i = -i;
            StringBuilder sb = new StringBuilder();
            // The last letter comes from i % 26 and higher letters come from the quotient, so 0 =
            // A, 25 = Z, 26 = BA.
            sb.Append("ABCDEFGHIJKLMNOPQRSTUVWXYZ"[i % 26]);
            i /= 26;
            while (i > 0)
            {
                int c = i % 26;
                sb.Insert(0, "ABCDEFGHIJKLMNOPQRSTUVWXYZ"[c]);
                i /= 26;
            }
            return sb.ToString();
        }

        private static string ToCellLabel(int i, int j, int k)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ToColumnLetters(i));
            sb.Append(j);
            sb.Append(',');
            sb.Append(k);
            return sb.ToString();
        }

        private static string ToLabel(int i, int j)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ToColumnLetters(i));
            sb.Append(j);
            return sb.ToString();
        }

        /// <summary>
        /// Returns a value between 0-100 corresponding to the percentage
        /// complete in tesselating the geometry
        /// </summary>
        public int PercentageProgress()
        {
            if (this.total == 0) return 0;
            // Divides only after multiplying by 100 so integer division keeps the percentage;
            // total is never set here, so this returns 0.
            return done * 100 / this.total;
        }

        /// <summary>
        /// Sets whether to cancel calculation of the features or not
        /// </summary>
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        /// <summary>
        /// Returns the tesselation of the polygons
        /// </summary>
        public IEnumerable<Geometry> Tesselation
        {
            get
            {
                // Walks k, then j, then i until GetGeometry returns Null. A Null at i = 0 ends
                // that row; if nothing has been produced yet when a row ends, the enumeration
                // stops.
                for (int k = 0; ; k++)
                {
                    for (int j = 0; ; j++)
                    {
                        for (int i = 0; ; i++)
                        {
                            if (Cancel)
                                yield break;
                            var p = GetGeometry(i, j, k);
                            if (p.IsNull) break;
                            yield return p;
                            this.done++;
                        }
                        // Once any geometry has been produced this test never stops the loops
                        // again, so only Cancel or a stop by the caller ends the enumeration.
                        if (this.done == 0) yield break;
                    }
                }
            }
        }
    }
}
