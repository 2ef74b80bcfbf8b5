/*
 * A survey job of type "Polar Peg Creation" that holds a list of polar observations. It prints
 * them as a fixed-width peg report for templates, saves them with the base job data and combines
 * their bounds.
 */
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class PolarPegJob:SurveyJob
    {	
        public const string JobTypeName = "Polar Peg Creation";
        public const string TemplateName = "PolarPegJob";
		
		public PolarPegJob() {
			this.Type = JobTypeName;
		}

        public static readonly string XmlNodeName = "PolarPegCreationJob";

        private PolarPegItemList list = new PolarPegItemList();
        public PolarPegItemList List
        {
            get { return list; }
        }

        [TemplateFiller()]
        public string PegListPrintout
        {
            get
            {
                int columnWidth = 14;
                StringBuilder sb = new StringBuilder();
                sb.Append(PolarPegItem.GetPrintOutHeaderString(columnWidth));
                sb.Append(Environment.NewLine);
                
                // A line break goes only between rows, so the text ends without one.
                for(int i=0; i<list.Count; i++)
                {
                    if(i>0)
                        sb.Append(Environment.NewLine);
                    sb.Append(list[i].GetPrintOutString(columnWidth));
                }
                
                return sb.ToString();
            }
        }

        public static PolarPegJob FromXml(XmlDocument doc)
        {
            PolarPegJob ppj = new PolarPegJob();
            ppj.ReadXML(doc.DocumentElement);
            return ppj;
        }

        /// <summary>
        /// Base settings come from the SurveyJob child that WriteXML writes, if present, and items
        /// come from PolarItem children directly under xn. The list is cleared first, so loading
        /// twice does not duplicate items.
        /// </summary>
        public override void ReadXML(XmlNode xn)
        {
            XmlNode settings = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            if (settings != null)
                base.ReadXML(settings);

            XmlNodeList paramNodes = xn.SelectNodes("PolarItem");
            this.list.Clear();
            foreach (XmlNode xn1 in paramNodes)
            {
                PolarPegItem item = new PolarPegItem();
                item.ReadXML(xn1);
                this.list.Add(item);
            }
        }

        public override void WriteXML(XmlWriter xw)
        {
            // Wrapped in a PolarPegCreationJob element, with the base data first and then one
            // PolarItem per observation.
            xw.WriteStartElement(XmlNodeName);
            base.WriteXML(xw);
            foreach (PolarPegItem item in this.list)
                item.WriteXML(xw);
            xw.WriteEndElement();
        }

        public BoundingBox Bounds
        {
            get 
            {
                // An empty list returns BoundingBox.Null unchanged.
                BoundingBox bb = BoundingBox.Null;
                foreach (PolarPegItem item in this.list)
                    bb.UnionWithBox(item.Bounds);
                return bb;
            }
        }
    }
}
