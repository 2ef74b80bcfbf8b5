/*
 * Describes one join between two tables of a query: its condition text, an optional parsed form,
 * and two flags that GenerateFromClause turns into the outer join kind. The constructor and the
 * table setters keep the relation in the Relations lists of the tables it links. The Visited flag
 * is scratch state that GenerateFromClause clears and sets while writing the FROM clause.
 */
namespace BrireLix.SQL.Engine
{
    public class SQLQueryRelation
    {
        /// <summary>
        /// When both flags are set the join is FULL OUTER, one alone makes it LEFT or RIGHT OUTER,
        /// and neither makes an inner JOIN.
        /// </summary>
        private bool allRight = false;
        private bool allLeft = false;
        /// <summary>
        /// Both stay -1 until a caller sets them.
        /// </summary>
        private int leftColumnIdx = -1, rightColumnIdx = -1;
        private SQLQueryTable left, right;
        private ParseNode expressionNode;
        private string expression;
        private object tag;
        private bool visited;

        public SQLQueryRelation(SQLQueryTable left, SQLQueryTable right, string expression)
        {
            this.left = left;
            this.right = right;

            if (left != null)
            {
                left.Relations.Add(this);
            }

            // A relation from a table to itself is added to that table's list only once.
            if (left != right && right != null)
            {
                right.Relations.Add(this);
            }

            this.expression = expression;
        }

        public bool AllLeft
        {
            get 
            {
                return allLeft;
            }
            set 
            {
                allLeft = value;
            }
        }

        public bool AllRight
        {
            get
            {
                return allRight;
            }
            set
            {
                allRight = value;
            }
        }

        public int LeftColumnIndex
        {
            get { return leftColumnIdx; }
            set { leftColumnIdx = value; }
        }

        public int RightColumnIndex
        {
            get { return rightColumnIdx; }
            set { rightColumnIdx = value; }
        }

        public SQLQueryTable LeftTable
        {
            get 
            {
                return left;
            }
            // Moves the relation by removing it from the old table's list and adding it to the new
            // one's; null detaches this side.
            set
            {
                if (left != null)
                {
                    left.Relations.Remove(this);
                }

                left = value;

                if (left != null)
                {
                    left.Relations.Add(this);
                }
            }
        }

        public SQLQueryTable RightTable
        {
            get 
            {
                return right;
            }
            set
            {
                if (right != null)
                {
                    right.Relations.Remove(this);
                }

                right = value;

                if (right != null)
                {
                    right.Relations.Add(this);
                }
            }
        }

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

        /// <summary>
        /// Only meaningful during a GenerateFromClause call, which resets it for every relation it
        /// enumerates before using it.
        /// </summary>
        public bool Visited
        {
            get
            {
                return visited;
            }
            set
            {
                visited = value;
            }
        }
    }
}
