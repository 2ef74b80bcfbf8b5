using System;
using System.Xml;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// A column belongs to at most one table; its name is normalized for that table's dialect once
    /// it is attached.
    /// </summary>
    public class SQLColumn : INamed, IXmlAccessible
    {
        private SQLTable table = null;
        private string name = null;
        private Type type = null;
        private string dbTypename = null;

        /// <summary>
        /// Null constructor needed for serialization
        /// </summary>
        internal SQLColumn()
        {
        }

        /// <summary>
        /// SQLColumn constructor
        /// </summary>
        /// <param name="name">Name of the displayed class column</param>
        /// <param name="type">The type of the displayed class</param>
        public SQLColumn(string name, Type type, string dbTypename)
        {
            this.name = name;
            this.type = type;
            this.dbTypename = dbTypename;
        }

        /// <summary>
        /// Get the table to which this column belongs
        /// </summary>
        public SQLTable Table
        {
            get { return table; }
        }

        /// <summary>
        /// Set the table to which this column belongs
        /// Set to null to remove it
        /// </summary>
        internal void SetTable(SQLTable t)
        {
            table = t;
            if (table != null)
            {
                // Normalizing here means a name given before the column is attached is rewritten
                // once a table, and so a dialect, is known. This needs Schema, Database and Source
                // to be set.
                name = ObjectNames.Normalize(name, table.Schema.Database.Source.Dialect);
            }
        }

        /// <summary>
        /// Get/Set this column's name
        /// </summary>
        public string Name
        {
            get { return name; }
            set 
            {
                // Normalization runs only while attached, so the name handlers receive is the
                // stored, possibly rewritten value.
                name = value;
                if (table != null)
                {
                    name = ObjectNames.Normalize(name, table.Schema.Database.Source.Dialect);
                }
                
                if (NameChanged != null) 
                {
                    NameChanged(this, name);
                }
            }
        }

        /// <summary>
        /// Get/Set the type of this column
        /// </summary>
        public Type Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Get/set the database type of this column
        /// </summary>
        public string DBTypeName
        {
            get 
            { 
                return this.dbTypename; 
            }
            set 
            { 
                this.dbTypename = value; 
            }
        }

        public override string ToString()
        {
            if (table != null)
            {
                return table.ToString() + "." + name;
            }
            return name;
        }

        public event NameChangedDelegate NameChanged;

        #region XML Serialization

        public void ReadXML(XmlNode xn)
		{
		    if (xn.Name != "Column")
            {
                throw new SQLEngineException(@"Invalid XML node provided to SQLColumn.ReadXML");
            }

            // Missing attributes fall back to empty strings. The table link is not read here and
            // is set later through SetTable.
            name = XmlHelper.Attribute(xn, "Name", String.Empty);
            dbTypename = XmlHelper.Attribute(xn, "DBType", String.Empty);
            // Type.GetType returns null for a name it cannot resolve, so Type may be null after a
            // read.
            type = Type.GetType(XmlHelper.Attribute(xn, "Type", String.Empty));
        }

		public void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("Column");
            xw.WriteAttributeString("Name", name);
            xw.WriteAttributeString("DBType", dbTypename);
            // The assembly-qualified type name is written so that ReadXML can resolve it with Type.GetType.
            xw.WriteAttributeString("Type", type.AssemblyQualifiedName);
            xw.WriteEndElement();
        }

		#endregion
    }
}
