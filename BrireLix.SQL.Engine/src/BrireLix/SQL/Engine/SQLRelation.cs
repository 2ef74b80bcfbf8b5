/*
 * Models a stored relation between two tables of a database: the join expression, its outer join
 * flags, a name and user data. Like SQLQueryRelation, it keeps itself in the Relations lists of
 * both linked tables through its constructor and table setters. It is saved as a Relation element
 * holding the expression and the schema and name of each table, and on loading it finds those
 * tables again through the SQLDatabase that must be placed in Tag beforehand, then registers
 * itself with them.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace BrireLix.SQL.Engine 
{
    /// <summary>
    /// Represents a relation between two SQLTables within a database.  This
    /// is used to generate SQL queries that reference more than one table.
    /// </summary>
    public class SQLRelation : IXmlAccessible
    {
        private bool m_AllLeft = false;
        private bool m_AllRight = false;
        private string m_Name;
        private SQLTable m_LeftTable = null;
        private SQLTable m_RightTable = null;
        private ParseNode m_ExpressionNode = null;
        private string m_Expression;
        private object m_Tag = null;

        /// <summary>
        /// A datastructure representing a relation between one table and another.
        /// </summary>
        internal SQLRelation()
        {
        }

        /// <summary>
        /// A datastructure representing a relation between one table and another.
        /// </summary>
        /// <param name="left">The left table in the relation.</param>
        /// <param name="right">The right table in the relation.</param>
        /// <param name="expression">A boolean expression that links the two tables.</param>
        public SQLRelation(SQLTable left, SQLTable right, string expression) 
        {
            m_LeftTable = left;
            m_RightTable = right;
            // A self relation is added only once and a null side is skipped, so each table lists
            // the relation at most once here.
            if (left != null)
                left.Relations.Add(this);
            if(left!=right && right!=null)
                right.Relations.Add(this);
            m_Expression = expression;
        }

        /// <summary>
        /// Gets or sets whether to show all records from the left table, even if there are no 
        /// matching entries in the right table.
        /// </summary>
        public bool AllLeft
        {
            get { return m_AllLeft; }
            set { m_AllLeft = value; }
        }

        /// <summary>
        /// Gets or sets whether to show all records from the right table, even if there are no 
        /// matching entries in the left table.
        /// </summary>
        public bool AllRight
        {
            get { return m_AllRight; }
            set { m_AllRight = value; }
        }

        /// <summary>
        /// Gets or sets the name of this relation.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Gets or sets the left table in the table relationship.
        /// </summary>
        public SQLTable LeftTable
        {
            get { return m_LeftTable; }
            set 
            {
                // Detaches from the previous left table before attaching to the new one; the right
                // table's list is not affected.
                if (m_LeftTable != null && m_LeftTable != m_RightTable)
                    m_LeftTable.Relations.Remove(this);
                m_LeftTable = value;
                if (m_LeftTable != null && m_LeftTable != m_RightTable)
                    m_LeftTable.Relations.Add(this);
            }
        }

        /// <summary>
        /// Gets or sets the right table in the table relationship.
        /// </summary>
        public SQLTable RightTable
        {
            get { return m_RightTable; }
            set 
            {
                // Assigning null removes the relation from the right table only; the left table
                // still lists it.
                if (m_RightTable != null && m_RightTable != m_LeftTable)
                    m_RightTable.Relations.Remove(this);
                m_RightTable = value;
                if (m_RightTable!=null && m_RightTable != m_LeftTable)
                    m_RightTable.Relations.Add(this);
            }
        }

        /// <summary>
        /// Gets or sets the relationship expression tree.
        /// </summary>
        public ParseNode ExpressionNode
        {
            get { return m_ExpressionNode; }
            set { m_ExpressionNode = value; }
        }

        /// <summary>
        /// Gets or sets the relationship expression.
        /// </summary>
        public string Expression
        {
            get { return m_Expression; }
            set { m_Expression = value; }
        }

        /// <summary>
        /// Gets or sets user data for this instance.
        /// </summary>
        public object Tag
        {
            // ReadXML reads this as the owning SQLDatabase, so it must be set before loading.
            get { return m_Tag; }
            set { m_Tag = value; }
        }




        //
        // implementation of the IXmlAccessible interface
        //
        public void ReadXML(XmlNode xn)
        {
            if (xn.Name != "Relation")
                throw new SQLEngineException("Xml Parser: Expected <Relation>");

            // Reading overwrites name and flags but does not detach the relation from any tables
            // it was linked to before.
            m_Name = XmlHelper.Attribute(xn, "Name", String.Empty);
            m_AllLeft = XmlHelper.AttributeBool(xn, "AllLeft", false);
            m_AllRight = XmlHelper.AttributeBool(xn, "AllRight", false);
            // The expression is the inner text of a child element rather than an attribute; absent
            // values fall back to the defaults given.
            m_Expression = XmlHelper.InnerText(xn, "Expression", String.Empty);

            // read the left table name and scehma
            XmlNode xnLeft = xn.SelectSingleNode("LeftTable");
            if(xnLeft==null)
                throw new SQLEngineException("Xml Parser: Expected <LeftTable>");
            string left = XmlHelper.Attribute(xnLeft, "Name", String.Empty);
            string leftschema = XmlHelper.Attribute(xnLeft, "Schema", String.Empty);

            // read the right table name and schema
            XmlNode xnRight = xn.SelectSingleNode("RightTable");
            if (xnRight == null)
                throw new SQLEngineException("Xml Parser: Expected <RightTable>");
            string right = XmlHelper.Attribute(xnRight, "Name", String.Empty);
            string rightschema = XmlHelper.Attribute(xnRight, "Schema", String.Empty);

            // make sure our tag is a database
            SQLDatabase db = Tag as SQLDatabase;
            // SQLDatabase.ReadXML sets Tag and has already loaded all schemas, which is what makes
            // the lookups below possible.
            if (db == null)
                throw new SQLEngineException("Xml Parser: Expected Tag value to be an SQLDatabase");

            // find the left and right tables
            try
            {
                // Tables are looked up by schema name, then table name, as written by WriteXML;
                // views are not searched.
                m_LeftTable = db.Schemas[leftschema].Tables[left];
                m_RightTable = db.Schemas[rightschema].Tables[right];
            }
            catch (Exception ex)
            {
                // Any exception from either lookup is rethrown as SQLEngineException carrying only
                // the inner message text.
                throw new SQLEngineException("Xml Parser: Cannot find left or right table in this database; " + ex.Message);
            }

            // Fields were set directly above, bypassing the setters, so the relation is added to
            // the tables' lists here with the same self relation rule as the constructor.
            if (m_LeftTable != null)
                m_LeftTable.Relations.Add(this);
            if (m_LeftTable != m_RightTable && m_RightTable != null)
                m_RightTable.Relations.Add(this);
        }

        public void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("Relation");
            xw.WriteAttributeString("Name", m_Name);
            // Boolean.ToString writes True or False.
            xw.WriteAttributeString("AllLeft", m_AllLeft.ToString());
            xw.WriteAttributeString("AllRight", m_AllRight.ToString());

            xw.WriteElementString("Expression", m_Expression);

            // write the left table and right table
            xw.WriteStartElement("LeftTable");
            // Both tables must be set and belong to a schema here, since their schema names are
            // written.
            xw.WriteAttributeString("Schema", m_LeftTable.Schema.Name);
            xw.WriteAttributeString("Name", m_LeftTable.Name);
            // DisplayName is written for the left table only, and ReadXML never reads it.
            xw.WriteElementString("DisplayName", m_LeftTable.ToString());
            xw.WriteEndElement();
            xw.WriteStartElement("RightTable");
            xw.WriteAttributeString("Schema", m_RightTable.Schema.Name);
            xw.WriteAttributeString("Name", m_RightTable.Name);
            xw.WriteEndElement();
            xw.WriteEndElement();
        }
    }
}
