using System.Collections.Generic;
using System.ComponentModel;
using BrireLix.Spatial;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// List of grid variables with extended functionality.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridVariableList: IEnumerable<IGridVariable>
    {
        /// <summary>
        /// Every variable is sized to the owner's NX, NY and NZ when it is created or read.
        /// </summary>
        private GridZ _Owner;
        private List<IGridVariable> _Variables = new List<IGridVariable>();
        internal GridVariableList(GridZ owner)
        {
            this._Owner = owner;
        }

        public GridZ Owner => _Owner;

        /// <summary>
        /// The grid variable at the specified index.
        /// </summary>
        /// <param name="index">The zero-relative index</param>
        /// <returns>The grid variable (indexable)</returns>
        public IGridVariable this[int index] => _Variables[index];

        /// <summary>
        /// The grid variable named <what>name</what>.  Variable names are case-insensitive.
        /// </summary>
        /// <param name="name">The name</param>
        /// <returns>The indexable grid variable, or null if none is found.</returns>
        public IGridVariable this[string name]
        {
            get
            {
                foreach (var v in _Variables)
                {
                    // Case-insensitive; with duplicate names the first match wins.
                    if (string.Compare(v.Name, name, true) == 0) return v;
                }
                return null;
            }
        }

        /// <summary>
        /// The zero-relative index of a grid variable given its name.  A -1 means that the variable is not found.
        /// </summary>
        /// <param name="name">The name in question</param>
        /// <returns>The zero-relative index, or -1 if none is found.</returns>
        public int GetIndex(string name)
        {
            for ( int i = 0; i < _Variables.Count; i++)
            {
                if (string.Compare(_Variables[i].Name, name, true) == 0) return i;
            }
            return -1;
        }

        /// <summary>
        /// True iff the variable is in the list.
        /// </summary>
        /// <param name="name">The name of the variable</param>
        /// <returns>True/false</returns>
        public bool Contains(string name)
        {
            return GetIndex(name) >= 0;
        }

        /// <summary>
        /// Removes the supplied variable.
        /// </summary>
        /// <param name="gv">The grid variable to be removed.</param>
        public void Remove(IGridVariable gv)
        {
            _Variables.Remove(gv);
        }

        /// <summary>
        /// Removes the grid variable of the given name.
        /// </summary>
        /// <param name="name">The name of the grid variable to be removed.</param>
        public void Remove(string name)
        {
            var v = this[name];
            if (v != null) _Variables.Remove(v);
        }

        /// <summary>
        /// Removes the grid variable at the specified index.
        /// </summary>
        /// <param name="index">The zero-relative index of the grid variable to be removed.</param>
        public void RemoveAt(int index)
        {
            _Variables.RemoveAt(index);
        }

        /// <summary>
        /// The count of variables in the list.
        /// </summary>
        public int Count => _Variables.Count;

        /// <summary>
        /// Removes all grid variables from the list.
        /// </summary>
        public void Clear()
        {
            _Variables.Clear();
        }

        /// <summary>
        /// Adds a grid variable with the given name.
        /// </summary>
        /// <typeparam name="T">The type of the elements in the grid variable.</typeparam>
        /// <param name="name">The variable name.</param>
        /// <returns>The grid variable added to the list.</returns>
        public GridVariable<T> Add<T>(string name) where T: struct, System.IComparable, System.IConvertible
        {
            var rv = new GridVariable<T>(_Owner.NX, _Owner.NY, _Owner.NZ);
            rv.Name = name;
            _Variables.Add(rv);
            return rv;
        }

        /// <summary>
        /// Adds a grid variable with the given name.
        /// </summary>
        /// <param name="name">The name of the grid variable.</param>
        /// <param name="typeName">The name of the type, as in byte, double, etc.</param>
        /// <returns>The grid variable added.</returns>
        public IGridVariable Add(string name, string typeName)
        {
            var tn = GridVariable<int>.TypeNumberFromName(typeName);
            if(tn < 0) throw new SpatialVUException("Invalid grid cell type name: '" + typeName + "' use one of byte, short, integer, long, single, double, string");
            var rv = GridVariable<int>.Create(tn, _Owner.NX, _Owner.NY, _Owner.NZ);
            rv.Name = name;
            _Variables.Add(rv);
            return rv;
        }

        /// <summary>
        /// The replacement must conform to the owner grid; the list length stays the same.
        /// </summary>
        public void Replace(int index, IGridVariable var)
        {
            if(!_Owner.ConformsWith(var)) throw new SpatialVUException("Nonconforming grid variable in Replace");
            this.RemoveAt(index);
            _Variables.Insert(index, var);
        }

        /// <summary>
        /// Adds a new variable to the list.
        /// </summary>
        /// <param name="name">The nameof the variable.</param>
        /// <param name="type">The type of the elements in the variable.</param>
        /// <returns>The newly added variable.</returns>
        public IGridVariable Add(string name, System.Type type)
        {
            var tn = GridVariable<int>.TypeNumberFromType(type);
            if (tn < 0) throw new SpatialVUException("Invalid grid cell type name: '" + type.ToString() + "' use one of byte, short, integer, long, single, double, string");
            var rv = GridVariable<int>.Create(tn, _Owner.NX, _Owner.NY, _Owner.NZ);
            rv.Name = name;
            _Variables.Add(rv);
            return rv;
        }

        /// <summary>
        /// Copies the data of each variable, so the two lists share no variables.
        /// </summary>
        public void CloneFrom(GridVariableList lst)
        {
            _Variables.Clear();
            foreach (var v in lst._Variables)
            {
                _Variables.Add(v.CloneData());
            }
        }

        /// <summary>
        /// Reallocates only variables whose size differs from the owner's; resized variables are
        /// passed through Create again.
        /// </summary>
        internal void ResizeToOwnerGrid()
        {
            foreach (var v in _Variables)
            {
                if(v.NX != _Owner.NX || v.NY != _Owner.NY || v.NZ != _Owner.NZ)
                    v.Create(_Owner.NX, _Owner.NY, _Owner.NZ);
            }
        }

        public IEnumerator<IGridVariable> GetEnumerator()
        {
            return _Variables.GetEnumerator() as IEnumerator<IGridVariable>;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Variables.GetEnumerator() as System.Collections.IEnumerator;
        }

        /// <summary>
        /// Each variable is stored as a type number followed by its data; the type number chooses
        /// the element type, and the owner's size is used for allocation.
        /// </summary>
        public void Read(OGCBinaryReader r)
        {
            Clear();
            var cnt = r.ReadInt32();
            for (int i = 0; i < cnt; i++)
            {
                var v = GridVariable<int>.Create(r.ReadInt32(), _Owner.NX, _Owner.NY, _Owner.NZ);
                v.Read(r);
                _Variables.Add(v);
            }
        }

        /// <summary>
        /// Writes in the layout that Read expects: the count, then the type number and data of each
        /// variable.
        /// </summary>
        public void Write(OGCBinaryWriter w)
        {
            w.Write(_Variables.Count);
            foreach (var v in _Variables)
            {
                w.Write(GridVariable<int>.TypeNumber(v));
                v.Write(w);
            }
        }
    }
}
