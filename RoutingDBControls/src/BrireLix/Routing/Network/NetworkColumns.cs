using System.IO;
using System.Xml.Serialization;

namespace BrireLix.Routing.Network
{
    /// <summary>
    /// Which columns of a link table (shape file records or a layer's table, by column index) make
    /// a network: node ids, one-way flag, the two link weights (a column or a script over the
    /// record), name and a record filter. -1 means "not used"; the one-way column is -2 when not
    /// designated and -1 for both directions. Saved in the user settings as XML.
    /// </summary>
    public class NetworkColumns
    {
        public string LinksFile { get; set; } = string.Empty;
        public string NodesFile { get; set; } = string.Empty;
        public int ID { get; set; } = -1;
        public int StartNode { get; set; } = -1;
        public int EndNode { get; set; } = -1;
        public int NameColumn { get; set; } = -1;
        public int OneWayColumn { get; set; } = -2;
        public string OneWayValue { get; set; } = string.Empty;
        public int FirstWeight { get; set; } = -1;
        public string FirstWeightScript { get; set; } = string.Empty;
        public bool FirstWeightUseScript { get; set; }
        public int SecondWeight { get; set; } = -1;
        public string SecondWeightScript { get; set; } = string.Empty;
        public bool SecondWeightUseScript { get; set; }
        public string FilterScript { get; set; } = string.Empty;
        public bool MakeRoutable { get; set; }
        public bool Reverse { get; set; }

        /// <summary>
        /// A first weight (column or script) is chosen, and the links either come from their
        /// geometry (make routable) or name their start and end nodes.
        /// </summary>
        public bool Verify()
        {
            bool weight = FirstWeightUseScript ? !string.IsNullOrWhiteSpace(FirstWeightScript) : FirstWeight >= 0;
            return weight && (MakeRoutable || (StartNode >= 0 && EndNode >= 0));
        }

        public string Serialize()
        {
            using (var sw = new StringWriter())
            {
                new XmlSerializer(typeof(NetworkColumns)).Serialize(sw, this);
                return sw.ToString();
            }
        }

        /// <summary>Reads the values saved by Serialize into this instance.</summary>
        public void Deserialize(string text)
        {
            var c = (NetworkColumns)new XmlSerializer(typeof(NetworkColumns)).Deserialize(new StringReader(text));
            foreach (var p in typeof(NetworkColumns).GetProperties())
                p.SetValue(this, p.GetValue(c));
        }
    }
}
