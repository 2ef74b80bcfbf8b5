using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace BrireLix.Spatial.RoutingDB
{
    /// <summary>
    /// Represents a route between two locations or between any number of points, with
    /// the combined weights, additional weights and the vertices of the route geometry.
    /// </summary>
    public class RouteResult
    {
        private string _StartNode;
        private string _EndNode;
        private float _Weight;
        private float _AdditionalWeight;
        private float[] _Vertices;
        /// <summary>
        /// Version only chooses how Read decodes the node ids; Write always produces the version 1
        /// layout of length-prefixed strings.
        /// </summary>
        private int _Version = 1;

        /// <summary>
        /// Creates a new RouteResult
        /// </summary>
        public RouteResult()
        {
        }

        /// <summary>
        /// Creates a new RouteResult from the specified parameters.
        /// </summary>
        /// <param name="startNode">The first node (or input point) to be recorded in the route</param>
        /// <param name="endNode">The last node (or ouput point) to be recorded in the route</param>
        /// <param name="weight">The sum of the weights along the route</param>
        /// <param name="additionalWeight">The sum of the additional weights along the route</param>
        /// <param name="vertices">Vertices of the edge-topology, so that the actual route can be depicted</param>
        public RouteResult(string startNode, string endNode, float weight, float additionalWeight, float[] vertices = null)
        {
            _StartNode = startNode;
            _EndNode = endNode;
            _Weight = weight;
            _AdditionalWeight = additionalWeight;
            _Vertices = vertices;
        }

        #region Properties

        private static NumberFormatInfo NfXml = new NumberFormatInfo() { NumberDecimalSeparator = "." };

        /// <summary>
        /// The starting point of the route.
        /// </summary>
        public string StartNodeID => _StartNode;

        /// <summary>
        /// The end of the route.
        /// </summary>
        public string EndNodeID => _EndNode;

        /// <summary>
        /// The weight of the edge.
        /// </summary>
        public float Weight => _Weight;

        /// <summary>
        /// An advisory weight.  Typically this simply computes how much distance was eliminated
        /// along this edge due to the use of expedited routes.
        /// </summary>
        public float AdditionalWeight => _AdditionalWeight;

        /// <summary>
        /// False when no route was found (weights of -1).
        /// </summary>
        public bool IsRouted => _Weight >= 0;

        /// <summary>
        /// The actual edge vertices, these are in pure coordinate values and assumed to match the requested support projection requested
        /// during the route calculation.
        /// </summary>
        public float[] Vertices { get => _Vertices; set => _Vertices = value; }

        /// <summary>
        /// The file version.
        /// </summary>
        public int Version { get => _Version; set => _Version = value; }
        #endregion

        /// <summary>
        /// Returns the Geometry for the specified part of the route.
        /// </summary>
        /// <returns></returns>

        public LineString GetGeometry()
        {
            // Vertices are interleaved x,y pairs; a trailing odd value is dropped, so 5 floats
            // give 2 points.
            if (_Vertices != null)
            {
                LineString Ret = new LineString();
                for (int j = 0; j < _Vertices.Length - 1; j += 2)
                {
                    Ret.Add(new SPoint2D(_Vertices[j], _Vertices[j + 1]));
                }
                return Ret;
            }
            else
            {
                return new LineString();
            }
        }
        /// <summary>
        /// Writes the contents of the item to XML using a supplied XmlWriter.
        /// </summary>
        /// <param name="xw">The XmlWriter on which to write.</param>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("ShortestPath");
            xw.WriteAttributeString("Start", StartNodeID);
            xw.WriteAttributeString("End", EndNodeID);
            xw.WriteAttributeString("Weight", Weight.ToString(NfXml));
            xw.WriteAttributeString("AdditionalWeight", AdditionalWeight.ToString(NfXml));
            xw.WriteStartElement("Geometry");
            if (_Vertices != null)
            {
                foreach (float f in _Vertices)
                {
                    // Each value is followed by a space, and ReadXml drops the empty entries that
                    // the trailing one produces.
                    xw.WriteString(f.ToString(NfXml) + " ");
                }
            }
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        /// <summary>
        /// Reads the contents of a graph item description node into the item from XML.
        /// </summary>
        /// <param name="elt">The XmlNode to read from.</param>
        public void ReadXml(XmlElement elt)
        {
            if (elt.Name != "ShortestPath")
            {
                throw new System.Exception("XmlNode.Name != " + "ShortestPath" + ".");
            }
            _StartNode = elt.GetAttribute("Start");
            _EndNode = elt.GetAttribute("End");
            _Weight = float.Parse(elt.GetAttribute("Weight"), NfXml);
            _AdditionalWeight = float.Parse(elt.GetAttribute("AdditionalWeight"), NfXml);
            XmlNode GeometryNode = elt.SelectSingleNode("Geometry");
            if (GeometryNode != null)
            {
                List<float> array = new List<float>();
                foreach (string st in GeometryNode.InnerText.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
                    array.Add(float.Parse(st, NfXml));
                _Vertices = array.ToArray();
            }
            else _Vertices = new float[0];
        }

        /// <summary>
        /// Reads the contents of a shortest path item from a binary stream.
        /// </summary>
        /// <param name="br">The BinaryReader to read from.</param>
        public void Read(BinaryReader br)
        {
            // Version 0 streams held numeric node ids, which are turned into strings here.
            if (Version == 0)
            {
                _StartNode = br.ReadInt64().ToString();
                _EndNode = br.ReadInt64().ToString();
            }
            else
            {
                _StartNode = br.ReadString();
                _EndNode = br.ReadString();
            }
            _Weight = br.ReadSingle();
            _AdditionalWeight = br.ReadSingle();
            int j = br.ReadInt32();
            List<float> array = new List<float>();
            for (int i = 0; i < j; i++)
            {
                array.Add(br.ReadSingle());
            }
            // An empty vertex list comes back as null, matching what Write emits for null
            // vertices.
            if (array.Count > 0) _Vertices = array.ToArray();
            else _Vertices = null;
        }

        /// <summary>
        /// Writes the contents of the item to a binary stream.
        /// </summary>
        /// <param name="bw">The binary writer to write to.</param>
        public void Write(BinaryWriter bw)
        {
            // A null start or end node id makes BinaryWriter throw, so both must be set before
            // writing.
            bw.Write(_StartNode);
            bw.Write(_EndNode);
            bw.Write(_Weight);
            bw.Write(_AdditionalWeight);
            if (_Vertices != null)
            {
                bw.Write(_Vertices.Length);
                for (int i = 0; i < _Vertices.Length; i++)
                {
                    bw.Write(_Vertices[i]);
                }
            }
            else
            {
                bw.Write(0);  // _Vertices.Length
            }
        }
    }
}
