using System.ComponentModel;
using System.Linq;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.SurfaceIQ;
using Xunit;

namespace BrireLix.Tests.Presentation
{
    // 045's cut-and-fill form (frmCutAndFill) is out of the build with its host contract (026's ISpatialUIHost);
    // these run its job as the form does, with the form's own level list (CutAndFillLevelBindingList).
    public class SurfaceIQCutAndFillTests
    {
        static TinZ PresentationTin(double insideZ)
        {
            var ring = Geometry.Parse("LINESTRING Z(0 0 0,10 0 0,0 10 0,0 0 0)");
            return TinZ.BuildFromRingAndPoints(ring, Geometry.Parse("MULTIPOINT Z((2 2 " + insideZ + "))"));
        }

        [Fact]
        public void CutAndFillOfAFlatSurfaceOverAPitGivesThePitVolume()
        {
            TinZ newSurface = PresentationTin(0), baseSurface = PresentationTin(-9);
            BoundingBox extent = new BoundingBox();
            extent.Empty = true;
            extent.UnionWithBox(baseSurface.Bounds());
            extent.UnionWithBox(newSurface.Bounds());
            var levels = new CutAndFillLevelBindingList();

            // The steps of frmCutAndFill.cmdCutAndFill_Click.
            GridZ grid = new GridZ();
            grid.Create2DFromBoundsWithCellSize(extent, 0.1);
            grid.AddVariable("double", "new");
            ((GridVariable<double>)grid.Variables["new"]).SetValue(double.NaN);
            grid.AddVariable("double", "base");
            ((GridVariable<double>)grid.Variables["base"]).SetValue(double.NaN);
            grid.AddSurfaceSide("new", newSurface, true);
            grid.AddSurfaceSide("base", baseSurface, true);
            levels.CreateFixedWidth(extent.Lower.Z, extent.Depth(), 1);
            grid.CutAndFill("new", "base", levels);

            // A pyramid of base 50 and depth 9 holds 150: all of it lies between the flat new surface and the pit.
            CutAndFillLevel level = levels.Single();
            Assert.Equal(150.0, System.Math.Abs(level.Cut) + System.Math.Abs(level.Fill), 0);
            Assert.True(level.Cut == 0 || level.Fill == 0);
            Assert.NotEmpty(grid.GetEnclosedSurface("new", "base").Cast<Geometry>());
        }

        [Fact]
        public void LevelsGridIsToldOfEachAddedAndRemovedLevel()
        {
            var levels = new CutAndFillLevelBindingList();
            var seen = new System.Collections.Generic.List<string>();
            ((IBindingList)levels).ListChanged += (s, e) => seen.Add(e.ListChangedType + " " + e.NewIndex);
            IBindingList bound = levels;
            var first = new CutAndFillLevel { From = 0, To = 5 };
            Assert.Equal(0, bound.Add(first));
            Assert.Equal(1, bound.Add(new CutAndFillLevel { From = 5, To = 10 }));
            bound.AddNew();
            bound.Remove(first);
            Assert.Equal(new[] { "ItemAdded 0", "ItemAdded 1", "ItemAdded 2", "ItemDeleted 0" }, seen);
            Assert.Equal(2, levels.Count);
        }
    }
}
