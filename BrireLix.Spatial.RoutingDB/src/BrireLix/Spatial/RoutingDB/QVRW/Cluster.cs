/*
 * Holds a row of string values and a pool name. Key is the packed text form of Values through
 * QvrwProblem.Pack and Unpack, so setting Key replaces Values. A Cluster writes itself as an XML
 * element with key and pool attributes, or in binary as a version number, then Key, then Pool,
 * which Read consumes in that order.
 */
using System;
using System.IO;
using System.Xml;

namespace BrireLix.Spatial.RoutingDB.QVRW
{
    public class Cluster
    {
        private string[] values = new string[0];

        private string _pool = string.Empty;

        public Cluster()
        {
        }

        public string[] Values
        {
            get
            {
                return values;
            }
            set
            {
                this.values = value;
            }
        }

        public string Key
        {
            get
            {
                return QvrwProblem.Pack(Values);
            }
            set
            {
                Values = QvrwProblem.Unpack(value);
            }
        }

        public string Pool
        {
            get
            {
                return _pool;
            }
            set
            {
                _pool = value;
            }
        }

        public void WriteXml(XmlWriter xw)
        {
            // this element
            xw.WriteStartElement("Cluster");
            // A null key or pool is written as an empty attribute.
            xw.WriteAttributeString("key", Key??string.Empty);
            xw.WriteAttributeString("pool", Pool ?? string.Empty);
          
            // close element
            xw.WriteEndElement();
        }

        public void ReadXml(XmlElement elt)
        {
            if (elt.Name != "Cluster")
            {
                throw new Exception("expected "+"Cluster"+" element");
            }
            // GetAttribute returns an empty string for a missing attribute, so an absent key or
            // pool gives empty values rather than null.
            Key = elt.GetAttribute("key");

            Pool = elt.GetAttribute("pool");
        }

        public void Read(BinaryReader br)
        {
            // The version is read to advance the stream; it does not change what is read next.
            int version = br.ReadInt32();
            Key = br.ReadString();
            Pool = br.ReadString();
        }

        public void Write(BinaryWriter bw)
        {
            bw.Write(1);
            bw.Write(Key);
            bw.Write(Pool);
        }
    }
}
