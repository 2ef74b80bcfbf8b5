/*
 * Runs T-SQL against an open SqlConnection the caller supplies to read server and catalog facts,
 * to read, set and drop extended properties on tables and columns, and to check and format
 * geometry import values. Values reach SQL through AddParameter, which turns null into an empty
 * string. Table names used for extended properties go through ParseTable and lose a leading [ and
 * trailing ] on the table part, while catalog lookups hand the name unchanged to OBJECT_ID.
 * ValidateImportType produces the lowercase mode string that AppendGeometryLiteral compares
 * against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using BrireLix.Spatial.SqlServer;
static class SpatialSqlHelper{
public static Int32 GetServerMajorVersion(SqlConnection connection){
SqlCommand command = new SqlCommand("Select ServerProperty('ProductVersion')",connection); // get server version
Object result = command.ExecuteScalar();
if(result!=null){
String[] v = result.ToString().Split('.');
int version = 0;
Int32.TryParse(v[0], out version);
return version;
} 
return 0;
}
internal static String GetServerName(SqlConnection sqlConnection1)
{
SqlCommand command=new SqlCommand("select SERVERPROPERTY ('servername')",sqlConnection1);
// Convert.ToString returns an empty string for both a null result and DBNull.
return Convert.ToString(command.ExecuteScalar());}
internal static String GetMachineName(SqlConnection sqlConnection1)
{
SqlCommand command=new SqlCommand("select SERVERPROPERTY ('machinename')",sqlConnection1);
return Convert.ToString(command.ExecuteScalar());}
internal static String GetDatabaseName(SqlConnection sqlConnection1)
{
SqlCommand command=new SqlCommand("select db_name()",sqlConnection1);
return Convert.ToString(command.ExecuteScalar());}
/// <summary>
/// One part gets schema dbo; with three parts the first, a database name, is dropped, so db.s.t
/// gives schema s and table t; four or more parts throw.
/// </summary>
static void ParseTable(String table,out String schema,out String tablename)
{
String[] names=table.Split('.');
if(names.Length==1)
{
schema="dbo";
tablename=names[0];
}
else if (names.Length==2)
{
schema=names[0];
tablename=names[1];
}
else if(names.Length==3)
{
schema=names[1];
tablename=names[2];
}
else
{
throw new SpatialVUException("Invalid table specification: "+table);
}
}
static void AddParameter(SqlCommand command,String name,String value)
{
// Null becomes an empty string, so each parameter is bound as a string value.
command.Parameters.AddWithValue(name,value??"");
}
internal static void SetTableProperty(SqlConnection connection,String schemaTable,String propertyName,String propertyValue)
{
String tablename,schema;
ParseTable(schemaTable,out schema, out tablename);
// Strips one leading [ and one trailing ], so [Roads] becomes Roads, because
// fn_listextendedproperty matches the bare name.
if(tablename.StartsWith("[")) tablename=tablename.Substring(1);
if(tablename.EndsWith("]"))tablename=tablename.Substring(0,tablename.Length-1);
// Drops an existing property first, since sp_addextendedproperty fails when the property already
// exists; the batch thus works as an upsert.
SqlCommand command=new SqlCommand("if (select value from fn_listextendedproperty (@propertyName,'schema' ,@schema ,'table', @tableName, null, null)) is not null"+
  " begin "+
	"EXEC sp_dropextendedproperty @propertyName, 'schema', @schema, 'table', @tableName"+
  " end "+
  "EXEC sp_addextendedproperty @propertyName, @propertyValue, 'schema', @schema, 'table', @tableName",connection);
AddParameter(command,"@propertyName",propertyName);
AddParameter(command,"@propertyValue",propertyValue);
AddParameter(command,"@schema",schema);
AddParameter(command,"@tableName",tablename);
command.ExecuteNonQuery();
}
internal static Double? GetTablePropertyAsDouble(SqlConnection connection,String schemaTable,String propertyName)
{
String result= GetTableProperty(connection,schemaTable,propertyName);
// A missing property, a NULL value and a stored empty string all come back as empty and map to
// null.
if(result=="") return null;
return NumberFormatter.StringToDouble(result);}
internal static String GetTableProperty(SqlConnection connection,String schemaTable,String propertyName)
{
String tablename,schema;
ParseTable(schemaTable,out schema, out tablename);
if(tablename.StartsWith("[")) tablename=tablename.Substring(1);
if(tablename.EndsWith("]"))tablename=tablename.Substring(0,tablename.Length-1);
SqlCommand command=new SqlCommand("select value from fn_listextendedproperty (@propertyName,'schema' ,@schema ,'table', @tableName, null, null)",connection);
AddParameter(command,"@propertyName",propertyName);
AddParameter(command,"@schema",schema);
AddParameter(command,"@tableName",tablename);
Object result= command.ExecuteScalar();
// No row or a NULL value returns an empty string rather than null.
if((result==null)|| (result==DBNull.Value))
return "";
return result.ToString();}
internal static void DropTableProperty(SqlConnection connection,String schemaTable,String propertyName)
{
String tablename,schema;
ParseTable(schemaTable,out schema, out tablename);
if(tablename.StartsWith("[")) tablename=tablename.Substring(1);
if(tablename.EndsWith("]"))tablename=tablename.Substring(0,tablename.Length-1);
// The existence test makes dropping an absent property a no-op instead of a server error.
SqlCommand command=new SqlCommand("if (select value from fn_listextendedproperty (@propertyName,'schema' ,@schema ,'table', @tableName, null, null)) is not null"+
  " begin "+
	"EXEC sp_dropextendedproperty @propertyName, 'schema', @schema, 'table', @tableName"+
  " end ",connection);
AddParameter(command,"@propertyName",propertyName);
AddParameter(command,"@schema",schema);
AddParameter(command,"@tableName",tablename);
command.ExecuteNonQuery();
}
internal static void SetColumnProperty(SqlConnection connection,String schemaTable,String columnName,String propertyName,String propertyValue)
{
String tablename,schema;
ParseTable(schemaTable,out schema, out tablename);
if(tablename.StartsWith("[")) tablename=tablename.Substring(1);
if(tablename.EndsWith("]"))tablename=tablename.Substring(0,tablename.Length-1);
// The same drop-then-add batch as SetTableProperty, applied one level lower at the named column.
SqlCommand command=new SqlCommand("if (select value from fn_listextendedproperty (@propertyName,'schema' ,@schema ,'table', @tableName"+
 ", 'column', @columnName)) is not null"+
  " begin "+
	"EXEC sp_dropextendedproperty @propertyName, 'schema', @schema, 'table', @tableName"+
  ", 'column', @columnName"+
  " end "+
  "EXEC sp_addextendedproperty @propertyName, @propertyValue, 'schema', @schema, 'table', @tableName, 'column', @columnName ",connection);
AddParameter(command,"@propertyName",propertyName);
AddParameter(command,"@propertyValue",propertyValue);
AddParameter(command,"@schema",schema);
AddParameter(command,"@tableName",tablename);
AddParameter(command,"@columnName",columnName);
command.ExecuteNonQuery();
}
internal static String GetColumnProperty(SqlConnection connection,String schemaTable,String columnName,String propertyName)
{
String tablename,schema;
ParseTable(schemaTable,out schema, out tablename);
if(tablename.StartsWith("[")) tablename=tablename.Substring(1);
if(tablename.EndsWith("]"))tablename=tablename.Substring(0,tablename.Length-1);
// Column-level lookup; the column name is passed as is, without bracket stripping.
SqlCommand command=new SqlCommand("select value from fn_listextendedproperty (@propertyName,'schema' ,@schema ,'table', @tableName, 'column', @columnName)",connection);
AddParameter(command,"@propertyName",propertyName);
AddParameter(command,"@schema",schema);
AddParameter(command,"@tableName",tablename);
AddParameter(command,"@columnName",columnName);
Object result= command.ExecuteScalar();
if((result==null)|| (result==DBNull.Value))
return "";
return result.ToString();}
internal static void DropColumnProperty(SqlConnection connection,String schemaTable,String columnName,String propertyName)
{
String tablename,schema;
ParseTable(schemaTable,out schema, out tablename);
if(tablename.StartsWith("[")) tablename=tablename.Substring(1);
if(tablename.EndsWith("]"))tablename=tablename.Substring(0,tablename.Length-1);
SqlCommand command=new SqlCommand("if (select value from fn_listextendedproperty (@propertyName,'schema' ,@schema ,'table', @tableName"+
  ", 'column', @columnName)) is not null"+
  " begin "+
	"EXEC sp_dropextendedproperty @propertyName, 'schema', @schema, 'table', @tableName"+
  ", 'column', @columnName"+
  " end ",connection);
AddParameter(command,"@propertyName",propertyName);
AddParameter(command,"@schema",schema);
AddParameter(command,"@tableName",tablename);
AddParameter(command,"@columnName",columnName);
command.ExecuteNonQuery();
}
internal static string GetPrimaryIndexName(SqlConnection connection,String table)
{
// Type 1 in sys.indexes is the clustered index; a missing table makes OBJECT_ID NULL, no row
// matches, and the method returns an empty string.
SqlCommand command=new SqlCommand("select i.name from sys.indexes as i "+
" where i.object_id = Object_id(@table) and i.type=1",connection);
AddParameter(command,"@table",table);
Object res= command.ExecuteScalar();
if(res==System.DBNull.Value || res==null)return "";
return (String)res.ToString();
}
internal static String GetColumnType(SqlConnection connection,String table,String column)
{
// Joins on user_type_id, so a column of a user-defined type reports that type's name; the name is
// uppercased, so geometry gives GEOMETRY.
SqlCommand command=new SqlCommand("select s.name from sys.tables as t inner join "
+"sys.columns as c on c.object_id = t.object_id "+
" inner join sys.types as s on c.user_type_id = s.user_type_id"+
" where t.object_id = " +
     "Object_id(@table) "+
     "and c.name = @column",connection);
AddParameter(command,"@table",table);
AddParameter(command,"@column",column);
Object res= command.ExecuteScalar();
if((res==null)|| (res==DBNull.Value))
return "";
return (String)res.ToString().ToUpper();
}
internal static Int32 GetColumnMaxLength(SqlConnection connection,String table,String column)
{
// max_length is in bytes and is -1 for max types: nvarchar(50) gives 100 and varbinary(max) gives
// -1, while 0 means no such column.
SqlCommand command=new SqlCommand("select c.max_length from sys.tables as t inner join "
+"sys.columns as c on c.object_id = t.object_id "+
" inner join sys.types as s on c.user_type_id = s.user_type_id"+
" where t.object_id = " +
     "Object_ID(@table) "+
     "and c.name = @column",connection);
AddParameter(command,"@table",table);
AddParameter(command,"@column",column);
Object res= command.ExecuteScalar();
if((res==null)||(res==DBNull.Value))
return 0;
return Convert.ToInt32(res);
}
internal static String[] GetPrimaryKeyColumns(SqlConnection connection,String table)
{
SqlCommand getTableColumns=new SqlCommand("SELECT     sys.columns.name AS ColumnName "+
" From sys.index_columns inner join sys.indexes on "+
"sys.index_columns.object_id=sys.indexes.object_id and "+
"sys.index_columns.index_id=sys.indexes.index_id inner join "+
" sys.tables on sys.indexes.object_id=sys.tables.object_id inner "+
" join sys.columns on sys.tables.object_id=sys.columns.object_id "+
"and sys.index_columns.column_id=sys.columns.column_id"+
" WHERE     (sys.indexes.is_primary_key = 1) AND (sys.tables.object_id = Object_id(@table))",connection);
AddParameter(getTableColumns,"@table",table);
// One row per key column; a table without a primary key, or an unknown table, gives an empty
// array.
SqlDataReader reader=getTableColumns.ExecuteReader();
List<String> primaryKeyColumns= new List<string>();
while(reader.Read()) {
primaryKeyColumns.Add(reader.GetString(0));
}
reader.Close();
// The reader is closed before returning, which frees the connection for its next command, since
// without MARS a connection allows only one open reader.
return primaryKeyColumns.ToArray();
}
internal static Boolean TableExists(SqlConnection sqlConnection1, String p)
{
// OBJECT_ID finds any object type but the query checks sys.tables, so a view of that name yields
// false.
SqlCommand command=new SqlCommand("if exists (select * from "+
" sys.tables "+
"where object_id = Object_ID(@table)) select 1 else select 0",sqlConnection1);
AddParameter(command,"@table",p);
Int32 res=Convert.ToInt32(command.ExecuteScalar());
return (res==1);}
internal static String ValidateImportType(SqlConnection sqlConnection1,String importMode)
{
Int32 serverVersion=GetServerMajorVersion(sqlConnection1);
// Lowercasing first makes the mode case-insensitive; a null mode throws NullReferenceException
// here.
importMode=importMode.ToLower();
if(importMode=="")
importMode="st.geometryplus";
if(importMode=="geometryplus")
importMode="st.geometryplus";
// The version check runs before the name check, so on servers with a major version below 10 any
// mode other than varbinary(max), valid or not, reports the version error.
if(importMode!="varbinary(max)" && serverVersion<10)
{
throw new SpatialVUException("Importing to non varbinary(max) types not allowed before Sql Server 2008");
}
// Pipes around both the list and the mode force a whole-entry match: geo becomes |geo|, which is
// not found, while |geometry| is.
if(("|varbinary(max)|geometry|geography|st.geometryplus|".IndexOf("|"+importMode+"|"))==-1){
throw new SpatialVUException("Invalid import column type: "+importMode+", Specify ST.GeometryPlus, Geometry, Geography, varbinary(max)");
}
return importMode;
}
public static void AppendGeometryLiteral(string importTypeMode, StringBuilder sb, Geometry geom){ 
if(importTypeMode=="st.geometryplus" || importTypeMode=="varbinary(max)"){
sb.Append("0x");
sb.Append(geom.ToHexadecimal());
int SRID=geom.SRID;
// Appends the SRID as four bytes, low byte first: 4326 is 0x10E6, written E6 10 00 00.
sb.Append((SRID%(256)).ToString("X2"));
SRID/=256;
sb.Append((SRID%(256)).ToString("X2"));
SRID/=256;
sb.Append((SRID%(256)).ToString("X2"));
SRID/=256;
sb.Append((SRID%(256)).ToString("X2"));
}
else if(importTypeMode=="geometry"){
// The geometry and geography modes wrap the hex in a STGeomFromWKB call, with the SRID as a
// decimal second argument; any other mode appends nothing.
sb.Append("geometry::STGeomFromWKB(");
sb.Append("0x");
sb.Append(geom.ToHexadecimal());
sb.Append(',');
sb.Append(geom.SRID.ToString());
sb.Append(')');
}
else if(importTypeMode=="geography"){
sb.Append("geography::STGeomFromWKB(");
sb.Append("0x");
sb.Append(geom.ToHexadecimal());
sb.Append(',');
sb.Append(geom.SRID.ToString());
sb.Append(')');
}
}
}
