using System;
using System.Data;
using System.Collections.Generic;


namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Class that lets one access SVU files as readable streams of data rows
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="System.IDisposable"/>
    /// <seealso cref="ISpatialAccessor"/>
    /// </para>
    /// </remarks>
    public class SVUFileAccessor : IDisposable
    {
        /// <summary>
        /// Create a new SVUFILEAccessor
        /// </summary>
        public SVUFileAccessor()
        {
        }

        /// <summary>
        /// Get the DataTable representation of the file
        /// </summary>
        public DataTable DataTable
        {
            get { return table; }
        }

        DataTable table;
        DataRow currentRow;
        SVUFile file = new SVUFile();

        /// <summary>
        /// Get the record number of the record being accessed
        /// </summary>
        public int RecordNumber
        {
            get { return currentRecordNo; }
        }
        int currentRecordNo;

        /// <summary>
        /// Open an SVU file for reading
        /// </summary>
        /// <param name="path"></param>
        public void Open(string path)
        {
            Close();
            file = new SVUFile();
            file.OpenRead(path);
            table=new DataTable();
            table.Columns.Add("Geometry", typeof(Geometry));
            file.AddColumns(this.table);
            currentRow=table.NewRow();
            currentRecordNo=0;
        }

        /// <summary>
        /// Optimize the file for best spatial performance for display
        /// </summary>
        /// <remarks>
        /// This re-writes the file with the geometries ordered in a way that respects the spatial index.
        /// The accessor must already be open. Optimization creates a new file, rather than updating
        /// the old file
        /// </remarks>
        /// <param name="filename"></param>
        /// <param name="iDepth"></param>
        public void SaveOptimized(string filename, int iDepth)
        {
            file.Optimize(filename);
        }

        /// <summary>
        /// The spatial index for the file
        /// </summary>
        /// <seealso cref="ComputeIndex"/>
        /// <seealso cref="LoadIndex"/>
        public BinarySerializableOctree<SVUFile.IndexEntry> Index
        {
            get { return file.Index; }
        }

        /// <summary>
        /// Get the underlying SVUFile object
        /// </summary>
        public SVUFile SVUFile
        {
            get { return file; }
        }

        /// <summary>
        /// Compute the spatial index for the geometries in the file and hold it with the underlying file
        /// </summary>
        /// <remarks>
        /// Once an index has been computed it is used for spatv computation. If the file already has an index
        /// then the index is replaced by this version
        /// <seealso cref="LoadIndex"/>
        /// </remarks>
        public void ComputeIndex()
        {
            file.CreateIndex(file.ComputeBounds());
        }

        /// <summary>
        /// Load an <see cref="SVUIndex"/> file with the given name and hold it with the underlying file 
        /// object to provide spatial access
        /// </summary>
        /// <remarks>
        /// indexes must be created using an index file accessor and CreateIndex, not using the SVUFileAccessor
        /// </remarks>
        /// <param name="filename"></param>
        public void LoadIndex(string filename)
        {
            file.LoadIndex(filename);
        }

        /// <summary>
        /// Close the underlying SVUFile object
        /// </summary>
        public void Close()
        {
            if(file!=null)
                file.Close();
            table=null;
            currentRow=null;
        }
        /// <summary>
        /// Read the next geometry and its attributes and return it as the current DataRow
        /// </summary>
        /// <returns></returns>
        public DataRow Read()
        {
            Geometry geo = file.Read();
            if(geo==null) return null;
            currentRow=table.NewRow();
            currentRow[0]=geo;
            for(int i=0; i<file.Fields.Count; i++)
                currentRow[i+1]=file.Fields[i].Value??DBNull.Value;
            currentRecordNo++;
            return currentRow;
        }
        /// <summary>
        /// The current row, i.e. the last row that was passed to <see cref="Read"/>
        /// </summary>
        public DataRow CurrentRow
        {
            get { return currentRow; }
        }

        /// <summary>
        /// Create an SVU file with given columns and optional projection
        /// </summary>
        /// <remarks>
        /// For detail of column descriptors see <see cref="FileAccessorFactory"/>
        /// <seealso cref="FileAccessorFactory"/>
        /// </remarks>
        /// <param name="path"></param>
        /// <param name="columnDescriptor"></param>
        /// <param name="bounds"> </param>
        /// <param name="projectionWKT"></param>
        public void Create(string path, string columnDescriptor, BoundingBox bounds, string projectionWKT="")
        {
            Close();
            table = new DataTable();
            file.ProjectionWKT=projectionWKT;
            table.Columns.Add("Geometry", typeof(Geometry));
            StringParser par = new StringParser(columnDescriptor);
            List<SVUFile.Field> fields = new List<SVUFile.Field>();
            while(!par.EOS)
            {
                string name="";
                if(!par.PassVariableName(ref name))
                    throw new SpatialVUException("invalid field descriptor for svu file, expected a valid field name");
                Type dataType;
                if(par.Pass("STRING"))
                    dataType=typeof(string);
                else if(par.Pass("INT64")) dataType=typeof(long);
                else if(par.Pass("INT32")) dataType=typeof(int);
                else if(par.Pass("INT16")) dataType=typeof(short);
                else if(par.Pass("INT8")) dataType=typeof(byte);
                else if(par.Pass("INT")) dataType=typeof(int);
                else if(par.Pass("DECIMAL")) dataType=typeof(decimal);
                else if(par.Pass("FLOAT")) dataType=typeof(float);
                else if(par.Pass("SINGLE")) dataType=typeof(float);
                else if(par.Pass("DOUBLE")) dataType=typeof(double);
                else if(par.Pass("DATETIME")) dataType=typeof(DateTime);
                else if(par.Pass("TIMESPAN")) dataType=typeof(TimeSpan);
                else if(par.Pass("BOOLEAN")) dataType=typeof(bool);
                else if(par.Pass("IMAGE")) dataType=SVUFile.Field.ImageType;
                else if(par.Pass("GEOMETRY"))
                    throw new SpatialVUException("Invalid SVU file field type. Geometry is not supported for explicit export: "+columnDescriptor);
                else
                    throw new SpatialVUException("Invalid SVU file field type. Passed descriptor: "+columnDescriptor);
                fields.Add(new SVUFile.Field(name, dataType));
                if(par.Pass(",") || par.Pass(";")) par.PassSpace();
                else
                {
                    par.PassSpace();
                    if(!par.EOS)
                        throw new SpatialVUException("Invalid descriptor in SVU file\r\nat position "
                            +par.Position+"\r\n"+columnDescriptor);
                }
            }
            file.Create(path, bounds, fields);
            file.AddColumns(this.table);
            currentRow=table.NewRow();
        }

        /// <summary>
        /// Write the current row as a geometry and its attributes to the file
        /// </summary>
        public void Write()
        {
            // skip the geometry field
            for(int i=1; i<table.Columns.Count;i++)
                file.Fields[i-1].Value=currentRow[i];
            file.Add(currentRow[0] as Geometry);
        }

        #region IDisposable Members
        /// <summary>
        /// Dispose of the accessor and close all readers
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        #endregion

    }
}
