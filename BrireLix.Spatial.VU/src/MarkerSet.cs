/*
 * Keeps one scene's markers in a key dictionary and in a list that is sorted by Priority after
 * each add, insert and remove. Reindex rebuilds every marker's PreviousMarker and NextMarker links
 * from that list, which is the chain Marker walks when it moves. Marker.Priority's setter calls
 * Reindex too. The add and remove events fire after the list and links are updated, and index
 * access and enumeration follow ascending Priority.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial.VU.Scene;
using System.ComponentModel;
using BrireLix.Spatial;
namespace BrireLix.Spatial.VU
{
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public class MarkerSet : IEnumerable<Marker>
    {
        /// <summary>
        /// Keys are matched through the CaseInsensitiveComparer given here; Dictionary.Add throws
        /// on a duplicate before the list is touched.
        /// </summary>
        private Dictionary<String, Marker> markersByKey =
            new Dictionary<String, Marker>(new CaseInsensitiveComparer());

        private List<Marker> markers = new List<Marker>();

        private SceneSettings scene;
        internal MarkerSet(SceneSettings data)
        {
            scene = data;
        }

        public SceneSettings Scene
        {
            get { return (scene); }
        }

        /// <summary>
        /// Example: priorities 5, 1, 3 sort to 1, 3, 5, and the 1 gets a null PreviousMarker and
        /// the 5 a null NextMarker. A single marker gets null links both ways, and an empty list
        /// changes nothing.
        /// </summary>
        internal void Reindex()
        {
            markers.Sort();
            Int32 number = markers.Count;
            for (Int32 n = 0; n < number; n++)
            {
                if (n == 0)
                {
                    markers[0].PreviousMarker = null;
                }
                else
                {
                    markers[n].PreviousMarker = markers[n - 1];
                }

                if (n == number - 1)
                {
                    markers[n].NextMarker = null;
                }
                else
                {
                    markers[n].NextMarker = markers[n + 1];
                }

            }
        }

        public Marker this[int index]
        {
            get
            {
                return (markers[index]);
            }
        }

        public Marker this[String key]
        {
            get
            {
                return (markersByKey[key]);
            }
        }

        public Marker Add(
            String key,
            SPoint3D position)
        {
            // A null or empty key is replaced by a new Guid string, so these markers never collide
            // with each other.
            if (key == String.Empty || key == null)
            {
                key = Guid.NewGuid().ToString();
            }
            Marker m = new Marker(scene, key, position);
            markersByKey.Add(key, m);
            markers.Add(m);
            Reindex();
            if (markerAdded != null)
            {
                markerAdded(
                    this,
                    new MarkerEventArgs(true, false));
            }
            return (m);
        }

        public Marker Add(SPoint3D position)
        {
            return (this.Add(String.Empty, position));
        }

        public Marker Insert(
            Int32 index,
            String key,
            SPoint3D position)
        {
            // Unlike Add there is no key substitution, so a null key throws. Reindex sorts right
            // after, so the sort decides the final position, not index.
            Marker m = new Marker(scene, key, position);
            markersByKey.Add(key, m);
            markers.Insert(index, m);
            Reindex();
            if (markerAdded != null)
            {
                MarkerEventArgs mea = new MarkerEventArgs(true, false);
                markerAdded(this
                    , mea);
            }
            return (m);
        }

        public void Remove(String key)
        {
            // A missing key throws KeyNotFoundException here, before anything is removed.
            Marker m = markersByKey[key];
            markersByKey.Remove(key);
            markers.Remove(m);
            Reindex();
            if (markerDeleted != null)
            {
                markerDeleted(
                    this,
                    new MarkerEventArgs(false, true));
            }
        }

        public void Remove(Int32 index)
        {
            Marker m = markers[index];
            markers.RemoveAt(index);
            markersByKey.Remove(m.Key);
            Reindex();
            if (markerDeleted != null)
            {
                markerDeleted(
                    this,
                    new MarkerEventArgs(false, true));
            }
        }

        public Int32 Count
        {
            get { return (markers.Count); }
        }

        /// <summary>
        /// No Reindex or MarkerDeleted here, so removed markers keep their old chain links.
        /// </summary>
        public void Clear()
        {
            markersByKey.Clear();
            markers.Clear();
        }

        public Boolean ContainsKey(String key)
        {
            return (markersByKey.ContainsKey(key));
        }

        public IEnumerator<Marker> GetEnumerator()
        {
            return (markers.GetEnumerator());
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (markers.GetEnumerator());
        }

        /// <summary>
        /// Yields highest Priority first and indexes the list live, so changes during iteration
        /// shift positions rather than throwing.
        /// </summary>
        public IEnumerable<Marker> InReverseOrder()
        {
            for (Int32 n = markers.Count - 1; n >= 0; n--)
            {
                yield return (markers[n]);
            }
        }

        private EventHandler<MarkerEventArgs> markerAdded = null;
        /// <summary>
        /// Same retry loop as the Marker events.
        /// </summary>
        public event EventHandler<MarkerEventArgs> MarkerAdded
        {
            add
            {
                EventHandler<MarkerEventArgs> orig, curr, comb;
                curr = markerAdded;
                do
                {
                    orig = curr;
                    comb = orig + value;
                    curr = System.Threading.Interlocked.CompareExchange(
                        ref markerAdded, comb, orig);
                }
                while (curr != orig);
            }
            remove
            {
                EventHandler<MarkerEventArgs> orig, curr, comb;
                curr = markerAdded;
                do
                {
                    orig = curr;
                    comb = orig - value;
                    curr = System.Threading.Interlocked.CompareExchange(
                        ref markerAdded, comb, orig);
                }
                while (curr != orig);
            }
        }

        private EventHandler<MarkerEventArgs> markerDeleted = null;
        public event EventHandler<MarkerEventArgs> MarkerDeleted
        {
            add
            {
                EventHandler<MarkerEventArgs> orig, curr, comb;
                curr = markerDeleted;
                do
                {
                    orig = curr;
                    comb = orig + value;
                    curr = System.Threading.Interlocked.CompareExchange(
                        ref markerDeleted, comb, orig);
                }
                while (curr != orig);
            }
            remove
            {
                EventHandler<MarkerEventArgs> orig, curr, comb;
                curr = markerDeleted;
                do
                {
                    orig = curr;
                    comb = orig - value;
                    curr = System.Threading.Interlocked.CompareExchange(
                        ref markerDeleted, comb, orig);
                }
                while (curr != orig);
            }
        }
    }
}
