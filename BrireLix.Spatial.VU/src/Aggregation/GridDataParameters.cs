/*
 * Holds the layout of an aggregation grid (bounds, base point, per-axis cell counts, lengths and
 * cell sizes), the fields to aggregate into it and the options used when computing cell values,
 * and round-trips all of it through XML. WriteXML stores scalar settings as attributes of one
 * GridDataParameters element, the four geometric values as the text of child elements, and each
 * field as a child written by AggregationDataField itself. ReadXML reads the same names back, so
 * attribute and element names must stay identical in both methods, or the reader silently falls
 * back to its defaults.
 */
using System.ComponentModel;
using System.Linq;
using System.Xml;

namespace BrireLix.Spatial.VU.Aggregation
{
    public class GridDataParameters : IXmlPersistable
    {
        /// <summary>
        /// Element name written by WriteXML and required by ReadXML, which throws on any other node
        /// name.
        /// </summary>
        public const string STR_GridDataParameters = "GridDataParameters";

        public BoundingBox GridDataBounds;
        public SPoint3D GridBasePoint;

        public int GridCellsX;
        public int GridCellsY;
        public int GridCellsZ;
        public SPoint3D GridLengths;
        public SPoint3D GridCellSizes;

        public bool UseZeroForMissingValues;
        /// <summary>
        /// Created empty along with the object, so ReadXML can add fields to it without creating
        /// the list first.
        /// </summary>
        public BindingList<AggregationDataField> GridDataFields = new BindingList<AggregationDataField>();

        // Grid calculation options

        public double SearchRadius;
        public int Exponent;
        public int MinToConsider;
        public int MaxToConsider;
        public int SmoothingMethod;
        public bool SelectedGeometries;


        /// <summary>
        /// Default constructor
        /// </summary>
        public GridDataParameters() { }

        /// <summary>
        /// Reads the parameters from XML
        /// </summary>
        /// <param name="xn">The XML node is expected at the parameters element</param>
        public void ReadXML(XmlNode xn)
        {
            // The name check runs before any field is assigned, so a wrong node leaves the object
            // unchanged.
            if (xn.Name != STR_GridDataParameters) throw new SpatialVUException(Properties.Resources.GridDataParameters_Unexpected_Node_Name);
            GridCellsX = XmlHelper.AttributeInt(xn, "cellsX", 0);
            GridCellsY = XmlHelper.AttributeInt(xn, "cellsY", 0);
            GridCellsZ = XmlHelper.AttributeInt(xn, "cellsZ", 0);
            UseZeroForMissingValues = XmlHelper.AttributeBool(xn, "useZeros", false);
            SearchRadius = XmlHelper.AttributeDouble(xn, "SearchRadius", 0);
            // Exponent defaults to 1 when the attribute is absent, while a freshly constructed
            // object holds 0; every other missing numeric attribute reads as 0 and every missing
            // boolean as false.
            Exponent = XmlHelper.AttributeInt(xn, "Exponent", 1);
            MinToConsider = XmlHelper.AttributeInt(xn, "MinToConsider", 0);
            MaxToConsider = XmlHelper.AttributeInt(xn, "MaxToConsider", 0);
            SmoothingMethod = XmlHelper.AttributeInt(xn, "SmoothingMethod", 0);
            SelectedGeometries = XmlHelper.AttributeBool(xn, "SelectedGeometries", false);

            // Each geometric value is stored as the text produced by its ToString in WriteXML and
            // is turned back with the matching Parse.
            GridDataBounds = BoundingBox.Parse(XmlHelper.InnerText(xn, "GridBounds", string.Empty));
            GridBasePoint = SPoint3D.Parse(XmlHelper.InnerText(xn, "BasePoint", string.Empty));
            GridLengths = SPoint3D.Parse(XmlHelper.InnerText(xn, "Lengths", string.Empty));
            GridCellSizes = SPoint3D.Parse(XmlHelper.InnerText(xn, "CellSizes", string.Empty));

            // Fields are appended to whatever GridDataFields already holds, and each one reads its
            // own node.
            foreach (XmlNode xfn in xn.SelectNodes("Field"))
            {
                AggregationDataField udf = new AggregationDataField();
                udf.ReadXML(xfn);
                GridDataFields.Add(udf);
            }
        }

        /// <summary>
        /// Writes the Grid parameters to an XML node
        /// </summary>
        /// <param name="xw">The XML Writer</param>
        /// <param name="serializeData">Determines if the grid data is included</param>
        public void WriteXML(XmlWriter xw, bool serializeData = true)
        {
            xw.WriteStartElement(STR_GridDataParameters);
            xw.WriteAttributeString("cellsX", GridCellsX.ToString());
            xw.WriteAttributeString("cellsY", GridCellsY.ToString());
            xw.WriteAttributeString("cellsZ", GridCellsZ.ToString());
            xw.WriteAttributeString("useZeros", UseZeroForMissingValues.ToString());
            // SearchRadius goes through NumberFormatter, while the integer and boolean attributes
            // use plain ToString.
            xw.WriteAttributeString("SearchRadius", NumberFormatter.ToString(SearchRadius));
            xw.WriteAttributeString("Exponent", Exponent.ToString());
            xw.WriteAttributeString("MinToConsider", MinToConsider.ToString());
            xw.WriteAttributeString("MaxToConsider", MaxToConsider.ToString());
            xw.WriteAttributeString("SmoothingMethod", SmoothingMethod.ToString());
            xw.WriteAttributeString("SelectedGeometries", SelectedGeometries.ToString());

            xw.WriteStartElement("GridBounds");
            xw.WriteValue(GridDataBounds.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("BasePoint");
            xw.WriteValue(GridBasePoint.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("Lengths");
            xw.WriteValue(GridLengths.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("CellSizes");
            xw.WriteValue(GridCellSizes.ToString());
            xw.WriteEndElement();

            foreach (var udf in GridDataFields)
            {
                udf.WriteXML(xw, true);
            }

            // Closes the GridDataParameters element only after the field children, so the fields
            // are nested inside it.
            xw.WriteEndElement();
        }
    }
}
