using System.Reflection.Emit;

#pragma warning disable CS8625

namespace BrireLix.SQL.Engine
{

/// <summary>
/// Specifies the type of an operator.
/// </summary>
public enum OperatorCode
{

    /// <summary>
    /// Indicates an add operation (operand1 + operand2)
    /// </summary>
    Add,

    /// <summary>
    /// Indicates a subtraction operation (operand1 - operand2)
    /// </summary>
    Subtract,

    /// <summary>
    /// Indicates a division operation (operand1 / operand2)
    /// </summary>
    Divide,

    /// <summary>
    /// Indicates a multiply operation (operand1 * operand2)
    /// </summary>
    Multiply,

    /// <summary>
    /// Indicates a power operation (operand1 to the operand2 power)
    /// </summary>
    Power,

    /// <summary>
    /// Indicates an equals operator (e.g. (height = 5))
    /// </summary>
    Equals,

    /// <summary>
    /// Indicates a less than operator (e.g. (height &lt; 5))
    /// </summary>
    LessThan,

    /// <summary>
    /// Indicates a less than or equals operator (e.g. (height &lt;= 5))
    /// </summary>
    LessThanOrEquals,

    /// <summary>
    /// Indicates a greater than operator (e.g. (height &gt; 5))
    /// </summary>
    GreaterThan,

    /// <summary>
    /// Indicates a greater than or equals operator (e.g. (height &gt;= 5))
    /// </summary>
    GreaterThanOrEquals,

    /// <summary>
    /// Indicates a not equals operator( e.g. (height &lt;&gt; 5) )
    /// </summary>
    NotEquals,

    /// <summary>
    /// Indicates an "any" modifier for an equals.
    /// </summary>
    EqualsAny,

    /// <summary>
    /// Indicates an "any" modifier for a less than.
    /// </summary>
    LessThanAny,

    /// <summary>
    /// Indicates an "any" modifier for a less than or equals.
    /// </summary>
    LessThanOrEqualsAny,

    /// <summary>
    /// Indicates an "any" modifier for a greater than.
    /// </summary>
    GreaterThanAny,

    /// <summary>
    /// Indicates an "any" modifier for a greater than or equals.
    /// </summary>
    GreaterThanOrEqualsAny,

    /// <summary>
    /// Indicates an "any" modifier for a not equals.
    /// </summary>
    NotEqualsAny,

    /// <summary>
    /// Indicates an "all" modifier for an equals.
    /// </summary>
    EqualsAll,

    /// <summary>
    /// Indicates an "all" modifier for a less than.
    /// </summary>
    LessThanAll,

    /// <summary>
    /// Indicates an "all" modifier for a less than or equals.
    /// </summary>
    LessThanOrEqualsAll,

    /// <summary>
    /// Indicates an "all" modifier for a greater than.
    /// </summary>
    GreaterThanAll,

    /// <summary>
    /// Indicates an "all" modifier for a greater than or equals.
    /// </summary>
    GreaterThanOrEqualsAll,

    /// <summary>
    /// Indicates an "all" modifier for a not equals.
    /// </summary>
    NotEqualsAll,

    /// <summary>
    /// Indicates a string concatenated (+) operator
    /// </summary>
    Concatenate,

    /// <summary>
    /// Indicates an unary negation (-) operator
    /// </summary>
    Negate,

    /// <summary>
    /// Indicates the SQL "Like" operator
    /// </summary>
    Like,

    /// <summary>
    /// Indicates the SQL "Between...And" operator
    /// </summary>
    Between,

    /// <summary>
    /// Indicates the SQL "In" operator
    /// </summary>
    In,

    /// <summary>
    /// Indicates the SQL "Not Like" operator
    /// </summary>
    NotLike,

    /// <summary>
    /// Indicates the SQL "Not Between...And" operator
    /// </summary>
    NotBetween,

    /// <summary>
    /// Indicates the SQL "Not In" operator
    /// </summary>
    NotIn,

    /// <summary>
    /// Indicates the SQL "Exists" operator
    /// </summary>
    Exists,

    /// <summary>
    /// Indicates the SQL "Not Exists" operator
    /// </summary>
    NotExists,


    /// <summary>
    /// Indicates the SQL "And" operator
    /// </summary>
    And,

    /// <summary>
    /// Indicates the SQL "Or" operator
    /// </summary>
    Or,

    /// <summary>
    /// Indicates the SQL "Not" operator
    /// </summary>
    Not,

    /// <summary>
    /// Used when no type has been specified
    /// </summary>
    Unknown,
    Paren
}
}
