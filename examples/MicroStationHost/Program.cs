// The host's part for the MicroStation add-in: a session with an active design file (stand-in), then what the host does on
// "mdl load": load the add-in assembly, create the class marked [AddIn] with a module descriptor, call Run.
using System;
using System.Linq;
using System.Reflection;
using Bentley.MstnPlatformNET;

namespace MicroStationHost
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var session = new Bentley.Interop.MicroStationDGN.Application();
            Console.WriteLine("Session: " + session.ActiveDesignFile.Name + ", model elements: " + session.ActiveModelReference.Scan().MoveNext());

            var assembly = Assembly.Load(args.Length > 0 ? args[0] : "BrireLix.MineModeller.Connect");
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException partly) { types = partly.Types.Where(t => t != null).ToArray(); } // WPF views: not in Mono
            var addInType = types.FirstOrDefault(IsAddIn);
            if (addInType == null)
            {
                Console.WriteLine("No [AddIn] class in " + assembly.GetName().Name + ": nothing to run.");
                return 2;
            }

            Console.WriteLine("Loading task " + addInType.GetCustomAttribute<AddInAttribute>().MdlTaskID + " (" + addInType.FullName + ")");
            var ctor = addInType.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(IntPtr) }, null);
            var addIn = (AddIn)ctor.Invoke(new object[] { new IntPtr(1) });
            try
            {
                var result = AddIn.RunAddIn(addIn, new string[0]);
                Console.WriteLine("Run returned " + result);
                return result;
            }
            catch (Exception error)
            {
                Console.WriteLine("Run stopped: " + error.GetType().Name + ": " + error.Message);
                return 1;
            }
        }

        private static bool IsAddIn(Type type)
        {
            try { return typeof(AddIn).IsAssignableFrom(type) && type.GetCustomAttribute<AddInAttribute>() != null; }
            catch (TypeLoadException) { return false; } // types over WPF, which Mono lacks
        }
    }
}
