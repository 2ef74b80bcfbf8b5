/*
 * Holds application-wide permission flags, the allowed base type and a FlipTransform for
 * cartesian-to-survey conversion, and round-trips them through one Settings XML element. WriteXml
 * writes each value as an attribute plus a CartesianToSurveyXForm child element, and ReadXml reads
 * the same names back. ToString and FromString wrap those two methods so the settings can be
 * stored as a single string. EnableSeaLevelCorrection is not kept in this object but forwards to
 * Corrections.UseSeaLevelCorrection, so writing the settings reads that value and reading the
 * settings sets it.
 */
using System;
using System.Xml;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller
{
    public class AppSettings
    {
        /// <summary>
        /// The member names are the text written to the AllowedBase attribute and the text
        /// Enum.Parse must match on reading, so renaming a member breaks stored settings.
        /// </summary>
        public enum BaseType
        {
            Base,
            Reverse,
            Join
        }

        /// <summary>
        /// Join here matches the "Join" that ReadXml passes for the AllowedBase attribute.
        /// </summary>
        private BaseType allowedBase = BaseType.Join;
        /// <summary>
        /// Backs SurveyAdminsGroup and is written under that attribute name.
        /// </summary>
        private string allowedSurveyors = string.Empty;
        private bool onlyAdminCanResurvey;
        private bool onlyAdminCanCreatePegs;
        private bool allAnyWorkplaces;
        private bool onlyAdminCanDoubleButton;
        private bool onlyAdminCanSetPlotParams;
        private bool allowSurveyorNameChange;
        /// <summary>
        /// Starts with Swap true and both factors at -1.0. ReadXml overwrites it in place only when
        /// the child element exists; otherwise the current transform is kept.
        /// </summary>
        private FlipTransform mineToSurveyXForm = new FlipTransform() { Swap = true, XFactor = -1.0, YFactor = -1.0 };

        public AppSettings()
        {
        }
        public BaseType AllowedBase
        {
            get { return allowedBase; }
            set { allowedBase = value; }
        }
        public string SurveyAdminsGroup
        {
            get { return allowedSurveyors; }
            set { allowedSurveyors = value; }
        }
        public bool OnlyAdminCanResurvey
        {
            get { return onlyAdminCanResurvey; }
            set { onlyAdminCanResurvey = value; }
        }
        public bool OnlyAdminCanManuallyCreatePegs
        {
            get { return onlyAdminCanCreatePegs; }
            set { onlyAdminCanCreatePegs = value; }
        }
        public bool AllowAnyWorkplaces
        {
            get { return allAnyWorkplaces; }
            set { allAnyWorkplaces = value; }
        }
        public bool OnlyAdminCanDoubleButton
        {
            get { return onlyAdminCanDoubleButton; }
            set { onlyAdminCanDoubleButton = value; }
        }
        public bool OnlyAdminCanSetPegPlotParameters
        {
            get { return onlyAdminCanSetPlotParams; }
            set { onlyAdminCanSetPlotParams = value; }
        }
        public bool AllowSurveyorNameChange
        {
            get { return allowSurveyorNameChange; }
            set { allowSurveyorNameChange = value; }
        }
        private bool onlyAdminsCanChangeReadings;
        public bool OnlyAdminsCanChangeReadings
        {
            get { return onlyAdminsCanChangeReadings; }
            set { onlyAdminsCanChangeReadings = value; }
        }
        public BrireLix.Survey.MineModellerSurveyCalcs.FlipTransform CartesianToSurveyXForm
        {
            get { return mineToSurveyXForm; }
            set { mineToSurveyXForm = value; }
        }

        public bool EnableSeaLevelCorrection
        {
            get { return Corrections.UseSeaLevelCorrection; }
            set { Corrections.UseSeaLevelCorrection = value; }
        }

        /// <summary>
        /// Attribute names use "OnlyAdmins…" while most properties use "OnlyAdmin…", so renaming a
        /// property leaves the stored format alone; these names must stay in step with ReadXml.
        /// Booleans are written with bool.ToString, which gives True or False.
        /// </summary>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("Settings");
            xw.WriteAttributeString("AllowedBase", allowedBase.ToString());
            xw.WriteAttributeString("SurveyAdminsGroup", allowedSurveyors.ToString());
            xw.WriteAttributeString("OnlyAdminsCanDoubleButton", onlyAdminCanDoubleButton.ToString());
            xw.WriteAttributeString("OnlyAdminsCanManuallyCreatePegs", onlyAdminCanCreatePegs.ToString());
            xw.WriteAttributeString("OnlyAdminsCanResurvey", onlyAdminCanResurvey.ToString());
            xw.WriteAttributeString("AllowAnyWorkplaces", allAnyWorkplaces.ToString());
            xw.WriteAttributeString("OnlyAdminsCanSetPegPlotParameters", onlyAdminCanSetPlotParams.ToString());
            xw.WriteAttributeString("AllowSurveyorNameChange", allowSurveyorNameChange.ToString());
            xw.WriteAttributeString("OnlyAdminsCanChangeReadings", OnlyAdminsCanChangeReadings.ToString());
            xw.WriteAttributeString("EnableSeaLevelCorrection", EnableSeaLevelCorrection.ToString());
            
            // Written after all the attributes, because an XmlWriter cannot add attributes to
            // Settings once a child element has started.
            mineToSurveyXForm.WriteXML(xw,"CartesianToSurveyXForm");
            xw.WriteEndElement();
        }
        /// <summary>
        /// The name check runs before any field is touched, so an element with the wrong name
        /// throws and leaves the object unchanged.
        /// </summary>
        public void ReadXml(XmlNode node)
        {
            if (node.Name != "Settings")
            {
                throw new Exception("Not a valid application settings element");
            }
            // Enum.Parse is case-sensitive here and throws ArgumentException if the text is not a
            // BaseType member name.
            allowedBase = (BaseType)Enum.Parse(typeof(BaseType), XmlHelper.Attribute(node, "AllowedBase", "Join"));
            allowedSurveyors = XmlHelper.Attribute(node, "SurveyAdminsGroup", string.Empty);
            onlyAdminCanDoubleButton = XmlHelper.AttributeBool(node, "OnlyAdminsCanDoubleButton", false);
            onlyAdminCanCreatePegs = XmlHelper.AttributeBool(node, "OnlyAdminsCanManuallyCreatePegs", false);
            onlyAdminCanResurvey = XmlHelper.AttributeBool(node, "OnlyAdminsCanResurvey", false);
            allAnyWorkplaces = XmlHelper.AttributeBool(node, "AllowAnyWorkplaces", false);
            onlyAdminCanSetPlotParams = XmlHelper.AttributeBool(node, "OnlyAdminsCanSetPegPlotParameters", false);
            allowSurveyorNameChange = XmlHelper.AttributeBool(node, "AllowSurveyorNameChange", false);
            // Assigning the property sets Corrections.UseSeaLevelCorrection rather than a field of
            // this object.
            EnableSeaLevelCorrection = XmlHelper.AttributeBool(node, "EnableSeaLevelCorrection", false);
            OnlyAdminsCanChangeReadings = XmlHelper.AttributeBool(node, "OnlyAdminsCanChangeReadings", false);
            // A plain name in SelectSingleNode matches only a direct child of node.
            XmlNode childNode = node.SelectSingleNode("CartesianToSurveyXForm");
            if (childNode != null)
            {
                mineToSurveyXForm.ReadXML(childNode);
            }
        }

        /// <summary>
        /// XmlWriter.Create with default settings writes an XML declaration ahead of the Settings
        /// element; FromString accepts that text back.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            using (XmlWriter xw = XmlWriter.Create(sb))
            {
                WriteXml(xw);
                // Close flushes the writer's output into sb, which has to happen before sb is read
                // below.
                xw.Close();
            }
            return sb.ToString();
        }
        /// <summary>
        /// LoadXml throws XmlException on malformed text, and ReadXml then rejects any root element
        /// not named Settings.
        /// </summary>
        public void FromString(string st)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(st);
            this.ReadXml(doc.DocumentElement);
        }
    }
}
