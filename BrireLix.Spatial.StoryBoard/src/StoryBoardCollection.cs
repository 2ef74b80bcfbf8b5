/*
 * Provides two small helpers: PropertyList, a string list that converts to and from
 * comma-separated double-quoted items, and SelectionQueue, a back/forward history of integer
 * indices with a movable cursor. PropertyList.FromString reads items with a StringParser and
 * throws SpatialVUException on malformed input. SelectionQueue keeps a list and a position; Push
 * cuts off everything after the position before appending, and reading Next or Prev moves the
 * position as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrireLix.Build;

namespace BrireLix.Spatial.StoryBoard
{
    public class PropertyList : List<string>
    {
        public PropertyList(params string[] props) : base()
        {
            AddRange(props);
        }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            foreach(string p in this)
            {
                if (sb.Length > 0)
                    sb.Append(',');
                sb.Append('\"');
                // Before quoting, each item has two substitutions applied using Spatial constants;
                // no other escaping is done.
                sb.Append(p.Replace(Spatial.SPATIAL_VU_QuoteReplace, Spatial.SPATIAL_VU_Quote)
                    .Replace(Spatial.SPATIAL_VU_CommaReplace, Spatial.SPATIAL_VU_Comma));
                sb.Append('\"');
            }

            return sb.ToString();
        }
        /// <summary>
        /// Clears the list first, so after an exception it holds only the items parsed before the
        /// error. Reads one quoted item, then continues while a comma follows and input remains;
        /// any text left after the last item throws. Returns this so calls can be chained.
        /// </summary>
        public PropertyList FromString(string str)
        {
            Clear();

            StringParser sp = new StringParser(str);
            do
            {
                string each = string.Empty;
                if (!sp.PassQuotedString(ref each))
                    throw new SpatialVUException("Property lists must be declared with a string separated by commas and enclosed in quotes.");
                Add(each);

            }
            while (sp.Pass(",") && !sp.EOS);
            if (!sp.EOS)
                throw new SpatialVUException("Unexpected end of property list.");

            return this;
        }
    }
    
    /// <summary>
    /// This class allows the user to go forward and backwards in selecting items for display or action.
    /// </summary>
    public class SelectionQueue
    {
        private List<int> _list = new List<int>();
        /// <summary>
        /// -1 means there is no current entry, and Current then also returns -1.
        /// </summary>
        private int _pos = -1;

        public void Clear()
        {
            _list.Clear();
            _pos = -1;
        }

        public int Current
        {
            get
            {
                return (_pos >= 0 && _pos < _list.Count) ? _list[_pos] : -1;
            }
        }

        /// <summary>
        /// Ignores an index equal to Current. Otherwise drops every entry after the cursor and
        /// appends: with [3,5,7] at position 1 (Current 5), Push(9) gives [3,5,9] at position 2, so
        /// 7 can no longer be reached with Next.
        /// </summary>
        public void Push(int index)
        {
            if (index != Current)
            {
                if (_pos >= 0 && _pos < _list.Count)
                {
                    while (_list.Count > _pos + 1)
                        _list.RemoveAt(_list.Count - 1);
                }
                else
                {
                    _list.Clear();
                }

                _list.Add(index);
                _pos = _list.Count - 1;
            }
        }

        /// <summary>
        /// Reading this property advances the cursor when possible; at the end it stays put and
        /// returns the last entry again.
        /// </summary>
        public int Next
        {
            get
            {
                if (IsNext)
                    _pos += 1;
                return Current;
            }
        }
        public bool IsNext
        {
            get
            {
                return _pos < (_list.Count - 1);
            }
        }

        public bool IsPrev
        {
            get
            {
                return _pos > 0;
            }
        }

        /// <summary>
        /// Mirrors Next: steps back when possible, and at the first entry keeps returning that
        /// entry.
        /// </summary>
        public int Prev
        {
            get
            {
                if (IsPrev)
                    _pos -= 1;
                return Current;
            }
        }        
    }
}
