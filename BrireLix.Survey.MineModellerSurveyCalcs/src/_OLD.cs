/*
 * TraverseJob keeps an ordered list of traverse legs, a closure point and error tolerances, and
 * adjusts leg positions with a Bowditch-style distribution. Calculate runs each leg's own
 * calculation and then ApplyBowditch. ApplyBowditch clears every leg's DX/DY/DZ, spreads the
 * misclosure of each internal loop (a station name that repeats an earlier one) over that loop's
 * legs, and then spreads what remains between the closure point and the end point along the
 * traverse. ReadXML and WriteXML persist the closure, tolerances and per-leg corrections.
 * XmlHelper supplies the parsing helpers: missing values give a default, and text that will not
 * parse throws.
 */
using System;
using BrireLix.Instruments;
using System.Xml;
using BrireLix.Survey.TemplateManager;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    #region TraverseJob

    public class TraverseJob : SurveyJob
    {

        #region Fields

        /// <summary>
        /// ApplyBowditch, SumLegDistances and FindPrevMatchedLeg use each leg's Index as its
        /// position in this list, so the two must stay in step.
        /// </summary>
        TraverseEntryList legList;
        /// <summary>
        /// SPoint3D is a value type, because SPoint3D? is used. The component setters below
        /// therefore write into this field directly rather than into a copy.
        /// </summary>
        SPoint3D closure;
        /// <summary>
        /// This defaults to true, so ApplyBowditch replaces the closure with the first leg's peg
        /// location unless the job is marked open.
        /// </summary>
        bool closed = true;
        ErrorTolerances tolerances = new ErrorTolerances();
        
        #endregion

        #region Constants

        public const string TemplateName = "Traverse";
        public const string JobTypeName = "Traverse";
        public const string XmlNodeName = "traverseJob";
        public const string XmlLegNodeName = "leg";

        #endregion

        #region Constructors

        public TraverseJob()
        {
            legList = new TraverseEntryList(this);
            Type = JobTypeName;
            Description = JobTypeName;
        }

        #endregion
        
        #region Properties

        [TemplateFiller()]
        public TraverseEntryList Legs
        {
            get
            {
                return legList;
            }
        }

        public SPoint3D Closure
        {
            get
            {
                return closure;
            }
            set
            {
                closure = value;
            }
        }

        /// <summary>
        /// The X, Y and Z accessors write straight into the stored closure field. Assigning through
        /// the Closure property's returned copy would not change it.
        /// </summary>
        public double ClosureX
        {
            get
            {
                return closure.X;
            }
            set
            {
                closure.X = value;
            }
        }

        public double ClosureY
        {
            get
            {
                return closure.Y;
            }
            set
            {
                closure.Y = value;
            }
        }

        public double ClosureZ
        {
            get
            {
                return closure.Z;
            }
            set
            {
                closure.Z = value;
            }
        }

        /// <summary>
        /// This reads the closure's X in survey coordinates, converted from the stored Cartesian X
        /// and Y through Peg.CartesianToSurvey.
        /// </summary>
        public double ClosureSX
        {
            get
            {
                return Peg.CartesianToSurvey.AppliedX(closure.X, closure.Y);
            }
            set
            {
                // The reverse conversion takes X and Y by reference, so setting survey X can
                // change both stored Cartesian components. Both are written back.
                double x = closure.X;
                double y = closure.Y;
                Peg.CartesianToSurvey.ReverseApplyX(value, ref x, ref y);
                closure.X = x;
                closure.Y = y;
            }
        }

        public double ClosureSY
        {
            get
            {
                return Peg.CartesianToSurvey.AppliedY(closure.X, closure.Y);
            }
            set
            {
                double x = closure.X;
                double y = closure.Y;
                Peg.CartesianToSurvey.ReverseApplyY(value, ref x, ref y);
                closure.X = x;
                closure.Y = y;
            }
        }

        public ErrorTolerances Tolerances
        {
            get
            {
                return tolerances;
            }
            set
            {
                tolerances = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Ensures that all legs are within tolerance.
        /// </summary>
        public bool TraverseWithinTolerance()
        {

            // The loop stops at the first leg out of tolerance. An empty traverse counts as within
            // tolerance.
            foreach (TraverseEntry leg in Legs)
            {
                if (!leg.WithinTolerance())
                {
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// Gets the end point of the last leg, or null if there are no legs.
        /// </summary>
        public SPoint3D? EndPoint
        {
            get
            {
                SPoint3D? pt = null;

                if (Legs.Count > 0)
                {
                    TraverseEntry endleg = Legs[Legs.Count - 1];
                    // When the last leg has a second setup, the end of the traverse is where that
                    // setup put the new peg, not the leg's original peg.
                    if ( endleg.SetupJob.SetupToNewSD != null )
                    {
                        //Double set up , use last set up peg
                        pt = endleg.SetupJob.NewPegLocation;
                    }
                    else
                    {
                        pt = endleg.Peg.Location;
                    }


                }

                return pt;
            }
        }

        public SPoint3D? BowditchDelta
        {
            get
            {

                SPoint3D? end = EndPoint;

                // With no legs there is no end point, so no misclosure can be formed and the
                // result is null.
                if ( end == null ) return null;

                // This is the remaining misclosure, measured from the end point to the closure.
                // For example, closure (100,50,0) and end point (99.6,50,0) give (0.4,0,0).
                return closure - end;
            }
        }

        

        /// <summary>
        /// Gets/sets whether the traverse legs form a closed loop.
        /// </summary>
        public bool Closed
        {
            get
            {
                return closed;
            }
            set
            {
                closed = value;
            }
        }

        /// <summary>
        /// Gets the bounds of the leg end points.
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                // The box starts from BoundingBox.Null and grows by each leg's peg location and
                // corrected location. With no legs, BoundingBox.Null is returned.
                BoundingBox bb = BoundingBox.Null;

                foreach ( TraverseEntry leg in Legs )
                {
                    bb.UnionWithSPoint3D(leg.Peg.Location);
                    bb.UnionWithSPoint3D(leg.CorrectedLocation);
                }

                return bb;
            }

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sums the lengths of all non-loop legs between the specified ones, inclusive.
        /// </summary>
        double SumLegDistances(TraverseEntry fromLeg, TraverseEntry toLeg)
        {
            // Returns 0 when both legs are the same, or when toLeg comes before fromLeg.
            double length = 0.0;

            for (int i = fromLeg.Index + 1; i <= toLeg.Index; ++i)
            {
                // Each step adds the previous leg's vector length, but only when the current leg
                // is not flagged as part of a loop. For legs with vectors 10 and 30 and no loops,
                // summing from leg 0 to leg 2 gives 40.
                if (!legList[i].Loop)
                {
                    length += legList[i - 1].Vector.Value.Length();
                }
            }

            return length;
        }

        /// <summary>
        /// Locates the leg whose station matches the 'to' of the specified leg.
        /// </summary>
        TraverseEntry FindPrevMatchedLeg(TraverseEntry leg)
        {
            // The search runs backwards, so the nearest earlier leg with the same station wins.
            // Station names are compared case-insensitively. Null means no loop closes at this
            // leg.
            for (int i = leg.Index - 1; i >= 0; --i)
            {
                TraverseEntry l = legList[i];
                if (String.Compare(l.StationName, leg.StationName, true) == 0) return l;
            }
            return null;
        }

        #endregion

        #region Public Methods
        
        /// <summary>
        /// Runs the Bowditch corrections for all traverse legs.
        /// </summary>
        public void ApplyBowditch()
        {
            // With no legs there is nothing to correct. Returning here also avoids indexing
            // legList[0] below.
            if (legList.Count == 0) return;
            // A closed traverse must return to its first occupation, so the closure is overwritten
            // on every run. Any value read from XML is lost when Closed is true.
            if (Closed)
            {
                // Start at first occupation
                Closure = legList[0].Peg.Location;
            }

            //reset the loop flag and corrections
            for (int i = 0; i < legList.Count; ++i)
            {
                TraverseEntry leg = legList[i];

                // Corrections and loop flags are rebuilt from scratch on each call, so repeated
                // runs do not pile up corrections.
                leg.Loop = false;
                leg.DX = 0;
                leg.DY = 0;
                leg.DZ = 0;
            }

            //correct the loops within the traverse
            for (int i = 0; i < legList.Count; ++i)
            {
                TraverseEntry l0 = legList[i];

                //find loop start ,the previous matched station ,up the line
                TraverseEntry l1 = FindPrevMatchedLeg(l0);
                // A repeated station means the legs from l1+1 to l0 form a loop. Its misclosure is
                // spread over those legs.
                if (l1 != null)
                {
                    // Calculate total delta of loop from first-to-last leg
                    
                    SPoint3D deltaLoop = l1.CorrectedLocation - l0.CorrectedLocation;

                    double totalLength = SumLegDistances(l1, l0);
                    // A loop of zero length would divide by zero. Using 1 instead is harmless
                    // because every partial distance is then also 0, so no correction is applied.
                    if (totalLength == 0.0) totalLength = 1.0;

                    // Update legs and flag those that form loop
                    for (int j = l1.Index + 1; j <= l0.Index; ++j)
                    {
                        TraverseEntry l = legList[j];
                        
                        //travelled distance along the loop to this point
                        double partialDistance = SumLegDistances(l1, l);

                        // This share grows with distance travelled. For loop legs of 10 and 30,
                        // the first point gets 10/40 = 0.25 of the loop delta and the last point
                        // gets all of it.
                        SPoint3D vec = deltaLoop * (partialDistance / totalLength) ;

                        //update totals for each point
                        l.DX += vec.X;
                        l.DY += vec.Y;
                        l.DZ += vec.Z;
                        
                    }

                    //mark all intermediate traverse components as being within a loop
                    for (int j = l1.Index + 1; j <= l0.Index; ++j)
                    {
                        legList[j].Loop = true;
                    }
                }
            }


            //apply closure to build totals
            SPoint3D? dl = BowditchDelta;
            TraverseEntry lEnd = legList[legList.Count - 1];

            if (dl != null)
            {
                SPoint3D deltaLoop = dl.Value;
                // The last leg's loop correction is taken away so that only the part of the
                // misclosure still left is distributed.
                deltaLoop.X -= lEnd.DX;
                deltaLoop.Y -= lEnd.DY;
                deltaLoop.Z -= lEnd.DZ;
                // Loop legs add nothing to this length. Every leg inside a loop therefore gets the
                // same ratio as the leg where the loop starts.
                double totalLength = SumLegDistances(legList[0], lEnd); 
                if (totalLength == 0.00) totalLength = 1.0;

                // Leg 0 is the fixed start and gets no closure correction. For a residual of
                // (0.4,0,0) over a length of 200, a leg at distance 50 gets (0.1,0,0) added.
                for (int i = 1; i < legList.Count; ++i)
                {
                    TraverseEntry leg = Legs[i];
                    double n = SumLegDistances(legList[0], leg) / totalLength;

                    //ratio = station / totaltraverse
                    SPoint3D vec = deltaLoop * n;

                    legList[i].DX += vec.X;
                    legList[i].DY += vec.Y;
                    legList[i].DZ += vec.Z;
                }
            }
        }

        public void Calculate()
        {
            foreach (TraverseEntry leg in legList)
                leg.Calculate();

            // The Bowditch pass runs after every leg's own calculation, so it works on the
            // locations and vectors those calculations leave behind.
            ApplyBowditch();
        }

        public static TraverseJob FromXml(XmlDocument doc)
        {
            // The job is built from the document's root element.
            TraverseJob result = new TraverseJob();
            result.ReadXML(doc.DocumentElement);
            return result;
        }

        #endregion

        #region XML

        public override void ReadXML(XmlNode xn)
        {

            // Missing closure attributes become 0. A closed traverse replaces them anyway on the
            // next ApplyBowditch.
            closure.X = XmlHelper.AttributeDouble(xn, XmlAttributes.CLOSE_X, 0);
            closure.Y = XmlHelper.AttributeDouble(xn, XmlAttributes.CLOSE_Y, 0);
            closure.Z = XmlHelper.AttributeDouble(xn, XmlAttributes.CLOSE_Z, 0);

            TraverseEntry leg;

            // The base job data is read from a child node. When that node is missing, the base
            // fields keep the values the constructor set.
            XmlNode nTechScan = xn.SelectSingleNode(XmlSchema.SURVEY_TECH_SCAN);
            if (nTechScan != null)
            {
                base.ReadXML(nTechScan);
            }


            // The tolerances are read before the legs, so each leg's setup job below gets the
            // tolerances just loaded. When the node is missing, the existing tolerances are kept.
            XmlNode nTolerances = xn.SelectSingleNode(XmlSchema.ERROR_TOLERANCES) ;
            if (nTolerances != null)
            {
                tolerances = new ErrorTolerances();
                tolerances.ReadXml(nTolerances);//store in the traverse job;
            }

            // Any legs already present are dropped, so reading replaces the traverse rather than
            // adding to it.
            legList.Clear();
            XmlNodeList nodes = xn.SelectNodes("leg");

            foreach (XmlNode n in nodes)
            {
                leg = new TraverseEntry(this);

                // The stored corrections DX, DY and DZ are read from the same attributes WriteXML
                // uses for them. ApplyBowditch resets them to 0 before it recalculates.
                leg.DX = XmlHelper.AttributeDouble(n, XmlAttributes.OBS_EASTINGS, 0.0);
                leg.DY = XmlHelper.AttributeDouble(n, XmlAttributes.OBS_DEPTH, 0.0);
                leg.DZ = XmlHelper.AttributeDouble(n, XmlAttributes.OBS_HEIGHT, 0.0);
                leg.Create = XmlHelper.AttributeBool(n, XmlAttributes.BASE_CREATE, false);

                XmlNode nsdSetup = n.SelectSingleNode(DoubleSetupButtonJob.XmlNodeName);
                if (nsdSetup != null)
                {
                    
                    // The second setup is read only when its node is present. Otherwise the leg
                    // keeps the setup job it was constructed with.
                    leg.SetupJob.ReadXML(nsdSetup);
                    
                    leg.SetupJob.Tolerances= tolerances;
                }

                legList.Add(leg);
            }

        }

        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement(SurveyJob.XML_JOB_TRAVERSE);
            // Numbers are written in the current culture. The reader accepts them because
            // TryParseDouble tries the current culture first, then a '.' separator, then a ','
            // separator.
            xw.WriteAttributeString(XmlAttributes.CLOSE_X, closure.X.ToString());
            xw.WriteAttributeString(XmlAttributes.CLOSE_Y, closure.Y.ToString());
            xw.WriteAttributeString(XmlAttributes.CLOSE_Z, closure.Z.ToString());

            // The base job data is written inline inside the traverse element, ahead of the
            // tolerances and the legs.
            base.WriteXML(xw);

            tolerances.WriteXml(xw);

            foreach (TraverseEntry leg in legList)
            {
                // The element name matches the "leg" query in ReadXML.
                xw.WriteStartElement("leg");
                xw.WriteAttributeString(XmlAttributes.OBS_EASTINGS, leg.DX.ToString());

                xw.WriteAttributeString(XmlAttributes.OBS_DEPTH, leg.DY.ToString());
                xw.WriteAttributeString(XmlAttributes.OBS_HEIGHT, leg.DZ.ToString());
                // bool.ToString writes "True" or "False". AttributeBool reads back true only for a
                // case-insensitive "True".
                xw.WriteAttributeString(XmlAttributes.BASE_CREATE, leg.Create.ToString());

                leg.SetupJob.WriteXML(xw);
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
        }


#endregion

        public bool AllWithinTolerance()
        {
            foreach (TraverseEntry entry in legList )
            {
                // Only legs that have an SD and a second setup are checked. Every other leg is
                // skipped, so a traverse without double setups is always within tolerance here.
                if(entry.SD!= null)
                if (entry.SetupJob.SetupToNewSD != null)
                {
                    if (!entry.SetupJob.AllWithinTolerance())
                    {//a single issue disqualifies the whole traverse
                        return false;
                    }
                }

            }
            return true;
        }
    }

    #endregion
    #region public class XmlHelper

    public static class XmlHelper
    {

        #region public string InnerText/InnerDouble/InnerInt/InnerBool

        /// <summary>
        /// Gets Inner text from a node.
        /// </summary>
        /// <param name="node">Node to start from</param>
        /// <param name="query">Query to select innertext from.</param>
        /// <param name="deflt">Default value if node not found, or query yeilds no data.</param>
        public static string InnerText(XmlNode node, string query, string deflt)
        {

            // A missing node gives the default. A node that is present returns its text, even when
            // that text is empty.
            XmlNode n = node.SelectSingleNode(query);

            if (n == null)
                return deflt;

            return n.InnerText;

        }

        public static double InnerDouble(XmlNode node, string query, double deflt)
        {
            XmlNode n = node.SelectSingleNode(query);

            if (n == null)
                return deflt;

            double r;

            // Empty or unparsable inner text throws rather than falling back to the default. This
            // differs from AttributeDouble, which returns the default for empty text.
            if (!TryParseDouble(n.InnerText, out r))
                throw new System.Exception("Could not convert Xml element '" + n.Name);


            return r;

        }

        public static int InnerInt(XmlNode node, string query, int deflt)
        {
            XmlNode n = node.SelectSingleNode(query);

            if (n == null)
                return deflt;

            int r;

            // Integers are parsed with the current culture only, with no fallback separators.
            if (!Int32.TryParse(n.InnerText, out r))
                throw new System.Exception("Could not convert Xml element '" + n.Name);


            return r;

        }

        public static bool InnerBool(XmlNode node, string query, bool deflt)
        {
            XmlNode n = node.SelectSingleNode(query);

            if (n == null)
                return deflt;

            // Any text other than a case-insensitive "True" gives false, including empty text. The
            // default applies only when the node is missing.
            return (String.Compare("True", n.InnerText, true) == 0);


        }

        #endregion



        #region public string Attribute/AttributeDateTime/AttributeInt/AttributeLong/AttributeNullableInt/AttributeDouble/AttributeNullableDouble/AttributeSingle/TryParseFloat/AttributeBool

        /// <summary>
        /// Gets attribute from node, or default if not present.
        /// </summary>
        /// <param name="node">Node to start from</param>
        /// <param name="attributeName">Name of attribute to retrieve.</param>
        /// <param name="deflt">Default value if attribute not found.</param>
        public static string Attribute(XmlNode node, string attributeName, string deflt)
        {

            // A missing attribute returns the default. An attribute that is present returns its
            // value, even when that value is empty.
            XmlAttribute n = node.Attributes[attributeName];

            if (n == null)
                return deflt;

            return n.Value;

        }

        public static DateTime? AttributeDateTime(XmlNode node, string attributeName, DateTime? deflt)
        {
            string val = Attribute(node, attributeName, null);

            if (val == null)
                return deflt;

            DateTime l;

            // Only a missing attribute gives the default. An empty attribute fails to parse and
            // throws.
            if (!DateTime.TryParse(val, out l))
                throw new System.Exception("Could not convert Xml attribute '" + attributeName + "' in element '" + node.Name);

            return l;
        }

        public static int AttributeInt(XmlNode node, string attributeName, int deflt)
        {
            string val = Attribute(node, attributeName, null);

            if (val == null)
                return deflt;

            int l;

            // As with dates, an empty attribute throws here instead of returning the default.
            if (!Int32.TryParse(val, out l))
                throw new System.Exception("Could not convert Xml attribute '" + attributeName + "' in element '" + node.Name);

            return l;
        }

        public static long AttributeLong(XmlNode node, string attributeName, long deflt)
        {
            string val = Attribute(node, attributeName, null);

            if (val == null)
                return deflt;

            long l;

            if (!Int64.TryParse(val, out l))
                throw new System.Exception("Could not convert Xml attribute '" + attributeName + "' in element '" + node.Name);

            return l;
        }

        public static int? AttributeNullableInt(XmlNode node, string attributeName, int? deflt)
        {
            string val = Attribute(node, attributeName, null);

            if (val == null)
                return deflt;

            // Unlike AttributeInt, an empty or whitespace-only value returns the default rather
            // than throwing.
            if (val.Trim() == String.Empty)
                return deflt;

            int l;

            if (!Int32.TryParse(val, out l))
                throw new System.Exception("Could not convert Xml attribute '" + attributeName + "' in element '" + node.Name);

            return l;
        }


        public static bool TryParseFloat(string s, out float result)
        {
            // NumberStyles.Float does not allow thousands separators, so a comma fails under a
            // '.'-decimal culture. The fallbacks below then catch it. For example, "1,5" fails the
            // current-culture and '.' attempts in such a culture and parses as 1.5 with ','.
            if (float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out result))
                return true;

            if (float.TryParse(s, System.Globalization.NumberStyles.Float, new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "." }, out result))
                return true;

            if (float.TryParse(s, System.Globalization.NumberStyles.Float, new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "," }, out result))
                return true;

            return false;
        }

        public static bool TryParseDouble(string str, out double result)
        {

            // The same three-step order as TryParseFloat is used: current culture, then '.', then
            // ','. In a ','-decimal culture, "1.5" fails the first attempt and parses as 1.5 on
            // the second.
            if (double.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out result))
                return true;

            if (double.TryParse(str, System.Globalization.NumberStyles.Float, new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "." }, out result))
                return true;

            if (double.TryParse(str, System.Globalization.NumberStyles.Float, new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "," }, out result))
                return true;

            return false;

        }

        public static double AttributeDouble(XmlNode node, string attributeName, double deflt)
        {
            string val = XmlHelper.Attribute(node, attributeName, null);

            // Both missing and empty attributes give the default. Only non-empty text that fails
            // every separator throws.
            if (string.IsNullOrEmpty(val))
                return deflt;

            double f;

            if (TryParseDouble(val, out f))
                return f;

            throw new Exception("Could not convert Xml attribute '" + attributeName + "' in element '" + node.Name);

        }

        public static double? AttributeNullableDouble(XmlNode node, string attributeName, double? deflt)
        {
            string val = XmlHelper.Attribute(node, attributeName, null);

            // A missing or empty value returns the given default, which may be null. Any other
            // value must parse.
            if (string.IsNullOrEmpty(val))
                return deflt;

            double f;

            if (!TryParseDouble(val, out f))
                throw new System.Exception("Could not convert Xml attribute '" + attributeName + "' in element '" + node.Name);



            return f;
        }

        public static float AttributeSingle(XmlNode node, string attributeName, float deflt)
        {
            string val = XmlHelper.Attribute(node, attributeName, null);

            if (string.IsNullOrEmpty(val))
                return deflt;

            float f;

            // This fuddle is here because floats using commas rather than decimals actually causes an exception in the library.
            if (!XmlHelper.TryParseFloat(val, out f))
                throw new System.Exception("Could not convert Xml attribute '" + attributeName + "' in element '" + node.Name);

            return f;
        }

        public static bool AttributeBool(XmlNode node, string attributeName, bool deflt)
        {
            string s = Attribute(node, attributeName, null);

            // Both missing and empty attributes give the default. Any other value is true only
            // when it equals "True" ignoring case.
            if (string.IsNullOrEmpty(s))
                return deflt;

            return (String.Compare("True", s, true) == 0);
        }
        #endregion
    }
    #endregion
}
