using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;
using BrireLix.Spatial;
using BrireLix.Spatial.SqlServer.Scripting;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// List of ParameterDefinition objects, updated list contains all the defined variable names
    /// </summary>
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, MaxByteSize = -1),
     XmlSchemaProvider("MySchema")]
    [Description("List of parameter definitions")]
    public class SqlParameterDefinitionList : IBinarySerialize, IXmlSerializable, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        /// <summary>
        /// The base object wrapped by this class
        /// </summary>
        public ParameterDefinitionList BaseObject = null;

        /// <summary>
        /// Used by SQL Server before Read. BaseObject stays null until it is set.
        /// </summary>
        public SqlParameterDefinitionList() : base()
        {         
        }

        /// <summary>
        /// Wraps the given list as is, without copying it.
        /// </summary>
        public SqlParameterDefinitionList(ParameterDefinitionList pdl) : base()
        {
            BaseObject = pdl;
        } // SqlParameterDefinitionList

        private static readonly SqlParameterDefinitionList _Null = new SqlParameterDefinitionList(ParameterDefinitionList.Null);

        /// <summary>
        /// Same scheme as the parameter definition: the schema is loaded from an embedded XSD and
        /// the type name is returned for the XmlSchemaProvider attribute.
        /// </summary>
        public static XmlQualifiedName MySchema(System.Xml.Schema.XmlSchemaSet xs)
        {
            // Create schema from XSD stored as a resource
            var serializer = new XmlSerializer(typeof(XmlSchema));
            XmlSchema s;
            using (var stream = typeof(Geometry).Assembly.GetManifestResourceStream(@"BrireLix.Spatial.Scripting.SqlParameterDefinitionList.xsd"))
            using (var reader = new XmlTextReader(stream))
                s = (XmlSchema)serializer.Deserialize(reader, null);
            xs.XmlResolver = new XmlUrlResolver(); // Assume we only have external references to other XSD files
            xs.Add(s);
            return new XmlQualifiedName("SqlParameterDefinitionList");
        } // MySchema

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            if (this.BaseObject == null) this.BaseObject = new ParameterDefinitionList();
            this.BaseObject.ReadXml(reader);
        }

        public void ReadXml(System.Xml.XmlNode elt)
        {
            if (this.BaseObject == null) this.BaseObject = new ParameterDefinitionList();
            this.BaseObject.ReadXml(elt);
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            if (this.BaseObject != null) this.BaseObject.WriteXml(writer);
        }

        #endregion

        #region IBinarySerialize Members

        public void Read(BinaryReader r)
        {
            if (this.BaseObject == null) this.BaseObject = new ParameterDefinitionList();
            this.BaseObject.Read(r);
        } // Read

        public void Write(BinaryWriter w)
        {
            if (this.BaseObject != null) this.BaseObject.Write(w);
        } // Write

        #endregion

        public bool IsNull
        {
            get
            {
                // Reports false with no wrapped list, so an empty wrapper is not SQL NULL.
                return this.BaseObject == null ? false : this.BaseObject.IsNull;
            }
        } // IsNull


        /// <summary>
        /// Null (singleton)
        /// </summary>
        [Browsable(false)]
        public static SqlParameterDefinitionList Null
        {
            get
            {
                return _Null;
            }
        } // Null


        public override string
        ToString()
        {
            return (this.BaseObject == null) ? null : this.BaseObject.ToString();
        }

        public SqlChars AsText()
        {
            return (this.BaseObject == null) ? null : this.BaseObject.AsText();
        } // AsText

        public static SqlParameterDefinitionList Parse(SqlString s)
        {
            return new SqlParameterDefinitionList(ParameterDefinitionList.Parse(s));
        }

        /// <summary>
        /// Returns true is name is already in use
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool ContainsName(string name)
        {
            // Returns false rather than throwing when no list is wrapped.
            return this.BaseObject == null ? false : this.BaseObject.ContainsName(name);
        } // ContainsName

        /// <summary>
        /// Lookup the name and return the bound definition of null if none can be found
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public SqlParameterDefinition LookupName(string name)
        {
            // Always returns a wrapper, so a name that is not found gives a wrapper around
            // whatever the list returns instead of null.
            return new SqlParameterDefinition(this.BaseObject.LookupName(name));
        } // LookupName

        /// <summary>
        /// Return the ordinal position or -1 if the name could not be found
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int LookupIndex(string name)
        {
            // Returns -1 for an unknown name, as described above, and has no null-BaseObject
            // guard.
            return this.BaseObject.LookupIndex(name);
        } // LookupIndex

        public SqlParameterValueList GetValues()
        {
            // Always returns a wrapper; with no list wrapped, that wrapper holds null.
            return new SqlParameterValueList(this.BaseObject == null ? null : this.BaseObject.GetValues());
        }

        public SqlParameterDefinition GetItem(int index)
        {
            return new SqlParameterDefinition(this.BaseObject.GetItem(index));
        }

        public void SetItem(int index, SqlParameterDefinition item)
        {
            // Stores the inner definition of the item, not the wrapper.
            if (this.BaseObject != null) this.BaseObject.SetItem(index, item.BaseObject);
        }
    } // class SqlParameterDefinitionList
}
