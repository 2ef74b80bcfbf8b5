/*
 * Describes one aggregated output column: which source field is aggregated, how, and under what
 * result name, plus options for proportional symbols, a direction column and value, and a
 * weighting script. Setting Field or Aggregation through their properties may fill in a default
 * result name, but only while NewName is still blank. ReadXML and WriteXML store everything except
 * ImageValues in a single AggregationDataField element. ReadXML assigns the backing fields
 * directly, so loading never auto-generates a name.
 */
namespace BrireLix.Spatial.VU.Aggregation
{
    using System;
    using System.Xml;

    #region Summary
    /// <summary>
    /// A data column to be processed in Aggregation
    /// This is the argument of an aggregation... i.e. COUNT(Field) or something.
    /// </summary>
    #endregion
    public class AggregationDataField : IXmlPersistable
    {
        public const string STR_AggregationDataField = "AggregationDataField";

        private string field = string.Empty;
        /// <summary>
        /// Has no initializer, so until it is set or read from XML it holds the enum's default
        /// value.
        /// </summary>
        AggregationEnum aggregation;
        private string newName = string.Empty;
        private bool proportional = false;
        /// <summary>
        /// Not written by WriteXML or restored by ReadXML, so it survives only in memory.
        /// </summary>
        private double[] imageValues;
        /// <summary>
        /// These two fields back DirectionColumnName and DirectionForwardValue, and are stored in
        /// XML under the SuperRingColumn and SuperRingValue attribute names.
        /// </summary>
        private string superRingColumn = string.Empty;
        private string superRingValue = string.Empty;
        private string weightingScript = string.Empty;

        #region Properties

        #region Summary
        /// <summary>
        /// The Data Field to be aggregated
        /// </summary>
        #endregion
        public string Field
        {
            get { return this.field; }
            set
            {
                this.field = value;
                // Assigning a field may produce a default NewName once an aggregation is also set;
                // the order of the two assignments does not matter.
                this.TryToNameMe();
            }
        }
        #region Summary
        /// <summary>
        /// The type of aggregation on the data Field
        /// </summary>
        #endregion
        public AggregationEnum Aggregation
        {
            get
            {
                return this.aggregation;
            }
            set
            {
                this.aggregation = value;
                this.TryToNameMe();
            }
        }
        #region Summary
        /// <summary>
        /// The new Name of the aggregated Field.
        /// </summary>
        #endregion
        public string NewName
        {
            get { return this.newName; }
            set { this.newName = value; }
        }
        #region Summary
        /// <summary>
        /// Whether or not to use Proportional symbols
        /// </summary>
        #endregion
        public bool Proportional
        {
            get { return this.proportional; }
            set { this.proportional = value; }
        }

        /// <summary>
        /// Builds a default name only when NewName is blank, the aggregation is not None and the
        /// field is non-blank. After one name is set, later changes to Field or Aggregation leave
        /// it as is. For example, with Field "Population" and then Aggregation Count, NewName
        /// becomes "Count_of_Population".
        /// </summary>
        private void TryToNameMe()
        {
            if ( string.IsNullOrWhiteSpace(newName) && aggregation != AggregationEnum.None && !string.IsNullOrWhiteSpace(field) )
            {
                // The placeholders are reversed relative to the arguments, so the enum member name
                // comes first and the field name last.
                newName = string.Format("{1}_of_{0}", field, aggregation);
            }
        }

        public double[] ImageValues
        {
            get { return this.imageValues; }
            set { this.imageValues = value; }
        }
        #region Summary
        /// <summary>
        /// Name of the Database Column with the direction indicator
        /// </summary>
        #endregion
        public string DirectionColumnName
        {
            get { return this.superRingColumn; }
            set { this.superRingColumn = value; }
        }
        #region Summary
        /// <summary>
        /// Value of the database column is what indicates the particular "direction" of the case
        /// </summary>
        #endregion
        public string DirectionForwardValue
        {
            get { return this.superRingValue; }
            set { this.superRingValue = value; }
        }
        public string WeightingScript
        {
            get { return this.weightingScript; }
            set { this.weightingScript = value; }
        }

        #endregion

        #region Serialization

        #region Summary
        /// <summary>
        /// Reads from XML
        /// </summary>
        #endregion
        public void ReadXML(XmlNode xn)
        {
            // Any other element name is rejected before any member is changed.
            if ( xn.Name != "AggregationDataField" )
            {
                throw new SpatialVUException("Parsing error for an Aggregation Data Field Control");
            }
            // Writes the backing fields directly rather than going through the setters, so a
            // missing NewName stays empty instead of being generated.
            this.field = XmlHelper.Attribute(xn, "Field", string.Empty);
            this.newName = XmlHelper.Attribute(xn, "NewName", string.Empty);
            // Defaults to "Count" when the attribute is absent. Enum.Parse throws for text that is
            // not a member name.
            this.aggregation = (AggregationEnum)Enum.Parse(typeof(AggregationEnum), XmlHelper.Attribute(xn, "Aggregation", "Count"));
            // Defaults to true when the attribute is absent, unlike the field initializer, which
            // is false.
            this.Proportional = XmlHelper.AttributeBool(xn, "Proportional", true);
            this.DirectionColumnName = XmlHelper.Attribute(xn, "SuperRingColumn", string.Empty);
            this.DirectionForwardValue = XmlHelper.Attribute(xn, "SuperRingValue", string.Empty);
            // The script is read from the text of a child element, matching how WriteXML stores
            // it.
            this.WeightingScript = XmlHelper.InnerText(xn, "WeightingScript", string.Empty);
        }

        #region Summary
        /// <summary>
        /// Writes into XML
        /// </summary>
        #endregion
        public void WriteXML(XmlWriter xw, bool serializeData = true)
        {
            xw.WriteStartElement("AggregationDataField");
            xw.WriteAttributeString("Field", this.field);
            // Enum ToString gives the member name, which is the form Enum.Parse in ReadXML
            // expects.
            xw.WriteAttributeString("Aggregation", this.aggregation.ToString());
            xw.WriteAttributeString("NewName", this.newName);
            xw.WriteAttributeString("Proportional", this.Proportional.ToString());
            xw.WriteAttributeString("SuperRingColumn", this.DirectionColumnName);
            xw.WriteAttributeString("SuperRingValue", this.DirectionForwardValue);

            // Stored as element text rather than an attribute. XmlWriter.WriteString escapes
            // markup characters in the script.
            xw.WriteStartElement("WeightingScript");
            xw.WriteString(this.WeightingScript);
            xw.WriteEndElement();


            xw.WriteEndElement();
        }
        #endregion
    }
}
