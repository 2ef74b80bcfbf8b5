/*
 * Accumulates, for one variogram bin, a count of point pairs and a running sum of squared
 * head-minus-tail differences for each variable, and stores the result as a SQL Server CLR
 * user-defined type. Add grows the sums and GetSum2Avg divides them by the count. Binary Read and
 * Write share one fixed field order behind a leading version integer. The XML form carries lag,
 * direction, dip and count as attributes, with one sumx2 child per variable, and Parse and
 * ToString both go through it. The shared Null instance has zero variables, which is the test
 * IsNull applies.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;
using System.Xml.Schema;

namespace BrireLix.Spatial.SqlServer;

[Serializable]
[Description("Experimental variogram bucket")]
[XmlSchemaProvider("MySchema")]
[SpatialType(IsMining = true)]
public class VariogramBucket : IBinarySerialize, IXmlSerializable, INullable
{
    /// <summary>
    /// Number of variables. The length of _SumX2 follows it, and a value of zero is what marks a
    /// bucket as null.
    /// </summary>
    private int _Numvars;
    private int _Count;
    /// <summary>
    /// Per-variable sum of squared differences, where index i pairs with index i of the value
    /// arrays passed to Add.
    /// </summary>
    private double[] _SumX2;
    private double _Lag;
    private double _Direction;
    private double _Dip;

    public VariogramBucket()
    {
        this._Numvars = 1;
        this._SumX2 = new double[1];
    }
    public VariogramBucket(int numVars)
    {
        this._Numvars = numVars;
        this._SumX2 = new double[numVars];
    }

    /// <summary>
    /// Built with zero variables, so IsNull is true for this shared instance.
    /// </summary>
    static readonly VariogramBucket _Null = new VariogramBucket(0);

    public int Numvars
    {
        get { return this._Numvars; }
        set
        {
            // The array is reallocated only when the count changes. Setting the same value keeps
            // the current sums, while a new value discards them all and starts from zeros.
            if (this._Numvars != value)
            {
                this._Numvars = value;
                _SumX2 = new double[value];
            }
        }
    }
    public int Count
    {
        get { return this._Count; }
        set { this._Count = value; }
    }
    public double[] SumX2
    {
        get { return this._SumX2; }
    }
    public double GetSum2(int var)
    {
        return this._SumX2[var];
    }
    /// <summary>
    /// Mean squared difference for one variable, for example sums of 18 over 3 pairs give 6. With a
    /// zero count the raw sum is returned, which is 0 after Clear.
    /// </summary>
    public double GetSum2Avg(int var)
    {
        if (_Count > 0)
            return this._SumX2[var] / this._Count;
        else
            return _SumX2[var];
    }

    public double Lag
    {
        get { return this._Lag; }
        set { this._Lag = value; }
    }
    public double Direction
    {
        get { return this._Direction; }
        set { this._Direction = value; }
    }
    public double Dip
    {
        get { return this._Dip; }
        set { this._Dip = value; }
    }

    /// <summary>
    /// Resets the count and the sums but keeps lag, direction, dip and the array length.
    /// </summary>
    public void Clear()
    {
        this._Count = 0;
        for (int i = 0; i < _Numvars; i++)
            this._SumX2[i] = 0.0;
    }

    /// <summary>
    /// Each call records one pair, and both arrays need at least Numvars entries. For example, tail
    /// {1,4} and head {3,1} add 4 and 9 to the two sums.
    /// </summary>
    public void Add(double[] tailVars, double[] headvars, double lag, double dip, double dir)
    {
        this._Count = this._Count + 1;
        for (int i = 0; i < this._Numvars; i++)
        {
            double z = headvars[i] - tailVars[i];
            this._SumX2[i] += z * z;
        }
    }



    /// <summary>
    /// Must read fields in exactly the order Write emits them. The leading version integer is read
    /// and discarded.
    /// </summary>
    public void Read(BinaryReader r)
    {
        r.ReadInt32(); // version
        this._Lag = r.ReadDouble();
        this._Direction = r.ReadDouble();
        this._Dip = r.ReadDouble();
        // Goes through the property so the array is sized to the stored count before the sums are
        // read into it.
        this.Numvars = r.ReadInt32();
        this._Count = r.ReadInt32();
        for (int i = 0; i < this._Numvars; i++)
            _SumX2[i] = r.ReadDouble();
    }
    /// <summary>
    /// Layout is int 0, lag, direction and dip as doubles, Numvars and Count as ints, then Numvars
    /// doubles.
    /// </summary>
    public void Write(BinaryWriter w)
    {
        w.Write(0);
        w.Write(_Lag);
        w.Write(_Direction);
        w.Write(_Dip);
        w.Write(_Numvars);
        w.Write(_Count);
        for (int i = 0; i < _Numvars; i++)
            w.Write(_SumX2[i]);
    }


    public byte[] AsBinary()
    {
        using (var ms = new MemoryStream())
        using (var w = new BinaryWriter(ms))
        {
            Write(w);
            // ToArray copies only the written data, without the unused tail of the internal buffer.
            return ms.ToArray();
        }
    }

    /// <summary>
    /// A null buffer yields a default one-variable bucket with zero sums.
    /// </summary>
    public static VariogramBucket FromBinary(byte[] buffer)
    {
        if (buffer == null) return new VariogramBucket();
        return VariogramBucket.FromBinary(new BinaryReader(new MemoryStream(buffer)));
    }

    public static VariogramBucket FromBinary(BinaryReader r)
    {
        VariogramBucket vgb = new VariogramBucket();
        vgb.Read(r);
        return vgb;
    }








    /// <summary>
    /// Loads the embedded XSD from the assembly that holds Geometry, adds it to the schema set and
    /// returns the type name that the XmlSchemaProvider attribute refers to.
    /// </summary>
    public static XmlQualifiedName MySchema(XmlSchemaSet xs)
    {
        XmlSerializer s = new XmlSerializer(typeof(XmlSchema));
        XmlSchema schema;
        using (Stream stream = typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.VariogramBucket.xsd"))
        using (XmlTextReader xr = new XmlTextReader(stream))
        {
            schema = (XmlSchema)s.Deserialize(xr);
        }
        xs.XmlResolver = new XmlUrlResolver(); xs.Add(schema);
        return new XmlQualifiedName("variogramBucket");
    }
    public XmlSchema GetSchema() { return null; }
    /// <summary>
    /// Unknown attributes are ignored and missing ones leave current values in place. The number of
    /// sumx2 children becomes Numvars, replacing the existing array.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        if (!reader.IsStartElement("variogramBucket"))
            throw new SpatialVUException("Expected variogramBucket");
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            switch (reader.LocalName)
            {
                case "lag": _Lag = NumberFormatter.StringToDouble(reader.Value); break;
                case "direction": _Direction = NumberFormatter.StringToDouble(reader.Value); break;
                case "dip": _Dip = NumberFormatter.StringToDouble(reader.Value); break;
                case "count": _Count = XmlConvert.ToInt32(reader.Value); break;
            }
        }
        reader.MoveToElement();
        // Emptiness is recorded before ReadStartElement, because an empty element has no end tag
        // left to consume afterwards.
        bool empty = reader.IsEmptyElement;
        reader.ReadStartElement("variogramBucket");
        List<double> sx2 = new List<double>();
        while (reader.IsStartElement("sumx2"))
        {
            sx2.Add(NumberFormatter.StringToDouble(reader.ReadElementString()));
        }
        // Assigns the field directly, bypassing the setter, so the array comes from the parsed
        // list instead of a zeroed one.
        _Numvars = sx2.Count;
        _SumX2 = sx2.ToArray();
        if (!empty)
            reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
        writer.WriteStartElement("variogramBucket");
        writer.WriteAttributeString("lag", NumberFormatter.ToString(_Lag));
        writer.WriteAttributeString("direction", NumberFormatter.ToString(_Direction));
        writer.WriteAttributeString("dip", NumberFormatter.ToString(_Dip));
        writer.WriteAttributeString("count", NumberFormatter.ToString((double)_Count));
        for (int i = 0; i < _Numvars; i++)
        {
            writer.WriteStartElement("sumx2");
            writer.WriteValue(NumberFormatter.ToString(_SumX2[i]));
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
    }


    #region INullable Members

    /// <summary>
    /// True for any bucket with zero variables, including one parsed from XML that has no sumx2
    /// children.
    /// </summary>
    public bool IsNull { get { return _Numvars == 0; } }
    #endregion
    public virtual void ToStringBuilder(System.Text.StringBuilder sb)
    {
        using (XmlWriter writer = XmlWriter.Create(sb))
        {
            WriteXml(writer);
            writer.Close();
        }
    }

    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        ToStringBuilder(sb);
        return sb.ToString();
    }
    public static VariogramBucket Parse(SqlString s)
    {
        using (XmlReader reader = XmlReader.Create(new StringReader(s.Value)))
        {
            VariogramBucket geo = new VariogramBucket();
            geo.ReadXml(reader);
            reader.Close();
            return geo;
        }
    }
    [Browsable(false)]
    public static VariogramBucket Null { get { return _Null; } }
}
