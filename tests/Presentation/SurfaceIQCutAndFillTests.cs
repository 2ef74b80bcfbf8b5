/*
 * Drives the cut-and-fill form through reflection on TINs built in the tests. Surfaces go into its
 * private new and base surface lists, the cell size is set, and the private Cut and Fill click
 * handler is invoked directly. The status label, the form's Levels and the results grid's
 * DataTable are then read back. The last test checks the level list's ListChanged events on their
 * own, through its IBindingList face, with no form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using DevExpress.XtraGrid;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.SurfaceIQ;
using Xunit;

namespace BrireLix.Tests.Presentation
{
    // 045's cut-and-fill form (frmCutAndFill) on TINs made here: its Cut and Fill button is pressed through its handler (a failure
    // only shows in its status strip), and its level list (CutAndFillLevelBindingList) reports to the levels grid.
    [Collection("WinForms")]
    public class SurfaceIQCutAndFillTests
    {
        /// <summary>
        /// Builds a right triangle with legs of 10 (area 50) whose edge lies at height 0, with one
        /// inner point at (2,2) raised to insideZ. With -9 the surface dips to a pit 9 deep under
        /// that point: 50 × 9 / 3 = 150.
        /// </summary>
        static TinZ PresentationTin(double insideZ)
        {
            var ring = Geometry.Parse("LINESTRING Z(0 0 0,10 0 0,0 10 0,0 0 0)");
            return TinZ.BuildFromRingAndPoints(ring, Geometry.Parse("MULTIPOINT Z((2 2 " + insideZ + "))"));
        }

        /// <summary>
        /// Reads a private instance field of the form by name. A misspelt name makes GetField
        /// return null, and the call then fails with NullReferenceException.
        /// </summary>
        static T PresentationField<T>(frmCutAndFill form, string name) =>
            (T)typeof(frmCutAndFill).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        [Fact]
        public void CutAndFillOfAFlatSurfaceOverAPitGivesThePitVolume()
        {
            using (var form = new frmCutAndFill())
            {
                PresentationField<ucGeometryCollection>(form, "ctlNewSurfaces").Items.Add(PresentationTin(0));
                PresentationField<ucGeometryCollection>(form, "ctlBaseSurfaces").Items.Add(PresentationTin(-9));
                // The volume assertion below compares at 0 decimal places, so the grid-sampled
                // volume only has to round to 150.
                PresentationField<NumericUpDown>(form, "numCellSize").Value = 0.1m;

                // Invokes the private handler with a null sender. The handler reports failure only
                // through the status strip, so the status text is checked before the results.
                typeof(frmCutAndFill).GetMethod("cmdCutAndFill_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });

                Assert.Equal("Cut and fill complete", PresentationField<ToolStripStatusLabel>(form, "stsLabelMain").Text);
                // A pyramid of base 50 and depth 9 holds 150: all of it lies between the flat new surface and the pit.
                CutAndFillLevel level = form.Levels.Single();
                // No sign is assumed for Cut and Fill: their magnitudes must total 150, and the
                // next line requires one of them to be zero, so all the volume falls on one side.
                Assert.Equal(150.0, Math.Abs(level.Cut) + Math.Abs(level.Fill), 0);
                Assert.True(level.Cut == 0 || level.Fill == 0);
                var results = (DataTable)PresentationField<GridControl>(form, "gdResults").DataSource;
                // The first results row is the fill surface, since the flat new surface at 0 lies
                // above the pit.
                Assert.Equal("Fill", results.Rows[0]["Type"]);
            }
        }

        [Fact]
        public void ANewSurfaceAboveTheBaseGivesAClosedFillSurfaceHoldingItsVolume()
        {
            using (var form = new frmCutAndFill())
            {
                // Builds two 10 by 10 squares of two facets each, the new one at height 2 and the
                // base at 0, so the new surface is 2 above the base everywhere.
                foreach (var (list, z) in new[] { ("ctlNewSurfaces", 2.0), ("ctlBaseSurfaces", 0.0) })
                {
                    var square = new TinZ();
                    square.AddFacet(new SPoint3D(0, 0, z), new SPoint3D(10, 0, z), new SPoint3D(10, 10, z));
                    square.AddFacet(new SPoint3D(0, 0, z), new SPoint3D(10, 10, z), new SPoint3D(0, 10, z));
                    PresentationField<ucGeometryCollection>(form, list).Items.Add(square);
                }
                PresentationField<NumericUpDown>(form, "numCellSize").Value = 1m;

                typeof(frmCutAndFill).GetMethod("cmdCutAndFill_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });

                Assert.Equal("Cut and fill complete", PresentationField<ToolStripStatusLabel>(form, "stsLabelMain").Text);
                // 9 x 9 cells between the cell centres, 2 m high; the cut surface is empty.
                var results = (DataTable)PresentationField<GridControl>(form, "gdResults").DataSource;
                Assert.Equal("Fill", results.Rows[0]["Type"]);
                // 162 is 81 cells of 1 by 1 times the height of 2; precision 6 allows only
                // floating-point noise.
                Assert.Equal(162.0, (double)results.Rows[0]["Volume"], 6);
                Assert.True((bool)results.Rows[0]["Closed"]);
                // Row 1 holds the cut surface, which has no facets because the new surface is
                // nowhere below the base.
                Assert.Equal(0, ((TinZ)results.Rows[1]["Geometry"]).Facets.Count);
            }
        }

        [Fact]
        public void LevelsGridIsToldOfEachAddedAndRemovedLevel()
        {
            var levels = new CutAndFillLevelBindingList();
            var seen = new System.Collections.Generic.List<string>();
            ((IBindingList)levels).ListChanged += (s, e) => seen.Add(e.ListChangedType + " " + e.NewIndex);
            // Going through IBindingList uses the interface's Add, which returns the new item's
            // index.
            IBindingList bound = levels;
            var first = new CutAndFillLevel { From = 0, To = 5 };
            Assert.Equal(0, bound.Add(first));
            Assert.Equal(1, bound.Add(new CutAndFillLevel { From = 5, To = 10 }));
            // AddNew appends a third, default level, reported as added at index 2.
            bound.AddNew();
            // Removing the first level by value reports its old index, 0, and leaves two levels.
            bound.Remove(first);
            Assert.Equal(new[] { "ItemAdded 0", "ItemAdded 1", "ItemAdded 2", "ItemDeleted 0" }, seen);
            Assert.Equal(2, levels.Count);
        }
    }
}
