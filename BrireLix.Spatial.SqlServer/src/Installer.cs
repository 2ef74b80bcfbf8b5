/*
 * Installs, upgrades and removes a SQL Server CLR assembly and the SQL objects it exposes, and can
 * describe those objects as XML. Install, Uninstall and Upgrade each open one transaction that
 * every command joins, run the steps in a fixed order, and commit, or roll back and rethrow on
 * failure. The object registration routines scan this assembly by reflection for UDT, function,
 * aggregate and procedure attributes and turn CLR signatures into T-SQL through the shared
 * typeTranslation map. Each routine runs twice: a counting pass with a null connection sets the
 * progress total, then a real pass executes and reports percentages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Reflection;
using System.Globalization;
using Microsoft.SqlServer.Server;
using System.ComponentModel;
using System.Xml;
using System.Security.Cryptography;

namespace BrireLix.Spatial.SqlServer
{
	public class Installer
	{
		/// <summary>
		/// When false, types whose SpatialTypeAttribute has IsMining set are skipped by installUDTs
		/// and by the mapping pass of docTypes.
		/// </summary>
		private bool installMiningObjects = false;
		/// <summary>
		/// Set by Install, Uninstall and Upgrade, then picked up by cmdNonQuery so that every
		/// command runs inside that transaction.
		/// </summary>
		private SqlTransaction tran = null;

		/// <summary>
		/// Receives the name of the object just created and the percentage of the counted total
		/// done so far.
		/// </summary>
		public delegate void NotificationDelegate(string msg, int percentage);

		#region building

		public Installer()
		{
		}

		/// <summary>
		/// Turns hex text into bytes, two digits per byte, after removing dashes and CRLF pairs;
		/// for example "0A-FF" becomes "0AFF" and then the bytes 0x0A and 0xFF. A trailing odd
		/// digit is ignored by the halved length, and a non-hex pair makes byte.Parse throw.
		/// </summary>
		byte[] parse(string hex)
		{
			hex = hex.Replace("-", "");
			hex = hex.Replace("\r\n", "");
			byte[] raw = new byte[hex.Length / 2];
			for (int i = 0; i < raw.GetLength(0); i++)
			{
				raw[i] = byte.Parse(hex.Substring((int)(i * 2), 2), NumberStyles.AllowHexSpecifier);
			}
			return raw;
		}

		public byte[] LoadKey(string fileName)
		{
			// Reads the whole file as text and decodes it with parse, with no database access.
			return parse(System.IO.File.ReadAllText(fileName));
		}

		public void Installkey(SqlConnection conn, string keyFile)
		{
			string hex = System.IO.File.ReadAllText(keyFile);
			// Reads the key text from the file and stores it through InstallkeyText.
			this.InstallkeyText(conn, hex);
		}

		/// <summary>
		/// Decodes the hex text, then deletes any existing row for the fixed product name before
		/// inserting the new bytes, so one call leaves one row for that product; the bytes go in as
		/// a varbinary parameter rather than as SQL text.
		/// </summary>
		public void InstallkeyText(SqlConnection conn, string keyText)
		{
			byte[] raw = parse(keyText);

			// Through cmdNonQuery the command joins the current transaction when one is set.
			SqlCommand cmd = cmdNonQuery("", conn);
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = "delete ST.Keys where product='SpatialServerDB'; insert into ST.Keys ([Product], [key]) values ('SpatialServerDB', @data); ";
			cmd.Parameters.Add("@data", SqlDbType.VarBinary);
			cmd.Parameters["@data"].Value = raw;

			cmd.ExecuteNonQuery();
		}

		public bool InstallMiningObjects { get { return installMiningObjects; } set { installMiningObjects = value; } }
		#endregion

		#region system control

		/// <summary>
		/// SqlClient requires a command on a connection with a pending local transaction to carry
		/// that transaction, so every command here is built through this helper.
		/// </summary>
		SqlCommand cmdNonQuery(string sql, SqlConnection c)
		{
			if (tran != null)
				return new SqlCommand(sql, c, tran);
			else
				return new SqlCommand(sql, c);
		}
		/// <summary>
		/// The version query runs before the transaction is opened. The steps are ordered by
		/// dependency: the assembly must exist before types and modules refer to it, the schema and
		/// tables before objects go into ST, and the SRID load last because it calls
		/// ST.LoadDefaultSRIDs.
		/// </summary>
		public void Install(SqlConnection conn)
		{
			getsqlserverversion(conn);

			tran = conn.BeginTransaction();

			try
			{
				installdll(conn);
				createschema(conn);
				createSpatialRefSysTable(conn);
				createKeysTable(conn);
				installAllTypes(conn);
				populatesrids(conn);

				tran.Commit();
			}
			catch (Exception){
				tran.Rollback();
				throw;
			}
		}

		/// <summary>
		/// Dependents go first: the two tables, then every procedure, aggregate, function and type
		/// in ST, and the assembly last, once nothing refers to it.
		/// </summary>
		public void Uninstall(SqlConnection conn)
		{
			getsqlserverversion(conn);

			tran = conn.BeginTransaction();

			try
			{
				uninstallSpatialRefSysTable(conn);
				uninstallKeysTable(conn);
				uninstallAllTypes(conn);
				uninstallassembly(conn);
				tran.Commit();
			}
			catch (Exception)
			{
				tran.Rollback();
				throw;
			}
		}

		/// <summary>
		/// Replaces the assembly bits and then creates any objects that do not yet exist. When the
		/// server reports error number 6288, the same transaction goes on to create the objects,
		/// runs CHECKTABLE on the tables flagged by checkBadData and commits; any other failure
		/// rolls back and rethrows.
		/// </summary>
		public void Upgrade(SqlConnection conn)
		{
			tran = conn.BeginTransaction();
			try
			{
				upgradeassembly(conn);
				installAllTypes(conn);
				tran.Commit();
			}
			catch (SqlException ex)
			{
				if (ex.Number == 6288)
				{
					try
					{
						installAllTypes(conn);
						checkBadData(conn);
						tran.Commit();
						return;
					}
					catch (Exception)
					{
						tran.Rollback();
						throw;
					}
				}
				tran.Rollback();
				throw;
			}
			catch (Exception)
			{
				tran.Rollback();
				throw;
			}
		}
		#endregion
		#region underlying installation/uninstallScripts

		#region schema
		void createschema(SqlConnection conn)
		{
			// CREATE SCHEMA must be the only statement in its batch, so it is run through a
			// dynamic execute inside the IF guard; the guard makes repeated installs harmless.
			cmdNonQuery(
				@"
				IF  NOT EXISTS (SELECT * FROM sys.schemas WHERE name = N'ST')
				begin
					declare @cmd varchar(2048)
					
					set @cmd = 'CREATE SCHEMA [ST] AUTHORIZATION [dbo]'
					
					execute (@cmd)
				end
				",
				conn).ExecuteNonQuery();
		}
		#endregion

		#region SpatialRefSysTable

		void createSpatialRefSysTable(SqlConnection conn)
		{
			// Created only when ST.SPATIAL_REF_SYS is missing, so existing rows survive a
			// reinstall.
			cmdNonQuery(
				@"
				IF NOT EXISTS (SELECT * FROM sys.tables inner join sys.schemas on sys.tables.schema_id = sys.schemas.schema_id and sys.schemas.name = 'ST' and sys.tables.name = 'SPATIAL_REF_SYS')
				CREATE TABLE ST.SPATIAL_REF_SYS
				(
					SRID int NOT NULL PRIMARY KEY,
					AUTH_NAME NVARCHAR(256),
					AUTH_SRID INT,
					SRTEXT NVARCHAR(2048)
				)
				",
				conn).ExecuteNonQuery();
		}

		void uninstallSpatialRefSysTable(SqlConnection conn)
		{
			cmdNonQuery(
				@"
				IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[ST].[SPATIAL_REF_SYS]') AND type in (N'U'))
				DROP TABLE [ST].[SPATIAL_REF_SYS]
				",
				conn).ExecuteNonQuery();
		}

		#endregion
		#region Keys Table
		void createKeysTable(SqlConnection conn)
		{
			// Holds the rows written by InstallkeyText; created only if absent.
			cmdNonQuery(
				@"
				IF NOT EXISTS (SELECT * FROM sys.tables inner join sys.schemas on sys.tables.schema_id = sys.schemas.schema_id and sys.schemas.name = 'ST' and sys.tables.name = 'Keys')
				CREATE TABLE ST.Keys (
					[Product] varchar(255) NOT NULL,
					[Key] varbinary(max) NOT NULL
				)
				",
				conn).ExecuteNonQuery();
		}

		void uninstallKeysTable(SqlConnection conn)
		{
			cmdNonQuery(
				@"
				IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[ST].[Keys]') AND type in (N'U'))
				DROP TABLE [ST].[Keys]
				",
				conn).ExecuteNonQuery();
		}
		#endregion
		#region population


		void populatesrids(SqlConnection conn)
		{
			// Loads the default SRIDs only when the table is empty, so running Install again does
			// not add duplicate rows.
			cmdNonQuery(
				@"
				if not exists(select * from ST.SPATIAL_REF_SYS)
					execute ST.LoadDefaultSRIDs
				",
				conn
				).ExecuteNonQuery();
		}
		#endregion
		#region assembly

		void installdll(SqlConnection conn)
		{
			// Registers the assembly from the file this class was loaded from; single quotes in
			// the path are doubled so the path stays inside the T-SQL string literal. This
			// statement has no existence guard.
			cmdNonQuery(
				@"
				CREATE ASSEMBLY [SpatialServerDB]
				FROM
				'?' WITH PERMISSION_SET=UNSAFE".Replace(
@"?", typeof(Installer).Assembly.Location.Replace("'", "''")),
conn).ExecuteNonQuery();
		}

		void uninstallassembly(SqlConnection conn)
		{
			cmdNonQuery(
				@"
				IF  EXISTS (SELECT * FROM sys.assemblies asms WHERE asms.name = N'SpatialServerDB')
				DROP ASSEMBLY [SpatialServerDB]",
				conn).ExecuteNonQuery();
		}

		/// <summary>
		/// Replaces the registered assembly with the loaded file, with any quotes in the path
		/// doubled as in installdll.
		/// </summary>
		void upgradeassembly(SqlConnection conn)
		{
			cmdNonQuery(
				@"
				ALTER ASSEMBLY [SpatialServerDB]
				FROM
				'?' with unchecked data".Replace(
@"?", typeof(Installer).Assembly.Location.Replace("'", "''")),
				conn).ExecuteNonQuery();
		}

		void checkBadData(SqlConnection conn)
		{
			// Walks every table flagged with has_unchecked_assembly_data and runs DBCC CHECKTABLE
			// on each, using its quoted schema and table name.
			cmdNonQuery(
				@"
                    declare c cursor local for
                      select quotename( schema_name(schema_id) ) + '.' + quotename(name) name
                      from sys.tables
                      where has_unchecked_assembly_data = 1

                    open c
                    declare @tn varchar(max) 
                    fetch next from c into @tn
                    while @@FETCH_STATUS = 0
                    begin
	                    declare @sql nvarchar(max) = 'dbcc checktable(''' + @tn + ''')'
	                    --print @sql
	                    exec (@sql)
	                    fetch next from c into @tn
                    end
                    close c
                    deallocate c
                ".Replace(
@"?", typeof(Installer).Assembly.Location),
				conn).ExecuteNonQuery();
		}
		#endregion
		#region types
		/// <summary>
		/// The null-connection calls only count objects into totalIndicator, which becomes total;
		/// the reset then lets the real pass count again, so doProgress can report totalIndicator
		/// out of total. UDTs go first because installUDTs adds their mappings to typeTranslation,
		/// which the function, aggregate and procedure signatures need.
		/// </summary>
		void installAllTypes(SqlConnection conn)
		{
			totalIndicator = 0;

			installUDTs(null);
			installUDFs(null);
			installAggregates(null);
			installProcedures(null);
			total = totalIndicator;

			totalIndicator = 0;
			#region reinstall

			installUDTs(conn);
			installUDFs(conn);
			installAggregates(conn);
			installProcedures(conn);
			#endregion
		}

		/// <summary>
		/// Same counting pass and real pass as installAllTypes. Procedures, aggregates and
		/// functions are dropped before types so that no module still depends on a type when the
		/// type is dropped.
		/// </summary>
		void uninstallAllTypes(SqlConnection conn)
		{
			totalIndicator = 0;

			uninstallAllProcedures(null);
			uninstallAllAggregates(null);
			uninstallAllFunctions(null);
			uninstallUDTs(null);
			total = totalIndicator;

			totalIndicator = 0;
			#region reinstall

			uninstallAllProcedures(conn);
			uninstallAllAggregates(conn);
			uninstallAllFunctions(conn);
			uninstallUDTs(conn);
			#endregion
		}

		/// <summary>
		/// Maps CLR parameter and return types to the T-SQL type text used in generated DDL;
		/// installUDTs and docTypes add one entry per UDT.
		/// </summary>
		Dictionary<Type, string> typeTranslation=initTypeTranslation();

		static private Dictionary<Type, string> initTypeTranslation()
		{
			return new Dictionary<Type,string>
			{
				{typeof(string), "NVarchar(4000)"},
				{typeof(int), "int"},
				{typeof(short), "smallint"},
				{typeof(byte), "tinyint"},
				{typeof(bool), "bit"},
				{typeof(double), "float"},
				{typeof(object), "sql_variant"},
				{typeof(SqlBytes), "varbinary(max)"},
				{typeof(SqlChars), "nvarchar(max)"},
				{typeof(SqlString), "nvarchar(max)"},
			};
		}

		/// <summary>
		/// Creates each UDT missing from ST. The SQL name is the attribute Name when it is set,
		/// otherwise the class name, while EXTERNAL NAME always uses the class name. Any execution
		/// error is rethrown with the type name.
		/// </summary>
		void installUDTs(SqlConnection conn)
		{
			string cmdtmpl =
@"
if not exists(select * from sys.types where schema_name(schema_id) = 'ST' and name = '?d') CREATE TYPE [ST].[?d] EXTERNAL NAME [SpatialServerDB].[BrireLix.Spatial.SqlServer.?c]";

			SqlCommand cmd = null;
			if (conn != null)
				cmd = cmdNonQuery("", conn);

			foreach (Type type in typeof(Installer).Assembly.GetTypes())
			{
				// The mining check comes before the UDT attribute check, so excluded classes are
				// neither counted nor registered.
				object[] attrs = type.GetCustomAttributes(typeof(SqlUserDefinedTypeAttribute), false);
				if (!installMiningObjects)
				{
					object[] spatialTypeAttributes = type.GetCustomAttributes(typeof(SpatialTypeAttribute), true);
					if (spatialTypeAttributes != null &&
						spatialTypeAttributes.Length > 0 &&
						(spatialTypeAttributes[0] as SpatialTypeAttribute).IsMining)
						continue;
				}
				if (attrs != null && attrs.GetLength(0) > 0)
				{
					// Counted in both passes; only the pass with a connection executes and reports
					// progress.
					totalIndicator += 1;
					if (conn != null)
					{

						SqlUserDefinedTypeAttribute sudt = attrs[0] as SqlUserDefinedTypeAttribute;
						string typename = type.Name;
						string baseName = sudt.Name;
						if (baseName != "" && baseName != null)
							typename = baseName;
						// The indexer replaces an entry already present, so a second pass over
						// the same Installer with a connection, such as the installAllTypes call
						// repeated after a 6288 failure in Upgrade, keeps the same mapping.
						typeTranslation[type] = "[ST].[" + typename + "]";
						// ?d is the SQL type name and ?c the CLR class name inside the namespace.
						cmd.CommandText = cmdtmpl.Replace("?d", typename).Replace("?c", type.Name);

						try
						{
							cmd.ExecuteNonQuery();
						}
						catch (Exception ex)
						{
							throw new Exception("Unable to register type " + type.Name + ": " + ex.Message);
						}
						doProgress(type.Name);
					}
				}
			}
		}

		/// <summary>
		/// Drops every assembly type in ST with one cursor batch, so it adds one unit to the
		/// progress count however many types exist.
		/// </summary>
		private void uninstallUDTs(SqlConnection conn)
		{
			string cmdtmpl =
@"
				declare csr cursor local for 
					SELECT at.name FROM sys.assembly_types at INNER JOIN sys.schemas ss on at.schema_id = ss.schema_id WHERE ss.name=N'ST'

				open csr

				declare @name varchar(100)
				declare @sql varchar(2000)

				fetch next from csr into @name

				while @@fetch_status = 0
				begin
					set @sql = 'drop type [ST].[' + @name + ']'
					execute (@sql)

					fetch next from csr into @name
				end 

				close csr
				deallocate csr";

			totalIndicator += 1;
			if (conn != null)
				cmdNonQuery(cmdtmpl, conn).ExecuteNonQuery();
		}
		#endregion
		#region procedures
		/// <summary>
		/// Creates a procedure for each public method marked SqlProcedure on a class that is not a
		/// UDT. A parameter with a DefaultValue gets "= value", quoted only for string parameters;
		/// a parameter whose type has no mapping clears couldInstall, so that procedure is skipped
		/// but still counted.
		/// </summary>
		void installProcedures(SqlConnection conn)
		{
			string cmdtmpl =
@"
                if NOT EXISTS(select * from sys.objects where type = 'PC' and schema_name(schema_id) = 'ST' and name = '?n') BEGIN
                    declare @sql varchar(4000) = '
		                CREATE PROCEDURE [ST].[?n]
			                ?p
		                WITH EXECUTE AS CALLER
		                AS
		                EXTERNAL NAME [SpatialServerDB].[BrireLix.Spatial.SqlServer.?t].[?n]'
                    exec (@sql)
                END
                ";
			SqlCommand cmd = null;
			if (conn != null)
				cmd = cmdNonQuery("", conn);

			foreach (Type type in typeof(Installer).Assembly.GetTypes())
			{
				object[] attrs = type.GetCustomAttributes(typeof(SqlUserDefinedTypeAttribute),true);
				if (attrs == null || attrs.GetLength(0) == 0) //ignore UDTs
				{
					foreach (MethodInfo methodInfo in type.GetMethods())
					{
						attrs = methodInfo.GetCustomAttributes(typeof(SqlProcedureAttribute),true);
						if (attrs != null && attrs.GetLength(0) > 0)
						{
							bool couldInstall = true;
							ParameterInfo[] paramInfos = methodInfo.GetParameters();
							StringBuilder sb = new StringBuilder();
							if (conn != null)
								foreach (ParameterInfo paramInfo in paramInfos)
								{
									string defVal = null;
									attrs = paramInfo.GetCustomAttributes(typeof(DefaultValueAttribute), true);
									if (attrs != null && attrs.GetLength(0) > 0)
										defVal = (attrs[0] as DefaultValueAttribute).Value.ToString();

									if (sb.Length > 0)
										sb.Append(',');

									sb.Append('@');
									sb.Append(paramInfo.Name);
									sb.Append(' ');

									if (typeTranslation.ContainsKey(paramInfo.ParameterType))
									{
										sb.Append(typeTranslation[paramInfo.ParameterType]);
										if (defVal != null)
										{
											sb.Append(" = ");
											if (paramInfo.ParameterType == typeof(string))
												sb.Append('\'');
											sb.Append(defVal);
											if (paramInfo.ParameterType == typeof(string))
												sb.Append('\'');
										}
									}
									else
									{
										couldInstall = false;
									}
								}

							totalIndicator += 1;
							if (conn != null & couldInstall)
							{
								// The parameter list sits inside the @sql string literal, so its
								// quotes are doubled; for example "@mode NVarchar(4000) = 'x'"
								// becomes "@mode NVarchar(4000) = ''x''" in the batch. ?t is the
								// declaring class and ?n the method name.
								cmd.CommandText = cmdtmpl.Replace("?t", type.Name).Replace("?n", methodInfo.Name).Replace("?p", sb.ToString().Replace("'", "''"));
								try
								{
									cmd.ExecuteNonQuery();
								}
								catch (Exception ex)
								{
									throw new Exception("Unable to create procedure " + methodInfo.Name + "; " + ex.Message);
								}
								doProgress(methodInfo.Name);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Drops every T-SQL and CLR procedure in ST, one dynamic DROP per name returned by the
		/// cursor.
		/// </summary>
		private void uninstallAllProcedures(SqlConnection conn)
		{
			string cmdtmpl =
@"
				declare csr cursor local for 
					SELECT name FROM sys.objects WHERE type in (N'P', N'PC') and schema_id in (select schema_id from sys.schemas WHERE name=N'ST')

				open csr

				declare @name varchar(100)
				declare @sql varchar(2000)

				fetch next from csr into @name

				while @@fetch_status = 0
				begin
					set @sql = 'drop procedure [ST].[' + @name + ']'
					execute (@sql)

					fetch next from csr into @name
				end 

				close csr
				deallocate csr";

			if (conn != null)
				cmdNonQuery(cmdtmpl, conn).ExecuteNonQuery();
		}
		#endregion
		#region functions
		/// <summary>
		/// Checks a comma-separated column list such as "id int, name nvarchar(50)": each part must
		/// split into exactly two space-separated words, or it throws. The second word must start
		/// with one of the listed prefixes or equal a value in typeTranslation; for "id int", "int"
		/// is such a value, so the part passes.
		/// </summary>
		bool isValidValuedType(string valtype)
		{
			string[] parts = valtype.Split(',');
			foreach (string part in parts)
			{
				string[] parts2 = part.Trim().Split(' ');
				if (parts2.GetLength(0) != 2)
					throw new Exception("Table definition has unknown column syntax: " + valtype);

				if (
					!parts2[1].StartsWith("nvarchar", StringComparison.CurrentCultureIgnoreCase) &&
					!parts2[1].StartsWith("varchar", StringComparison.CurrentCultureIgnoreCase) &&
					!parts2[1].StartsWith("binary", StringComparison.CurrentCultureIgnoreCase) &&
					!parts2[1].StartsWith("varbinary", StringComparison.CurrentCultureIgnoreCase) &&
					!parts2[1].StartsWith("decimal", StringComparison.CurrentCultureIgnoreCase) &&
					!parts2[1].StartsWith("ST.GeometryPlus", StringComparison.CurrentCultureIgnoreCase) &&
					!typeTranslation.ContainsValue(parts2[1])
					)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Creates a function for each SqlFunction method on a class that is not a UDT. The return
		/// clause is TABLE(...) when TableDefinition is set, else the mapped return type; with
		/// neither, or with an unmapped parameter type, the function is skipped but still counted.
		/// Unlike procedures, every default is quoted whatever its type.
		/// </summary>
		void installUDFs(SqlConnection conn)
		{
			string cmdtmpl =
@"
                if NOT EXISTS(select * from sys.objects where (type = 'FT' or type = 'FS') and schema_name(schema_id) = 'ST' and name = '?n') BEGIN
                    declare @sql varchar(2000) = '
		                CREATE FUNCTION [ST].[?n](
			                ?p)
		                RETURNS ?r
		                WITH EXECUTE AS CALLER
		                AS
		                EXTERNAL NAME [SpatialServerDB].[BrireLix.Spatial.SqlServer.?t].[?n]'
                    execute (@sql)
                END
            ";
			SqlCommand cmd = null;
			if (conn != null)
				cmd = cmdNonQuery("", conn);

			foreach (Type type in typeof(Installer).Assembly.GetTypes())
			{
				object[] attrs = type.GetCustomAttributes(typeof(SqlUserDefinedTypeAttribute),true);
				if (attrs == null || attrs.GetLength(0) == 0) //ignore UDTs
				{
					foreach (MethodInfo methodInfo in type.GetMethods())
					{
						attrs = methodInfo.GetCustomAttributes(typeof(SqlFunctionAttribute),true);
						if (attrs != null && attrs.GetLength(0) > 0)
						{
							//valued type could be a declared table, so we must deconstruct the parameters
							string valType = "";
							bool couldInstall = true;
							SqlFunctionAttribute asFuncAttr = (attrs[0] as SqlFunctionAttribute);
							if (conn != null)
							{
								if (asFuncAttr.TableDefinition != null && asFuncAttr.TableDefinition != "")
									valType = " TABLE (" + asFuncAttr.TableDefinition + " ) ";
								else if (typeTranslation.ContainsKey(methodInfo.ReturnType))
									valType = typeTranslation[methodInfo.ReturnType];
								else
									couldInstall = false;
							}
							ParameterInfo[] paramInfos = methodInfo.GetParameters();
							StringBuilder sb = new StringBuilder();
							if (conn != null)
								foreach (ParameterInfo paramInfo in paramInfos)
								{
									attrs = paramInfo.GetCustomAttributes(typeof(DefaultValueAttribute), true);
									string defVal = "";
									if (attrs != null && attrs.GetLength(0) > 0)
										defVal = (attrs[0] as DefaultValueAttribute).Value.ToString();

									if (sb.Length > 0)
										sb.Append(',');

									sb.Append('@');
									sb.Append(paramInfo.Name);
									sb.Append(' ');
									if(typeTranslation.ContainsKey(paramInfo.ParameterType))
										sb.Append(typeTranslation[paramInfo.ParameterType]);
									else
										couldInstall = false;
									
									if (defVal != "")
									{
										sb.Append(" = '");
										sb.Append(defVal);
										sb.Append('\'');
									}
								}
							totalIndicator += 1;

							if (conn != null & couldInstall)
							{
								// As with procedures, quotes in the parameter list are doubled
								// because the whole CREATE FUNCTION text is itself a string
								// literal in @sql. On failure the generated command text is added
								// to the error message.
								cmd.CommandText = cmdtmpl.Replace("?t", type.Name).Replace("?n", methodInfo.Name).Replace("?p", sb.ToString().Replace("'", "''")).Replace("?r", valType);
								try
								{
									cmd.ExecuteNonQuery();
								}
								catch (Exception ex)
								{
									throw new Exception("Unable to create function " + methodInfo.Name + ": " + ex.Message + "\r\nCommand:\r\n" + cmd.CommandText);
								}
								doProgress(methodInfo.Name);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Drops scalar, inline and table-valued T-SQL functions and CLR scalar and table functions
		/// in ST, one dynamic DROP per name.
		/// </summary>
		void uninstallAllFunctions(SqlConnection conn)
		{
			string cmdtmpl =
@"
				declare csr cursor local for 
					SELECT name FROM sys.objects WHERE type in (N'FN', N'IF', N'TF', N'FS', N'FT') and schema_id in (select schema_id from sys.schemas WHERE name=N'ST')

				open csr

				declare @name varchar(100)
				declare @sql varchar(2000)

				fetch next from csr into @name

				while @@fetch_status = 0
				begin
					set @sql = 'drop function [ST].[' + @name + ']'
					execute (@sql)

					fetch next from csr into @name
				end 

				close csr
				deallocate csr";

			if (conn != null)
				cmdNonQuery(cmdtmpl, conn).ExecuteNonQuery();
		}
		#endregion
		#region aggregates


		/// <summary>
		/// Registers each SqlUserDefinedAggregate class under its own class name. The return type
		/// comes from Terminate and the parameter list from Accumulate; the aggregate is created
		/// only when the Terminate return type and the first Accumulate parameter type are both
		/// mapped.
		/// </summary>
		void installAggregates(SqlConnection conn)
		{
			string cmdtmpl =
@"
                if NOT EXISTS(select * from sys.objects where type = 'AF' and schema_name(schema_id) = 'ST' and name = '?n')
				CREATE AGGREGATE [ST].[?n]
				(?p)
				RETURNS ?r
				EXTERNAL NAME [SpatialServerDB].[BrireLix.Spatial.SqlServer.?n]";
			SqlCommand cmd = null;
			if (conn != null)
				cmd = cmdNonQuery("", conn);

			foreach (Type type in typeof(Installer).Assembly.GetTypes())
			{
				object[] attrs = type.GetCustomAttributes(typeof(SqlUserDefinedAggregateAttribute),true);
				if (attrs != null && attrs.GetLength(0) > 0)
				{
					totalIndicator += 1;
					if (conn != null)
						if (
							typeTranslation.ContainsKey(type.GetMethod("Terminate").ReturnType) &&
							typeTranslation.ContainsKey(type.GetMethod("Accumulate").GetParameters()[0].ParameterType)
						)
						{
							string valType = typeTranslation[type.GetMethod("Terminate").ReturnType];
							ParameterInfo[] paramInfos = type.GetMethod("Accumulate").GetParameters();
							StringBuilder sb = new StringBuilder();
							foreach (ParameterInfo paramInfo in paramInfos)
							{
								if (sb.Length != 0)
									sb.Append(',');
								sb.Append("@" + paramInfo.Name + " " + typeTranslation[paramInfo.ParameterType]);
							}
							// For this template ?n serves as both the aggregate name and the CLR
							// class in EXTERNAL NAME, so the two are always the same.
							cmd.CommandText = cmdtmpl.Replace("?n", type.Name).Replace("?r", valType).Replace("?p", sb.ToString());

							try
							{
								cmd.ExecuteNonQuery();
							}
							catch (Exception ex)
							{
								throw new Exception("Unable to register type " + type.Name + ": " + ex.Message);
							}
							doProgress(type.Name);
						}
				}//aggregate attr check
			}//foreach type
		}

		/// <summary>
		/// Drops every aggregate in ST, one dynamic DROP per name.
		/// </summary>
		void uninstallAllAggregates(SqlConnection conn)
		{
			string cmdtmpl =
@"
				declare csr cursor local for 
					SELECT name FROM sys.objects WHERE schema_id in (select schema_id from sys.schemas where name = 'ST') AND type = N'AF'
				open csr

				declare @name varchar(100)
				declare @sql varchar(2000)

				fetch next from csr into @name

				while @@fetch_status = 0
				begin
					set @sql = 'drop aggregate [ST].[' + @name + ']'
					execute (@sql)

					fetch next from csr into @name
				end 

				close csr
				deallocate csr";
			if (conn != null)
				cmdNonQuery(cmdtmpl, conn).ExecuteNonQuery();
		}


		#endregion

		#region report progression
		/// <summary>
		/// Running count of objects handled in the current pass; installAllTypes and
		/// uninstallAllTypes reset it before each pass.
		/// </summary>
		private int totalIndicator = 0;
		/// <summary>
		/// Object count from the last counting pass, the denominator for progress.
		/// </summary>
		private int total = 0;
		public NotificationDelegate ProgressNotification = null;

		/// <summary>
		/// Integer percentage of work done; for example, with total 40 the tenth object reports 100
		/// * 10 / 40 = 25. It is called only in the executing pass, after that pass has incremented
		/// totalIndicator.
		/// </summary>
		void doProgress(string state)
		{
			if (this.ProgressNotification != null)
			{
				int progress = 100 * totalIndicator / total;
				ProgressNotification(state, progress);
			}
		}

		#endregion

		#endregion
		#region get version
		/// <summary>
		/// Default major version, kept when the version query returns null.
		/// </summary>
		int sqlserverversion = 9;
		public int SqlServerMajorversion { get { return sqlserverversion; } }
		void getsqlserverversion(SqlConnection conn)
		{
			if (conn == null)
				return;

			// ProductVersion comes back as dotted text such as "15.0.2000.5"; the part before the
			// first dot is parsed, giving 15. If that part is not a number, TryParse leaves 0.
			object res =  cmdNonQuery("Select ServerProperty('ProductVersion')", conn).ExecuteScalar();
			if (res != null)
			{
				int.TryParse(res.ToString().Split('.')[0], out sqlserverversion);
			}
		}
		#endregion
		#region documentation

		private XmlWriter xw_committer = null;

		/// <summary>
		/// Builds an HTML file name from a SQL object name: brackets go, every dot becomes a dash,
		/// then "::" becomes "--". "ST.Shape::Make" becomes "ST-Shape--Make.html", and backslashes
		/// are kept, so "ST.Shape\Methods" becomes "ST-Shape\Methods.html".
		/// </summary>
		string getfilename(string fileName)
		{
			fileName = fileName.Replace("[", "");
			fileName = fileName.Replace("]", "");
			fileName = fileName.Replace('.', '-');	
			fileName = fileName.Replace("::", "--");
			
			return fileName + ".html";
		}

		/// <summary>
		/// The writer is created on the path and disposed by the using block after the document is
		/// written.
		/// </summary>
		public void GenerateDocumentation(string path)
		{
			using (XmlWriter xw = XmlWriter.Create(path))
			{
				GenerateDocumentation(xw);
				xw.Close();
			}
		}
		/// <summary>
		/// docTypes must run first because it rebuilds typeTranslation with the UDT mappings that
		/// the function, aggregate and procedure sections look up. The writer is stored in
		/// xw_committer, which every doc method writes through.
		/// </summary>
		public void GenerateDocumentation(XmlWriter xw)
		{
			xw_committer = xw;
			xw_committer.WriteStartElement("documentation");
			xw_committer.WriteAttributeString("assembly",typeof(Installer).Assembly.FullName);
			xw_committer.WriteAttributeString("generated", DateTime.Now.ToShortDateString());

			docTypes();
			docFunctions();
			docAgregates();
			docProcedures();

			xw_committer.WriteEndElement();
		}

		/// <summary>
		/// The first loop rebuilds typeTranslation and maps each included UDT to [ST].[name]. The
		/// second loop writes, for each UDT, its properties with mapped types, then its public
		/// instance methods and public static methods that have only mapped parameter types and a
		/// Void or mapped return.
		/// </summary>
		void docTypes()
		{
			Assembly asm = typeof(Installer).Assembly;
			typeTranslation = initTypeTranslation();
			foreach (Type type in asm.GetTypes())
			{
				object[] attrs = type.GetCustomAttributes(typeof(SqlUserDefinedTypeAttribute), false);
				if (attrs != null && attrs.GetLength(0) > 0)
				{
					if (!installMiningObjects)
					{
						object[] spatialTypeAttributes = type.GetCustomAttributes(typeof(SpatialTypeAttribute), true);
						if (spatialTypeAttributes != null &&
							spatialTypeAttributes.Length > 0 &&
							(spatialTypeAttributes[0] as SpatialTypeAttribute).IsMining)
							continue;
					}
					SqlUserDefinedTypeAttribute sudt = attrs[0] as SqlUserDefinedTypeAttribute;
					String typename = type.Name;
					string baseName = sudt.Name;
					if (baseName != "" && baseName != null)
						typename = baseName;
					typeTranslation.Add(type, "[ST].[" + typename + "]");
				}
			}


			xw_committer.WriteStartElement("types");
			xw_committer.WriteAttributeString("file", getfilename("Types"));

			foreach (Type type in asm.GetTypes())
			{
				object[] attrs = type.GetCustomAttributes(typeof(SqlUserDefinedTypeAttribute), false);
				if (attrs != null && attrs.GetLength(0) > 0)
				{
					SqlUserDefinedTypeAttribute sudt = attrs[0] as SqlUserDefinedTypeAttribute;
					String typename = type.Name;
					string baseName = sudt.Name;
					if (baseName != "" && baseName != null)
						typename = baseName;

					xw_committer.WriteStartElement("type");
					xw_committer.WriteAttributeString("name", "ST." + typename);
					xw_committer.WriteAttributeString("file", getfilename("ST." + typename));
					xw_committer.WriteStartElement("properties");
					xw_committer.WriteAttributeString("file", getfilename("ST." + typename + "\\Properties"));
					// Properties whose CLR type has no mapping are left out of the output.
					foreach (PropertyInfo pi in type.GetProperties())
					{
						string valType = "";
						if (typeTranslation.TryGetValue(pi.PropertyType, out valType))
						{
							xw_committer.WriteStartElement("property");
							xw_committer.WriteAttributeString("name", pi.Name);
							xw_committer.WriteAttributeString("type", valType);
							xw_committer.WriteAttributeString("file", getfilename("ST." + typename  + "\\Properties\\" + pi.Name));
							xw_committer.WriteEndElement();
						}
					}
					xw_committer.WriteEndElement();
					xw_committer.WriteStartElement("methods");
					xw_committer.WriteAttributeString("file", getfilename("ST." + typename + "\\Methods"));
					foreach (MethodInfo mi in type.GetMethods())
					{
						string valType = "";
						bool couldSar = true;
						foreach (ParameterInfo pi1 in mi.GetParameters())
						{
							if (!typeTranslation.TryGetValue(pi1.ParameterType, out valType))
							{ 
								couldSar = false;
								break;
							}
						}
						if (mi.IsStatic)
							couldSar = false;
						// IsSpecialName excludes property accessors and operator methods, which
						// are not listed as SQL methods.
						if (mi.IsSpecialName)
							couldSar = false;
						if (couldSar)
						{
							// Preset so that a void method keeps "Void": the || short-circuits and
							// TryGetValue never overwrites it.
							valType = "Void";
							if (mi.ReturnParameter.ParameterType.Name == "Void" || typeTranslation.TryGetValue(mi.ReturnParameter.ParameterType, out valType))
							{
								xw_committer.WriteStartElement("method");
								xw_committer.WriteAttributeString("name", mi.Name);
								xw_committer.WriteAttributeString("returns", valType);
								xw_committer.WriteAttributeString("file", getfilename("ST." + typename + "\\Methods\\" + mi.Name));
								foreach (ParameterInfo pi1 in mi.GetParameters())
								{
									xw_committer.WriteStartElement("parameter");
									xw_committer.WriteAttributeString("name", pi1.Name);
									typeTranslation.TryGetValue(pi1.ParameterType, out valType);
									xw_committer.WriteAttributeString("type", valType);
									xw_committer.WriteEndElement();
								}
								xw_committer.WriteEndElement();
							}
						}
					}
					xw_committer.WriteEndElement();

					xw_committer.WriteStartElement("staticmethods");
					xw_committer.WriteAttributeString("file", getfilename("ST." + typename + "\\StaticMethods"));
					{
						// Static methods are listed as "ST.name::method", the form used to call a
						// static method on a SQL CLR type.
						string prefix = "ST." + typename + "::";
						foreach (MethodInfo mi in type.GetMethods(BindingFlags.Static | BindingFlags.Public))
						{
							string valType = "";
							bool couldSar = true;
							foreach (ParameterInfo pi1 in mi.GetParameters())
							{
								if (!typeTranslation.TryGetValue(pi1.ParameterType, out valType))
								{ 
									couldSar = false;
									break;
								}
							}
							if (mi.IsSpecialName)
								couldSar = false;
							if (!mi.IsStatic)
								couldSar = false;
							if (couldSar)
							{
								valType = "Void";
								if (mi.ReturnParameter.ParameterType.Name == "Void" || typeTranslation.TryGetValue(mi.ReturnParameter.ParameterType, out valType))
								{
									xw_committer.WriteStartElement("method");
									xw_committer.WriteAttributeString("name", prefix + mi.Name);
									xw_committer.WriteAttributeString("returns", valType);
									xw_committer.WriteAttributeString("file", getfilename("ST." + typename + "\\StaticMethods\\" + prefix + mi.Name));
									foreach (ParameterInfo pi1 in mi.GetParameters())
									{
										xw_committer.WriteStartElement("parameter");
										xw_committer.WriteAttributeString("name", pi1.Name);
										typeTranslation.TryGetValue(pi1.ParameterType, out valType);
										xw_committer.WriteAttributeString("type", valType);
										xw_committer.WriteEndElement();
									}
									xw_committer.WriteEndElement();
								}
							}
						}
						// Closes staticmethods; the next line closes the enclosing type element.
						xw_committer.WriteEndElement();
						xw_committer.WriteEndElement();
					}
				}
			}




			// Closes the types element opened before the second loop.
			xw_committer.WriteEndElement();
		}
		/// <summary>
		/// Lists the same functions installUDFs would create with a connection: a table definition
		/// or mapped return, and only mapped parameter types. Defaults are written as plain
		/// attribute text, without the quoting added for DDL.
		/// </summary>
		void docFunctions()
		{
			xw_committer.WriteStartElement("functions");
			xw_committer.WriteAttributeString("file", getfilename("Functions"));
			foreach (Type type in typeof(Installer).Assembly.GetTypes())
			{
				object[] attrs = type.GetCustomAttributes(typeof(SqlUserDefinedTypeAttribute),true);
				if (attrs == null || attrs.GetLength(0) == 0) //ignore UDTs
				{
					foreach (MethodInfo methodInfo in type.GetMethods())
					{
						attrs = methodInfo.GetCustomAttributes(typeof(SqlFunctionAttribute),true);
						if (attrs != null && attrs.GetLength(0) > 0)
						{
							//valued type could be a declared table, so we must deconstruct the parameters
							string valType = "";
							bool couldInstall = true;
							SqlFunctionAttribute asFuncAttr = (attrs[0] as SqlFunctionAttribute);
							if (asFuncAttr.TableDefinition != null && asFuncAttr.TableDefinition != "")
								valType = " TABLE (" + asFuncAttr.TableDefinition + " ) ";
							else if (typeTranslation.ContainsKey(methodInfo.ReturnType))
								valType = typeTranslation[methodInfo.ReturnType];
							else
								couldInstall = false;
							if (couldInstall)
							{
								foreach (ParameterInfo paramInfo in methodInfo.GetParameters())
								{
									if (!typeTranslation.ContainsKey(paramInfo.ParameterType))
									{
										couldInstall = false;
										break;
									}
								}
							}
							if (couldInstall)
							{
								xw_committer.WriteStartElement("function");
								xw_committer.WriteAttributeString("name", "ST." + methodInfo.Name);
								xw_committer.WriteAttributeString("returns", valType);
								xw_committer.WriteAttributeString("file", getfilename("Functions\\" + methodInfo.Name));
								foreach (ParameterInfo paramInfo in methodInfo.GetParameters())
								{
									xw_committer.WriteStartElement("parameter");
									attrs = paramInfo.GetCustomAttributes(typeof(DefaultValueAttribute), true);
									string defVal = "";
									if (attrs != null && attrs.GetLength(0) > 0)
										defVal = (attrs[0] as DefaultValueAttribute).Value.ToString();

									xw_committer.WriteAttributeString("name", "@" + paramInfo.Name);
									xw_committer.WriteAttributeString("type", typeTranslation[paramInfo.ParameterType]);
									
									if (defVal != "")
										xw_committer.WriteAttributeString("default", defVal);
									
									xw_committer.WriteEndElement();
								}
								xw_committer.WriteEndElement();
							}
						}
					}
				}
			}
			xw_committer.WriteEndElement();
		}
		void docAgregates()
		{
			xw_committer.WriteStartElement("aggregates");
			xw_committer.WriteAttributeString("file", getfilename("Aggregates"));
			foreach (Type type in typeof(Installer).Assembly.GetTypes())
			{
				object[] attrs = type.GetCustomAttributes(typeof(SqlUserDefinedAggregateAttribute),true);
				if (attrs != null && attrs.GetLength(0) > 0)
				{
					if (
						typeTranslation.ContainsKey(type.GetMethod("Terminate").ReturnType) &&
						typeTranslation.ContainsKey(type.GetMethod("Accumulate").GetParameters()[0].ParameterType)
					)
					{
						string valType = typeTranslation[type.GetMethod("Terminate").ReturnType];
						string paramType = typeTranslation[type.GetMethod("Accumulate").GetParameters()[0].ParameterType];
						xw_committer.WriteStartElement("aggregate");
						xw_committer.WriteAttributeString("name", "ST." + type.Name);
						xw_committer.WriteAttributeString("returns", valType);
						xw_committer.WriteAttributeString("file", getfilename("Aggregates\\ST." + type.Name));
						xw_committer.WriteStartElement("parameter");
						xw_committer.WriteAttributeString("name", "@value");
						xw_committer.WriteAttributeString("type", paramType);
						xw_committer.WriteEndElement();
						xw_committer.WriteEndElement();
					}
				}//aggregate attr check
			}//foreach type
			xw_committer.WriteEndElement();
		}
		/// <summary>
		/// Every SqlProcedure method on a class that is not a UDT is listed, mapped or not; a
		/// parameter with an unmapped type is written without type or default attributes.
		/// </summary>
		void docProcedures()
		{
			xw_committer.WriteStartElement("procedures");
			xw_committer.WriteAttributeString("file", getfilename("Procedures"));
			object[] attrs;
			foreach (Type type in typeof(Installer).Assembly.GetTypes())
			{
				attrs = type.GetCustomAttributes(typeof(SqlUserDefinedTypeAttribute),true);
				if (attrs == null || attrs.GetLength(0) == 0) //ignore UDTs
				{
					foreach (MethodInfo methodInfo in type.GetMethods())
					{
						attrs = methodInfo.GetCustomAttributes(typeof(SqlProcedureAttribute),true);
						if (attrs != null && attrs.GetLength(0) > 0)
						{
							xw_committer.WriteStartElement("procedure");
							xw_committer.WriteAttributeString("name", "ST." + methodInfo.Name);
							xw_committer.WriteAttributeString("file", getfilename("Procedures\\ST." + methodInfo.Name));
							ParameterInfo[] paramInfos = methodInfo.GetParameters();
							foreach (ParameterInfo paramInfo in paramInfos)
							{
								attrs = paramInfo.GetCustomAttributes(typeof(DefaultValueAttribute), true);
								string defVal = null;
								if (attrs != null && attrs.GetLength(0) > 0)
									defVal = (attrs[0] as DefaultValueAttribute).Value.ToString();

								xw_committer.WriteStartElement("parameter");
								xw_committer.WriteAttributeString("name", "@" + paramInfo.Name);
								if (typeTranslation.ContainsKey(paramInfo.ParameterType))
								{
									xw_committer.WriteAttributeString("type", typeTranslation[paramInfo.ParameterType]);
									if (defVal != null)
										xw_committer.WriteAttributeString("default", defVal);
								}
								xw_committer.WriteEndElement();
							}

							xw_committer.WriteEndElement();
						}
					}
				}
			}
			xw_committer.WriteEndElement();
		}
		#endregion
	}
}
