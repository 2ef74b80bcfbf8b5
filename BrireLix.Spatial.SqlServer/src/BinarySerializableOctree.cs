/*
 * Adds binary persistence to Octree<T>. Write emits a version number, the configured and actual
 * bounds, depth, split count, the outlier items and then the node tree, and Read consumes the same
 * fields in the same order. Each node is written as its item count and items, followed by eight
 * presence flags; each true flag is followed at once by that child's subtree.
 */
using System;
using System.Linq;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    public class BinarySerializableOctree<T> : Octree<T>, IBinarySerialize where T : IBinarySerialize, new()
    {
        /// <summary>
        /// Read rejects any stream whose first Int32 is not exactly this value.
        /// </summary>
        private int version = 10;

        public BinarySerializableOctree(BoundingBox bounds, int depth)
            : base(bounds, depth)
        {
        }


        public BinarySerializableOctree(BoundingBox bounds)
            : base(bounds)
        {
        }

        public void Read(BinaryReader r)
        {
            int v = r.ReadInt32();
            if (v != version)
            {
                throw new SpatialVUException("Unsupported version of BinarySerializableOctree: " + v.ToString());
            }
            // Existing contents are cleared before loading, so Read replaces the tree rather than
            // merging into it.
            _TopNode.Clear();
            _Outliers.Clear();

            _Bounds.Read(r);
            _ActualBounds.Read(r);
            _Depth = r.ReadInt32();
            _SplitCount = r.ReadInt32();

            int sz = r.ReadInt32();
            for (int i = 0; i < sz; i++)
            {
                // Items are built with the parameterless constructor that the new() constraint
                // requires, then fill themselves from the stream.
                T item = new T();
                item.Read(r);
                _Outliers.Add(item);
            }

            ReadNode(_TopNode, r);

            // Runs after the outliers and the whole tree are loaded, because no item count is
            // stored in the stream.
            ComputeCount();

        }

        void ReadNode(Node n, BinaryReader r)
        {
            n.Clear();
            int sz = r.ReadInt32();
            for (int i = 0; i < sz; i++)
            {
                T item = new T();
                item.Read(r);
                n.Contents.Add(item);
            }

            // Child slot i is kept, so each child returns to the same index it was written from; a
            // false flag leaves that slot empty.
            for (int i = 0; i < 8; i++)
            {
                if (r.ReadBoolean())
                {
                    Node c = new Node();
                    ReadNode(c, r);
                    n.Children[i] = c;
                }
            }
        }

        void WriteNode(Node n, BinaryWriter w)
        {
            w.Write(n.Contents.Count);
            foreach (T item in n.Contents)
            {
                item.Write(w);
            }

            // Writes all eight slots, null ones as false, so ReadNode can read exactly eight flags
            // per node.
            for (int i = 0; i < 8; i++)
            {
                Node c = n.Children[i];
                if (c == null)
                {
                    w.Write(false);
                }
                else
                {
                    w.Write(true);
                    WriteNode(c, w);
                }
            }
        }

        public int Version { get { return version; } }

        public void Write(BinaryWriter w)
        {
            w.Write(version);

            _Bounds.Write(w);
            _ActualBounds.Write(w);
            w.Write(_Depth);
            w.Write(_SplitCount);

            // write out outliers
            w.Write(_Outliers.Count);
            foreach (T item in _Outliers)
            {
                item.Write(w);
            }


            WriteNode(_TopNode, w);
        }

    }
}
