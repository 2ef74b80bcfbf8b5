using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Schedule.Core
{
    /// <summary>
    /// A stack that is backed by a check <see cref="Dictionary{TKey, TValue}"/> that can check if an item is contained
    /// in it quickly. This is used internally for checking for circular dependencies.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class StackDictionary<T>
    {
        /// <summary>
        /// The backing store
        /// </summary>
        Dictionary<T, bool> checkBruteForce = new Dictionary<T, bool>();
        /// <summary>
        /// The pending
        /// </summary>
        Stack<T> pending = new Stack<T>();

        /// <summary>
        /// Pushes the specified t.
        /// </summary>
        /// <param name="t">The t.</param>
        public void Push(T t)
        {
            // Items pushed this way are not tracked, so Contains does not see them.
            this.pending.Push(t);
        }

        /// <summary>
        /// Pushes for check.
        /// </summary>
        /// <param name="t">The t.</param>
        public void PushForCheck(T t)
        {
            // Add throws on a duplicate, unlike PushCheck, which skips it.
            this.checkBruteForce.Add(t, true);
            this.pending.Push(t);
        }

        /// <summary>
        /// Pushes the item only if it doesn't already exist.
        /// </summary>
        /// <param name="t">The t.</param>
        public bool PushCheck(T t)
        {
            if (!this.checkBruteForce.ContainsKey(t))
            {
                this.pending.Push(t);
                this.checkBruteForce.Add(t, true);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Pops the remove.
        /// </summary>
        /// <returns></returns>
        public T PopRemove()
        {
            T ret = this.pending.Pop();
            // The item leaves the lookup as well, so it can be pushed again with PushCheck.
            checkBruteForce.Remove(ret);
            return ret;
        }

        /// <summary>
        /// Pops this instance.
        /// </summary>
        /// <returns></returns>
        public T Pop()
        {
            // The item stays in the lookup, so Contains still reports it and PushCheck refuses it.
            return this.pending.Pop();
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count
        {
            get
            {
                return this.pending.Count();
            }
        }

        /// <summary>
        /// Determines whether the specified t contains t.
        /// </summary>
        /// <param name="t">The t.</param>
        /// <returns></returns>
        public bool Contains(T t)
        {
            return checkBruteForce.ContainsKey(t);
        }
    }
}
