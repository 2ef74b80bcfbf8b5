using System;
using System.Collections.Generic;
using System.Reflection;
using BrireLix.Survey.MineModellerDAL.Properties;

namespace BrireLix.Survey.MineModellerDAL
{
    /// <summary>
    /// The data access back ends, by their Description: those of this assembly and those of the
    /// assemblies named in the DALDLLs setting that can be loaded.
    /// </summary>
    public static class DALLoader
    {
        public delegate void ProgressDelegate(string status, int percentage);

        static Dictionary<string, IMineModellerDataAccess> dals;

        public static Dictionary<string, IMineModellerDataAccess> DALS
        {
            get
            {
                if (dals == null)
                {
                    dals = new Dictionary<string, IMineModellerDataAccess>();
                    var assemblies = new List<Assembly> { typeof(DALLoader).Assembly };
                    foreach (string name in Settings.Default.DALDLLs)
                        try { assemblies.Add(Assembly.Load(name)); } catch (Exception) { }
                    foreach (Assembly a in assemblies)
                        foreach (Type t in a.GetTypes())
                            if (!t.IsAbstract && typeof(IMineModellerDataAccess).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                            {
                                var dal = (IMineModellerDataAccess)Activator.CreateInstance(t);
                                dals[dal.Description] = dal;
                            }
                }
                return dals;
            }
        }
    }

    /// <summary>Extended property names a table may carry to name its database table and schema.</summary>
    public static class OptionalPropertyNames
    {
        public const string Name = "Name";
        public const string Schema = "Schema";
    }
}
