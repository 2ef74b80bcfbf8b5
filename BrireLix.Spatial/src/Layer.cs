// The AlviRen MapObjects MapInfo classes that MapFileAccessor and LayerFeatureEnumerator call and that are not in the repo
// (its enums stand in TransformedMapObjects.cs), written from those callers: a layer of a .tab/.mif file read feature by
// feature through the native MITAB library's C API (mitab). That native library is not shipped here, so opening a layer
// fails with the library's absence.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace AlviRen.MapObjects.MapInfo
{
    /// <summary>The MITAB C API functions the layer reader calls.</summary>
    public static class MiApi
    {
        private const string Library = "mitab";

        [DllImport(Library)] public static extern IntPtr mitab_c_open(string filename);
        [DllImport(Library)] public static extern void mitab_c_close(IntPtr handle);
        [DllImport(Library)] public static extern int mitab_c_next_feature_id(IntPtr handle, int lastFeatureId);
        [DllImport(Library)] public static extern IntPtr mitab_c_read_feature(IntPtr handle, int featureId);
        [DllImport(Library)] public static extern void mitab_c_destroy_feature(IntPtr feature);
        [DllImport(Library)] public static extern int mitab_c_get_type(IntPtr feature);
        [DllImport(Library)] public static extern int mitab_c_get_parts(IntPtr feature);
        [DllImport(Library)] public static extern int mitab_c_get_vertex_count(IntPtr feature, int part);
        [DllImport(Library)] public static extern double mitab_c_get_vertex_x(IntPtr feature, int part, int vertex);
        [DllImport(Library)] public static extern double mitab_c_get_vertex_y(IntPtr feature, int part, int vertex);
    }

    /// <summary>An open MapInfo layer (.tab or .mif).</summary>
    public class Layer
    {
        private Layer(IntPtr handle) { Handle = handle; Features = new FeatureCollection(this); }

        public IntPtr Handle { get; }

        public FeatureCollection Features { get; }

        public static Layer GetByName(string fileName)
        {
            IntPtr handle = MiApi.mitab_c_open(fileName);
            if (handle == IntPtr.Zero)
                throw new InvalidOperationException("Cannot open MapInfo file " + fileName);
            return new Layer(handle);
        }
    }

    /// <summary>Walks a collection by an index that a subclass moves (eIdx).</summary>
    public abstract class IndexedEnum : IEnumerator
    {
        private readonly FeatureCollection collection;
        protected int eIdx = -1;

        protected IndexedEnum(FeatureCollection collection) { this.collection = collection; }

        public object Current { get { return collection[eIdx]; } }
        public abstract bool MoveNext();
        public void Reset() { eIdx = -1; }
    }

    /// <summary>The features of a layer, by feature id.</summary>
    public class FeatureCollection : IEnumerable
    {
        private readonly Layer layer;

        internal FeatureCollection(Layer layer) { this.layer = layer; }

        public Feature this[int id] { get { return new Feature(layer, id); } }

        public IEnumerator GetEnumerator() { return new LayerFeatureEnumerator(this, layer); }
    }

    /// <summary>One feature: its type and the vertices of its parts, read when it is made.</summary>
    public class Feature
    {
        internal Feature(Layer layer, int id)
        {
            Id = id;
            IntPtr handle = MiApi.mitab_c_read_feature(layer.Handle, id);
            try
            {
                Type = (FeatureType)MiApi.mitab_c_get_type(handle);
                int parts = MiApi.mitab_c_get_parts(handle);
                for (int p = 0; p < parts; p++)
                {
                    Part part = new Part();
                    int count = MiApi.mitab_c_get_vertex_count(handle, p);
                    for (int v = 0; v < count; v++)
                        part.Vertices.Add(new Vertex(MiApi.mitab_c_get_vertex_x(handle, p, v), MiApi.mitab_c_get_vertex_y(handle, p, v)));
                    Parts.Add(part);
                }
            }
            finally
            {
                MiApi.mitab_c_destroy_feature(handle);
            }
        }

        public int Id { get; }
        public FeatureType Type { get; }
        public List<Part> Parts { get; } = new List<Part>();
    }

    public class Part
    {
        public List<Vertex> Vertices { get; } = new List<Vertex>();
    }

    public class Vertex
    {
        public Vertex(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
    }
}
