/*
 * Treats a list of polar peg observations as one survey job, with XML load and save and a
 * fixed-width printout of the computed pegs. ReadXML and FromXml rebuild the list from PolarPeg
 * elements, and WriteXML writes it back inside a ThirdPointJob element. Bounds and PegListPrintout
 * are derived from the items each time they are read.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;



namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class PolarPegJob : SurveyJob
    {
        #region Static
        /// <summary>
        /// Declared in this class, so the unqualified XmlNodeName in WriteXML means this value,
        /// while ReadXML names SurveyJob.XmlNodeName for the base data.
        /// </summary>
        public static readonly string XmlNodeName = "ThirdPointJob";
        public const string JobTypeName = "Polar Peg Creation";
        public const string TemplateName = "PolarPegJob";

        #endregion

        #region Attributes

        private PolarPegItemList _List = new PolarPegItemList();

        #endregion Attributes

        #region Construction

        public PolarPegJob()
        {
            this.Type = "Polar Peg";
        }

        #endregion Construction

        #region Properties

        public PolarPegItemList List
        {
            get
            {
                return _List;
            }
        }

        #region Template Calc Fields

        /// <summary>
        /// With column width 14, the header and its underline are each 98 characters wide; rows
        /// follow one per line, with no newline after the last.
        /// </summary>
        [TemplateFiller]
        public string PegListPrintout
        {
            get
            {
                int columnSize = 14;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(PolarPegItem.GetPrintOutHeaderString(columnSize));
                sb.Append(Environment.NewLine);
                for(int i = 0; i < _List.Count; i++)
                {
                    if (i > 0)
                        sb.Append(Environment.NewLine);
                    sb.Append(_List[i].GetPrintOutString(columnSize));
                }
                return sb.ToString();
            }
        }

        #endregion
        #endregion Properties
        #region Functions

        /// <summary>
        /// The document's root element must be the job element, since ReadXML looks for its
        /// children directly under it.
        /// </summary>
        public static PolarPegJob FromXml(System.Xml.XmlDocument doc)
        {
            PolarPegJob pp = new PolarPegJob();
            pp.ReadXML(doc.DocumentElement);
            return pp;
        }
        #endregion Functions

        #region Xml Serialisation

        public override void ReadXML(System.Xml.XmlNode xn)
        {
            System.Xml.XmlNode tempNode = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            if (tempNode != null)
                base.ReadXML(tempNode);
            System.Xml.XmlNodeList nodeList = xn.SelectNodes("PolarPeg");
            // Clearing first makes ReadXML replace the list; an element with no PolarPeg children
            // leaves it empty.
            _List.Clear();
            foreach(System.Xml.XmlNode node in nodeList)
            {
                PolarPegItem ppi = new PolarPegItem();
                ppi.ReadXML(node);
                _List.Add(ppi);
            }
        }

        public override void WriteXML(System.Xml.XmlWriter xw)
        {
            xw.WriteStartElement(XmlNodeName);
            base.WriteXML(xw);
            foreach(PolarPegItem ppi in _List)
            {
                ppi.WriteXML(xw);
            }
            xw.WriteEndElement();
        }
        #endregion

        /// <summary>
        /// An empty list returns BoundingBox.Null unchanged.
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                BoundingBox b = BoundingBox.Null;
                foreach(PolarPegItem ppi in List)
                {
                    b.UnionWithBox(ppi.Bounds);
                }
                return b;
            }
        }
    }
}
