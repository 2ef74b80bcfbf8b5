using System;
using System.Data.SqlTypes;
using BrireLix.Spatial.SqlServer;

// Calls the SQL CLR functions and aggregates of BrireLix.Spatial.SqlServer the way SQL Server does:
// scalar functions as static methods taking SqlTypes, aggregates through Init / Accumulate (one call
// a row) / Merge (of a parallel group) / Terminate. Only members that need no connection are called.
namespace SqlClrHost
{
    static class Program
    {
        static int Main()
        {
            // SELECT dbo.MakePoint(1, 2), dbo.MakePointZ(1, 2, 3)
            SqlGeometry p = FunctionalMethods.MakePoint(1, 2);
            Console.WriteLine("MakePoint(1, 2)        = " + p);
            Console.WriteLine("MakePointZ(1, 2, 3)    = " + FunctionalMethods.MakePointZ(1, 2, 3));

            // SELECT dbo.Bounds(@wkb) for a polygon stored as well-known binary
            SqlBytes wkb = Geometry.Parse("POLYGON((0 0,4 0,4 3,0 3,0 0))").AsBinary();
            Console.WriteLine("Bounds(polygon)        = " + FunctionalMethods.Bounds(wkb).CoordsToString());

            // SELECT dbo.BuildLineString(pt) FROM points: two parallel groups, merged, then terminated
            var first = new BuildLineString();
            first.Init();
            first.Accumulate(Geometry.Parse("POINT(0 0)"));
            first.Accumulate(Geometry.Parse("POINT(3 4)"));
            var second = new BuildLineString();
            second.Init();
            second.Accumulate(Geometry.Parse("POINT(6 8)"));
            first.Merge(second);
            Geometry line = first.Terminate();
            Console.WriteLine("BuildLineString        = " + line + "  length " + line.Length());

            // SELECT dbo.ComputeHistogram(grade, 0, 10, 5) FROM samples
            var h = new ComputeHistogram();
            h.Init();
            foreach (double v in new[] { 0.5, 1.5, 2.5, 2.7, 9.0 })
                h.Accumulate(v, 0, 10, 5);
            var other = new ComputeHistogram();
            other.Init();
            other.Accumulate(2.2, 0, 10, 5);
            h.Merge(other);
            Console.WriteLine("ComputeHistogram       = " + h.Terminate());
            return 0;
        }
    }
}
