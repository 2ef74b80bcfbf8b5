/*
 * Loads LAS well-log files into WellTrace objects gathered in one WellTraceSet. Open(path) splits
 * the path and calls Open(directory, pattern), which walks each matching file with a StreamParser.
 * It requires a ~V section first, then sends each later section to its reader by the letter after
 * "~". All readers share the parser's position. ReadWellData and ReadAsciiData also share
 * _NullValue, which is reset per file. Curves from ~C must be read before ~A, because every data
 * row is split into one number per curve. Any malformed line throws SpatialVUException naming the
 * file and line.
 */
using System;
using System.Text;
using Microsoft.SqlServer.Server;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using System.Xml.Serialization;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Reads LAS well-log files. Each file matching the pattern becomes one WellTrace added to
    /// Traces before its contents are parsed, so a file that fails partway stays in the set.
    /// </summary>
    public class LogAsciiStandardFile
    {
        /// <summary>
        /// One set lives as long as the object, so calling Open again adds the new files' traces to
        /// those already read rather than replacing them.
        /// </summary>
        WellTraceSet _Traces = new WellTraceSet();
        /// <summary>
        /// NaN never compares equal, so no data value is treated as null until a ~W NULL entry sets
        /// this field. It is reset for each file.
        /// </summary>
        double _NullValue=double.NaN;

        public LogAsciiStandardFile()
        {
        }

        /// <summary>
        /// Returns the same instance the readers fill, so a caller holding it sees traces added by
        /// later Open calls.
        /// </summary>
        public WellTraceSet Traces { get { return _Traces; } }

        public void Open(string path)
        {
            // A bare name such as "well.las" has an empty directory part, and "." (the current
            // directory) is searched instead. The name part is passed on as a search pattern, so
            // "*.las" reads every LAS file in the directory.
            string dir = Path.GetDirectoryName(path);
            Open(dir == "" ? "." : dir, Path.GetFileName(path));
        }

        public void Open(string directory, string filePattern)
        {
            // With no matches the loop does nothing and Traces is left unchanged.
            string[] lasFiles = Directory.GetFiles(directory, filePattern);
            foreach (string lasFile in lasFiles)
            {
                _NullValue = double.NaN;
                WellTrace wellInfo = new WellTrace(_Traces);
                wellInfo.FileName = lasFile;
                // The key property is the file name without its extension, e.g. "A-12.las" gives
                // "A-12".
                wellInfo.Properties[_Traces.KeyProperty] = Path.GetFileNameWithoutExtension(lasFile);
                _Traces.Add(wellInfo);
                // The stream is disposed both when the file is fully read and when a section
                // reader throws.
                using(StreamReader xr = new StreamReader(System.IO.File.OpenRead(lasFile)))
                {
                    StreamParser sp = new StreamParser(xr, 512000);
                    // Leading comment lines are skipped. The ~V section must come first.
                    while (sp.Pass("#",false))
                    {
                        sp.PassLine();
                    }
                    if (!sp.Pass("~V", false))
                    {
                        throw new SpatialVUException(string.Format("Expected ~Version line in LAS file {0} Line {1}", wellInfo.FileName, sp.LineNumber));
                    }
                    else
                    {
                        // PassLine drops the rest of the ~V heading line, so ReadVersion starts on
                        // the first entry.
                        sp.PassLine();
                        ReadVersion(wellInfo, sp);
                        // The letter after "~" picks the section. Each reader stops after
                        // consuming the next "~", which is why only the letter is matched here.
                        while (!sp.End)
                        {
                            if (sp.Pass("W", false))
                            {
                                sp.PassLine();
                                ReadWellData(wellInfo, sp);
                            }
                            else if (sp.Pass("P", false))
                            {
                                sp.PassLine();
                                ReadParameterData(wellInfo, sp);
                            }
                            else if (sp.Pass("C", false))
                            {
                                sp.PassLine();
                                ReadCurveData(wellInfo, sp);
                            }
                            else if (sp.Pass("O", false))
                            {
                                sp.PassLine();
                                ReadComments(wellInfo, sp);
                            }
                            else if (sp.Pass("A", false))
                            {
                                sp.PassLine();
                                ReadAsciiData(wellInfo, sp);
                            }
                            else
                            {
                                // An unknown section letter, such as a ~X heading, ends the whole
                                // load with this exception. Files after this one in lasFiles are
                                // not read.
                                throw new SpatialVUException(string.Format("Expected ~Well,~Curve,~Parameter,~Ascii line in LAS file {0} Line {1}", wellInfo.FileName, sp.LineNumber));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only LAS version 2.0 is accepted. WRAP must be YES or NO, and any other line in this
        /// section throws.
        /// </summary>
        private static void ReadVersion(WellTrace wellInfo, StreamParser sp)
        {
            while (!sp.End && !sp.Pass("~",false))
            {
                if (sp.Pass("#", false))
                {
                    sp.PassLine();
                }
                else if(sp.Pass("VERS.",false))
                {
                    // Only the exact token 2.0 is accepted, and it is stored as the string "2.0",
                    // not as a number.
                    if (sp.Pass("2.0", false))
                    {
                        wellInfo.Properties["Version"] = "2.0";
                    }
                    else
                    {
                        // PassWord reads the offending token only to put it in the message, e.g.
                        // "3.0".
                        throw new SpatialVUException(string.Format("Unsupported Version {0} in LAS file {1} Line {2}",sp.PassWord(), wellInfo.FileName, sp.LineNumber));
                    }
                    sp.PassLine();
                }
                else if (sp.Pass("WRAP.", false))
                {
                    if (sp.Pass("YES", false))
                    {
                        // The flag is stored as a bool under "wrap". ReadAsciiData splits rows the
                        // same way whatever this flag holds.
                        wellInfo.Properties["wrap"] = true;
                    }
                    else if (sp.Pass("NO", false))
                    {
                        wellInfo.Properties["wrap"] = false;
                    }
                    else
                    {
                        throw new SpatialVUException(string.Format("Invalid wrap value {0} in LAS file {1} Line {2}", sp.PassWord(), wellInfo.FileName, sp.LineNumber));
                    }
                    sp.PassLine();
                }
                else if (!sp.End && !sp.Pass("~", false))
                {
                    throw new SpatialVUException(string.Format("Invalid version section in LAS file {0} Line {1}", wellInfo.FileName, sp.LineNumber));
                }
            }
        }

        /// <summary>
        /// Each line has the form NAME.UNITS VALUE : DESCRIPTION. Units are read only when a
        /// character other than a space or tab follows the dot. A value is stored as a double, then
        /// tried as a date, and otherwise kept as trimmed text.
        /// </summary>
        private void ReadWellData(WellTrace wellInfo, StreamParser sp)
        {
            while (!sp.End && !sp.Pass("~", false))
            {
                if (sp.Pass("#", false))
                {
                    sp.PassLine();
                }
                else
                {
                    // A null result is treated as a malformed line. For "STRT.M 1670.0 : START
                    // DEPTH" the name is "STRT".
                    string name = sp.PassDelimeted('.')?.Trim();
                    if (name == null)
                    {
                        throw new SpatialVUException(string.Format("Expected well variable line in LAS file {0} Line {1}", wellInfo.FileName, sp.LineNumber));
                    }
                    string units = "";
                    sp.Pass(".", false);
                    // A space or tab right after the dot means no units. "NULL. -999.25 : NULL
                    // VALUE" leaves units empty, while "STRT.M 1670.0" reads units "M" up to the
                    // next space.
                    if (sp.CurrChar() != ' ' && sp.CurrChar() != '\t')
                    {
                        units= sp.PassDelimeted(" \t");
                    }

                    // valr is the untrimmed text up to the colon, e.g. " 1670.0 ". Only the text
                    // fallback trims it.
                    string valr = sp.PassDelimeted(':');
                    if (valr == null)
                    {
                        throw new SpatialVUException(string.Format("Expected colon after well variable in LAS file {0} Line {1}", wellInfo.FileName, sp.LineNumber));
                    }

                    object val;
                    double dval;
                    // Numbers are tried first, so a value such as 1670.0 is stored as a double and
                    // never as a date.
                    if (NumberFormatter.TryParse(valr, out dval))
                    {
                        val = dval;
                        // The NULL entry sets the sentinel that ReadAsciiData turns into NaN, so
                        // ~W has to come before ~A.
                        if (name == "NULL")
                        {
                            // The name match is case-sensitive on the trimmed name, so only an
                            // entry spelled NULL, e.g. with value -999.25, sets the sentinel.
                            _NullValue = Convert.ToDouble(val);
                        }
	                }
                    else
                    {
                        DateTime dval2;
                        // DateTime.TryParse without a format provider uses the current culture, so
                        // the same date text can parse differently under another culture.
                        if (DateTime.TryParse(valr, out dval2))
                        {
                            val = dval2;
                        }
                        else
                        {
                            val = valr.Trim();
                        }
                    }
                    sp.Pass(":", false);


                    // A null PassLine result becomes an empty description. Otherwise the rest of
                    // the line after the colon is kept, trimmed.
                    string description = (sp.PassLine() ?? "").Trim();
                    wellInfo.Properties.Add(name, units, val, description);
                }

            }
        }

        /// <summary>
        /// Uses the same NAME.UNITS VALUE : DESCRIPTION layout and value typing as ReadWellData. A
        /// NULL entry here does not change the null sentinel, and results go to AddParameter
        /// instead of Properties.
        /// </summary>
        private void ReadParameterData(WellTrace wellInfo, StreamParser sp)
        {
            while (!sp.End && !sp.Pass("~", false))
            {
                if (sp.Pass("#", false))
                {
                    sp.PassLine();
                }
                else
                {
                    string name = sp.PassDelimeted('.')?.Trim();
                    if (name == null)
                    {
                        throw new SpatialVUException(string.Format("Expected well parameter line in LAS file {0} Line {1}", wellInfo.FileName, sp.LineNumber));
                    }
                    sp.Pass(".", false);
                    string units = "";
                    if (sp.CurrChar() != ' ' && sp.CurrChar() != '\t')
                    {
                        units = sp.PassDelimeted(" \t");
                    }
                    string valr = sp.PassDelimeted(':');
                    if (valr == null)
                    {
                        throw new SpatialVUException(string.Format("Expected colon after well parameter in LAS file {0} Line {1}", wellInfo.FileName, sp.LineNumber));
                    }
                    object val;
                    double dval;
                    if (NumberFormatter.TryParse(valr, out dval))
                    {
                        val = dval;
                    }
                    else
                    {
                        DateTime dval2;
                        if (DateTime.TryParse(valr, out dval2))
                        {
                            val = dval2;
                        }
                        else
                        {
                            val = valr.Trim();
                        }
                    }
                    sp.Pass(":", false);

                    string description = (sp.PassLine() ?? "").Trim();
                    // AddParameter takes units as its last argument, unlike Properties.Add in
                    // ReadWellData.
                    wellInfo.AddParameter(name, val, description,units);
                }
            }

        }

        /// <summary>
        /// Each curve line defines one variable, in column order. Its API code is parsed and then
        /// ignored. Every curve is treated as numeric.
        /// </summary>
        private void ReadCurveData(WellTrace wellInfo, StreamParser sp)
        {
            while (!sp.End && !sp.Pass("~", false))
            {
                if (sp.Pass("#", false))
                {
                    sp.PassLine();
                }
                else
                {
                    string name = sp.PassDelimeted('.')?.Trim();
                    if (name == null)
                    {
                        throw new SpatialVUException(string.Format("Expected well curve item line in LAS file {0} Line {1}", wellInfo.FileName, sp.LineNumber));
                    }
                    sp.Pass(".",false);
                    string units = "";
                    if (sp.CurrChar() != ' ' && sp.CurrChar() != '\t')
                    {
                        units = sp.PassDelimeted(" \t");
                    }

                    // In "DEPT.M 00 001 00 00 : DEPTH" the units are "M" and api receives the text
                    // before the colon. Neither api nor apic reaches AddVariable.
                    string api = sp.PassDelimeted(':');
                    sp.Pass(":", false);

                    int apic=0;
                    sp.PassInt(ref apic);
                    sp.PassSpace();
                    string description = (sp.PassLine() ?? "").Trim();

                    // Each call adds one column. ReadAsciiData reads as many numbers per row as
                    // there are variables, so if ~A came before ~C, each data line would yield an
                    // entry with no values.
                    wellInfo.AddVariable(name, description, units, WellTrace.TraceValueType.Number);
                }
            }

        }


        /// <summary>
        /// Each row needs one number per curve. The first column becomes Depth, and the rest go to
        /// Values at the same index, so Values[0] is left unset. Null-sentinel values become NaN.
        /// </summary>
        private void ReadAsciiData(WellTrace wellInfo, StreamParser sp)
        {
            while (!sp.End && !sp.Pass("~", false))
            {
                // The entry is added before its numbers are read, so a row that throws leaves a
                // partly filled entry in the trace.
                WellTrace.TraceEntry te = wellInfo.Add();
                double val = 0;
                // With curves DEPT, GR, NPHI and NULL -999.25, the row "1670.0 -999.25 0.45" gives
                // Depth 1670.0, Values[1] NaN and Values[2] 0.45.
                for (int i = 0; i < wellInfo.VariableCount; i++)
                {
                    // A short row or non-numeric token throws, naming the curve whose value was
                    // expected.
                    if (!sp.PassDouble(ref val))
                    {
                        throw new SpatialVUException(string.Format("Expected value for variable {0} LAS file {1} Line {2}", wellInfo.Variables[i].Name, wellInfo.FileName, sp.LineNumber));
                    }
                    // The comparison is exact, so the data value must parse to the same double as
                    // the NULL entry. While no NULL entry was read, the sentinel is NaN and
                    // nothing is replaced.
                    if (val == _NullValue)
                    {
                        val = double.NaN;
                    }
                    if (i == 0)
                    {
                        te.Depth = val;
                    }
                    else
                    {
                        te.Values[i] = val;
                    }
                }

                // Anything after the expected numbers on the line is discarded, so extra columns
                // are ignored. PassSpace runs before the loop tests for "~" again.
                sp.PassLine();
                sp.PassSpace();
            }

            // Run once all rows are read, since it depends on the complete trace.
            wellInfo.CalculateLengths();
        }

        /// <summary>
        /// Every line up to the next "~" is appended with a CRLF, and a null line adds an empty
        /// one. Comments from several ~O sections accumulate in one string.
        /// </summary>
        private static void ReadComments(WellTrace wellInfo, StreamParser sp)
        {
            while (!sp.End && !sp.Pass("~", false))
            {
                wellInfo.Comments += (sp.PassLine() ?? "") + "\r\n";
            }
        }
    }
}
