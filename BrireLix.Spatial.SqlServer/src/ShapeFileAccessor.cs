/*
 * Reads and writes a shapefile set through one DataTable schema: the .shp geometry file, the .dbf
 * attribute file and an optional .prj projection text, each found by swapping the extension of one
 * path. Open and Create first reset the accessor through Close, then build a table whose column 0
 * holds the Geometry and whose later columns come from the dBase fields. Reading walks the shapes
 * with Read and pairs each shape with the dBase record at the same position. Writing fills
 * CurrentRow and calls Write once per record. SaveAsSVU copies an opened set into an SVUFile, and
 * Close or Dispose releases both files and the table.
 */
using System;
using System.Data;

namespace BrireLix.Spatial.SqlServer {

	public class ShapeFileAccessor : IDisposable {

        private ShapeFile shpfile;
        private DBaseFile dbffile;
        private DataTable table = null;
        /// <summary>
        /// Zero-based index of the next dBase record for Read, kept in step with the shape cursor
        /// so the nth shape gets the nth attribute record.
        /// </summary>
        private int rowno = 0;
        private string _prjTWKT = "";
        /// <summary>
        /// Row handed out by Read or filled by callers before Write; rows come from NewRow and are
        /// never added to the table.
        /// </summary>
        private DataRow row;

        public ShapeFileAccessor()
        {
        }

        public DataTable DataTable
        {
            get { return table; }
        }

        public int RecordNumber
        {
            get
            {
                // Returns -1 when no dBase file is open, for example before Open or Create and
                // after Close.
                if (dbffile == null) return -1;

                return dbffile.RecordNumber;
            }
        }

        public string ProjectionWKT
        {
            get { return _prjTWKT; }
            set { _prjTWKT = value; }
        }
    
        public void Open(string path)
        {
            // Closing first lets one accessor be reopened on another file without keeping the
            // previous handles or table.
            Close();
            shpfile = new ShapeFile();
            this.shpfile.OpenRead(System.IO.Path.ChangeExtension(path, "shp"), 32000);
            this.dbffile = new DBaseFile();
            this.dbffile.OpenRead(System.IO.Path.ChangeExtension(path, "dbf"));
            this.table = new DataTable();
            // Geometry is added before the dBase columns so it is always column 0, which Read and
            // Write rely on when they offset attribute columns by one.
            this.table.Columns.Add("Geometry", typeof(Geometry));
            this.dbffile.AddColumns(this.table);

            this.row = this.table.NewRow();
            this.rowno = 0;

            string pathWKT = System.IO.Path.ChangeExtension(path, "prj");

            // Cleared before the check so that a file without a .prj does not keep the projection
            // of a previously opened file.
            this._prjTWKT = "";

            if (System.IO.File.Exists(pathWKT)) {
                this.ProjectionWKT = System.IO.File.ReadAllText(pathWKT);
            }

           
        }

        public void SaveAsSVU(string fileName, int iDepth)
        {
            SVUFile svu = new SVUFile();
            System.Collections.Generic.List<SVUFile.Field> list = new System.Collections.Generic.List<SVUFile.Field>();
            
            // Only name and type are carried over, so the SVU field list lines up by position with
            // the dBase fields, which the value copy below depends on.
            foreach (DBaseFile.Field fld in this.dbffile.Fields) {
                SVUFile.Field fieldDefinition = new SVUFile.Field(fld.Name, fld.SystemType);
                list.Add(fieldDefinition);
            }

            svu.Create(fileName, this.shpfile.Bounds, list, iDepth);
            svu.Index.Clear(); // the index was just made for these bounds; start it empty

            this.shpfile.MoveToFirstShape();
            
            for (int i = 0; i < shpfile.NumShapes(); i++) {
                Geometry geom = shpfile.ReadNext();
                // Selecting record i pairs the attributes with the ith shape, since shapes are
                // read one after another from the first.
                this.dbffile.RecordNumber = i;

                for (int j=0; j < this.dbffile.Fields.Count; j++) {
                    // Copies by index: SVU field j receives dBase field j, following the order in
                    // which the list above was built.
                    svu.Fields[j].Value = this.dbffile.Fields[j].Value;
                }

                svu.Add(geom);
            }

            svu.Close(true);
            
        }
        
       public void SaveProjection(string filename)
        {
            string  pathWKT = System.IO.Path.ChangeExtension(filename, "prj");

            // A null or empty projection removes any existing .prj next to the target, so the
            // written set never carries a stale projection.
            if (!string.IsNullOrEmpty(this._prjTWKT)) {
                // Strips each comma-prefixed AUTHORITY[...] clause whose brackets hold no nested
                // ']', e.g. UNIT["metre",1,AUTHORITY["X","9"]] becomes UNIT["metre",1].
                System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(",\\s*AUTHORITY\\s*\\[[^\\]]*\\]", System.Text.RegularExpressions.RegexOptions.IgnoreCase);    

                string wkt = rg.Replace(this._prjTWKT, "");
                System.IO.File.WriteAllText(pathWKT, wkt);
            } else {
                if (System.IO.File.Exists(pathWKT)) System.IO.File.Delete(pathWKT);
            }
        }

        public void Close()
        {
            // Each resource is released only if present and then set to null, so Close can run
            // repeatedly and even before anything was opened.
            if (this.shpfile != null) { shpfile.Close(); this.shpfile = null; }
            if (this.dbffile != null) { dbffile.Close(); this.dbffile = null; }
            if (this.table != null) { this.table.Dispose(); this.table = null; }

            this.row = null;
        }

        public DataRow Read()
        {
            // A null geometry marks the end of the shapes and makes Read return null without
            // touching the dBase file.
            Geometry geom = shpfile.ReadNext();

            if (geom == null) return null;
                

            // A fresh row per call means a row returned earlier is not overwritten by the next
            // Read.
            this.row = this.table.NewRow();
            this.row[0] = geom;
            this.dbffile.RecordNumber = this.rowno;

            for (int col = 0; col < this.dbffile.Fields.Count; col++) {
                DBaseFile.Field field = this.dbffile.Fields[col];
                // Attribute column col+1 takes field col because column 0 holds the geometry; null
                // values become DBNull so the DataRow accepts them.
                this.row[col + 1] = field.Value != null ? field.Value : DBNull.Value;
            }

            this.rowno++;
            return this.row;
        }

        public DataRow CurrentRow
        {
            get { return this.row; }
        }

        public void Create(string path, string columnDescriptor, string projectionWKT="")
        {
            this.Close();
            this.dbffile = new DBaseFile();
            this.shpfile = new ShapeFile();
            this.table = new DataTable();
            this._prjTWKT = projectionWKT;
            
            this.table.Columns.Add("Geometry", typeof(Geometry));

            // The descriptor is a ';'-separated list of name,type entries, e.g.
            // "NAME,C20;VALUE,N10.2;FLAG,L"; empty entries from stray semicolons are skipped.
            string[] fields = columnDescriptor.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string field in fields) {    
                string[] parts = field.Split(new char[] { ',' });
                if ((parts.Length != 2) || (parts.Length == 0)) throw new SpatialVUException("invalid field descriptor for dbase file");

                // Only the first character picks the type, without regard to case; the rest of the
                // type part is an optional length.
                char type = char.ToUpper(parts[1][0]) ;
                // Default length when C, N or F gives no number, so "C" alone yields a
                // one-character field.
                int len = 1;
                
                DBaseFile.Field fd = new DBaseFile.Field();
                fd.Name = parts[0];

                switch (type) {
                    case 'C':
                        fd.Type = 'C';
                        if (parts[1].Length > 1) {
                            if (!int.TryParse(parts[1].Substring(1), out len)) 
                                throw new SpatialVUException("invalid field length");
                        }

                        // Lengths above 255 are clipped, so C300 becomes 255.
                        fd.Length = Math.Min(len, 255);
                        break;
                    case 'N':
                        fd.Type = 'N';
                        if (parts[1].Length > 1) {
                            int dec = 0;
                            // For N10.2 the suffix "10.2" splits into length 10 and 2 decimals;
                            // N10 keeps 0 decimals.
                            string[] subTypes = parts[1].Substring(1).Split(new char[] { '.' });
                            
                            if (subTypes.Length > 2) 
                                throw new SpatialVUException("invalid decimal field length");
                                
                            if ( ! int.TryParse(subTypes[0], out  len)) {
                                throw new SpatialVUException("invalid decimal field length");
                            }

                            if ((subTypes.Length > 1) && (! int.TryParse(subTypes[1], out  dec))) {
                                throw new SpatialVUException("invalid decimals length");
                            }

                            fd.DecimalCount = dec;

                        }

                        fd.Length = Math.Min(len, 255);
                        break;
                    case 'L':
                        fd.Type = 'L';
                        // Logical, date and double types take no length suffix, so L5 is rejected.
                        if (parts[1].Length > 1) throw new SpatialVUException("Length not valid for logical fields");
                        break;

                    case 'D':
                        fd.Type = 'D';
                        if (parts[1].Length > 1) throw new SpatialVUException("Length not valid for date fields");
                        break;
                    case 'F':
                        fd.Type = 'F';
                        if (parts[1].Length > 1) {
                            if (!int.TryParse(parts[1].Substring(1), out len)) 
                                throw new SpatialVUException("invalid field length");
                        }
                        fd.Length = Math.Min(len, 255);
                        break;
                    case 'O':
                        fd.Type = 'O';
                        if (parts[1].Length > 1) throw new SpatialVUException("Length not valid for double fields");
                        break;
                    default: 
                        throw new SpatialVUException("Invalid shape file field type: " + type.ToString());
                }

                dbffile.Fields.Add(fd);
            }
           
            // Adds table columns for the fields defined above, after the Geometry column.
            this.dbffile.AddColumns(this.table);

            this.dbffile.Create(System.IO.Path.ChangeExtension(path, "dbf"));
            this.shpfile.Create(System.IO.Path.ChangeExtension(path, "shp"));

            // The single row that callers fill before each Write.
            this.row = this.table.NewRow();

            // Writes or removes the .prj beside the new files according to the projection passed
            // in.
            SaveProjection(path);

        }

        public void Write()
        {
            // Writes CurrentRow: column 0 goes to the shape file and columns 1 onward go to dBase
            // fields 0 onward, then the dBase record is written.
            this.shpfile.Write(this.row[0] as Geometry);

            for (int c = 1; c < this.table.Columns.Count; c++) {
                this.dbffile.Fields[c - 1].Value = this.row[c];
            }

            this.dbffile.Write();
        }


        public void Dispose()
        {
            Close();
        }
    }
}
