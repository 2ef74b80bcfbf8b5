using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace BrireLix.Spatial
{
    /// <summary>
    /// This holds the evaluator settings that are shown in property grids and persisted as XML.
    /// GenerateProcessor turns those settings into an IGradeEvaluator based on Name.
    /// </summary>
    public class GradeProcessor
    {
        /// <summary>
        /// Entry for the processor
        /// </summary>
        public GradeProcessor()
        {

        }

        /// <summary>
        /// Evaluator to use
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IGradeEvaluator Evaluator { get; set; }

        /// <summary>
        /// Type of the evaluator
        /// </summary>
        [System.ComponentModel.Description("Type of the evaluator")]
        public string Name { get; set; }

        /// <summary>
        /// Description of the evaluator
        /// </summary>
        [System.ComponentModel.Description("Description of the evaluator")]
        public string Description { get; set; }

        /// <summary>
        /// Datamine Block model file to use if doing evaluation with a Datamine block model
        /// </summary>
        [System.ComponentModel.Description("Datamine Block model file to use if doing evaluation with a Datamine block model")]
        public string BlockModelFileName { get; set; }

        /// <summary>
        /// Layer to use in Data table point evaluator or Grid evaluator
        /// </summary>
        [System.ComponentModel.Description("Layer to use in Data table point evaluator or Grid evaluator")]
        public string BlockLayer { get; set; }

        /// <summary>
        /// Names of grades to evaluate
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string[] GradeNames { get; set; }

        /// <summary>
        /// Names of grades to evaluate
        /// </summary>
        [System.ComponentModel.Description("Names of grades to evaluate")]
        public string GradeNamesList
        {
            get
            {
                // A null array and an empty array both show as an empty string.
                if (GradeNames == null || GradeNames.Length == 0)
                    return string.Empty;
                StringBuilder rt = new StringBuilder();
                foreach (string name in GradeNames)
                {
                    if (rt.Length > 0)
                        rt.Append(", ");
                    rt.Append(name);
                }
                return rt.ToString();
            }
            set
            {
                // Setting an empty string gives null, not an empty array. The getter shows both
                // the same way.
                if (string.IsNullOrEmpty(value))
                    GradeNames = null;
                else
                {
                    // Empty entries between commas are dropped before trimming. Entries that are
                    // empty after trimming, such as in "a, ,b", are dropped as well.
                    GradeNames = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < GradeNames.Length; i++)
                        GradeNames[i] = GradeNames[i].Trim();
                    GradeNames = GradeNames.Where(n => n.Length > 0).ToArray();
                }
            }
        }

        /// <summary>
        /// Density column in target layer to use for evaluation
        /// </summary>
        [System.ComponentModel.Description("Density column in target layer to use for evaluation")]
        public string DensityColumn { get; set; }

        /// <summary>
        /// Default density to use for evaluation, if no density column or density column not found in target layer
        /// </summary>
        [System.ComponentModel.Description("Default density to use for evaluation, if no density column or density column not found in target layer")]
        public double DefaultDensity { get; set; }

        /// <summary>
        /// Thickness column in target layer to use for 2D evaluations
        /// </summary>
        [System.ComponentModel.Description("Thickness column in target layer to use for 2D evaluations")]
        public string ThicknessColumn { get; set; }

        /// <summary>
        /// Default thickness to use for 2D evaluations, if no thickness column or thickness column not found in target layer
        /// </summary>
        [System.ComponentModel.Description("Default thickness to use for 2D evaluations, if no thickness column or thickness column not found in target layer")]
        public double ThicknessToUse { get; set; }

        /// <summary>
        /// Width column in target layer to use for evaluation of linear non closed elements
        /// </summary>
        [System.ComponentModel.Description("Width column in target layer to use for evaluation of linear non closed elements")]
        public string WidthColumn { get; set; }

        /// <summary>
        /// Default width to use for evaluation of linear non closed elements, if no width column or width column not found in target layer
        /// </summary>
        [System.ComponentModel.Description("Default width to use for evaluation of linear non closed elements, if no width column or width column not found in target layer")]
        public double WidthToUse { get; set; }

        /// <summary>
        /// Depth below element line column in target layer to use for evaluation of linear closed and polygonal elements
        /// </summary>
        [System.ComponentModel.Description("Depth below element line column in target layer to use for evaluation of linear closed and polygonal elements")]
        public string DepthColumn { get; set; }

        /// <summary>
        /// Default depth below element line to use for evaluation of linear closed and polygonal elements, if no depth column or depth column not found in target layer
        /// </summary>
        [System.ComponentModel.Description("Default depth below element line to use for evaluation of linear closed and polygonal elements, if no depth column or depth column not found in target layer")]
        public double DepthToUse { get; set; }

        /// <summary>
        /// Height above element line column in target layer to use for evaluation of linear closed and polygonal elements
        /// </summary>
        [System.ComponentModel.Description("Height above element line column in target layer to use for evaluation of linear closed and polygonal elements")]
        public string HeightColumn { get; set; }

        /// <summary>
        /// Default height above element line to use for evaluation of linear closed and polygonal elements, if no height column or height column not found in target layer
        /// </summary>
        [System.ComponentModel.Description("Default height above element line to use for evaluation of linear closed and polygonal elements, if no height column or height column not found in target layer")]
        public double HeightToUse { get; set; }

        /// <summary>
        /// Channel width column in target layer to use for evaluation of linear closed and polygonal elements
        /// </summary>
        [System.ComponentModel.Description("Channel width column in target layer to use for evaluation of linear closed and polygonal elements")]
        public string CWColumn { get; set; }

        /// <summary>
        /// Default channel width to use for evaluation of linear closed and polygonal elements, if no channel width column or channel width column not found in target layer
        /// </summary>
        [System.ComponentModel.Description("Default channel width to use for evaluation of linear closed and polygonal elements, if no channel width column or channel width column not found in target layer")]
        public double CWToUse { get; set; }

        /// <summary>
        /// Evaluate in 2D, i.e. use thickness, width, depth and height to build volume from 2D elements
        /// </summary>
        [System.ComponentModel.Description("Evaluate in 2D, i.e. use thickness, width, depth and height to build volume from 2D elements")]
        public bool EvaluateIn2D { get; set; }

        /// <summary>
        /// Number of splits to use in each direction for the evaluation. If zero then precise evaluation is performed
        /// </summary>
        [System.ComponentModel.Description("Number of splits to use in each direction for the evaluation. If zero then precise evaluation is performed")]
        public int NumSplits { get; set; }

        /// <summary>
        /// Everything is written as attributes of a single EvaluationItem element, with grade names
        /// as child elements. LoadXml reads the same attribute names, including the lower-case
        /// "numSplits".
        /// </summary>
        public void SaveXml(System.Xml.XmlWriter xw)
        {
            xw.WriteStartElement("EvaluationItem");
            xw.WriteAttributeString("Name", Name);
            xw.WriteAttributeString("Description", Description);
            // Only the evaluator's name is stored. The evaluator object itself is rebuilt later by
            // GenerateProcessor.
            xw.WriteAttributeString("Evaluator", Evaluator?.Name ?? string.Empty);
            // Doubles go through NumberFormatter so the text can be read back by
            // XmlHelper.AttributeDouble.
            xw.WriteAttributeString("DefaultDensity", NumberFormatter.ToString(DefaultDensity));
            xw.WriteAttributeString("ThicknessToUse", NumberFormatter.ToString(ThicknessToUse));
            xw.WriteAttributeString("WidthToUse", NumberFormatter.ToString(WidthToUse));
            xw.WriteAttributeString("DepthToUse", NumberFormatter.ToString(DepthToUse));
            xw.WriteAttributeString("HeightToUse", NumberFormatter.ToString(HeightToUse));
            xw.WriteAttributeString("CWToUse", NumberFormatter.ToString(CWToUse));
            xw.WriteAttributeString("BlockModelFileName", BlockModelFileName ?? string.Empty);
            xw.WriteAttributeString("DensityColumn", DensityColumn ?? string.Empty);
            xw.WriteAttributeString("ThicknessColumn", ThicknessColumn ?? string.Empty);
            xw.WriteAttributeString("WidthColumn", WidthColumn ?? string.Empty);
            xw.WriteAttributeString("DepthColumn", DepthColumn ?? string.Empty);
            xw.WriteAttributeString("HeightColumn", HeightColumn ?? string.Empty);
            xw.WriteAttributeString("CWColumn", CWColumn ?? string.Empty);
            xw.WriteAttributeString("BlockLayer", BlockLayer ?? string.Empty);
            xw.WriteAttributeString("EvaluateIn2D", EvaluateIn2D.ToString());
            xw.WriteAttributeString("numSplits", NumSplits.ToString());
            // The GradeNames element is always written, even when empty. On reload, a null list
            // therefore comes back as an empty array.
            xw.WriteStartElement("GradeNames");
            if (GradeNames != null)
            {
                foreach (var name in GradeNames)
                {
                    xw.WriteElementString("GradeName", name);
                }
            }
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        public void LoadXml(System.Xml.XmlNode node)
        {
            Name = XmlHelper.Attribute(node, "Name", null);
            Description = XmlHelper.Attribute(node, "Description", null);
            // A missing DefaultDensity attribute falls back to 2.6, while the other numeric
            // defaults fall back to 0.
            DefaultDensity = XmlHelper.AttributeDouble(node, "DefaultDensity", 2.6);
            ThicknessToUse = XmlHelper.AttributeDouble(node, "ThicknessToUse", 0);
            WidthToUse = XmlHelper.AttributeDouble(node, "WidthToUse", 0);
            DepthToUse = XmlHelper.AttributeDouble(node, "DepthToUse", 0);
            HeightToUse = XmlHelper.AttributeDouble(node, "HeightToUse", 0);
            CWToUse = XmlHelper.AttributeDouble(node, "CWToUse", 0);
            BlockModelFileName = XmlHelper.Attribute(node, "BlockModelFileName", null);
            DensityColumn = XmlHelper.Attribute(node, "DensityColumn", null);
            ThicknessColumn = XmlHelper.Attribute(node, "ThicknessColumn", null);
            WidthColumn = XmlHelper.Attribute(node, "WidthColumn", null);
            DepthColumn = XmlHelper.Attribute(node, "DepthColumn", null);
            HeightColumn = XmlHelper.Attribute(node, "HeightColumn", null);
            CWColumn = XmlHelper.Attribute(node, "CWColumn", null);
            BlockLayer = XmlHelper.Attribute(node, "BlockLayer", null);
            EvaluateIn2D = XmlHelper.AttributeBool(node, "EvaluateIn2D", false);
            NumSplits = XmlHelper.AttributeInt(node, "numSplits", 0);
            var eln = node.SelectSingleNode("GradeNames");
            if (eln != null)
            {
                List<string> l = new List<string>();
                // Only child elements named GradeName are kept. Any other child nodes are skipped.
                foreach (var n in eln.ChildNodes)
                    if ((n as System.Xml.XmlNode).Name == "GradeName")
                        l.Add((n as System.Xml.XmlNode).InnerText);
                GradeNames = l.ToArray();
            }
            // A loaded item has no evaluator until GenerateProcessor is called.
            Evaluator = null;
        }

        /// <summary>
        /// List of supported evaluator types
        /// </summary>
        /// <returns></returns>
        public static string[] GetSupportedEvaluators()
        {
            return new string[]
            {
                "DataTable point Evaluator",
                "Datamine Block Model Evaluator",
                "Grid Point evaluator"
            };
        }

        /// <summary>
        /// Generate the processor, internal or external functions are called depending on the item type
        /// </summary>
        public void GenerateProcessor(Func<string, object> dataPicker)
        {
            DataTable dt;
            int i;
            // The switch on Name must match the strings returned by GetSupportedEvaluators
            // exactly, including case.
            switch (Name)
            {
                case "DataTable point Evaluator":
                    // dataPicker takes a layer name and returns its data. For this branch it must
                    // return a DataTable, otherwise this throws.
                    dt = dataPicker(BlockLayer) as DataTable;
                    if (dt == null)
                        throw new SpatialVUException("Layer to evaluate with is not of correct type");
                    break;
                case "Datamine Block Model Evaluator":
                    // Any failure building the block model evaluator clears Evaluator and is
                    // passed on to the caller.
                    try
                    {
                        Evaluator = new DatamineBlockModelEvaluator(BlockModelFileName, DensityColumn, CWColumn, GradeNames);
                        (Evaluator as DatamineBlockModelEvaluator).XSplits = NumSplits;
                        (Evaluator as DatamineBlockModelEvaluator).YSplits = NumSplits;
                        (Evaluator as DatamineBlockModelEvaluator).ZSplits = NumSplits;
                    }
                    catch
                    {
                        Evaluator = null;
                        throw;
                    }
                    return;
                case "Grid Point evaluator":
                    // If the picked layer is not a GridZ, a null grid is passed on without any
                    // check here.
                    Evaluator = new GridZ.PointEvaluator(dataPicker(BlockLayer) as GridZ, DensityColumn, ThicknessColumn, GradeNames);
                    return;
                default:
                    // Evaluator is cleared before throwing, so a stale evaluator from an earlier
                    // Name does not survive.
                    Evaluator = null;
                    throw new NotSupportedException("Evaluator '" + Name + "' is not supported.");
            }

            int NX, NY, NZ;
            double XINC, YINC, ZINC;
            SPoint3D XOrigin;
            // The grid size and origin come from the first row only. An empty table throws when
            // Rows[0] is read.
            NX = Convert.ToInt32(dt.Rows[0]["NX"]);
            NY = Convert.ToInt32(dt.Rows[0]["NY"]);
            NZ = Convert.ToInt32(dt.Rows[0]["NZ"]);
            XOrigin = new SPoint3D(Convert.ToDouble(dt.Rows[0]["XMORIG"]), Convert.ToDouble(dt.Rows[0]["YMORIG"]), Convert.ToDouble(dt.Rows[0]["ZMORIG"]));
            XINC = 0;
            YINC = 0;
            ZINC = 0;
            // Only the first 10000 rows are scanned. The largest block increment seen there
            // becomes the cell size on each axis.
            int lim = Math.Min(10000, dt.Rows.Count);
            for (i = 0; i < lim; i++)
            { // first 10k rows
                XINC = Math.Max(XINC, Convert.ToDouble(dt.Rows[i]["XINC"]));
                YINC = Math.Max(YINC, Convert.ToDouble(dt.Rows[i]["YINC"]));
                ZINC = Math.Max(ZINC, Convert.ToDouble(dt.Rows[i]["ZINC"]));
            }

            // The axes are treated as aligned with X, Y and Z, each with one increment vector.
            // NumSplits is then applied to all three directions.
            Evaluator = new DataTableBlockEvaluator(dt, XOrigin, new SPoint3D(XINC, 0, 0), new SPoint3D(0, YINC, 0), new SPoint3D(0, 0, ZINC), NX, NY, NZ, DensityColumn, CWColumn, GradeNames);
            (Evaluator as DataTableBlockEvaluator).XSplits = NumSplits;
            (Evaluator as DataTableBlockEvaluator).YSplits = NumSplits;
            (Evaluator as DataTableBlockEvaluator).ZSplits = NumSplits;

        }
    }
}
