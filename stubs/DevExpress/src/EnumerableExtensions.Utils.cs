// Stand-in for outside code (DevExpress.Utils.Extensions): the ForEach extension over a sequence that 055's schedule window calls.
using System;
using System.Collections.Generic;

namespace DevExpress.Utils.Extensions
{
    public static partial class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }
    }
}
