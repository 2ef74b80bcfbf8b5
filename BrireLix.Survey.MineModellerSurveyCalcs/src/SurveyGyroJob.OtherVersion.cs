/*
 * Holds a gyro survey record and derives from its two pegs the grid bearing to the reference and
 * the meridian convergence at the setup. On top of the base job fields it adds a recorder, a setup
 * peg, a reference peg and an observed azimuth. Angles are nullable decimal degrees with DMS text
 * views for templates. ReadXML and WriteXML share one layout, a GyroSurveyJob element holding the
 * job record and both pegs as children, so the two must change together.
 */
using System;
using System.Xml;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class SurveyGyroJob : SurveyJob
    {
        private string m_Recorder = string.Empty;
        private Peg m_SetupPeg = new Peg();
        private Peg m_ReferencePeg = new Peg();
        /// <summary>
        /// Null until an azimuth is entered or read; WriteXML then writes an empty attribute, since
        /// a null nullable formats as an empty string.
        /// </summary>
        private double? m_ObservedAzimuth;

        public SurveyGyroJob()
            : base()
        {
        }

        [TemplateFiller()]
        public string Recorder
        {
            get { return m_Recorder; }
            set { m_Recorder = value; }
        }

        [TemplateFiller()]
        public Peg SetupPeg
        {
            get { return m_SetupPeg; }
            set { m_SetupPeg = value; }
        }

        [TemplateFiller()]
        public Peg ReferencePeg
        {
            get { return m_ReferencePeg; }
            set { m_ReferencePeg = value; }
        }

        [TemplateFiller()]
        public double? ObservervedAzimuth
        {
            get { return m_ObservedAzimuth; }
            set { m_ObservedAzimuth = value; }
        }

        [TemplateFiller()]
        public string ObservedAzimuthDMS
        {
            get { return DMSExtensions.WriteDMS(ObservervedAzimuth); }
            // Setting the DMS text replaces the stored decimal degrees, so ObservervedAzimuth and
            // this view always agree.
            set { m_ObservedAzimuth = DMSExtensions.ReadDMS(value); }
        }

        [TemplateFiller()]
        public double CalculatedBearingToReference
        {
            get
            {
                // The azimuth of the setup-to-reference vector is shifted back by 90 degrees and
                // wrapped once into 0 to 360; for example an azimuth of 30 gives -60, which
                // becomes 300.
                double _bearing = (ReferencePeg.Location - SetupPeg.Location).AzimuthDegrees() - 90;
                if (_bearing < 0)
                    _bearing += 360;
                if (_bearing >= 360)
                    _bearing -= 360;
                return _bearing;
            }
        }

        [TemplateFiller()]
        public string CalculatedBearingToReferenceDMS
        {
            get
            {
                return DMSExtensions.WriteDMS(CalculatedBearingToReference);
            }
        }

        [TemplateFiller()]
        public double MeridianConvergence
        {
            get
            {
                // Without a projection no convergence is applied, so the result is 0.
                if (string.IsNullOrEmpty(ProjectionWKT))
                    return 0;

                // The setup peg's plan position goes from projected coordinates to latitude and
                // longitude, and its Y and X are passed in that order; the returned convergence is
                // then negated.
                SPoint2D _latlonsetup = new CoordinateTransformation(ProjectionWKT, CoordinateTransformation.LatLongWKT).Transform2D(SetupPeg.Location.Project());
                return -CoordinateTransformation.GetInfo(ProjectionWKT).MeridianConvergenceDegrees(_latlonsetup.Y, _latlonsetup.X);
            }
        }

        public override void ReadXML(XmlNode xn)
        {
            m_Recorder = XmlHelper.Attribute(xn, "Recorder", string.Empty);
            m_ObservedAzimuth = XmlHelper.AttributeNullableDouble(xn, "ObservedAzimuth", null);

            var _n = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            if (_n != null)
                base.ReadXML(_n);

            // Pegs are replaced before reading, so a node without a peg child leaves a blank peg
            // rather than the previous one.
            m_SetupPeg = new Peg();
            var _n2 = xn.SelectSingleNode(Peg.XmlNodeName_SetupPeg);
            if (_n2 != null)
                m_SetupPeg.ReadXML(_n2);

            m_ReferencePeg = new Peg();
            var _n3 = xn.SelectSingleNode(Peg.XmlNodeName_ReferencePeg);
            if (_n3 != null)
                m_ReferencePeg.ReadXML(_n3);
        }

        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("GyroSurveyJob");

            xw.WriteAttributeString("Recorder", m_Recorder);
            xw.WriteAttributeString("ObservedAzimuth", m_ObservedAzimuth.ToString());

            base.WriteXML(xw);
            m_SetupPeg.WriteXML(xw, Peg.XmlNodeName_SetupPeg);
            m_ReferencePeg.WriteXML(xw, Peg.XmlNodeName_ReferencePeg);

            xw.WriteEndElement();
        }
    }
}
