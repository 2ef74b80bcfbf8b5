/*
 * Two helpers for QvrwProblem: one expands semicolon-separated option strings into every
 * one-per-value combination, and the other picks out a subset's point lists that reach a minimum
 * size.
 */
using BrireLix.Spatial.Indexing;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BrireLix.Spatial.RoutingDB.QVRW
{
    public partial class QvrwProblem : IBinarySerialize
    {
        private static IEnumerable<string[]> Combinations(string[] values)
        {
            // each value holds ';'-separated options; every combination of one option per value is produced
            var options = new List<string[]>();
            foreach (string value in values)
                options.Add(value.Split(';'));

            // positions works like an odometer, with one digit per value; the last digit turns
            // fastest.
            var positions = new int[values.Length];
            int last = values.Length - 1;

            while (true)
            {
                var combination = new string[last + 1];
                for (int i = 0; i <= last; i++)
                    combination[i] = options[i][positions[i]];
                yield return combination;

                // Advance the last digit and carry leftward. For example, {"a;b","x"} yields
                // [a,x], then carries to [1,0] and yields [b,x], then carries digit 0 to 2 and
                // stops.
                positions[last]++;
                int digit = last;
                while (positions[digit] >= options[digit].Length)
                {
                    if (digit == 0)
                        yield break;
                    positions[digit] = 0;
                    digit--;
                    positions[digit]++;
                }
            }
        }

        public partial class Subset
        {
            /// <summary>
            /// Yields the stored point lists themselves, skipping null entries and any list with
            /// fewer than minSize points.
            /// </summary>
            internal IEnumerable<List<int>> LargeClusters(int minSize)
            {
                foreach (var points in pointLists)
                {
                    if (points != null && points.Count >= minSize)
                        yield return points;
                }
            }
        }
    }
}
