/*
 * Holds one gyro azimuth check: the setup and reference pegs, the azimuth the recorder observed
 * between them, and values derived from them for report templates. The calculated bearing comes
 * from the two peg locations and the meridian convergence from the setup peg's location, so both
 * are worked out again on every read and follow any peg change. ReadXML and WriteXML keep the base
 * job's fields in a nested SurveyJob element inside a SurveyGyroJob element, with the pegs as
 * SetupPeg and ReferencePeg children.
 */
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;
using System;
using System.Linq;
using System.Xml;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class SurveyGyroJob : SurveyJob
    {
        string recorder = string.Empty;
        Peg setupPeg = new Peg();
        Peg referencePeg = new Peg();
        /// <summary>
        /// Null means no azimuth has been observed; WriteXML then writes an empty ObservedAzimuth
        /// attribute, because ToString on an empty nullable gives an empty string.
        /// </summary>
        double? observedAzimuth = null;

        public SurveyGyroJob()
        {
        }

        /// <summary>
        /// gets or sets the observer for the gyro
        /// </summary>
        [TemplateFiller]
        public string Recorder
        {
            get { return recorder; }
            set { recorder = value; }
        }

        /// <summary>
        /// gets or sets the setup peg for the gyro
        /// </summary>
        [TemplateFiller]
        public Peg SetupPeg
        {
            get { return setupPeg; }
            set { setupPeg = value; }
        }
        /// <summary>
        /// gets or sets the reference peg from the gyro
        /// </summary>
        [TemplateFiller]
        public Peg ReferencePeg
        {
            get { return referencePeg; }
            set { referencePeg = value; }
        }
        /// <summary>
        /// gets or sets the observed azimuth from the setup peg 
        /// towards the reference peg
        /// </summary>
        [TemplateFiller]
        public double? ObservervedAzimuth
        {
            get { return observedAzimuth; }
            set { observedAzimuth = value; }
        }
        /// <summary>
        /// gets or sets the observed azimuth in deg:min:ss notation
        /// </summary>
        [TemplateFiller]
        public string ObservedAzimuthDMS
        {
            // Both this property and ObservervedAzimuth read and write the same field, so setting
            // a value through either one changes the other.
            get { return ObservervedAzimuth.WriteDMS(); }
            set { observedAzimuth = value.ReadDMS(); }
        }
        /// <summary>
        /// gets the calculated bearing from setup peg to reference peg 
        /// </summary>
        [TemplateFiller]
        public double CalculatedBearingToReference
        {
            get
            {
                // Takes the azimuth (compass bearing) of the vector from the setup peg to the
                // reference peg and wraps the result once in each direction.
                var b = (referencePeg.Location - setupPeg.Location).AzimuthDegrees();
                if (b < 0) b += 360.0;
                if(b >= 360.0) b -= 360.0;
                return b;
            }
        }
        /// <summary>
        /// gets the calculated bearing from setup peg to reference peg as d:m:s
        /// </summary>
        [TemplateFiller]
        public string CalculatedBearingToReferenceDMS
        {
            get { return ((double?)this.CalculatedBearingToReference).WriteDMS(); }
        }

        /// <summary>
        /// gets the convergence of the meridian where the peg exists. 
        /// If no projection is set then the value will be zero
        /// </summary>
        [TemplateFiller]
        public double MeridianConvergence
        {
            get
            {
                // With no projection the positions are relative coordinates, so there is no
                // meridian and zero is returned.
                if (string.IsNullOrEmpty(this.ProjectionWKT))
                    return 0.0;

                // A new transformation is built on every read, which turns the setup peg's
                // projected location into latitude and longitude.
                var ctran = new CoordinateTransformation(this.ProjectionWKT, CoordinateTransformation.LatLongWKT);
                var loc = ctran.Transform2D(setupPeg.Location.Project());
                var cinfo = CoordinateTransformation.GetInfo(this.ProjectionWKT);
                // The Y and X of the transformed point are passed in that order, and the sign of
                // the library's convergence is reversed before it is returned.
                return -cinfo.MeridianConvergenceDegrees(loc.Y, loc.X);
            }
        }


        public override void ReadXML(XmlNode xn)
        {
            // The gyro's own attributes sit on this element, while the base fields are read from
            // the nested SurveyJob child that WriteXML writes.
            recorder = XmlHelper.Attribute(xn, "Recorder", string.Empty);
            observedAzimuth = XmlHelper.AttributeNullableDouble(xn, "ObservedAzimuth");
            var jn = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            if (jn != null)
                base.ReadXML(jn);
            // Fresh pegs are made before reading, so a missing SetupPeg or ReferencePeg element
            // leaves a default peg and not the one from an earlier load.
            setupPeg = new Peg();
            var pn = xn.SelectSingleNode("SetupPeg");
            if (pn != null)
                setupPeg.ReadXML(pn);
            referencePeg = new Peg();
            pn = xn.SelectSingleNode("ReferencePeg");
            if (pn != null)
                referencePeg.ReadXML(pn);
        }

        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("SurveyGyroJob");
            xw.WriteAttributeString("Recorder", recorder);
            xw.WriteAttributeString("ObservedAzimuth", observedAzimuth.ToString());
            // The base element is written inside SurveyGyroJob, before the peg elements, which is
            // the layout ReadXML looks for.
            base.WriteXML(xw);
            setupPeg.WriteXML(xw, "SetupPeg");
            referencePeg.WriteXML(xw, "ReferencePeg");
            xw.WriteEndElement();
        }
    }

}
