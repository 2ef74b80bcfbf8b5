/*
 * Keeps the fields shared by every survey job record and moves them to and from XML. ReadXML and
 * WriteXML map each field to an attribute of a JobRecord element, with the projection WKT as
 * child-element text, and derived job types wrap this element inside their own. ToString and
 * FromString round-trip a job through that XML text. The static FromXmlString picks the concrete
 * job type from the root element name and lets that type read the rest.
 */
using System;
using System.Text;
using System.Xml;
using BrireLix.Instruments;
using BrireLix.Survey.TemplateManager;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
	public class SurveyJob
	{
        /// <summary>
        /// Element name of the base record; derived jobs look for a child with this name to load
        /// the shared fields, and a root with this name parses as a plain SurveyJob.
        /// </summary>
        public static readonly string XmlNodeName = "JobRecord";

        private string m_Surveyor = string.Empty;
        private string m_Approved = string.Empty;
        /// <summary>
        /// Defaults to the local time of construction; ReadXML overwrites it.
        /// </summary>
        private DateTime m_DateCreated = DateTime.Now;
        private string m_Description;
        private string m_Type;
        private int? m_JobID;
        private string m_Workplace;
        private string m_FieldBook;
        private string m_FieldPage;
        private string m_Comments;
        /// <summary>
        /// Text typed in during the current edit; ReadXML never sets it, and it reaches XML only by
        /// being merged into the Comments attribute when writing.
        /// </summary>
        private string m_NewComments;
        private string m_Instrument;
        private string m_ProjectionWKT = string.Empty;

        public SurveyJob()
		{
		}

        [TemplateFiller()]
        public string Surveyor
        {
            get { return m_Surveyor; }
            set { m_Surveyor = value; }
        }

        [TemplateFiller()]
        public string Approved
        {
            get { return m_Approved; }
            set { m_Approved = value; }
        }

        [TemplateFiller()]
        public DateTime DateCreated
        {
            get { return m_DateCreated; }
            set { m_DateCreated = value; }
        }

        [TemplateFiller()]
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        [TemplateFiller()]
        public string Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public int? JobID
        {
            get { return m_JobID; }
            set { m_JobID = value; }
        }

        [TemplateFiller()]
        public string Workplace
        {
            get { return m_Workplace; }
            set { m_Workplace = value; }
        }

        [TemplateFiller()]
        public string FieldBook
        {
            get { return m_FieldBook; }
            set { m_FieldBook = value; }
        }

        [TemplateFiller()]
        public string FieldBookPage
        {
            get { return m_FieldPage; }
            set { m_FieldPage = value; }
        }

        [TemplateFiller()]
        public string SurveyorComments
        {
            get { return m_Comments; }
            set { m_Comments = value; }
        }

        public string SurveyorNewComments
        {
            get { return m_NewComments; }
            set { m_NewComments = value; }
        }

        [TemplateFiller()]
        public string InstrumentNumber
        {
            get { return m_Instrument; }
            set { m_Instrument = value; }
        }

        [TemplateFiller()]
        public string ProjectionWKT
        {
            get { return m_ProjectionWKT; }
            set { m_ProjectionWKT = value; }
        }

        public virtual void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement(SurveyJob.XmlNodeName);
            xw.WriteAttributeString("Surveyor", m_Surveyor);
            xw.WriteAttributeString("Approved", m_Approved);
            // Stored as UTC in the universal sortable "u" format, which ends in Z.
            xw.WriteAttributeString("DateCreated", this.m_DateCreated.ToUniversalTime().ToString("u"));
            // A null JobID formats as an empty string, so the attribute is always written.
            xw.WriteAttributeString("JobID", m_JobID.ToString());

            // Optional text fields are left out when null, and ReadXML's null defaults turn a
            // missing attribute back into null, so absence round-trips.
            if (m_Description != null)
                xw.WriteAttributeString("Description", m_Description);

            if (m_Type != null)
                xw.WriteAttributeString("Type", m_Type);

            if (m_Workplace != null)
                xw.WriteAttributeString("Workplace", m_Workplace);

            if (m_FieldBook != null)
                xw.WriteAttributeString("FieldBook", m_FieldBook);

            if (m_FieldPage != null)
                xw.WriteAttributeString("FieldBookPage", m_FieldPage);

            // New comments are appended to the existing comments, and written even when those
            // are null.
            if (m_Comments != null || !string.IsNullOrWhiteSpace(m_NewComments))
            {
                // m_Comments itself is not changed here: the new text and its local timestamp
                // header exist only in the written output, and each write builds them again with
                // the current time until the saved XML is read back into Comments.
                var _comments = m_Comments;
                if (!string.IsNullOrWhiteSpace(m_NewComments))
                    _comments += Environment.NewLine + DateTime.Now.ToString("u") + Environment.NewLine + m_NewComments;
                xw.WriteAttributeString("Comments", _comments);
            }

            if (m_Instrument != null)
                xw.WriteAttributeString("InstrumentNumber", m_Instrument);

            // The WKT is written as element text rather than an attribute, and only when
            // non-empty; ReadXML's empty-string default restores the same state.
            if (!string.IsNullOrEmpty(m_ProjectionWKT))
            {
                xw.WriteStartElement("ProjectionWKT");
                xw.WriteValue(m_ProjectionWKT);
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
        }

        public virtual void ReadXML(XmlNode xn)
        {
            m_Surveyor = XmlHelper.Attribute(xn, "Surveyor", string.Empty);
            m_Approved = XmlHelper.Attribute(xn, "Approved", string.Empty);
            // A missing date falls back to the start of 1970; the returned nullable is unwrapped
            // with Value.
            m_DateCreated = XmlHelper.AttributeDateTime(xn, "DateCreated", new DateTime(1970, 1, 1)).Value;
            m_Description = XmlHelper.Attribute(xn, "Description", null);
            m_Type = XmlHelper.Attribute(xn, "Type", null);
            m_JobID = XmlHelper.AttributeNullableInt(xn, "JobID", null);
            m_Workplace = XmlHelper.Attribute(xn, "Workplace", null);
            m_FieldBook = XmlHelper.Attribute(xn, "FieldBook", null);
            m_FieldPage = XmlHelper.Attribute(xn, "FieldBookPage", null);
            m_Comments = XmlHelper.Attribute(xn, "Comments", null);
            m_Instrument = XmlHelper.Attribute(xn, "InstrumentNumber", null);
            m_ProjectionWKT = XmlHelper.InnerText(xn, "ProjectionWKT", string.Empty);
        }

        /// <summary>
        /// Serializes through the virtual WriteXML, so derived types produce their own wrapper
        /// element; the writer fills the StringBuilder and is closed before the text is read.
        /// </summary>
        public override string ToString()
        {
            StringBuilder _sb = new StringBuilder();

            using (XmlWriter _xw = XmlWriter.Create(_sb))
            {
                this.WriteXML(_xw);
                _xw.Close();
            }

            return _sb.ToString();
        }

        /// <summary>
        /// Parses the text and hands the root element to ReadXML, which for derived jobs is their
        /// own wrapper, matching what ToString writes; malformed text raises an XmlException from
        /// LoadXml.
        /// </summary>
        public virtual void FromString(string str)
        {
            XmlDocument _doc = new XmlDocument();
            _doc.LoadXml(str);
            this.ReadXML(_doc.DocumentElement);
        }

        /// <summary>
        /// Dispatches on the root element name to the matching job type, comparing
        /// case-sensitively; a name matching none of the listed types returns null rather than
        /// throwing.
        /// </summary>
        public static SurveyJob FromXmlString(string str)
        {
            XmlDocument _doc = new XmlDocument();
            _doc.LoadXml(str);

            if (_doc.DocumentElement.Name == DoubleSetupButtonJob.XmlNodeName)
                return DoubleSetupButtonJob.FromXml(_doc);

            if (_doc.DocumentElement.Name == SingleSetupButtonJob.XmlNodeName)
                return SingleSetupButtonJob.FromXml(_doc);

            if (_doc.DocumentElement.Name == PolarPegJob.XmlNodeName)
                return PolarPegJob.FromXml(_doc);

            if (_doc.DocumentElement.Name == LineSetupPegJob.XmlNodeName)
                return LineSetupPegJob.FromXml(_doc);

            if (_doc.DocumentElement.Name == TraverseJob.XmlNodeName)
                return TraverseJob.FromXml(_doc);

            if (_doc.DocumentElement.Name == TapeJob.XmlNodeName)
                return TapeJob.FromXml(_doc);

            if (_doc.DocumentElement.Name == SurveyJob.XmlNodeName)
            {
                SurveyJob _job = new SurveyJob();
                _job.ReadXML(_doc.DocumentElement);
                return _job;
            }

            if (_doc.DocumentElement.Name == OffsetJob.XmlNodeName)
            {
                OffsetJob _job = new OffsetJob();
                _job.ReadXML(_doc.DocumentElement);
                return _job;
            }

            return null;
        }
	}
}
