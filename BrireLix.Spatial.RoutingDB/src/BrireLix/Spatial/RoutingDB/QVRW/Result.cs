/*
 * Holds one stop of a solved route: the vehicle and its instance, the visit order, the point
 * index, load, timing, percentages and cost. It can save the stop as attributes of a Result XML
 * element or as a versioned binary record. Doubles are written and parsed with a fixed dot
 * separator in both directions, so files read the same under any culture. Read must consume fields
 * in exactly the order Write emits them, and the version number written first decides which
 * trailing fields Read expects.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml;

namespace BrireLix.Spatial.RoutingDB.QVRW
{
    /// <summary>
    /// Represents a point in a solution route.
    /// </summary>
    public class Result : IBinarySerialize
    {
        /// <summary>
        /// The names of the cluster the location was a part of.
        /// </summary>
        public string[] Cluster;

        /// <summary>
        /// This is 0 based.
        /// </summary>
        private int _VehicleIndex;

        /// <summary>
        /// This is 1 based, and relative to the vehicle.
        /// </summary>
        private int _VehicalInstance;

        /// <summary>
        /// The visitation sequence.
        /// </summary>
        private int _Sequence;

        /// <summary>
        /// This is 0 based, but corresponds to a row in the travel matrix.
        /// </summary>
        private int _PointIndex;

        private double _Load;
        private double _Distance;
        private double _TravelTime;
        private double _WaitTime;
        private double _ArrivalTime;
        private double _PercentageShift;
        private double _PercentageCapacity;
        private double _Cost;
        private DataRow _DataRow;
        /// <summary>
        /// Dot separator used for every double written to or parsed from XML; without it a comma
        /// culture would write 1,5 and fail to parse files written with a dot.
        /// </summary>
        private NumberFormatInfo _Nf = new NumberFormatInfo() { NumberDecimalSeparator = "." };

        public Result()
        {
        }

        public int VehicleIndex { get => _VehicleIndex; set => _VehicleIndex = value; }
        public int VehicalInstance { get => _VehicalInstance; set => _VehicalInstance = value; }
        public int Sequence { get => _Sequence; set => _Sequence = value; }
        public int PointIndex { get => _PointIndex; set => _PointIndex = value; }
        public double Load { get => _Load; set => _Load = value; }
        public double Distance { get => _Distance; set => _Distance = value; }
        public double TravelTime { get => _TravelTime; set => _TravelTime = value; }
        public double WaitTime { get => _WaitTime; set => _WaitTime = value; }
        public double ArrivalTime { get => _ArrivalTime; set => _ArrivalTime = value; }
        /// <summary>
        /// Computed, not stored or serialized: a stop with TravelTime 12.5 and WaitTime 3 reports
        /// 15.5.
        /// </summary>
        public double TotalTime => TravelTime + WaitTime;
        public double PercentageShift { get => _PercentageShift; set => _PercentageShift = value; }
        public double PercentageCapacity { get => _PercentageCapacity; set => _PercentageCapacity = value; }
        public double Cost { get => _Cost; set => _Cost = value; }
        public DataRow DataRow { get => _DataRow; set => _DataRow = value; }

        /// <summary>
        /// Distance and DataRow are not written, so an object filled by ReadXml keeps whatever
        /// those two held before.
        /// </summary>
        public void WriteXml(XmlWriter xw)

        {
            xw.WriteStartElement("Result");
            xw.WriteAttributeString("Cluster", QvrwProblem.Pack(Cluster));
            xw.WriteAttributeString("VehicleIndex", VehicleIndex.ToString());
            xw.WriteAttributeString("VehicalInstance", VehicalInstance.ToString());
            xw.WriteAttributeString("Sequence", Sequence.ToString());
            xw.WriteAttributeString("PointIndex", PointIndex.ToString());
            xw.WriteAttributeString("ArrivalTime", ArrivalTime.ToString(_Nf));
            xw.WriteAttributeString("Load", Load.ToString(_Nf));
            xw.WriteAttributeString("TravelTime", TravelTime.ToString(_Nf));
            xw.WriteAttributeString("WaitTime", WaitTime.ToString(_Nf));
            xw.WriteAttributeString("PercentageCapacity", PercentageCapacity.ToString(_Nf));
            xw.WriteAttributeString("PercentageShift", PercentageShift.ToString(_Nf));
            xw.WriteAttributeString("Cost", Cost.ToString(_Nf));

            xw.WriteEndElement();
        }

        public void ReadXml(XmlElement elt)
        {
            // Any other element name throws before any field is changed.
            if (elt.Name != "Result")
            {
                throw new Exception("XmlNode.Name != " + "Result");
            }
            Cluster = QvrwProblem.Unpack(elt.GetAttribute("Cluster"));
            // These attributes are required: a missing one gives an empty string from GetAttribute
            // and the parse throws, leaving the fields already read changed.
            VehicleIndex = int.Parse(elt.GetAttribute("VehicleIndex"));
            // VehicalInstance and Cost are optional; when absent or blank the current value is
            // kept, so elements without them still load.
            string vi = elt.GetAttribute("VehicalInstance");
            if (!string.IsNullOrWhiteSpace(vi)) VehicalInstance = int.Parse(vi);
            Sequence = int.Parse(elt.GetAttribute("Sequence"));
            PointIndex = int.Parse(elt.GetAttribute("PointIndex"));
            ArrivalTime = double.Parse(elt.GetAttribute("ArrivalTime"), _Nf);
            Load = double.Parse(elt.GetAttribute("Load"), _Nf);
            TravelTime = double.Parse(elt.GetAttribute("TravelTime"), _Nf);
            WaitTime = double.Parse(elt.GetAttribute("WaitTime"), _Nf);
            PercentageCapacity = double.Parse(elt.GetAttribute("PercentageCapacity"), _Nf);
            PercentageShift = double.Parse(elt.GetAttribute("PercentageShift"), _Nf);
            string c = elt.GetAttribute("Cost");
            if(!string.IsNullOrWhiteSpace(c)) Cost = double.Parse(c, _Nf);
        }


        /// <summary>
        /// Reads the item contents from a stream.
        /// </summary>
        /// <param name="br"></param>
        public void Read(BinaryReader br)
        {
            // Version 0 records end after WaitTime, version 1 adds PercentageShift and
            // PercentageCapacity, and version 2 adds Cost; for a version 1 record Cost keeps its
            // previous value.
            int version = br.ReadInt32();
            Cluster = QvrwProblem.Unpack(br.ReadString());
            VehicleIndex = br.ReadInt32();
            VehicalInstance = br.ReadInt32();
            Sequence = br.ReadInt32();
            PointIndex = br.ReadInt32();
            ArrivalTime = br.ReadDouble();
            Load = br.ReadDouble();
            TravelTime = br.ReadDouble();
            WaitTime = br.ReadDouble();
            if (version > 0)
            {
                PercentageShift = br.ReadDouble();
                PercentageCapacity = br.ReadDouble();
            }
            if (version >= 2)
            {
                Cost = br.ReadDouble();
            }
        }


        public void Write(BinaryWriter bw)
        {
            // Writes version 2 with every field Read can take. A field appended under a higher
            // version keeps older records readable, since Read only takes trailing fields when the
            // version allows them.
            bw.Write(2); // Version

            bw.Write(QvrwProblem.Pack(Cluster));
            bw.Write(VehicleIndex);
            bw.Write(VehicalInstance);
            bw.Write(Sequence);
            bw.Write(PointIndex);
            bw.Write(ArrivalTime);
            bw.Write(Load);
            bw.Write(TravelTime);
            bw.Write(WaitTime);
            bw.Write(PercentageShift);
            bw.Write(PercentageCapacity);
            bw.Write(Cost);
        }

        public override string ToString()
        {
            // Formats the numbers with the current culture and, unlike the serializers, includes
            // Distance.
            return string.Format("VehicleIndex={0}, VehicleInstance={1}, Sequence={2}, PointIndex={3}, Arrival={4} Load={5} Dist={6}, Cost={7}", VehicleIndex, VehicalInstance, Sequence, PointIndex, ArrivalTime, Load, Distance, Cost);
        }
    }
}
