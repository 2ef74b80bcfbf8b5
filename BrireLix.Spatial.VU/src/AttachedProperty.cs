using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.VU
{
    /// <summary>
    /// An attached property is a single property that can be shared amongst several objects
    /// and set a particular value for each of them, while retrieving the correct value
    /// when queried with the associated object.
    /// </summary>
    /// <typeparam name="B">The type of object to associate the values with. This should implement IComparable and IEquatable to avoid any issues</typeparam>
    /// <typeparam name="T">The type of the property value to attach</typeparam>
    public class AttachedProperty<B, T>
    {
        /// <summary>
        /// This is a dictionary exposed through an indexer. This allows an attached property
        /// to be used with a minimum of hassle. 
        /// This indexer/dictionary is the way in which properties can be assigned to a particular 
        /// B object type.
        /// </summary>
        /// <param name="index">The B value to assign and retrieve an attached property value from </param>
        public T this[B index]
        {
            // A missing key gives default(T), so a stored default value cannot be told apart from
            // no value without HasValue.
            get {
                T value;
                // Keys use the default equality of B through the dictionary, and a null key
                // throws.
                if (_valuesByIndex.TryGetValue(index, out value))
                {
                    return value;
                }

                return default(T);
            }
            set
            {
                // Setting a value replaces any earlier value for the same object.
                _valuesByIndex[index] = value;
            }
        }

        /// <summary>
        /// Removes all the stored values by index
        /// </summary>
        public void Clear()
        {
            _valuesByIndex.Clear();
        }

        /// <summary>
        /// Determines if the given index object has an associated value in the attached property store
        /// </summary>
        /// <param name="index">The object to query</param>
        /// <returns>If the object has a stored value</returns>
        public bool HasValue(B index)
        {
            return _valuesByIndex.ContainsKey(index);
        }

        /// <summary>
        /// Holds strong references to the keys, so objects stay alive until they are cleared.
        /// </summary>
        private Dictionary<B, T> _valuesByIndex = new Dictionary<B, T>();
    }
}
