/*
 * Base record for every survey job: who did and approved it, when it was created, where it was
 * done, the field book reference, comments, the instrument and an optional projection. WriteXML
 * writes everything as attributes of a SurveyJob element, with the projection as a child element.
 * Subclasses nest this element inside their own. ReadXML reads the same layout back, and any
 * optional attribute that is missing comes back as null. ToString and FromString round-trip a job
 * through an XML string. FromXmlString picks the job class from the name of the root element.
 */
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public partial class SurveyJob
    {
        string surveyor = string.Empty;
        string approved = string.Empty;
        /// <summary>
        /// Defaults to the local time when the object is built; ReadXML replaces it with the stored
        /// value or its fallback.
        /// </summary>
        DateTime dateCreated = DateTime.Now;
        /// <summary>
        /// These optional fields stay null until they are set; a null field writes no attribute,
        /// and ReadXML turns a missing attribute back into null.
        /// </summary>
        string description;
        string type;
        int? jobID;
        string workplace;
        string fieldBook;
        string fieldBookPage;
        string surveyorComments;
        /// <summary>
        /// Never read from XML; WriteXML only joins it onto the saved comments, so after a reload
        /// that text is part of SurveyorComments.
        /// </summary>
        string surveyorNewComments;
        string instrumentNumber;
        /// <summary>
        /// An empty string means no projection, and then no ProjectionWKT element is written.
        /// </summary>
        string projectionWKT = string.Empty;

        public SurveyJob()
        {
        }
        public static readonly string XmlNodeName = "SurveyJob";

        /// <summary>
        /// gets or sets the Surveyor in charge of the job
        /// </summary>
        [TemplateFiller]
        public string Surveyor
        {
            get { return surveyor; }
            set { surveyor = value; }
        }
        /// <summary>
        /// gets or sets a value indicating if the job was approved
        /// </summary>
        [TemplateFiller]
        public string Approved
        {
            get { return approved; }
            set { approved = value; }
        }
        /// <summary>
        /// gets or sets a date indicating when the job was created
        /// </summary>
        [TemplateFiller]
        public DateTime DateCreated
        {
            get { return dateCreated; }
            set { dateCreated = value; }
        }
        /// <summary>
        /// gets or sets the name of the job.
        /// should identify the job or task performed. 
        /// new jobs that generate xupdates should have the same description, so the template can be matched
        /// </summary>
        [TemplateFiller]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        /// <summary>
        /// gets or sets the custom tyoe of machine that generated the survey result
        /// </summary>
        [TemplateFiller]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        /// <summary>
        /// The ID number for this job which should be uniquely captured in the source survey database.
        /// Use null to mean no ID or unassigned.
        /// </summary>
        public int? JobID
        {
            get { return jobID; }
            set { jobID = value; }
        }

        /// <summary>
        /// gets or sets the survey workplace in which this job took place
        /// </summary>
        [TemplateFiller]
        public string Workplace
        {
            get { return workplace; }
            set { workplace = value; }
        }
        /// <summary>
        /// gets or sets the fieldbook containing the original data
        /// </summary>
        [TemplateFiller]
        public string FieldBook
        {
            get { return fieldBook; }
            set { fieldBook = value; }
        }
        /// <summary>
        /// gets or sets the page in th efield book for the original data
        /// </summary>
        [TemplateFiller]
        public string FieldBookPage
        {
            get { return fieldBookPage; }
            set { fieldBookPage = value; }
        }
        /// <summary>
        /// gets or sets the surveyor comments attached to the job
        /// </summary>
        [TemplateFiller]
        public string SurveyorComments
        {
            get { return surveyorComments; }
            set { surveyorComments = value; }
        }
        public string SurveyorNewComments
        {
            get { return surveyorNewComments; }
            set { surveyorNewComments = value; }
        }
        /// <summary>
        /// gets or sets the instrument number of the survey instrument used for this job.
        /// </summary>
        [TemplateFiller]
        public string InstrumentNumber
        {
            get { return instrumentNumber; }
            set { instrumentNumber = value; }
        }
        /// <summary>
        /// gets or sets a projection wkt string which could be used to convert from the native survey results to a grid or other locations. 
        /// if this value is empty string then all positions should be assumed to be relative coordinates.
        /// </summary>
        [TemplateFiller]

        public string ProjectionWKT
        {
            get { return projectionWKT; }
            set { projectionWKT = value; }
        }



        public virtual void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement(XmlNodeName);
            xw.WriteAttributeString("Surveyor", surveyor);
            xw.WriteAttributeString("Approved", approved);
            // The "s" pattern writes an invariant, sortable date and time with no time zone, so
            // the value reads back the same under any culture.
            xw.WriteAttributeString("DateCreated", dateCreated.ToString("s"));
            // A null JobID writes an empty attribute value, because ToString on an empty nullable
            // returns an empty string.
            xw.WriteAttributeString("JobID", jobID.ToString());
            if (description != null)
                xw.WriteAttributeString("Description", description);
            if (type != null)
                xw.WriteAttributeString("Type", type);
            if (workplace != null)
                xw.WriteAttributeString("Workplace", workplace);
            if (fieldBook != null)
                xw.WriteAttributeString("FieldBook", fieldBook);
            if (fieldBookPage != null)
                xw.WriteAttributeString("FieldBookPage", fieldBookPage);
            // New comments are written even when SurveyorComments is null; the field itself is
            // never changed here.
            if (surveyorComments != null || !string.IsNullOrWhiteSpace(surveyorNewComments))
            {
                var com = surveyorComments;
                if (!string.IsNullOrWhiteSpace(surveyorNewComments))
                {
                    // Adds a line with the current time in short "g" format, then the new
                    // comments, after the old text; each call to WriteXML stamps the time of that
                    // call.
                    com = com + Environment.NewLine + DateTime.Now.ToString("g") + Environment.NewLine + surveyorNewComments;
                }
                xw.WriteAttributeString("SurveyorComments", com);
            }

            if (instrumentNumber != null)
                xw.WriteAttributeString("InstrumentNumber", instrumentNumber);

            // Written as element content instead of an attribute, so long projection text with
            // quotes is escaped as text.
            if (!string.IsNullOrEmpty(projectionWKT))
            {
                xw.WriteStartElement("ProjectionWKT");
                xw.WriteValue(projectionWKT);
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
        }
        public virtual void ReadXML(XmlNode xn)
        {
            surveyor = XmlHelper.Attribute(xn, "Surveyor", string.Empty);
            approved = XmlHelper.Attribute(xn, "Approved", string.Empty);
            // A missing or unreadable date falls back to 1 January 1970, so the result always has
            // a value and .Value can be read.
            dateCreated = XmlHelper.AttributeDateTime(xn, "DateCreated", new DateTime(1970, 01, 01)).Value;
            description = XmlHelper.Attribute(xn, "Description", null);
            type = XmlHelper.Attribute(xn, "Type", null);
            jobID = XmlHelper.AttributeNullableInt(xn, "JobID");
            workplace = XmlHelper.Attribute(xn, "Workplace", null);
            fieldBook = XmlHelper.Attribute(xn, "FieldBook", null);
            fieldBookPage = XmlHelper.Attribute(xn, "FieldBookPage", null);
            surveyorComments = XmlHelper.Attribute(xn, "SurveyorComments", null);
            instrumentNumber = XmlHelper.Attribute(xn, "InstrumentNumber", null);
            // The projection comes from the inner text of a ProjectionWKT child, with an empty
            // string when there is none.
            projectionWKT = XmlHelper.InnerText(xn, "ProjectionWKT", string.Empty);
        }
        public override string ToString()
        {
            var str = new StringBuilder();
            // Serializes through WriteXML into memory; an XmlWriter over a StringBuilder writes a
            // declaration that names utf-16 as the encoding.
            using(var xw = XmlWriter.Create(str))
            {
                WriteXML(xw);
                xw.Close();
            }
            return str.ToString();
        }
        /// <summary>
        /// Passes the root element to ReadXML, so a subclass reads its own element and then finds
        /// its nested SurveyJob child.
        /// </summary>
        public virtual void FromString(string str)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(str);
            ReadXML(doc.DocumentElement);
        }

        /// <summary>
        /// Compares the root element name with each job type in turn; the first match builds and
        /// loads that type, and an unknown name returns null.
        /// </summary>
        public static SurveyJob FromXmlString(string str)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(str);
            if (doc.DocumentElement.Name == DoubleSetupButtonJob.XmlNodeName) return DoubleSetupButtonJob.FromXml(doc);
            if (doc.DocumentElement.Name == SingleSetupButtonJob.XmlNodeName) return SingleSetupButtonJob.FromXml(doc);
            if (doc.DocumentElement.Name == PolarPegJob.XmlNodeName) return PolarPegJob.FromXml(doc);
            if (doc.DocumentElement.Name == LineSetupPegJob.XmlNodeName) return LineSetupPegJob.FromXml(doc);
            if (doc.DocumentElement.Name == TraverseJob.XmlNodeName) return TraverseJob.FromXml(doc);
            if (doc.DocumentElement.Name == "TapesJob") return TapeJob.FromXml(doc);
            if (doc.DocumentElement.Name == SurveyJob.XmlNodeName)
            {
                var job = new SurveyJob();
                job.ReadXML(doc.DocumentElement);
                return job;
            }
            if (doc.DocumentElement.Name == OffsetJob.XmlNodeName)
            {
                var job = new OffsetJob();
                job.ReadXML(doc.DocumentElement);
                return job;
            }

            return null;
        }
    }

}
