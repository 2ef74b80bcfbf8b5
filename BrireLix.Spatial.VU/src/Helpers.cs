/*
 * Converts colours between text and System.Drawing.Color, parses positioning-priority names, and
 * rewrites stored assembly and class names so older layer-loader references still load. InnerColor
 * and AttributeColor pull text out of an XML node and hand it to ColorFromString, falling back to
 * the caller's default when nothing is found. ColorToString produces a form that ColorFromString
 * reads back: a known colour's name, or an A,R,G,B list that takes the four-part branch. The
 * methods keep no shared state.
 */
using System;
using System.Text;
using System.Xml;
using System.Drawing;
using System.Reflection;

namespace BrireLix.Spatial.VU
{
    /// <summary>
    /// A collection of helper functions.  This class contains functions that serve as stubs so that the rest of the code does
    /// not refer directly to methods that might not exist in a given environment (e.g. a server implementation with no WPF).
    /// </summary>
    public static class Helpers
    {
        #region Colour
        /// <summary>
        /// Gives deflt only when the query matches no node; a matching node's text must parse in
        /// ColorFromString, which throws SpatialVUException for numeric text it cannot read.
        /// </summary>
        public static Color InnerColor(XmlNode node, string query, Color deflt)
        {
            var colorNode = node.SelectSingleNode(query);
            return colorNode == null ? deflt : ColorFromString(colorNode.InnerText);
        }

        public static Color AttributeColor(System.Xml.XmlNode node, string attributeName, Color deflt)
        {
            // A null node counts as a missing attribute; passing null as the attribute fallback
            // lets an absent attribute be told apart and replaced by deflt.
            if (node == null) return deflt;
            string col = XmlHelper.Attribute(node, attributeName, null);
            return col == null ? deflt : ColorFromString(col);
        }
        /// <summary>
        /// Returns a System.Drawing.Color value as
        /// defined in the .NET Framework, given a
        /// string representation.
        /// </summary>
        public static Color ColorFromString(string str)
        {
            // Strips the "Color [(Argb, ...)]" and "(System, ...)" wrappers left by
            // Color.ToString, keeping the text inside them. "Color [" itself is removed too.
            str = str.Replace("Color [", string.Empty);
            str = str.Replace("(Argb, ", string.Empty);
            str = str.Replace("(System, ", string.Empty);
            str = str.Replace(")", string.Empty);
            str = str.Replace("]", string.Empty);
            if (str == string.Empty) return Color.Black; //a BG colour is not really necessary and is sometimes set to empty string
            Color ret;

            try
            {
                // A leading digit or minus sign means either a packed ARGB int or a comma list.
                // Any other text is treated as a colour name.
                if (char.IsDigit(str[0]) || str[0] == '-')
                {
                    if (str.IndexOf(',') == -1)
                    {
                        int val;
                        uint uval;
                        // With no comma the text is one packed ARGB value. uint is tried first so
                        // values above int.MaxValue still parse: "4278190335" becomes -16776961
                        // bit for bit, which Color.FromArgb reads as opaque blue, while
                        // "-16776961" fails uint and is taken by int.TryParse.
                        if (uint.TryParse(str, out uval))
                            val = unchecked((int)uval);
                        else if (!int.TryParse(str, out val))
                            throw new SpatialVUException("Invalid color");
                        ret = Color.FromArgb(val);
                    }
                    else
                    {
                        // Four parts are read as A,R,G,B and three as R,G,B with alpha 255, so
                        // "255,0,128,0" is opaque green. int.TryParse allows spaces around each
                        // part, so "0, 128, 0" works too; any other part count throws.
                        string[] parts = str.Split(',');
                        if (parts.GetLength(0) == 4)
                        {
                            int a;
                            if (!int.TryParse(parts[0], out a))
                                throw new SpatialVUException("Invalid alpha");
                            int r;
                            if (!int.TryParse(parts[1], out r))
                                throw new SpatialVUException("Invalid red");
                            int g;
                            if (!int.TryParse(parts[2], out g))
                                throw new SpatialVUException("Invalid green");
                            int b;
                            if (!int.TryParse(parts[3], out b))
                                throw new SpatialVUException("Invalid blue");
                            return Color.FromArgb(a, r, g, b);
                        }
                        else if (parts.GetLength(0) == 3)
                        {
                            int r;
                            if (!int.TryParse(parts[0], out r))
                                throw new SpatialVUException("Invalid red");
                            int g;
                            if (!int.TryParse(parts[1], out g))
                                throw new SpatialVUException("Invalid green");
                            int b;
                            if (!int.TryParse(parts[2], out b))
                                throw new SpatialVUException("Invalid blue");
                            return Color.FromArgb(r, g, b);
                        }
                        else throw new SpatialVUException("Unrecognized color format");
                    }
                }
                else
                    ret = Color.FromName(str);
            }
            catch (Exception ex)
            {
                // Every failure is rewrapped here, including the SpatialVUExceptions thrown above
                // and Color.FromArgb's exception for a component outside 0 to 255, so messages
                // read like "Color not recognized: Invalid red".
                throw new SpatialVUException("Color not recognized: " + ex.Message, ex);
            }
            return ret;
        }
        /// <summary>
        /// A colour made with Color.FromArgb(128,255,0,0) is not a known colour and is written as
        /// "128,255,0,0".
        /// </summary>
        public static string ColorToString(Color c)
        {
            return c.IsKnownColor ? c.Name : (c.A.ToString() + "," + c.R.ToString() + "," + c.G.ToString() + "," + c.B.ToString());
        }
        #endregion
        #region Priority
        /// <summary>
        /// Surrounding whitespace is trimmed and each enum name is compared ignoring case, so "
        /// high " gives High; any other text throws.
        /// </summary>
        public static PositioningPriority PlacementPriorityFromString(string str)
        {
            str = str.Trim();
            if (string.Compare(PositioningPriority.None.ToString(), str, true) == 0)
                return PositioningPriority.None;
            if (string.Compare(PositioningPriority.High.ToString(), str, true) == 0)
                return PositioningPriority.High;
            if (string.Compare(PositioningPriority.Medium.ToString(), str, true) == 0)
                return PositioningPriority.Medium;
            if (string.Compare(PositioningPriority.Low.ToString(), str, true) == 0)
                return PositioningPriority.Low;
            throw new SpatialVUException("Invalid placement priority");
        }

        #endregion
        #region Layer loading assembly (backwards compatibility)
        /// <summary>
        /// Removes the first comma-separated part that begins with "Version" after trimming,
        /// ignoring case, and joins the rest back with commas. "Lib, Version=…, Culture=neutral"
        /// splits into "Lib", " Version=…" and " Culture=neutral", and is loaded as "Lib,
        /// Culture=neutral" because the parts keep their leading spaces; a name with no Version
        /// part is rejoined unchanged.
        /// </summary>
        public static Assembly LoadAssemblyAnyVersion(string name)
        {
            string[] nameParts = name.Split(',');
            int iVersion = -1;
            for (int i = 0; i < nameParts.Length; i++)
            {
                if (nameParts[i].Trim().StartsWith("Version", StringComparison.CurrentCultureIgnoreCase))
                {
                    iVersion = i;
                    break;
                }
            }
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < nameParts.Length; i++)
            {
                if (i != iVersion)
                {
                    if (sb.Length > 0) sb.Append(',');
                    sb.Append(nameParts[i]);
                }
            }
            return Assembly.Load(sb.ToString());
        }

        /// <summary>
        /// Replaces every occurrence of the old namespace text, matching case exactly.
        /// </summary>
        public static string ChangeNamespace(string name)
        {
            return name.Replace("SpatialViewUtilities.DGNLayers","BrireLix.Spatial.VU.Presentation");
        }

        /// <summary>
        /// The two loader class names are matched ignoring case and are mapped to the presentation
        /// namespace; every other class is mapped to BrireLix.Spatial.VU. Both out values are
        /// always assigned, and each Replace matches case exactly.
        /// </summary>
        public static void ChangeLayerLoaderNamespace(string className, string assembly, out string newClassName, out string newAssembly)
        {
            if (string.Compare(className, "SpatialViewUtilities.Loaders.ViewLayerLoader", true) == 0
                || string.Compare(className, "SpatialViewUtilities.Loaders.ViewEngine", true) == 0)
            {
                newAssembly = assembly.Replace("SpatialViewUtilities.DGNLayers", "BrireLix.Spatial.VU.Presentation");
                newClassName = className.Replace("SpatialViewUtilities.DGNLayers", "BrireLix.Spatial.VU.Presentation"); 
            }
            else
            {
                newAssembly = assembly.Replace("SpatialViewUtilities.DGNLayers", "BrireLix.Spatial.VU");
                newClassName = className.Replace("SpatialViewUtilities.DGNLayers", "BrireLix.Spatial.VU"); 
            }
        }
        #endregion
    }
}
