using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace BrireLix.Spatial
{
    /// <summary>
    /// Variogram object. This may be a bit buggy at the mo, but is ok for the present.
    /// The general structure is to use a standard 3D vector to work out dips, azimuths and lags.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(VariogramConverter))]
    [Description("Experimental variogram object")]
    [XmlSchemaProvider("MySchema")]
    [SpatialType(IsMining=true)]
    public class Variogram : IBinarySerialize, System.Xml.Serialization.IXmlSerializable, INullable
    {
        private List<List<List<VariogramBucket>>> _Buckets = new List<List<List<VariogramBucket>>>();
        /// <summary>
        /// This is the specification for the variogram object. This is a small C struct-like object
        /// that describes all the details about drilhole pairs, directions, grouping etc.
        /// </summary>
        VariogramSpec _Spec = new VariogramSpec();
        int _NumVars;
        protected int _SRID;
        private Object _Tag;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public Variogram()
        {

        }
        static readonly Variogram nullVariogram = new Variogram();
        public VariogramSpec Spec
        {
            get
            {
                return _Spec;
            }
            set
            {
                _Spec = value;
                // Setting Spec discards every bucket and rebuilds empty ones, so accumulated pairs
                // are lost. NumVars should be set first, since new buckets take the current
                // _NumVars.
                recreateBuckets();
            }
        }
        public int NumVars
        {
            get
            {
                return _NumVars;
            }
            set
            {
                _NumVars = value;
                // This updates existing buckets in place, while recreateBuckets uses the stored
                // value for new ones.
                foreach (VariogramBucket v in AllBuckets)
                {
                    v.Numvars = value;
                }
            }
        }
        public int NumLags
        {
            get
            {
                return _Spec.TotalLags;
            }
        }
        /// <summary>
        /// Current range value
        /// </summary>
        public double Range
        {
            get
            {
                return _Spec.Range;
            }
        }
        public int NumDirections
        {
            get
            {
                return _Spec.NumDirections;
            }
        }
        public int NumDips
        {
            get
            {
                return _Spec.NumDips;
            }
        }
        public VariogramBucket Bucket(int lag, int dir, int dip)
        {
            return _Buckets[lag][dir][dip];
        }
        /// <summary>
        /// Passing -1 for lag, dir or dip pools every bucket on that axis. The result is the summed
        /// SumX2 for var divided by the pooled pair count, and it is 0 when no pairs fall in.
        /// </summary>
        public double Value(int lag, int dir, int dip, int var)
        {
            double ret;
            int l, r, d;
            Int32 x = 0;
            ret = 0;
            for (l = 0; l < NumLags; l++)
            {
                if (l == lag || lag == -1)
                {
                    for (r = 0;r < NumDirections ; r ++)
                    {
                        if (r == dir || dir == -1)
                        {
							for (d = 0;d < NumDips ; d ++) {
                                if (d == dip || dip == -1)
                                {
                                    VariogramBucket vb = _Buckets[l][r][d];
									x += vb.Count;
									ret += vb.SumX2[var];
								}
							}
						}
					}
				}
			}
			if (x > 0 ) {
				ret = ret/x;
			}
			return ret;
		}
        /// <summary>
        /// This builds a three-level list indexed [lag][direction][dip], which Bucket, Value and
        /// Add index in that same order. An empty spec gives no buckets.
        /// </summary>
        private void recreateBuckets()
        {
            _Buckets.Clear();
            for (int l = 0; l < NumLags; l++)
            {
                List<List<VariogramBucket>> lr = new List<List<VariogramBucket>>();
                for (int d = 0; d < _Spec.NumDirections; d++)
                {
                    List<VariogramBucket> ld = new List<VariogramBucket>();
                    for (int dp = 0; dp < _Spec.NumDips; dp++)
                    {
                        VariogramBucket vb = new VariogramBucket(_NumVars);
                        ld.Add(vb);
                    }
                    lr.Add(ld);
                }
                _Buckets.Add(lr);
            }
        }
        public void Clear()
        {
            foreach (VariogramBucket v in AllBuckets)
            {
                v.Clear();
            }
        }
        public IEnumerable<VariogramBucket> AllBuckets
        {
            get
            {
                foreach (List<List<VariogramBucket>> s in _Buckets)
                {
                    foreach (List<VariogramBucket> d in s)
                    {
                        foreach (VariogramBucket b in d)
                        {
                            yield return b;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Work out the lag direction and dip of the vector formed between two points. The vector must be created with the SPoint3D constructor i.e. z+ is upwards.
        /// As such a vector in the -ve z direction will
        /// have a dip of 270 degrees. A more natural dip is 90.
        /// </summary>
        /// <param name="vec">vector formed from two points</param>
        /// <param name="lag">length</param>
        /// <param name="dip">degrees below vertical</param>
        /// <param name="dir">degrees bearing [from N to E - metric coord directions]</param>
        public void CalculateOrientation(SPoint3D vec, out double lag, out double dip, out double dir)
        {
            lag = vec.Length();
            dip = vec.ZenithDegrees();
            dir = vec.AzimuthDegrees();
        }
        /// <summary>
        /// This clamps an index into 0..tot-1. With tot of 0 the result is -1.
        /// </summary>
        static void fixup(ref int v, int tot)
        {
            if (v < 0) v = 0;
            if (v >= tot) v = tot - 1;
        }
        /// <summary>
        /// Add a pair of points to the variogram.
        /// </summary>
        /// <param name="tailVars">Variables and values for the point formed by the tail of the vector</param>
        /// <param name="headvars">Variables and values for the point formed by the head of the vector</param>
        /// <param name="pTail">vector components for tail</param>
        /// <param name="pHead">vector components for head</param>
        public void Add(double[] tailVars, double[] headvars, SPoint3D pTail, SPoint3D pHead)
        {
            int lag, dir, dip;
            double distance;
            int l0, l1;
            int d0, d1;
            int dp0, dp1;
            double lagg, dipp, dirr;
            double dot;
            SPoint3D v = pHead - pTail;

            CalculateOrientation(v, out distance, out lagg, out dirr);

            // The dip bin range is taken from the value of the second out parameter, which
            // CalculateOrientation fills with ZenithDegrees, so the names lagg and dipp are
            // swapped here. Each bin is the value minus the start, divided by the interval, less
            // 0.5. For example, with start 0, interval 10 and tolerance 5, a zenith of 37 gives
            // bins (int)(2.7)=2 to (int)(3.7)=3.
            dp0 = (int)((lagg - _Spec.DipTolerance - _Spec.StartDip) / _Spec.DipInterval - 0.5);
            dp1 = (int)((lagg + _Spec.DipTolerance - _Spec.StartDip) / _Spec.DipInterval - 0.5);
            d0 = (int)((dirr - _Spec.DirectionTolerance - _Spec.StartDirection) / _Spec.DirectionInterval - 0.5);
            d1 = (int)((dirr + _Spec.DirectionTolerance - _Spec.StartDirection) / _Spec.DirectionInterval - 0.5);
            // Bin spans are trimmed to the spec, so pairs whose whole span lies outside it are
            // skipped.
            if (d0 < 0) d0 = 0;
            if (d1 >= _Spec.NumDirections) d1 = _Spec.NumDirections - 1;

            if (dp0 < 0) dp0 = 0;
            if (dp1 >= _Spec.NumDips) dp1 = _Spec.NumDips - 1;

            // Lags within NumFirstLags*FirstLagInterval use the first-lag interval, and longer
            // distances use the offset formula with the second-lag interval. Both results are
            // trimmed below, so the arrays are always indexed within range.
            if (distance - _Spec.FirstLagTolerance < _Spec.NumFirstLags * _Spec.FirstLagInterval)
                l0 = (int)((distance - _Spec.FirstLagTolerance) / _Spec.FirstLagInterval - 0.5);
            else l0 = _Spec.NumFirstLags + (int)((distance - _Spec.FirstLagTolerance - _Spec.NumFirstLags * _Spec.FirstLagInterval) / _Spec.SecondLagInterval - 0.5);


            if (distance + _Spec.FirstLagTolerance < _Spec.NumFirstLags * _Spec.FirstLagInterval)
                l1 = (int)((distance + _Spec.FirstLagTolerance) / _Spec.FirstLagInterval - 0.5);
            else l1 = _Spec.NumFirstLags + (int)((distance + _Spec.FirstLagTolerance - _Spec.NumFirstLags * _Spec.FirstLagInterval) / _Spec.SecondLagInterval - 0.5);

            if (l0 < 0) l0 = 0;
            if (l1 >= NumLags) l1 = NumLags - 1;

            for (lag = l0; lag <= l1; lag++)
            {
                for (dir = d0; dir <= d1; dir++)
                {
                    for (dip = dp0; dip <= dp1; dip++)
                    {
                        // Only when CylinderRadius is positive, a pair is rejected if its
                        // perpendicular distance from the bucket's nominal axis, sqrt(|v|^2 -
                        // (v.axis)^2), exceeds the radius.
                        if (_Spec.CylinderRadius > 0)
                        {
                            double drr = Direction(dir);
                            double ddd = Dip(dip);
                            SPoint3D ddV = SPoint3D.FromAzimuthZenith(drr, ddd);
                            dot = v.Dot(ddV);
                            if (Math.Sqrt(v.LengthSquared() - dot * dot) > _Spec.CylinderRadius) continue;
                        }
                        _Buckets[lag][dir][dip].Add(tailVars, headvars, distance, lagg, dirr);
                    }
                }
            }
        }
        /// <summary>
        /// Return True to continue. False to stop calc at SIGNAL
        /// </summary>
        /// <remarks>
        /// With such high gfreq between calls, I could switch over to a
        /// thread. This would also minimise actual modification of the 
        /// dialog
        /// </remarks>
        public delegate Boolean ProgressDelegate(Variogram sender, Int32 position, Int32 total);
        public event ProgressDelegate Progress;

        /// <summary>Calculate the variogram using the spatial located points</summary>
        public void Calculate(IEnumerable<LocatedVariable> vals)
        {
            int c;
            int t;
            Clear();
            BoundingBox bb = new BoundingBox() { Empty = true };
            t = 0;
            // vals is enumerated three times, once for the bounds, once for the index and once for
            // the pairs, so it must yield the same items on each pass.
            foreach (LocatedVariable lv in vals)
            {
                t++;
                bb.UnionWithSPoint3D(lv.Location);
            }
            SpatialIndex<LocatedVariable> qt2 = new SpatialIndex<LocatedVariable>(bb);

            foreach (LocatedVariable lv in vals)
            {
                qt2.AddItem(lv);
            }

            // The search box spans twice Range on each side of every point. Each unordered pair is
            // visited twice, once from each end, and a point is not paired with itself.
            double check = Range * 2;

            c = 0;
            foreach (LocatedVariable v1 in vals)
            {
                // The callback runs every 100 points, and returning false aborts by throwing, so
                // the buckets are left partly filled.
                if (c % 100 == 0 && Progress != null && !Progress(this, c, t))
                    throw new SpatialVUException("Variogram calc cancelled");
                foreach (LocatedVariable v2 in qt2.ItemsInBB(BoundingBox.MakeAboutPoint(v1.Location, check, check, check)))
                {
                    if (object.ReferenceEquals(v1, v2)) continue;
                    Add(v1.Values, v2.Values, v1.Location, v2.Location);
                }
                c++;
            }
        }
        public double Direction(int index)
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

        /// <summary>Spatial Reference System ID</summary>
        [Category("Open GIS")]
        [Description("Spatial Reference System ID")]
        public virtual int SRID
        {
            get { return _SRID; }
            set
            {
                _SRID = value;
            }
        }
        [Category("Misc")]
        [Description("Data associated with this variogram")]
        [Browsable(false)]
        public Object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        /// <summary>
        /// The leading Int32 is read and ignored, matching the 0 that Write emits. The field order
        /// SRID, spec, NumVars, then buckets in lag/direction/dip order must match Write exactly.
        /// </summary>
        public virtual void Read(BinaryReader r)
        {
            r.ReadInt32();
            _SRID = r.ReadInt32();
            _Spec.Read(r);
            _NumVars = r.ReadInt32();
            recreateBuckets();
            foreach (VariogramBucket b in AllBuckets)
            {
                b.Read(r);
            }
        }
        public virtual void Write(BinaryWriter w)
        {
            w.Write((int)0);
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

        public static Variogram FromBinary(byte[] buffer)
        {
            Variogram ret;
            // A null buffer yields an empty variogram rather than an exception.
            if (buffer == null) ret = new Variogram();
            else ret = FromBinary(new BinaryReader(new MemoryStream(buffer)));
            return ret;
        }
        public static Variogram FromBinary(BinaryReader r)
        {
            Variogram ret = new Variogram();
            ret.Read(r);
            return ret;
        }

        [Browsable(false)]
        public virtual bool IsNull
        {
            get { return false; }
        }
        public virtual void ToStringBuilder(StringBuilder sb)
        {
            using (XmlWriter xw = XmlWriter.Create(sb))
            {
                WriteXml(xw);
                xw.Close();
            }
        }
        public static Variogram Parse(SqlString s)
        {
            using (XmlReader xw = XmlReader.Create(new StringReader(s.Value)))
            {
                Variogram ret = new Variogram();
                ret.ReadXml(xw);
                xw.Close();
                return ret;
            }
        }
        [Browsable(false)]
        public static Variogram Null
        {
            get
            {
                return (nullVariogram);
            }
        }

        /// <summary>Cast this object to have the same format as 'vg'.
        /// Returns 'vg' so you can chain method calls.</summary>
        public Variogram MakeSame(Variogram vg)
        {
            vg.SRID = this.SRID;
            return vg;
        }
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }
        /// <summary>Convert a string to the Variogram XML-based representation.</summary>
        public static implicit operator Variogram(String str)
        {
            Variogram ret = Parse(str);
            return ret;
        }
        /// <summary>Binary blob representation (used by SQL Server)</summary>
        public static explicit operator Byte[](Variogram vg)
        {
            return vg.AsBinary();
        }
        /// <summary>Convert a binary blob into a variogram</summary>
        public static implicit operator Variogram(Byte[] buffer)
        {
            return FromBinary(buffer);
        }

        public static XmlQualifiedName MySchema(XmlSchemaSet xs)
        {
            XmlSerializer xmm = new XmlSerializer(typeof(XmlSchema));
            XmlSchema xsa;
            using (Stream str = typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Variogram.xsd"))
            using (XmlTextReader xtr = new XmlTextReader(str))
                xsa = (XmlSchema)xmm.Deserialize(xtr);
            xs.XmlResolver = new XmlUrlResolver();
            xs.Add(xsa);

            XmlQualifiedName xqn = new XmlQualifiedName("variogram");
            return xqn;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Attributes are scanned by index, and numVars and srid are read from their values. The spec
            // and then every bucket follow in the same order WriteXml emits them.
            if (!reader.IsStartElement("variogram")) throw new SpatialVUException("Expected variogram");
            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);
                switch (reader.LocalName)
                {
                    case "numVars":
                        _NumVars = XmlConvert.ToInt32(reader.Value);
                        break;
                    case "srid":
                        _SRID = XmlConvert.ToInt32(reader.Value);
                        break;
                }
            }
            reader.MoveToElement();
            reader.ReadStartElement("variogram");
            _Spec.ReadXml(reader);
            recreateBuckets();
            foreach (VariogramBucket b in AllBuckets)
            {
                b.ReadXml(reader);
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("variogram");
            writer.WriteAttributeString("numVars", NumberFormatter.ToString(_NumVars));
            writer.WriteAttributeString("srid", NumberFormatter.ToString(_SRID));
            _Spec.WriteXml(writer);
            foreach (VariogramBucket b in AllBuckets)
            {
                b.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
