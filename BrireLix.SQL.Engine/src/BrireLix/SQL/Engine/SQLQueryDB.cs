/*
 * Declares the shared vocabulary of the SQL engine: the codes that parse nodes carry for
 * aggregates, operators and sort direction, and the contracts for dialects, named objects, XML
 * persistence and source loading.
 */
using System;
using System.Xml;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// None, the zero value, is what UnaryExpr tests to know no aggregate keyword was read;
    /// Statement never produces Where.
    /// </summary>
    public enum AggregateTypeCode
    {
        None = 0
        , Where
        , Avg
        , AvgDistinct
        , Count
        , CountDistinct
        , Max
        , Min
        , Sum
        , SumDistinct
    }
}

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// Named objects report a rename by raising NameChanged with the new name.
    /// </summary>
    public interface INamed
    {
        String Name { get; }

        event NameChangedDelegate NameChanged;
    }

    /// <summary>
    /// A <see name="ISQLDialect"/> defines how data is formatted for use in an outbound SQL query.
    /// </summary>
    public interface ISQLDialect
    {
        string FormatForSQL(object value);

        char WildcardChar();

        String StartNameQuote();

        String EndNameQuote();

        bool IsNameQuoteUsedInAs();

        bool SupportsCase();

        bool SupportsAsForTables();

        bool SupportsAsForColumns();

        bool HasSchemas();
    }

    public interface ISQLSourceLoader
    {
        SQLSource Load(String connectionString, String description, String restrictionValue);
    }

    /// <summary>
    /// ReadXML takes a node and WriteXML a writer, the same shapes the XmlHelper readers and
    /// writers work on.
    /// </summary>
    public interface IXmlAccessible
    {
        void ReadXML(System.Xml.XmlNode xn);
        void WriteXML(System.Xml.XmlWriter xw);
    }

    /// <summary>
    /// Carries the sender and the name it now has.
    /// </summary>
    public delegate void NameChangedDelegate(Object sender, String newName);

    /// <summary>
    /// The possible operators that can appear in a parse node.
    /// </summary>
    public enum OperatorCode
    {
        /// <summary>
        /// The + sign for adding two numbers togther.
        /// </summary>
        Add = 0

        /// <summary>
        /// The - sign for subtracting two numbers.
        /// </summary>
        , Subtract = 1

        /// <summary>
        /// The / sign for dividing two numbers.
        /// </summary>
        , Divide = 2

        /// <summary>
        /// The * sign for multiplying two numbers.
        /// </summary>
        , Multiply = 3

        , Power = 4

        /// <summary>
        /// The == sign for comparing of two values.
        /// </summary>
        , Equals = 5

        /// <summary>
        /// The &lt; sign for a less than comparison.
        /// </summary>
        , LessThan = 6

        /// <summary>
        /// The &lt;= sign for a less than or equals comparison.
        /// </summary>
        , LessThanOrEquals = 7

        /// <summary>
        /// The > sign for a greater than comparison.
        /// </summary>
        , GreaterThan = 8

        /// <summary>
        /// The >= sign for a greater than or equals comparison.
        /// </summary>
        , GreaterThanOrEquals = 9

        , NotEquals = 10

        , EqualsAny
        , LessThanAny
        , LessThanOrEqualsAny
        , GreaterThanAny
        , GreaterThanOrEqualsAny
        , NotEqualsAny
        , EqualsAll
        , LessThanAll
        , LessThanOrEqualsAll
        , GreaterThanAll
        , GreaterThanOrEqualsAll
        , NotEqualsAll
        , Concatenate
        , Negate
        , Like
        , Between
        , In
        , NotLike
        , NotBetween
        , NotIn
        , Exists
        , NotExists
        , And
        , Or
        , Not
        , Unknown
    }

    /// <summary>
    /// Sort direction of an OrderItem; Statement only produces Ascending or Descending, and None is
    /// the zero default.
    /// </summary>
    public enum OrderTypeCode
    {
        None
        , Ascending
        , Descending
    }
}
