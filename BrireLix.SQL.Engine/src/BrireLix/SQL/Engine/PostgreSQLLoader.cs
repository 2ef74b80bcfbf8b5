/*
 * Builds an SQLSource tree of databases, schemas, tables and columns for a PostgreSQL server by
 * running catalog queries over one open Npgsql connection. It first lists the databases that
 * aren't templates from pg_database. For each one, it queries information_schema for schemas, then
 * for the base tables in each schema, then for the columns of each table. Each object is added to
 * its parent as soon as it is read. The source is tagged with the PostgreSQL dialect name, which
 * is how Dialects.List finds its dialect, and stores the caller's connection string unchanged.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Npgsql;

namespace BrireLix.SQL.Engine
{
	/// <summary>
	/// Loads PostgreSQL schemas.
	/// </summary>
	public class PostgreSQLLoader : ISQLSourceLoader
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PostgreSQLLoader()
		{}
		
		/// <summary>
		/// Npgsql runs one command at a time on a connection, so each outer level is read in full
		/// before the commands of the next level run.
		/// </summary>
		private static DbDataReader Preload(NpgsqlCommand command)
		{
			DataTable rows = new DataTable();
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.Default))
				rows.Load(reader);
			return rows.CreateDataReader();
		}

		/// <summary>
		/// Reads all schemas and tables for a specific PostgreSQL source.
		/// </summary>
		/// <param name="connectionString">PostgreSQL connection string to open the source.</param>
		/// <param name="description">Description for the source.</param>
		/// <param name="restrictionValue">Not used.</param>
		/// <returns>The sql source populated with databases and tables.</returns>
		public SQLSource Load(string connectionString, string description, string restrictionValue)
		{
			// The pool setting is added only for this connection. ConnectionString below keeps the
			// caller's original string.
			using (NpgsqlConnection oleDbConnection = new NpgsqlConnection(connectionString + ";Maximum Pool Size=1"))
			{
				// Open the connection.
				oleDbConnection.Open();
				
				// The display name combines the server's DataSource with the database this
				// connection opened.
				SQLSource source = new SQLSource("PostgreSQL - " + oleDbConnection.DataSource + ": " + oleDbConnection.Database, description)
				{
					SqlDialectName = Constants.PostgreSQL,
					ConnectionString = connectionString,
					TypeMap = new System.Collections.Generic.Dictionary<string, string>()
				};
				
				// Load the databases.
				using (NpgsqlCommand schemaCommand = new NpgsqlCommand("SELECT datname FROM pg_database where datistemplate = false", oleDbConnection))
				{
					using (DbDataReader schemaReader = Preload(schemaCommand))
					{
						while (schemaReader.Read())
						{
							string dataBase = schemaReader["datname"].ToString();
							
							SQLDatabase databaseSchema = new SQLDatabase(dataBase);
							source.Databases.Add(databaseSchema);

							// Now load the schemas.
							using (NpgsqlCommand databaseCommand = new NpgsqlCommand("SELECT schema_name FROM information_schema.schemata where catalog_name = @catalog ORDER BY schema_name", oleDbConnection))
							{
								// The database name is passed as a parameter instead of being
								// spliced into the SQL; schemas come back ordered by name.
								databaseCommand.Parameters.AddWithValue("@catalog", dataBase);

								using (DbDataReader tableReader = Preload(databaseCommand))
								{
									while (tableReader.Read())
									{
										string schemaName = tableReader["schema_name"].ToString();
										
										SQLSchema schema = new SQLSchema(schemaName);
										databaseSchema.Schemas.Add(schema);

										// Now load the tables.
										using (NpgsqlCommand tableCommand = new NpgsqlCommand(@"SELECT table_name FROM information_schema.tables where table_type='BASE TABLE' and table_catalog = @catalog and table_schema = @schema ORDER BY table_name", oleDbConnection))
										{
											// Only rows with table_type BASE TABLE are loaded, so
											// views are skipped; tables come back ordered by name.
											tableCommand.Parameters.AddWithValue("@catalog", dataBase);
											tableCommand.Parameters.AddWithValue("@schema", schemaName);

											using (DbDataReader tableDataReader = Preload(tableCommand))
											{
												while (tableDataReader.Read())
												{
													string tableName = tableDataReader["table_name"].ToString();

													SQLTable table = new SQLTable(tableName);
													schema.Tables.Add(table);

													// Now load the columns.
													string sqlCommands = @"select distinct column_name, data_type from information_schema.columns
where table_name = @table";

													using (NpgsqlCommand columnCommand = new NpgsqlCommand())
													{

														columnCommand.CommandText = sqlCommands;
														columnCommand.Connection = oleDbConnection;
														columnCommand.Parameters.AddWithValue("@table", tableName);

														using (NpgsqlDataReader columnReader = columnCommand.ExecuteReader(System.Data.CommandBehavior.Default))
														{
															while (columnReader.Read())
															{
																string columnName = columnReader["column_name"].ToString();
																string typeName = columnReader["data_type"].ToString();
																// The data_type text is passed to Type.GetType,
																// which returns null for names that aren't .NET type
																// names, and is also kept as the raw type name.
																table.Columns.Add(new SQLColumn(columnName, Type.GetType(typeName), typeName));
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}

				// return result.
				return source;
			}
		}
	}
}
