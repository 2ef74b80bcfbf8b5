/*
 * Extension helpers for lists: rotation by one place in either direction, index clamping, and
 * saving lists of doubles to a binary stream or comma-separated text and reading them back.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public static class ListExtensions
    {
        /// <summary>
        /// Moves the first item to the end. Lists with zero or one item are left as they are.
        /// </summary>
        public static void RotateLeft<T>(this List<T> lst)
        {
            if (lst.Count > 1)
            {
                T item = lst[0];
                lst.RemoveAt(0);
                lst.Add(item);
            }
        }

        public static void RotateRight<T>(this List<T> lst)
        {
            if (lst.Count > 1)
            {
                T item = lst[lst.Count - 1];
                lst.RemoveAt(lst.Count - 1);
                lst.Insert(0, item);
            }
        }

        /// <summary>
        /// Clamps the index into range instead of failing: with four items, -3 gives the first and
        /// 10 gives the last. Only an empty list throws.
        /// </summary>
        public static T NearItem<T>(this List<T> arg, int index)
        {
            if (arg.Count < 1) throw new IndexOutOfRangeException();
            if (index < 0) return arg[0];
            if (index < arg.Count) return arg[index];
            return arg[arg.Count - 1];
        }

        /// <summary>
        /// Writes the count first so Read knows how many doubles follow, so both methods must keep
        /// the same layout.
        /// </summary>
        public static void Write(this List<double> arg, OGCBinaryWriter w)
        {
            w.Write(arg.Count);
            foreach(double d in arg)
            {
                w.Write(d);
            }
        }

        /// <summary>
        /// Clears the list first, so its old contents are replaced rather than extended.
        /// </summary>
        public static void Read(this List<double> arg, OGCBinaryReader r)
        {
            int n = r.ReadInt32();
            arg.Clear();
            for(int i = 0; i < n; i++)
            {
                arg.Add(r.ReadDouble());
            }
        }

        public static void ToStringBuilder(this List<double> arg, StringBuilder sb)
        {
            for (int i = 0; i < arg.Count; i++)
            {
                if (i > 0) sb.Append(',');
                sb.Append(arg[i]);
            }
        }

        /// <summary>
        /// Returns false and leaves the list empty when the text does not start with a number. Once
        /// a first number is read, every comma must be followed by a number or an exception is
        /// thrown. For example, "1,2,3" fills three values.
        /// </summary>
        public static bool FromString(this List<double> arg, StringParser sp)
        {
            arg.Clear();
            double val = 0;
            if(sp.PassDouble(ref val))
            {
                arg.Add(val);
                while (sp.Pass(","))
                {
                    if(sp.PassDouble(ref val))
                    {
                        arg.Add(val);
                    }
                    else
                    {
                        throw new SpatialVUException("Expected a valid number in number list");
                    }
                }
                return true;
            }
            return false;
        }
    }
}
