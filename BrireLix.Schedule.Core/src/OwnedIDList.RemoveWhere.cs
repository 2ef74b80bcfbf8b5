using System;
using System.Linq;

namespace BrireLix.Schedule.Core
{
    public partial class OwnedIDList<T, O>
    {
        /// <summary>Removes (through Remove, so each removal is notified) every item that matches; returns how many went.</summary>
        public int RemoveWhere(Predicate<T> match)
        {
            var gone = _list.Where(i => match(i)).ToList();
            gone.ForEach(i => Remove(i));
            return gone.Count;
        }
    }
}
