using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Represents the spatial data of a SVU file including an optional index and protection status
    /// </summary>
    /// <remarks>
    /// The index and projection information for an SVU file are each stored in 
    /// a separate file. By convention they are named as the SVU file with extensions
    /// svi and prj respectively. These parts for SVU files can be individually decoupled from an SVU
    /// file and dealt with separately
    /// </remarks>
    public class SVUFile : IDisposable
    {
        /// <summary>
        /// The data types that an SVU file field can hold
        /// </summary>
        internal enum DataType
        {
            String = 0,
            Int = 1,
            Long = 2,
            Decimal = 3,
            Float = 4,
            Double = 5,
            DateTime = 6,
            Byte = 7,
            Bool = 8,
            Image = 9,
            Time = 10
        }

        /// <summary>
        /// Definition of an SVU file field
        /// </summary>
        /// <remarks>
        /// An SVU file is described by its file header that lists a number of fields. The fields
        /// are described in terms of their name and their data type. Each data item is also prefixed
        /// by a single byte that indicates whether the field has a non-null value (1) or a null value (0)
        /// The creation of an SVU file implies the fields that the file will have. These fields
        /// are listed in the file header.
        /// </remarks>
        public class Field
        {
            DataType dataType;
            object val;
            string name;
            bool handlesNull=true;
            bool active=true;
            Field() { }
            
            /// <summary>
            /// Create an SVU file field descriptor from name and type
            /// </summary>
            /// <param name="name"></param>
            /// <param name="type"></param>
            public Field(string name, Type type)
            {
                this.name=name;
                Type=type;
            }
            static Type imageType = typeof(byte[]);
            
            /// <summary>
            /// Define an event handler to create an image value when an image is to be read from an SVU file
            /// </summary>
            public static ReadImageDelegate ReadImage =
                new ReadImageDelegate(StreamExtensions.DefaultReadImage);
            /// <summary>
            /// Define an event handler to write an image from a value when the image is to be wriitten to an SVU File
            /// </summary>
            public static WriteImageDelegate WriteImage =
                new WriteImageDelegate(StreamExtensions.DefaultWriteImage);
            
            /// <summary>
            /// Does the field handle null values in the serialized data properly?
            /// </summary>
            /// <remarks>
            /// If the field does not handle nulls properly then the file will be unreadable
            /// when encountering the field. Each field should also be initialised to handled nulls correctly
            /// or not based on whether it is handled in the SVU file version when read from the file.
            /// If a File contains nulls in a field that doesn't handle them then it will be skipped.
            /// </remarks>
            public bool HandlesNull
            {
                get { return handlesNull; }
                set { handlesNull=value; }
            }
            
            /// <summary>
            /// Is this field used in creating a query.
            /// </summary>
            /// <remarks>
            /// Only fields that are activated are used in the query. If a field is
            /// not activated then it is not included in the queried table
            /// </remarks>
            public bool Active
            {
                get { return active; }
                set { active=value; }
            }
            
            /// <summary>
            /// The value of the field when it is read from the file
            /// </summary>
            /// <remarks>
            /// Geometry is returned as a separate object rather than a field and so Image is the most
            /// complext types that a field may hold. Fields can hold any type that can be serialised
            /// </remarks>
            public object Value
            {
                get { return val; }
                set { val=value; }
            }
            
            /// <summary>
            /// The type of the field.
            /// </summary>
            /// <remarks>
            /// An SVU file allows you to store int, long, double, float, decimal, bool, string, DateTime, TimeSpan, and image
            /// </remarks>
            public Type Type
            {
                get
                {
                    switch(dataType)
                    {
                        case DataType.DateTime: return typeof(DateTime);
                        case DataType.Time: return typeof(TimeSpan);
                        case DataType.Decimal: return typeof(decimal);
                        case DataType.Double: return typeof(double);
                        case DataType.Float: return typeof(float);
                        case DataType.Int: return typeof(int);
                        case DataType.Byte: return typeof(byte);
                        case DataType.Long: return typeof(long);
                        case DataType.String: return typeof(string);
                        case DataType.Bool: return typeof(bool);
                        case DataType.Image: return ImageType;
                        default: throw new SpatialVUException("Unsupported type for SVU file field");
                    }
                }
                set
                {
                    if(value==typeof(DateTime)) dataType=DataType.DateTime;
                    else
                        if(value==typeof(TimeSpan)) dataType=DataType.Time;
                        else
                            if(value==typeof(decimal)) dataType=DataType.Decimal;
                            else
                                if(value==typeof(double)) dataType=DataType.Double;
                                else
                                    if(value==typeof(float)) dataType=DataType.Float;
                                    else
                                        if(value==typeof(int)) dataType=DataType.Int;
                                        else
                                            if(value==typeof(byte)) dataType=DataType.Byte;
                                            else
                                                if(value==typeof(long)) dataType=DataType.Long;
                                                else
                                                    if(value==typeof(string)) dataType=DataType.String;
                                                    else
                                                        if(value==typeof(bool)) dataType=DataType.Bool;
                                                        else
                                                            if(value==ImageType) dataType=DataType.Image;
                                                            else
                                                                throw new SpatialVUException("Unsupported type for SVU file field: "+value.ToString());
                }
            }
            
            /// <summary>
            /// Read the serialized value of the field from the given reader.
            /// </summary>
            /// <param name="reader"></param>
            internal void ReadValue(BinaryReader reader)
            {
                if(handlesNull && reader.ReadByte()==0)
                { val=null; return; }
                switch(dataType)
                {
                    case DataType.DateTime: val=new DateTime(reader.ReadInt64()); break;
                    case DataType.Time: val=new TimeSpan(reader.ReadInt64()); break;
                    case DataType.Decimal: val=reader.ReadDecimal(); break;
                    case DataType.Double: val=reader.ReadDouble(); break;
                    case DataType.Float: val=reader.ReadSingle(); break;
                    case DataType.Int: val=reader.ReadInt32(); break;
                    case DataType.Long: val=reader.ReadInt64(); break;
                    case DataType.String: val=reader.ReadString(); break;
                    case DataType.Image: val=ReadImage(reader); break;
                    default: val=null; break;
                }
            }
            
            /// <summary>
            /// Write the serialized value of the field to the given writer
            /// </summary>
            /// <param name="writer"></param>
            internal void WriteValue(BinaryWriter writer)
            {
                if(val==null||val==DBNull.Value)
                { writer.Write((byte)0); return; }
                writer.Write((byte)1);
                switch(dataType)
                {
                    case DataType.DateTime: writer.Write(Convert.ToDateTime(val).Ticks); break;
                    case DataType.Time: writer.Write(((TimeSpan)val).Ticks); break;
                    case DataType.Decimal: writer.Write(Convert.ToDecimal(val)); break;
                    case DataType.Double: writer.Write(Convert.ToDouble(val)); break;
                    case DataType.Float: writer.Write(Convert.ToSingle(val)); break;
                    case DataType.Int: writer.Write(Convert.ToInt32(val)); break;
                    case DataType.Long: writer.Write(Convert.ToInt64(val)); break;
                    case DataType.String: writer.Write(val.ToString()); break;
                    case DataType.Image: WriteImage(writer,val); break;
                }
            }
            
            /// <summary>
            /// The name of the field when accessed as a column through the accessor
            /// </summary>
            public string Name
            {
                get { return name; }
                set{name=value;}
            }

            internal void WriteDefinition(BinaryWriter writer)
            {
                writer.Write(name);
                writer.Write((byte)dataType);
            }
            internal static Field ReadDefinition(BinaryReader reader)
            {
                Field fld = new Field();
                fld.name=reader.ReadString();
                fld.dataType=(DataType)reader.ReadByte();
                return fld;
            }

            /// <summary>
            /// Assignable type for an image field
            /// </summary>
            /// <remarks>
            /// This is by default byte[]
            /// </remarks>
            public static Type ImageType
            {
                get { return imageType; }
                set { imageType=value; }
            }
            /// <summary>
            /// Delegate for assignable image reading
            /// </summary>
            /// <param name="br"></param>
            /// <returns></returns>
            public delegate object ReadImageDelegate(BinaryReader br);
            /// <summary>
            /// Delegate for assignable image writing
            /// </summary>
            /// <param name="bw"></param>
            /// <param name="obj"></param>
            public delegate void WriteImageDelegate(BinaryWriter bw, object obj);
        }
        /// <summary>
        /// An entry in the SVU file that defines the location and size of a serialized geometry in an SVU file
        /// </summary>
        public struct IndexEntry:IBinarySerialize
        {
            long offset;
            int count;
            /// <summary>
            /// Create an entry with a location in a file
            /// </summary>
            /// <param name="offset"></param>
            public IndexEntry(long offset)
            {
                this.offset=offset; this.count=1;
            }

            /// <summary>
            /// Create an entry with a location and size
            /// </summary>
            /// <param name="offset"></param>
            /// <param name="count"></param>
            public IndexEntry(long offset, int count)
            {
                this.offset=offset; this.count=count;
            }
            /// <summary>
            /// The position of the geometry in the SVU file read order
            /// </summary>
            /// <remarks>
            /// This can be used to access the geometry and its associated attributes directly if it is already indexed
            /// </remarks>
            public long Offset
            {
                get { return offset; }
            }
            /// <summary>
            /// The number of geometries at that offset (files may contain multiple geometries per 'actual' geometry)
            /// </summary>
            public int Count
            {
                get { return count; }
                set { count=value; }
            }
            /// <summary>
            /// Read the the index entry from the given reader
            /// </summary>
            /// <remarks>
            /// The reader can be a reader bound to a memory stream to support structured reading
            /// of the index
            /// </remarks>
            /// <param name="r"></param>
            public void Read(BinaryReader r)
            {
                offset = r.ReadInt64();
                count = r.ReadInt32();
            }

            /// <summary>
            /// Write the index entry to the writer
            /// </summary>
            /// <param name="w"></param>
            public void Write(BinaryWriter w)
            {
                w.Write(offset);
                w.Write(count);
            }
        }
        /// <summary>
        /// Describes the protection status of a file
        /// </summary>
        public class ProtectionData
        {
            bool isProtected;
            string machineLock="";
            DateTime expiry = DateTime.MaxValue;
            string attribution="";
            /// <summary>
            /// Create a protection data instance
            /// </summary>
            /// <param name="isProtected"></param>
            public ProtectionData(bool isProtected=false)
            {
                this.isProtected=isProtected;
            }
            /// <summary>
            /// Is the file protected?
            /// </summary>
            public bool IsProtected
            {
                get { return isProtected; }
            }
            /// <summary>
            /// The expiry date of the file
            /// </summary>
            /// <remarks>
            /// Files can be marked as protected. When protected they should not be accessed after
            /// a set expiry date.
            /// </remarks>
            public DateTime Expiry
            {
                get { return expiry; }
                set { expiry=value; }
            }
            /// <summary>
            /// The attribution of the file protection
            /// </summary>
            /// <remarks>
            /// This is info for users of app
            /// </remarks>
            public string Attribution
            {
                get { return attribution; }
                set { attribution=value; }
            }
            /// <summary>
            /// Is the file locked to a machine?
            /// </summary>
            /// <remarks>
            /// If it is locked to a machine then it should be inaccessible elsewhere.
            /// It could still be locked to a user on the machine, or to no user.
            /// <seealso cref="VerifyMachineName"/>
            /// <seealso cref="VerifyMachine"/>
            /// </remarks>
            public bool LockedToMachine
            {
                get { return !string.IsNullOrWhiteSpace(machineLock); }
            }

            /// <summary>
            /// The machine that this file is locked to.
            /// </summary>
            public string MachineLock
            {
                get { return machineLock; }
                set { machineLock=value; }
            }

            /// <summary>
            /// Check that a machine name is correctly formatted
            /// </summary>
            /// <remarks>
            /// The machine lock is a string of the form domain\machine@user, where each of the three items 
            /// be missing. Lock to domain and machine only, lock to machine and user, lock only to machine,
            /// lock only to user, lock to nothing at all. People may wish to programmatically check
            /// the machine name for correct formatting
            /// </remarks>
            /// <param name="name"></param>
            /// <returns></returns>
            public static bool VerifyMachineName(string name)
            {
                var machineName = name;
                int posOfDomainSep=machineName.IndexOf('\\');
                int posOfUserSep=machineName.IndexOf('@');
                if(posOfUserSep>=0 && posOfUserSep<posOfDomainSep) return false;
                return true;
            }
            /// <summary>
            /// Does the file enforce that it can only be read on the computer specified in MachineLock
            /// </summary>
            /// <returns></returns>
            public bool VerifyMachine()
            {
                if(!LockedToMachine) return true;
                string domain= "", user="", machine="";
                string machineName=MachineLock;
                int posOfDomainSep=machineName.IndexOf('\\');
                if(posOfDomainSep>=0)
                {
                    domain=machineName.Substring(0, posOfDomainSep);
                    machineName=machineName.Substring(posOfDomainSep+1);
                }
                int posOfUserSep=machineName.IndexOf('@');
                if(posOfUserSep>=0)
                {
                    user=machineName.Substring(posOfUserSep+1);
                    machine=machineName.Substring(0, posOfUserSep);
                }
                else
                    machine=machineName;
                if(!string.IsNullOrWhiteSpace(domain)
                    && string.Compare(domain, Environment.UserDomainName,  true) !=0)
                    return false;
                if(!string.IsNullOrWhiteSpace(machine)
                    && string.Compare(machine, Environment.MachineName,  true) !=0)
                    return false;
                if(!string.IsNullOrWhiteSpace(user)
                    && string.Compare(user, Environment.UserName,  true) !=0)
                    return false;
                return true;
            }
            /// <summary>
            /// Read the protection data from a binary reader
            /// </summary>
            /// <param name="reader"></param>
            /// <returns></returns>
            public static ProtectionData Read(BinaryReader reader)
            {
                return new ProtectionData(reader.ReadBoolean())
                    {
                        machineLock=reader.ReadString(), 
                        expiry=new DateTime(reader.ReadInt64()),
                        attribution=reader.ReadString(),
                    };
            }
            /// <summary>
            /// Write the protection data to a writer
            /// </summary>
            /// <param name="writer"></param>
            public void Write(BinaryWriter writer)
            {
                writer.Write(isProtected);
                writer.Write(MachineLock);
                writer.Write(expiry.Ticks);
                writer.Write(attribution);
            }
            
            /// <summary>
            /// Copy protection data from another instance
            /// </summary>
            /// <param name="data"></param>
            public void CopyFrom(ProtectionData data)
            {
                this.isProtected=data.isProtected;
                this.machineLock= data.machineLock;
                this.expiry=data.expiry;
                this.attribution=data.attribution;
            }
        }


        /////////////////The SVUFile Object
        Stream stream;
        BinaryReader reader;
        Stream writeStream;
        BinaryWriter writer;
        long headerLen;
        long libStart;
        BinarySerializableOctree<IndexEntry> index;
        string svuFileMarker = "BrireLix.Spatial.SVUFile";
        int fileVersion = 3;
        ProtectionData protection = new ProtectionData(false);
        string protHash = "";
        string indexMarker = "BrireLix.Spatial.SVUIndex";
        int indexVersion = 2;
        List<Field> fields = new List<Field>();
        string projWKT = "";
        public SVUFile()
        {
        }
        
        string fileName="";
        /// <summary>
        /// The name of the SVU File
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName=value; }
        }
        /// <summary>
        /// Create an SVU File with given fields and no index
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fields"></param>
        public void Create(string fileName, List<Field> fields)
        {
            Create(fileName, BoundingBox.Null, fields, 8);
        }
        /// <summary>
        /// Get the current position in the file being wrriten to or read from
        /// </summary>
        /// <returns></returns>
        public long GetPosition()
        {
            long pos=-1;
            if(reader!=null) pos=reader.BaseStream.Position;
            else if(writer!=null) pos=writer.BaseStream.Position;
            return pos;
        }
        /// <summary>
        /// Create a new SVUFile at a given filename with given extent in the given projection
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="bounds"></param>
        /// <param name="fields"></param>
        public void Create(string fileName, BoundingBox bounds, List<Field> fields)
        {
            Create(fileName, bounds, fields, indexDepth:8);
        }
        /// <summary>
        /// Create a new SVUFile at a given filename with given extent in the given projection
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="bounds"></param>
        /// <param name="fields"></param>
        /// <param name="indexDepth"></param>
        public void Create(string fileName, BoundingBox bounds, List<Field> fields, int indexDepth)
        {
            this.fileName=fileName;
            writeStream = Stream.Synchronized(File.Create(fileName));
            writer=new BinaryWriter(writeStream);
            if(!bounds.Empty)
                index=new BinarySerializableOctree<IndexEntry>(bounds, indexDepth);
            else index=null;
            this.fields=fields;
            // header of SVUFile
            writer.Write(svuFileMarker);
            writer.Write(fileVersion);
            writer.Write(fields.Count);
            foreach(Field f in fields)
            {
                f.WriteDefinition(writer);
            }
            writer.Write(protection.IsProtected);
            writer.Write(protection.MachineLock);
            writer.Write(protection.Expiry.Ticks);
            writer.Write(protection.Attribution);
            // space to be filled in when we read the file as protected
            libStart = 8 
                     + this.writeStream.Position
                     + 200
            // pad a little for potential change in hash size
                     + new Random((int)DateTime.Now.Ticks).Next(1000); // don't stop before protection hash
            writer.Write(libStart); // position of the end of the file proper (space for protection hash is after)
            headerLen =this.writeStream.Position;
            this.writeStream.Position = libStart;
        }
        
        /// <summary>
        /// Is the reader open
        /// </summary>
        public bool OpenForRead
        {
            get { return reader!=null; }
        }

        /// <summary>
        /// Open a readable stream backed SVU file
        /// </summary>
        /// <param name="stream"></param>
        public void OpenRead(Stream stream)
        {
            this.stream = Stream.Synchronized(stream);
            this.reader=new BinaryReader(this.stream);
            fields.Clear();
            //read the header of the SVUFile
            string marker=reader.ReadString();
            if(marker!=svuFileMarker && marker!="Diamond.Spatial.SpatialVU.SVUFile")
                throw new SpatialVUException("Invalid SpatialVU data file");
            fileVersion=reader.ReadInt32();
            int cnt = reader.ReadInt32();
            for(int i=0;i<cnt;i++)
            {
                fields.Add(Field.ReadDefinition(reader));
            }
            if(fileVersion<2)
                foreach(Field fld in fields)
                    fld.HandlesNull=false;
            libStart=reader.BaseStream.Position;
            if(fileVersion>=3)
            {
                protection = ProtectionData.Read(reader);
                libStart = reader.ReadInt64();
                protHash=reader.ReadString();
                if(!VerifyChecksum())
                    throw new SpatialVUException("SVU File "+this.fileName+" is corrupt");
                if(protection.Expiry<DateTime.Now)
                    throw new SpatialVUException("File "+this.fileName+" expired on "+protection.Expiry.ToLongDateString());
                if(!protection.VerifyMachine())
                    throw new SpatialVUException("File "+this.fileName+" is only accessible to "+protection.MachineLock);
                while(reader.BaseStream.Position<libStart && reader.BaseStream.Position<reader.BaseStream.Length) reader.ReadByte();
            }
        }
        /// <summary>
        /// Open a file that has been protected
        /// </summary>
        /// <remarks>
        /// This will error if it is trying to access a protected file that is not on the
        /// specified machine or past the expiry
        /// </remarks>
        /// <param name="filename"></param>
        public void OpenRead(string filename)
        {
            this.fileName = filename;
            this.stream = Stream.Synchronized(File.OpenRead(filename));
            this.reader=new BinaryReader(this.stream);
            LoadIndex(IndexFileName());
            LoadProjection(ProjectionFileName());
            OpenRead(this.stream);
        }
        /// <summary>
        /// Fill a datatable with up to the desired number of records that are found within a given spatial extent
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="bounds"></param>
        /// <param name="maxToRead"></param>
        public void Fill(DataTable dt, BoundingBox bounds, int maxToRead, BackgroundWorker worker=null, DoWorkEventArgs e=null, Func<object[],bool> filter=null)
        {
            if(reader==null)
                return;
            if(index==null) throw new SpatialVUException("No index file for SVU file "+this.FileName);
            dt.Columns.Clear();
            dt.Columns.Add("geometry", typeof(Geometry));
            int i, j, n, m, lim;
            object[] ob;
            lim=0;
            for(i=0; i<fields.Count; i++)
            {
                if(fields[i].Active)
                {
                    dt.Columns.Add(fields[i].Name, fields[i].Type);
                    lim++;
                }
            }
            ob = new object[lim+1];
            int row=0;
            List<IndexEntry> pos = new List<IndexEntry>();
            index.TouchingBoundsWithMax(pos,bounds, maxToRead);
            Geometry geo;
            int v;
            int toRead=Math.Min(pos.Count,maxToRead);
            dt.BeginLoadData();
            dt.RespondToEvents(false);
            for(m=0;m<toRead;m++)
            {
                if(worker!=null && worker.CancellationPending && e!=null) {e.Cancel=true; return;}
                IndexEntry ie = pos[m];
                reader.BaseStream.Position=ie.Offset;
                for(n=ie.Count, i=0; i<n; i++)
                {
                    if(worker!=null && worker.CancellationPending && e!=null) {e.Cancel=true; return;}
                    geo=Read(ref bounds);
                    if(geo==null) continue;
                    ob[0]=geo;
                    v=0;
                    for(j=0; j<fields.Count; j++)
                    {
                        if(fields[j].Active)
                        {
                            ob[v+1]=fields[j].Value;
                            v++;
                        }
                    }
                    if(filter==null || filter(ob))
                    {
                        dt.Rows.Add(ob);
                        row++;
                    }
                    if(row>=maxToRead) break;
                }
                if(row>=maxToRead) break;
            }
            dt.RespondToEvents(true);
            dt.EndLoadData();
            dt.AcceptChanges();
        }
        /// <summary>
        /// Read a geometry from the reader that touches the given bounds
        /// </summary>
        /// <param name="bounds"></param>
        /// <returns></returns>
        public Geometry Read(ref BoundingBox bounds)
        {
            if(stream.Position>=stream.Length)
                return null;
            int length = reader.ReadInt32();
            BoundingBox bb;
            SPoint3D cp;
            bb=new BoundingBox();
            bb.Read(reader);
            if(bb.Intersects(bounds))
            {
                cp=new SPoint3D();
                cp.Read(reader);
                Geometry geo = Geometry.FromBinary(reader);
                BoundedGeometry bgeo = geo as BoundedGeometry;
                if(bgeo!=null)
                {
                    bgeo.SetBounds(bb);
                    bgeo.SetCentroid(cp);
                }
                
                for(int i=0;i<fields.Count; i++)
                    fields[i].ReadValue(reader);
                return geo;
            }
            else
            {
                stream.Seek(length - 48, SeekOrigin.Current);
                return null;
            }
        }
        /// <summary>
        /// Add a set of columns to the given data table
        /// </summary>
        /// <remarks>
        /// This is not normally required except where one is using a reader
        /// to read an SVU file directly. The standard <see cref="SpatialAccessor"/>
        /// deals with the DataTable fillin directly
        /// </remarks>
        /// <param name="dt"></param>
        public void AddColumns(DataTable dt)
        {
            for(int j=0; j<fields.Count; j++)
            {
                if(fields[j].Active)
                    dt.Columns.Add(fields[j].Name, fields[j].Type);
            }
        }

        /// <summary>
        /// Fill a data table with all the data readable through the reader
        /// </summary>
        /// <remarks>
        /// Reads the entire SVU file
        /// </remarks>
        /// <param name="dt"></param>
        /// <param name="filter">Optional filter that determines whether or not to read a row</param>
        public void Fill(DataTable dt, Func<object[], bool> filter=null)
        {
            //odd fix - the first position in an empty file is padding so check before reading a geom. Spot how not to design file formats
            dt.Columns.Clear();
            dt.Columns.Add("geometry",typeof(Geometry));
            AddColumns( dt );
           
            object[] ob = new object[dt.Columns.Count];
            while(reader.BaseStream.Position<libStart && reader.BaseStream.Position<reader.BaseStream.Length)
                reader.BaseStream.ReadByte();
            while(true)
            {
                var geo = Read();
                if(geo==null) break;
                    
                ob[0]=geo;
                int v=0;
                for(int j=0; j<fields.Count; j++)
                {
                    if(fields[j].Active)
                    {
                        ob[v+1]=fields[j].Value;
                        v++;
                    }
                }
                if(filter!=null)
                {
                    if(!filter(ob)) continue;
                }
                dt.Rows.Add(ob);
            }
        }
        /// <summary>
        /// Read the next geometry from the file
        /// </summary>
        /// <remarks>
        /// This method could return null even though the end of the file hasn't been reached. You
        /// should check against <see cref="reader"/>.BaseStream.Position or <see cref="writer"/>.BaseStream.Position
        /// to make sure. In fact it is better to do this and avoiding reading the whole file only to meet the odd
        /// padding byte that some empty files contain
        /// </remarks>
        /// <returns></returns>
        public Geometry Read()
        {
            byte[] buffer = new byte[4];
            int cnt = reader.BaseStream.Read(buffer, 0, 4);
            if(cnt==0) return null;
            while(cnt<4)
            {
                 cnt+=reader.BaseStream.Read(buffer, 0, 4-cnt);
            }
            BoundingBox bb;
            bb =new BoundingBox();
            bb.Read(reader);
            SPoint3D cp;
            cp = new SPoint3D();
            cp.Read(reader);
            Geometry geo = Geometry.FromBinary(reader);
            BoundedGeometry bgeo = geo as BoundedGeometry;
            if(bgeo!=null)
            {
                bgeo.SetBounds(bb);
                bgeo.SetCentroid(cp);
            }
            
            for(int i=0;i<fields.Count; i++)
                fields[i].ReadValue(reader);
            return geo;
        }
        /// <summary>
        /// Move the file back to the first 'real' geometry
        /// </summary>
        /// <remarks>
        /// This is the position at which the first geometry occurs and is thus not at position zero
        /// </remarks>
        public void MoveStart()
        {
            this.reader.BaseStream.Position=this.libStart;
        }
        /// <summary>
        /// Compute the bounds of the file by taking the union of the bounds of the data it contains
        /// </summary>
        /// <returns></returns>
        public BoundingBox ComputeBounds()
        {
            if(reader==null)
                throw new SpatialVUException("SVU file must be opened for read to compute itsbounds");
            BoundingBox bounds= new BoundingBox();
            bounds.Empty=true;
            long length=reader.BaseStream.Length;
            reader.BaseStream.Position=libStart;
            while(reader.BaseStream.Position<length)
            {
                int len=reader.ReadInt32();
                BoundingBox bb;
                bb=new BoundingBox();
                bb.Read(reader);
                bounds.UnionWithBox(bb);
                stream.Seek(len-48,SeekOrigin.Current);
            }
            return bounds;
        }

        /// <summary>
        /// Close any open reader, writer or index
        /// </summary>
        /// <remarks>
        /// It is important to remember to close the file for writing in order to update the first line
        /// </remarks>
        /// <param name="save">Save out the index and projection files</param>
        public void Close(bool save=true)
        {
            if(this.writer!=null)
            {
                this.writer.BaseStream.Position = headerLen;
                this.writer.Write(CreateSignature());
                this.writer.Close();
                this.writer=null;
                // only save out index file if this is created from accumulated index data
                if(save) SaveIndex(IndexFileName());
            }
            if(save) SaveProjection(ProjectionFileName());
            if(this.writeStream!=null)
            {
                this.writeStream.Close();
                this.writeStream=null;
            }
            if(this.reader!=null)
            {
                this.reader.Close();
                this.reader=null;
            }
            if(this.stream!=null)
            {
                this.stream.Close();
                this.stream=null;
            }
            if(this.index!=null)
            {
                this.index.Clear();
                this.index=null;
            }
        }
        /// <summary>
        /// Add a geometry to the end of the SVU file
        /// </summary>
        /// <remarks>
        /// This will update the file directly, consider populating the SVUFile and then closing it to avoid
        /// the background update becoming excessive
        /// </remarks>
        /// <param name="geo"></param>
        public void Add(Geometry geo)
        {
            long p = Write(geo);
            if(index!=null)
            {
                IndexEntry ie = new IndexEntry(p);
                index.Add(geo.Bounds(), ie);
            }
        }
        /// <summary>
        /// Write a geometry to the end of the file
        /// </summary>
        /// <remarks>
        /// This will update the file directly, consider populating the SVUFile and then closing it to avoid
        /// the background update becoming excessive
        /// </remarks>
        /// <param name="geo"></param>
        /// <returns></returns>
        public long Write(Geometry geo)
        {
            long pos=writeStream.Position;
            int length =0;
            writer.Write(length); // save space to write back when we know what
            geo.Bounds().Write(writer);
            geo.Centroid().UnderlyingPoint.Write(writer);
            geo.Write(writer);
            foreach(Field f in fields)
                f.WriteValue(writer);
            long newPos=writeStream.Position;
            length=(int)(newPos-pos)-4;
            writeStream.Position=pos;
            writer.Write(length);
            writeStream.Position=newPos;
            return pos;
        }
        /// <summary>
        /// Get the protection information for the file being read
        /// </summary>
        public ProtectionData Protection
        {
            get { return protection; }
        }
        private string CreateSignature()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(fileVersion);
            sb.Append(',');
            sb.Append(protection.IsProtected.ToString());
            if(protection.Expiry!=DateTime.MaxValue)
            {
            sb.Append(',');
            sb.Append(protection.Expiry.Ticks.ToString());
            }
            sb.Append(',');
            sb.Append(protection.MachineLock);
            sb.Append(',');
            sb.Append(protection.Attribution);
            sb.Append(',');
            sb.Append(fields.Count);
            foreach(Field f in fields)
            {
                sb.Append(',');
                sb.Append(f.Name);
                sb.Append(',');
                sb.Append(f.Type.Name);
            }
            sb.Append(',');
            sb.Append(libStart);
            byte[] stuff = Encoding.Unicode.GetBytes(sb.ToString());
            return Convert.ToBase64String(SHA256.Create("SHA256").ComputeHash(stuff));
        }
        internal bool VerifyChecksum()
        {
            return CreateSignature()==protHash;
        }
        /// <summary>
        /// The filename of the index
        /// </summary>
        /// <returns></returns>
        public string IndexFileName()
        {
            return System.IO.Path.ChangeExtension(fileName, "svi");
        }
        /// <summary>
        /// The spatial index being used by the accessor
        /// </summary>
        public BinarySerializableOctree<IndexEntry> Index
        {
            get { return index; }
        }
        /// <summary>
        /// Clear the index so that no spatial searching is possible and all fill operations are global
        /// </summary>
        public void ClearIndex()
        {
            index=null;
        }

        /// <summary>
        /// Compute the spatial index from the bounds of the geometries in the SVUFile
        /// </summary>
        public void CreateIndex()
        {
            CreateIndex(BoundingBox.Null, 8);
        }
        /// <summary>
        /// Create a spatial index with a given octree depth and bounds
        /// </summary>
        /// <remarks>
        /// If the bounds being passed are <see cref="BrireLix.Spatial.BoundingBox.Null"/> then
        /// the extent of the data is found. If the actual extent of the data in the SVU File is larger than
        /// the prescribed bounds then new geometries will be lost. Normally one should use the null extent
        /// to be safe
        /// </remarks>
        public void CreateIndex(BoundingBox bounds)
        {
            CreateIndex(bounds, 8);
        }

        /// <summary>
        /// Create a spatial index taking a depth and an optional bounds
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="depth"></param>
        public void CreateIndex(BoundingBox bounds, int depth)
        {
            if(stream==null)
                throw new SpatialVUException("SVU file must be opened for read to create index");
            if(bounds.Empty) bounds = ComputeBounds();
            index=new BinarySerializableOctree<IndexEntry>(bounds, depth);
            long length=reader.BaseStream.Length;
            reader.BaseStream.Position=libStart;
            while(reader.BaseStream.Position<length)
            {
                BoundingBox bb;
                bb = new BoundingBox();
                IndexEntry ie = new IndexEntry(reader.BaseStream.Position);
                int len=reader.ReadInt32();
                bb.Read(reader);
                stream.Seek(len-48,SeekOrigin.Current);
                index.Add(bb, ie);
            }
        }
        /// <summary>
        /// Optimize the file so that the data is written out in an optimized index order
        /// </summary>
        /// <param name="newFileName"></param>
        public void Optimize(string newFileName)
        {
            Optimize(newFileName, 8);
        }
        /// <summary>
        /// Optimize the file so that the data is written out in an optimized index order taking an explicit index depth
        /// </summary>
        /// <param name="newFileName"></param>
        /// <param name="depth"></param>
        public void Optimize(string newFileName, int depth)
        {
            if(stream==null)
                throw new SpatialVUException("SVU file must be opened for read to create optimized version");
            CreateIndex(BoundingBox.Null, depth);
            SVUFile fil = new SVUFile();
            fil.ProjectionWKT=projWKT;
            try
            {
                fil.Create(newFileName, index.Bounds, fields);
                fil.Index.SetActualBounds(index.Bounds);

                // write out all of the locations
                // doing so in index order should help spatially too
                foreach(Octree<IndexEntry>.NodeInfo info in index.InOrderNodes)
                {
                    IndexEntry ie = new IndexEntry(fil.writeStream.Position);
                    int cnt=0;
                    foreach(IndexEntry pos in info.Contents)
                    {
                        reader.BaseStream.Position=pos.Offset;
                        for(int i=0; i<pos.Count; i++)
                        {
                            Geometry geo = Read();
                            fil.Write(geo);
                            cnt++;
                        }
                    }
                    ie.Count=cnt;
                    fil.index.Add(info.Bounds, ie);
                }
            }
            finally
            {
                fil.Close();
            }
        }
        /// <summary>
        /// Load an SVU index file
        /// </summary>
        /// <remarks>
        /// This automatically looks for a file with name formed by repacing the srf of the filename with 
        /// svi. The index must be created by the accessor. A file can be created using CreateIndex and then
        /// saved using SaveIndex
        /// </remarks>
        public void LoadIndex()
        {
            LoadIndex(IndexFileName());
        }
        /// <summary>
        /// Load the index from a given file
        /// </summary>
        /// <param name="fileName"></param>
        public void LoadIndex(string fileName)
        {
            if(!File.Exists(fileName))
            {
                this.index=null;
                return;
            }
            using(FileStream fileStream = File.OpenRead(fileName))
            using(BinaryReader binaryReader = new BinaryReader( Stream.Synchronized(fileStream)))
            {
                string marker=binaryReader.ReadString();
                if(marker!=indexMarker && marker!="Diamond.Spatial.SpatialVU.SVUIndex")
                    throw new SpatialVUException("Invalid SpatialVU index file");
                indexVersion=binaryReader.ReadInt32();
                int depth=binaryReader.ReadInt32();
                index = new BinarySerializableOctree<IndexEntry>(default(BoundingBox), depth);
                index.Read(binaryReader);
            }        
        }
        /// <summary>
        /// Save the current index to its assigned file
        /// </summary>
        public void SaveIndex()
        {
            SaveIndex(IndexFileName());
        }

        /// <summary>
        /// Save the current index to an explicit filename
        /// </summary>
        /// <param name="fileName"></param>
        public void SaveIndex(string fileName)
        {
            if(this.index==null)
                return;
            using(FileStream fileStream = File.OpenWrite(fileName))
            using(BinaryWriter binaryWriter = new BinaryWriter(Stream.Synchronized(fileStream)))
            {
                binaryWriter.Write(indexMarker);
                binaryWriter.Write(indexVersion);
                binaryWriter.Write(index.Depth);
                index.Write(binaryWriter);
            }
        }
        /// <summary>
        /// Get the column definitions stored in the file
        /// </summary>
        public IList<Field> Fields
        {
            get
            {
                return fields;
            }
        }
        /// <summary>
        /// Get the projection description in WKT
        /// </summary>
        public string ProjectionWKT
        {
            get { return projWKT; }
            set
            {
                projWKT=value;
            }
        }
        /// <summary>
        /// Get the name of the file holding projection information about the SVU file
        /// </summary>
        /// <returns></returns>
        public string ProjectionFileName()
        {
            return System.IO.Path.ChangeExtension(fileName, "prj");
        }
        /// <summary>
        /// Load the projection description in WKT from the prj file
        /// </summary>
        /// <param name="prjFileName"></param>
        public void LoadProjection(string prjFileName)
        {
            if(File.Exists(prjFileName)) projWKT = File.ReadAllText(prjFileName);
        }
        /// <summary>
        /// Save the SVUFile's projection definition in WKT format to an explicitly named file
        /// </summary>
        /// <remarks>
        /// This is normally the name of the files with .prj extension added
        /// </remarks>
        /// <param name="prjFileName"></param>
        public void SaveProjection(string prjFileName)
        {
            if(!string.IsNullOrEmpty(prjFileName))
            {
                if(!string.IsNullOrEmpty(projWKT))
                    File.WriteAllText(prjFileName, projWKT);
                else if(File.Exists(prjFileName)) File.Delete(prjFileName);
            }
        }
        
        /// <summary>
        /// Close the file accessor
        /// </summary>
        /// <param name="managed"></param>
        public void Dispose(bool managed = false)
        {
            if(managed) Close(false); // don't save index - doing it every file close is wrong
        }
        /// <summary>
        /// Close the file accessor
        /// </summary>
        public void Dispose()
        {
            // close without saving - don't want ot rely on developer always closing explicitly
            // even when using inside a using statement
            // developer should close before disposing if they need to be certain that the
            // file is protected and the indices are up to date however
            Close(false);
        }
    }
}
