/*
 * Holds parse-error reporting and small lookup types for the SQL engine. StatementParseException
 * carries the message together with the failing text and tokenizer offset; TableReference keeps up
 * to three parts of a table name and joins them back into dotted form; ValueQueries maps
 * connection kinds to the IDBDataQuery helper that runs queries for them.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// An exception thrown while parsing an SQL statement.
    /// </summary>
    public class StatementParseException : System.Exception
    {
        /// <summary>
        /// The whole text being parsed when the error occurred; Statement passes its full SQL text
        /// here.
        /// </summary>
        private String mFormulaText;
        /// <summary>
        /// Offset the tokenizer reported at the moment of failure, taken from
        /// SqlTokenizer.GetPosition.
        /// </summary>
        private int mErrorOffset;

        public StatementParseException(String msg, String text, int offset) :
            base(msg)
        {
            mFormulaText = text;
            mErrorOffset = offset;
        }

        public StatementParseException(String msg, String text, int offset,
                System.Exception inner) :
            base(msg, inner)
        {
            mFormulaText = text;
            mErrorOffset = offset;
        }

        public String FormulaText
        {
            get {return mFormulaText;}
        }

        public int ErrorOffset
        {
            get {return mErrorOffset;}
        }
    }

    /// <summary>
    /// Parts default to String.Empty, which ToString treats as absent.
    /// </summary>
    public class TableReference
    {
        private String mDatabaseName = String.Empty;
        private String mSchemaName = String.Empty;
        private String mTableName = String.Empty;
        private String mAlias = String.Empty;


        public TableReference(String name)
        {
            this.mTableName = name;
        }



        public TableReference(String schema, String name)
        {
            this.mSchemaName = schema;
            this.mTableName  = name;
        }

        public TableReference(String database, String schema, String name)
        {
            this.mDatabaseName = database;
            this.mSchemaName = schema;
            this.mTableName  = name;
        }

        public String DatabaseName
        {
            get {return this.mDatabaseName;}
            set {this.mDatabaseName = value;}
        }


        public String SchemaName
        {
            get {return this.mSchemaName;}
            set {this.mSchemaName = value;}
        }

        public String TableName
        {
            get {return this.mTableName;}
            set {this.mTableName = value;}
        }

        public String Alias
        {
            get {return this.mAlias;}
            set {this.mAlias = value;}
        }

        /// <summary>
        /// Builds the dotted name: a non-empty database name forces all three parts, so database d
        /// with an empty schema and table t gives d..t; otherwise schema and table, or the table
        /// alone. Alias never appears in the result.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (this.mDatabaseName != String.Empty)
            {
                sb.Append(this.mDatabaseName);
                sb.Append('.');
                sb.Append(this.mSchemaName);
                sb.Append('.');
                sb.Append(this.mTableName);
            }
            else if (this.mSchemaName != String.Empty)
            {
                sb.Append(this.mSchemaName);
                sb.Append('.');
                sb.Append(this.mTableName);
            }
            else
            {
                sb.Append(this.mTableName);
            };
            return sb.ToString();
        }
    }


    public static class ValueQueries
    {
        /// <summary>
        /// A public, writable static dictionary filled once at type initialization; each key holds
        /// its own helper instance, and several kinds share the same helper type.
        /// </summary>
        public static System.Collections.Generic.IDictionary<String, IDBDataQuery> List = CreateCaseInsensitiveList();

        private static System.Collections.Generic.IDictionary<String, IDBDataQuery> CreateCaseInsensitiveList()
        {
            // Uses a CaseInsensitiveComparer instance as the key comparer; a duplicate key in this
            // initializer would throw during type initialization.
            return new System.Collections.Generic.Dictionary<String, IDBDataQuery>(new CaseInsensitiveComparer())
            {
                { Strings.Get(1497948245), new SqlQueryExecutor() }
                ,{ Strings.Get(1497948305), new OleDbQueryExecutor() }
                ,{ Strings.Get(1497948164), new SqlQueryExecutor() }
                ,{ Strings.Get(1497948180), new OracleDataQuery() }
                ,{ Strings.Get(1497948185), new OleDbQueryExecutor() }
                ,{ Strings.Get(1497948269), new OleDbQueryExecutor() }
                ,{ Strings.Get(1497948342), new OleDbQueryExecutor() }
                ,{ Strings.Get(1497948291), new OleDbQueryExecutor() }
                ,{ Strings.Get(1497948275), new SQLiteDataQuery() }
                ,{ Strings.Get(1497948228), new PostgreSQLvalueQuery() }
            };
        }
    }
}
