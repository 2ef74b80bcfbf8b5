using System;
using System.Collections.Generic;

namespace BrireLix.QubeXL.Objects
{
    public partial class Model
    {
        /// <summary>What separates the names of nested objects in a full name (FullName gives "M.A.B").</summary>
        public const string NestedObjectNameSeparator = ".";
    }

    public partial class Script
    {
        /// <summary>Evaluates code as an expression on this script's context (its table, row and names); the value as a .NET object.</summary>
        public object EvaluateExpression(string expression) => ExeContext.Engine.Evaluate(expression ?? string.Empty).ToObject();

        /// <summary>Runs this script's own code (compiled on first use) on its context.</summary>
        public object EvaluateProgram() => ExeContext.Calculate();
    }

    public static class RowListExtensions
    {
        /// <summary>
        /// Takes count items at random out of the list (what is left is the training share) and returns them (the test share).
        /// </summary>
        public static List<T> ShuffleSplit<T>(this List<T> items, int count, Random random = null)
        {
            random = random ?? new Random();
            var taken = new List<T>(count);
            for (int i = 0; i < count && items.Count > 0; i++)
            {
                int k = random.Next(items.Count);
                taken.Add(items[k]);
                items.RemoveAt(k);
            }
            return taken;
        }
    }
}
