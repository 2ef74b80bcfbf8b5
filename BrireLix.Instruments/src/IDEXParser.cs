/*
 * Parses a Sokkia IDEX text file into a MeasurementSet by walking it once with the StringParser
 * held in m_Parser. Parse calls four section readers in a fixed order (header, settings, data type
 * list, collected data) and throws when any returns false, so the sections must appear in that
 * order. Each section opens with its tag and ends with <RE> followed by the same tag. Only the
 * header time, job stations and observation rows are kept; every other block is stepped over. The
 * header time is stamped on each station, and DMS angle strings become decimal degrees.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace BrireLix.Instruments
{
    public class IDEXParser : IInstrumentDataParser
    {
        /// <summary>
        /// Cursor over the input, replaced on each Parse call and shared by all section readers,
        /// which advance it in turn.
        /// </summary>
        private StringParser m_Parser;
        /// <summary>
        /// Result under construction; only stc adds stations and measurements to it.
        /// </summary>
        private MeasurementSet m_set;
        /// <summary>
        /// Time from the header's TT field, or the time of the call when no TT is found or it fails
        /// to parse; copied to each new station.
        /// </summary>
        private DateTime m_Time = DateTime.Now;
        /// <summary>
        /// Set from the DE version word in the header: true when that word reads EDM in any case.
        /// </summary>
        private bool m_EDM = true;

        public IDEXParser()
        {
        }

        #region IInstrumentDataParser Members

        public string Name
        {
            get { return "Sokkia Idex"; }
        }

        public string Description
        {
            get { return "Sokkia Idex format parser"; }
        }

        public string FileFilter
        {
            get { return "Data Files|*.xml|Data Files|*.idex|Data Files|*.cal"; }
        }

        /// <summary>
        /// Each call replaces the parser, result and time fields, so an instance holds the state of
        /// one file at a time; exceptions from the section readers reach the caller unchanged.
        /// </summary>
        public MeasurementSet Parse(string data, bool fromComms)
        {
            m_Parser = new StringParser(data);
            m_set = new MeasurementSet();
            m_Time = DateTime.Now;

            // A false result means the section's opening tag was not found where the cursor stood.
            if (!idex())
                throw new Exception("File is not Sokkia Idex");

            if (!settings())
                throw new Exception("Error in Settings");

            if (!datatypelist())
                throw new Exception("Error in data type list");

            if (!stc())
                throw new Exception("Error in collected data");

            return m_set;

        }

        /// <summary>
        /// Cuts the text at its last '.', dropping fractional seconds, then parses it exactly as
        /// yyyy-MM-ddTHH:mm:ss in the invariant culture, allowing surrounding whitespace. Example:
        /// a value ending in 08:15:30.25 is parsed as ending in 08:15:30. Text that doesn't match
        /// falls back to the current time instead of throwing.
        /// </summary>
        private DateTime GetTime(string s)
        {
            int p = s.LastIndexOf('.');
            if (p >= 0)
            {
                s = s.Substring(0, p);
            }

            DateTime res;
            if (DateTime.TryParseExact(s, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out res))
            {
                return res;
            }
            return DateTime.Now;
        }

        /// <summary>
        /// Requires the version tag first, then scans header entries until &lt;RE&gt; plus the
        /// version tag closes the header. FO and SU values are skipped as single words. The HE/
        /// block reads the DE version word into m_EDM and throws, with the cursor position, on any
        /// entry it does not recognise; the other block reads TT into m_Time. Reaching the end of
        /// the input without the closing pair still returns true.
        /// </summary>
        private bool idex()
        {
            if (!m_Parser.Pass("<IDEX_File_Version_1_2_1>", true))
                return false;

            while (!m_Parser.EOS)
            {
                if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("<IDEX_File_Version_1_2_1>", true))
                    return true;
                else if (m_Parser.Pass("<FO>", true))
                {
                    m_Parser.PassWord();
                }
                else if (m_Parser.Pass("<SU>", true))
                {
                    m_Parser.PassWord();
                }
                else if (m_Parser.Pass("<HE/>", true))
                {
                    while (!m_Parser.EOS)
                    {
                        if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("<HE/>", true))
                            break;

                        if (m_Parser.Pass("<CC>", true) || m_Parser.Pass("<.<!B>!IDEXParser!.!!>!.<!DH>!v", true))
                        {
                            m_Parser.PassWord();
                        }
                        else if (m_Parser.Pass("<.<DE version=\"", true))
                        {
                            m_EDM = m_Parser.PassWord().ToUpper() == "EDM";
                        }
                        else
                        {
                            throw new Exception("Invalid Idex Format at pos: " + m_Parser.Position.ToString());
                        }
                    }
                }
                else if (m_Parser.Pass("2016-03-20T20:12:10", true))
                {
                    while (!m_Parser.EOS)
                    {
                        if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("2016-03-20T20:12:10", true))
                            break;

                        if (m_Parser.Pass("<TT>", true))
                        {
                            m_Time = GetTime(m_Parser.PassWord());
                        }
                    }
                }

            }

            return true;
        }

        /// <summary>
        /// Steps over the SE block without storing anything. Each AB, AC and AI entry must be
        /// followed by '(' and a label up to ')', and its contents are skipped one ';'-terminated
        /// item at a time until the matching &lt;RE&gt; pair. Any tag other than AB at the top
        /// level of SE throws.
        /// </summary>
        private bool settings()
        {
            if (m_Parser.Pass("<SE>", true) == false)
                return false;

            while (!m_Parser.EOS)
            {
                if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("<SE>", true))
                    return true;
                else if (m_Parser.Pass("<AB>", true))
                {
                    if (m_Parser.Pass("(", true) == false)
                        throw new Exception("Bad AB Logical tag");

                    m_Parser.PassString(')');

                    while (!m_Parser.EOS)
                    {
                        if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("<AB>", true))
                            break;
                        else if (m_Parser.Pass("<AC>", true))
                        {
                            if (m_Parser.Pass("(", true) == false)
                                throw new Exception("Bad AC Logical tag");

                            m_Parser.PassString(')');
                            while (!m_Parser.EOS)
                            {
                                if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("<AC>", true))
                                    break;
                                m_Parser.PassString(';');
                                continue;
                            }
                            continue;
                        }
                        else if (m_Parser.Pass("<AI>", true))
                        {
                            if (m_Parser.Pass("(", true) == false)
                                throw new Exception("Bad AI Logical tag");

                            m_Parser.PassString(')');
                            while (!m_Parser.EOS)
                            {
                                if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("<AI>", true))
                                    break;
                                m_Parser.PassString(';');
                                continue;
                            }
                            continue;
                        }
                        // We should now be at the itemed section of the Settings
                        m_Parser.PassString(';');
                    }

                    continue;

                }
                else
                {
                    throw new Exception("Unhandled Tag in Settings!");
                }
            }
            return true;
        }

        /// <summary>
        /// Skips the DL block the same way: each DT entry needs a parenthesised label, its
        /// ';'-terminated items are passed over, and any other tag throws.
        /// </summary>
        private bool datatypelist()
        {
            if (m_Parser.Pass("<DL>", true) == false)
                return false;

            while (!m_Parser.EOS)
            {
                if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("<DL>", true))
                    return true;
                else if (m_Parser.Pass("<DT>", true))
                {
                    if (m_Parser.Pass("(", true) == false)
                        throw new Exception("Bad DT Logical tag");

                    m_Parser.PassString(')');
                    while (!m_Parser.EOS)
                    {
                        if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("<DT>", true))
                            break;
                        m_Parser.PassString(';');
                        continue;
                    }
                    continue;
                }
                else
                {
                    throw new Exception("Unhandled Tag in Datatype list!");
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the TA block, where the results come from. CH and AD blocks are skipped like the
        /// settings blocks. A JP block starts a new station dated m_Time and fills its key, name
        /// and instrument height. An OV block appends one measurement per ';'-terminated row to the
        /// newest station. Any other tag throws.
        /// </summary>
        private bool stc()
        {
            if (m_Parser.Pass("<TA>", true) == false)
                return false;
            while (!m_Parser.EOS)
            {
                if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("<TA>", true))
                    return true;
                else if (m_Parser.Pass("<CH>", true))
                {
                    if (m_Parser.Pass("(", true) == false)
                        throw new Exception("Bad CH Logical tag");

                    m_Parser.PassString(')');
                    while (!m_Parser.EOS)
                    {
                        if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("<CH>", true))
                            break;
                        m_Parser.PassString(';');
                        continue;
                    }
                    continue;
                }
                else if (m_Parser.Pass("<AD>", true))
                {
                    if (m_Parser.Pass("(", true) == false)
                        throw new Exception("Bad AD Logical tag");

                    m_Parser.PassString(')');
                    while (!m_Parser.EOS)
                    {
                        if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("<AD>", true))
                            break;
                        m_Parser.PassString(';');
                        continue;
                    }
                    continue;
                }

                else if (m_Parser.Pass("<JP>", true))
                {
                    // The station is added as soon as JP is seen, so the OV blocks that follow
                    // attach to it through Last.
                    StationMeasurements z = new StationMeasurements();
                    z.Date = m_Time;
                    m_set.Add(z);

                    while (!m_Parser.EOS)
                    {
                        if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("<JP>", true))
                            break;

                        if (m_Parser.Pass("<AU>", true))
                        {
                            z.Key = m_Parser.PassWord();
                        }
                        else if (m_Parser.Pass("<SN>", true))
                        {
                            z.StationName = m_Parser.PassWord();
                        }
                        else if (m_Parser.Pass("<HI>", true))
                        {
                            // A HI value that is not a number aborts the whole parse instead of
                            // leaving the height unset.
                            double val = 0;
                            if (m_Parser.PassDouble(ref val))
                                z.InstrumentHeight = val;
                            else
                                throw new Exception("Bad HI Logical tag");
                        }
                        else
                        {
                            // Fields that are not recognised are skipped up to and past their ';'.
                            m_Parser.PassString(';');
                        }
                        continue;
                    }
                    continue;
                }
                else if (m_Parser.Pass("<OV>", true))
                {
                    //ovservation values

                    if (m_Parser.Pass("(", true) == false)
                        throw new Exception("Bad OV Logical tag");

                    m_Parser.PassString(')');

                    // If no JP block came first, Last creates an unnamed station to hold these
                    // rows.
                    StationMeasurements st = Last(m_set);

                    while (!m_Parser.EOS)
                    {
                        if (m_Parser.Pass("<RE>", true) && m_Parser.Pass("<OV>", true))
                            break;

                        // Each row is read as comma-separated fields in a fixed order: point code,
                        // point name, a numeric field that is passed over, horizontal angle,
                        // vertical angle, slope distance, reflector height, one word, PPM and two
                        // more words, then ';'.
                        Measurement m = new Measurement();
                        st.MeasureMents.Add(m);

                        m.PointCode = m_Parser.PassWord();
                        m_Parser.Pass(",", true);
                        m.PointName = m_Parser.PassWord();

                        m_Parser.Pass(",", true);
                        m_Parser.PassNumString();

                        m_Parser.Pass(",", true);
                        // Angles in D.MMSS form become decimal degrees; an unreadable angle is
                        // stored as null.
                        m.HA = DoubleTryParseDMS(m_Parser.PassWord());

                        m_Parser.Pass(",", true);
                        m.VA = DoubleTryParseDMS(m_Parser.PassWord());

                        m_Parser.Pass(",", true);
                        m.SD = TryParseDouble(m_Parser.PassWord());

                        m_Parser.Pass(",", true);
                        // A missing or unreadable reflector height becomes 0 rather than null.
                        double? rod = TryParseDouble(m_Parser.PassWord());
                        if (!rod.HasValue)
                            m.ReflectorHeight = 0;
                        else
                            m.ReflectorHeight = rod.Value;

                        m_Parser.Pass(",", true);
                        string s = m_Parser.PassWord();

                        m_Parser.Pass(",", true);

                        // PPM belongs to the station, so each row overwrites it and the last row's
                        // value remains; an unreadable value sets it to null.
                        st.PPM = TryParseDouble(m_Parser.PassWord());

                        m_Parser.Pass(",", true);
                        m_Parser.PassWord();
                        m_Parser.Pass(",", true);
                        m_Parser.PassWord();
                        m_Parser.Pass(";", true);
                        continue;
                    }


                    continue;
                }

                else
                {
                    throw new Exception("Unhandled Tag in Datatype list!");
                }

            }

            return true;
        }

        /// <summary>
        /// Returns null instead of throwing; parsing uses the invariant culture.
        /// </summary>
        private double? TryParseDouble(string s)
        {
            double d;
            // Float allows a sign, a decimal point, an exponent and surrounding whitespace, and
            // AllowThousands accepts comma group separators, so 1,234.5 parses as 1234.5.
            if (!double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d))
                return null;
            return d;
        }

        /// <summary>
        /// Reads degrees before the '.', then two digits of minutes, then the rest as seconds, with
        /// any digits after the fourth read as decimals. Example: 123.4530 gives 123 + 45/60 +
        /// 30/3600 = 123.758333; 123.45305 gives seconds 305 / 10 = 30.5. For negative degrees the
        /// minutes and seconds are subtracted, so -12.3000 gives -12.5. Text without a '.' is
        /// parsed as a plain number, and unreadable degrees give null.
        /// </summary>
        private double? DoubleTryParseDMS(string s)
        {
            double hold = 0;
            double minutes;
            double seconds;
            int i = s.IndexOf('.');
            if (i >= 0)
            {
                // These TryParse calls use the current culture, unlike TryParseDouble; minutes or
                // seconds that fail to parse count as 0.
                if (!double.TryParse(s.Substring(0, i), out hold))
                    return null;

                string minuteseconds = s.Substring(i + 1);
                minutes = 0;
                seconds = 0;

                if (minuteseconds.Length > 1)
                    double.TryParse(minuteseconds.Substring(0, 2), out minutes);
                if (minuteseconds.Length > 2)
                {
                    double.TryParse(minuteseconds.Substring(2), out seconds);
                    if (minuteseconds.Length > 4)
                        seconds /= Math.Pow(10, minuteseconds.Length - 4);
                }

                if (hold >= 0)
                    hold = hold + (minutes / 60) + (seconds / 3600);
                else
                    hold = hold - (minutes / 60) - (seconds / 3600);
            }
            else
            {
                if (!double.TryParse(s, out hold))
                    return null;
            }
            return hold;
        }

        /// <summary>
        /// Import only: Format always throws.
        /// </summary>
        public string Format(MeasurementSet set)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region IInstrumentDataParser Members


        public string Parameters
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// if the parser needs to get additional info in order to parse the file, 
        /// return a control here for asking the question.
        /// </summary>
        /// <returns></returns>
        public Control GetConfigUI()
        {
            return null;
        }

        /// <summary>
        /// Nothing to save, since no configuration control is offered.
        /// </summary>
        public void SaveConfigUI(object configUI)
        {
        }

        /// <summary>
        /// Give the UI control a chance to parse the sample data
        /// </summary>
        /// <param name="configUI"></param>
        /// <param name="data"></param>
        public void SetConfigUISampleData(object configUI, string data)
        {
        }

        #endregion

        /// <summary>
        /// Returns the newest station, adding an empty one first when the set is empty, so
        /// observation rows read before any JP block still have a station.
        /// </summary>
        private static StationMeasurements Last(MeasurementSet s)
        {
            if (s.Count == 0)
                s.Add(new StationMeasurements());

            return s[s.Count - 1];
        }

        private static Measurement LastM(MeasurementSet s)
        {
            if (s.Count == 0)
                s.Add(new StationMeasurements());

            StationMeasurements s1 = s[s.Count - 1];

            if (s1.MeasureMents.Count == 0)
                s1.MeasureMents.Add(new Measurement());

            return s1.MeasureMents[s1.MeasureMents.Count - 1];

        }
    }
}
