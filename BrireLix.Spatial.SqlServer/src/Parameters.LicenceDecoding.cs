/*
 * Holds process-wide settings (geometry tolerances, arc segment counts, text output limits)
 * together with the licence state, and decodes and checks a licence key against the current user,
 * machine, date, SQL connection and application. A key is text holding space-separated byte
 * values. Decrypt parses it, decrypts it with Rijndael in CBC mode, adds a repeating offset table
 * and inflates the result with zlib. CheckLicense splits that result on commas into fields and
 * fills the private fields exposed by Checked, Reason and the read-only properties. Settings
 * round-trip as zipped base64 XML through ToString or GetLicenseString and back through FromString
 * and Deserialize, and the shared TheParameters instance supplies the tolerances that other
 * classes read.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Ionic.Zlib;

namespace BrireLix.Spatial.SqlServer
{
    public sealed class Parameters
    {
        static Parameters()
        {
        }

        /// <summary>
        /// ReadParameters sets every default first. Wiring LoadParameters to GetKeyFromFile then
        /// makes CheckLicense() read the machine-wide license.cfg unless a caller replaces the
        /// delegate.
        /// </summary>
        public Parameters()
        {
            ReadParameters();
            LoadParameters = GetKeyFromFile;
        }

        public string AboutString
        {
            get
            {
                // Until a check has run, a placeholder is returned. A non-empty Reason is shown as
                // an error. Otherwise a product summary is returned: the Cloud branch shows
                // Username, and the File and Server branches show Machine.
                switch (LicenseType)
                {
                    case LicenseTypeEnum.Cloud:
                        if (!Checked)
                            return "Cloud server not contacted";
                        if (_Reason.Length > 0)
                            return "Licensing Error \r\n" + _Reason;
                        var expiry = Expiry.ToShortDateString();
                        return
                            $"{Product} {Edition}\r\nUsername : {Username}\r\nCompany : {Company}\r\nDepartment : \r\nExpiry  : {expiry}";
                    case LicenseTypeEnum.File:
                    case LicenseTypeEnum.Server:
                        if (!Checked)
                            return "No valid licence installed";

                        if (_Reason.Length > 0)
                            return "Licensing Error \r\n" + _Reason;

                        var expiryDate = Expiry.ToShortDateString();
                        var machine = Machine;
                        // "*" is the machine wildcard that CheckLicense accepts for any computer,
                        // so it is shown in words.
                        if (string.Compare(machine, "*", StringComparison.InvariantCulture) == 0)
                            machine = "Any Machine";
                        return $"{Product} {Edition}\r\nCompany : {Company}\r\nMachine : {machine}\r\nExpiry  : {expiryDate}";
                }

                // Reached only for a value outside the three named enum members, for example an
                // integer cast to LicenseTypeEnum.
                return "Unknown license type";
            }
        }

        /// <summary>
        /// Created during type initialisation, so its tolerances hold the ReadParameters defaults
        /// until changed; PathComparer reads TOLERANCE3D from this instance.
        /// </summary>
        public static readonly Parameters TheParameters = new Parameters();

        /// <summary>
        /// Maximum number of characters to ouput in any vertex/ring/linestring/polygon serialization to Well Known Text.
        /// </summary>
        public int MAX_TOSTRING_SIZE { get; set; }

        /// <summary>
        /// Default resolution for 2D space.  +/- 1mm.
        /// </summary>
        public double TOLERANCE2D { get; set; }

        /// <summary>
        /// Default resolution for 3D space.  +/- 1mm.
        /// </summary>
        public double TOLERANCE3D { get; set; }

        /// <summary>
        /// Number of line segments to use for arcs, curves, etc.
        /// </summary>
        public int ARC_LINE_SEGMENT_COUNT { get; set; }

        /// <summary>
        /// Default number of line segments in Buffer ouput.
        /// </summary>
        public int BUFFER_ARC_LINE_SEGMENT_COUNT { get; set; }

        /// <summary>
        /// Available license types for your perusal.
        /// </summary>
        public enum LicenseTypeEnum
        {
            /// <summary>
            /// Authenticate the license usage with the BrireLix cloud delivery service.
            /// </summary>
            Cloud,

            /// <summary>
            /// Authorize the program use using a local license file mechanism.
            /// </summary>
            File,

            /// <summary>
            /// Authorization using a local license service (NOT IMPLEMENTED IN this release).
            /// </summary>
            Server
        }

        /// <summary>
        /// Chooses the branch taken in CheckLicense(), AboutString and Serialize; it defaults to
        /// Cloud.
        /// </summary>
        public LicenseTypeEnum LicenseType { get; set; }
        /// <summary>
        /// Must be in the form Decrypt parses: a byte count followed by that many space-separated
        /// byte values.
        /// </summary>
        public string LicenseKey { get; set; }

        /// <summary>
        /// True only when the key decrypts, inflates and StringToObject accepts the bytes without
        /// throwing. Any exception gives false. For example, an empty key splits into one empty
        /// token, and byte.Parse throws on it.
        /// </summary>
        public bool IsDeveloper()
        {
            try
            {
                Decrypt(LicenseKey ?? "").StringToObject();
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does the same work as IsDeveloper but without a catch, so any decode failure reaches the
        /// caller as an exception.
        /// </summary>
        public bool IsLicensed()
        {
            Decrypt(LicenseKey ?? "").StringToObject();
            return true;
        }

        private static byte[] Decrypt(string text)
        {
            // Builds an 18-byte offset table as an arithmetic progression with step 3, wrapping
            // within a byte. It is added cyclically to the decrypted bytes below.
            var symkey = new byte[18];
            var num = -58;
            for (var i = 0; i < symkey.Length; i++)
            {
                num += 3;
                symkey[i] = (byte)num;
            }

            // The first token is the ciphertext length as a byte (0–255), and the following tokens
            // are its bytes. For example, "3 10 20 30" gives {10, 20, 30}. Too few tokens throw
            // IndexOutOfRangeException and a value above 255 throws OverflowException; neither is
            // a CryptographicException, so both pass straight to the caller.
            var strArray = text.Split(' ');
            var length = byte.Parse(strArray[0]);
            var keyArray = new byte[length];
            for (var index = 0; index < length; ++index)
                keyArray[index] = byte.Parse(strArray[index + 1]);

            // Sixteen ASCII characters give 16 bytes each, matching KeySize 128 and Rijndael's
            // default 128-bit block.
            var rgbKey = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER!");
            var buffer2 = Encoding.ASCII.GetBytes("IV_PLACEHOLDER!!");
            try
            {
                var managed = new RijndaelManaged();
                managed.KeySize = 128;
                managed.Key = rgbKey;
                managed.IV = buffer2;
                managed.Mode = CipherMode.CBC;
                // With zero padding the decryptor does not check or strip padding, so the whole
                // decrypted block data is passed on.
                managed.Padding = PaddingMode.Zeros;
                var encryptor = managed.CreateDecryptor();
                var memoryStream = new MemoryStream(keyArray);
                var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Read);
                // A single Read fills at most 1257 bytes. Longer plaintext is cut off, and any
                // unfilled tail stays zero before the offsets are added.
                var destinationArray = new byte[1257];
                cryptoStream.Read(destinationArray, 0, 1257);
                cryptoStream.Close();
                memoryStream.Close();
                // Each byte gains symkey[i % 18], wrapping within a byte. For example, index 20
                // uses symkey[2].
                for (var i = 0; i < destinationArray.Length; ++i)
                    destinationArray[i] += symkey[i % symkey.Length];

                // Invalid zlib data makes the inflater throw an exception that is not a
                // CryptographicException, so it leaves this method unchanged.
                var bytes = ZlibStream.UncompressBuffer(destinationArray);
                return bytes;
            }
            catch (CryptographicException ex)
            {
                // Only this IV-size message is turned into an ArgumentException carrying the
                // two-line marker. CheckLicense(string, object) recognises that marker and reports
                // a machine mismatch.
                if (ex.Message.CompareTo("Specified initialization vector (IV) does not match the block size for this algorithm.") == 0)
                    throw new ArgumentException("computerName\r\nusername");
                throw ex;
            }
        }

        /// <summary>
        /// Contains no awaited work, so it completes synchronously. For Cloud no branch runs and
        /// Checked keeps its earlier value.
        /// </summary>
        public async Task CheckLicense()
        {
            // Text from the loader can change LicenseType and LicenseKey through FromString before
            // the switch reads them.
            var file = LoadParameters?.Invoke();
            if (!string.IsNullOrWhiteSpace(file))
                FromString(file);
            switch (LicenseType)
            {
                case LicenseTypeEnum.File:
                    CheckLicense(LicenseKey, null);
                    // Runs only when decoding set no reason. The product field must match
                    // Application exactly, compared case-sensitively.
                    if (string.IsNullOrEmpty(_Reason) && string.Compare(_Product, Application) != 0)
                        _Reason = $"This license is not for {Application}";
                    break;
                case LicenseTypeEnum.Server:
                    // Marks the licence as checked but gives it a fixed reason, so AboutString
                    // shows a licensing error.
                    _Checked = true;
                    _Reason = "Server licensing is not supported";
                    break;
            }
        }

        /// <summary>
        /// Any decode failure ends with Checked true and a reason. The machine marker and "Checksum
        /// is wrong" get fixed texts, and any other exception supplies its own message. Only bytes
        /// that decode successfully reach the byte overload.
        /// </summary>
        public void CheckLicense(string key, object connection)
        {
            byte[] code;
            try
            {
                code = Decrypt(key ?? "");
            }
            catch (Exception ex)
            {
                _Checked = true;
                if (ex.Message.CompareTo("computerName\r\nusername") == 0)
                    _Reason = "This licence is not for " + Platform.CurrentMachine;
                else if (ex.Message.CompareTo("Checksum is wrong") == 0)
                    _Reason = "The licence key is broken";
                else
                    _Reason = ex.Message;
                return;
            }

            CheckLicense(code, connection);
        }

        public void CheckLicense(byte[] code, object connection)
        {
            // Clears every licence field first, so a failed check leaves no data from an earlier
            // licence.
            _Checked = false;
            Username = "";
            _Password = "";
            _Machine = "";
            _Product = "";
            _Edition = "";
            _Expiry = new DateTime(1900, 1, 1);
            _Company = "";
            _Serial = "";
            _Reason = "";
            tags = new List<string>();

            try
            {
                var xmlString = "";
                // Each byte becomes one char, so bytes above 127 map to the matching Latin-1 code
                // points.
                for (var i = 0; i < code.Length; ++i)
                    xmlString += (char)code[i];
                var t = xmlString.Split(',');

                Username = t[0];
                _Password = t[1];
                // For user "xxx", tags are taken from index 2 in steps of 10 while below Length −
                // 10, and the method returns without checking user, machine or expiry. For
                // example, 22 fields give only t[2].
                if (string.Compare(Username.Trim(), "xxx", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    _Checked = true;
                    int b = 2, e = t.Length - 10;
                    for (var i = b; i < e; i += 10)
                        tags.Add(t[i]);
                    return;
                }
                _Machine = t[2];
                _Product = t[3];
                _Edition = t[4];
                // Fields 7, 8 and 9 are year, month and day. A non-numeric or out-of-range part
                // throws, and the outer catch stores that message as the reason.
                _Expiry = new DateTime(int.Parse(t[7]), int.Parse(t[8]), int.Parse(t[9]));
                _Company = t[t.Length - 5];
                _Serial = t[t.Length - 3];
                // Tags are fields 10, 20, … below Length − 5. For example, 26 fields give tags
                // t[10] and t[20], Company t[21] and Serial t[23].
                int a = 10, end = t.Length - 5;
                for (var i = a; i < end; i += 10)
                    tags.Add(t[i]);

                var d7 = Platform.CurrentMachine;
                var strd = d7;
                // Both values come from Platform.CurrentMachine; the second call happens only when
                // the first returned an empty string.
                if (string.Compare(strd, "", StringComparison.InvariantCultureIgnoreCase) == 0)
                    strd = Platform.CurrentMachine;

                // The user, machine, expiry and database checks run in that order, and each runs
                // only while Reason is empty, so the first failure's message is kept. A user
                // mismatch skips all the later checks.
                if (string.Compare(Username ?? "", Platform.CurrentUsername, StringComparison.InvariantCultureIgnoreCase) != 0)
                    _Reason = "This Licence is not for this user";
                else
                {
                    if (string.IsNullOrEmpty(_Reason))
                    {
                        // Compared case-insensitively; a licence machine of "*" accepts any
                        // computer.
                        if (string.Compare(strd, _Machine, StringComparison.InvariantCultureIgnoreCase) != 0 &&
                            string.Compare(_Machine, "*", StringComparison.InvariantCultureIgnoreCase) != 0)
                            _Reason = "This Licence is not for this computer";
                    }
                    if (string.IsNullOrEmpty(_Reason))
                    {
                        // Expiry has a midnight time, so on the expiry day itself the date is not
                        // greater and the licence passes; it fails from the next day.
                        if (Computer.Clock.GmtTime.Date > _Expiry)
                            _Reason = "This Licence has expired";
                    }

                    if (string.IsNullOrEmpty(_Reason))
                    {
                        // Only a SqlConnection is checked. A null connection or any other type
                        // skips the database and user tests.
                        if (connection is SqlConnection cn)
                        {
                            var cstrlow = GetConnectionString(cn).ToLowerInvariant();
                            // The connection string is lower-cased and three key names are tried
                            // in turn; each pattern needs a ';' after the value. For example,
                            // "server=x;database=geo;" yields "geo".
                            var res = StringHelper.TheHelper.ExtractExpression(cstrlow, "databasename=(?<c>.+?);");
                            if (string.Compare(res, "", StringComparison.InvariantCulture) == 0)
                               res = StringHelper.TheHelper.ExtractExpression(cstrlow, "database=(?<c>.+?);");
                            if (string.Compare(res, "", StringComparison.InvariantCulture) == 0)
                                res = StringHelper.TheHelper.ExtractExpression(cstrlow, "initial catalog=(?<c>.+?);");
                            if (string.IsNullOrEmpty(res))
                                _Reason = "The connection has no Database name";
                            else
                            {
                                var d4 = res;
                                var fichiers = tags;
                                // Tags are lower-cased and their key prefixes removed, so a tag
                                // "Database=Geo" matches "geo". A "*" tag accepts any database.
                                var source = fichiers != null
                                    ? fichiers
                                        .Select(pb => pb.ToLowerInvariant().Replace("databasename=", "")
                                            .Replace("database=", "").Replace("initial catalog=", "")).ToList()
                                    : null;
                                if (source != null && !source.Contains("*") && !source.Contains(d4))
                                    _Reason = "This Licence is not for this project database";

                                // The same tag list is matched against the connection's User ID.
                                // SqlConnectionStringBuilder gives "" when no User ID is set, so
                                // that case needs a "*" or an empty tag. This assignment has no
                                // empty-reason guard, so it replaces a database reason.
                                d4 = GetConnectionUserId(cn).ToLowerInvariant();
                                fichiers = tags;
                                source = fichiers != null
                                    ? fichiers.Select(pb => pb.ToLowerInvariant()
                                        .Replace("user id=", "").Replace("userid=", "")).ToList()
                                    : null;
                                if (source != null && !source.Contains("*") && !source.Contains(d4))
                                    _Reason =
                                        "This Licence is not for this server database user (" + d4 + ") on " + res;
                            }
                        }
                    }
                }

                // IsDeveloper decodes the LicenseKey property, not the key argument. On success it
                // returns before the application tag check and keeps any reason already set.
                if (IsDeveloper())
                {
                    _Checked = true;
                    return;
                }
                // An empty tag list ends the check, setting a reason only if none exists yet.
                if (tags.Count <= 0)
                {
                    _Checked = true;
                    if (string.IsNullOrEmpty(_Reason))
                        _Reason = !tags.Contains("*")
                            ? "This Licence is not for any Application"
                            : "This Licence is not for any Project";
                    return;
                }

                // GetEntryAssembly can return null, hence the guard. The tags are compared as
                // stored while the names are lower-cased, so only lower-case tags can match the
                // names.
                var info1 = Assembly.GetEntryAssembly()?.GetName();
                var info2 = Assembly.GetExecutingAssembly().GetName();
                if (tags.Contains("*") ||
                    tags.Contains(Platform.CurrentApplication.ToLowerInvariant()) ||
                    (info1 != null && tags.Contains(info1.Name.ToLowerInvariant())) ||
                    tags.Contains(info2.Name.ToLowerInvariant()))
                    _Checked = true;
                else
                {
                    // Checked is true on both branches; validity is read from Reason being empty.
                    _Checked = true;
                    if (string.IsNullOrEmpty(_Reason))
                        _Reason = "This licence is not for " + Platform.CurrentApplication;
                }
            }
            catch (Exception ex)
            {
                // Catches index errors from too few fields, parse errors and similar failures,
                // marking the licence checked with the exception message unless a reason exists.
                _Checked = true;
                if (string.IsNullOrEmpty(_Reason))
                    _Reason = ex.Message;
            }
        }

        private static string GetConnectionString(SqlConnection a) => a.ConnectionString;
        private static string GetConnectionUserId(SqlConnection a) => new SqlConnectionStringBuilder(
            a.ConnectionString).UserID;

        /// <summary>
        /// A Platform Specific resolution of the Local application directory.
        /// <para>
        /// WINDOWS : %localappdata%\BrireLix\{application}
        /// </para>
        /// </summary>
        public static string GetLicenseFileName()
        {
            // The folder is named after whichever assembly calls this method.
            return Path.Combine(Platform.AppDataDirectory, "BrireLix", Assembly.GetCallingAssembly().GetName().Name ?? "");
        }

        public string GetApplicationLicenseFileName()
        {
            // Gives AppDataDirectory\BrireLix\<name>\<name>\Application, where each name comes
            // from GetCallingAssembly at that call.
            return Path.Combine(GetLicenseFileName(), Assembly.GetCallingAssembly().GetName().Name ?? "", Application);
        }

        public string GetApplicationKeyFromFile()
        {
            // A missing file gives "". Otherwise the inner text of every license element is joined
            // in document order. A null XmlResolver stops external DTDs and entities being
            // fetched.
            var strPath = Path.Combine(GetApplicationLicenseFileName() ?? "", "license.cfg");
            if (!File.Exists(strPath))
                return "";

            var doc = new XmlDocument { XmlResolver = null };
            doc.Load(strPath);

            var str = "";
            foreach (XmlNode node in doc.GetElementsByTagName("license"))
                str += node.InnerText;

            return str;
        }

        public static string GetKeyFromFile()
        {
            // A machine-wide file under the lower-case "brirelix" folder with no per-application
            // part; the constructor sets this as the default loader.
            var strPath = Path.Combine(Platform.AppDataDirectory, "brirelix");
            var file = Path.Combine(strPath, "license.cfg");
            if (!File.Exists(file))
                return "";

            var doc = new XmlDocument { XmlResolver = null };
            doc.Load(file);

            var str = "";
            foreach (XmlNode node in doc.GetElementsByTagName("license"))
                str += node.InnerText;

            return str;
        }

        public string Username { get; set; }

        /// <summary>
        /// Write-only. Serialize writes the value back only when SavePassword is true.
        /// </summary>
        public string Password
        {
            set => _Password = value;
        }

        public string Application { get; set; }

        public bool SavePassword { get; set; }


        /// <summary>
        /// Signifies whether the Licence is active and valid.
        /// </summary>
        public bool Checked => _Checked;

        /// <summary>
        /// If the licence is not valis, a reason is given.  This should be 
        /// displayed on the face of the product before core-dumping.
        /// </summary>
        public string Reason => _Reason;

        /// <summary>
        /// The product covered by the license.
        /// </summary>
        public string Product => _Product;

        /// <summary>
        /// The product edition covered by the license.
        /// </summary>
        public string Edition => _Edition;

        /// <summary>
        /// The only machines that are license for.
        /// </summary>
        public string Machine => _Machine;

        /// <summary>
        /// The license expiry date.
        /// </summary>
        public DateTime Expiry => _Expiry;

        /// <summary>
        /// The registered Company name.
        /// </summary>
        public string Company => _Company;

        /// <summary>
        /// Installation serial number
        /// </summary>
        public string Serial => _Serial;

        /// <summary>
        /// A function to ask for the password in the UI.  This is fed the Parameters class reference and must return true to proceed to the next step or false to pick up the keys from elsewhere.
        /// </summary>
        public Func<Parameters, bool> PromptPassword { get; set; }

        /// <summary>
        /// Converts all the Parameters Data into 1 line of text.
        /// </summary>
        public override string ToString()
        {
            // Writes the XML from Serialize without indentation, zips it and base64-encodes it,
            // then applies From7Bit. GetLicenseString produces the same text without that last
            // step.
            var output = new MemoryStream();
            var objXmlTextWriter = new XmlTextWriter(output, null);
            objXmlTextWriter.Formatting = System.Xml.Formatting.None;
            objXmlTextWriter.WriteStartDocument();
            this.Serialize(objXmlTextWriter);
            objXmlTextWriter.WriteEndDocument();
            objXmlTextWriter.Flush();
            output.Position = 0;
            var result = StringOps.TheOps.From7Bit(((byte[])output.ToArray().Zip()).ToBase64());
            output.Close();
            return result;
        }

        private void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("Parameters");
            // Cloud is the default branch and the only one that also writes the server URL.
            switch (LicenseType)
            {
                case LicenseTypeEnum.File:
                    writer.WriteElementString("Mode", "LocalFile");
                    break;
                case LicenseTypeEnum.Server:
                    writer.WriteElementString("Mode", "ClientServer");
                    break;
                default:
                    writer.WriteElementString("Mode", "Cloud");
                    writer.WriteElementString("Server", ServerUrl);
                    break;
            }

            // A blank LicenseKey falls back to the public Key field.
            if (string.IsNullOrWhiteSpace(LicenseKey))
                writer.WriteElementString("Key", Key);
            else
                writer.WriteElementString("Key", LicenseKey);
            writer.WriteElementString("Username", Username);
            if (SavePassword)
                writer.WriteElementString("Password", _Password);
            writer.WriteElementString("Productid", Application);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Rebuilds the Parameters from a string.
        /// </summary>
        /// <param name="value"></param>
        public void FromString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return;

            // The final character chooses the format: ':' or NUL goes to Deserialize, and anything
            // else is read as compressed base64 XML holding LicenseType and Key elements.
            switch (value[value.Length - 1])
            {
                case ':':
                    Deserialize(value);
                    return;
                case '\x0':
                    Deserialize(value);
                    return;
            }

            try
            {
                var o = ((byte[])value.FromBase64().FromCompressedBase64()).ToMemoryStream();
                using (var xmlReader = new XmlTextReader(o))
                {
                    xmlReader.XmlResolver = null;
                    xmlReader.Normalization = true;

                    while (xmlReader.Read())
                    {
                        if (xmlReader.IsStartElement())
                        {
                            switch (xmlReader.Name)
                            {
                                case "LicenseType":
                                    var s = xmlReader.ReadString();
                                    // Application is read here, so a null Application throws and
                                    // the catch below only traces the error. Any text other than
                                    // "file" gives Server, and Application "gaia" always gives
                                    // File.
                                    if (Application.ToLower() == "gaia")
                                        s = "file";
                                    LicenseType = s == "file" ? LicenseTypeEnum.File : LicenseTypeEnum.Server;
                                    break;
                                case "Key":
                                    LicenseKey = xmlReader.ReadString();
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced, so earlier fields read from the same input stay
                // assigned.
                System.Diagnostics.Trace.TraceInformation(ex.Message);
            }
        }

        /// <summary>
        /// Reads elements by name and skips unknown ones. A Mode other than LocalFile or
        /// ClientServer leaves LicenseType unchanged. Unlike FromString, this method lets
        /// exceptions reach the caller.
        /// </summary>
        private void Deserialize(string value)
        {
            using (var reader = new XmlTextReader(new MemoryStream(value.Unformat().Base64ToBytes().Unzip())))
            {
                reader.XmlResolver = null;
                var str = "nothing read";
                while (!reader.EOF)
                {
                    // Read is called before the node type is tested. ReadString then moves the
                    // reader past the element's text.
                    reader.Read();
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;
                    str = reader.Name;
                    switch (str)
                    {
                        case "Mode":
                            str = reader.ReadString();
                            if (str == "LocalFile")
                                LicenseType = LicenseTypeEnum.File;
                            else if (str == "ClientServer")
                                LicenseType = LicenseTypeEnum.Server;
                            break;
                        case "Server":
                            ServerUrl = reader.ReadString();
                            break;
                        case "Key":
                            LicenseKey = reader.ReadString();
                            break;
                        case "Username":
                            Username = reader.ReadString();
                            break;
                        case "Password":
                            Password = reader.ReadString();
                            break;
                        case "Productid":
                            Application = reader.ReadString();
                            break;
                    }
                }
            }
        }

        public Action<string> SaveParameters { get; set; }
        public Func<string> LoadParameters { get; set; }

        #region Helpers

        /// <summary>
        /// Returns th application-relevant registry key.
        /// </summary>
        public string RegistryKey => @"BrireLix\" + Application;

        /// <summary>
        /// Produces the same zipped base64 XML as ToString but without From7Bit; the using blocks
        /// dispose the writer and the stream.
        /// </summary>
        public string GetLicenseString()
        {
            using (var output = new MemoryStream())
            {
                using (var objXmlTextWriter = new XmlTextWriter(output, null))
                {
                    objXmlTextWriter.Formatting = System.Xml.Formatting.None;
                    objXmlTextWriter.WriteStartDocument();
                    this.Serialize(objXmlTextWriter);
                    objXmlTextWriter.WriteEndDocument();
                    objXmlTextWriter.Flush();
                    output.Position = 0;
                    return ((byte[])output.ToArray().Zip()).ToBase64();
                }
            }
        }

        /// <summary>
        /// Blank input is ignored, so the current settings stay as they are.
        /// </summary>
        public void SetLicenseString(string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
                FromString(value);
        }

        private bool _Checked;
        private string _Reason;
        private string _Edition;
        private string _Product;
        private string _Machine;
        private DateTime _Expiry;
        private string _Company;
        private string _Serial;
        /// <summary>
        /// Filled by CheckLicense with the tag fields of the last decoded licence.
        /// </summary>
        internal List<string> tags;
        private string _Password;
        /// <summary>
        /// Written by Serialize as the key whenever LicenseKey is blank.
        /// </summary>
        public string Key;
        public string ServerUrl;

        /// <summary>
        /// Only sets defaults in memory and does no I/O. It runs from the constructor before
        /// LoadParameters is assigned.
        /// </summary>
        private void ReadParameters()
        {
            _Reason = "";
            TOLERANCE2D = 1E-09;
            TOLERANCE3D = 1E-06;
            ARC_LINE_SEGMENT_COUNT = 20;
            BUFFER_ARC_LINE_SEGMENT_COUNT = 80;
            MAX_TOSTRING_SIZE = 100;
            LicenseType = LicenseTypeEnum.Cloud;
            LicenseKey = "";
            ServerUrl = "https://licensing.example/api/licensing/license";
            Key = "";
            Username = "";
            Password = "";
            Application = "";
            SavePassword = false;
            _Checked = false;
            _Reason = "";
            _Edition = "";
            _Company = "";
            _Machine = "";
            _Product = "";
            _Serial = "";
            _Expiry = new DateTime(1900, 1, 1);
            tags = new List<string>();
        }
        #endregion
    }
}
