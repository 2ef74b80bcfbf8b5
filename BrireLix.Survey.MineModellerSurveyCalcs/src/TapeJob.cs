/*
 * Wraps a GeoTapeSet of tape measurements as a survey job. The constructor tags the job with the
 * tape type and template name. The tapes, their points and their bounds all come straight from
 * that one set. XML nests the base SurveyJob element and then a GeoTapeSet element inside a
 * TapesJob element.
 */
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class TapeJob : SurveyJob
    {
        public const string TemplateName = "Tape";
        public const string JobTypeName = "Tape";
        public const string XmlNodeName = "TapesJob";


        GeoTapeSet tapeSet = new GeoTapeSet();


        public TapeJob()
        {
            // Description is set to the template name so the report template for tape jobs can be
            // matched.
            Type = JobTypeName;
            Description = TemplateName;
        }



        /// <summary>
        /// Gives back the set object itself, so its lists and points show every later change.
        /// </summary>
        public GeoTapeSet TapeSet
        {
            get { return tapeSet; }
        }


        [TemplateFiller]
        public BindingList<GeoTape> Tapes
        {
            get
            {
                return tapeSet.Tapes;
            }
        }
        [TemplateFiller]
        public IEnumerable<GeoTapePoint> Points
        {
            get
            {
                // Gathered from the tape set on each read.
                return tapeSet.AllPoints();
            }
        }

        public BoundingBox Bounds()
        {
            return tapeSet.Bounds();
        }



        public static TapeJob FromXml(XmlDocument doc)
        {
            var job = new TapeJob();
            job.ReadXML(doc.DocumentElement);
            return job;
        }

        /// <summary>
        /// The base fields come only from a nested SurveyJob child. The tape set is read into the
        /// existing object and not replaced, so references taken earlier through TapeSet stay
        /// valid.
        /// </summary>
        public override void ReadXML(XmlNode xn)
        {
            var jn = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            if (jn != null)
                base.ReadXML(jn);
            var pn2 = xn.SelectSingleNode("GeoTapeSet");
            if(pn2 != null)
            {
                tapeSet.ReadXml(pn2);
            }
        }

        public override void WriteXML(XmlWriter xw)
        {
            // Writes the same order ReadXML expects: the base element first, then the tape set.
            xw.WriteStartElement("TapesJob");
            base.WriteXML(xw);
            tapeSet.WriteXml(xw);
            xw.WriteEndElement();
        }
    }
}
