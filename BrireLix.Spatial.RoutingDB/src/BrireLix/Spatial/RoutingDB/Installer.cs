/*
 * Registers the CLR code in this assembly with a SQL Server database, removes it again, and stores
 * a hex-encoded key in a license table. Install, Uninstall and Upgrade each open one transaction
 * in _transaction, and CreateCommand attaches every command built after that to it, so a failure
 * rolls back all of those steps and rethrows. Install loads the assembly file, creates the schema,
 * then reflects over this assembly's types to create UDTs, scalar and table functions and
 * aggregates, mapping CLR types to SQL type names through _sysTypes. Each reflection pass runs
 * twice: once without a connection to count items for progress, and once with it to execute the
 * CREATE or DROP statements.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Data.SqlClient;
using System.IO;
using System.Reflection;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;

namespace BrireLix.Spatial.RoutingDB
{
    /// <summary>
    /// Simple class that is callable from outside the .NET assembly, 
    /// to install logic from within this very same assembly in a SQL server database.
    ///</summary>
    public class Installer
    {
        /// <summary>
        /// Set by Install, Uninstall and Upgrade and read by CreateCommand; while it is non-null,
        /// every command built here joins that transaction.
        /// </summary>
        SqlTransaction _transaction;
        /// <summary>
        /// Maps CLR types to SQL type names for parameter and return signatures. It starts with the
        /// fixed entries from GetSystypeMapping and gains one entry for each UDT that LoadUDTS
        /// creates, so a type missing here causes the function or aggregate that uses it to be
        /// skipped.
        /// </summary>
        Dictionary<Type, string> _sysTypes;

        public Installer()
        {
            _sysTypes = GetSystypeMapping();
        }

        /// <summary>
        /// Items counted or processed in the current pass; the counting pass leaves its total in
        /// ProgressMax, which ReportProgress divides by.
        /// </summary>
        int ProgressCount = 0;
        int ProgressMax = 0;

        /// <summary>
        /// Strips the begin and end marker text and reads the rest as consecutive two-character hex
        /// pairs. The remaining text must be hex digits only, because a line break or space left
        /// between the markers reaches byte.Parse and throws FormatException; an odd trailing
        /// character is dropped by the integer division. Example: "0aFF" yields the bytes 0x0A and
        /// 0xFF.
        /// </summary>
        byte[] ParseKey(string text)
        {
            text = text.Replace("-----BEGIN RSA PUBLIC KEY-----", string.Empty);
            text = text.Replace("-----END RSA PUBLIC KEY-----", string.Empty);
            byte[] buffer = new byte[text.Length / 2];

            for (int i = 0; i < buffer.GetLength(0); i++)
            {
                buffer[i] = byte.Parse(text.Substring(i * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            return buffer; 
        }

        /// <summary>
        /// Reads the whole file and parses it as ParseKey does, without touching the database.
        /// </summary>
        public byte[] LoadKey(string fileName)
        {
            string text = File.ReadAllText(fileName);
            return ParseKey(text);
        }

        public void Installkey(SqlConnection conn, string keyFile)
        {
            string keyText = File.ReadAllText(keyFile);
            InstallkeyText(conn, keyText);
        }

        /// <summary>
        /// Writes the parsed key into key_text on every row of gg_license_info, passed as a
        /// varbinary parameter rather than embedded in the SQL text; if the table has no rows,
        /// nothing changes and no error is raised.
        /// </summary>
        public void InstallkeyText(SqlConnection conn, string keyText)
        {
            byte[] keyData = ParseKey(keyText);

            SqlCommand cmd = CreateCommand(string.Empty, conn);
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = "update gg_license_info set key_text = @keyData;";
            cmd.Parameters.Add("@keyData", System.Data.SqlDbType.VarBinary);
            cmd.Parameters["@keyData"].Value = keyData;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Passes the active transaction when one is set, because SqlClient refuses to execute a
        /// command on a connection with a pending local transaction unless the command carries that
        /// transaction.
        /// </summary>
        private SqlCommand CreateCommand(string sqlCommand, SqlConnection coon)
        {
            if (_transaction != null)
            {
                return new SqlCommand(sqlCommand, coon, _transaction);
            }
            else
            {
                return new SqlCommand(sqlCommand, coon);
            }
        }

        /// <summary>
        /// Reads the server version and enables CLR before the transaction opens, so that
        /// configuration change stays in effect even if the rest rolls back. The assembly is
        /// created first because later objects name it in EXTERNAL NAME, and the schema is created
        /// before InstallUDT puts types and functions into it.
        /// </summary>
        public void Install(SqlConnection conn)
        {
            checkSqlVersion(conn);
            InstallInit(conn);

            _transaction = conn.BeginTransaction();
            try
            {
                // install functions
                InstallFunctions(conn);
                // install aggregates
                InstallUserDefinedAggregates(conn);
                // install sqlsystem-types
                InstallSystemtypes(conn);
                // install udt
                InstallUDT(conn);

                _transaction.Commit();
            }

            catch (Exception)
            {

                    // Undoes every statement run since BeginTransaction, then rethrows the
                    // original exception with its stack trace intact.
                    _transaction.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Drops objects in the reverse dependency order of Install: aggregates, types and
        /// functions first, then the schema once it is empty, and the assembly last, because SQL
        /// Server will not drop an assembly that objects still reference.
        /// </summary>
        public void Uninstall(SqlConnection conn)
        {
            checkSqlVersion(conn);_transaction = conn.BeginTransaction();
            try
            {
                // remove aggregates
                UninstallUserDefinedAggregates(conn);
                // remove udt
                UninstallUDT(conn);
                // remove systemtypes
                UninstallSystemtypes(conn);
                // remove functions
                UninstallFunctions(conn);
                
                _transaction.Commit();
            }
            catch (Exception)
            {
                _transaction.Rollback();
                throw;
            }
        }
        /// <summary>
        /// Upgrades assemblies and functions without removing any udt's
        /// </summary>
        /// <param name="conn"></param>
        public void Upgrade(SqlConnection conn)
        {
            // Only ALTER ASSEMBLY runs here, so the registered types, functions and aggregates
            // stay in place and bind to the replaced code; no version check or CLR configuration
            // is done.
            _transaction = conn.BeginTransaction();
            try
            {
                // reinstall functions
                ReinstallFunctions(conn);

                _transaction.Commit();
            }
            catch (Exception)
            {
                _transaction.Rollback();
                throw;
            }
        }

        private void InstallInit(SqlConnection conn)
        {
   

            // Turns on CLR integration for the whole server; RECONFIGURE WITH OVERRIDE applies the
            // option immediately.
            SqlCommand cmd = CreateCommand("EXEC sp_configure 'clr enabled', 1;RECONFIGURE WITH OVERRIDE", conn);
            cmd.ExecuteNonQuery();
        }

        private void InstallUserDefinedAggregates(SqlConnection conn)
        {
            SqlCommand cmd = CreateCommand("CREATE AGGREGATE %name FROM gg_route_analyzer.[%class];", conn);

            cmd.ExecuteNonQuery();
        }

        private void UninstallUserDefinedAggregates(SqlConnection conn)
        {
            // Looks in sys.objects for an aggregate (type AF) of that name in the
            // gg_route_analyzer schema first, so the drop is skipped instead of failing when the
            // aggregate is absent.
            SqlCommand cmd = CreateCommand("IF EXISTS (select * from sys.objects where " + 
                " type='AF' and " + 
                " OBJECT_SCHEMA_NAME(object_id) = 'gg_route_analyzer' and  "+
                " name = '%name') BEGIN DROP AGGREGATE gg_route_analyzer.[%name] END ", conn);
            cmd.ExecuteNonQuery();
        }

        private void InstallSystemtypes(SqlConnection conn)
        {
            // Creates the schema that holds the UDTs, functions and aggregates created later; if
            // the schema already exists this throws, and the whole install transaction rolls back.
            SqlCommand cmd = CreateCommand("CREATE SCHEMA gg_route_analyzer;", conn);
            cmd.ExecuteNonQuery();
        }

        private void UninstallSystemtypes(SqlConnection conn)
        {
            // DROP SCHEMA fails while the schema still holds objects, so Uninstall runs this only
            // after the aggregates and UninstallUDT have emptied it.
            SqlCommand cmd = CreateCommand("DROP SCHEMA gg_route_analyzer;", conn);
            cmd.ExecuteNonQuery();
        }

        private void InstallFunctions(SqlConnection conn)
        {
            // Registers the file this assembly was loaded from. Single quotes in the path are
            // doubled so it stays one T-SQL string literal. The server loads the file itself, so
            // the path must be readable by the SQL Server process.
            SqlCommand cmd = CreateCommand(@"CREATE ASSEMBLY gg_routing_ee AUTHORIZATION dbo FROM '%Asmlocation%' WITH PERMISSION_SET = safe; ".Replace("%Asmlocation%", typeof(Installer).Assembly.Location.Replace("'", "''")), conn);
            cmd.ExecuteNonQuery();
        }

        private void UninstallFunctions(SqlConnection conn)
        {

            // Must run after every object that references gg_routing_ee has been dropped.
            SqlCommand cmd = CreateCommand(@"DROP ASSEMBLY gg_routing_ee;",conn);
            cmd.ExecuteNonQuery();
        }

        private void ReinstallFunctions(SqlConnection conn)
        {
            // Replaces the code of the registered assembly from the same file path, quoted the
            // same way as in InstallFunctions.
            SqlCommand cmd = CreateCommand(@"ALTER ASSEMBLY gg_routing_ee FROM '%Asmlocation%' WITH PERMISSION_SET = safe;".Replace("%Asmlocation%", typeof(Installer).Assembly.Location.Replace("'", "''")), conn);
            cmd.ExecuteNonQuery();

        }

        /// <summary>
        /// The first pass, with a null connection, only increments ProgressCount, so ProgressMax
        /// holds the total before any percentage is reported. LoadUDTS runs first in both passes
        /// because it adds the UDT names to _sysTypes, and the later function and aggregate
        /// signatures look those names up.
        /// </summary>
        private void InstallUDT(SqlConnection coon)
        {
            ProgressCount = 0;
            LoadUDTS(null);
            LoadSqlFunctions(null);
            LoadFunctionsAggregates(null);
            LoadFunctions(null);
            ProgressMax = ProgressCount;
            // Reset so the executing pass counts from zero up toward ProgressMax.
            ProgressCount = 0;
            LoadUDTS(coon);
            LoadSqlFunctions(coon);
            LoadFunctionsAggregates(coon);
            LoadFunctions(coon);
        }

        /// <summary>
        /// Drops functions and aggregates before the types, since SQL Server will not drop a type
        /// still used in a signature; as in InstallUDT, the null-connection pass only counts.
        /// </summary>
        private void UninstallUDT(SqlConnection coon)
        {
            ProgressCount = 0;
            UnloadFunctions(null);
            UnloadFunctionsAggregates(null);
            UnloadSqlFunctions(null);
            UnloadUDTs(null);
            ProgressMax = ProgressCount;
            ProgressCount = 0;
            UnloadFunctions(coon);
            UnloadFunctionsAggregates(coon);
            UnloadSqlFunctions(coon);
            UnloadUDTs(coon);
        }

        /// <summary>
        /// Fixed CLR-to-SQL names. A CLR type absent here, such as DateTime or decimal, causes any
        /// function or aggregate using it to be skipped unless a UDT entry for it is added later.
        /// string maps to nvarchar(max), but SqlString and SqlChars map to varchar(max).
        /// </summary>
        static Dictionary<Type, string> GetSystypeMapping()
        {
            Dictionary<Type, string> sysTypes = new Dictionary<Type,string>();
            // primitives
            sysTypes[typeof(string)] = "nvarchar(max)";
            sysTypes[typeof(long)] = "bigint";
            sysTypes[typeof(int)] = "int";
            sysTypes[typeof(short)] = "smallint";
            sysTypes[typeof(byte)] = "tinyint";
            sysTypes[typeof(bool)] = "bit";
            sysTypes[typeof(double)] = "float";
            sysTypes[typeof(float)] = "real";
            // SqlTypes
            sysTypes[typeof(SqlBytes)] = "varbinary(max)";
            sysTypes[typeof(SqlString)] = "varchar(max)";
            sysTypes[typeof(SqlChars)] = "varchar(max)";
            return sysTypes;
        }

        /// <summary>
        /// Registrates all UDT's that is defined within this assembly.
        /// </summary>
        private void LoadUDTS(SqlConnection coon){
            // cmd stays null in the counting pass, and every use of it sits under a coon != null
            // check. One command object is reused, with its text rebuilt from the template for
            // each type.
            SqlCommand cmd = null;

            // command
            string createUDTCommand = "CREATE TYPE gg_route_analyzer.[%pname] EXTERNAL NAME gg_routing_ee.[%class]";

            if (coon != null)
            {
                cmd = CreateCommand(string.Empty, coon);
            }

            // types
            foreach (Type typeinfo in Assembly.GetExecutingAssembly().GetTypes())
            {
                // inherit is false, so only types that carry the attribute themselves count, not
                // subclasses of such types.
                object[] attr = typeinfo.GetCustomAttributes(typeof(SqlUserDefinedTypeAttribute), false);
                // is it udt ?
                if (attr != null && attr.GetLength(0) > 0)
                {
                    // Counted before the size check, so types skipped on older servers still count
                    // toward ProgressMax.
                    ProgressCount++;
                    if (coon != null)
                    {
                        // MaxByteSize -1 means unlimited size, which is accepted only when the
                        // major version is 10 or higher; every fixed size is accepted. With the
                        // default major version of 9, an unlimited-size type is skipped without
                        // error.
                        SqlUserDefinedTypeAttribute sqlat = attr[0] as SqlUserDefinedTypeAttribute;
                        // >=katmai && unlimited size || limited size
                        if ((sqlat.MaxByteSize == -1 && _sqlServerMajorVersion >= 10) ||
                            sqlat.MaxByteSize != -1)
                        {
                            //calculate the type name
                            string pName = typeinfo.Name;
                            // The attribute's Name, when non-empty, replaces the CLR type name as
                            // the SQL type name, while EXTERNAL NAME still uses the CLR name.
                            // Example: class Foo with Name "Bar" gives CREATE TYPE
                            // gg_route_analyzer.[Bar] EXTERNAL NAME gg_routing_ee.[Foo].
                            string SqlTypeName = sqlat.Name;
                            if (SqlTypeName != string.Empty && SqlTypeName != null)
                            {
                                pName = SqlTypeName;
                            }
                            //add this type tho the systypes (so we can use it in the definition of funcs and properties
                            _sysTypes[typeinfo] = "gg_route_analyzer.[" + pName + "]";
                            // replace tokens
                            cmd.CommandText = createUDTCommand;
                            cmd.CommandText = cmd.CommandText.Replace("%pname", pName);
                            cmd.CommandText = cmd.CommandText.Replace("%class", typeinfo.Name);
                            // create type
                            cmd.ExecuteNonQuery();

                            // Reported only after the CREATE TYPE succeeds, so the percentage
                            // reflects completed work.
                            ReportProgress(typeinfo.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the UDT's that are defined within this assembly.
        /// </summary>
        private void UnloadUDTs(SqlConnection coon)
        {
            // command
            string dropUDTCommand = @"DROP TYPE gg_route_analyzer.[FS_Hop];
                                         DROP TYPE gg_route_analyzer.[FS_Json];
                                         DROP TYPE gg_route_analyzer.[FS_Location];
                                         DROP TYPE gg_route_analyzer.[FS_Region];
                                         DROP TYPE gg_route_analyzer.[FS_Route];
                                         DROP TYPE gg_route_analyzer.[FS_Segment];
                                         DROP TYPE gg_route_analyzer.[FS_Selection];
                                         DROP TYPE gg_route_analyzer.[FS_SourceInfo];";
            // All eight types are dropped by one batch that counts as a single progress item. The
            // batch has no existence checks, so a missing type makes it throw and the whole
            // uninstall rolls back.
            ProgressCount++;
            if (coon != null)
            {
                SqlCommand cmd = CreateCommand(dropUDTCommand, coon);
                // drop types
                cmd.ExecuteNonQuery();
            }
        }

        private void LoadFunctionsAggregates(SqlConnection coon)
        {
            SqlCommand cmd = null;

            // command
            string createUDTCommand = "CREATE AGGREGATE gg_route_analyzer.[%method] (%paramsig) RETURNS %sqltype EXTERNAL NAME gg_routing_ee.[%method]";

            if (coon != null)
            {
                cmd = CreateCommand(string.Empty, coon);
            }

            // types
            foreach (Type typeinfo in Assembly.GetExecutingAssembly().GetTypes())
            {
                // inherit is true here, unlike LoadUDTS, so subclasses of an attributed aggregate
                // type are found as well.
                object[] attr = typeinfo.GetCustomAttributes(typeof(SqlUserDefinedAggregateAttribute), true);
                // is it udt ?
                if (attr != null && attr.GetLength(0) > 0)
                {
                    ProgressCount++;
                    if (coon != null)
                    {
                        // The signature comes from Terminate's return type and Accumulate's first
                        // parameter; if either has no SQL name in _sysTypes, the aggregate is
                        // counted but not created. Example: on type T, Terminate returning
                        // SqlString and Accumulate(double) give CREATE AGGREGATE
                        // gg_route_analyzer.[T] (@val float) RETURNS varchar(max) EXTERNAL NAME
                        // gg_routing_ee.[T].
                        if (_sysTypes.ContainsKey(typeinfo.GetMethod("Terminate").ReturnType) &&
                            _sysTypes.ContainsKey(typeinfo.GetMethod("Accumulate").GetParameters() [0].ParameterType))
                        {
                            string returnType = _sysTypes[typeinfo.GetMethod("Terminate").ReturnType];
                            string sourceType = "@val " + _sysTypes[typeinfo.GetMethod("Accumulate").GetParameters() [0].ParameterType];
                            // replace tokens
                            cmd.CommandText = createUDTCommand;
                            cmd.CommandText = cmd.CommandText.Replace("%method", typeinfo.Name);
                            cmd.CommandText = cmd.CommandText.Replace("%sqltype", returnType);
                            cmd.CommandText = cmd.CommandText.Replace("%paramsig", sourceType);
                            // create type
                            cmd.ExecuteNonQuery();

                            ReportProgress(typeinfo.Name);
                        }
                    }
                }
            }
        }

        private void UnloadFunctionsAggregates(SqlConnection coon)
        {
            // command
            string dropAggCommand = "IF OBJECT_ID(N'gg_route_analyzer.[%name]') IS NOT NULL DROP AGGREGATE gg_route_analyzer.[%name]";

            if (coon != null)
            {
                SqlCommand cmd = CreateCommand(string.Empty, coon);
                // drop aggregates
                foreach (Type typeinfo in Assembly.GetExecutingAssembly().GetTypes())
                {
                    // Drops each aggregate by its CLR type name, the same name
                    // LoadFunctionsAggregates uses; the OBJECT_ID guard lets absent aggregates
                    // pass without error.
                    if (typeinfo.GetCustomAttributes(typeof(SqlUserDefinedAggregateAttribute), true).GetLength(0) > 0)
                    {
                        cmd.CommandText = dropAggCommand.Replace("%name", typeinfo.Name);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        #region functions
        private void LoadFunctions(SqlConnection coon)
        {
            StringBuilder sigbuilder;
            string createFunctionCommand = "CREATE FUNCTION gg_route_analyzer.[%name] (%paramsig) RETURNS %sqltype EXTERNAL NAME gg_routing_ee.[%lib].[%class].[%method];";
            SqlCommand cmd = null;

            if (coon != null)
            {
                cmd = CreateCommand(string.Empty, coon);
            }

            // types
            foreach (Type typeinfo in Assembly.GetExecutingAssembly().GetTypes())
            {
                // GetMethods() without binding flags returns only public methods, so a non-public
                // attributed method is never registered.
                foreach (MethodInfo minfo in typeinfo.GetMethods())
                {
                    object[] attr = minfo.GetCustomAttributes(typeof(SqlMethodAttribute), true);

                    // is it attributed and static
                    if ((attr != null && attr.GetLength(0) > 0) && ((minfo.Attributes & MethodAttributes.Static) != 0))
                    {
                        // Starts true and is cleared by any parameter whose CLR type has no SQL
                        // name.
                        bool addfunction = true;
                        ParameterInfo[] parray = minfo.GetParameters();
                        sigbuilder = new StringBuilder();
         
                        // assemble signature
                        if (coon != null)
                        {
                            foreach (ParameterInfo pinfo in parray)
                            {
                                // A DefaultValueAttribute on a parameter becomes a T-SQL default,
                                // written as a quoted literal with single quotes doubled; its
                                // Value must be non-null for ToString. Example: a default of
                                // O'Neil becomes ='O''Neil'.
                                object[] dattr = pinfo.GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), true);
                                string defaultString = null;
                                if (dattr != null && dattr.GetLength(0) > 0)
                                {
                                    System.ComponentModel.DefaultValueAttribute dvattr = dattr[0] as System.ComponentModel.DefaultValueAttribute;
                                    defaultString = dvattr.Value.ToString();
                                }
                                // add "," if needed
                                if (sigbuilder.Length > 0)
                                {
                                   sigbuilder.Append(',');
                                }
                                // add "@"
                                sigbuilder.Append('@');
                                // add param name
                                sigbuilder.Append(pinfo.Name);
                                // Example: parameters (int count, string name) build the signature
                                // @count int,@name nvarchar(max).
                                sigbuilder.Append(' ');
                                // add sqltype
                                if (_sysTypes.ContainsKey(pinfo.ParameterType))
                                {
                                    sigbuilder.Append(_sysTypes[pinfo.ParameterType]);
                                    // Here a default is written only after a mapped type;
                                    // LoadSqlFunctions writes it in every case.
                                    if (defaultString != null)
                                    {
                                        //add default value
                                        sigbuilder.Append("='");
                                        sigbuilder.Append(defaultString.Replace("'", "''"));
                                        sigbuilder.Append('\'');
                                    }
                                }
                                else
                                {
                                    // special case: struct type -> only supported in SQL functions
                                    addfunction = false;
                                }
                            }
                        }

                        // Counted whether or not the function is created, so skipped methods still
                        // take a share of ProgressMax.
                        ProgressCount++;
                        if (coon != null && addfunction)
                        {
                            // replace tokens
                            cmd.CommandText = createFunctionCommand.Replace("%lib", typeinfo.Name);
                            cmd.CommandText = cmd.CommandText.Replace("%method", minfo.Name);
                            cmd.CommandText = cmd.CommandText.Replace("%paramsig", sigbuilder.ToString());

                            // create function
                            cmd.ExecuteNonQuery();

                            ReportProgress(minfo.Name);
                        }
                    }
                }
            }
        }


        private void UnloadFunctions(SqlConnection coon)
        {
            string dropFunctionCommand = "IF OBJECT_ID(N'gg_route_analyzer.[%name]') IS NOT NULL DROP FUNCTION gg_route_analyzer.[%name]";

            if (coon != null)
            {
                SqlCommand cmd = CreateCommand(string.Empty, coon);
                // drop functions
                foreach (Type typeinfo in Assembly.GetExecutingAssembly().GetTypes())
                {
                    foreach (MethodInfo minfo in typeinfo.GetMethods())
                    {
                        // Matches the same public static methods with SqlMethodAttribute that
                        // LoadFunctions considers, and drops each by method name under an
                        // OBJECT_ID guard.
                        if (minfo.IsStatic && minfo.GetCustomAttributes(typeof(SqlMethodAttribute), true).GetLength(0) > 0)
                        {
                            cmd.CommandText = dropFunctionCommand.Replace("%name", minfo.Name);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each comma-separated column must be exactly a name and a type separated by one space, or
        /// this throws. A column is accepted when its type starts with one of the listed prefixes,
        /// ignoring case, or equals a mapped SQL name, including UDT names added by LoadUDTS; any
        /// other type returns false. Example: "id int, label nvarchar(40)" passes, while "id  int"
        /// with two spaces throws.
        /// </summary>
        private bool IsValidTableDefinition(string tableDefinition)
        {
            foreach (string column in tableDefinition.Split(','))
            {
                string[] parts = column.Trim().Split(' ');
                if (parts.GetLength(0) != 2)
                {
                    throw new Exception("Invalid table definition: " + tableDefinition);
                }
                // known sql type or registered type ?
                if (!parts[1].StartsWith("nvarchar", StringComparison.CurrentCultureIgnoreCase) &&
                    !parts[1].StartsWith("varchar", StringComparison.CurrentCultureIgnoreCase) &&
                    !parts[1].StartsWith("varbinary", StringComparison.CurrentCultureIgnoreCase) &&
                    !parts[1].StartsWith("decimal", StringComparison.CurrentCultureIgnoreCase) &&
                    !parts[1].StartsWith("datetime", StringComparison.CurrentCultureIgnoreCase) &&
                    !_sysTypes.ContainsValue(parts[1]))
                {
                    return false;
                }
            }
            return true;
        }

        private void LoadSqlFunctions(SqlConnection coon)
        {
            StringBuilder sigbuilder;
            string createFunctionCommand = "CREATE FUNCTION gg_route_analyzer.[%method] (%paramsig) RETURNS %sqltype EXTERNAL NAME gg_routing_ee.[%lib].[%method];";
            SqlCommand cmd = null;

            if (coon != null)
            {
                cmd = CreateCommand(string.Empty, coon);
            }

            // types
            foreach (Type typeinfo in Assembly.GetExecutingAssembly().GetTypes())
            {
                foreach (MethodInfo minfo in typeinfo.GetMethods())
                {
                    object[] attr = minfo.GetCustomAttributes(typeof(SqlFunctionAttribute), true);

                    // is it attributed and static
                    if ((attr != null && attr.GetLength(0) > 0) && ((minfo.Attributes & MethodAttributes.Static) != 0))
                    {
                        string returnType = string.Empty;
                        bool addfunction = true;
                        SqlFunctionAttribute fattr = attr[0] as SqlFunctionAttribute;

                        // determine return type
                        if (coon != null)
                        {
                            // A non-empty TableDefinition makes this a table-valued function
                            // returning TABLE (definition); otherwise the CLR return type must be
                            // mapped. A definition that fails validation skips the function, but
                            // one that IsValidTableDefinition cannot split throws and aborts the
                            // install.
                            if (fattr.TableDefinition != null && fattr.TableDefinition != string.Empty)
                            {
                                if (!IsValidTableDefinition(fattr.TableDefinition))
                                {
                                    addfunction = false;
                                }
                                else
                                {
                                    returnType = "TABLE (" + fattr.TableDefinition + ")";
                                }
                            }
                            else if (_sysTypes.ContainsKey(minfo.ReturnType))
                            {
                                returnType = _sysTypes[minfo.ReturnType];
                            }
                            else
                            {
                                addfunction = false;
                            }
                        }

                        ParameterInfo[] parray = minfo.GetParameters();
                        sigbuilder = new StringBuilder();

                        // assemble signature
                        if (coon != null)
                        {
                            foreach (ParameterInfo pinfo in parray)
                            {
                                object[] dattr = pinfo.GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), true);
                                // string.Empty marks "no default", so a default whose text is
                                // empty is not written.
                                string defaultString = string.Empty;
                                if (dattr != null && dattr.GetLength(0) > 0)
                                {
                                    System.ComponentModel.DefaultValueAttribute dvattr = dattr[0] as System.ComponentModel.DefaultValueAttribute;
                                    defaultString = dvattr.Value.ToString();
                                }
                                // add "," if needed
                                if (sigbuilder.Length > 0)
                                {
                                    sigbuilder.Append(',');
                                }
                                // add "@"
                                sigbuilder.Append('@');
                                // add param name
                                sigbuilder.Append(pinfo.Name);
                                sigbuilder.Append(' ');
                                // add sqltype
                                if (_sysTypes.ContainsKey(pinfo.ParameterType))
                                {
                                    sigbuilder.Append(_sysTypes[pinfo.ParameterType]);
                                }
                                else
                                {
                                    addfunction = false;
                                }
                                // Unlike in LoadFunctions, the default is appended even after an
                                // unmapped type; such a function is skipped anyway because
                                // addfunction is false.
                                if (defaultString != string.Empty)
                                {
                                    //add default value
                                    sigbuilder.Append("='");
                                    sigbuilder.Append(defaultString.Replace("'", "''"));
                                    sigbuilder.Append('\'');
                                }
                            }
                        }

                        // Counted whether or not the function is created, as in LoadFunctions.
                        ProgressCount++;
                        if (coon != null && addfunction)
                        {
                            // replace tokens
                            cmd.CommandText = createFunctionCommand.Replace("%lib", typeinfo.Name);
                            cmd.CommandText = cmd.CommandText.Replace("%method", minfo.Name);
                            cmd.CommandText = cmd.CommandText.Replace("%paramsig", sigbuilder.ToString());
                            // Example: a static method Dist(double a, double b) returning double
                            // on class Geo gives CREATE FUNCTION gg_route_analyzer.[Dist] (@a
                            // float,@b float) RETURNS float EXTERNAL NAME
                            // gg_routing_ee.[Geo].[Dist];
                            cmd.CommandText = cmd.CommandText.Replace("%sqltype", returnType);

                            // create function
                            cmd.ExecuteNonQuery();

                            ReportProgress(minfo.Name);
                        }
                    }
                }
            }
        }

        private void UnloadSqlFunctions(SqlConnection coon)
        {
            string dropFunctionCommand = "IF OBJECT_ID(N'gg_route_analyzer.[%name]') IS NOT NULL DROP FUNCTION gg_route_analyzer.[%name]";

            if (coon != null)
            {
                SqlCommand cmd = CreateCommand(string.Empty, coon);
                // drop functions
                foreach (Type typeinfo in Assembly.GetExecutingAssembly().GetTypes())
                {
                    foreach (MethodInfo minfo in typeinfo.GetMethods())
                    {
                        // Matches public static methods with SqlFunctionAttribute and drops each
                        // by method name, under the same guard used for the others.
                        if (minfo.IsStatic && minfo.GetCustomAttributes(typeof(SqlFunctionAttribute), true).GetLength(0) > 0)
                        {
                            cmd.CommandText = dropFunctionCommand.Replace("%name", minfo.Name);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Receives the name of the item just created and the integer percentage of ProgressMax
        /// reached so far.
        /// </summary>
        public delegate void NotificationDelegate(string msg,int percentage);
        /// <summary>
        /// Public field; leave it null to run without progress callbacks.
        /// </summary>
        public NotificationDelegate ProgressNotification;

        void ReportProgress(string msg)
        {
            if (ProgressNotification != null)
            {
                // Integer arithmetic truncates: the 3rd of 8 items reports 300 / 8 = 37. Only the
                // executing install passes call this, after the counting pass has set ProgressMax.
                int percentage = ((100*ProgressCount)/ProgressMax);
                ProgressNotification(msg, percentage);
            }
        }

        /// <summary>
        /// Starts at 9 and is overwritten by checkSqlVersion; LoadUDTS compares it against 10.
        /// </summary>
        int _sqlServerMajorVersion = 9;

        public int SqlServerMajorversion
        {
            get { return _sqlServerMajorVersion; }
        }
        void checkSqlVersion(SqlConnection conn)
        {
            if (conn != null)
            {
                string versionCommand = "SELECT SERVERPROPERTY('productversion');";
                object serverVersion = CreateCommand(versionCommand, conn).ExecuteScalar();
                if (serverVersion != null)
                {
                    // Takes the text before the first dot of the product version as the major
                    // version. If that text is not an integer, int.TryParse writes 0 into the
                    // field instead of keeping 9. A null connection or null result leaves the
                    // field unchanged.
                    int.TryParse(serverVersion.ToString().Split('.')[0], out _sqlServerMajorVersion);
                }
            }
        }

    }
}
