/*
 * Describes a stored join between two tables of the database model, with its condition, name and
 * outer-join flags, and reads or writes it as XML. Whenever its tables are set, by the
 * constructor, the side setters or ReadXML, the relation adds itself to each table's Relations
 * list, only once when both sides are one table. ReadXML needs Tag to hold the owning SQLDatabase,
 * so that the schema and name attributes written by WriteXML can be resolved to tables.
 */
using System;
using System.Xml;

namespace BrireLix.SQL.Engine
{
    public class SQLRelation : IXmlAccessible
    {
        /// <summary>
        /// Outer-join flags, saved as attributes and read back with false as the default.
        /// </summary>
        private bool allRight = false;
        private bool allLeft = false;

        private string name=null;

        private SQLTable left, right;
        private ParseNode expressionNode;
        private string expression;
        /// <summary>
        /// Besides its general use, this must hold an SQLDatabase before ReadXML runs.
        /// </summary>
        private object tag;

        /// <summary>
        /// Null constructor needed for serialization
        /// </summary>
        internal SQLRelation()
        {
        }

        /// <summary>
        /// Construct a simple relation
        /// </summary>
        /// <param name="left">The left table in the relation</param>
        /// <param name="right">The right table in the relation</param>
        /// <param name="expression">The expression describing the relation</param>
        public SQLRelation(SQLTable left, SQLTable right, string expression)
        {
            this.left = left;
            this.right = right;

            if (left != null)
            {
                left.Relations.Add(this);
            }

            if (left != right && right != null)
            {
                right.Relations.Add(this);
            }

            this.expression = expression;
        }

        /// <summary>
        /// Get/Set the flag that describes behavior on the left side of the relation
        /// </summary>
        public bool AllLeft
        {
            get { return allLeft;}
            set { allLeft = value; }
        }

        /// <summary>
        /// Gets the flag that descries behavior on the right side of the relation
        /// </summary>
        public bool AllRight
        {
            get { return allRight; }
            set { allRight = value; }
        }

        /// <summary>
        /// Gets/Sets the name of the relation
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets/Sets the table on the left side of this relation
        /// </summary>
        public SQLTable LeftTable
        {
            get
            {
                return left;
            }
            // A table joined to itself holds the relation once, so the lists are updated only when
            // the two sides differ: changing the left side of a self-relation leaves the shared
            // entry for the right side, and a new value equal to the right table is not added
            // again.
            set
            {
                if (left != null && left != right)
                {
                    left.Relations.Remove(this);
                }

                left = value;

                if (left != null && left != right)
                {
                    left.Relations.Add(this);
                }
            }
        }

        /// <summary>
        /// Gets/Sets the table on the right side of this relation
        /// </summary>
        public SQLTable RightTable
        {
            get
            {
                return right;
            }
            // Mirrors LeftTable; setting LeftTable and then RightTable to null on a relation from
            // A to A skips A's list first, because both sides are still A, and then removes the
            // relation once when the right side is cleared.
            set
            {
                if (right != null && right != left)
                {
                    right.Relations.Remove(this);
                }

                right = value;

                if (right != null && right != left)
                {
                    right.Relations.Add(this);
                }
            }
        }

        /// <summary>
        /// Gets/Sets the condition for the relation link
        /// </summary>
        public ParseNode ExpressionNode
        {
            get 
            { 
                return expressionNode; 
            }
            set 
            { 
                expressionNode = value; 
            }
        }

        /// <summary>
        /// Gets/Sets the condition for the relation link
        /// </summary>
        public string Expression
        {
            get
            {
                return expression;
            }
            set
            {
                expression = value;
            }
        }

        /// <summary>
        /// Gets/Sets a tag property used to describe this relation in a database object model
        /// </summary>
        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        #region XML Serialization

        public void ReadXML(XmlNode xn)
		{
            if (xn.Name != @"Relation")
            {
                throw new SQLEngineException(@"SQLRelation.ReadXML: Invalid internal state");
            }

            name = XmlHelper.Attribute(xn, @"Name", String.Empty);
            allLeft = XmlHelper.AttributeBool(xn, @"AllLeft", false);
            allRight = XmlHelper.AttributeBool(xn, @"AllRight", false);
            // The condition comes from the text of a child Expression element rather than an
            // attribute, matching WriteXML.
            expression = XmlHelper.InnerText(xn, "Expression", String.Empty);

            XmlNode xn_leftTable = xn.SelectSingleNode(@"LeftTable");

            if (xn_leftTable == null)
            {
                throw new SQLEngineException(@"SQLRelation.ReadXML: Unable to find the LeftTable node");
            }

            SQLDatabase database;
            string ltname = XmlHelper.Attribute(xn_leftTable, @"Name", String.Empty);
            string schema = XmlHelper.Attribute(xn_leftTable, @"Schema", String.Empty);

            XmlNode xnRightTable = xn.SelectSingleNode(@"RightTable");
            if (xnRightTable == null)
            {
                throw new SQLEngineException(@"SQLRelation.ReadXML: Unable to find the RightTable node");
            }

            string rtname = XmlHelper.Attribute(xnRightTable, "Name", String.Empty);
            string schema2 = XmlHelper.Attribute(xnRightTable, @"Schema", String.Empty);

            // SQLDatabase.ReadXML sets Tag before calling this, and any other caller must do the
            // same.
            database = this.Tag as SQLDatabase;
            if (database == null)
            {
                throw new SQLEngineException(@"SQLRelation.ReadXML: Invalid database reference in the SQLRelation.Tag property.");
            }

            // Any exception from the schema or table lookups is rethrown as an SQLEngineException
            // that carries its message.
            try
            {
                left = database.Schemas[schema].Tables[ltname];
                right = database.Schemas[schema2].Tables[rtname];
            }
            catch (Exception ex)
            {
                throw new SQLEngineException(@"SQLRelation.ReadXML: Failed to add Relation to table: " + ex.Message);
            }

            // The fields were assigned directly, bypassing the setters, so the relation registers
            // itself here just as the constructor does.
            if (left != null)
            {
                left.Relations.Add(this);
            }

            if (left != right && right != null)
            {
                right.Relations.Add(this);
            }
        }

		/// <summary>
		/// Both tables must be set, since their schema and name are read.
		/// </summary>
		public void WriteXML( XmlWriter xw )
		{
            xw.WriteStartElement("Relation");
            xw.WriteAttributeString("Name", name);
            // The flags are written with bool.ToString, giving "True" or "False".
            xw.WriteAttributeString("AllLeft", allLeft.ToString());
            xw.WriteAttributeString("AllRight", allRight.ToString());
            xw.WriteElementString("Expression", expression);

            // Each table is identified by its schema name and table name, the two attributes
            // ReadXML resolves; the left table's ToString text is also written as a Location
            // element.
            xw.WriteStartElement("LeftTable");
            xw.WriteAttributeString("Schema", left.Schema.Name);
            xw.WriteAttributeString("Name", left.Name);
            xw.WriteElementString("Location", left.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("RightTable");
            xw.WriteAttributeString("Schema", right.Schema.Name);
            xw.WriteAttributeString("Name", right.Name);
            xw.WriteEndElement();

            xw.WriteEndElement();
        }

		#endregion
	}
}
