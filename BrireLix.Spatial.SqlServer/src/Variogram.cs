/*
 * Accumulates an experimental variogram for SQL Server. Pairs of located sample values are binned
 * by separation distance, direction and dip into a grid of VariogramBucket objects indexed by lag,
 * then direction, then dip. The grid's shape comes from the VariogramSpec and is rebuilt whenever
 * the spec is replaced or the object is read. Calculate finds candidate pairs through a spatial
 * index, Add places each pair, and Value averages the stored squared sums. Binary and XML forms
 * write fields in a fixed order, with the buckets in AllBuckets order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlTypes;
using System.Xml;
using BrireLix.Algorithms;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

using System.IO;


namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Experimental variogram object
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(VariogramConverter))]
    [Description("Experimental variogram object")]
    [SpatialType(IsMining = true)]
    [XmlSchemaProvider("MySchema")]
    public partial class Variogram : IBinarySerialize, IXmlSerializable, INullable
    {
        #region VariogramSpecProxy

        /// <summary>
        /// Setting the spec through the Spec property rebuilds the grid. Read and ReadXml fill this
        /// object in place instead, so they call ResetBuckets themselves afterwards.
        /// </summary>
        private VariogramSpec _Spec = new VariogramSpec();

        #endregion




        /// <summary>
        /// The number of variables per sample. New buckets are sized from it, so it must be set
        /// before ResetBuckets runs.
        /// </summary>
        private int _NumVars;
        /// <summary>
        /// Indexed [lag][direction][dip], with sizes NumLags, NumDirections and NumDips.
        /// </summary>
        private List<List<List<VariogramBucket>>> _Buckets = new List<List<List<VariogramBucket>>>();



        public Variogram()
        {

        }


        public VariogramSpec Spec
        {
            get
            {
                return _Spec;
            }

            set
            {
                _Spec = value;
                // Rebuilding discards every accumulated pair, since the new spec may give the grid
                // a different shape.
                ResetBuckets();
            }
        }


        public int NumVars
        {
            get
            {
                return _NumVars;
            }
            // Existing buckets are resized in place; buckets created later take the count from
            // ResetBuckets.
            set
            {
                _NumVars = value;
                foreach (VariogramBucket b in AllBuckets)
                {
                    b.Numvars = value;
                }
            }
        }

        public int NumLags
        {
            get { return _Spec.TotalLags; }
        }

        public double Range
        {
            get { return _Spec.Range; }
        }

        public int NumDirections
        {
            get { return _Spec.NumDirections; }
        }

        public int NumDips
        {
            get { return _Spec.NumDips; }
        }

        /// <summary>
        /// There is no range check beyond the list indexers, which throw for an index outside the
        /// grid.
        /// </summary>
        public VariogramBucket Bucket(int lag, int dir, int dip)
        {
            return _Buckets[lag][dir][dip];
        }

        /// <summary>
        /// Sums SumX2[var] and Count over every bucket that matches the given indices, where -1
        /// matches the whole axis, and returns the sum divided by the count, or 0 when no pair
        /// matched. Buckets with counts 4 and 6 and sums 20 and 40 give 60 / 10 = 6.
        /// </summary>
        public double Value(int lag, int dir, int dip, int var)
        {
            double sum2 = 0.0;
            int sumcnt = 0;
            for (int l = 0; l < this.NumLags; l++)
            {
                if (l == lag || lag == -1)
                {
                    for (int d = 0; d < NumDirections; d++)
                    {
                        if (d == dir || dir == -1)
                        {
                            for (int c = 0; c < NumDips; c++)
                            {
                                if (c == dip || dip == -1)
                                {
                                    VariogramBucket vb = _Buckets[l][d][c];
                                    sumcnt += vb.Count;
                                    sum2 += vb.SumX2[var];
                                }
                            }
                        }
                    }
                }
            }

            if (sumcnt > 0)
            {
                sum2 /= sumcnt;
            }
            return sum2;
        }

        /// <summary>
        /// Clears and rebuilds the grid from the current spec and _NumVars, losing everything held
        /// before.
        /// </summary>
        private void ResetBuckets()
        {
            _Buckets.Clear();

            for (int il = 0; il < NumLags; il++)
            {
                List<List<VariogramBucket>> ld = new List<List<VariogramBucket>>();
                for (int id = 0; id < _Spec.NumDirections; id++)
                {
                    List<VariogramBucket> li = new List<VariogramBucket>();
                    for (int ic = 0; ic < _Spec.NumDips; ic++)
                    {
                        VariogramBucket b = new VariogramBucket(_NumVars);
                        li.Add(b);
                    }

                    ld.Add(li);
                }

                _Buckets.Add(ld);
            }

        }

        /// <summary>
        /// Empties each bucket but keeps the grid's shape.
        /// </summary>
        public void Clear()
        {
            foreach (VariogramBucket b in AllBuckets)
            {
                b.Clear();
            }
        }

        /// <summary>
        /// Yields the buckets lag first, then direction, then dip. Read, Write, ReadXml and
        /// WriteXml all rely on this same order.
        /// </summary>
        public IEnumerable<VariogramBucket> AllBuckets
        {
            get
            {
                foreach (List<List<VariogramBucket>> li1 in _Buckets)
                {
                    foreach (List<VariogramBucket> li2 in li1)
                    {
                        foreach (VariogramBucket b in li2)
                        {
                            yield return b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The lag is the vector's length; dip and direction are its zenith and azimuth angles in
        /// degrees.
        /// </summary>
        public void CalculateOrientation(SPoint3D vec, out double lag, out double dip, out double dir)
        {
            lag = vec.Length();
            dip = vec.ZenithDegrees();
            dir = vec.AzimuthDegrees();
        }


        private static void ClampIndex(ref int i, int s)
        {
            if (i < 0)
            {
                i = 0;
            }
            if (i >= s)
            {
                i = s - 1;
            }
        }

        /// <summary>
        /// Adds the pair to each bucket whose lag, direction and dip windows hold the tail-to-head
        /// vector. A direction or dip range is found by subtracting the start angle, dividing by
        /// the interval, subtracting 0.5 and truncating toward zero. With dip 30, tolerance 10,
        /// start 0 and interval 15, that gives 20 / 15 - 0.5 = 0.83 and 40 / 15 - 0.5 = 2.17, so
        /// dip buckets 0 to 2.
        /// </summary>
        public void Add(double[] tailVars, double[] headvars, SPoint3D pTail, SPoint3D pHead)
        {
            double originalLag, originalDip, olaz;
            SPoint3D sv = pHead - pTail;
            CalculateOrientation(sv, out originalLag, out originalDip, out olaz);

            int dipBucketMin = (int)((originalDip - _Spec.DipTolerance - _Spec.StartDip) / _Spec.DipInterval - 0.5);
            int dipBucketMax = (int)((originalDip + _Spec.DipTolerance - _Spec.StartDip) / _Spec.DipInterval - 0.5);

            int dirBucketMin = (int)((olaz - _Spec.DirectionTolerance - _Spec.StartDirection) / _Spec.DirectionInterval - 0.5);
            int dirBucketMax = (int)((olaz + _Spec.DirectionTolerance - _Spec.StartDirection) / _Spec.DirectionInterval - 0.5);


            // Bucket ranges are trimmed to the grid, so a pair whose whole range lies outside it
            // is skipped.
            if (dirBucketMin < 0) dirBucketMin = 0;
            if (dirBucketMax >= _Spec.NumDirections) dirBucketMax = _Spec.NumDirections - 1;
            if (dipBucketMin < 0) dipBucketMin = 0;
            if (dipBucketMax >= _Spec.NumDips) dipBucketMax = _Spec.NumDips - 1;


            // A pair counts in each lag whose centre (VariogramSpec.Lag), plus or minus that lag's
            // tolerance, holds its distance: the first lags take the first-lag tolerance, the
            // second lags the second-lag one, so a distance between the lags' ranges counts in none.
            for (int lagBucket = 0; lagBucket < this.NumLags; lagBucket++)
            {
                if (Math.Abs(originalLag - _Spec.Lag(lagBucket)) > (lagBucket < _Spec.NumFirstLags ? _Spec.FirstLagTolerance : _Spec.SecondLagTolerance))
                {
                    continue;
                }
                for (int dirBucket = dirBucketMin; dirBucket <= dirBucketMax; dirBucket++)
                {
                    for (int dipBucket = dipBucketMin; dipBucket <= dipBucketMax; dipBucket++)
                    {

                        // With a cylinder radius set, a pair is kept only if its vector lies
                        // within that distance of the bucket's central axis. v is built with
                        // length 1, lu is the vector's part along the axis, and dfs is the
                        // perpendicular part found by Pythagoras.
                        if (_Spec.CylinderRadius > 0)
                        {
                            double brg = Direction(dirBucket);
                            double incl = Dip(dipBucket);
                            SPoint3D v = SPoint3D.FromAzimuthZenith(brg, incl, 1);
                            double lu = sv.Dot(v);
                            double dfs = Math.Sqrt(sv.LengthSquared() - lu * lu);
                            if (dfs > _Spec.CylinderRadius)
                            {
                                continue;
                            }
                        }

                        // The bucket also receives the pair's raw lag, dip and azimuth.
                        _Buckets[lagBucket][dirBucket][dipBucket].Add(tailVars, headvars, originalLag, originalDip, olaz);

                    }
                }
            }
        }

        /// <summary>
        /// Calculate calls this every 100 points with the count done so far and the total;
        /// returning false cancels the run.
        /// </summary>
        public delegate bool ProgressDelegate(Variogram sender, int position, int total);

        public event ProgressDelegate Progress;

        /// <summary>
        /// Clears the buckets, then walks vals three times: to count and bound the points, to fill
        /// the spatial index, and to pair each point with its neighbours. So vals must give the
        /// same items on each pass. Each pair is added twice, once from each end, with tail and
        /// head swapped.
        /// </summary>
        public void Calculate(IEnumerable<LocatedVariable> vals)
        {
            Clear();

            int i = 0;
            int total = 0;
            BoundingBox bounds = new BoundingBox() { Empty = true };
            foreach (LocatedVariable lv in vals)
            {
                total++;
                bounds.UnionWithSPoint3D(lv.Location);
            }

            SpatialIndex<LocatedVariable> hash = new SpatialIndex<LocatedVariable>(bounds);

            foreach (LocatedVariable lv in vals)
            {
                hash.Insert(lv);
            }

            // The search box spans twice the range each way; a point is not paired with itself.
            double searchDist = this.Range * 2.0;

            i = 0;
            foreach (LocatedVariable il1 in vals)
            {
                // Cancellation throws SpatialVUException and leaves the buckets partly filled.
                if ((i % 100 == 0) && (Progress != null) && (!Progress(this, i, total)))
                {
                    throw new SpatialVUException("Variogram calc cancelled");
                }

                foreach (LocatedVariable il2 in hash.Query(BoundingBox.MakeAboutPoint(il1.Location, searchDist, searchDist, searchDist)))
                {
                    // Only the same object is skipped, so two distinct samples at one location are
                    // still paired.
                    if (object.ReferenceEquals(il1, il2)) continue;
                    Add(il1.Values, il2.Values, il1.Location, il2.Location);
                }
                i++;
            }
        }

        public System.Double Direction(int index)
        {
            return _Spec.Direction(index);
        }

        public double Dip(int index)
        {
            return _Spec.Dip(index);
        }

        public double Lag(int index)
        {
            return _Spec.Lag(index);
        }

        #region Convert between binary and Variogram

        [Category("Open GIS")]
        [Description("Spatial Reference System ID")]
        public virtual int SRID
        {
            get { return _SRID; }
            set { _SRID = value; }
        }

        [Category("Misc")]
        [Description("Data associated with this variogram")]
        [Browsable(false)]
        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        protected int _SRID;
        private object _Tag = null;

        /// <summary>
        /// The order must match Write: a placeholder Int32, the SRID, the spec, the variable count,
        /// then every bucket in AllBuckets order. _NumVars is read before ResetBuckets so the new
        /// buckets get the right size.
        /// </summary>
        public virtual void Read(System.IO.BinaryReader r)
        {
            r.ReadInt32(); //ignore
            _SRID = r.ReadInt32();
            _Spec.Read(r);

            _NumVars = r.ReadInt32();

            ResetBuckets();
            foreach (VariogramBucket b in AllBuckets)
            {
                b.Read(r);
            }
        }

        public virtual void Write(System.IO.BinaryWriter w)
        {
            w.Write((int)0); //ignore
            w.Write(_SRID);
            _Spec.Write(w);
            w.Write(_NumVars);
            foreach (VariogramBucket b in AllBuckets)
            {
                b.Write(w);
            }
        }

        public byte[] AsBinary()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            Write(bw);
            // ToArray returns only the bytes that were written.
            return ms.ToArray();
        }

        /// <summary>
        /// A null buffer gives a new empty Variogram rather than an error.
        /// </summary>
        public static Variogram FromBinary(byte[] buffer)
        {
            if (buffer == null)
            {
                return new Variogram();
            }
            return FromBinary(new BinaryReader(new MemoryStream(buffer)));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="r"></param>
        /// <returns>a variogram</returns>
        public static Variogram FromBinary(BinaryReader r)
        {
            Variogram res = new Variogram();
            res.Read(r);
            return res;
        }

        #endregion

        #region Convert between string and variogram


        [Browsable(false)]
        public virtual bool IsNull
        {
            // Never reports null; the Null property gives a default instance instead.
            get { return false; }
        }

        /// <summary>
        /// Writes the XML form from WriteXml into sb.
        /// </summary>
        public virtual void ToStringBuilder(StringBuilder sb)
        {
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                WriteXml(writer);
                writer.Close();
            }
        }

        /// <summary>
        /// Reads the XML form that WriteXml produces.
        /// </summary>
        public static Variogram Parse(SqlString s)
        {
            using (XmlReader xml = XmlReader.Create(new StringReader(s.Value)))
            {
                Variogram vg = new Variogram();
                vg.ReadXml( xml );
                xml.Close();
                return vg;
            }
        }

        [Browsable(false)]
        public static Variogram Null
        {
            get
            {
                // The same instance comes back on every call, so a change made to it is seen by
                // all callers.
                return _Null;
            }
        }

        private static readonly Variogram _Null = new Variogram();

        /// <summary>
        /// Copies only the SRID onto vg and returns vg.
        /// </summary>
        public Variogram MakeSame(Variogram vg)
        {
            vg.SRID = this.SRID;
            return vg;
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        /// <summary>
        /// A string converts by parsing it as XML.
        /// </summary>
        public static implicit operator Variogram(string str)
        {
            return Parse(str);
        }

        public static explicit operator byte[](Variogram vg)
        {
            return vg.AsBinary();
        }

        /// <summary>
        /// A byte array converts through FromBinary, so null gives an empty variogram.
        /// </summary>
        public static implicit operator Variogram(byte[] buffer)
        {
            return FromBinary(buffer);
        }

        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// Loads the schema embedded in the assembly that holds Geometry, adds it to the set, and
        /// returns the name variogram, with no namespace, for the XmlSchemaProvider attribute.
        /// </summary>
        public static XmlQualifiedName MySchema(XmlSchemaSet xs)
        {
            System.Xml.Serialization.XmlSerializer sch = new System.Xml.Serialization.XmlSerializer(typeof(System.Xml.Schema.XmlSchema));
            XmlSchema s;
            using (System.IO.Stream str = typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Variogram.xsd"))
            using (XmlTextReader xr = new XmlTextReader(str))
            {
                s = (XmlSchema)sch.Deserialize(xr, null);
            }
            xs.XmlResolver = new XmlUrlResolver();

            xs.Add(s);
            return new System.Xml.XmlQualifiedName("variogram");
        }

        /// <summary>
        /// Returns null because the schema comes from MySchema through the XmlSchemaProvider
        /// attribute.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects a variogram element. It takes numVars and srid from the attributes and ignores
        /// any others, then reads the spec and every bucket in AllBuckets order before the end tag.
        /// numVars must be set before ResetBuckets so the new buckets get the right size.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {

            if (!reader.IsStartElement("variogram"))
            {
                throw new SpatialVUException("Expected variogram");
            }


            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);
                switch (reader.LocalName)
                {
                    case "numVars":
                        this._NumVars = XmlConvert.ToInt32(reader.Value);
                        break;

                    case "srid":
                        this._SRID = XmlConvert.ToInt32(reader.Value);
                        break;

                }
            }

            // Moves back from the attributes to the element so that ReadStartElement can consume
            // it.
            reader.MoveToElement();
            reader.ReadStartElement("variogram");
            _Spec.ReadXml(reader);

            ResetBuckets();
            foreach (VariogramBucket b in AllBuckets)
            {
                b.ReadXml(reader);
            }

            reader.ReadEndElement();

        }



        /// <summary>
        /// Writes the layout ReadXml expects: the numVars and srid attributes, then the spec, then
        /// the buckets.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("variogram");
            writer.WriteAttributeString("numVars", NumberFormatter.ToString((double)_NumVars));
            writer.WriteAttributeString("srid", NumberFormatter.ToString((double)_SRID));

            _Spec.WriteXml( writer );
          
            foreach (VariogramBucket b in AllBuckets)
            {
                b.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion
    }

}
