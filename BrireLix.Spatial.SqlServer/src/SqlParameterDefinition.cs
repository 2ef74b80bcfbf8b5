/*
 * Wraps a ParameterDefinition so SQL Server can store and call it as a user-defined type, and each
 * property and method forwards to the BaseObject field. SQL Server builds an instance with the
 * parameterless constructor and then calls Read, which creates the inner definition when it is
 * missing. Write, the XML readers and writers, and most accessors instead do nothing, or return
 * null, when BaseObject is null. MySchema supplies the schema that the XmlSchemaProvider attribute
 * names.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using BrireLix.Spatial;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Contains the definition of a scripting parameter, including name and type
    /// </summary>
    ///
    [Description("ParameterDefinition object")]
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, MaxByteSize = -1),
     XmlSchemaProvider("MySchema")]
    public class SqlParameterDefinition : IBinarySerialize, IXmlSerializable, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        /// <summary>
        /// The base object wrapped by this class
        /// </summary>
        public ParameterDefinition BaseObject = null;

        /// <summary>
        /// Leaves BaseObject null. SQL Server uses this constructor before calling Read, and Read
        /// then creates the inner definition.
        /// </summary>
        public SqlParameterDefinition() : base()
        {         
        }

        /// <summary>
        /// Stores the given definition as the inner object. Passing null gives an instance whose
        /// guarded members return null and ignore sets.
        /// </summary>
        public SqlParameterDefinition(ParameterDefinition pd)
        {
            BaseObject = pd;
        } // SqlParameterDefinition

        private string _Name = "";
        /// <summary>
        /// Built once from ParameterDefinition.Null. The Null property hands out this same instance
        /// on every call rather than a new one.
        /// </summary>
        private static readonly SqlParameterDefinition _Null = new SqlParameterDefinition(ParameterDefinition.Null);

        /// <summary>
        /// Get or set the owning list
        /// </summary>
        public SqlParameterDefinitionList Owner
        {
            get
            {
                // Each get builds a new SqlParameterDefinitionList around the inner owner, so two
                // reads give two distinct wrapper objects.
                return new SqlParameterDefinitionList(this.BaseObject.Owner);
            }
            set
            {
                // Stores the list's inner object, not the wrapper, on the inner definition.
                this.BaseObject.Owner = value.BaseObject;
            }
        } // Owner

        /// <summary>
        /// Get or set the parameter name
        /// </summary>
        public string Name
        {
            get
            {
                // Returns null both when there is no inner definition and when the inner name is
                // null, so a caller cannot tell these two cases apart.
                return (this.BaseObject == null) ? null : this.BaseObject.Name;
            }
            set
            {
                if (this.BaseObject != null) this.BaseObject.Name = value;
            }
        } // Name

        /// <summary>
        /// Get or set the parameter value
        /// </summary>
        public object Value
        {
            get
            {
                return (this.BaseObject == null) ? null : this.BaseObject.Value;
            }
            set
            {
                if (this.BaseObject != null) this.BaseObject.Value = value;
            }
        } // Value

        /// <summary>
        /// Get or set the parameter value as a string
        /// </summary>
        public string ValueString
        {
            get
            {
                return (this.BaseObject == null) ? null : this.BaseObject.ValueString;
            }
            set
            {
                if (this.BaseObject != null) this.BaseObject.ValueString = value;
            }
        } // ValueString

        /// <summary>
        /// Get or set the parameter value as an editable string
        /// </summary>
        public string EditValueString
        {
            get
            {
                return (this.BaseObject == null) ? null : this.BaseObject.EditValueString;
            }
            set
            {
                if (this.BaseObject != null) this.BaseObject.EditValueString = value;
            }
        } // EditValueString


        /// <summary>
        /// Get or set the type
        /// </summary>
        public Type ParameterType
        {
            get { return this.BaseObject.ParameterType; }
            set { if (this.BaseObject != null) this.BaseObject.ParameterType = value; }
        }

        /// <summary>
        /// The XmlSchemaProvider attribute names this method. It loads the XSD embedded in the
        /// assembly that defines Geometry, deserializes it, adds it to the caller's schema set and
        /// returns the type name to use. If the resource name does not match,
        /// GetManifestResourceStream returns null and building the reader fails.
        /// </summary>
        public static XmlQualifiedName MySchema(System.Xml.Schema.XmlSchemaSet xs)
        {
            // Create schema from XSD stored as a resource
            var serializer = new XmlSerializer(typeof(XmlSchema));
            XmlSchema s;
            using (var stream = typeof(Geometry).Assembly.GetManifestResourceStream(@"BrireLix.Spatial.Scripting.SqlParameterDefinition.xsd"))
            using (var reader = new XmlTextReader(stream))
                s = (XmlSchema)serializer.Deserialize(reader, null);
            xs.XmlResolver = new XmlUrlResolver(); // Assume we only have external references to other XSD files
            xs.Add(s);
            return new XmlQualifiedName("SqlParameterDefinition");
        } // MySchema

        #region IXmlSerializable Members

        /// <summary>
        /// Returns null because the schema comes from MySchema through the XmlSchemaProvider
        /// attribute.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Unlike Read, this does not create an inner definition. On an instance made by the
            // parameterless constructor it does nothing.
            if (this.BaseObject != null) this.BaseObject.ReadXml(reader);
        }

        public void ReadXml(System.Xml.XmlNode elt)
        {
            if (this.BaseObject != null) this.BaseObject.ReadXml(elt);
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            if (this.BaseObject != null) this.BaseObject.WriteXml(writer);
        }

        #endregion

        #region IBinarySerialize Members

        public void Read(BinaryReader r)
        {
            // Creating the inner definition on demand lets a default-constructed instance be
            // filled from the binary stream.
            if (BaseObject == null) BaseObject = new ParameterDefinition();
            BaseObject.Read(r);
        } // Read

        public void Write(BinaryWriter w)
        {
            // Writes nothing when there is no inner definition.
            if (BaseObject != null) BaseObject.Write(w);
        } // Write

        #endregion

        public bool IsNull
        {
            get
            {
                return this.BaseObject == null ? false : this.BaseObject.IsNull;
            }
        } // IsNull


        /// <summary>
        /// Null (singleton)
        /// </summary>
        [Browsable(false)]
        public static SqlParameterDefinition Null
        {
            get
            {
                return _Null;
            }
        } // Null


        public override string
        ToString()
        {
            // Gives a null string, not an empty one, when there is no inner definition.
            return (this.BaseObject == null) ? null : this.BaseObject.ToString();
        }

        public SqlChars AsText()
        {
            return (this.BaseObject == null) ? null : this.BaseObject.AsText();
        } // AsText

        public void ToStringBuilder(StringBuilder sb)
        {
            if (this.BaseObject != null) this.BaseObject.ToStringBuilder(sb);
        } // ToStringBuilder

        /// <summary>
        /// SQL Server calls a static Parse to convert text to this type. The parsing is done by
        /// ParameterDefinition.Parse, and the result is wrapped.
        /// </summary>
        public static SqlParameterDefinition Parse(SqlString s)
        {
            return new SqlParameterDefinition(ParameterDefinition.Parse(s));
        }

        public static SqlParameterDefinition FromStringParser(StringParser sp)
        {
            // Same as Parse but reads from a StringParser. The work is done by
            // ParameterDefinition.FromStringParser.
            return new SqlParameterDefinition(ParameterDefinition.FromStringParser(sp));
        } // FromStringParser
    } // class SqlParameterDefinition
}
