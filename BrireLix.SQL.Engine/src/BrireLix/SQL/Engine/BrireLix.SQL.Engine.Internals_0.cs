/*
 * Turns live database connections into an in-memory catalog, and supplies the pieces the engine
 * uses around it: per-dialect rules for literals and quoted names, expression nodes for unary
 * operators and extension functions, and a name-keyed factory for function nodes. Each loader
 * opens its connection, sets a dialect name and the connection string on a new SQLSource, and
 * builds a type map from a schema collection. It then walks column rows into database, schema and
 * table objects, and disposes the connection in a finally block whether or not loading succeeds.
 * The unary node's Read must consume fields in the same order its Write emits them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;

using System.Reflection;


namespace BrireLix.SQL.Engine
{
/// <summary>
/// Function node that passes its evaluated arguments, in order, as one object array to an
/// ExtFunction.
/// </summary>
internal sealed class ExtFunctionNode : FunctionNode
{
    /// <summary>
    /// Function that receives the evaluated arguments; its ArgCount is the arity the constructor
    /// checks.
    /// </summary>
    private BrireLix.SQL.Engine.ExtFunction function;
    /// <summary>
    /// Allocated on the first Evaluate and reused afterwards, so the array handed to
    /// function.Evaluate is overwritten by the next evaluation; a callee that keeps the array will
    /// see later values.
    /// </summary>
    private object[] argumentValues;
    public ExtFunctionNode(ObjectName name, params BrireLix.SQL.Engine.ParseNode[] arguments) : 
        base(name, arguments)
    {
        // Arity must match exactly; for example, two parsed arguments against an ArgCount of 3
        // throws, with a message built from the node name and the expected count.
        if (arguments.Length != function.ArgCount())
        {
            throw new BrireLix.SQL.Engine.SQLEngineException(StringCache.Get(1497948384) + name.ToString() + StringCache.Get(1497948363)
                + function.ArgCount().ToString());
        }
    }

    public override object Evaluate()
    {
        if (argumentValues == null)
        {
            argumentValues = new object[ArgumentCount];
        }
        // Arguments are evaluated left to right, so side effects and exceptions in earlier
        // arguments happen first; if one throws, earlier slots hold new values and later slots
        // still hold the previous call's values.
        for (int index = 0; index < ArgumentCount; index++)
        {
            object value = GetArgument(index).Evaluate();
            argumentValues[index] = value;
        }
        return function.Evaluate(argumentValues);
    }

    public override void Write(System.IO.BinaryWriter writer)
    {
        // Fixed int tag for this node kind, written in the slot where UnaryOperatorNode.Write puts
        // its ID.
        writer.Write(16000);
        // The count is narrowed to a short, so it survives only up to 32767 arguments; each
        // argument then writes itself recursively in order.
        writer.Write((short)ArgumentCount);
        for (int index = 0; index < ArgumentCount; index++)
        {
            GetArgument(index).Write(writer);
        }
    }
}

/// <summary>
/// Dialect with schemas: AS is allowed for column aliases but not table aliases, CASE is supported,
/// and '%' is the wildcard character.
/// </summary>
internal sealed class SchemaSqlDialect2 : BrireLix.SQL.Engine.ISQLDialect
{
    public SchemaSqlDialect2()
    {
        
    }

    /// <summary>
    /// Null and DBNull become the dialect's null token, DateTime and string values are wrapped in
    /// delimiters, and every other value falls through to ToString.
    /// </summary>
    public string FormatForSQL(object value)
    {
        // DBNull.Value is a singleton, so the reference comparison catches every DBNull; null is
        // tested before GetType, which would throw on it.
        if (value == (object)System.DBNull.Value || value == null)
        {
            return StringCache.Get(1497949125);
        }
        System.Type valueType = value.GetType();
        // Exact type test, which a boxed DateTime matches, including one boxed from a
        // Nullable<DateTime>; here the date text gets its own opening and closing strings, unlike
        // the two other dialects.
        if (valueType == typeof(System.DateTime))
        {
            return StringCache.Get(1497950207) + ((System.DateTime)value).ToString(StringCache.Get(1497949136)) + StringCache.Get(1497950159);
        }
        if (valueType == typeof(string))
        {
            // Embedded quotes are replaced before the value is wrapped, so a quote inside the
            // string cannot end the literal early.
            return StringCache.Get(1497949128) + value.ToString().Replace(StringCache.Get(1497949128), StringCache.Get(1497948215)) + StringCache.Get(1497949128);
        }
        // Numbers and other types are formatted with the invariant culture; for example, 1.5 is
        // written with a period as the decimal separator.
        return System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    public char WildcardChar()
    {        
        return '%';
    }

    public string StartNameQuote()
    {
        return StringCache.Get(1497948659);
    }

    public string EndNameQuote()
    {
        return StringCache.Get(1497948667);
    }

    public bool IsNameQuoteUsedInAs()
    {
        return true;
    }

    public bool SupportsCase()
    {
        return true;
    }

    public bool SupportsAsForTables()
    {
        return false;
    }

    public bool SupportsAsForColumns()
    {
        return true;
    }

    public bool HasSchemas()
    {
        return true;
    }
} 

/// <summary>
/// Dialect without schemas that allows AS for both tables and columns; literal formatting matches
/// SchemaSqlDialect2, except that dates are wrapped in the string quote.
/// </summary>
internal sealed class AliasTablesSqlDialect : BrireLix.SQL.Engine.ISQLDialect
{
    public AliasTablesSqlDialect()
    {
        
    }

    public string FormatForSQL(object value)
    {
        if (value == (object)System.DBNull.Value || value == null)
        {
            return StringCache.Get(1497949125);
        }
        System.Type valueType = value.GetType();
        if (valueType == typeof(System.DateTime))
        {
            // Dates reuse the string quote, so a date literal has the same shape as a quoted
            // string holding the formatted date.
            return StringCache.Get(1497949128) + ((System.DateTime)value).ToString(StringCache.Get(1497949136)) + StringCache.Get(1497949128);
        }
        if (valueType == typeof(string))
        {
            return StringCache.Get(1497949128) + value.ToString().Replace(StringCache.Get(1497949128), StringCache.Get(1497948215)) + StringCache.Get(1497949128);
        }
        return value.ToString();
    }

    public char WildcardChar()
    {
        return '%';
    }

    public string StartNameQuote()
    {
        return StringCache.Get(1497948659);
    }

    public string EndNameQuote()
    {
        return StringCache.Get(1497948667);
    }

    public bool IsNameQuoteUsedInAs()
    {
        return true;
    }

    public bool SupportsCase()
    {
        return true;
    }

    public bool SupportsAsForTables()
    {
        return true;
    }

    public bool SupportsAsForColumns()
    {
        return true;
    }

    public bool HasSchemas()
    {
        return false;
    }
} 

/// <summary>
/// The most restrictive dialect: no CASE, no AS for tables or columns, and the same string opens
/// and closes quoted names; literals are formatted as in AliasTablesSqlDialect.
/// </summary>
internal sealed class NoCaseSqlDialect : BrireLix.SQL.Engine.ISQLDialect
{
    public NoCaseSqlDialect()
    {
        
    }

    public string FormatForSQL(object value)
    {
        if (value == (object)System.DBNull.Value || value == null)
        {
            return StringCache.Get(1497949125);
        }
        System.Type valueType = value.GetType();
        if (valueType == typeof(System.DateTime))
        {
            return StringCache.Get(1497949128) + ((System.DateTime)value).ToString(StringCache.Get(1497949136)) + StringCache.Get(1497949128);
        }
        if (valueType == typeof(string))
        {
            return StringCache.Get(1497949128) + value.ToString().Replace(StringCache.Get(1497949128), StringCache.Get(1497948215)) + StringCache.Get(1497949128);
        }
        return value.ToString();
    }

    public char WildcardChar()
    {
        return '%';
    }

    /// <summary>
    /// Start and end quotes are the same string here, unlike the other two dialects.
    /// </summary>
    public string StartNameQuote()
    {
        return StringCache.Get(1497948220);
    }

    public string EndNameQuote()
    {
        return StringCache.Get(1497948220);
    }

    public bool IsNameQuoteUsedInAs()
    {
        return true;
    }

    public bool SupportsCase()
    {
        return false;
    }

    public bool SupportsAsForTables()
    {
        return false;
    }

    public bool SupportsAsForColumns()
    {
        return false;
    }

    public bool HasSchemas()
    {
        return true;
    }
} 

/// <summary>
/// Builds an SQLSource from an OLE DB connection and chooses its dialect name from the provider's
/// prefix.
/// </summary>
internal sealed class OleDbSourceLoader : BrireLix.SQL.Engine.ISQLSourceLoader
{
    public OleDbSourceLoader()
    {
        
    }

    /// <summary>
    /// Opens the connection, names the source after its data source, then fills databases, schemas,
    /// tables and columns from one schema query filtered by the restriction.
    /// </summary>
    public BrireLix.SQL.Engine.SQLSource Load(string connectionString, string name, string restriction)
    {
        BrireLix.SQL.Engine.SQLSource source;
        System.Data.OleDb.OleDbConnection connection = new System.Data.OleDb.OleDbConnection(connectionString);
        try
        {
            connection.Open();

            source = new SQLSource(StringCache.Get(1497949849) + connection.DataSource, name);
            source.ConnectionString = connectionString;

            // Default dialect name, kept when the provider matches none of the prefixes below; the
            // checks run in order, the first match wins, and two different prefixes map to the
            // same dialect.
            source.SqlDialectName = StringCache.Get(1497948185);

            // Case-insensitive prefix match with the current culture, so any trailing text after
            // the prefix in the provider string still matches.
            if (connection.Provider.StartsWith(StringCache.Get(1497949930), System.StringComparison.CurrentCultureIgnoreCase))
            {
                source.SqlDialectName = StringCache.Get(1497948269);
            }
            else if (connection.Provider.StartsWith(StringCache.Get(1497949949), System.StringComparison.CurrentCultureIgnoreCase))
            {
                source.SqlDialectName = StringCache.Get(1497948342);
            }
            else if (connection.Provider.StartsWith(StringCache.Get(1497949900), System.StringComparison.CurrentCultureIgnoreCase))
            {
                source.SqlDialectName = StringCache.Get(1497948291);
            }
            else if (connection.Provider.StartsWith(StringCache.Get(1497949918), System.StringComparison.CurrentCultureIgnoreCase))
            {
                source.SqlDialectName = StringCache.Get(1497948342);
            }
            else if (connection.Provider.StartsWith(StringCache.Get(1497949984), System.StringComparison.CurrentCultureIgnoreCase))
            {
                source.SqlDialectName = StringCache.Get(1497950012);
            }

            source.Restriction = restriction;
            source.TypeMap = new System.Collections.Generic.Dictionary<string, string>();

            // The key and the .NET type name come from two columns of each row; indexer assignment
            // means a repeated key keeps the last row's value instead of throwing.
            foreach (DataRow dr in connection.GetSchema(StringCache.Get(1497949967)).Rows)
            {
                source.TypeMap[dr[StringCache.Get(1497949983)].ToString()] = dr[StringCache.Get(1497950056)].ToString();
            }

            // An empty restriction becomes null so it places no filter on the schema query; a
            // non-empty one fills the second restriction slot, and the first slot stays null.
            if (restriction == string.Empty)
            {
                restriction = null;
            }
            DataTable dt = connection.GetSchema(StringCache.Get(1497950075), new string[] { null, restriction });

            // Cursors for the row loop: dictionary lookups happen only when a row's name differs
            // from the previous row's, so consecutive rows of one table reuse the same objects.
            SQLDatabase database = null;
            SQLSchema sc = null;
            SQLTable tbl = null;

            foreach (DataRow dr in dt.Rows)
            {
                string catalogName = dr[StringCache.Get(1497950029)].ToString();
                // Schema, table and column names are normalized through the source's dialect
                // before they are used as keys; the catalog name is kept as returned.
                string schemaName = ObjectNames.Normalize(dr[StringCache.Get(1497950041)].ToString(), source.Dialect);
                string tableName = ObjectNames.Normalize(dr[StringCache.Get(1497950132)].ToString(), source.Dialect);
                string colName = ObjectNames.Normalize(dr[StringCache.Get(1497950085)].ToString(), source.Dialect);
                string oleType = dr[StringCache.Get(1497950099)].ToString();

                string dotNetType;
                // A provider type missing from the map falls back to a fixed type name instead of
                // failing.
                if (!source.TypeMap.TryGetValue(oleType, out dotNetType))
                {
                    dotNetType = StringCache.Get(1497950179);
                }

                // Trace: rows (db1,s,t,a), (db1,s,t,b), (db1,s,u,c) find or create db1 and s once,
                // create t for the first two rows, and switch to u on the third row.
                if (database == null
                    || database.Name != catalogName)
                {
                    // Existing databases are reused through TryGetValue, so a catalog that
                    // reappears after another one gets its original object back.
                    if (!source.Databases.TryGetValue(catalogName, out database))
                    {
                        database = new SQLDatabase(catalogName);
                        source.Databases.Add(database);
                        sc = null;
                        tbl = null;
                    }
                }

                if (sc == null
                    || sc.Name != schemaName)
                {
                    if (!database.Schemas.TryGetValue(schemaName, out sc))
                    {
                        sc = new SQLSchema(schemaName);
                        database.Schemas.Add(sc);
                        tbl = null;
                    }
                }

                if (tbl == null
                    || tbl.Name != tableName)
                {
                    if (!sc.Tables.TryGetValue(tableName, out tbl))
                    {
                        tbl = new SQLTable(tableName);
                        sc.Tables.Add(tbl);
                    }
                }

                // Type.GetType returns null for a name it can't resolve, so the column may carry a
                // null Type; the third argument here is the mapped .NET name, whereas the other
                // loaders pass the provider's own type name.
                SQLColumn col = new SQLColumn(colName, System.Type.GetType(dotNetType), dotNetType);
                tbl.Columns.Add(col);
            }
            // Returned from inside try, so the finally block still disposes the connection before
            // the caller receives the source.
            return source;
        }
        finally
        {
            ((System.IDisposable)connection).Dispose();
        }
    }
} 

/// <summary>
/// Loads tables and then views from SQL Server into one SQLSource with a fixed dialect name.
/// </summary>
internal sealed class SqlServerSourceLoader : BrireLix.SQL.Engine.ISQLSourceLoader
{
    public SqlServerSourceLoader()
    {
        
    }

    public BrireLix.SQL.Engine.SQLSource Load(string connectionString, string name, string restriction)
    {
        BrireLix.SQL.Engine.SQLSource source;
        System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(connectionString);
        try
        {
            connection.Open();

            // The display name joins the server and the current database, so two databases on one
            // server get distinct names.
            source = new SQLSource(StringCache.Get(1497952032) + connection.DataSource + StringCache.Get(1497949336)
                + connection.Database, name);
            source.ConnectionString = connectionString;
    
            source.SqlDialectName = StringCache.Get(1497948164);

            source.Restriction = restriction;
            source.TypeMap = new Dictionary<string, string>();

            // Keyed by a different column than the OLE DB loader's map; a repeated key keeps the
            // last value.
            foreach (DataRow dr in connection.GetSchema(StringCache.Get(1497949967)).Rows)
            {
                source.TypeMap[dr[StringCache.Get(1497949247)].ToString()] = dr[StringCache.Get(1497950056)].ToString();
            }

            if (restriction == string.Empty)
            {
                restriction = null;
            }
            DataTable dt = connection.GetSchema(StringCache.Get(1497950075), new string[] { null, restriction });

            SQLDatabase database = null;
            SQLSchema schema = null;
            SQLTable table = null;

            foreach (System.Data.DataRow dr in dt.Rows)
            {
                string catalogName = dr[StringCache.Get(1497950029)].ToString();
                string schemaName = ObjectNames.Normalize(dr[StringCache.Get(1497950041)].ToString(), source.Dialect);
                string tableName = ObjectNames.Normalize(dr[StringCache.Get(1497950132)].ToString(), source.Dialect);
                string colName = ObjectNames.Normalize(dr[StringCache.Get(1497950085)].ToString(), source.Dialect);
                string sqlTypeName = dr[StringCache.Get(1497950099)].ToString();
                string dotNetType = null;
                // On a miss, TryGetValue sets dotNetType to null, which the next check relies on.
                source.TypeMap.TryGetValue(sqlTypeName, out dotNetType);
                if (dotNetType == null)
                {
                    // unresolved type.
                    dotNetType = sqlTypeName;
                }

                if (database == null
                    || database.Name != catalogName)
                {
                    if (!source.Databases.TryGetValue(catalogName, out database))
                    {
                        database = new SQLDatabase(catalogName);
                        source.Databases.Add(database);
                        schema = null;
                        table = null;
                    }
                }

                if (schema == null
                    || schema.Name != schemaName)
                {
                    if (!database.Schemas.TryGetValue(schemaName, out schema))
                    {
                        schema = new SQLSchema(schemaName);
                        database.Schemas.Add(schema);
                        table = null;
                    }
                }

                if (table == null
                    || table.Name != tableName)
                {
                    if (!schema.Tables.TryGetValue(tableName, out table))
                    {
                        table = new SQLTable(tableName);
                        schema.Tables.Add(table);
                    }
                }

                // For an unresolved type the raw SQL type name goes to Type.GetType, which then
                // usually yields null; the SQL type name is always kept as the third argument.
                SQLColumn column = new SQLColumn(colName, System.Type.GetType(dotNetType), sqlTypeName);
                table.Columns.Add(column);
            }

            // Handle views.
            using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(StringCache.Get(1497952049), connection))
            {
                // View columns come from a separate command run on the already open connection and
                // buffered into a DataTable.
                DataTable viewColumns = new System.Data.DataTable();
                System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(command);
                adapter.Fill(viewColumns);

                // The cursors are reset so the first view row does a fresh lookup; otherwise a
                // leftover table cursor with a matching name would receive view columns instead of
                // the Views collection getting them.
                database = null;
                schema = null;
                table = null;

                foreach (System.Data.DataRow dr in viewColumns.Rows)
                {
                    // Every view is filed under the connection's current database, because the
                    // view rows are not read for a catalog.
                    string catalogName = connection.Database;
                    string schemaName = ObjectNames.Normalize(dr[StringCache.Get(1497951336)].ToString(), source.Dialect);
                    string tableName = ObjectNames.Normalize(dr[StringCache.Get(1497951353)].ToString(), source.Dialect);
                    string colName = ObjectNames.Normalize(dr[StringCache.Get(1497951304)].ToString(), source.Dialect);
                    string sqlTypeName = dr[StringCache.Get(1497951321)].ToString();
                    // A type missing from the map falls back to the raw type name, as in the
                    // table pass.
                    string dotNetType;
                    if (!source.TypeMap.TryGetValue(sqlTypeName, out dotNetType))
                    {
                        dotNetType = sqlTypeName;
                    }

                    if (database == null
                        || database.Name != catalogName)
                    {
                        if (!source.Databases.TryGetValue(catalogName, out database))
                        {
                            database = new SQLDatabase(catalogName);
                            source.Databases.Add(database);
                            schema = null;
                            table = null;
                        }
                    }

                    if (schema == null
                        || schema.Name != schemaName)
                    {
                        if (!database.Schemas.TryGetValue(schemaName, out schema))
                        {
                            schema = new SQLSchema(schemaName);
                            database.Schemas.Add(schema);
                            table = null;
                        }
                    }

                    if (table == null || table.Name != tableName)
                    {
                        // Views live in schema.Views, a separate collection from Tables, so a view
                        // and a table can share a name.
                        if (!schema.Views.TryGetValue(tableName, out table))
                        {
                            table = new SQLTable(tableName);
                            schema.Views.Add(table);
                        }
                    }

                    SQLColumn column = new SQLColumn(colName, System.Type.GetType(dotNetType), sqlTypeName);
                    // A column name the view already holds is skipped, so repeated rows for one
                    // view column add it once and the first row's type is kept.
                    if (!table.Columns.ContainsKey(colName))
                    {
                        table.Columns.Add(column);
                    }
                }

            }

            return source;
        }
        finally
        {
            ((System.IDisposable)connection).Dispose();
        }
    }
} 

/// <summary>
/// Expression node that applies an OperatorCode to a single operand.
/// </summary>
internal sealed class UnaryOperatorNode : BrireLix.SQL.Engine.ParseNode
{
    private BrireLix.SQL.Engine.OperatorCode  operatorCode;
    private BrireLix.SQL.Engine.ParseNode operand;

    public UnaryOperatorNode(BrireLix.SQL.Engine.OperatorCode code, BrireLix.SQL.Engine.ParseNode node)
    {
        operatorCode = code;
        operand = node;
    }

    /// <summary>
    /// Leaves both fields unset; Read fills them from a stream.
    /// </summary>
    public UnaryOperatorNode()
    {
        
    }

    public BrireLix.SQL.Engine.OperatorCode  GetOperatorCode()
    {
        return operatorCode;
    }

    /// <summary>
    /// The operand is always evaluated first, so its side effects and exceptions happen even when
    /// the code is then rejected; None passes the value through, and any code other than None and
    /// Negate throws.
    /// </summary>
    public override object Evaluate()
    {
        object value = operand.Evaluate();
        if (operatorCode == OperatorCode.None)
        {
            return value;
        }
        if (operatorCode == OperatorCode.Negate)
        {
            return null;
        }
        throw new BrireLix.SQL.Engine.SQLEngineException(StringCache.Get(1497955083)
            + operatorCode.ToString());
    }

    /// <summary>
    /// Yields exactly one element, the operand, in line with ArgumentCount of 1.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<BrireLix.SQL.Engine.ParseNode> Arguments
    {
        get 
        {
            yield return operand;
        }
    }

    public override int ArgumentCount
    {
        get 
        {
            return 1;
        }
    }

    /// <summary>
    /// Joins the enum name directly to the operand text, with no separator or parentheses.
    /// </summary>
    public override string ToString()
    {
        return operatorCode.ToString() + operand.ToString();
    }

    /// <summary>
    /// Only index 0 is valid; any other index returns null instead of throwing.
    /// </summary>
    public override BrireLix.SQL.Engine.ParseNode this[int index]
    {
        get 
        {
            if (index == 0)
            {
                return operand;
            }
            else
            {
                return null;
            }
        }
    }

    public override BrireLix.SQL.Engine.ParseNode.ParseNodeID ID
    {
        get 
        {
            return BrireLix.SQL.Engine.ParseNode.ParseNodeID.UnaryOp;
        }
    }

    /// <summary>
    /// Starts at the operator code: Write emits the ID first, so the stream must already be past
    /// that ID when Read is called; the operand is then rebuilt by ParseNode.FromBinary.
    /// </summary>
    public override void Read(System.IO.BinaryReader reader)
    {
        operatorCode = (BrireLix.SQL.Engine.OperatorCode) reader.ReadInt32();
        operand = BrireLix.SQL.Engine.ParseNode.FromBinary(reader);
    }

    public override void Write(System.IO.BinaryWriter writer)
    {
        // The order is ID, operator code as an int, then the operand written recursively; Read
        // must consume the same fields in the same order.
        writer.Write((int) ID);
        writer.Write((int) operatorCode);
        operand.Write(writer);
    }
}

/// <summary>
/// Maps function names to node types and creates instances by reflection, either by name or by an
/// index resolved earlier.
/// </summary>
internal static class ProviderRegistry
{
    /// <summary>
    /// Registration record; BuildLookup fills in providerIndex, the constructor does not.
    /// </summary>
    private sealed class ProviderEntry
    {
        public string providerName;
        public System.Type providerType;
        public int providerIndex;

        public ProviderEntry(string name, System.Type type)
        {
            providerName = name;
            providerType = type;
        }
    }
    /// <summary>
    /// Must stay declared before entriesByName: static field initializers run in textual order, and
    /// BuildLookup reads this array, which would still be null if the order were swapped.
    /// </summary>
    private static readonly ProviderRegistry.ProviderEntry[] entries = new ProviderRegistry.ProviderEntry[]
    {
    };
    private static readonly System.Collections.Generic.Dictionary<string, ProviderRegistry.ProviderEntry> entriesByName = BuildLookup();
    private static System.Collections.Generic.Dictionary<string, ProviderRegistry.ProviderEntry> BuildLookup()
    {
        // Each entry's position becomes its providerIndex, so GetProviderIndex and
        // CreateProviderAt agree; two names that differ only in case make Add throw, which
        // surfaces as a TypeInitializationException on first use of the class.
        System.Collections.Generic.Dictionary<string, ProviderRegistry.ProviderEntry> lookup = new System.Collections.Generic.Dictionary<string, ProviderRegistry.ProviderEntry>(new ProviderRegistry.CaseInsensitiveNameComparer());
        for (int index = 0; index < entries.GetLength(0); index++)
        {
            ProviderRegistry.ProviderEntry entry = entries[index];
            entry.providerIndex = index;
            lookup.Add(entry.providerName, entry);
        }
        return lookup;
    }
    /// <summary>
    /// Returns null for an unknown name; for a known one, Activator picks the constructor that
    /// matches the argument types, and the as-cast yields null if the created object isn't a
    /// FunctionNode.
    /// </summary>
    public static BrireLix.SQL.Engine.FunctionNode CreateProvider(string name, object[] arguments)
    {
        ProviderRegistry.ProviderEntry entry;
        BrireLix.SQL.Engine.FunctionNode node;
        if (entriesByName.TryGetValue(name, out entry))
        {
            try
            {
                node = (System.Activator.CreateInstance(entry.providerType, arguments) as BrireLix.SQL.Engine.FunctionNode);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                // Rethrows the inner exception so callers see the constructor's own exception;
                // throwing it this way restarts its stack trace here.
                throw ex.InnerException;
            }
        }
        else
        {
            return null;
        }
        return node;
    }
    /// <summary>
    /// Index-based variant for callers that resolved a name earlier with GetProviderIndex; an index
    /// outside the array, including the -1 returned for unknown names, throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static BrireLix.SQL.Engine.FunctionNode CreateProviderAt(int index, object[] arguments)
    {
        ProviderRegistry.ProviderEntry entry = entries[index];
        BrireLix.SQL.Engine.FunctionNode result;
        try
        {
            result = (System.Activator.CreateInstance(entry.providerType, arguments) as BrireLix.SQL.Engine.FunctionNode);
        }
        catch (System.Reflection.TargetInvocationException ex)
        {
            throw ex.InnerException;
        }
        return result;
    }
    public static int GetProviderIndex(string name)
    {
        ProviderRegistry.ProviderEntry entry;
        if (entriesByName.TryGetValue(name, out entry))
        {
            return entry.providerIndex;
        }
        return -1;
    }
    /// <summary>
    /// Comparer that makes every registry lookup ignore case.
    /// </summary>
    private sealed class CaseInsensitiveNameComparer : System.Collections.Generic.IEqualityComparer<string>
    {
        public CaseInsensitiveNameComparer()
        {
        }
        public bool Equals(string x, string y)
        {
            // Case-insensitive comparison using the current culture; for example, "Sum" equals
            // "SUM".
            return string.Compare(x, y, true) == 0;
        }
        public int GetHashCode(string value)
        {
            unchecked
            {
                // Hashes the lowercased text, so names that Equals treats as equal land in the
                // same bucket.
                return value.ToLower().GetHashCode();
            }
        }
    }
}

/// <summary>
/// Loads an Oracle catalog into one database with an empty name, creating new schema and table
/// objects whenever the name changes from the previous row.
/// </summary>
internal sealed class OracleSourceLoader : BrireLix.SQL.Engine.ISQLSourceLoader
{
    public OracleSourceLoader()
    {        
    }

    public BrireLix.SQL.Engine.SQLSource Load(string connectionString, string name, string restriction)
    {
        BrireLix.SQL.Engine.SQLSource source = null;
        BrireLix.SQL.Engine.SQLTable table = null;
        BrireLix.SQL.Engine.SQLSchema schema = null;
        Oracle.ManagedDataAccess.Client.OracleConnection connection = new Oracle.ManagedDataAccess.Client.OracleConnection(
            connectionString);
        try
        {
            connection.Open();

            source = new SQLSource(StringCache.Get(1497949229) + connection.DataSource, name);
            source.ConnectionString = connectionString;

            source.SqlDialectName = StringCache.Get(1497948180);

            source.Restriction = restriction;
            source.TypeMap = new Dictionary<string, string>();

            foreach (DataRow dr in connection.GetSchema(StringCache.Get(1497949967)).Rows)
            {
                source.TypeMap[dr[StringCache.Get(1497949247)].ToString()] = dr[StringCache.Get(1497950056)].ToString();
            }

            // The restriction is passed unchanged as the only restriction value.
            DataTable dt = connection.GetSchema(StringCache.Get(1497950075), new string[] { restriction });

            SQLDatabase database = null;
            schema = null;
            table = null;

            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // The database name is always empty, so a database is created on the first row
                // only: the null check fires once, and after that the name always matches.
                string databaseName = string.Empty;
                string schemaName = ObjectNames.Normalize(dr[StringCache.Get(1497949198)].ToString(), source.Dialect);
                string tableName = ObjectNames.Normalize(dr[StringCache.Get(1497950132)].ToString(), source.Dialect);
                string colName = ObjectNames.Normalize(dr[StringCache.Get(1497950085)].ToString(), source.Dialect);
                string oracleType = dr[StringCache.Get(1497949202)].ToString();
                string dotNetType = dr[StringCache.Get(1497949202)].ToString();
                // The Oracle type name is looked up in the map, and unmapped types get a fixed
                // fallback name; the original name is kept separately in oracleType for the
                // column.
                if (source.TypeMap.ContainsKey(dotNetType))
                {
                    dotNetType = source.TypeMap[dotNetType];
                }
                else
                {
                    dotNetType = StringCache.Get(1497949285);
                }

                if (database == null
                    || database.Name != databaseName)
                {
                    database = new SQLDatabase(databaseName);
                    source.Databases.Add(database);
                    schema = null;
                    table = null;
                }

                // There is no lookup in existing collections: a schema or table name that
                // reappears after a different one gets a fresh object, so rows must arrive grouped
                // by schema and table.
                if (schema == null
                    || schema.Name != schemaName)
                {
                    schema = new SQLSchema(schemaName);
                    database.Schemas.Add(schema);
                    table = null;
                }

                if (table == null
                    || table.Name != tableName)
                {
                    table = new SQLTable(tableName);
                    schema.Tables.Add(table);
                }

                System.Type type = System.Type.GetType(dotNetType);

                // Unlike the SQL Server and OLE DB loaders, an unresolved type becomes
                // typeof(object), so every column here has a non-null Type.
                if (type == null)
                {
                    type = typeof(object);
                }

                SQLColumn column = new SQLColumn(colName, type, oracleType);
                table.Columns.Add(column);
            }

            return source;
        }
        finally
        {
            ((System.IDisposable)connection).Dispose();
        }
    }
}

/// <summary>
/// Loads a SQLite file as one database with a single schema, listing tables with one query and
/// columns with one query per table.
/// </summary>
internal sealed class SqliteSourceLoader : BrireLix.SQL.Engine.ISQLSourceLoader
{
    public SqliteSourceLoader()
    {
    }

    public BrireLix.SQL.Engine.SQLSource Load(string connectionString, string name, string restriction)
    {
        BrireLix.SQL.Engine.SQLSource source;
        Community.CsharpSqlite.SQLiteClient.SqliteConnection connection = new Community.CsharpSqlite.SQLiteClient.SqliteConnection(
            connectionString);
        try
        {
            connection.Open();

            source = new SQLSource(StringCache.Get(1497951404) + connection.DataSource, name);

            source.SqlDialectName = StringCache.Get(1497948275);
            source.ConnectionString = connectionString;

            source.TypeMap = new System.Collections.Generic.Dictionary<string, string>();

            foreach (System.Data.DataRow dr in connection.GetSchema(StringCache.Get(1497949967)).Rows)
            {
                source.TypeMap[dr[StringCache.Get(1497949247)].ToString()] = dr[StringCache.Get(1497950056)].ToString();
            }

            // Clearing first ensures the source ends with exactly the one database added below.
            source.Databases.Clear();

            // SQLite does not support schemas.
            SQLDatabase database = new SQLDatabase(StringCache.Get(1497951423));

            source.Databases.Add(database);

            // All tables go under this one schema, whose name is empty.
            SQLSchema schema = new SQLSchema(string.Empty);

            database.Schemas.Add(schema);

            string tableQuery = StringCache.Get(1497951362);

            // Discover tables
            using (Community.CsharpSqlite.SQLiteClient.SqliteCommand tableCommand = new Community.CsharpSqlite.SQLiteClient.SqliteCommand())
            {
                tableCommand.Connection = connection;
                tableCommand.CommandText = tableQuery;

                using (Community.CsharpSqlite.SQLiteClient.SqliteDataReader tableReader = tableCommand.ExecuteReader())
                {
                    while (tableReader.Read())
                    {
                        string tableName = tableReader[StringCache.Get(1497950952)].ToString();
                        SQLTable table = new SQLTable(tableName);
                        schema.Tables.Add(table);
                        // The column query places the table name between two fixed strings; one
                        // such query runs per table while the table reader stays open.
                        string columnQuery = StringCache.Get(1497951523) + tableName
                            + StringCache.Get(1497948524);

                        using (Community.CsharpSqlite.SQLiteClient.SqliteCommand columnCommand = new Community.CsharpSqlite.SQLiteClient.SqliteCommand())
                        {
                            columnCommand.CommandText = columnQuery;
                            columnCommand.Connection = connection;
                            // Columns are read by the same field name the table loop uses for
                            // table names, plus a type field; each declared type name goes through
                            // Type.GetType, which returns null for names it can't resolve.
                            using (Community.CsharpSqlite.SQLiteClient.SqliteDataReader columnReader = columnCommand.ExecuteReader())
                            {
                                while (columnReader.Read())
                                {
                                    string columnName = columnReader[StringCache.Get(1497950952)].ToString();
                                    string typeName = columnReader[StringCache.Get(1497950924)].ToString();
                                    table.Columns.Add(new SQLColumn(columnName, System.Type.GetType(typeName), typeName));
                                }
                            }
                        }
                    }

                    // Close the reader and return the result.
                    tableReader.Close();
                    // Detaches the command before returning; the using blocks then dispose the
                    // reader and the command, and the finally block disposes the connection.
                    tableCommand.Connection = null;
                    return source;
                }
            }
        }
        finally
        {
            ((System.IDisposable)connection).Dispose();
        }
    }
}
}
