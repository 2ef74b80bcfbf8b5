/*
 * Reads LAS well-log files that match a file pattern into one shared WellTraceSet, with one
 * WellTrace per file. Open skips leading # comment lines and requires a ~V section first. It then
 * branches on the letter after each later ~ to a section parser. Each section parser loops until
 * end of input or until it consumes the next ~, so Open sees only the section letter. The NULL
 * value from the ~W section is kept in _nullValue for the ~A parser, so ~W must come before ~A for
 * null samples to become NaN.
 */
using System;
using System.Text;
using System.IO;

namespace BrireLix.Spatial
{
    public class LogAsciiStandardFile
    {
        /// <summary>
        /// Every file opened by this instance is appended to this one set, so repeated Open calls
        /// accumulate traces.
        /// </summary>
        WellTraceSet _traces = new WellTraceSet();
        /// <summary>
        /// NaN means no NULL mnemonic was seen; NaN never equals any double, so no sample is
        /// replaced in the ~A section.
        /// </summary>
        double _nullValue = double.NaN;
        public LogAsciiStandardFile()
        {
        }

        public WellTraceSet Traces
        {
            get { return _traces; }
        }

        public void Open(string path)
        {
            string dir = Path.GetDirectoryName(path);
            // A bare file name such as "well.las" gives an empty directory, which is replaced by
            // "." so the current directory is searched.
            Open(dir == "" ? "." : dir, Path.GetFileName(path));
        }

        public void Open(string directory, string filePattern)
        {
            // Each matching file becomes its own trace, keyed by its name without extension. The
            // trace is added to the set before parsing, so a file that throws part-way stays in
            // the set.
            foreach (string name in Directory.GetFiles(directory, filePattern))
            {
                // Reset for each file so one file's NULL value does not carry over to the next.
                _nullValue = double.NaN;
                WellTrace w = new WellTrace(_traces);
                w.FileName = name;
                w.Properties[_traces.KeyProperty] = Path.GetFileNameWithoutExtension(name);
                _traces.Add(w);
                using (StreamReader stream = new StreamReader(File.OpenRead(name)))
                {
                    StreamParser p = new StreamParser(stream, 512000);
                    while (p.Pass("#", false)) p.PassLine();
                    if (!p.Pass("~V", false))
                        throw new SpatialVUException(string.Format("Expected ~Version line in LAS file {0} Line {1}", w.FileName, p.LineNumber));
                    p.PassLine();
                    _ParseVersionLines(w, p);

                    // The previous section parser has already consumed the '~', so only the
                    // section letter is tested here.
                    while (!p.End)
                    {
                        if (p.Pass("W", false))
                        {
                            p.PassLine();
                            _ParseWellLines(w, p);
                        }
                        else if (p.Pass("P", false))
                        {
                            p.PassLine();
                            _ParseParameterLines(w, p);
                        }
                        else if (p.Pass("C", false))
                        {
                            p.PassLine();
                            _ParseCurveLines(w, p);
                        }
                        else if (p.Pass("O", false))
                        {
                            p.PassLine();
                            _ParseOtherLines(w, p);
                        }
                        else if (p.Pass("A", false))
                        {
                            p.PassLine();
                            _ParseAsciiLines(w, p);
                        }
                        else
                        {
                            throw new SpatialVUException(string.Format("Expected ~Well,~Curve,~Parameter,~Ascii line in LAS file {0} Line {1}", w.FileName, p.LineNumber));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepts only comment lines, VERS. with the value 2.0, and WRAP. with YES or NO; any
        /// other line throws. The wrap flag is stored as a bool property.
        /// </summary>
        static void _ParseVersionLines(WellTrace w, StreamParser p)
        {
            while (!p.End && !p.Pass("~", false))
            {
                if (p.Pass("#", false))
                {
                    p.PassLine();
                }
                else if (p.Pass("VERS.", false))
                {
                    if (p.Pass("2.0", false)) w.Properties["Version"] = "2.0";
                    else
                        throw new SpatialVUException(string.Format("Unsupported Version {0} in LAS file {1} Line {2}", p.PassWord(), w.FileName, p.LineNumber));
                    p.PassLine();
                }
                else if (p.Pass("WRAP.", false))
                {
                    if (p.Pass("YES", false)) w.Properties["wrap"] = true;
                    else if (p.Pass("NO", false)) w.Properties["wrap"] = false;
                    else
                        throw new SpatialVUException(string.Format("Invalid wrap value {0} in LAS file {1} Line {2}", p.PassWord(), w.FileName, p.LineNumber));
                    p.PassLine();
                }
                else if (!p.End && !p.Pass("~", false))
                {
                    throw new SpatialVUException(string.Format("Invalid version section in LAS file {0} Line {1}", w.FileName, p.LineNumber));
                }
            }
        }
        /// <summary>
        /// Parses each ~W line as MNEM.UNITS VALUE : DESCRIPTION. For example, "STRT.M 1670.0 :
        /// START DEPTH" gives mnemonic STRT, units M, the double 1670.0 and the description "START
        /// DEPTH". Units are read only when the character after the dot is not a space or tab.
        /// </summary>
        void _ParseWellLines(WellTrace w, StreamParser p)
        {
            while (!p.End && !p.Pass("~", false))
            {
                if (p.Pass("#", false)) p.PassLine();
                else
                {
                    string mnem = p.PassDelimeted('.');
                    if (mnem == null)
                        throw new SpatialVUException(string.Format("Expected well variable line in LAS file {0} Line {1}", w.FileName, p.LineNumber));
                    string units = "";
                    p.Pass(".", false);
                    if (p.CurrChar() != ' ' && p.CurrChar() != '\t') units = p.PassDelimeted(" \t");
                    string vstr = p.PassDelimeted(':');
                    if (vstr == null)
                        throw new SpatialVUException(string.Format("Expected colon after well variable in LAS file {0} Line {1}", w.FileName, p.LineNumber));
                    object val;
                    double l;
                    DateTime tm;
                    // The value is tried as a number first, then as a date, and is otherwise kept
                    // as trimmed text. A NULL line with a numeric value sets the value that the ~A
                    // parser turns into NaN.
                    if (NumberFormatter.TryParse(vstr, out l))
                    {
                        val = l;
                        if (mnem == "NULL") _nullValue = Convert.ToDouble(val);
                    }
                    else if (DateTime.TryParse(vstr, out tm)) val = tm;
                    else
                        val = vstr.Trim();
                    // PassDelimeted stops before the colon, so the colon is passed here and the
                    // rest of the line becomes the description; a null line gives an empty
                    // description.
                    p.Pass(":", false);
                    string desc = p.PassLine()?.Trim() ?? "";
                    w.Properties.Add(mnem, units, val, desc);
                }
            }
        }
        /// <summary>
        /// Uses the same field layout and value typing as the ~W lines, but entries go to the
        /// trace's parameters and NULL has no special meaning.
        /// </summary>
        static void _ParseParameterLines(WellTrace w, StreamParser p)
        {
            while (!p.End && !p.Pass("~", false))
            {
                if (p.Pass("#", false)) p.PassLine();
                else
                {
                    string mnem = p.PassDelimeted('.');
                    if (mnem == null)
                        throw new SpatialVUException(string.Format("Expected well parameter line in LAS file {0} Line {1}", w.FileName, p.LineNumber));
                    p.Pass(".", false);
                    string units = "";
                    if (p.CurrChar() != ' ' && p.CurrChar() != '\t') units = p.PassDelimeted(" \t");
                    string vstr = p.PassDelimeted(':');
                    if (vstr == null)
                        throw new SpatialVUException(string.Format("Expected colon after well parameter in LAS file {0} Line {1}", w.FileName, p.LineNumber));
                    object val;
                    double l;
                    DateTime tm;
                    if (NumberFormatter.TryParse(vstr, out l)) val = l;
                    else if (DateTime.TryParse(vstr, out tm)) val = tm;
                    else
                        val = vstr.Trim();
                    p.Pass(":", false);
                    string desc = p.PassLine()?.Trim() ?? "";
                    w.AddParameter(mnem, val, desc, units);
                }
            }
        }
        /// <summary>
        /// Each ~C line defines one numeric variable in file order, and that order is the column
        /// order read in the ~A section. The value field before the colon is skipped. An integer
        /// right after the colon is consumed so it does not start the description.
        /// </summary>
        void _ParseCurveLines(WellTrace w, StreamParser p)
        {
            while (!p.End && !p.Pass("~", false))
            {
                if (p.Pass("#", false)) p.PassLine();
                else
                {
                    string mnem = p.PassDelimeted('.');
                    if (mnem == null)
                        throw new SpatialVUException(string.Format("Expected well curve item line in LAS file {0} Line {1}", w.FileName, p.LineNumber));
                    p.Pass(".", false);
                    string units = "";
                    if (p.CurrChar() != ' ' && p.CurrChar() != '\t') units = p.PassDelimeted(" \t");
                    p.PassDelimeted(':');
                    p.Pass(":", false);
                    int code = 0;
                    p.PassInt(ref code);
                    p.PassSpace();
                    string desc = p.PassLine()?.Trim() ?? "";
                    w.AddVariable(mnem, desc, units, WellTrace.TraceValueType.Number);
                }
            }
        }
        /// <summary>
        /// Adds one entry per data row and reads VariableCount doubles into it. The first double
        /// becomes Depth and each later one goes to Values at the same index. A row with too few
        /// numbers throws. The rest of the line and any following whitespace are then skipped, so
        /// the loop test sees the next row or '~'.
        /// </summary>
        void _ParseAsciiLines(WellTrace w, StreamParser p)
        {
            while (!p.End && !p.Pass("~", false))
            {
                WellTrace.TraceEntry te = w.Add();
                double val=0;
                for (int i = 0; i < w.VariableCount; i++)
                {
                    if (!p.PassDouble(ref val))
                        throw new SpatialVUException(string.Format("Expected value for variable {0} LAS file {1} Line {2}", w.Variables[i].Name, w.FileName, p.LineNumber));
                    // With NULL set to -999.25, a sample of -999.25 is stored as NaN; the test is
                    // an exact equality.
                    if (val == _nullValue) val = double.NaN;
                    if (i == 0) te.Depth = val;
                    else te.Values[i] = val;
                }
                p.PassLine();
                p.PassSpace();
            }
            w.CalculateLengths();
        }
        static void _ParseOtherLines(WellTrace w, StreamParser p)
        {
            while (!p.End && !p.Pass("~", false))
            {
                // Each ~O line is appended to Comments unchanged, followed by CRLF.
                w.Comments += p.PassLine() + "\r\n";
            }
        }
    }
}
