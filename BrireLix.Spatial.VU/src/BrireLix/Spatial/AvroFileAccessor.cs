/*
 * Moves rows between Avro container files and a single reusable System.Data row. For reading, Open
 * takes the column layout from the first record, keeps only fields with a supported primitive
 * type, and preloads that record so the first Read returns it. Read and FillTable then go through
 * the remaining records. For writing, StartSpec, AddSpecField and GetSpec build a JSON record
 * schema with nullable fields. Create parses that schema and opens a writer, and each Write
 * appends whatever the caller placed in CurrentRow. Open and Create both call Close first, so one
 * instance reads or writes one file at a time.
 */
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial
{
    using Avro;
    using Avro.Generic;
    using Avro.File;
    using System;
    using System.Data;
    using System.Text;
    using System.Collections.Generic;

    public class AvroFileAccessor : IDisposable
    {
        private DataTable dataTable = null;
        private IFileReader<GenericRecord> reader = null;

        /// <summary>
        /// Maps each DataTable column position to the position of its field in the Avro record,
        /// skipping fields whose types were left out.
        /// </summary>
        private int[] columnIndexes;
        /// <summary>
        /// True right after Open, meaning the preloaded first record has not yet been handed out by
        /// Read.
        /// </summary>
        bool firstTime;

        /// <summary>
        /// The one row that each read overwrites and that Write takes its values from; it is never
        /// added to dataTable.Rows.
        /// </summary>
        DataRow dataRow;

        RecordSchema schema;
        IFileWriter<GenericRecord> writer;
        /// <summary>
        /// Chooses whether Write stores Geometry values as WKB bytes or as their string form.
        /// </summary>
        bool writeGeometryAsBinary = true;

        public DataTable DataTable
        {
            get { return this.dataTable; }
        }

        public bool WriteGeometryAsBinary
        {
            get { return this.writeGeometryAsBinary; }
            set { this.writeGeometryAsBinary = value; }
        }


        public void Open(string path)
        {
            // Releases any earlier reader, writer and table, so reopening does not leak handles.
            this.Close();
            this.reader = DataFileReader<GenericRecord>.OpenReader(path);
            this.dataTable = new DataTable();
            firstTime = true;
            //fetch columns
            if ( this.reader.HasNext() )
            {
                List<int> validColAL = new List<int>();
                // The first record has to be consumed to learn the schema, so its values are
                // loaded into dataRow instead of being read again.
                GenericRecord row = this.reader.Next();
                int idx = 0;
                foreach ( Field f in row.Schema.Fields )
                {
                    var ct = GetDataColumnType(f.Schema);
                    if ( ct != null )
                    {
                        this.dataTable.Columns.Add(f.Name, ct);
                        validColAL.Add(idx);
                    }
                    idx++;
                }
                // For an empty file this line is never reached: the table has no columns, dataRow
                // stays null, and Read returns null both times.
                this.columnIndexes = validColAL.ToArray();
                this.dataRow = this.dataTable.NewRow();
                this.FillDataRow(row);
            }
        }
        /// <summary>
        /// Maps a .NET column type to the Avro primitive name used in AddSpecField. short and byte
        /// widen to int, DateTime becomes string, decimal becomes double, Geometry and byte[]
        /// become bytes, and any other type throws.
        /// </summary>
        public static string GetAvroStringType( Type dcType )
        {
            string type;
            if ( dcType == typeof( string ) )
            {
                type = "string";
            }
            else if ( dcType == typeof( long ) )
            {
                type = "long";
            }
            else if ( dcType == typeof( int ) )
            {
                type = "int";
            }
            else if ( dcType == typeof( short ) )
            {
                type = "int"; /* Avro doesn't support shorts! */
            }
            else if ( dcType == typeof( byte ) )
            {
                type = "int"; /* Avro doesn't support bytes! */
            }
            else if ( dcType == typeof( double ) )
            {
                type = "double";
            }
            else if ( dcType == typeof( float ) )
            {
                type = "float";
            }
            else if ( dcType == typeof( bool ) )
            {
                type = "boolean";
            }
            else if ( dcType == typeof( DateTime ) )
            {
                type = "string"; /* Avro doesn't support DateTime! */
            }
            else if ( dcType == typeof( decimal ) )
            {
                type = "double"; /* Avro doesn't support precision data! */
            }
            else if ( dcType == typeof( Geometry ) )
            {
                type = "bytes";
            }
            else if ( dcType == typeof( Byte[] ) )
            {
                type = "bytes";
            }
            else
            {
                throw new SpatialVUException( "AvroToGeometry called with unsupported type: " + dcType.Name );
            }

            return type;
        }

        /// <summary>
        /// Returns the .NET type for an Avro field schema, or null for types that get no column.
        /// Both Bytes and Fixed map to byte[].
        /// </summary>
        private static Type GetDataColumnType( Schema schema )
        {
            Type type = null;
            switch ( schema.Tag )
            {
                case Schema.Type.Boolean:
                    type = typeof( bool );
                    break;
                case Schema.Type.Bytes:
                    type = typeof( byte[] );
                    break;
                case Schema.Type.Double:
                    type = typeof( double );
                    break;
                case Schema.Type.Fixed:
                    type = typeof( byte[] );
                    break;
                case Schema.Type.Float:
                    type = typeof( float );
                    break;
                case Schema.Type.Int:
                    type = typeof( int );
                    break;
                case Schema.Type.Long:
                    type = typeof( long );
                    break;
                case Schema.Type.String:
                    type = typeof( string );
                    break;
                case Schema.Type.Union:
                    UnionSchema usc = schema as UnionSchema;
                    // Only two-branch unions are handled; the branch that is not Null is used, so
                    // ["null","int"] gives int. Unions of any other size give null, and the field
                    // is skipped.
                    if ( usc.Count == 2 )
                    {
                        if ( usc.Schemas[0].Tag == Schema.Type.Null )
                        {
                            type = GetDataColumnType( usc.Schemas[1] );
                        }
                        else
                        {
                            type = GetDataColumnType( usc.Schemas[0] );
                        }
                    }
                    break;
                case Schema.Type.Error:
                case Schema.Type.Null:
                case Schema.Type.Array:
                case Schema.Type.Enumeration:
                case Schema.Type.Map:
                case Schema.Type.Record:
                    /* these are all unsupported types, for the moment */
                    break;
            }

            return type;
        }

        private void FillDataRow(GenericRecord genericRecord)
        {
            for ( int i = 0; i < columnIndexes.Length; i++ )
            {
                object val = genericRecord.GetValue(
                    columnIndexes[i]
                );
                // Avro nulls become DBNull because a DataRow cell cannot hold a plain null.
                if ( val == null )
                {
                    val = DBNull.Value;
                }
                else if ( val is GenericFixed fx )
                {
                    // Fixed values are unwrapped to their byte array to fit the byte[] column.
                    val = fx.Value;
                }
                // Column i of the row is filled from record field columnIndexes[i], which keeps
                // the two aligned even when some fields were skipped.
                this.dataRow[i] = val;
            }
        }
        public void Close()
        {
            if ( this.reader != null )
            {
                this.reader.Dispose();
                this.reader = null;
            }
            if ( this.dataTable != null )
            {
                this.dataTable.Dispose();
                this.dataTable = null;
            }
            if ( this.writer != null )
            {
                this.writer.Close();
                this.writer = null;
            }
            this.dataRow = null;
        }

        /// <summary>
        /// Returns the shared dataRow each time, or null at end of file. Callers that keep values
        /// across calls must copy them, because the next Read overwrites them.
        /// </summary>
        public DataRow Read()
        {
            if ( firstTime )
            {
                firstTime = false;
                // Hands out the record preloaded by Open without advancing the reader.
                return CurrentRow;
            }
            else if ( this.reader.HasNext() )
            {
                GenericRecord genRow = this.reader.Next();
                FillDataRow(genRow);
                return this.dataRow;
            }
            else
            {
                return null;
            }
        }

        public DataRow CurrentRow
        {
            get { return this.dataRow; }
        }

        /// <summary>
        /// Expects columnDescriptor to be a record schema such as the one GetSpec returns. Columns
        /// are built in field order, and Write later fills record fields by these column names.
        /// </summary>
        public void Create(string path, string columnDescriptor)
        {
            this.Close();
            this.dataTable = new DataTable();
            /* first, create the schema around which to build the generic record */
            this.schema = Schema.Parse(columnDescriptor) as RecordSchema;
            /* now derive data columns from that schema */
            foreach ( Field f in this.schema.Fields )
            {
                var ct = GetDataColumnType(f.Schema);
                if ( ct != null )
                {
                    this.dataTable.Columns.Add(f.Name, ct);
                }
            }
            // The caller fills this row through CurrentRow before each Write.
            this.dataRow = this.dataTable.NewRow();
            this.writer = DataFileWriter<GenericRecord>.OpenWriter(
                new GenericDatumWriter<GenericRecord>(this.schema), path
            );
        }

        public void Write()
        {
            // A new record is built on every call, so values from the previous row do not carry
            // over.
            GenericRecord rec = new GenericRecord(this.schema);

            for ( int i = 0; i < this.dataTable.Columns.Count; i++ )
            {
                object val = this.dataRow[i];
                if ( val == DBNull.Value )
                {
                    // DBNull is written as Avro null, which works for the nullable unions that
                    // AddSpecField produces.
                    val = null;
                }
                else if ( val is Geometry g )
                {
                    if ( this.WriteGeometryAsBinary )
                    {
                        // WKB bytes suit the "bytes" type that GetAvroStringType gives Geometry;
                        // the string form is written only when binary output is turned off.
                        val = g.ToWKB();
                    }
                    else
                    {
                        val = g.ToString();
                    }
                }
                rec.Add(
                    this.dataTable.Columns[i].ColumnName,
                    val
                );
            }
            this.writer.Append(rec);
        }

        public void Dispose()
        {
            this.Close();
        }
        /// <summary>
        /// Returns a new table with the same columns, holding only the remaining records for which
        /// the filter script is true. Called right after Open, it includes the first record, and it
        /// leaves the reader at end of file.
        /// </summary>
        public DataTable FillTable(string loadFilterScript)
        {
            // Clone copies the column structure only, with no rows.
            DataTable retVal = this.dataTable.Clone();

            Layer.ArrayWrapper aw = new Layer.ArrayWrapper(this.dataTable);
            aw.Script = loadFilterScript;

            DataRow row;
            while ( (row = this.Read()) != null )
            {
                // ItemArray returns a new array, so each added row keeps its own values even
                // though dataRow is reused.
                var pass = row.ItemArray;
                aw.Array = pass;
                if ( aw.EvaluateBool() )
                {
                    retVal.Rows.Add(pass);
                }
            }
            return retVal;
        }
        private StringBuilder sb;
        private bool firstTypeInRecord;
        /// <summary>
        /// Starts a new schema text and resets the comma tracking; call it before any AddSpecField.
        /// </summary>
        public void StartSpec(string specnamespace, string name)
        {
            this.sb = new StringBuilder();
            this.firstTypeInRecord = true;
            this.sb.Append("{\n\"type\" : \"record\",\n\"namespace\" : \"");
            this.sb.Append(specnamespace);
            this.sb.Append("\",\n\"name\" : \"");
            this.sb.Append(name);
            this.sb.Append("\",\n\"doc\" : \"BrireLix Spatial View\",\n\"fields\" : [\n");
        }
        /// <summary>
        /// Adds one field, always as a union of null and the mapped type. For example,
        /// AddSpecField("Id", typeof(int)) appends {"name":"Id","type":["null","int"]}, and reading
        /// it back through GetDataColumnType gives an int column.
        /// </summary>
        public void AddSpecField( string name, Type type)
        {
            if ( this.firstTypeInRecord )
            {
                this.firstTypeInRecord = false;
            }
            else
            {
                // Every field after the first is preceded by a comma separator.
                this.sb.Append(",\n");
            }
            this.sb.Append("{\"name\":\"");
            this.sb.Append(name);
            this.sb.Append("\",\"type\":[");
            string avroType = GetAvroStringType(type);
            this.sb.Append("\"null\",\""); //nullable
            this.sb.Append(avroType);
            this.sb.Append("\"]}");
        }
        /// <summary>
        /// Closes the fields array and the record, and clears the builder, so StartSpec must be
        /// called again before another spec can be built.
        /// </summary>
        public string GetSpec()
        {
            this.sb.Append("\n]\n}");
            string spec = this.sb.ToString();
            this.sb = null;
            return spec;
        }
    }
}
