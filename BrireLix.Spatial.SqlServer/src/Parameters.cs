/*
 * Keeps one shared set of geometry settings (tolerances, arc segment counts, a string size limit)
 * together with licence state, and turns licence data from XML text, a database stored procedure
 * or raw bytes into fields that an about text reports. The constructor resets every field to its
 * default and installs file-based LoadParameters and SaveParameters delegates, so both exist
 * before any check runs. The parameterless CheckLicense first pulls text through LoadParameters
 * into FromString. For File licences it then reads a hex key through sp_sdelicense, converts it to
 * bytes and hands them, with this instance, to ParemeterValidation.GetLicenseDetails.
 * GetLicenseString and SetLicenseString round-trip user, licence type, key or server address and
 * an optional password as a small XML document.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Threading.Tasks;

namespace BrireLix.Spatial.SqlServer
{

    public sealed class Parameters
    {
        /// <summary>
        /// Process-wide instance built by the static constructor; the public constructor still
        /// allows separate instances with their own settings.
        /// </summary>
        public static readonly Parameters TheParameters;

        /// <summary>
        /// The integer values 0, 1 and 2 are what GetLicenseString writes and SetLicenseString
        /// casts back.
        /// </summary>
        public enum LicenseTypeEnum { Cloud, File, Server };

        private int _MAX_TOSTRING_SIZE;
        private double _TOLERANCE2D;
        private double _TOLERANCE3D;
        private int _ARC_LINE_SEGMENT_COUNT;
        private int _BUFFER_ARC_LINE_SEGMENT_COUNT;

        private LicenseTypeEnum _LicenseType;
        private string _LicenseKey;
        private bool _Checked;
        private string _Reason;
        private string _Edition;
        private string _Product;
        private string _Machine;
        private DateTime _Expiry;
        private string _Company;
        private string _Serial;
        internal List<string> _Features;

        /// <summary>
        /// Runs once, before the type is first used, so TheParameters is never observed as null.
        /// </summary>
        static Parameters()
        {
            TheParameters = new Parameters();
        }

        /// <summary>
        /// Reset must run before SetDefaultParameters; the delegates installed afterwards read
        /// Application only when they are invoked, not here.
        /// </summary>
        public Parameters()
        {
            Reset();
            SetDefaultParameters();
        }

        /// <summary>
        /// Builds a multi-line status text from Checked, Reason and the validator's fields. A
        /// non-empty Reason always wins over the details, and an unchecked licence gives a fixed
        /// message whose wording depends on the type.
        /// </summary>
        public string AboutString
        {
            get
            {
                switch (LicenseType)
                {
                    case LicenseTypeEnum.Cloud:
                        if (!Checked)
                        {
                            return "Cloud server not contacted";
                        }
                        else
                        {
                            // A Reason set by Refuse or by the product check in CheckLicense turns
                            // the text into an error report.
                            if (_Reason.Length > 0)
                            {
                                return "Licensing Error \r\n" + _Reason;
                            }
                            else
                            {
                                // ToShortDateString follows the current culture, so the expiry
                                // text differs between machines.
                                string XpiryDayMonthYear = Expiry.ToShortDateString();
                                return Product + " " + Edition + "\r\n" +
                                    "Username : " + Username + "\r\n" +
                                    "Company : " + Company + "\r\n" +
                                    "Department : " + "\r\n" +
                                    "Expiry  : " + XpiryDayMonthYear;
                            }
                        }

                    case LicenseTypeEnum.File:
                    case LicenseTypeEnum.Server:
                        if (!Checked)
                        {
                            return "No valid licence installed";
                        }
                        else
                        {
                            if (_Reason.Length > 0)
                            {
                                return "Licensing Error \r\n" + _Reason;
                            }
                            else
                            {
                                string XpiryDayMonthYear = Expiry.ToShortDateString();
                                string machine = Machine;
                                // A machine value of exactly "*" is shown as Any Machine; any
                                // other value, including an empty one, is printed as stored.
                                if (machine.CompareTo("*") == 0)
                                {
                                    machine = "Any Machine";
                                }
                                return Product + " " + Edition + "\r\n" +
                                    "Company : " + Company + "\r\n" +
                                    "Machine : " + machine + "\r\n" +
                                    "Expiry  : " + XpiryDayMonthYear;
                            }
                        }
                }
                // Reached only for a LicenseType outside the three named values, for example the
                // integer 7 cast in by SetLicenseString.
                return "Unknown license type";
            }
        }

        public int MAX_TOSTRING_SIZE { get { return _MAX_TOSTRING_SIZE; } set { _MAX_TOSTRING_SIZE = value; } }
        public double TOLERANCE2D { get { return _TOLERANCE2D; } set { _TOLERANCE2D = value; } }
        public double TOLERANCE3D { get { return _TOLERANCE3D; } set { _TOLERANCE3D = value; } }
        public int ARC_LINE_SEGMENT_COUNT { get { return _ARC_LINE_SEGMENT_COUNT; } set { _ARC_LINE_SEGMENT_COUNT = value; } }
        public int BUFFER_ARC_LINE_SEGMENT_COUNT { get { return _BUFFER_ARC_LINE_SEGMENT_COUNT; } set { _BUFFER_ARC_LINE_SEGMENT_COUNT = value; } }

        public LicenseTypeEnum LicenseType { get { return _LicenseType; } set { _LicenseType = value; } }
        public string LicenseKey { get { return _LicenseKey; } set { _LicenseKey = value; } }
        public bool Checked { get { return _Checked; } }
        public string Reason { get { return _Reason; } }
        public string Product { get { return _Product; } }
        public string Edition { get { return _Edition; } }
        public string Machine { get { return _Machine; } }
        public DateTime Expiry { get { return _Expiry; } }
        public string Company { get { return _Company; } }
        public string Serial { get { return _Serial; } }

        public bool IsDeveloper()
        {
            // The == comparison is ordinal and case-sensitive, so an edition of "developer"
            // returns false.
            return ParemeterValidation.GetEdition(this) == "Developer";
        }

        public bool IsLicensed()
        {
            return ParemeterValidation.IsLicensed(this);
        }

        /// <summary>Marks the licence checked and refused (the validator's outcome).</summary>
        internal void Refuse(string reason) { _Checked = true; _Reason = reason; }

        /// <summary>
        /// Converts each pair of hex digits into one byte, reading left to right: "0AFF" has length
        /// 4, so 2 bytes are made, 0x0A = 10 and 0xFF = 255. With an odd length the last character
        /// is dropped ("ABC" gives one byte, 0xAB), an empty string gives an empty array, and a
        /// pair that is not hex makes int.Parse throw a FormatException.
        /// </summary>
        private static byte[] HexStringToBytes(string hexString)
        {
            byte[] bytes = new byte[hexString.Length / 2];
            int index = 0;

            for (int i = 0; i < bytes.Length; i++)
            {
                string hexChar = hexString.Substring(index, 2);
                index += 2;

                int intVal = int.Parse(hexChar, NumberStyles.HexNumber);
                bytes[i] = (byte)intVal;
            }
                
            return bytes;
        }

        /// <summary>
        /// Check the License details
        /// </summary>
        public async Task CheckLicense()
        {
            // The method contains no await, so all of its work finishes synchronously before the
            // returned task is handed back.
            if (LoadParameters != null)
            {
                string x = LoadParameters?.Invoke();
                if (!string.IsNullOrWhiteSpace(x))
                {
                    // FromString throws InvalidOperationException when LicenseType is File or
                    // Server, and File is the default set by Reset, so loaded text is only
                    // accepted here for Cloud licences.
                    FromString(x);
                }
            }
            switch (LicenseType)
            {
                case LicenseTypeEnum.File:
                    CheckLicense(LicenseKey, null);
                    // The product check runs only when the validator left no Reason, so an earlier
                    // error message is not overwritten.
                    if (string.IsNullOrEmpty(_Reason)){
                        // string.Compare is culture-aware and case-sensitive; a Product of
                        // "Editor" with Application "Viewer" gives Reason "This license is not for
                        // Viewer".
                        if (string.Compare(_Product, Application) != 0)
                        {
                            _Reason = "This license is not for " + Application;
                        }
                    }
                    break;
                case LicenseTypeEnum.Server:
                    // Server licences are not validated here; they stay unchecked, so AboutString
                    // reports No valid licence installed.
                    _Checked = false;
                    _Reason = "";
                    break;
            }
        }

        /// <summary>
        /// The key argument is replaced at once by the value the sp_sdelicense stored procedure
        /// returns. A connection that is not a SqlConnection becomes null through the as cast, and
        /// the database read then returns its error string.
        /// </summary>
        public void CheckLicense(string key, object connection)
        {
            key = GetLicenseFromDatabase(connection as SqlConnection);

            {
                _Checked = false;
                _Reason = "";
                byte[] bytes = HexStringToBytes(key);
                ParemeterValidation.GetLicenseDetails(this, bytes);
                // For File and Server the database read, hex conversion and validation run a
                // second time on the same connection.
                switch (LicenseType)
                {
                    case LicenseTypeEnum.Cloud:
                        if (!LicenseReader.isLoaded)
                        {
                            _Checked = false;
                            _Reason = "";
                        }
                        break;

                    case LicenseTypeEnum.File:
                    case LicenseTypeEnum.Server:
                        key = GetLicenseFromDatabase(connection as SqlConnection);
                        bytes = HexStringToBytes(key);
                        ParemeterValidation.GetLicenseDetails(this, bytes);
                        break;
                }
            }
        }

        /// <summary>
        /// Takes already decoded bytes, so neither the database nor the hex conversion is involved;
        /// Cloud licences are not passed to the validator.
        /// </summary>
        public void CheckLicense(byte[] code, object connection)
        {
            byte[] bytes = code;

            _Checked = false;
            _Reason = "";
            switch (LicenseType)
            {
                case LicenseTypeEnum.Cloud:
                    if (!LicenseReader.isLoaded)
                    {
                        _Checked = false;
                        _Reason = "";
                    }
                    break;

                case LicenseTypeEnum.File:
                case LicenseTypeEnum.Server:
                    ParemeterValidation.GetLicenseDetails(this, bytes);
                    break;
            }
        }

        /// <summary>
        /// Returns the first column of the last row the procedure yields, an empty string when it
        /// yields no rows, and DB_LICENSE_ERROR for any exception, so callers get a string rather
        /// than an exception.
        /// </summary>
        private static string GetLicenseFromDatabase(SqlConnection connection)
        {
            string result = "NO_NET_LICENSE";
            try
            {
                using (SqlCommand command = new SqlCommand("sp_sdelicense", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;

                    // ExecuteReader throws on a null or closed connection, and GetString throws on
                    // a NULL column; both land in the catch below.
                    using (SqlDataReader dr = command.ExecuteReader())
                    {
                        result = "";
                        // Each row overwrites result, so with several rows only the last one
                        // counts.
                        while (dr.Read())
                        {
                            result = dr.GetString(0);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return "DB_LICENSE_ERROR";
            }
            return result;
        }

        private static string GetUsernameFromDatabase(SqlConnection connection)
        {
            // No database call is made; the connection argument is not read.
            string result = "Cloud Licensing no longer supported.";
            return result;
        }

        /// <summary>
        /// Path.GetDirectoryName of a directory yields its parent, so with a current directory of
        /// C:\apps\bin the file is C:\apps\brirelix-license.xml.
        /// </summary>
        public static string GetLicenseFileName()
        {

            string path = "";
            if (path.Length == 0)
            {
                path = Directory.GetCurrentDirectory();
            }

            string root = Path.GetDirectoryName(path);

            string license = root + "\\" + "brirelix-license.xml";
            return license;
        }

        public string GetApplicationLicenseFileName()
        {
            string path = "";
            path = Directory.GetCurrentDirectory(); 

            string root = Path.GetDirectoryName(path);

            string license = root + "\\" + Application + "-license.xml";

            return license;
        }

        /// <summary>
        /// Unlike GetKeyFromFile this lets a missing or unreadable file throw.
        /// </summary>
        public string GetApplicationKeyFromFile()
        {
            string key = File.ReadAllText(GetApplicationLicenseFileName());
            return key;
        }
        /// <summary>
        /// Any read failure, including a missing file, becomes an empty string.
        /// </summary>
        public static string GetKeyFromFile()
        {
            try
            {
                return File.ReadAllText(GetLicenseFileName());
            }
            catch
            {
                return "";
            }
        }

        public string Username { get; set; }
        /// <summary>
        /// The getter is private, so the password can be written from outside but only read by the
        /// serialisers in this class.
        /// </summary>
        public string Password { set; private get; }
        public string Application { get; set; }

        /// <summary>
        /// While false, ToString and GetLicenseString leave the Password element out.
        /// </summary>
        public bool SavePassword { get; set; } = false;
        public Func<Parameters, bool> PromptPassword { get; set; } = null;
        public string Key = null;
        public string ServerUrl = null;

        /// <summary>
        /// Writes only Username and, when SavePassword is set, Password; the licence type and key
        /// are not included. A null value is written as an empty element.
        /// </summary>
        public override string ToString()
        {
            using (StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (XmlWriter writer = new XmlTextWriter(stringWriter))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("brirelix-licence");

                    writer.WriteStartElement("Username");
                    writer.WriteValue(Username ?? "");
                    writer.WriteEndElement();

                    if (SavePassword)
                    {
                        writer.WriteStartElement("Password");
                        writer.WriteValue(Password ?? "");
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // Closing flushes the XML into the StringWriter; reading stringWriter before
                    // this could miss buffered output.
                    writer.Close();
                }
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Writes the same content as ToString, but closes the writer it is given, so the caller
        /// cannot write to it afterwards.
        /// </summary>
        private void ToString(XmlWriter writer)
        {
            writer.WriteStartDocument();
            writer.WriteStartElement("brirelix-licence");

            writer.WriteStartElement("Username");
            writer.WriteValue(Username ?? "");
            writer.WriteEndElement();

            if (SavePassword)
            {
                writer.WriteStartElement("Password");
                writer.WriteValue(Password ?? "");
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
        }

        /// <summary>
        /// Reads Username and Password wherever they occur and skips every other node. Both are
        /// assigned before the licence type check, so they change even when the method then throws.
        /// </summary>
        public void FromString(string value)
        {
            using (StringReader str = new StringReader(value))
            {
                XmlTextReader reader = new XmlTextReader(str);
                reader.DtdProcessing = DtdProcessing.Prohibit;

                // ReadElementString already moves past the element, so Read is called only for
                // other nodes to keep the loop advancing.
                while (!reader.EOF)
                {
                    if (reader.IsStartElement("Username"))
                    {
                        Username = reader.ReadElementString();
                    }
                    else if (reader.IsStartElement("Password"))
                    {
                        Password = reader.ReadElementString();
                    }
                    else
                    {
                        reader.Read();
                    }
                }
                reader.Close();

                switch (LicenseType)
                {
                    case LicenseTypeEnum.Cloud:
                        break;

                    case LicenseTypeEnum.File:
                    case LicenseTypeEnum.Server:
                        throw new InvalidOperationException($"From string should not be used for {LicenseType} licenses.");
                }
            }
        }

        public Action<string> SaveParameters { get; set; } = null;
        public Func<string> LoadParameters { get; set; } = null;

        /// <summary>
        /// Application "Viewer" gives BrireLix\Viewer; a null Application gives BrireLix\ with
        /// nothing after it.
        /// </summary>
        public string RegistryKey { get { return "BrireLix" + "\\" + Application; } }

        /// <summary>
        /// The key element depends on the type: LicenseKey for File, ServerUrl for Server, and
        /// neither for Cloud.
        /// </summary>
        public string GetLicenseString()
        {

            string MyResult;
            using (MemoryStream stream = new MemoryStream())
            {
                // The ASCII writer encodes into the stream; the bytes are then decoded as UTF-8,
                // which reads pure ASCII bytes unchanged.
                using (XmlWriter writer = new XmlTextWriter(stream, Encoding.ASCII))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("brirelix-licence");

                    writer.WriteStartElement("Username");
                    writer.WriteValue(Username ?? "");
                    writer.WriteEndElement();

                    writer.WriteStartElement("LicenseType");
                    // Written as the enum's integer, for example 1 for File, so that
                    // SetLicenseString can read it with ReadElementContentAsInt.
                    writer.WriteValue((int)LicenseType);
                    writer.WriteEndElement();

                    switch (LicenseType)
                    {
                        case LicenseTypeEnum.File:
                            writer.WriteStartElement("LicenseKey");
                            writer.WriteValue(LicenseKey);
                            writer.WriteEndElement();
                            break;

                        case LicenseTypeEnum.Server:
                            writer.WriteStartElement("ServerUrl");
                            writer.WriteValue(ServerUrl);
                            writer.WriteEndElement();
                            break;
                    }

                    if (SavePassword)
                    {
                        writer.WriteStartElement("Password");
                        writer.WriteValue(Password ?? "");
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // Closing flushes the writer's buffer into the MemoryStream; ToArray still
                    // works on a closed MemoryStream.
                    writer.Close();

                    MyResult = Encoding.UTF8.GetString(stream.ToArray());
                }
            }
            return MyResult;
        }

        /// <summary>
        /// Reverses GetLicenseString. Elements may appear in any order, and unknown nodes are
        /// skipped.
        /// </summary>
        public void SetLicenseString(string value)
        {
            using (StringReader str = new StringReader(value))
            {
                XmlTextReader reader = new XmlTextReader(str);
                reader.DtdProcessing = DtdProcessing.Prohibit;
                // Username and Password are cleared first, so if they are absent they end up null.
                // LicenseType, LicenseKey and ServerUrl keep their earlier values when their
                // elements are missing.
                Username = null;
                Password = null;

                while (!reader.EOF)
                {
                    if (reader.IsStartElement("Username"))
                    {
                        Username = reader.ReadElementString();
                    }
                    else if (reader.IsStartElement("LicenseType"))
                    {
                        // A non-integer value throws. An integer that matches no member is still
                        // cast and only shows up later as Unknown license type.
                        LicenseType = (LicenseTypeEnum)reader.ReadElementContentAsInt();
                    }
                    else if (reader.IsStartElement("LicenseKey"))
                    {
                        LicenseKey = reader.ReadElementString();
                    }
                    else if (reader.IsStartElement("ServerUrl"))
                    {
                        ServerUrl = reader.ReadElementString();
                    }
                    else if (reader.IsStartElement("Password"))
                    {
                        Password = reader.ReadElementString();
                    }
                    else
                    {
                        reader.Read();
                    }
                }
                reader.Close();
            }
        }

        /// <summary>
        /// Restores the defaults that hold until a licence is read: File type, empty key and detail
        /// strings, and an unchecked state with an empty Reason.
        /// </summary>
        private void Reset()
        {

            MAX_TOSTRING_SIZE = 1000;
            // The defaults of the other copy of this class (Parameters.LicenceDecoding.cs): the edge indexers merge
            // vertices closer than TOLERANCE2D * 10000 in their unit square, so 0.001 merged them all.
            TOLERANCE2D = 1E-09;
            TOLERANCE3D = 1E-06;
            ARC_LINE_SEGMENT_COUNT = 32;
            BUFFER_ARC_LINE_SEGMENT_COUNT = 32;

            LicenseType = LicenseTypeEnum.File;
            LicenseKey = "";
            _Checked = false;
            _Reason = "";
            _Product = "";
            _Edition = "";
            _Machine = "";
            // Only a starting value; the current time is shown as the expiry until the validator
            // supplies one.
            _Expiry = DateTime.Now;
            _Company = "";
            _Serial = "";

        }

        private void SetDefaultParameters()
        {
            Key = "LICENSE_KEY_PLACEHOLDER";
            ServerUrl = "https://licensing.brirelix.example/sdelicense.aspx";
            // Writes next to the executing assembly, not in the parent of the current directory
            // used by GetApplicationLicenseFileName, so the two can point at different files. Any
            // write error is swallowed silently.
            SaveParameters = delegate (string value)
            {
                try
                {
                    // For an assembly at C:\apps\bin\x.dll with Application "Viewer" the target is
                    // C:\apps\bin\Viewer-license.xml.
                    string Path = Assembly.GetExecutingAssembly().Location;
                    string root = System.IO.Path.GetDirectoryName(Path);

                    Path = root + "\\" + Application + "-license.xml";

                    using (TextWriter tw = new StreamWriter(Path))
                    {
                        tw.Write(value);
                    }
                }
                catch (Exception)
                {
                }
            };
            // Reads from the same assembly-relative path as SaveParameters and returns an empty
            // string when the file is absent or the read fails. CheckLicense then skips
            // FromString.
            LoadParameters = delegate ()
            {
                try
                {
                    string Path = Assembly.GetExecutingAssembly().Location;
                    string root = System.IO.Path.GetDirectoryName(Path);

                    Path = root + "\\" + Application + "-license.xml";

                    string result = "";
                    if (File.Exists(Path))
                    {
                        result = File.ReadAllText(Path);
                    }

                    return result;
                }
                catch (Exception)
                {
                    return "";
                }
            };
        }
    }
}
