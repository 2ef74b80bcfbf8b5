/*
 * Holds one aggregate call as a kind code plus a single operand node, and exposes that operand as
 * the only argument through Arguments, ArgumentCount and the indexer. ToString rebuilds the SQL
 * text from the kind. Write stores the ID, the kind and then the operand's own serialized form,
 * and Read restores the kind and the operand.
 */
namespace BrireLix.SQL.Engine
{
	using System.IO;
	using System.Text;
	using System.Collections.Generic;

    // represents an aggregate placeholder in a aggregate expression like Count(*) or Max(Salary)
    public partial class AggregateNode : ParseNode
    {
        AggregateTypeCode aggregateKind;
        ParseNode operand;

        public AggregateNode(AggregateTypeCode agg, ParseNode node)
        {
            this.aggregateKind = agg;
            this.operand = node;
        }

        /// <summary>
        /// The setter lets the kind change after construction, for example from Count to
        /// CountDistinct, and ToString and Write then use the new kind.
        /// </summary>
        public AggregateTypeCode AggregateType
        {
            get { return aggregateKind; }
            set { aggregateKind = value; }
        }

        public ParseNode Node
        {
            get { return operand; }
        }

        #region ParseNode Members

        /// <summary>
        /// No aggregate value is computed here; the node always yields null.
        /// </summary>
        public override object Evaluate()
        {
            return null;
        }

        public override System.Collections.Generic.IEnumerable<ParseNode> Arguments
        {
            get { yield return this.operand; }
        }

        public override int ArgumentCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Builds KIND(operand). For example, Max over an operand that renders as Salary gives
        /// MAX(Salary), and CountDistinct gives COUNT(DISTINCT Salary). A kind that is not in the
        /// switch adds no prefix and leaves just "Salary)". The operand must be non-null here.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            switch (this.aggregateKind)
            {
                case AggregateTypeCode.Avg: sb.Append("AVG("); break;
                case AggregateTypeCode.AvgDistinct: sb.Append("AVG(DISTINCT "); break;
                case AggregateTypeCode.Count: sb.Append("COUNT("); break;
                case AggregateTypeCode.CountDistinct: sb.Append("COUNT(DISTINCT "); break;
                case AggregateTypeCode.Max: sb.Append("MAX("); break;
                case AggregateTypeCode.Min: sb.Append("MIN("); break;
                case AggregateTypeCode.Sum: sb.Append("SUM("); break;
                case AggregateTypeCode.SumDistinct: sb.Append("SUM(DISTINCT "); break;
            }

            sb.Append(operand.ToString());
            sb.Append(')');

            return sb.ToString();
        }

        public override ParseNode this[int index]
        {
            get
            {
                // Any index other than 0 returns null instead of throwing.
                if (index == 0)
                    return this.operand;
                return null;
            }
        }

        public override ParseNodeID ID
        {
            get { return ParseNodeID.Aggregate; }
        }

        /// <summary>
        /// Reads only the kind and the operand, so the caller must already have consumed the ID
        /// that Write emits first.
        /// </summary>
        public override void Read(BinaryReader br)
        {
            this.aggregateKind = (AggregateTypeCode)br.ReadInt32();
            this.operand = ParseNode.FromBinary(br);
        }
        public override void Write(BinaryWriter bw)
        {
            bw.Write((int)this.ID);
            bw.Write((int)this.aggregateKind);
            this.operand.Write(bw);
        }
        #endregion
    }
}
