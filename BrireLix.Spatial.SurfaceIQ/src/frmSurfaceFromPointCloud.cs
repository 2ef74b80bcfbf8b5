/*
 * Turns the highlighted 3D points of the host scene into a tetrahedral complex through native
 * triangulation calls, then carves a surface out of it. The generate handler packs the points,
 * triangulates them and fills `_complex` and `_histogram`, then calls `RecalculateBoundary`. That
 * method peels off tetrahedra whose exposed facets have edges longer than `MaxEdgeLength`, then
 * draws the boundary of what is left and writes area, volume and counts back into `_setting`. The
 * other buttons reuse `_complex` without triangulating again, so they need a successful generate
 * first. `SettingData` feeds the property grid and is saved to and loaded from the application
 * settings as an XML string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils.Extensions;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.SurfaceIQ
{
	public partial class frmSurfaceFromPointCloud : DevExpress.XtraBars.Ribbon.RibbonForm
	{
	    /// <summary>
	    /// Scene host supplied by the constructor; its `SceneManager` supplies the highlighted
	    /// input points and receives every geometry drawn here.
	    /// </summary>
	    private ISpatialUIHost _host = null;
        /// <summary>
        /// Native calls are used in order: `Triangulate3DPoints` returns a handle, then
        /// `TriangulateTetrahedronCount` and `TriangulateTetrahedra` read from it, and
        /// `TriangulateRelease` frees it. This one returns the number of tetrahedra held by the
        /// handle.
        /// </summary>
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int TriangulateTetrahedronCount(System.IntPtr pData);
        /// <summary>
        /// Returns `IntPtr.Zero` on failure, after which `TriangulateError` gives the reason.
        /// `nSize` is the length of the coordinate array in doubles, not the point count.
        /// </summary>
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr Triangulate3DPoints(int nSize, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] aPoints);
        /// <summary>
        /// Fills the caller-allocated array with `nSize` vertex indices, four per tetrahedron.
        /// </summary>
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int TriangulateTetrahedra(System.IntPtr pData, int nSize, [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] int[] aTetrahedra);

        /// <summary>
        /// Frees the handle; it must be called once for every non-zero handle.
        /// </summary>
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void TriangulateRelease(System.IntPtr pData);

        /// <summary>
        /// Message describing the last triangulation failure; it may be null.
        /// </summary>
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        private static extern string TriangulateError();

        /// <summary>
        /// Shown in the property grid and persisted when the form closes; inputs are read from it
        /// and outputs written back to it.
        /// </summary>
        private SettingData _setting = new SettingData();
        /// <summary>
        /// Last successful triangulation; it stays null until generation succeeds, and every other
        /// button checks for that.
        /// </summary>
        private ComplexZ _complex = null;
        private Histogram _histogram = null;

        public frmSurfaceFromPointCloud(ISpatialUIHost host)
        {
            InitializeComponent();
            _host = host;
            // With no saved settings `FromString` returns early, leaving the field defaults
            // (`MaxEdgeLength` 0, `BucketCount` 20).
            _setting.FromString(Properties.Settings.Default.PointCloudSettings);
            pgMain.SelectedObject = _setting;
        }

        private void barBtnGenerateSurface_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // Only `PointZ` items among the highlighted geometries are used; other highlighted
                // types are ignored.
                MultiPointZ points = new MultiPointZ(_host.SceneManager.HighlightedGeometries().Where(h => h is PointZ).Cast<PointZ>());
                if (points.Count < 3)
                {
                    MessageBox.Show("Please choose at least 3 points");
                    return;
                }

                // The bounds are built as a union over all points, starting from an empty box, and
                // assigned to the vertex set before any vertex is added.
                BoundingBox bound = new BoundingBox { Empty = true };
                foreach (PointZ g in points)
                {
                    bound.UnionWithSPoint3D(g.BasePoint3D);
                }

                ComplexZ complex = new ComplexZ();
                complex.Vertices.Bounds = bound;
                //Do actual triangulation.
                var indata = new double[points.Count() * 3];
                int ix = 0;
                // Coordinates are packed as X,Y,Z triples in the same order in which vertices are
                // added to the complex, so native index i maps to `complex.Vertices[i]`.
                foreach (PointZ p in points)
                {
                    indata[ix++] = p.X;
                    indata[ix++] = p.Y;
                    indata[ix++] = p.Z;
                    complex.AddVertexNoCheck(p.BasePoint3D);
                }

                var pData = Triangulate3DPoints(indata.Length, indata);
                // Returning here still resets the cursor through the outer `finally`.
                if (pData == System.IntPtr.Zero)
                {
                    MessageBox.Show("Triangulation error: " + (TriangulateError() ?? "Unspecified"));
                    return;
                }

                try
                {
                    var count = TriangulateTetrahedronCount(pData);
                    // Example: 10 tetrahedra give an array of 40 indices.
                    var tet = new int[count * 4];
                    int totalcount = tet.Length;
                    TriangulateTetrahedra(pData, totalcount, tet);

                    // Each step of 4 reads one tetrahedron's four vertex indices.
                    for (ix = 0; ix < totalcount; ix += 4)
                    {
                        complex.AddSimplex(complex.Vertices[tet[ix]], complex.Vertices[tet[ix + 1]], complex.Vertices[tet[ix + 2]], complex.Vertices[tet[ix + 3]]);
                    }

                }
                finally
                {
                    // Runs even when `AddSimplex` throws, so the native handle is freed on every
                    // path.
                    TriangulateRelease(pData);
                }

                // Assigned only after the whole complex is built, so a failed run keeps the
                // previous `_complex`.
                _complex = complex;

                //Get suggested correct distance for neighbours
                _histogram = points.NearestNeighbourDistances(_setting.BucketCount);

                ctlStats.Histogram = _histogram;


                RecalculateBoundary();
            }
            catch (Exception exc)
            {
                MessageBox.Show("Failed: " + exc.Message);
                return;
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// All simplexes start as marked, then boundary simplexes are unmarked repeatedly. A marked
        /// simplex is unmarked when any facet on the edge of the marked region (no neighbour, or an
        /// unmarked neighbour) has `MaxEdgeLength` above the setting. Example: with a limit of 5,
        /// an outer tetrahedron whose open facet has a longest edge of 7 is unmarked in pass one.
        /// Its neighbours then expose facets that are tested in pass two.
        /// </summary>
        private void RecalculateBoundary()
        {
            //Mark all simplexes
            _complex.Simplexes.ToList().ForEach(s =>
            {
                s.Marked = true;
                s.Visited = false;
            });

            TinZ boundary2;
            bool marked = true;
            // Ends after a pass that unmarks nothing; each other pass unmarks at least one of a
            // finite set, so the loop ends.
            while (marked)
            {
                marked = false;
                List<ComplexZ.Simplex> changed = new List<ComplexZ.Simplex>();
                // Changes are collected and applied after the pass, so marking stays fixed while
                // the lazy `Where` is being enumerated and neighbour tests see one consistent
                // state.
                foreach (ComplexZ.Simplex simplex in _complex.Simplexes.Where(s => s.Marked))
                {
                    foreach (ComplexZ.Facet f in simplex.Facets)
                    {
                        if (f.Other == null || !f.Other.Simplex.Marked)
                        {
                            if (f.MaxEdgeLength > _setting.MaxEdgeLength)
                            {
                                changed.Add(simplex);
                                marked = true;
                                break;
                            }
                        }
                    }
                }

                // Every collected simplex was marked, so toggling unmarks it.
                changed.ForEach(s => s.Marked = !s.Marked);
            }


            boundary2 = _complex.GetMarkedBoundary();
            _setting.Area = boundary2.Area();
            _setting.Volume = boundary2.Volume();
            // `IsClosed` returns an integer; any non-zero value counts as closed.
            _setting.Closed = boundary2.IsClosed() != 0;
            _setting.Totaltetrahedra = _complex.Simplexes.Count();
            // Counts the unmarked simplexes, that is, the ones peeled away.
            _setting.ExcludedTetrahedra = _complex.Simplexes.Count - _complex.Simplexes.Count(s => s.Marked);
            pgMain.RefreshAllProperties();
            DrawCommandBase dc2 = new DrawCommandBase { Manager = _host.SceneManager };
            // Each call adds a new geometry to the scene; nothing drawn earlier is removed here.
            dc2.AddNewGeometry(boundary2, "Build from point cloud");
        }

        private void frmSurfaceFromPointCloud_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only the two input values are stored in the string (see `WriteXml`).
            Properties.Settings.Default.PointCloudSettings = _setting.ToString();
        }

        private void barBtnReGenerateSurface_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_complex == null)
            {
                MessageBox.Show("Load some pointcloud points first", "No points loaded", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // Reuses the existing tetrahedra and only reruns the peeling with the current
                // `MaxEdgeLength`, with no triangulation.
                RecalculateBoundary();
            }
            catch (Exception exc)
            {
                MessageBox.Show("Failed: " + exc.Message, "Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void barBtnExcludedTetrahedra_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_complex == null)
            {
                MessageBox.Show("Load some pointcloud points first", "No points loaded", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                DrawCommandBase dc2 = new DrawCommandBase { Manager = _host.SceneManager };
                // Draws a copy holding only the simplexes still marked after the last peeling.
                dc2.AddNewGeometry(_complex.CloneFiltered(s => s.Marked), "Build from point cloud exc");
            }
            catch (Exception exc)
            {
                MessageBox.Show("Failed: " + exc.Message, "Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void barBtnGenerateIncludedTetrahedra_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_complex == null)
            {
                MessageBox.Show("Load some pointcloud points first", "No points loaded", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                DrawCommandBase dc2 = new DrawCommandBase { Manager = _host.SceneManager };
                // Draws a copy holding only the simplexes unmarked by the last peeling.
                dc2.AddNewGeometry(_complex.CloneFiltered(s => !s.Marked), "Build from point cloud inc");
            }
            catch (Exception exc)
            {
                MessageBox.Show("Failed: " + exc.Message, "Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void barBtnGenerateAlltetraHedra_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_complex == null)
            {
                MessageBox.Show("Load some pointcloud points first", "No points loaded", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                DrawCommandBase dc2 = new DrawCommandBase { Manager = _host.SceneManager };
                // Draws the complex itself, not a filtered copy.
                dc2.AddNewGeometry(_complex, "Build from point cloud inc");
            }
            catch (Exception exc)
            {
                MessageBox.Show("Failed: " + exc.Message, "Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns true, if there are non included tetrahedra linked with our face.
        /// </summary>
        internal static bool IncludedEdge(ComplexZ.Simplex simplex, ComplexZ.Facet face)
        {
            // Takes the vertex of `simplex` that is not on `face`, then tests that vertex's facets
            // on other simplexes. It returns true at the first one that has no neighbour or an
            // unmarked neighbour, and false if there is no opposite vertex.
            ComplexZ.Vertex opposite = simplex.OtherVertex(face);
            if (opposite != null)
            {
                foreach (ComplexZ.Facet f in opposite.Facets)
                {
                    if (f.Simplex != simplex)
                    {
                        if (f.Other == null || !f.Other.Simplex.Marked)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Derives from `Component` and uses `Category`/`Description` attributes for display in the
        /// property grid. Output properties have internal setters, so the grid shows them
        /// read-only.
        /// </summary>
        public class SettingData : Component
        {
            private double _maxedgelength;
            /// <summary>
            /// The default of 20 applies only when no saved string exists; a saved element missing
            /// the attribute gets 100 from `ReadXml`.
            /// </summary>
            private int _bucketcount = 20;
            private double _volume;
            private double _area;
            private bool _closed;
            private int _totaltetrahedra;
            private int _exeludetetrahedra;

            public SettingData()
            {

            }
            [Category("Input"), Description("Maximum length of surface triangles")]
            public double MaxEdgeLength { get => _maxedgelength; set => _maxedgelength = value; }

            [Category("Input"), Description("Number of buckets in histogram")]
            public int BucketCount { get => _bucketcount; set => _bucketcount = value; }

            [Category("Output"), Description("Volume of generated surface")]
            public double Volume { get => _volume; internal set => _volume = value; }

            [Category("Output"), Description("Area of generated surface")]
            public double Area { get => _area; internal set => _area = value; }

            [Category("Output"), Description("Is generated surface closed")]
            public bool Closed { get => _closed; internal set => _closed = value; }

            [Category("Output"), Description("Total tetrahedra generated")]
            public int Totaltetrahedra { get => _totaltetrahedra; internal set => _totaltetrahedra = value; }

            [Category("Output"), Description("Excluded tetrahedra")]
            public int ExcludedTetrahedra { get => _exeludetetrahedra; internal set => _exeludetetrahedra = value; }

            /// <summary>
            /// Output values are not written; they are recomputed by `RecalculateBoundary`.
            /// </summary>
            public void WriteXml(System.Xml.XmlWriter xw)
            {
                xw.WriteStartElement("SettingData");
                xw.WriteAttributeString("MaxEdgeLength", NumberFormatter.ToString(MaxEdgeLength));
                xw.WriteAttributeString("BucketCount", NumberFormatter.ToString((double)BucketCount));
                xw.WriteEndElement();
            }

            public void ReadXml(System.Xml.XmlElement elem)
            {
                if (elem.Name != "SettingData")
                {
                    // The root element must be named `SettingData`; any other name throws.
                    throw new SpatialVUException("Invalid node in deserialization of SettingData");
                }

                // These defaults apply only to attributes missing from a saved element.
                MaxEdgeLength = XmlHelper.AttributeDouble(elem, "MaxEdgeLength", 5.0);
                BucketCount = XmlHelper.AttributeInt(elem, "BucketCount", 100);

            }

            public override string ToString()
            {
                var strb = new StringBuilder();
                var xw = System.Xml.XmlWriter.Create(strb);
                WriteXml(xw);
                // Flushing is needed before reading the builder, or buffered output may be
                // missing.
                xw.Flush();
                return strb.ToString();
            }

            public void FromString(string setting)
            {
                if (string.IsNullOrWhiteSpace(setting))
                {
                    return;
                }

                System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
                // Malformed XML makes `LoadXml` throw, and nothing in this method catches it.
                xd.LoadXml(setting);
                ReadXml(xd.DocumentElement);
            }
        }
    }
}
