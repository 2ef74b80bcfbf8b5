// Stand-in for outside code (DevExpress.Mvvm.Native): the ForEach extension over a sequence that 035's column chooser calls.
using System;
using System.Collections.Generic;

namespace DevExpress.Mvvm.Native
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
