/*
 * Reads text from a Sokkia-style GSI data file into a MeasurementSet of stations, each holding a
 * list of measurements. Parse cleans each line, cuts it into fixed-width records of 16 or 24
 * characters with GetRecords, and dispatches each record on its two-character word index. Records
 * act on the newest station and measurement, which Last and LastM create on demand, so the order
 * of records in the file decides where each value lands. Dist and Angle turn raw digits into
 * metres and degrees from the unit character at offset 5, and NumberOnly extracts names and codes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.Instruments
{
    /// <summary>
    /// Implements IInstrumentDataParser for import only: Format throws, and the parameter and
    /// configuration members do nothing.
    /// </summary>
    public class GSIParser : IInstrumentDataParser
    {
        public GSIParser()
        {
        }

        #region IInstrumentDataParser Members

        public string Name
        {
            get { return "Sokkia GSI"; }
        }

        public string Description
        {
            get { return "Sokkia-style GSI parser."; }
        }

        public string FileFilter
        {
            get { return "Data Files|*.gsi"; }
        }

        /// <summary>
        /// Cuts s into consecutive pieces of recordsize characters and trims each one; the final
        /// piece is shorter when the length is not a multiple. Example: a 40-character line with
        /// recordsize 16 gives pieces of 16, 16 and 8 characters. An empty string gives an empty
        /// array.
        /// </summary>
        private string[] GetRecords(string s, int recordsize)
        {
            List<string> result = new List<string>();
            for (int c = 0; c < s.Length; c += recordsize)
            {
                int el = Math.Min(recordsize, s.Length - c);
                string item = s.Substring(c, el);
                result.Add(item.Trim());

            }
            return result.ToArray();
        }

        public MeasurementSet Parse(string data, bool fromComms)
        {
            MeasurementSet set = new MeasurementSet();
            // Every ESC followed by '%' is removed before splitting, so that prefix never reaches
            // record parsing or shifts the fixed positions.
            data = data.Replace("\x1b%", string.Empty);
            // Splits on CRLF, CR or LF alike; an empty line produces no records because GetRecords
            // returns nothing for it.
            foreach (string line0 in data.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None))
            {
                string line = line0;
                // A leading '*' and a trailing '?' are stripped first, so neither is counted in
                // the fixed-width cut below.
                if (line0.Length > 0 && line0[0] == '*')
                    line = line0.Substring(1);

                if (line.EndsWith("?"))
                    line = line.Substring(0, line.Length - 1);

                string[] records;
                // The record width is chosen per line: when the 16th character is a space the line
                // is read as 16-character records, otherwise as 24-character ones. A line of 16
                // characters or fewer always uses 24, which gives it one trimmed record.
                if (line.Length > 16 && line[15] == ' ')
                    records = GetRecords(line, 16);
                else
                    records = GetRecords(line, 24);

                foreach (string r in records)
                {
                    // Records shorter than 8 characters are skipped, because the handlers read
                    // from offsets 5 to 7 onward or from the last eight characters.
                    if (r.Length >= 8)
                    {
                        // The first two characters are the word index that selects a handler
                        // below; indices with no case are ignored.
                        string id = r.Substring(0, 2);

                        switch (id)
                        {


                            // D2 names the station when the current station has no name yet;
                            // otherwise it names a point, filling the last measurement if it is
                            // unnamed or appending a new measurement if it is already named. A
                            // name of only zeros is empty after NumberOnly and becomes <unknown>
                            // for stations.
                            case "D2":
                                {
                                    StationMeasurements st = Last(set);
                                    if (st.StationName == string.Empty)
                                    {
                                        st.StationName = NumberOnly(r);
                                        if (st.StationName == string.Empty)
                                            st.StationName = "<unknown>";
                                    }
                                    else
                                    {
                                        Measurement m = LastM(set);
                                        if (m.PointName != string.Empty)
                                        {
                                            m = new Measurement();
                                            st.MeasureMents.Add(m);
                                        }
                                        m.PointName = NumberOnly(r);
                                    }
                                }
                                break;
                            // F2 always starts a new station, so every measurement record that
                            // follows attaches to it until the next station starts.
                            case "F2":
                                {
                                    StationMeasurements st = new StationMeasurements();
                                    set.Add(st);
                                    st.StationName = NumberOnly(r);
                                    if (st.StationName == string.Empty)
                                        st.StationName = "<unknown>";
                                }
                                break;
                            // 12 takes the date from the last eight characters: day at l-8, month
                            // at l-6 and a four-digit year at l-4, keeping the current time of
                            // day. Non-digits make int.Parse throw and out-of-range fields make
                            // the DateTime constructor throw, which aborts the whole Parse.
                            case "12":
                                {
                                    StationMeasurements st = Last(set);
                                    int l = r.Length;
                                    st.Date = new DateTime(int.Parse(r.Substring(l - 4)), int.Parse(r.Substring(l - 6, 2)), int.Parse(r.Substring(l - 8, 2)), st.Date.Hour, st.Date.Minute, st.Date.Second);
                                }
                                break;
                            // 11 replaces only the seconds, parsed from the last eight characters,
                            // keeping the rest of the date.
                            case "11":
                                {
                                    StationMeasurements st = Last(set);
                                    int l = r.Length;
                                    st.Date = new DateTime(st.Date.Year, st.Date.Month, st.Date.Day, st.Date.Hour, st.Date.Minute, int.Parse(r.Substring(l - 8)));
                                }
                                break;
                            // 13 reads month, day, hour and minute as four two-digit fields from
                            // the last eight characters, keeping the year and seconds.
                            case "13":
                                {
                                    StationMeasurements st = Last(set);
                                    int l = r.Length;
                                    st.Date = new DateTime(st.Date.Year, int.Parse(r.Substring(l - 8, 2)), int.Parse(r.Substring(l - 6, 2)), int.Parse(r.Substring(l - 4, 2)), int.Parse(r.Substring(l - 2, 2)), st.Date.Second);
                                }
                                break;
                            // Angle and distance records are dropped while the current station has
                            // no measurement, so these values never create a measurement on their
                            // own.
                            case "21":
                                {
                                    if (Last(set).MeasureMents.Count == 0)
                                        break;
                                    LastM(set).HA = Angle(r);
                                }
                                break;
                            case "22":
                                {
                                    if (Last(set).MeasureMents.Count == 0)
                                        break;
                                    LastM(set).VA = Angle(r);
                                }
                                break;
                            case "31":
                                {
                                    if (Last(set).MeasureMents.Count == 0)
                                        break;
                                    LastM(set).SD = Dist(r);
                                }
                                break;
                            case "32":
                                {
                                    if (Last(set).MeasureMents.Count == 0)
                                        break;
                                    LastM(set).HD = Dist(r);
                                }
                                break;
                            case "33":
                                {
                                    if (Last(set).MeasureMents.Count == 0)
                                        break;
                                    LastM(set).VD = Dist(r);
                                }
                                break;
                            // 41 holds a point code. The codes *09 and *10 start a new station
                            // that carries the code, and continue moves straight to the next
                            // record. Any other code goes on the last measurement, or on a new one
                            // if that measurement already has a code, so a second 41 record begins
                            // the next point.
                            case "41":
                                {
                                    string pointcode = NumberOnly(r);

                                    if (pointcode == "*09" || pointcode == "*10")
                                    {
                                        StationMeasurements m1 = new StationMeasurements();
                                        m1.StationCode = pointcode;
                                        set.Add(m1);
                                        continue;
                                    }

                                    Measurement m = LastM(set);
                                    if (m.PointCode != string.Empty)
                                    {
                                        m = new Measurement();
                                        Last(set).MeasureMents.Add(m);
                                    }

                                    m.PointCode = pointcode;
                                }
                                break;
                            case "61":
                                { //Prism Offset
                                    Last(set).PPM = double.Parse(r.Substring(7, 5));
                                    Last(set).PrismConstant = double.Parse(r.Substring(7, 5));
                                }
                                break;
                            // AA carries part of a date or time chosen by its third character: 0
                            // sets hour, minute and second from the last six characters, 1 sets
                            // month and day from two two-digit fields, and 2 sets a four-digit
                            // year. Other characters leave the date unchanged.
                            case "AA":
                                { //Instrument Date
                                    StationMeasurements st = Last(set);
                                    int l = r.Length;
                                    if (r[2] == '0')
                                    {
                                        st.Date = new DateTime(st.Date.Year,
                                            st.Date.Month,
                                            st.Date.Day,
                                            int.Parse(r.Substring(l - 6, 2)),
                                            int.Parse(r.Substring(l - 4, 2)),
                                            int.Parse(r.Substring(l - 2, 2)));
                                    }
                                    else if (r[2] == '1')
                                    {
                                        st.Date = new DateTime(st.Date.Year,
                                            int.Parse(r.Substring(l - 6, 2)),
                                            int.Parse(r.Substring(l - 4, 2)));
                                    }
                                    else if (r[2] == '2')
                                    {
                                        st.Date = new DateTime(int.Parse(r.Substring(l - 4, 4)),
                                            st.Date.Month,
                                            st.Date.Day);
                                    }

                                }
                                break;
                            // The value after offset 6 is stored as read, with no unit scaling
                            // from Dist; double.Parse uses the current culture.
                            case "84":
                                {
                                    //Window Offset
                                    Last(set).PrismConstant = double.Parse(r.Substring(6));
                                }
                                break;
                            // Like 84, the text from offset 6 is parsed directly, here into PPM.
                            case "96":
                                { //Temperature
                                    Last(set).PPM = double.Parse(r.Substring(6));
                                }
                                break;
                            // 52 assigns a point code the same way 41 does for ordinary codes,
                            // without the station-starting special cases.
                            case "52":
                                {
                                    string pointcode = NumberOnly(r);
                                    Measurement m = LastM(set);
                                    if (m.PointCode != string.Empty)
                                    {
                                        m = new Measurement();
                                        Last(set).MeasureMents.Add(m);
                                    }

                                    m.PointCode = pointcode;
                                }
                                break;
                            // 81, 82 and 83 give the X, Y and Z coordinates in metres through
                            // Dist, again only on an existing measurement.
                            case "81":
                                { //easting
                                    if (Last(set).MeasureMents.Count == 0)
                                        break;
                                    LastM(set).X = Dist(r);
                                }
                                break;
                            case "82":
                                {
                                    if (Last(set).MeasureMents.Count == 0)
                                        break;
                                    LastM(set).Y = Dist(r);
                                }
                                break;
                            case "83":
                                {
                                    if (Last(set).MeasureMents.Count == 0)
                                        break;
                                    LastM(set).Z = Dist(r);
                                }
                                break;
                            // Once the station has measurements this is the reflector height of
                            // the last one; before the first measurement the value is stored
                            // negated as the station's InstrumentHeight.
                            case "87":
                                { //Prism Height
                                    StationMeasurements st = Last(set);
                                    if (st.MeasureMents.Count != 0)
                                        LastM(set).ReflectorHeight = Dist(r);
                                    else
                                        st.InstrumentHeight = -Dist(r);

                                }
                                break;
                            // A zero height is ignored, so it never overwrites a value set
                            // earlier, for example by an 87 record.
                            case "58": // Instrument Height
                                {
                                    StationMeasurements st = Last(set);
                                    if (Dist(r) == 0)
                                        break;

                                    st.InstrumentHeight = Dist(r);
                                }
                                break;
                            // The text after offset 7, without leading zeros, becomes the surveyor
                            // of the current station.
                            case "71": //Written By/Surveyor
                                {
                                    StationMeasurements st = Last(set);
                                    st.Surveyor = NumberOnly(r);
                                }
                                break;

                        }
                    }

                }
            }

            // Stations come out in file order; records seen before any F2 or D2 go to an unnamed
            // station created by Last.
            return set;
        }
        /// <summary>
        /// Returns the newest station, adding an empty one first when the set is empty, so handlers
        /// can act on records that arrive before any station record.
        /// </summary>
        private StationMeasurements Last(MeasurementSet s)
        {
            if (s.Count == 0)
                s.Add(new StationMeasurements());

            return s[s.Count - 1];
        }

        /// <summary>
        /// Returns the newest measurement of the newest station, adding the station and a blank
        /// measurement as needed, so a handler always has a target to write to.
        /// </summary>
        private Measurement LastM(MeasurementSet s)
        {
            if (s.Count == 0)
                s.Add(new StationMeasurements());

            StationMeasurements s1 = s[s.Count - 1];

            if (s1.MeasureMents.Count == 0)
                s1.MeasureMents.Add(new Measurement());

            return s1.MeasureMents[s1.MeasureMents.Count - 1];

        }

        /// <summary>
        /// Takes everything from offset 7, strips leading zeros, then surrounding whitespace.
        /// Example: a tail of 00000123 gives 123, while an all-zero tail gives an empty string.
        /// </summary>
        private string NumberOnly(string s)
        {
            return s.Substring(7).TrimStart('0').Trim();
        }
        /// <summary>
        /// Parses the signed digits from offset 6 and scales them to metres by the unit character
        /// at offset 5. Examples: unit 0 with 0012345 gives 12.345; unit 1 with 1000 gives 1 foot,
        /// which is 1 * 12 * 2.54 / 100 = 0.3048 m. An unknown unit character returns the raw
        /// number unscaled.
        /// </summary>
        private double Dist(string s)
        {
            double value = double.Parse(s.Substring(6));

            switch (s[5])
            {
                case '0': //metric int
                    value /= 1000;
                    break;
                case '1': //feet int
                    value = value / 1000 * 12 * 2.54 / 100;
                    break;
                case '6': //metric cm
                    value /= 100000;
                    break;
                case '7': //feet 128th of in
                    value = (value / 10000) * 12 * 2.54 / 100;
                    break;
                case '8': //metric 10/1000ths
                    value = value / 1000000;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Parses the digits from offset 6 and converts them to degrees by the unit character at
        /// offset 5: 2 is gon with four implied decimals, so 1000000 is 100 gon and gives 90
        /// degrees; 3 is degrees with four implied decimals; 5 is mils, 6400 to a full turn. An
        /// unknown unit returns the raw number.
        /// </summary>
        private double Angle(string s)
        {
            double res = double.Parse(s.Substring(6));
            switch (s[5])
            {
                case '2':
                    res = ((res / 400) * 360) / 10000;
                    break;
                case '3':
                    res = res / 10000;
                    break;
                case '4':
                    // Unit 4 reads fixed fields counted from the end: three digits at l-8 as
                    // degrees, two at l-5 as minutes and three at l-3 for the seconds term, with a
                    // '-' at offset 6 negating the whole result.
                    int l = s.Length;
                    res = double.Parse(s.Substring(l - 8, 3))
                        + double.Parse(s.Substring(l - 5, 2)) / 60
                        + double.Parse(s.Substring(l - 3, 3)) / (10 * 3600);

                    if (s[6] == '-')
                        res = -res;

                    break;
                case '5':
                    res = (res / 6400) * 360;
                    break;

            }
            return res;

        }

        /// <summary>
        /// Only parsing is supported; formatting always throws.
        /// </summary>
        public string Format(MeasurementSet set)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region IInstrumentDataParser Members


        /// <summary>
        /// This parser takes no parameters; the setter discards any value.
        /// </summary>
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
        /// Nothing to save, since GetConfigUI offers no control.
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
    }
}
