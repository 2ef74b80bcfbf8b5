/*
 * Parses the text of a SQL SELECT query, optionally joined to others by UNION, EXCEPT or MINUS,
 * into a tree of ParseNode objects by recursive descent. ParseStatement creates one SqlScanner
 * over Text and descends through a chain of methods, one per precedence level: set operators,
 * SELECT clauses, FROM joins, OR, AND, NOT, comparisons, additive and concatenation operators,
 * multiplication and division, unary minus, and finally primaries such as aggregates, columns,
 * functions, constants and CASE. Every level shares the single scanner field and returns null when
 * nothing of its kind starts at the current position, letting the caller try another alternative.
 * Malformed input is reported through StatementParseError, which throws StatementParseException
 * carrying the text and the scanner position.
 */
using System;
using System.Collections.Generic;

#pragma warning disable CS8600,CS8601,CS8602,CS8603,CS8604,CS8618

namespace BrireLix.SQL.Engine
{
/// <summary>
/// Represents a SQL SELECT statement.
/// </summary>
public sealed class Statement
{
    /// <summary>
    /// Creates a new statement with the given textual representation.
    /// </summary>
    public Statement( string text )
    { this.text = text; }

    /// <summary>
    /// Gets or sets the textual representation of this statement.
    /// </summary>
    public string Text
    {
        // Setting Text does not re-parse; ParseNode keeps describing the previous text until
        // ParseStatement is called again.
        get { return text; }
        set { text = value; }
    }
    private string text;

    /// <summary>
    /// Gets an abstract syntax tree representing this statement.
    /// </summary>
    public ParseNode ParseNode
    {
        // Stays null until ParseStatement stores a tree or SetParseTree is called.
        get { return abstractSyntaxTree; }
    }

    /// <summary>
    /// Replaces the tree directly without touching Text, so the tree and the text can describe
    /// different statements.
    /// </summary>
    internal void SetParseTree( ParseNode n )
    { abstractSyntaxTree = n; ; }
    private ParseNode abstractSyntaxTree;

    /// <summary>
    /// Gets or sets the SQL dialect used for this statement.
    /// </summary>
    public ISQLDialect Dialect
    {
        get { return dialect; }
        set { dialect = value; }
    }
    /// <summary>
    /// The dialect is handed to the scanner and to alias normalization during parsing, so it must
    /// be set before ParseStatement; changing it later does not alter a tree already built. The
    /// default is the entry stored under "SQLite" in Dialects.List.
    /// </summary>
    private ISQLDialect dialect = Dialects.List["SQLite"];

    #region "Parsing"

    /// <summary>
    /// Created fresh by each ParseStatement call and read by every parse method; each method
    /// consumes tokens from it in turn, and when a match fails the next alternative is tried at the
    /// same place.
    /// </summary>
    private SqlScanner parser;

    /// <summary>
    /// Always throws, so in the parse methods any code after a failed check runs only when that
    /// check passed; no caller needs to return after calling it. The offset is the scanner position
    /// at the moment of failure.
    /// </summary>
    private void StatementParseError( string msg )
    {
        throw new StatementParseException( msg, this.text, parser.Position() );
    }

    /// <summary>
    /// Parses the text into an abstract syntax tree.
    /// </summary>
    public void ParseStatement()
    {
        // create the parser for this text
        parser = new SqlScanner( text );

        // create the parse context
        parser.Dialect( dialect );
        // Cleared first so that if ParseExpression throws, the property is null instead of holding
        // a tree from earlier text. If the trailing-token check below throws, the tree for this
        // text has already been stored.
        abstractSyntaxTree = null;

        // parse an expression from the input
        abstractSyntaxTree = ParseExpression();
        // Reached when the text does not begin with SELECT or "(", for example when it is empty.
        if ( abstractSyntaxTree == null )
            StatementParseError( "Did not find expected expression" );

        // advance past any whitespaces
        parser.SkipWhitespace();

        // if anything follows the expression then its a parse error
        if ( !parser.AtEnd() )
            StatementParseError( "Unexpected tokens at the end of a valid statement" );
    }

    /// <summary>
    /// Entry point for a whole query; also used for subqueries inside IN lists, quantified
    /// comparisons and parenthesized FROM items.
    /// </summary>
    private ParseNode ParseExpression()
    {
        // parse additive
        return ParseAdditive();
    }

    /// <summary>
    /// Set operators are right-recursive: "A UNION B EXCEPT C" becomes UnionNode(Union, A,
    /// UnionNode(Except, B, C)). MINUS produces the same Except code as EXCEPT. Returns null only
    /// when no query operand starts here.
    /// </summary>
    private ParseNode ParseAdditive()
    {
        ParseNode expr = null;

        // parse a parenthesized query or a select statement
        expr = ParseUnaryTerm();

        // success?
        if ( expr == null )
            return expr;

        // check set operator
        UnionNode.SetOperator op;
        // An ALL directly after UNION selects the UnionAll form.
        if ( parser.MatchKeyword( "union" ) )
        {
            // with or without duplicates
            if ( parser.MatchKeyword( "ALL" ) )
                op = UnionNode.SetOperator.UnionAll;
            else
                op = UnionNode.SetOperator.Union;
        }
        else if ( parser.MatchKeyword( "except" ) )
            op = UnionNode.SetOperator.Except;
        else if ( parser.MatchKeyword( "minus" ) )
            op = UnionNode.SetOperator.Except;
        else
            return expr;

        // parse the rest of the additive expression
        ParseNode operand2 = ParseAdditive();
        // Fires when a set operator has nothing after it, such as "SELECT 1 UNION" at the end of
        // the text.
        if ( operand2 == null )
            StatementParseError( "Expected parameter to additive operator" );

        return new UnionNode( op, expr, operand2 );
    }

    /// <summary>
    /// Comparison level. The left operand comes from ParseInExpression; when no comparison keyword
    /// or symbol follows, that operand is returned unchanged, so plain arithmetic passes straight
    /// through to the boolean levels above.
    /// </summary>
    private ParseNode ParsePrequal()
    {
        ParseNode expr = ParseInExpression();

        if ( expr == null )
            return null;

        // found one?
        OperatorCode op = OperatorCode.Unknown;
        // Two-character operators "<>", "!=", "<=" and ">=" are tried before the single "<" and
        // ">". Each of =, <>, !=, <, <=, > and >= may be followed by ANY or ALL, which picks the
        // quantified code; "<>" and "!=" map to the same codes.
        if ( parser.MatchText( "=" ) )
        {
            if ( parser.MatchKeyword( "ANY" ) )
                op = OperatorCode.EqualsAny;
            else if ( parser.MatchKeyword( "ALL" ) )
                op = OperatorCode.EqualsAll;
            else
                op = OperatorCode.Equals;
        }
        else if ( parser.MatchText( "<>" ) )
        {
            if ( parser.MatchKeyword( "ANY" ) )
                op = OperatorCode.NotEqualsAny;
            else if ( parser.MatchKeyword( "ALL" ) )
                op = OperatorCode.NotEqualsAll;
            else
                op = OperatorCode.NotEquals;
        }
        else if ( parser.MatchText( "!=" ) )
        {
            if ( parser.MatchKeyword( "ANY" ) )
                op = OperatorCode.NotEqualsAny;
            else if ( parser.MatchKeyword( "ALL" ) )
                op = OperatorCode.NotEqualsAll;
            else
                op = OperatorCode.NotEquals;
        }
        else if ( parser.MatchKeyword( "in" ) )
        {
            op = OperatorCode.In;
        }
        else if ( parser.MatchText( "<=" ) )
        {
            if ( parser.MatchKeyword( "ANY" ) )
                op = OperatorCode.LessThanOrEqualsAny;
            else if ( parser.MatchKeyword( "ALL" ) )
                op = OperatorCode.LessThanOrEqualsAll;
            else
                op = OperatorCode.LessThanOrEquals;
        }
        else if ( parser.MatchText( ">=" ) )
        {
            if ( parser.MatchKeyword( "ANY" ) )
                op = OperatorCode.GreaterThanOrEqualsAny;
            else if ( parser.MatchKeyword( "ALL" ) )
                op = OperatorCode.GreaterThanOrEqualsAll;
            else
                op = OperatorCode.GreaterThanOrEquals;
        }
        else if ( parser.MatchText( "<" ) )
        {
            if ( parser.MatchKeyword( "ANY" ) )
                op = OperatorCode.LessThanAny;
            else if ( parser.MatchKeyword( "ALL" ) )
                op = OperatorCode.LessThanAll;
            else
                op = OperatorCode.LessThan;
        }
        else if ( parser.MatchText( ">" ) )
        {
            if ( parser.MatchKeyword( "ANY" ) )
                op = OperatorCode.GreaterThanAny;
            else if ( parser.MatchKeyword( "ALL" ) )
                op = OperatorCode.GreaterThanAll;
            else
                op = OperatorCode.GreaterThan;
        }
        else if ( parser.MatchKeyword( "like" ) )
        {
            op = OperatorCode.Like;
        }
        else if ( parser.MatchKeyword( "between" ) )
        {
            op = OperatorCode.Between;
        }
        else if ( parser.MatchKeyword( "not" ) )
        {
            // Only NOT IN, NOT LIKE and NOT BETWEEN are handled here; a NOT before a whole
            // condition is handled by ParseBooleanNot.
            if ( parser.MatchKeyword( "in" ) )
                op = OperatorCode.NotIn;
            else if ( parser.MatchKeyword( "like" ) )
                op = OperatorCode.NotLike;
            else if ( parser.MatchKeyword( "between" ) )
                op = OperatorCode.NotBetween;
            else
                StatementParseError( "Expecting IN, LIKE, or BETWEEN after NOT" );
        }
        else
            return expr;

        // Three operand shapes follow: a parenthesized subquery or value list, a BETWEEN range
        // with two bounds, or a single right operand.
        switch ( op )
        {
            case OperatorCode.EqualsAny:
            case OperatorCode.LessThanAny:
            case OperatorCode.LessThanOrEqualsAny:
            case OperatorCode.GreaterThanAny:
            case OperatorCode.GreaterThanOrEqualsAny:
            case OperatorCode.NotEqualsAny:
            case OperatorCode.EqualsAll:
            case OperatorCode.LessThanAll:
            case OperatorCode.LessThanOrEqualsAll:
            case OperatorCode.GreaterThanAll:
            case OperatorCode.GreaterThanOrEqualsAll:
            case OperatorCode.NotEqualsAll:
            case OperatorCode.In:
            case OperatorCode.NotIn:
            case OperatorCode.NotExists:
                // sub-query or list in parentheses
                if ( !parser.MatchText( "(" ) )
                    StatementParseError( "Expecting open parenthesis (" );

                // A subquery is tried first; ParseExpression returns null unless SELECT or "("
                // comes next, and then a value list is read instead. Example: "x IN (1, 2)" gives
                // BinaryOpNode(In, x, InListNode[1, 2]), while "x = ANY (SELECT id FROM t)" gives
                // BinaryOpNode(EqualsAny, x, SelectNode).
                ParseNode inArg2 = ParseExpression();

                if ( inArg2 == null )
                {
                    // ParseInList returns a list object even when it read no items, so "x IN ()"
                    // yields an empty InListNode.
                    inArg2 = ParseInList();
                    if ( inArg2 == null )
                        StatementParseError( "Expression expected after IN operator" );
                }

                if ( !parser.MatchText( ")" ) )
                    StatementParseError( "Expecting open parenthesis )" );

                return new BinaryOpNode( op, expr, inArg2 );

            // The bounds are read at the ParseInExpression level, which does not consume AND, so
            // the AND between them stays available. Example: "x BETWEEN 1 AND 5" gives
            // TernaryOpNode(Between, x, 1, 5).
            case OperatorCode.Between:
            case OperatorCode.NotBetween:

                // get first argument
                ParseNode tmpExpr = ParseInExpression();
                if ( tmpExpr == null )
                    StatementParseError( "Expecting expression after BETWEEN operator" );

                // and
                if ( !parser.MatchKeyword( "and" ) )
                    StatementParseError( "Expecting AND" );

                // second argument
                ParseNode tmpExpr2 = ParseInExpression();
                if ( tmpExpr2 == null )
                    StatementParseError( "Expected second parameter to BETWEEEN operator" );

                return new TernaryOpNode( op, expr, tmpExpr, tmpExpr2 );

            // Plain comparisons and LIKE reach here; the right operand is read at the same level
            // as the left one.
            default:

                // Plain comparisons and LIKE take a single right operand, which must be present.
                ParseNode operand2 = ParseInExpression();
                if ( operand2 == null )
                    StatementParseError( "Expecting expression after comparison operator" );
                return new BinaryOpNode( op, expr, operand2 );
        }
    }

    /// <summary>
    /// Reads comma-separated terms until a term is missing or no comma follows. A trailing comma,
    /// as in "(1, )", ends the list without an error here, leaving the closing-parenthesis check to
    /// the caller.
    /// </summary>
    private ParseNode ParseInList()
    {
        InListNode list = new InListNode();

        while ( true )
        {
            // get the next item
            ParseNode expr = ParseTerm();
            if ( expr == null )
                break;

            // add it to the list
            list.Items.Add( expr );

            // comma separated inList
            if ( !parser.MatchText( "," ) )
                break;
        }

        return list;
    }

    /// <summary>
    /// A query operand is either a parenthesized query, which may itself contain set operators, or
    /// a SELECT statement; anything else yields null.
    /// </summary>
    private ParseNode ParseUnaryTerm()
    {
        // see if its parenthesized
        if ( parser.MatchText( "(" ) )
        {
            // sub expression
            ParseNode expr = ParseAdditive();
            if ( expr == null )
                StatementParseError( "Expected statement after open parenthesis (" );

            // see if its closed
            if ( !parser.MatchText( ")" ) )
                StatementParseError( "Expecting close parenthese )" );
            return expr;
        }

        // select statement
        return ParseSelectStatement();
    }

    /// <summary>
    /// Left-associative loop: "a - b - c" becomes Subtract(Subtract(a, b), c). The "||"
    /// concatenation shares the precedence of + and -.
    /// </summary>
    private ParseNode ParseTerm()
    {
        // try a binary first
        ParseNode term = ParseMulDiv();

        // success
        if ( term != null )
        {
            while ( true )
            {
                if ( parser.MatchText( "+" ) )
                {
                    // parse the rest of the expression
                    ParseNode term2 = ParseMulDiv();
                    if ( term2 == null )
                        StatementParseError( "Expecting operand to the + operator" );

                    // make an expression
                    term = new BinaryOpNode( OperatorCode.Add, term, term2 );
                }
                else if ( parser.MatchText( "-" ) )
                {
                    // parse the rest of the expression
                    ParseNode term2 = ParseMulDiv();
                    if ( term2 == null )
                        StatementParseError( "Expecting operand to the - operator" );

                    // make an expression
                    term = new BinaryOpNode( OperatorCode.Subtract, term, term2 );
                }
                else if ( parser.MatchText( "||" ) )
                {
                    // parse the rest of the expression
                    ParseNode term2 = ParseMulDiv();
                    if ( term2 == null )
                        StatementParseError( "Expecting operand to the - operator" );

                    // make an expression
                    term = new BinaryOpNode( OperatorCode.Concatenate, term, term2 );
                }
                else
                    break;
            }
        }

        return term;
    }

    /// <summary>
    /// Binds tighter than ParseTerm, so "1 + 2 * 3" becomes Add(1, Multiply(2, 3)); repeated
    /// operators also associate to the left.
    /// </summary>
    private ParseNode ParseMulDiv()
    {
        // parse the first term
        ParseNode term = ParseNegativeExprTerm();

        // success
        if ( term != null )
        {
            // look for more
            while ( true )
            {
                if ( parser.MatchText( "*" ) )
                {
                    // parse rest
                    ParseNode term2 = ParseNegativeExprTerm();
                    if ( term2 == null )
                        StatementParseError( "Expecting operand to * operator" );

                    // multiply
                    term = new BinaryOpNode( OperatorCode.Multiply, term, term2 );
                }
                else if ( parser.MatchText( "/" ) )
                {
                    // parse rest
                    ParseNode term2 = ParseNegativeExprTerm();
                    if ( term2 == null )
                        StatementParseError( "Expecting operand to * operator" );

                    // divide
                    term = new BinaryOpNode( OperatorCode.Divide, term, term2 );
                }
                else
                    break; // none found
            }
        }

        return term;
    }

    /// <summary>
    /// A single leading minus wraps only the next primary, so "-a * b" becomes Multiply(Negate(a),
    /// b). The operand after the minus comes from ParseNegValExpr, which does not handle another
    /// minus.
    /// </summary>
    private ParseNode ParseNegativeExprTerm()
    {
        // test for negative operator
        if ( parser.MatchText( "-" ) )
        {
            // parse the SubroutineTerm
            ParseNode term = ParseNegValExpr();
            if ( term == null )
                StatementParseError( "Invalid operand to the negative (-) operator" );

            return new UnaryNode( OperatorCode.Negate, term );
        }

        // parse element
        return ParseNegValExpr();
    }

    /// <summary>
    /// Primary values, tried in this order: aggregate, column or function name, parenthesized term,
    /// number, single-quoted string, CASE. Returns null when none of these starts here, which ends
    /// argument lists and IN lists.
    /// </summary>
    private ParseNode ParseNegValExpr()
    {
        // aggregate type
        AggregateTypeCode code = AggregateTypeCode.None;

        // check for avg
        if ( parser.MatchPrefix( "AVG" ) )
        {
            // DISTINCT selects the distinct codes for AVG, COUNT and SUM; for MAX and MIN both
            // branches produce the same code.
            if ( parser.MatchKeyword( "DISTINCT" ) )
                code = AggregateTypeCode.AvgDistinct;
            else
                code = AggregateTypeCode.Avg;
        }
        else if ( parser.MatchPrefix( "COUNT" ) )
        {
            if ( parser.MatchKeyword( "DISTINCT" ) )
                code = AggregateTypeCode.CountDistinct;
            else
                code = AggregateTypeCode.Count;
        }
        else if ( parser.MatchPrefix( "MAX" ) )
        {
            if ( parser.MatchKeyword( "DISTINCT" ) )
                code = AggregateTypeCode.Max;
            else
                code = AggregateTypeCode.Max;
        }
        else if ( parser.MatchPrefix( "MIN" ) )
        {
            if ( parser.MatchKeyword( "DISTINCT" ) )
                code = AggregateTypeCode.Min;
            else
                code = AggregateTypeCode.Min;
        }
        else if ( parser.MatchPrefix( "SUM" ) )
        {
            if ( parser.MatchKeyword( "DISTINCT" ) )
                code = AggregateTypeCode.SumDistinct;
            else
                code = AggregateTypeCode.Sum;
        }

        // is it an aggregate
        if ( code != AggregateTypeCode.None )
        {
            // The aggregate argument is a single term, so a comparison or a comma-separated list
            // is not accepted inside it.
            ParseNode expr = ParseTerm();
            if ( expr == null )
                StatementParseError( "Expression expected after aggregate statement" );

            if ( !parser.MatchText( ")" ) )
                StatementParseError( "Expecting close parenthesis )" );

            return new AggregateNode( code, expr );
        }

        // is it a column or a function
        QualifiedName column = parser.ReadColumnName();
        if ( column != null )
        {
            if ( parser.MatchText( "(" ) )
            {
                List<ParseNode> inlist = new List<ParseNode>();

                while ( true )
                {
                    // get the next argument
                    ParseNode expr = ParseTerm();

                    // An empty argument list such as "f()" is allowed, but after a comma another
                    // argument is required.
                    if ( expr == null && inlist.Count == 0 )
                        break;

                    if ( expr == null )
                        StatementParseError( "Expression expected after start of IN list" );

                    // add it to the list
                    inlist.Add( expr );

                    if ( !parser.MatchText( "," ) )
                        break;
                }

                if ( !parser.MatchText( ")" ) )
                    StatementParseError( "Expecting close parenthesis )" );

                return new FunctionNode( column, inlist.ToArray() );
            }
            else
            {
                return new ColumnReferenceNode( column );
            }
        }

        // is it a subexpression
        if ( parser.MatchText( "(" ) )
        {
            // parse the expression
            ParseNode expr = ParseTerm();
            if ( expr == null )
                StatementParseError( "Expression expected after start of parens" );

            if ( !parser.MatchText( ")" ) )
                StatementParseError( "Expecting close parenthese )" );

            return expr;
        }

        // is it a double
        double d = 0;
        // Numbers are tried before quoted strings; either becomes a ConstantNode holding the
        // double or the string.
        if ( parser.ReadDouble( ref d ) )
            return new ConstantNode( d );

        string s = String.Empty;
        if ( parser.ReadSingleQuotedString( ref s ) )
            return new ConstantNode( s );

        // is it a case statement
        if ( parser.MatchKeyword( "case" ) )
        {
            CaseNode cn = new CaseNode();
            // With WHEN directly after CASE the subject is null and each WHEN holds a boolean
            // condition ("CASE WHEN a > 1 THEN 'x' END"); otherwise a subject term is read and
            // each WHEN holds a value ("CASE a WHEN 1 THEN 'x' END").
            if ( parser.MatchKeyword( "when" ) )
                cn.Subject2( null );
            else
            {
                // parse the subject expression
                cn.Subject2( ParseTerm() );
                if ( cn.Subject2() == null )
                    StatementParseError( "Expression expected after CASE" );
                if ( !parser.MatchKeyword( "when" ) )
                    StatementParseError( "Expecting WHEN after CASE expression" );
            }

            // when / then pairs
            while ( true )
            {
                ParseNode whenExpr;
                // A null subject selects the condition form, parsed as a full boolean expression;
                // otherwise the WHEN value is a plain term.
                if ( cn.Subject2() == null )
                {
                    whenExpr = ParseBooleanExpression();
                    if ( whenExpr == null )
                        StatementParseError( "Boolean expression expected after WHEN" );
                    if ( !parser.MatchKeyword( "then" ) )
                        StatementParseError( "Expecting THEN after WHEN condition" );
                }
                else
                {
                    whenExpr = ParseTerm();
                    if ( whenExpr == null )
                        StatementParseError( "Expression expected after WHEN" );
                    if ( !parser.MatchKeyword( "then" ) )
                        StatementParseError( "Expecting THEN after WHEN value" );
                }

                ParseNode thenExpr = ParseTerm();
                if ( thenExpr == null )
                    StatementParseError( "Expression expected after THEN" );

                // Conditions and results are appended together, so index i of WhenExpressions2
                // pairs with index i of ThenResults2.
                cn.WhenExpressions2().Add( whenExpr );
                cn.ThenResults2().Add( thenExpr );

                // END right after a THEN result closes the CASE with no ELSE.
                if ( parser.MatchKeyword( "end" ) )
                    break;

                // A following WHEN starts the next pair; when neither WHEN nor ELSE follows, the
                // loop also continues and reads the next condition directly.
                if ( parser.MatchKeyword( "when" ) || !parser.MatchKeyword( "else" ) )
                    continue;

                ParseNode elseExpr = ParseTerm();
                if ( elseExpr == null )
                    StatementParseError( "Expression expected after ELSE" );

                cn.ElseResult2( elseExpr );
                // The result of matching END is not checked, so a CASE ending right after its ELSE
                // result is accepted.
                parser.MatchKeyword( "end" );
                break;
            }

            return cn;
        }

        return null;
    }

    #endregion

    #region "Statement Parsing Methods"

    /// <summary>
    /// Returns null when SELECT does not come next, so ParseUnaryTerm's caller can decide whether
    /// that is an error.
    /// </summary>
    private ParseNode ParseSelectStatement()
    {
        if ( !parser.MatchKeyword( "select" ) )
            return null;

        // create the select node
        SelectNode sel = new SelectNode();
        sel.Distinct = false;

        // An explicit ALL leaves Distinct false and skips the DISTINCT check; without ALL,
        // DISTINCT sets it to true.
        if ( !parser.MatchKeyword( "all" ) )
        {
            // optional distinct or all
            if ( parser.MatchKeyword( "distinct" ) )
                sel.Distinct = true;
        }

        do
        {

            // collect column names
            ParseNode expr = ParseTerm();
            // After AS an alias is required, quoted or bare; without AS one is read if present,
            // else name stays null. Example: "SELECT price * 2 AS total" names the column total.
            string name = null;
            if ( parser.MatchKeyword( "as" ) )
            {
                if ( !parser.ReadQuotedString( ref name ) )
                    name = parser.ReadName();
                if ( ( name == null ) || ( name == string.Empty ) )
                    StatementParseError( "Expected alias (hard-coded name) for expression" );
            }
            else
            {
                if ( !parser.ReadQuotedString( ref name ) )
                    name = parser.ReadName();
            }

            // normalize name
            name = ObjectNames.Normalize( name, dialect );

            // name the column
            sel.Columns.Add( new SelectColumn( expr, name ) );

        } while ( parser.MatchText( "," ) );

        // Table names
        if ( !parser.MatchKeyword( "from" ) )
            return sel;

        // FROM is optional: "SELECT 1 + 1" returns a node with columns only, and WHERE, GROUP BY
        // and ORDER BY are then not looked for.
        ParseNode fromNode = ParseFromList();
        if ( fromNode == null )
            StatementParseError( "List of tables expected after FROM in SELECT statement" );

        sel.Tables = fromNode;

        // where clause?
        if ( parser.MatchKeyword( "where" ) )
        {
            ParseNode whereNode = ParseBooleanExpression();
            if ( whereNode == null )
                StatementParseError( "Boolean expression expected in SELECT WHERE clause" );
            sel.WhereClause = whereNode;
        }

        // group by?
        if ( parser.MatchKeyword( "group" ) )
        {
            // HAVING is recognized only inside the GROUP BY branch, so it is looked for only after
            // a GROUP BY list.
            if ( !parser.MatchKeyword( "by" ) )
                StatementParseError( "Expected 'by' after GROUP in SELECT clause" );

            do
            {
                ParseNode exprNode = ParseTerm();
                if ( exprNode == null )
                    StatementParseError( "Expression expected in GROUP BY column list" );

                sel.GroupBy.Add( exprNode );
            } while ( parser.MatchText( "," ) );

            // having?
            if ( parser.MatchKeyword( "having" ) )
            {
                ParseNode havingNode = ParseBooleanExpression();
                if ( havingNode == null )
                    StatementParseError( "Expression in SELECT HAVING clause expected" );

                sel.Having = havingNode;
            }
        }

        // order-by
        if ( parser.MatchKeyword( "order" ) )
        {
            if ( !parser.MatchKeyword( "by" ) )
                StatementParseError( "Expected 'by' after Order in SELECT clause" );

            do
            {
                ParseNode exprNode = ParseTerm();
                if ( exprNode == null )
                    StatementParseError( "Expression expected in ORDER BY column list" );

                // ascending / descending
                OrderTypeCode orderType = OrderTypeCode.Ascending;
                // Ascending is the default when neither ASC nor DESC follows the expression.
                if ( parser.MatchKeyword( "asc" ) )
                    orderType = OrderTypeCode.Ascending;
                else if ( parser.MatchKeyword( "desc" ) )
                    orderType = OrderTypeCode.Descending;

                sel.OrderBy.Add( new OrderItem( orderType, exprNode ) );

            } while ( parser.MatchText( "," ) );
        }

        return sel;
    }

    /// <summary>
    /// Builds the FROM tree from a first table and any following join clauses; returns null only
    /// when no first table is found.
    /// </summary>
    private ParseNode ParseFromList()
    {
        // start off with our first table
        ParseNode from1 = ParseJoinedTable();
        if ( from1 == null )
            return null;

        // look for joins
        ParseNode bestFrom = null;
        while ( true )
        {
            JoinType type = JoinType.Inner;
            // Explicit INNER, CROSS, LEFT, RIGHT and FULL must be followed by JOIN; a comma or a
            // bare JOIN already stands for the join, and a bare JOIN keeps the default Inner type.
            bool needsJoinKeyword = true;

            // look for join statement
            if ( parser.MatchKeyword( "inner" ) )
            {
                type = JoinType.Inner;
            }
            else if ( parser.MatchKeyword( "cross" ) )
            {
                type = JoinType.Cross;
            }
            else if ( parser.MatchText( "," ) )
            {
                type = JoinType.Cross;
                needsJoinKeyword = false;
            }
            else if ( parser.MatchKeyword( "left" ) )
            {
                parser.MatchKeyword( "outer" );
                type = JoinType.Left;
            }
            else if ( parser.MatchKeyword( "right" ) )
            {
                parser.MatchKeyword( "outer" );
                type = JoinType.Right;
            }
            else if ( parser.MatchKeyword( "full" ) )
            {
                parser.MatchKeyword( "outer" );
                type = JoinType.Full;
            }
            else if ( parser.MatchKeyword( "join" ) )
            {
                // A bare JOIN is an inner join.
                needsJoinKeyword = false;
            }
            else
            {
                // no more joins
                if ( bestFrom != null )
                    return bestFrom;
                return from1;
            }

            // error checking
            if ( needsJoinKeyword && !parser.MatchKeyword( "join" ) )
                StatementParseError( "Expected JOIN keyword in FROM list" );

            // The right side is parsed by a recursive call, which stops at ON or at the end of the
            // list. With joins the tree grows left-deep; with commas the recursion swallows the
            // rest, so "a, b, c" becomes Pair(Cross, a, Pair(Cross, b, c)).
            ParseNode from2 = ParseFromList();
            if ( from2 == null )
                StatementParseError( "Expected table name or sub-select after ',' in FROM list" );

            // join criteria
            ParseNode criteria = null;
            // ON criteria are required for every join type except Cross, which covers both comma
            // lists and CROSS JOIN.
            if ( parser.MatchKeyword( "on" ) )
            {
                criteria = ParseBooleanExpression();
                if ( criteria == null )
                    StatementParseError( "Boolean expression expected after ON in FROM list" );
            }
            else if ( type != JoinType.Cross )
                StatementParseError( "Expected ON criteria for join in FROM list" );

            // Each further join wraps the tree built so far: "a JOIN b ON x JOIN c ON y" becomes
            // Pair(Inner, Pair(Inner, a, b, x), c, y).
            if ( bestFrom == null )
                bestFrom = new ExpressionPairNode( type, from1, from2, criteria );
            else
                bestFrom = new ExpressionPairNode( type, bestFrom, from2, criteria );
        }
    }

    private ParseNode ParseJoinedTable()
    {
        ParseNode from1 = null;

        // parentheses
        if ( parser.MatchText( "(" ) )
        {
            // Inside parentheses a subquery is tried first and then a nested FROM list, such as
            // "(a JOIN b ON x)".
            from1 = ParseExpression();
            if ( from1 == null )
                from1 = ParseFromList();
            if ( from1 == null )
                StatementParseError( "Expression expected after '(' in FROM list" );
            if ( !parser.MatchText( ")" ) )
                StatementParseError( "Expected end parentheses" );
        }
        else
        {
            // simple from
            TableReference tr = parser.ReadTableReference();
            // No table name here ends the FROM list; the null is passed up to ParseFromList.
            if ( tr == null )
                return null;

            from1 = new LeafNode( tr );
        }

        // alias
        string name = null;
        if ( parser.MatchKeyword( "as" ) )
        {
            if ( !parser.ReadQuotedString( ref name ) )
                name = parser.ReadName();
            if ( ( name == null ) || ( name == string.Empty ) )
                StatementParseError( "Expected alias (hard-coded name) for expression" );
        }
        else
        {
            if ( !parser.ReadQuotedString( ref name ) )
                name = parser.ReadName();
        }
        // The alias is stored on whatever node was built, whether table, subquery or nested join,
        // and may be null when none was written.
        from1.Alias = name;

        return from1;  // all done
    }

    /// <summary>
    /// Lowest boolean level; OR chains associate to the left, and null is returned when no
    /// condition starts here.
    /// </summary>
    private ParseNode ParseBooleanExpression()
    {
        // parse
        ParseNode expr = ParseBooleanAnd();

        // success
        if ( expr != null )
        {
            // look for OR
            while ( parser.MatchKeyword( "or" ) )
            {
                // rest
                ParseNode expr2 = ParseBooleanAnd();
                if ( expr2 == null )
                    StatementParseError( "OR operator expects expression after it" );

                // make the node
                expr = new BinaryOpNode( OperatorCode.Or, expr, expr2 );
            }
        }

        return expr;
    }

    /// <summary>
    /// AND binds tighter than OR, so "a OR b AND c" becomes Or(a, And(b, c)).
    /// </summary>
    private ParseNode ParseBooleanAnd()
    {
        // parse boolean not
        ParseNode expr = ParseBooleanNot();

        // success
        if ( expr != null )
        {
            // look for AND
            while ( parser.MatchKeyword( "and" ) )
            {
                // rest
                ParseNode expr2 = ParseBooleanNot();
                if ( expr2 == null )
                    StatementParseError( "AND operator expects expression after it" );

                // make a node
                expr = new BinaryOpNode( OperatorCode.And, expr, expr2 );
            }
        }

        return expr;
    }

    /// <summary>
    /// NOT applies to one comparison only: "NOT a = 1 AND b = 2" becomes And(Not(a = 1), b = 2). A
    /// second NOT directly after the first is not accepted.
    /// </summary>
    private ParseNode ParseBooleanNot()
    {
        // look for Not
        if ( parser.MatchKeyword( "not" ) )
        {
            // negative applies to next element
            ParseNode op = ParsePrequal();
            if ( op == null )
                StatementParseError( "NOT operator expects boolean expression after it" );

            // make subroutine
            return new UnaryNode( OperatorCode.Not, op );
        }
        else
        {
            // regular element
            return ParsePrequal();
        }
    }

    /// <summary>
    /// A parenthesis here opens a full boolean expression, so "(a = 1 OR b = 2) AND c = 3" groups
    /// the OR; otherwise a plain term is read.
    /// </summary>
    private ParseNode ParseInExpression()
    {
        if ( parser.MatchText( "(" ) )
        {
            // multiple disparate expressions in parens
            ParseNode expr = ParseBooleanExpression();

            if ( !parser.MatchText( ")" ) )
                StatementParseError( "Expecting open parenthesis )" );

            return expr;
        }

        return ParseTerm();
    }
    #endregion
}

#region Exceptions
/// <summary>
/// Exception thrown when parsing a statement.
/// </summary>
public class StatementParseException : Exception
{
    /// <summary>
    /// Holds the whole statement text being parsed, not only the failing part.
    /// </summary>
    private string _formulaText;
    /// <summary>
    /// Scanner position taken from the parser when the error was raised.
    /// </summary>
    private int _errOffset;

    /// <summary>
    /// Creates a new statement parse exception.
    /// </summary>
    public StatementParseException( string msg, string text, int offset ) : base( msg )
    {
        _formulaText = text;
        _errOffset = offset;
    }

    /// <summary>
    /// Creates a new statement parse exception.
    /// </summary>
    public StatementParseException( string msg, string text, int offset, Exception inner ) : base( msg, inner )
    {
        _formulaText = text;
        _errOffset = offset;
    }

    /// <summary>
    /// Gets the text of the failed parsed statement.
    /// </summary>
    public string FormulaText
    {
        get { return _formulaText; }
    }

    /// <summary>
    /// Gets the index in the formula text where the parse problem occured.
    /// </summary>
    public int ErrorOffset
    {
        get { return _errOffset; }
    }
}

#endregion
}
