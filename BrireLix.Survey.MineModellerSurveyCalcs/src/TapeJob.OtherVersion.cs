/*
 * Wraps a set of geo tapes as a survey job. The tapes, all their points and their bounding box
 * come straight from the held GeoTapeSet. The XML layout is a TapesJob element holding the shared
 * job record followed by the tape set.
 */
using System.ComponentModel;
using System.Xml;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class TapeJob : SurveyJob
    {
        public const string TemplateName = "Tape";
        public const string JobTypeName = "Tape";
        public const string XmlNodeName = "TapesJob";

        GeoTapeSet m_TapeSet = new GeoTapeSet();

        public TapeJob()
            : base()
        {
            // New tape jobs start typed "Tape" with a generic description; ReadXML replaces these
            // only when the record child is present.
            this.Type = "Tape";
            this.Description = "Survey";
        }

        public GeoTapeSet TapeSet => m_TapeSet;

        [TemplateFiller()]
        public BindingList<GeoTape> Tapes => m_TapeSet.Tapes;

        [TemplateFiller()]
        public System.Collections.Generic.IEnumerable<GeoTapePoint> Points => m_TapeSet.AllPoints();

        public BoundingBox Bounds() => m_TapeSet.Bounds();

        public static TapeJob FromXml(XmlDocument doc)
        {
            var _job = new TapeJob();
            _job.ReadXML(doc.DocumentElement);
            return _job;
        }

        public override void ReadXML(XmlNode xn)
        {
            // Either child may be missing; the matching part then keeps its current values.
            var _n2 = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            if (_n2 != null)
                base.ReadXML(_n2);

            var _n3 = xn.SelectSingleNode(GeoTapeSet.XmlNodeName);
            if (_n3 != null)
                m_TapeSet.ReadXml(_n3);
        }

        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement(TapeJob.XmlNodeName);

            base.WriteXML(xw);
            m_TapeSet.WriteXml(xw);

            xw.WriteEndElement();
        }
    }
}
