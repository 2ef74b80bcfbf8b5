/*
 * Reads and writes plain-text point files with x, y and z on each line. Open wraps a file or
 * stream in a StreamParser, and each Read call fills CurrentPoint from the next data line. Create
 * opens a text file, and each Write then appends CurrentPoint. Close resets the record count.
 */
using System;
using System.Data;
using System.IO;

namespace BrireLix.Spatial.SqlServer {
    public class XyzFile : IDisposable {
        private StreamParser _Parser;
        private DataTable _Table;
        private TextWriter _Writer;
        private SPoint3D _Pt;
        private int _RecordNumber;
        /// <summary>
        /// This field is set only when Open(path) opens the file itself. A stream passed to
        /// Open(Stream) is not stored here, so Close does not close it.
        /// </summary>
        private FileStream _Fs;

        public XyzFile() {
        }

        public int RecordNumber {
            get { return _RecordNumber; }
        }

        public SPoint3D CurrentPoint {
            get { return _Pt; }
            set { _Pt = value; }
        }

        public void Open(string path) {
            Close();

            FileStream fs = File.OpenRead(path);
            Open(fs);
            // This assignment must come after Open(fs), because that overload calls Close first
            // and would otherwise close the new stream.
            _Fs = fs;
        }

        public void Create(string path) {
            // Clearing _Parser makes Read throw until Open is called again.
            _Writer = File.CreateText(path);
            _Parser = null;
            _RecordNumber = 0;
        }

        public void Write() {
            if(_Writer == null)
                throw new Exception("XYZ file is not open for writing");
            // The column layout comes from SPoint3D.ToString, and the explicit CRLF gives the same
            // line ending on every platform.
            _Writer.Write(_Pt.ToString());
            _Writer.Write("\r\n");
            _RecordNumber++;
        }

        public void Close() {
            if(_Fs != null) {
                _Fs.Close();
                _Fs = null;
            }

            if(_Writer != null) {
                _Writer.Close();
                _Writer = null;
            }

            _Parser = null;
            _RecordNumber = 0;
        }

        public void Open(Stream st) {
            Close();

            _Parser = new StreamParser(new StreamReader(st), 512000);
            _Table = new DataTable();
            _RecordNumber = 0;
        }

        public bool Read() {
            if(_Parser == null)
                throw new Exception("Xyz file is not open for reading");
            // y and z default to 0.0, so a short line still yields a point; for example, "5 7"
            // gives (5, 7, 0).
            double x = 0.0, y = 0.0, z = 0.0;
            // Blank lines and lines starting with # are skipped, and end of input returns false
            // while leaving CurrentPoint unchanged.
            for(; ; ) {
                // format is x / y / z on the same lines separate by white space with comments starting with #
                _Parser.PassSpace();
                if(_Parser.End)
                    return false;

                if(!_Parser.EndOfLine) {
                    if(!_Parser.Pass("#", false)) {
                        // _RecordNumber counts points read, not text lines, so the line numbers in
                        // these messages leave out blank and comment lines.
                        if(!_Parser.PassDouble(ref x)) {
                            throw new Exception("Invalid x value in Xyz file at line " + _RecordNumber);
                        }
                        _Parser.PassSpace();
                        if(!_Parser.EndOfLine) {
                            if(!_Parser.PassDouble(ref y)) {
                                throw new Exception("Invalid y value in Xyz file at line " + _RecordNumber);
                            }
                            _Parser.PassSpace();
                            if(!_Parser.EndOfLine) {
                                if(!_Parser.PassDouble(ref z)) {
                                    throw new Exception("Invalid z value in Xyz file at line " + _RecordNumber);
                                }
                            }
                        }
                        _Parser.PassSpace();
                        // Anything after the third value, such as a fourth column, is rejected.
                        if(!_Parser.EndOfLine) {
                            throw new Exception("Invalid data in Xyz file at line " + _RecordNumber);
                        }
                        break;
                    } else {
                        _Parser.PassLine();
                    }
                } else
                    _Parser.PassLine();
            }
            // got the data
            _Pt.X = x;
            _Pt.Y = y;
            _Pt.Z = z;
            // Consumes the rest of the line so the next Read starts on the following line.
            _Parser.PassLine();
            _RecordNumber++;
            return true;
        }

        public void Dispose() {
            Close();
        }
    }
}
