/*
 * Holds an ordered list of expression nodes. Items is the live list that callers fill, Arguments
 * and the indexer read it directly, and ArgumentCount follows its length. Write emits the InList
 * ID, the item count as an Int32 and then each item; Read runs after the ID has been consumed,
 * clears the list and rebuilds each item through ParseNode.FromBinary. Evaluate gives null because
 * the node has no single value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.SqlServer.Server;
using BrireLix.SQL.Engine;

namespace BrireLix.SQL.Engine
{
  /// <summary>
  /// Description of InListNode.
  /// </summary>
  public class InListNode : ParseNode
  {
        /// <summary>
        /// The list is created once and never replaced, so a reference taken from Items stays
        /// valid; Read empties and refills it in place.
        /// </summary>
        List<ParseNode> items = new List<ParseNode>();

        public InListNode()
		{
		}

        public List<ParseNode> Items
		{
            get {return items;}
		}

    public override object Evaluate()
    {
      return null;
    }

        public override IEnumerable<ParseNode> Arguments
        {

            get { return items; }
        }

        public override int ArgumentCount
        {
            get
            {
                return items.Count;
            }

        }
        /// <summary>
        /// Prints the items comma-separated inside brackets, so items 1 and 2 print as "[1, 2]" and
        /// an empty list prints as "[]".
        /// </summary>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            foreach (ParseNode nodes in items)
            {
                if (s.Length > 0)
                    s.Append(", ");
                s.Append(nodes.ToString());
            }
            return "[" + s.ToString() + "]";
        }

        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException from the list, whereas
        /// BinaryOpNode returns null.
        /// </summary>
        public override ParseNode this[int index]
    {
      get
      {
                return items[index];
      }
    }

        public override ParseNodeID ID
        {
            get
            {
                return ParseNodeID.InList;
            }
        }

        public override void Read(System.IO.BinaryReader br)
        {
            int i, count;
            // The count is an Int32, while FromBinary reads function argument counts as Int16.
            count = br.ReadInt32();
            items.Clear();
            for (i = 0; i < count; i++)
            {
                items.Add(ParseNode.FromBinary(br));
            }
        }

        public override void Write(System.IO.BinaryWriter bw)
        {
            bw.Write((int)this.ID);
            bw.Write(items.Count);
            foreach (ParseNode node in items)
            {
                node.Write(bw);
            }
        }




    }
}
