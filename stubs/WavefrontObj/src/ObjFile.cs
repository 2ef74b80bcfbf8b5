// Stand-in for the outside library JeremyAnsel.Media.WavefrontObj (not served): a small working reader of the
// Wavefront .obj members that 040's ObjFileLayerLoader calls (v and f records; other records are skipped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace JeremyAnsel.Media.WavefrontObj
{
    public struct ObjVector3
    {
        public float X, Y, Z;
        public ObjVector3(float x, float y, float z) { X = x; Y = y; Z = z; }
    }

    public class ObjVertex
    {
        public ObjVector3 Position { get; set; }
    }

    /// <summary>One corner of a face: 1-based vertex, texture and normal numbers (0 when absent).</summary>
    public struct ObjTriplet
    {
        public int Vertex, Texture, Normal;
        public ObjTriplet(int vertex, int texture, int normal) { Vertex = vertex; Texture = texture; Normal = normal; }
    }

    public class ObjFace
    {
        public List<ObjTriplet> Vertices { get; } = new List<ObjTriplet>();
    }

    public class ObjFile
    {
        public List<ObjVertex> Vertices { get; } = new List<ObjVertex>();
        public List<ObjFace> Faces { get; } = new List<ObjFace>();

        public static ObjFile FromFile(string path)
        {
            using (var reader = new StreamReader(path)) return FromStream(reader);
        }

        static ObjFile FromStream(TextReader reader)
        {
            var obj = new ObjFile();
            string line;
            int lineNumber = 0;
            while ((line = reader.ReadLine()) != null)
            {
                lineNumber++;
                int hash = line.IndexOf('#');
                if (hash >= 0) line = line.Substring(0, hash);
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                // Only v and f records are read here; the library also reads others, such as vt,
                // vn, g and usemtl, which this stub skips.
                if (parts[0] == "v")
                {
                    if (parts.Length < 4) throw new InvalidDataException("Line " + lineNumber + ": a vertex needs 3 coordinates.");
                    obj.Vertices.Add(new ObjVertex { Position = new ObjVector3(Float(parts[1]), Float(parts[2]), Float(parts[3])) });
                }
                else if (parts[0] == "f")
                {
                    if (parts.Length < 4) throw new InvalidDataException("Line " + lineNumber + ": a face needs 3 vertices.");
                    var face = new ObjFace();
                    for (int i = 1; i < parts.Length; i++)
                    {
                        string[] n = parts[i].Split('/');
                        face.Vertices.Add(new ObjTriplet(Index(n[0], obj.Vertices.Count),
                            n.Length > 1 && n[1].Length > 0 ? int.Parse(n[1], CultureInfo.InvariantCulture) : 0,
                            n.Length > 2 && n[2].Length > 0 ? int.Parse(n[2], CultureInfo.InvariantCulture) : 0));
                    }
                    obj.Faces.Add(face);
                }
            }
            return obj;
        }

        static float Float(string s) => float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);

        // Negative numbers count back from the last vertex read (-1 is the latest).
        static int Index(string s, int count)
        {
            int i = int.Parse(s, CultureInfo.InvariantCulture);
            return i < 0 ? count + i + 1 : i;
        }
    }
}
