/*
 * Records hook points found on geometries, each with its distance, position, free Index, Lambda
 * and Mu slots and a tag, and keeps them in a list ordered by ascending distance. HookList.Add
 * keeps that order by inserting each descriptor before the first with a larger distance, while
 * Insert and the indexer setter place items where told without checking distance.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Value type, so the list indexer returns a copy; changing Index, Lambda, Mu, Geometry or Tag
    /// on it affects the list only after assigning it back through the setter.
    /// </summary>
    public struct HookDescriptor
    {
        double _distance;
        Geometry _geometry;
        SPoint3D _hookPosition;
        public int Index;
        public double Lambda;
        public double Mu;
        object _tag;

        /// <summary>
        /// Index, Lambda, Mu and the tag start at zero or null and are meant to be set afterwards.
        /// </summary>
        public HookDescriptor(Geometry gr, double dist, SPoint3D pos)
        {
            Index = 0;
            Lambda = 0;
            Mu = 0;
            _distance = dist;
            _geometry = gr;
            _hookPosition = pos;
            _tag = null;
        }
        public SPoint3D HookPosition { get { return _hookPosition; } }
        public double Distance { get { return _distance; } }
        public Geometry Geometry 
        {
            get
            {
                return _geometry;
            }
            set 
            {
                _geometry = value;
            }
        }

        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }
    }

    public sealed class HookList : System.Collections.Generic.IList<BrireLix.Spatial.SqlServer.HookDescriptor>
    {
        private List<HookDescriptor> _list = new List<HookDescriptor>();

        public HookList()
        {

        }
        /// <summary>
        /// Inserts before the first entry with a strictly greater distance, so entries of equal
        /// distance stay in the order they were added; each call is linear in the list length.
        /// </summary>
        public void Add(HookDescriptor hd)
        {
            // We need to maintain an ordered list
            for (int i = 0; i < _list.Count; i++)
            {
                if (hd.Distance < this[i].Distance)
                {
                    _list.Insert(i, hd);
                    return;
                }
            }
            _list.Add(hd);
        }

        #region IList<HookDescriptor> Members

        /// <summary>
        /// Matching uses the struct's default value equality over all its fields, and the same
        /// holds for Contains and Remove.
        /// </summary>
        public int IndexOf(HookDescriptor item)
        {
            return _list.IndexOf(item);
        }

        public void Insert(int index, HookDescriptor item)
        {
            _list.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }

        public HookDescriptor this[int index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                _list[index] = value;
            }
        }

        #endregion

        #region ICollection<HookDescriptor> Members

        public void Clear()
        {
            _list.Clear();
        }

        public bool Contains(HookDescriptor item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(HookDescriptor[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(HookDescriptor item)
        {
            return _list.Remove(item);
        }

        #endregion

        #region IEnumerable<HookDescriptor> Members

        public IEnumerator<HookDescriptor> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion
    }
}
