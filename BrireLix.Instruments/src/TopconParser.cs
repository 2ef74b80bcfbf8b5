/*
 * Parses Topcon GTS text, from a file or from a serial download, into a MeasurementSet of stations
 * and their measurements. Parse first reduces the input to plain record text, then splits it on
 * '_' and dispatches each record on its first character. Station header records fill the last
 * station, point records fill the last measurement, and observation records pass a StringParser
 * through ReadDistance, ReadAngle and ReadCoords in field order. GetActiveStation and
 * GetActiveLine create a station or measurement on demand, so records that come before any header
 * still have a target. The distance unit lives in the AngleUnit field, so it carries over from one
 * record to the next within a parser instance.
 */
namespace BrireLix.Instruments;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

public class TopconParser : IInstrumentDataParser
{
    /// <summary>
    /// Fixes '.' as the decimal separator so numbers parse the same under any current culture,
    /// including cultures that use a comma.
    /// </summary>
    private NumberFormatInfo NfiLocationFormatProvider = new()
    {
        NumberDecimalSeparator = "."
    };

    /// <summary>
    /// Holds the distance unit last set by ReadDistanceUnit and starts as metres. It drives only
    /// ConvertDistance and keeps its value until another unit letter is read.
    /// </summary>
    char AngleUnit = 'm';

    #region IInstrumentDataParser Members

    public string Name => "Topcon";

    public string Description => "Topcon data format";

    public string FileFilter => "Topcon GTS files (*.gts)|*.gts";

    public MeasurementSet Parse(string data, bool fromComms)
    {
        StringBuilder buffer = new StringBuilder();
        if (fromComms)
        {
            // Keeps the 128 characters after the first character of every 136-character block. For
            // a 300-character input, i = 1 copies characters 1 to 128, i = 137 copies 137 to 264,
            // and i = 273 stops because 401 is not below 300. The strict comparison also drops a
            // block that has no character after its payload.
            for (int i = 1; i + 128 < data.Length; i += 136)
            {
                buffer.Append(data, i, 128);
            }
        }
        else
        {
            buffer.Append(data);
        }
        // Once 0x18 and CR are removed, '_' is the only record separator left.
        buffer = buffer.Replace("\x18", string.Empty);
        buffer = buffer.Replace("\r", string.Empty);

        string[] lines = buffer.ToString().Split(['_']);
        MeasurementSet set = new();


        foreach (string recordText in lines)
        {
            // An empty record, such as two adjacent '_' separators, starts a new station, so the
            // header records that follow apply to it.
            if (recordText == string.Empty) // blank line so add a new station
            {
                set.Add(new StationMeasurements());
                continue;
            }

            char recordType = recordText[0];
            switch (recordType)
            {
                // These record types are recognised but carry nothing that the set stores.
                case '!':
                    continue; // Unit mode

                case '"':
                    continue;   //"Target non-prism mode

                case '#':
                    continue; // atmospheric temperature

                case '$':
                    continue; // atmospheric pressure

                case '%':
                    continue; // atmospheric moisture

                case '&':
                    continue; // R and L data code

                case '@':
                    {
                        // The search for the closing '@' starts at index 2, so the key has at
                        // least one character and "@@@name" gives the key "@". Math.Min keeps the
                        // start index within a one-character record. For "@A@12:00:00 01-02-03"
                        // the position is 2, the key is "A" and the value is the trimmed rest.
                        // With no second '@' the key stays empty and falls to default, but the
                        // active station is still created.
                        int position = recordText.IndexOf('@', Math.Min(2, recordText.Length));
                        string key = string.Empty;
                        string value = string.Empty;
                        if (position >= 1)
                        {
                            key = recordText.Substring(1, position - 1);
                            value = recordText.Substring(position + 1).Trim();
                        }
                        StationMeasurements station = GetActiveStation(set);
                        switch (key)
                        {
                            case "@":
                                station.Surveyor = value;
                                break;

                            case "A":
                                // The null provider means the current culture is used; a value
                                // that matches neither format leaves Date unchanged.
                                if (DateTime.TryParseExact(value, ["HH:mm:ss dd-MM-yy", "dd-MM-yy HH:mm:ss"], null, DateTimeStyles.AssumeLocal, out DateTime time))
                                {
                                    station.Date = time;
                                }
                                break;

                            case "f":
                                station.Location = value;
                                break;

                            case "h":
                                station.FieldBook = value;
                                break;

                            case "i":
                                station.FieldBookPage = value;
                                break;

                            case "k":
                                {
                                    // The reflector height is set only when parsing succeeds;
                                    // otherwise the earlier value stays.
                                    if (double.TryParse(value, NumberStyles.Any, NfiLocationFormatProvider, out double reflectorHeight))
                                    {
                                        station.ReflectorHeight = new double?(reflectorHeight);
                                    }
                                    break;
                                }
                            default:
                                break;
                        }
                        break;
                    }
                case '\'':
                    GetActiveStation(set).StationName = recordText.Substring(1);
                    break;

                case '(':
                    GetActiveStation(set).StationCode = recordText.Substring(1);
                    break;

                case ')':
                    {
                        StationMeasurements station = GetActiveStation(set);
                        double instrumentHeight = 0.0;
                        // A value that fails to parse stores 0, and the number is kept as read,
                        // with no division by 1000.
                        double.TryParse(recordText.Substring(1), NumberStyles.Any, NfiLocationFormatProvider, out instrumentHeight);
                        station.InstrumentHeight = instrumentHeight;
                        break;
                    }
                case '+':
                    {
                        StationMeasurements station = GetActiveStation(set);
                        // Only a '+' record appends a new measurement; records after it, up to the
                        // next '+', fill that measurement through GetActiveLine.
                        Measurement measurement = new();
                        station.MeasureMents.Add(measurement);
                        measurement.PointName = recordText.Substring(1);
                        break;
                    }
                case '*':
                    GetActiveLine(set).PointCode = recordText.Substring(1);
                    break;

                case ',':
                    {
                        Measurement line = GetActiveLine(set);
                        double reflectorHeight = 0.0;
                        // As with instrument height, a value that fails to parse stores 0.
                        double.TryParse(recordText.Substring(1), NumberStyles.Any, NfiLocationFormatProvider, out reflectorHeight);
                        line.ReflectorHeight = reflectorHeight;
                        break;
                    }
                case ' ':
                    {
                        Measurement line = GetActiveLine(set);
                        // The second character selects the layout, and the helpers consume the
                        // rest in sequence, so the order of ReadDistance, ReadAngle and ReadCoords
                        // calls must match the field order of that layout. A record shorter than
                        // two characters makes this line throw.
                        StringParser sp = new(recordText.Substring(2));

                        switch (recordText[1])
                        {
                            case '?':   // Sd=?
                                line.SD = ReadDistance(sp);
                                ReadAngle(sp, line);
                                break;

                            case 'R':   // Hz, V & Sd measures
                                // Reads a distance, then the angles, then a second distance, into
                                // HD and VD in that order.
                                line.HD = ReadDistance(sp);
                                ReadAngle(sp, line);
                                line.VD = ReadDistance(sp);
                                break;

                            case '<':   // "(Hz V Sd)V?" from Topcon GTS-311
                                ReadAngle(sp, line);
                                break;

                            case 'U':   // Ea, N & U relative coordinates
                                ReadCoords(sp, line);
                                ReadAngle(sp, line);
                                break;

                            case '[':   // Normal & reversed face left measures
                                // Both prefixes lead to the same reads; any other content leaves
                                // the measurement unchanged.
                                if (sp.Pass("2<", false))
                                {
                                    ReadCoords(sp, line);
                                    ReadAngle(sp, line);
                                }
                                else if (sp.Pass("3<", false))
                                {
                                    ReadCoords(sp, line);
                                    ReadAngle(sp, line);
                                }
                                break;

                            case 'W':   // Temporary, Coordinate value
                                line.SD = ReadDistance(sp);
                                ReadAngle(sp, line);
                                ReadCoords(sp, line);
                                break;

                            case '(':   // Theodolite observation Distance request: Sd
                                line.SD = ReadDistance(sp);
                                ReadAngle(sp, line);
                                break;

                            case '*':   // Theodolite observation Horizontal Distance request: HD*VD
                                line.HD = ReadDistance(sp);
                                ReadAngle(sp, line);
                                line.VD = ReadDistance(sp);
                                break;

                            case ',':   // Theodolite observation Angle Request: Hz/V
                                ReadAngle(sp, line);
                                break;

                            case '/':   // Theodolite observation Coordinate Request Hz/V/Sd
                                ReadCoords(sp, line);
                                ReadAngle(sp, line);
                                break;

                            default:
                                break;
                        }
                        break;
                    }   // end case

                case 'x':
                    {
                        Measurement line = GetActiveLine(set);
                        // Unlike the other numeric fields, x, y and z use Parse, so a malformed
                        // coordinate throws and aborts the whole parse. Each value is divided by
                        // 1000, as ConvertDistance does for metres.
                        line.X = double.Parse(recordText.Substring(1), NfiLocationFormatProvider) / 1000.0;
                        break;
                    }
                case 'y':
                    {
                        Measurement line = GetActiveLine(set);
                        line.Y = double.Parse(recordText.Substring(1), NfiLocationFormatProvider) / 1000.0;
                        break;
                    }
                case 'z':
                    {
                        Measurement line = GetActiveLine(set);
                        line.Z = double.Parse(recordText.Substring(1), NfiLocationFormatProvider) / 1000.0;
                        break;
                    }
                default:
                    break;
            }   // end switch(recordType))
        }  // end foreach line
        return set;
    }

    /// <summary>
    /// Converts one signed angle string in the given unit to degrees, stripping a leading sign and
    /// applying it to the result. A seven-character degree string is read as DDDMMSS, so "1234530"
    /// gives 123 + 45/60 + 30/3600 ≈ 123.7583, and other degree strings are plain decimals. Gons
    /// scale by 360/400, so 100 gives 90. The 'm' unit scales by 360/6400, so 1600 gives 90. The
    /// caller rejects empty strings before this point, since s[0] needs one character.
    /// </summary>
    private double ReadAngle(string s, char mDegUnit)
    {
        double param = 0.0;
        bool isNegative = false;
        if (s[0] == '-')
        {
            isNegative = true;
            s = s.Substring(1);
        }
        else if (s[0] == '+')
        {
            s = s.Substring(1);
        }
        switch (mDegUnit)
        {
            case 'd':
                if (s.Length == 7)
                {
                    param = (double.Parse(s.Substring(0, 3), NfiLocationFormatProvider) + (double.Parse(s.Substring(3, 2), NfiLocationFormatProvider) / 60.0)) + (double.Parse(s.Substring(5), NfiLocationFormatProvider) / 3600.0);
                }
                else
                {
                    param = double.Parse(s, NfiLocationFormatProvider);
                }
                break;

            case 'g':
                param = double.Parse(s, NfiLocationFormatProvider);
                param = (param / (400.0)) * 360.0;
                break;

            case 'm':
                param = double.Parse(s, NfiLocationFormatProvider);
                param = (param / (6400.0)) * 360.0;
                break;
        }
        if (isNegative)
        {
            param = -param;
        }
        return param;
    }


    // reads the next number in the stream and interprets it in the correct unit
    public double ReadDistance(StringParser sp)
    {
        // The unit letter after the number is read before conversion, so the number is scaled by
        // that unit, or by the previous one when no letter follows. A missing number throws with
        // the parser's position.
        double result = 0.0;
        sp.Pass("M", false);

        if (!sp.PassDouble(ref result))
        {
            throw new Exception("Number Expected at position " + sp.Position);
        }

        this.ReadDistanceUnit(sp);
        return this.ConvertDistance(result);
    }

    // interprets the current unit into a ratio that will give metres
    private double ConvertDistance(double distance)
    {
        // Maps the stored unit to metres. 'm' divides by 1000, so 1500 gives 1.5. 'f' also
        // multiplies by 1200/3937, so 1000 gives about 0.3048. 'i' multiplies by 0.0254 after the
        // division. 'k', 'n' and any other letter return the value unchanged.
        switch (this.AngleUnit)
        {
            case 'f':
                distance = distance / 1000;
                distance = distance * 1200.0 / 3937.0; // metres in a US survey foot
                break;

            case 'i':
                distance = distance / 1000;
                distance = distance * 0.0254; // metres in an inch
                break;

            case 'k':
                break;

            case 'm':
                distance = distance / 1000;   // input in thousandths, /1000 gives metres
                break;

            case 'n':
            default:
                break;
        }
        return distance;
    }

    // parse the current unit selection into AngleUnit
    private void ReadDistanceUnit(StringParser sp)
    {
        // At most one letter is taken, tested in this order; when none matches, AngleUnit keeps
        // its value from earlier records.
        if (sp.Pass("m", false)) // metres
        {
            this.AngleUnit = 'm';
        }
        else if (sp.Pass("f", false)) // US Feet
        {
            this.AngleUnit = 'f';
        }
        else if (sp.Pass("i", false)) // Inches
        {
            this.AngleUnit = 'i';
        }
    }

    // read the next sequence of coordinates. 
    private void ReadCoords(StringParser sp, Measurement line)
    {
        // Exactly three numbers are required, and the first one missing throws with the parser's
        // position.
        List<double> coords = [];

        for (int i = 0; i < 3; i++)
        {
            double result = 0.0;
            if (sp.PassDouble(ref result))
            {
                coords.Add(result);
            }
            else
            {
                throw new Exception("Number Expected at position " + sp.Position);
            }
        }

        // The unit comes after all three numbers, so the same unit scales each of them.
        this.ReadDistanceUnit(sp);

        // The coordinates are stored in read order as X, Y and Z.
        line.X = this.ConvertDistance(coords[0]);
        line.Y = this.ConvertDistance(coords[1]);
        line.Z = this.ConvertDistance(coords[2]);
    }

    // reads the next number in the sequence and interprets it in the correct AngleUnit
    private void ReadAngle(StringParser sp, Measurement line)
    {
        // Reads up to three numeric strings and stops at the first one followed by a unit letter;
        // that letter sets the unit for every string read so far. One string becomes the
        // horizontal angle. With two or more, the first is vertical and the second horizontal, and
        // a third is read but not stored. For example, two strings with 'd' after the second give
        // VA from the first and HA from the second, both in degrees.
        char angleType = ' ';
        List<string> angles = [];

        for (int i = 0; i < 3; i++)
        {
            angles.Add(sp.PassNumString());
            // An empty string means no number stands at this point, and that throws with the
            // parser's position.
            if (angles[i].Length == 0)
            {
                throw new Exception("Angle expected at position " + sp.Position);
            }

            if (sp.Pass("d", false)) // degrees
            {
                angleType = 'd';
                break;
            }
            if (sp.Pass("g", false)) // gons
            {
                angleType = 'g';
                break;
            }
            if (sp.Pass("m", false)) // milliradians
            {
                angleType = 'm';
                break;
            }
        }

        if (angles.Count == 1)
        {
            line.HA = this.ReadAngle(angles[0], angleType);
            return;
        }

        if (angles.Count > 1)
        {
            line.VA = this.ReadAngle(angles[0], angleType);
            line.HA = this.ReadAngle(angles[1], angleType);
        }

    }

    /// <summary>
    /// Returns the last station and adds an empty one first when the set has none, so header
    /// records before any blank record fill a first station.
    /// </summary>
    private static StationMeasurements GetActiveStation(MeasurementSet s)
    {
        if (s.Count == 0)
        {
            s.Add(new StationMeasurements());
        }

        return s[s.Count - 1];
    }

    // last measurement in last stationobservation
    private static Measurement GetActiveLine(MeasurementSet s)
    {
        // Creates a station and a measurement as needed, so point records that come before any '+'
        // record still have a measurement to fill.
        if (s.Count == 0)
        {
            s.Add(new StationMeasurements());
        }


        StationMeasurements stationObservation = s[s.Count - 1];
        if (stationObservation.MeasureMents.Count == 0)
        {
            stationObservation.MeasureMents.Add(new Measurement());
        }
        return stationObservation.MeasureMents[stationObservation.MeasureMents.Count - 1];
    }

    /// <summary>
    /// Writing this format is not supported, and every call throws.
    /// </summary>
    public string Format(MeasurementSet mm) => throw new NotSupportedException();

    #endregion

    public string Parameters
    {
        // No parameters are kept: reads give an empty string and writes are ignored.
        get => string.Empty;
        set { }
    }

    /// <summary>
    /// Returns no configuration control, and the other configuration members do nothing.
    /// </summary>
    public Control GetConfigUI() => null;

    public void SaveConfigUI(object configUI) { }

    public void SetConfigUISampleData(object configUI, string data) { }
}
