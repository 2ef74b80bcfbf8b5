/*
 * Turns SQL SELECT text into a ParseNode tree by recursive descent over one SqlTokenizer.
 * ParseStatement builds a fresh tokenizer from Text, gives it the current Dialect, and calls the
 * grammar methods, which all share that tokenizer's position. Each method either returns null when
 * its construct is not found, or consumes what it matched and returns a node. Once a construct has
 * begun, a missing part goes to ParseError, which throws StatementParseException with the text and
 * the tokenizer offset. Operator precedence comes from the call chain Or, ExprOr, Expr,
 * CompareExpr, SQLExpr, Product, Exponentiation, UnaryExpr, where each level calls the next
 * tighter one.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.SQL.Engine
{
    public sealed class Statement
    {
        /// <summary>
        /// Changing Text does not reparse, so ParseNode keeps describing the earlier text until
        /// ParseStatement runs again.
        /// </summary>
        private string sSQL = "";
        /// <summary>
        /// Null before any parse, and also after a parse that threw, because ParseStatement clears
        /// it before parsing.
        /// </summary>
        private ParseNode mRootNode = null;
        /// <summary>
        /// Replaced on every ParseStatement call; ParseError reads its position, so errors can only
        /// be raised while a parse is under way.
        /// </summary>
        private SqlTokenizer mParseHelper = null;
        /// <summary>
        /// Default dialect, looked up in Dialects.List when the object is built; the same key names
        /// the SqlQueryExecutor entry in ValueQueries.List. Set Dialect before ParseStatement,
        /// because the tokenizer and column alias normalization pick it up during the parse.
        /// </summary>
        private ISQLDialect mDialect = Dialects.List[Strings.Get(1497948164)];

        public Statement(string text)
        {
            this.sSQL = text;
        }

        public string Text
        {
            get {return this.sSQL;}
            set {this.sSQL = value;}
        }

        public ParseNode ParseNode
        {
            get {return this.mRootNode;}
        }

        /// <summary>
        /// Installs a tree built elsewhere in the assembly without touching Text, so afterwards the
        /// two need not match.
        /// </summary>
        internal void SetParseTree(ParseNode value)
        {
            this.mRootNode = value;
        }

        public ISQLDialect Dialect
        {
            get {return this.mDialect;}
            set {this.mDialect = value;}
        }

        /// <summary>
        /// Never returns normally; every failure path in the grammar ends here, so code after a
        /// ParseError call runs only when its check passed.
        /// </summary>
        private void ParseError(string msg)
        {
            throw new StatementParseException(msg, this.sSQL, this.mParseHelper.GetPosition());
        }

        /// <summary>
        /// Parses the whole of Text or throws; text left over after a complete query is rejected
        /// rather than ignored, so the tree always covers the full statement.
        /// </summary>
        public void ParseStatement()
        {
            this.mParseHelper = new SqlTokenizer(sSQL);
            this.mParseHelper.SetDialect(this.mDialect);
            // Cleared first so that if ParseRoot throws, ParseNode is left null instead of still
            // holding the tree of an earlier text.
            this.mRootNode = null;
            this.mRootNode = ParseRoot();
            // A null root means the text did not start with a query at all.
            if (this.mRootNode == null)
                ParseError(Strings.Get(1497951544));
            this.mParseHelper.SkipWhitespace();
            if (! this.mParseHelper.IsAtEnd())
                ParseError(Strings.Get(1497951516));
        }

        private ParseNode ParseRoot()
        {
            return Query();
        }

        /// <summary>
        /// Parses one query term and, if a set-operation keyword follows, parses the rest
        /// recursively as the right operand, so chains nest to the right: A op1 B op2 C becomes
        /// SetOperationNode(op1, A, SetOperationNode(op2, B, C)).
        /// </summary>
        private ParseNode Query()
        {
            ParseNode leftnode = null;
            leftnode = QueryTerm() as ParseNode;
            if (leftnode == null)
                return leftnode;

            SetOperationNode.SetOperationKind unionOp;
            if (this.mParseHelper.MatchKeyword(Strings.Get(1497951563)))
            {
                // This second keyword is the same one CompareExpr reads as the All quantifier;
                // after the first set keyword it turns Union into UnionAll.
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497951583)))
                    unionOp = SetOperationNode.SetOperationKind.UnionAll;
                else
                    unionOp = SetOperationNode.SetOperationKind.Union;
            }
            else if (this.mParseHelper.MatchKeyword(Strings.Get(1497951653)))
                unionOp = SetOperationNode.SetOperationKind.Except;
            else if (this.mParseHelper.MatchKeyword(Strings.Get(1497951657)))
                unionOp = SetOperationNode.SetOperationKind.Except;
            else
                return leftnode;

            ParseNode rightnode = Query();
            if (rightnode == null)
                ParseError(Strings.Get(1497951674));
            return new SetOperationNode(unionOp, leftnode, rightnode);
        }

        /// <summary>
        /// A query may be wrapped in the grouping opener and closer; the inner query is returned as
        /// is, so the grouping adds no node and only decides where a set-operation chain ends.
        /// </summary>
        private ParseNode QueryTerm()
        {
            if (this.mParseHelper.MatchText(Strings.Get(1497948516)))
            {
                ParseNode node = Query();
                if (node == null)
                    ParseError(Strings.Get(1497951641));
                if (! this.mParseHelper.MatchText(Strings.Get(1497948524)))
                    ParseError(Strings.Get(1497951694));
                return node;
            }
            return SelectQuery();
        }

        /// <summary>
        /// Returns null, not an error, when the leading select keyword is absent; QueryTerm and
        /// JoinClauseItem rely on this to try other readings.
        /// </summary>
        private ParseNode SelectQuery()
        {
            if (!this.mParseHelper.MatchKeyword(Strings.Get(1497951707)))
                return null;
            SelectNode selectNode = new SelectNode();

            selectNode.Distinct = false;
            // Of the two quantifier keywords, the first keeps Distinct false and the second sets
            // it; with neither, Distinct stays false.
            if (!this.mParseHelper.MatchKeyword(Strings.Get(1497952812)))
            {
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497952818)))
                    selectNode.Distinct = true;
            }

            do
            {
                ParseNode node = SQLExpr();
                string colAlias = null;
                // After the alias keyword an alias is required, read as a quoted string or,
                // failing that, an identifier; without the keyword the same two reads are tried,
                // and a missing alias is allowed.
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497952773)))
                {
                    if (! this.mParseHelper.TryReadString(ref colAlias))
                        colAlias = this.mParseHelper.ReadIdentifier();
                    if (colAlias == null || colAlias == String.Empty)
                    {
                        ParseError(Strings.Get(1497952778));
                    }
                }
                else if (! this.mParseHelper.TryReadString(ref colAlias))
                    colAlias = this.mParseHelper.ReadIdentifier();
                // Column aliases go through ObjectNames.Normalize with the current dialect; table
                // aliases in JoinClauseItem are stored as read.
                string alias = ObjectNames.Normalize(colAlias, this.mDialect);
                selectNode.Columns.Add(new SelectColumn(node, alias));
            } while ( this.mParseHelper.MatchText(Strings.Get(1497952852)) );

            // Without the source keyword the select ends after its column list; every later clause
            // is only looked for once sources have been read.
            if (!this.mParseHelper.MatchKeyword(Strings.Get(1497952860)))
                return selectNode;
            ParseNode tables = JoinClause();
            if (tables == null)
                ParseError(Strings.Get(1497952931));
            selectNode.Tables = tables;

            // The filter clause is parsed at the Or level, so it takes a full boolean condition.
            if (this.mParseHelper.MatchKeyword(Strings.Get(1497952896)))
            {
                ParseNode whereClause = Or();
                if (whereClause == null)
                    ParseError(Strings.Get(1497952916));
                selectNode.WhereClause = whereClause;
            }
            // Grouping needs its keyword followed by the same second keyword that ordering uses;
            // the having clause is only looked for after a grouping list.
            if (this.mParseHelper.MatchKeyword(Strings.Get(1497953008)))
            {
                if (! this.mParseHelper.MatchKeyword(Strings.Get(1497952964)))
                    ParseError(Strings.Get(1497952973));

                do
                {
                    ParseNode groupExpr = SQLExpr();
                    if (groupExpr == null)
                        ParseError(Strings.Get(1497953061));
                    selectNode.GroupBy.Add(groupExpr);
                }
                while (this.mParseHelper.MatchText(Strings.Get(1497952852)));

                if (this.mParseHelper.MatchKeyword(Strings.Get(1497953045)))
                {
                    ParseNode havingClause = Or();
                    if (havingClause == null)
                        ParseError(Strings.Get(1497953126));
                    selectNode.Having = havingClause;
                }
            }
            if (this.mParseHelper.MatchKeyword(Strings.Get(1497953096)))
            {
                if (! this.mParseHelper.MatchKeyword(Strings.Get(1497952964)))
                    ParseError(Strings.Get(1497953116));
                do
                {
                    ParseNode orderExpr = SQLExpr();
                    if (orderExpr == null)
                        ParseError(Strings.Get(1497953204));
                    // Items default to Ascending; the first direction keyword keeps that and the
                    // second switches to Descending, so OrderTypeCode.None never comes from this
                    // parser.
                    OrderTypeCode orderType = OrderTypeCode.Ascending;
                    if (! this.mParseHelper.MatchKeyword(Strings.Get(1497953252)))
                    {
                        if (this.mParseHelper.MatchKeyword(Strings.Get(1497953258)))
                            orderType = OrderTypeCode.Descending;
                    }

                    selectNode.OrderBy.Add(new OrderItem(orderType, orderExpr));
                }
                while (this.mParseHelper.MatchText(Strings.Get(1497952852)));
            }

            return selectNode;
        }

        /// <summary>
        /// Reads a table item, then loops over join operators, wrapping the accumulated JoinNode
        /// each time. The right operand is itself read by JoinClause, which stops at a condition
        /// keyword, so A then B with x then C with y comes out left-deep as Join(Join(A, B, x), C,
        /// y), while separator-joined items, which have no conditions, nest to the right: A, B, C
        /// gives Cross(A, Cross(B, C)).
        /// </summary>
        private ParseNode JoinClause()
        {
            JoinNode.JoinKind joinType;

            ParseNode node = JoinClauseItem() as ParseNode;
            if (node == null)
                return null;

            JoinNode leftNode = null;
            for (;;)
            {
                joinType = JoinNode.JoinKind.InnerJoin;
                // True means the join keyword must still follow the kind keyword just read; the
                // separator and the bare join keyword set it false, since nothing more is needed
                // after them.
                bool expectNatural = true;
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497953265)))
                    joinType = JoinNode.JoinKind.Natural;
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497953221)))
                    joinType = JoinNode.JoinKind.Cross;
                else if (this.mParseHelper.MatchText(Strings.Get(1497952852)))
                    {joinType = JoinNode.JoinKind.Cross; expectNatural = false;}
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497953225)))
                {
                    // The optional keyword after the full, left and right kinds is consumed and
                    // its result ignored, so both spellings give the same kind.
                    this.mParseHelper.MatchKeyword(Strings.Get(1497953244));
                    joinType = JoinNode.JoinKind.FullJoin;
                }
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497952288)))
                {
                    this.mParseHelper.MatchKeyword(Strings.Get(1497953244));
                    joinType = JoinNode.JoinKind.LeftJoin;
                }
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497952308)))
                {
                    this.mParseHelper.MatchKeyword(Strings.Get(1497953244));
                    joinType = JoinNode.JoinKind.RightJoin;
                }
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497952315)))
                    expectNatural = false;
                else
                {
                    if (leftNode != null)
                        return leftNode;
                    return node;
                };

                // A kind keyword that is not followed by the join keyword is an error.
                if (expectNatural && ! this.mParseHelper.MatchKeyword(Strings.Get(1497952315)))
                    ParseError(Strings.Get(1497952270));

                ParseNode rightParseNode = JoinClause();
                if (rightParseNode == null)
                    ParseError(Strings.Get(1497952280));

                ParseNode joinCondition = null;
                // Every kind but Cross must have a condition, Natural included; a condition after
                // a cross join is accepted and stored.
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497952326)))
                {
                    joinCondition = Or();
                    if (joinCondition == null)
                        ParseError(Strings.Get(1497952335));
                }
                else
                {
                    if (joinType != JoinNode.JoinKind.Cross)
                        ParseError(Strings.Get(1497952446));
                };
                // The first join wraps the starting item; later ones wrap the previous JoinNode,
                // which makes the chain left-deep.
                if (leftNode == null)
                    leftNode = new JoinNode(joinType, node, rightParseNode, joinCondition);
                else
                    leftNode = new JoinNode(joinType, leftNode, rightParseNode, joinCondition);
            }
        }

        /// <summary>
        /// Reads one join operand, a grouped subquery or nested join or else a plain table
        /// reference, then an optional alias by the same rules as column aliases. Returns null only
        /// when no table reference starts here.
        /// </summary>
        private ParseNode JoinClauseItem()
        {
            ParseNode node = null;
            String alias;

            if (this.mParseHelper.MatchText(Strings.Get(1497948516)))
            {
                // Inside the grouping a query is tried first and a nested join list second, since
                // both begin after the same opener.
                node = Query();
                if (node == null)
                    node = JoinClause();
                if (node == null)
                    ParseError(Strings.Get(1497952402));
                if (! this.mParseHelper.MatchText(Strings.Get(1497948524)))
                    ParseError(Strings.Get(1497952462));
            }
            else
            {
                TableReference tableRef = this.mParseHelper.ReadTableReference();
                if (tableRef == null)
                    return null;
                node = new TableSourceNode(tableRef);
            }
            alias = null;
            if (this.mParseHelper.MatchKeyword(Strings.Get(1497952773)))
            {
                if (! this.mParseHelper.TryReadString(ref alias))
                    alias = this.mParseHelper.ReadIdentifier();
                if (alias == null || alias == String.Empty)
                {
                    ParseError(Strings.Get(1497952778));
                }
            }
            else if (! this.mParseHelper.TryReadString(ref alias))
                alias = this.mParseHelper.ReadIdentifier();
            // Alias is assigned even when none was read, so unaliased items carry null; unlike
            // column aliases it is not normalized through the dialect.
            node.Alias = alias;
            return node;
        }

        /// <summary>
        /// Or level: a left-associative chain of ExprOr results, so a or b or c builds Or(Or(a, b),
        /// c).
        /// </summary>
        private ParseNode Or()
        {
            ParseNode leftnode = ExprOr();
            if (leftnode != null)
            {
                while (this.mParseHelper.MatchKeyword(Strings.Get(1497949053)))
                {
                    ParseNode rightnode = ExprOr();
                    if (rightnode == null)
                    {
                        ParseError(Strings.Get(1497952477));
                    };
                    leftnode = new BinaryOpNode(OperatorCode.Or, leftnode, rightnode);
                }
            };
            return leftnode;
        }

        /// <summary>
        /// And level, binding tighter than Or: a or b and c parses as Or(a, And(b, c)).
        /// </summary>
        private ParseNode ExprOr()
        {
            ParseNode leftnode = Expr();
            if (leftnode != null)
            {
                while (this.mParseHelper.MatchKeyword(Strings.Get(1497949047)))
                {
                    ParseNode rightnode = Expr();
                    if (rightnode == null)
                    {
                        ParseError(Strings.Get(1497952514));
                    };
                    leftnode = new BinaryOpNode(OperatorCode.And, leftnode, rightnode);
                }
            };
            return leftnode;
        }

        /// <summary>
        /// Takes at most one prefix Not and applies it to a single comparison.
        /// </summary>
        private ParseNode Expr()
        {
            if (this.mParseHelper.MatchKeyword(Strings.Get(1497952577)))
            {
                ParseNode node = CompareExpr();
                if (node == null)
                {
                    ParseError(Strings.Get(1497952599));
                }
                return new UnaryOpNode(OperatorCode.Not, node);
            }
            return CompareExpr();
        }

        /// <summary>
        /// Parses one operand and at most one comparison after it, so comparisons do not chain;
        /// returns the operand unchanged when no operator follows.
        /// </summary>
        private ParseNode CompareExpr()
        {
            ParseNode node = SQLExprOptParens();
            if (node == null)
                return null;
            OperatorCode code = OperatorCode.Unknown;
            if (this.mParseHelper.MatchText(Strings.Get(1497948960)))
            {
                // Each symbol operator may be followed by a quantifier keyword: the first gives
                // the Any variant, the second, the same keyword that marks UnionAll in Query,
                // gives the All variant.
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497952690)))
                    code = OperatorCode.EqualsAny;
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497951583)))
                    code = OperatorCode.EqualsAll;
                else
                    code = OperatorCode.Equals;
            }
            else if (this.mParseHelper.MatchText(Strings.Get(1497949030)))
            {
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497952690)))
                    code = OperatorCode.NotEqualsAny;
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497951583)))
                    code = OperatorCode.NotEqualsAll;
                else
                    code = OperatorCode.NotEquals;
            }
            else if (this.mParseHelper.MatchText(Strings.Get(1497952696)))
            {
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497952690)))
                    code = OperatorCode.NotEqualsAny;
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497951583)))
                    code = OperatorCode.NotEqualsAll;
                else
                    code = OperatorCode.NotEquals;
            }
            else if (this.mParseHelper.MatchKeyword(Strings.Get(1497949001)))
            {
                code = OperatorCode.In;
            }
            else if (this.mParseHelper.MatchText(Strings.Get(1497948929)))
            {
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497952690)))
                    code = OperatorCode.LessThanOrEqualsAny;
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497951583)))
                    code = OperatorCode.LessThanOrEqualsAll;
                else
                    code = OperatorCode.LessThanOrEquals;
            }
            else if (this.mParseHelper.MatchText(Strings.Get(1497948976)))
            {
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497952690)))
                    code = OperatorCode.GreaterThanOrEqualsAny;
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497951583)))
                    code = OperatorCode.GreaterThanOrEqualsAll;
                else
                    code = OperatorCode.GreaterThanOrEquals;
            }
            else if (this.mParseHelper.MatchText(Strings.Get(1497948985)))
            {
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497952690)))
                    code = OperatorCode.LessThanAny;
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497951583)))
                    code = OperatorCode.LessThanAll;
                else
                    code = OperatorCode.LessThan;
            }
            else if (this.mParseHelper.MatchText(Strings.Get(1497948968)))
            {
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497952690)))
                    code = OperatorCode.GreaterThanAny;
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497951583)))
                    code = OperatorCode.GreaterThanAll;
                else
                    code = OperatorCode.GreaterThan;
            }
            else if (this.mParseHelper.MatchKeyword(Strings.Get(1497948994)))
            {
                code = OperatorCode.Like;
            }
            else if (this.mParseHelper.MatchKeyword(Strings.Get(1497952641)))
            {
                code = OperatorCode.Between;
            }
            else if (this.mParseHelper.MatchKeyword(Strings.Get(1497952577)))
            {
                // A Not at this point must be followed by the keyword for NotIn, NotLike or
                // NotBetween; anything else is an error.
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497949001)))
                    code = OperatorCode.NotIn;
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497948994)))
                    code = OperatorCode.NotLike;
                else if (this.mParseHelper.MatchKeyword(Strings.Get(1497952641)))
                    code = OperatorCode.NotBetween;
                else
                    ParseError(Strings.Get(1497952659));
            }
            else
            {
                return node;
            };
            switch (code)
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
                    // Quantified comparisons and the In forms need the grouping opener, then a
                    // subquery or else a value list, then the closer; the subquery is tried first.
                    if (! this.mParseHelper.MatchText(Strings.Get(1497948516)))
                    {
                        ParseError(Strings.Get(1497952704));
                    };
                    ParseNode optionExpr = Query();
                    if (optionExpr == null)
                    {
                        optionExpr = InListExpr();
                        if (optionExpr == null)
                        {
                            ParseError(Strings.Get(1497953834));
                        }
                    };
                    if (! this.mParseHelper.MatchText(Strings.Get(1497948524)))
                    {
                        ParseError(Strings.Get(1497953891));
                    };
                    return new BinaryOpNode(code, node, optionExpr);
                case OperatorCode.Between: 
                case OperatorCode.NotBetween: 
                    // Bounds are read below the And level, and the keyword between them is the
                    // same one ExprOr reads as And; consuming it here is what makes x between 1
                    // and 2 and y parse as And(Between(x, 1, 2), y).
                    ParseNode fromexpr = SQLExprOptParens();
                    if (fromexpr == null)
                    {
                        ParseError(Strings.Get(1497953875));
                    };
                    if ( !this.mParseHelper.MatchKeyword(Strings.Get(1497949047)) )
                    {
                        ParseError(Strings.Get(1497953926));
                    };
                    ParseNode toexpr = SQLExprOptParens();
                    if (toexpr == null)
                    {
                        ParseError(Strings.Get(1497954017));
                    };
                    return new BetweenNode(code, node, fromexpr, toexpr);
                default: 
                    // Plain comparisons and Like take one right operand, which may be a grouped
                    // full condition.
                    ParseNode otherNode = SQLExprOptParens();
                    if (otherNode == null)
                        ParseError("Right operand expected");
                    return new BinaryOpNode(code, node, otherNode);
            }
        }

        /// <summary>
        /// Collects separator-joined SQLExpr items until one is missing; always returns a node,
        /// with an empty Items list when the first item is absent.
        /// </summary>
        private ParseNode InListExpr()
        {
            InListNode lstNode = new InListNode();
            do
            {
                ParseNode anotherNode = SQLExpr();
                if (anotherNode == null)
                    break;
                lstNode.Items.Add(anotherNode);
            }
            while (this.mParseHelper.MatchText(Strings.Get(1497952852)));
            return lstNode;
        }

        /// <summary>
        /// A grouping opener here starts a full Or-level condition, so grouped boolean expressions
        /// can be comparison operands; without it only the arithmetic level is read.
        /// </summary>
        private ParseNode SQLExprOptParens()
        {
            if (this.mParseHelper.MatchText(Strings.Get(1497948516)))
            {
                ParseNode node = Or();
                if ( !this.mParseHelper.MatchText(Strings.Get(1497948524)))
                {
                    ParseError(Strings.Get(1497954084));
                };
                return node;
            }
            return SQLExpr();
        }
        
        /// <summary>
        /// Addition, subtraction and concatenation share one left-associative level: a - b - c
        /// builds Subtract(Subtract(a, b), c).
        /// </summary>
        private ParseNode SQLExpr()
        {
            ParseNode leftnode = Product();
            if (leftnode == null)
                return null;
            for (;;)
            {
                if (this.mParseHelper.MatchText(Strings.Get(1497948872)))
                {
                    ParseNode rightnode = Product();
                    if (rightnode == null)
                    {
                        ParseError(Strings.Get(1497954098));
                    };
                    leftnode = new BinaryOpNode(OperatorCode.Add, leftnode, rightnode);
                }
                else if (this.mParseHelper.MatchText(Strings.Get(1497948958)))
                {
                    ParseNode rightnode = Product();
                    if (rightnode == null)
                    {
                        ParseError(Strings.Get(1497954148));
                    };
                    leftnode = new BinaryOpNode(OperatorCode.Subtract, leftnode, rightnode);
                }
                else if (this.mParseHelper.MatchText(Strings.Get(1497954134)))
                {
                    ParseNode rightnode = Product();
                    if (rightnode == null)
                    {
                        ParseError(Strings.Get(1497954148));
                    };
                    leftnode = new BinaryOpNode(OperatorCode.Concatenate, leftnode, rightnode);
                }
                else
                    break;
            }
            return leftnode;
        }

        /// <summary>
        /// Multiplication and division bind tighter than SQLExpr: a + b * c builds Add(a,
        /// Multiply(b, c)).
        /// </summary>
        private ParseNode Product()
        {
            ParseNode leftnode = Exponentiation();
            if (leftnode == null)
                return null;
            for (;;)
            {
                if (this.mParseHelper.MatchText(Strings.Get(1497948950)))
                {
                    ParseNode rightnode = Exponentiation();
                    if (rightnode == null)
                    {
                        ParseError(Strings.Get(1497954143));
                    };
                    leftnode = new BinaryOpNode(OperatorCode.Multiply, leftnode, rightnode);
                }
                else if (this.mParseHelper.MatchText(Strings.Get(1497948888)))
                {
                    ParseNode rightnode = Exponentiation();
                    if (rightnode == null)
                    {
                        ParseError(Strings.Get(1497954143));
                    };
                    leftnode = new BinaryOpNode(OperatorCode.Divide, leftnode, rightnode);
                }
                else
                    break;
            }
            return leftnode;
        }

        /// <summary>
        /// One prefix minus wraps the following UnaryExpr in Negate and binds tighter than Product:
        /// -a * b is Multiply(Negate(a), b).
        /// </summary>
        private ParseNode Exponentiation()
        {
            if (this.mParseHelper.MatchText(Strings.Get(1497948958)))
            {
                ParseNode node = UnaryExpr();
                if (node == null)
                {
                    ParseError(Strings.Get(1497954181));
                }
                return new UnaryOpNode(OperatorCode.Negate, node);
            }
            return UnaryExpr();
        }

        /// <summary>
        /// Tries, in order, an aggregate keyword, an object name, a grouped expression, a number, a
        /// string literal and a case expression; returns null when none matches, so each caller
        /// decides whether that is an error.
        /// </summary>
        private ParseNode UnaryExpr()
        {
            AggregateTypeCode aggType = AggregateTypeCode.None;

            if (this.mParseHelper.TryReadKeyword(Strings.Get(1497954275)))
            {
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497954281)))
                    aggType = AggregateTypeCode.AvgDistinct;
                else
                    aggType = AggregateTypeCode.Avg;
            }
            else if (this.mParseHelper.TryReadKeyword(Strings.Get(1497954296)))
            {
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497954281)))
                    aggType = AggregateTypeCode.CountDistinct;
                else
                    aggType = AggregateTypeCode.Count;
            }
            else if (this.mParseHelper.TryReadKeyword(Strings.Get(1497954252)))
            {
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497954281)))
                    aggType = AggregateTypeCode.Max;
                else
                    aggType = AggregateTypeCode.Max;
            }
            else if (this.mParseHelper.TryReadKeyword(Strings.Get(1497954258)))
            {
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497954281)))
                    aggType = AggregateTypeCode.Min;
                else
                    aggType = AggregateTypeCode.Min;
            }
            else if (this.mParseHelper.TryReadKeyword(Strings.Get(1497954264)))
            {
                if (this.mParseHelper.MatchKeyword(Strings.Get(1497954281)))
                    aggType = AggregateTypeCode.SumDistinct;
                else
                    aggType = AggregateTypeCode.Sum;
            };
            // An aggregate takes one argument expression and must end with the closer.
            if (aggType != AggregateTypeCode.None)
            {
                ParseNode expr = SQLExpr();
                if (expr == null)
                {
                    ParseError(Strings.Get(1497953326));
                };

                if (!this.mParseHelper.MatchText(Strings.Get(1497948524)))
                {
                    ParseError(Strings.Get(1497953299));
                }

                return new AggregateNode(aggType, expr);
            }

            ObjectName funcName = this.mParseHelper.ReadObjectName();
            if (funcName != null)
            {
                // An object name followed by the opener is a function call; without it the name
                // becomes a ReferenceNode.
                if (this.mParseHelper.MatchText(Strings.Get(1497948516)))
                {
                    List<ParseNode> parameters = new List<ParseNode>();
                    do
                    {
                        ParseNode otherNode = SQLExpr();
                        if (otherNode == null)
                        {
                            // An empty argument list is allowed only when the very first argument
                            // is missing: f() gives zero parameters, while a missing argument
                            // after a separator is an error.
                            if (parameters.Count == 0)
                                break;
                            ParseError(Strings.Get(1497953393));
                        };
                        parameters.Add(otherNode);
                    } while (this.mParseHelper.MatchText(Strings.Get(1497952852)));

                    if ( !this.mParseHelper.MatchText(Strings.Get(1497948524)) )
                    {
                        ParseError(Strings.Get(1497953443));
                    }
                    return new FunctionCallNode(funcName, parameters.ToArray());
                }
                else
                {
                    return new ReferenceNode(funcName);
                }
            }

            // A grouped arithmetic expression returns its inner node with no wrapper.
            if (this.mParseHelper.MatchText(Strings.Get(1497948516)))
            {
                ParseNode otherNode = SQLExpr();
                if (otherNode == null)
                {
                    ParseError(Strings.Get(1497953409));
                }
                if (! this.mParseHelper.MatchText(Strings.Get(1497948524)))
                {
                    ParseError(Strings.Get(1497953514));
                }
                return otherNode;
            }

            double number = 0.0;
            // Numbers are tried before string literals; both become LiteralNode, holding a double
            // or a string.
            if (this.mParseHelper.TryReadDouble(ref number))
                return new LiteralNode(number);

            String str = String.Empty;
            if (this.mParseHelper.TryReadLiteral(ref str))
            {
                return new LiteralNode(str);
            }

            // Case expressions come in two forms. With a case value, each test is an arithmetic
            // value compared against it; without one, signalled by the branch keyword right after
            // the case keyword and stored as a null case value, each test is a full condition.
            if (this.mParseHelper.MatchKeyword(Strings.Get(1497953531)))
            {
                CaseNode caseNode = new CaseNode();

                if (this.mParseHelper.MatchKeyword(Strings.Get(1497953486)))
                {
                    caseNode.SetCaseValue(null);
                }
                else
                {
                    caseNode.SetCaseValue(SQLExpr());
                    if (caseNode.GetCaseValue() == null)
                        ParseError(Strings.Get(1497953493));

                    // In the value form the first branch keyword is consumed here, so the loop
                    // always begins at a test.
                    if (! this.mParseHelper.MatchKeyword(Strings.Get(1497953486)))
                        ParseError(Strings.Get(1497953542));
                }

                for (;;)
                {
                    ParseNode testVal;
                    if (caseNode.GetCaseValue() == null)
                    {
                        testVal = Or();
                        if (testVal == null)
                            ParseError(Strings.Get(1497953649));
                        if (!this.mParseHelper.MatchKeyword(Strings.Get(1497953631)))
                            ParseError(Strings.Get(1497953698));
                    }
                    else
                    {
                        testVal = SQLExpr();
                        if (testVal == null)
                            ParseError(Strings.Get(1497953695));
                        if (!this.mParseHelper.MatchKeyword(Strings.Get(1497953631)))
                            ParseError(Strings.Get(1497953776));
                    }

                    ParseNode thenVal = SQLExpr();
                    if (thenVal == null)
                        ParseError(Strings.Get(1497954853));

                    // Tests and results are appended in step, so index i of one list pairs with
                    // index i of the other.
                    caseNode.GetWhenConditions().Add(testVal);
                    caseNode.GetThenResults().Add(thenVal);
                    // After each result the end keyword closes the expression, a further branch
                    // keyword starts another pass, and the default keyword reads the else result
                    // and leaves the loop.
                    if (! this.mParseHelper.MatchKeyword(Strings.Get(1497954873)))
                    {
                        if (this.mParseHelper.MatchKeyword(Strings.Get(1497953486)) || ! this.mParseHelper.MatchKeyword(Strings.Get(1497954831)))
                            continue;
                        ParseNode elseVal = SQLExpr();
                        if (elseVal == null)
                            ParseError(Strings.Get(1497954834));
                        caseNode.SetElseResult(elseVal);
                        if (! this.mParseHelper.MatchKeyword(Strings.Get(1497954873)))
                            ParseError("End of case expression expected");
                    }
                    break;
                }
                return caseNode;
            };
            return null;
        }
    }
}
