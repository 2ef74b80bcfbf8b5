/*
 * Holds one shared set of geometry settings and the licence state, and checks that licence. The
 * async CheckLicense picks a path from LicenseType. File reads the .lic file next to the entry
 * assembly. Server and Cloud first check any local key and then try a cloud login, re-checking the
 * local key if the login fails. Both end in the string overload, which cleans up the key, tests
 * its prefix, writes the key back to disk if it changed, and for Server and Cloud may store an
 * AES-encrypted copy in SQL tables guarded by a checksum. Checked and Reason together drive
 * IsLicensed and AboutString. ToString and FromString carry three of the tolerance settings
 * through XML.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

using Microsoft.Data.SqlClient;

using BrireLix.Algorithms;
using BrireLix.Spatial;


using Newtonsoft.Json;

#nullable enable

namespace BrireLix.Spatial
{
    /// <summary>
    /// The class is sealed and its state lives mostly in instance properties, so every caller that
    /// uses TheParameters sees the same tolerances, credentials and licence result.
    /// </summary>
    public sealed class Parameters
    {
        /// <summary>
        /// Chooses which branch CheckLicense and the string overload follow. AboutString handles
        /// File and Server the same way and reports Perpetual as an unknown type.
        /// </summary>
        public enum LicenseTypeEnum
        {
            /// <summary>
            /// Key is checked through a cloud login and an AttachTo call that returns licensed
            /// resources.
            /// </summary>
            Cloud,
            /// <summary>
            /// Key is stored as a .lic file beside the entry assembly and needs no database.
            /// </summary>
            File,
            /// <summary>
            /// Like Cloud, but the string overload needs a SqlConnection to compute and store the
            /// metrics checksum.
            /// </summary>
            Server,
            // A licence without expiry (SpatialXL's WarnExpiry skips it); no check sets it.
            Perpetual
        };

        /// <summary>
        /// Shared instance created when the type is first used, so its constructor sets up
        /// CloudLicense before anything can read it.
        /// </summary>
        public static readonly Parameters TheParameters = new();

        //-------------------------------------------------------------------------
        internal List<string> AuxiliaryStrings = new();

        //-------------------------------------------------------------------------
        private string? m_password;

        //-------------------------------------------------------------------------
        private readonly BrireLix.Licensing.Cloud.Client.LicenseAccess? CloudLicense;

        //-------------------------------------------------------------------------
        public string? Key;

        //-------------------------------------------------------------------------
        public string? ServerUrl;

        //-------------------------------------------------------------------------
        public Parameters()
        {
            // The lambda reads ServerUrl each time it is called, so ServerUrl can be set after
            // construction. The null-forgiving operator lets a null value through unchanged.
            CloudLicense = new(() => ServerUrl!);
        }

        //-------------------------------------------------------------------------
        public string AboutString
        {
            get
            {
                // The text depends on type, then Checked, then Reason. For example, File with
                // Checked true, an empty Reason and Machine "*" shows "Any Machine" in place of
                // the machine name.
                return LicenseType switch
                {
                    LicenseTypeEnum.Cloud => Checked switch
                    {
                        false => "Cloud server not contacted",
                        _ => Reason.Length > 0
                            ? "Licensing Error \r\n" + Reason
                            : $"{Product} {Edition}\r\nUsername : {Username}\r\nCompany : {Company}\r\nDepartment : \r\nExpiry  : {Expiry.ToShortDateString()}"
                    },
                    LicenseTypeEnum.File or LicenseTypeEnum.Server => Checked switch
                    {
                        false => "No valid licence installed",
                        _ => Reason.Length > 0
                            ? "Licensing Error \r\n" + Reason
                            : Product + " " + Edition + "\r\nCompany : " + Company + "\r\nMachine : " + (Machine.CompareTo("*") == 0 ? "Any Machine" : Machine) + "\r\nExpiry  : " + Expiry.ToShortDateString()
                    },
                    _ => "Unknown license type",
                };
            }
        }

        //-------------------------------------------------------------------------
        public int MAX_TOSTRING_SIZE { get; set; }

        //-------------------------------------------------------------------------
        public double TOLERANCE2D { get; set; }

        //-------------------------------------------------------------------------
        public double TOLERANCE3D { get; set; }

        //-------------------------------------------------------------------------
        public int ARC_LINE_SEGMENT_COUNT { get; set; }

        //-------------------------------------------------------------------------
        public int BUFFER_ARC_LINE_SEGMENT_COUNT { get; set; }

        //-------------------------------------------------------------------------
        public LicenseTypeEnum LicenseType { get; set; }

        //-------------------------------------------------------------------------
        public string LicenseKey { get; set; } = "";

        //-------------------------------------------------------------------------
        public bool Checked { get; private set; }

        //-------------------------------------------------------------------------
        public string Reason { get; private set; } = "";

        //-------------------------------------------------------------------------
        public string Product { get; private set; }

        //-------------------------------------------------------------------------
        public string Edition { get; private set; }

        //-------------------------------------------------------------------------
        public string Machine { get; private set; }

        //-------------------------------------------------------------------------
        public DateTime Expiry { get; private set; }

        //-------------------------------------------------------------------------
        public string Company { get; private set; }

        //-------------------------------------------------------------------------
        public string Serial { get; private set; }

        //-------------------------------------------------------------------------
        public bool IsDeveloper()
        {
            // Any auxiliary string at all counts; their content is never looked at.
            return AuxiliaryStrings.Count > 0;
        }

        //-------------------------------------------------------------------------
        public bool IsLicensed()
        {
            // Both parts are needed, because the error paths can leave Checked and Reason out of
            // step with each other.
            return Checked && Reason.Length == 0;
        }

        //-------------------------------------------------------------------------
        private static byte[] ZapString(string? str)
        {
            // Reverses the characters before encoding, and the readers reverse them again after
            // decoding, so "AB-12" is stored as the bytes of "21-BA" and read back as "AB-12". A
            // null input gives an empty array.
            return Encoding.Default.GetBytes((str ?? "").ToCharArray().Reverse().ToArray());
        }

        //-------------------------------------------------------------------------
        public async Task CheckLicense()
        {
            // Each branch clears Checked and Reason first, so a stale result from an earlier check
            // never survives a new one.
            switch (LicenseType)
            {
                case LicenseTypeEnum.File:
                    try
                    {
                        Checked = false;
                        Reason = "";

                        // GetLicenseFileName is called from this assembly, so when it is a dll the
                        // entry assembly's path is used.
                        var stream = new FileStream(GetLicenseFileName(), FileMode.Open);
                        var writer = new BinaryReader(stream);

                        // The whole file is read into one buffer sized from the stream length.
                        var code = new byte[writer.BaseStream.Length];
                        writer.Read(code, 0, code.Length);

                        stream.Close();
                        writer.Close();

                        // The byte overload undoes the character reversal and catches its own
                        // exceptions. The catch below therefore mostly covers opening or reading
                        // the file.
                        CheckLicense(code, null);
                    }
                    catch (Exception)
                    {
                        // A missing or unreadable file also clears LicenseKey, so a later
                        // GetLicenseString returns an empty key.
                        LicenseKey = "";
                        Reason = "License code not found";
                        Checked = false;
                    }
                    break;

                case LicenseTypeEnum.Server:
                    {
                        Reason = "";
                        Checked = false;

                        // This path is passed as the connection argument. Because it is a string,
                        // the cast to SqlConnection in the string overload yields null, while the
                        // null check for Server still passes.
                        var applicationLicenseFile = Assembly.GetCallingAssembly().Location;

                        // GetKeyFromFile returns null when no file exists, so domLic records
                        // whether a local key was present before the login was tried.
                        var code = GetKeyFromFile();
                        bool domLic = code is not null;

                        if (domLic)
                            CheckLicense(code!, applicationLicenseFile);

                        try
                        {
                            // The login counts only if CloudLicense exists and the first tuple
                            // item is true. The callback answers "PromptPassword" requests through
                            // the PromptPassword delegate and returns null for any other request.
                            var loginSuceeded = CloudLicense is not null
                                && (await CloudLicense.LoginAsync(Username, m_password, ServerUrl, Application, CloudTimeoutMs,
                                                                  (string? API, object? arg) =>
                                                                  {
                                                                      if (API == "PromptPassword")
                                                                          return PromptPassword(this);
                                                                      else 
                                                                          return null;
                                                                  }
                                                                 )).Item1;

                            // A refused login is turned into an exception carrying the third item
                            // of LastResponse, so refusals and thrown errors share the catch block
                            // below.
                            if (!loginSuceeded)
                                throw new ApplicationException(CloudLicense.LastResponse.Item3!);

                        }
                        catch (Exception error1)
                        {
                            // The key file is read again after the failure. If a key is there it
                            // is re-checked, and then the authentication message replaces whatever
                            // Reason that check set.
                            code = GetKeyFromFile();

                            if (code is not null)
                            {
                                CheckLicense(code, applicationLicenseFile);
                                Reason = "Authentication Error!\r\n" + error1.Message;
                                Checked = false;
                                return;
                            } 
                            
                            // Reached only when no key file is present now. The error is recorded
                            // only if none was present at the start either.
                            if (!domLic)
                            {
                                Reason = "Authentication Error!\r\n" + error1.Message;
                                Checked = false;
                            }
                        }
                    }
                    break;

                case LicenseTypeEnum.Cloud:
                    {
                        Reason = "";
                        Checked = false;

                        var applicationLicenseFile = Assembly.GetCallingAssembly().Location;

                        var code = GetKeyFromFile();
                        bool domLic = code is not null;

                        if (domLic)
                            CheckLicense(code!, applicationLicenseFile);

                        try
                        {
                            // Unlike the Server branch, no ServerUrl argument is passed here.
                            var loginSuceeded = CloudLicense is not null
                                && (await CloudLicense.LoginAsync(Username, m_password, Application, CloudTimeoutMs,
                                                                  (API, arg) =>
                                                                  {
                                                                      if (API == "PromptPassword")
                                                                          return PromptPassword(this);
                                                                      else 
                                                                          return null;
                                                                  }
                                                                 )).Item1;

                            if (!loginSuceeded)
                                throw new ApplicationException(CloudLicense.LastResponse.Item3!);

                        }
                        catch (Exception error1)
                        {
                            code = GetKeyFromFile();

                            // No early return here, unlike Server. The check that follows is
                            // skipped anyway whenever a key existed at the start.
                            if (code is not null)
                            {
                                CheckLicense(code, applicationLicenseFile);
                                Reason = "Authentication Error!\r\n" + error1.Message;
                                Checked = false;
                            }

                            if (!domLic)
                            {
                                Reason = "Authentication Error!\r\n" + error1.Message;
                                Checked = false;
                            }
                        }
                    }
                    break;

                default:
                    // Perpetual, and any value outside the enum, ends with no check made and
                    // nothing licensed.
                    Reason = "";
                    Checked = false;
                    break;
            }

        }


        //-------------------------------------------------------------------------
        public void CheckLicense(string key, object? connection)
        {
            // Only a SqlConnection is used. Any other object, such as the assembly path string,
            // becomes null here.
            var sqlConnection = connection as SqlConnection;

            // Removes blanks and dashes before the prefix test. With Serial "AB12", the key
            // "AB12-TH 34\r\n" becomes "AB12TH34" and passes. A null Serial is treated as empty in
            // the concatenation below.
            var plainKey = key.Replace(" ", "")
                              .Replace("\r", "")
                              .Replace("\n", "")
                              .Replace("\t", "")
                              .Replace("-", "");

            // For Server, a missing connection object is rejected before the prefix test.
            if (connection == null && LicenseType == LicenseTypeEnum.Server)
            {
                LicenseKey = "";
                Reason = "License code not found";
                Checked = false;
            }
            else if (plainKey.StartsWith(Serial + "TH"))
            {
                switch (LicenseType)
                {
                    case LicenseTypeEnum.File:

                        // The raw key, separators included, is compared, so the same key in a
                        // different layout still triggers a rewrite. FileMode.Create replaces any
                        // existing file.
                        if (key != LicenseKey)
                        {
                            Reason = "Updated license key saved";

                            var stream = new FileStream(GetLicenseFileName(), FileMode.Create);
                            var writer = new BinaryWriter(stream);
                            writer.Write(ZapString(key));

                            stream.Close();
                            writer.Close();
                        }
                        break;

                    case LicenseTypeEnum.Server:

                        // The checksum is computed first, so this branch needs a live
                        // SqlConnection before anything is written.
                        var hash = GetServerChecksum(sqlConnection);

                        if (key != LicenseKey)
                        {
                            Reason = "Updated license key saved";

                            var stream = new FileStream(GetLicenseFileName(), FileMode.Create);
                            var writer = new BinaryWriter(stream);
                            writer.Write(ZapString(key));

                            stream.Close();
                            writer.Close();
                        }
                        // First see what the current table hash is.
                        bool processKey = true;


                        // UnProtect returns its input unchanged, so the stored hash is compared
                        // directly. A match means the table already holds this state and the
                        // encrypted write is skipped.
                        using (var command = sqlConnection!.CreateCommand())
                        {
                            command.CommandText = "SELECT [ChecksumTable].[Hash] FROM [ChecksumTable] WHERE [ChecksumTable].[TableName] = 'License'";
                            var tableHash = command.ExecuteScalar() as string;

                            if (tableHash != null && hash.Equals(UnProtect(tableHash)))
                                processKey = false;
                        }

                        if (processKey)
                        {
                            try
                            {
                                // The AES key is the UTF-16 bytes of Product, two bytes per
                                // character, so Product must be 8, 12 or 16 characters long. Any
                                // other length makes the Key setter throw, the empty catch
                                // swallows it, and both updates are skipped.
                                var iv = new byte[16];
                                var aes = System.Security.Cryptography.Aes.Create();

                                aes.Key = System.Text.Encoding.Unicode.GetBytes(Product);
                                aes.IV = iv;

                                var encryptor = aes.CreateEncryptor();

                                byte[] encryptedLicense;
                                using (MemoryStream ms = new())
                                {
                                    using (CryptoStream cs = new(ms, encryptor, CryptoStreamMode.Write))
                                    {
                                        // Disposing the StreamWriter flushes it, and disposing the
                                        // CryptoStream writes the final padded block, which is why
                                        // ToArray runs only after both inner using blocks have
                                        // closed.
                                        using (StreamWriter sw = new(cs))
                                            sw.Write(key);
                                    }

                                    encryptedLicense = ms.ToArray();
                                }

                                var base64License = Convert.ToBase64String(encryptedLicense);

                                using (var command = sqlConnection.CreateCommand())
                                {
                                    // There is no WHERE clause, so every row of the License table
                                    // gets the same base64 text.
                                    command.CommandText = "UPDATE [License] SET [License] = @license";
                                    command.CommandType = System.Data.CommandType.Text;
                                    command.Parameters.AddWithValue("@license", base64License);
                                    command.ExecuteNonQuery();
                                }

                                using (var command = sqlConnection.CreateCommand())
                                {
                                    // The license is written before the hash. If this update
                                    // fails, the next call sees a mismatch and writes the license
                                    // again.
                                    command.CommandText = "UPDATE [ChecksumTable] SET [Hash] = @hash WHERE [TableName] = 'License'";
                                    command.CommandType = System.Data.CommandType.Text;
                                    command.Parameters.AddWithValue("@hash", Protect(hash));
                                    command.ExecuteNonQuery();
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        break;

                    case LicenseTypeEnum.Cloud:


                        // A fresh LicenseAccess is built from the current credentials on each
                        // call, separate from the shared CloudLicense used by Login and Logout.
                        var cloudLicense = new BrireLix.Licensing.Cloud.Client.LicenseAccess(Username,
                                                                                                 m_password,
                                                                                                 ServerUrl,
                                                                                                 Application,
                                                                                                 CloudTimeoutMs,
                                                                                                 (string? API, object? arg) =>
                                                                                                 {
                                                                                                     if (API == "PromptPassword")
                                                                                                         return PromptPassword(this);
                                                                                                     else 
                                                                                                         return null;
                                                                                                 }
                                                                                                 );                                                                                            

                        // Success is judged only by whether any licensed resources come back; on
                        // failure the third item of LastResponse becomes the Reason.
                        cloudLicense.AttachTo(key);

                        if (cloudLicense.LicensedResources.Count == 0)
                        {
                            Reason = cloudLicense.LastResponse.Item3;
                            Checked = false;
                        }
                        else
                        {
                            // Reuses the hash and processKey variables declared in the Server
                            // section, since all sections of one switch share a single scope. The
                            // storage steps below match the Server branch.
                            hash = GetServerChecksum(sqlConnection);

                            if (key != LicenseKey)
                            {
                                Reason = "Updated license key saved";

                                var stream = new FileStream(GetLicenseFileName(), FileMode.Create);
                                var writer = new BinaryWriter(stream);
                                writer.Write(ZapString(key));

                                stream.Close();
                                writer.Close();
                            }

                            // First see what the current table hash is.
                            processKey = true;


                            using (var command = sqlConnection!.CreateCommand())
                            {
                                command.CommandText = "SELECT [ChecksumTable].[Hash] FROM [ChecksumTable] WHERE [ChecksumTable].[TableName] = 'License'";
                                var tableHash = command.ExecuteScalar() as string;

                                if (tableHash != null && hash.Equals(UnProtect(tableHash)))
                                    processKey = false;
                            }

                            if (processKey)
                            {
                                try
                                {
                                    var iv = new byte[16];
                                    var aes = System.Security.Cryptography.Aes.Create();

                                    aes.Key = System.Text.Encoding.Unicode.GetBytes(Product);
                                    aes.IV = iv;

                                    var encryptor = aes.CreateEncryptor();

                                    byte[] encryptedLicense;
                                    using (MemoryStream ms = new())
                                    {
                                        using (CryptoStream cs = new(ms, encryptor, CryptoStreamMode.Write))
                                        {
                                            using (StreamWriter sw = new(cs))
                                                sw.Write(key);
                                        }

                                        encryptedLicense = ms.ToArray();
                                    }

                                    var base64License = Convert.ToBase64String(encryptedLicense);

                                    using (var command = sqlConnection.CreateCommand())
                                    {
                                        command.CommandText = "UPDATE [License] SET [License] = @license";
                                        command.CommandType = System.Data.CommandType.Text;
                                        command.Parameters.AddWithValue("@license", base64License);
                                        command.ExecuteNonQuery();
                                    }

                                    using (var command = sqlConnection.CreateCommand())
                                    {
                                        command.CommandText = "UPDATE [ChecksumTable] SET [Hash] = @hash WHERE [TableName] = 'License'";
                                        command.CommandType = System.Data.CommandType.Text;
                                        command.Parameters.AddWithValue("@hash", Protect(hash));
                                        command.ExecuteNonQuery();
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        break;

                    default:
                        Reason = "";
                        Checked = false;
                        break;
                }
            }
            else
            {
                // A key whose cleaned form does not start with Serial followed by "TH" is rejected
                // whatever the licence type.
                Reason = "Invalid license code";
                Checked = false;
            }
        }

        //-------------------------------------------------------------------------
        public void CheckLicense(byte[] code, object? connection)
        {
            try
            {
                // Decodes with Encoding.Default and reverses the characters, undoing ZapString.
                // Protect returns the text unchanged before it reaches the string overload.
                CheckLicense(Protect(new string(Encoding.Default
                                                        .GetString(code)
                                                        .ToCharArray()
                                                        .Reverse()
                                                        .ToArray()))!,
                             connection);
            }
            catch
            {
                // Any exception only clears Checked and leaves Reason as it was, so a caller may
                // see Checked false with an empty Reason.
                Checked = false;
            }
        }

        //-------------------------------------------------------------------------
        private static string GetServerChecksum(SqlConnection? connection)
        {
            // Each row adds four bytes, the sum of its three integer columns. For example, 10, 2
            // and 300 give 312 as a four-byte integer in machine byte order. Row order changes the
            // hash, and an empty table hashes no bytes at all.
            var md5 = System.Security.Cryptography.MD5.Create();

            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT [PackageCount], [BoundsCount], [DatabaseSize] FROM [DatabaseMetrics]";

                using (var reader = command.ExecuteReader())
                {
                    // The addition is unchecked by default, so large metrics wrap around rather
                    // than throw.
                    while (reader.Read())
                        md5.TransformBlock(BitConverter.GetBytes(reader.GetInt32(0) + reader.GetInt32(1) + reader.GetInt32(2)), 0, 4, null, 0);
                }
            }

            // The empty final block completes the digest; Hash is only available after this call.
            md5.TransformFinalBlock(new Byte[0], 0, 0);

            return Convert.ToBase64String(md5.Hash!);
        }

        //-------------------------------------------------------------------------
        public static string? GetLicenseFileName()
        {
            // When the calling assembly is a dll, the entry assembly's path is used instead. For
            // example, Tool.exe gives Tool.lic beside it, because the text after the last dot is
            // replaced.
            var assemblyFName = (Assembly.GetCallingAssembly().Location.ToLower().EndsWith(".dll")
                                 ? Assembly.GetEntryAssembly()?.Location
                                 : Assembly.GetCallingAssembly().Location)!;

            var i = assemblyFName.LastIndexOf(".");

            return assemblyFName.Substring(0, i) + ".lic";
        }

        //-------------------------------------------------------------------------
        public string? GetApplicationLicenseFileName()
        {
            // Only the File type has an application licence file; every other type returns null
            // here.
            if (LicenseType == LicenseTypeEnum.File)
            {
                var assemblyFName = (Assembly.GetCallingAssembly().Location.ToLower().EndsWith(".dll")
                                        ? Assembly.GetEntryAssembly()?.Location
                                        : Assembly.GetCallingAssembly().Location)!;

                int i = assemblyFName.LastIndexOf(".");

                return assemblyFName.Substring(0, i) + ".lic";
            }

            return null;
        }

        //-------------------------------------------------------------------------
        public string? GetApplicationKeyFromFile()
        {
            // There is no existence check, so a missing file throws out of this method, unlike
            // GetKeyFromFile. The finally block still closes any stream that was opened.
            FileStream? stream = null;

            var fName = GetApplicationLicenseFileName();

            try
            {
                if (fName is not null)
                {
                    stream = new FileStream(fName, System.IO.FileMode.Open);
                    var writer = new System.IO.BinaryReader(stream);

                    // Reverses the decoded characters, as GetKeyFromFile does, to undo the order
                    // written by ZapString.
                    return new string(Encoding.Default
                                              .GetString(writer.ReadBytes((int)writer.BaseStream.Length))
                                              .ToCharArray()
                                              .Reverse()
                                              .ToArray());
                }
            }
            finally
            {
                stream?.Close();
            }

            return null;
        }

        //-------------------------------------------------------------------------
        public static string? GetKeyFromFile()
        {
            FileStream? stream = null;

            var fName = GetLicenseFileName();

            try
            {
                // A missing file gives null rather than an exception, which is what the Server and
                // Cloud branches rely on to set domLic.
                if (fName is not null && File.Exists(fName))
                {
                    stream = new FileStream(fName, FileMode.Open);
                    var writer = new BinaryReader(stream);

                    return new string(Encoding.Default
                                              .GetString(writer.ReadBytes((int)writer.BaseStream.Length))
                                              .ToCharArray()
                                              .Reverse()
                                              .ToArray());
                }
            }
            finally
            {
                stream?.Close();
            }

            return null;
        }

        //-------------------------------------------------------------------------
        public string? Username { get; set; }

        //-------------------------------------------------------------------------
        public string? Password
        {
            // Write-only. The value is kept privately and passed to LoginAsync and to each new
            // LicenseAccess.
            set => m_password = value;
        }

        //-------------------------------------------------------------------------
        public string? Application { get; set; }

        //-------------------------------------------------------------------------
        public bool SavePassword { get; set; }

        //-------------------------------------------------------------------------
        public Func<Parameters, bool>? PromptPassword { get; set; }

        //-------------------------------------------------------------------------
        public static string? Protect(string? str)
        {
            // Returns its argument unchanged, as UnProtect does, so stored hashes and keys are
            // compared as plain text.
            return str;
        }

        //-------------------------------------------------------------------------
        public static string? UnProtect(string? str)
        {
            return str;
        }

        //-------------------------------------------------------------------------
        public int CloudTimeoutMs { get; set; } = 5000;

        //-------------------------------------------------------------------------
        public async Task Login(string username, string password, string application)
        {
            // Builds a one-off LicenseAccess from the given credentials rather than the stored
            // ones. Only a failure touches state, setting Reason and clearing Checked; a success
            // changes nothing here.
            try
            {
                if (!await new BrireLix.Licensing.Cloud.Client.LicenseAccess(username, password, ServerUrl, application, CloudTimeoutMs,
                                                                                 (string? API, object? arg) =>
                                                                                 {
                                                                                     if (API == "PromptPassword")
                                                                                         return PromptPassword(this);
                                                                                     else 
                                                                                         return null;
                                                                                 }
                                                                                ).LoginAsync())
                    throw new ApplicationException("Access denied!");
            }
            catch (Exception error)
            {
                Reason = "Authentication Error!\r\n" + error.Message;
                Checked = false;
            }
        }

        //-------------------------------------------------------------------------
        private void AssemblyLoader_Click(object? sender, EventArgs e)
        {
            Debugger.Break();
        }

        //-------------------------------------------------------------------------
        private void Assembly_UnhandledException(object? sender, UnhandledExceptionEventArgs e)
        {
        }

        //-------------------------------------------------------------------------
        private void AssemblyLoader_Leave(object? sender, EventArgs e)
        {
        }

        //-------------------------------------------------------------------------
        public async Task Logout(string? error = null, string? stackTrace = null)
        {
            // Does nothing when there is no CloudLicense; otherwise the optional error and stack
            // trace are passed on to the logout call.
            if (CloudLicense is not null)
                await CloudLicense.LogoutAsync(error, stackTrace);
        }

        //-------------------------------------------------------------------------
        public string[] Resources => CloudLicense!.Resources;

        //-------------------------------------------------------------------------
        public override string ToString()
        {
            // Only the two tolerances and ARC_LINE_SEGMENT_COUNT are written, wrapped in a
            // Parameters element. MAX_TOSTRING_SIZE and BUFFER_ARC_LINE_SEGMENT_COUNT are not
            // kept.
            var stringWriter = new StringWriter();
            var xmlWriter = new XmlTextWriter(stringWriter);

            xmlWriter.WriteStartElement(nameof(Parameters));
            {
                Save(xmlWriter);
            }
            xmlWriter.WriteEndElement();

            // Flushing first makes sure the buffered XML reaches the StringWriter before its text
            // is read.
            xmlWriter.Flush();
            var result = stringWriter.ToString();
            stringWriter.Close();

            return result;
        }

        //-------------------------------------------------------------------------
        private void Save(XmlWriter writer)
        {
            writer.WriteStartElement("Double");
            writer.WriteAttributeString("Name", nameof(TOLERANCE2D));
            // Invariant culture keeps the decimal point as ".", for example "0.5" rather than
            // "0,5", to match the parsing in Load.
            writer.WriteAttributeString("Value", TOLERANCE2D.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();

            writer.WriteStartElement("Double");
            writer.WriteAttributeString("Name", nameof(TOLERANCE3D));
            writer.WriteAttributeString("Value", TOLERANCE3D.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();

            writer.WriteStartElement("Int32");
            writer.WriteAttributeString("Name", nameof(ARC_LINE_SEGMENT_COUNT));
            writer.WriteAttributeString("Value", ARC_LINE_SEGMENT_COUNT.ToString());
            writer.WriteEndElement();
        }

        //-------------------------------------------------------------------------
        public void FromString(string value)
        {
            // DTDs are prohibited and no resolver is set, so the parameter string cannot pull in
            // external content.
            var xmlReader = new XmlTextReader(new StringReader(value))
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null
            };

            // The first Read moves onto the root element. That element takes the else branch below
            // and is simply stepped past.
            xmlReader.Read();

            while (!xmlReader.EOF)
            {
                // Stops at the closing Parameters tag; without it the loop would go on to the end
                // of the input.
                if (xmlReader.Name == "Parameters" && !xmlReader.IsStartElement())
                {
                    break;
                }
                if (xmlReader.IsStartElement() && xmlReader.Name != "Parameters")
                {
                    // ReadOuterXml consumes the whole child element and moves past it, so no extra
                    // Read is needed in this branch.
                    Load(xmlReader.ReadOuterXml());
                }
                else
                {
                    xmlReader.Read();
                }
            }

            xmlReader.Close();
        }

        //-------------------------------------------------------------------------
        private void Load(string element)
        {
            // Elements with an unknown Name are ignored. A missing Value attribute gives null,
            // which Convert turns into 0.
            var node = XElement.Parse(element);
            var value = (string?)node.Attribute("Value");

            switch ((string?)node.Attribute("Name"))
            {
                case nameof(TOLERANCE2D):
                    TOLERANCE2D = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    break;

                case nameof(TOLERANCE3D):
                    TOLERANCE3D = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    break;

                case nameof(ARC_LINE_SEGMENT_COUNT):
                    ARC_LINE_SEGMENT_COUNT = Convert.ToInt32(value);
                    break;
            }
        }

        //-------------------------------------------------------------------------
        public Action<string>? SaveParameters { get; set; }

        //-------------------------------------------------------------------------
        public Func<string>? LoadParameters { get; set; }

        //-------------------------------------------------------------------------
        public string RegistryKey => "BrireLix\\" + Application;


        public string GetLicenseString()
        {
            // For Cloud the text comes from the shared CloudLicense resource as JSON. Every other
            // type returns LicenseKey as stored.
            return LicenseType switch
            {
                LicenseTypeEnum.Cloud => JsonConvert.SerializeObject(CloudLicense!.Resource),
                _ => LicenseKey,
            };
        }

        public void SetLicenseString(string value)
        {
            switch (LicenseType)
            {
                case LicenseTypeEnum.Cloud:
                    // For Cloud the JSON is read back into a resource and re-serialised into
                    // LicenseKey. GetLicenseString, though, reads from CloudLicense, not from
                    // LicenseKey.
                    LicenseKey = new BrireLix.Licensing.Cloud.Client.LicenseAccess(JsonConvert.DeserializeObject<BrireLix.Licensing.Cloud.Client.License.AuthResource>(value)).Serialize();
                    return;
                default:
                    LicenseKey = value;
                    return;
            }
        }

        //-------------------------------------------------------------------------
    }
}
