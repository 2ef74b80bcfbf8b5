/*
 * Wraps one expression in an aggregate such as AVG, COUNT, MAX, MIN or SUM and prints it back as
 * SQL. The distinct forms print with an underscore suffix, for example COUNT_DISTINCT(x), not the
 * COUNT(DISTINCT x) syntax. The wrapped node is the only argument, at index 0. The aggregate kind
 * can be changed after construction through AggregateType.
 */
namespace BrireLix.SQL.Engine
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public class AggregateNode : ParseNode
    {
        private AggregateTypeCode aggregateType;
        private ParseNode node;

        public AggregateNode(AggregateTypeCode agg, ParseNode node)
        {
            this.aggregateType = agg;
            this.node = node;
        }

        public AggregateTypeCode AggregateType
        {
            get
            {
                return this.aggregateType;
            }
            set
            {
                this.aggregateType = value;
            }
        }

        public ParseNode Node
        {
            get
            {
                return this.node;
            }
        }

        /// <summary>
        /// Returns null, so this node does not compute its aggregate itself.
        /// </summary>
        public override object Evaluate()
        {
            return null;
        }

        public override IEnumerable<ParseNode> Arguments
        {
            get 
            {
                yield return this.node;
            }
        }

        public override int ArgumentCount
        {
            get
            {
                return 1;
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // The switch writes only the opening keyword and parenthesis. The wrapped node's text
            // and the closing parenthesis follow, so Sum over a value 5 prints SUM(5).
            switch (this.aggregateType)
            {
                case AggregateTypeCode.Avg:
                    builder.Append("AVG(");
                    break;

                case AggregateTypeCode.AvgDistinct:
                    builder.Append("AVG_DISTINCT(");
                    break;

                case AggregateTypeCode.Count:
                    builder.Append("COUNT(");
                    break;

                case AggregateTypeCode.CountDistinct:
                    builder.Append("COUNT_DISTINCT(");
                    break;

                case AggregateTypeCode.Max:
                    builder.Append("MAX(");
                    break;

                case AggregateTypeCode.Min:
                    builder.Append("MIN(");
                    break;

                case AggregateTypeCode.Sum:
                    builder.Append("SUM(");
                    break;

                case AggregateTypeCode.SumDistinct:
                    builder.Append("SUM_DISTINCT(");
                    break;
            }

            builder.Append(this.node.ToString());
            builder.Append(')');
            return builder.ToString();
        }

        public override ParseNode this[int index]
        {
            get
            {
                // Any index other than 0 gives null.
                return ((index == 0) ? this.node : null);
            }
        }

        public override ParseNode.ParseNodeID ID
        {
            get
            {
                return ParseNodeID.Aggregate;
            }
        }

        public override void Read(BinaryReader br)
        {
            // As with the ternary node, Read starts after the node ID that Write emits first. It
            // then reads the aggregate code and the wrapped node in the order Write wrote them.
            this.aggregateType = (AggregateTypeCode)br.ReadInt32();
            this.node = ParseNode.FromBinary(br);
        }

        public override void Write(BinaryWriter bw)
        {
            bw.Write((int)this.ID);
            // The aggregate code is stored as a 32-bit integer, so renumbering AggregateTypeCode
            // changes the meaning of saved data.
            bw.Write((int)this.aggregateType);
            this.node.Write(bw);
        }
    }
}
