// Does SQL Server's part for the RoutingDB CLR functions (008): loads the cache from a buffer,
// then calls the table functions and fills their rows through the FillRowMethodName that SQL
// Server looks up in the function's class, and the nearest-node function.
using System;
using System.Collections;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.RoutingDB.SqlServer;
using Microsoft.SqlServer.Server;

static class Program
{
    static void Main()
    {
        // A small network: A--B--C in a row, 100 apart, two-way.
        var network = new Router { MapIds = true };
        network.Add("A", 0, 0); network.Add("B", 100, 0); network.Add("C", 200, 0);
        foreach (var (a, b) in new[] { ("A", "B"), ("B", "C") })
        {
            network.Add(a, b, 100, 10); network.Add(b, a, 100, 10);
        }
        var ms = new MemoryStream();
        network.Save(new BinaryWriter(ms));

        SqlRoutingDB.LoadCacheFromBuffer(new SqlBytes(ms.ToArray()));
        Console.WriteLine("LoadCacheFromBuffer: " + SqlRoutingDB.GetCacheNodeCount() + " nodes in the cache");

        foreach (var name in new[] { "RouteDijkstraCache", "RouteAStarCache", "RouteDijkstraCacheTotalWeights" })
        {
            var function = typeof(SqlRoutingDB).GetMethod(name);
            var attribute = (SqlFunctionAttribute)function.GetCustomAttributes(typeof(SqlFunctionAttribute), false)[0];
            var fill = typeof(SqlRoutingDB).GetMethod(attribute.FillRowMethodName);
            Console.WriteLine(name + ": fill method " + attribute.FillRowMethodName + (fill == null ? " NOT FOUND" : " found"));
            var args = new object[] { "A", "C", false, 0f }.Take(function.GetParameters().Length).ToArray();
            try
            {
                foreach (var row in (IEnumerable)function.Invoke(null, args))
                {
                    var cells = new object[] { row, null, null, null, null, null, null, null, null };
                    fill.Invoke(null, cells);
                    Console.WriteLine("  " + string.Join(", ", cells.Skip(1)));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("  stopped: " + (e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message);
            }
        }

        try
        {
            Console.WriteLine("LookupIDCache(190, 5): " + SqlRoutingDB.LookupIDCache(190, 5));
        }
        catch (Exception e)
        {
            Console.WriteLine("LookupIDCache stopped: " + e.GetType().Name + ": " + e.Message);
        }
    }
}
