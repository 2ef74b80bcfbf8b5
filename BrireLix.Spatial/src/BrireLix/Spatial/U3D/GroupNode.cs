/*
 * Holds a group node block: the node's name and its parents, each a name paired with a
 * PerspectiveTransform. ReadData replaces the parent dictionary from the stream, which stores a
 * count followed by name and transform pairs. WriteData emits the same layout in the dictionary's
 * enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BrireLix.Spatial;

namespace BrireLix.Spatial.U3D
{
    public class GroupNode : DataBlock
    {
        #region Fields

        private string groupName = "";
        /// <summary>
        /// Keyed with StringKeyComparer, so which names count as duplicates depends on that
        /// comparer.
        /// </summary>
        private Dictionary < string, PerspectiveTransform > parentNodes = new Dictionary<string, PerspectiveTransform>(new StringKeyComparer());

        #endregion

        #region Constructors

        public GroupNode()
        {
            this.BlockType = DataBlockType.GroupNode;
        }
        #endregion

        #region Properties

        public string GroupNodeName
        {
            get { return groupName; }
            set { groupName = value; }
        }
        public Dictionary<string, PerspectiveTransform> ParentNodes
        {
            get { return parentNodes; }
        }

        #endregion

        #region Methods

        public override void ReadData(BitStreamRead bsr)
        {
            uint cnt;
            bsr.ReadString(out groupName);
            bsr.ReadU32(out cnt);
            // Cleared first so that reading into a reused instance does not merge in old parents.
            parentNodes.Clear();
            int i;
            for (i = 0; i < cnt; ++i)
            {
                string f;
                bsr.ReadString(out f);
                PerspectiveTransform md;
                bsr.ReadTransform(out md);
                // Dictionary.Add throws when a parent name repeats, unlike ModelNode, which keeps
                // the first entry.
                parentNodes.Add(f, md);
            }

        }
        public override void WriteData(BitStreamWrite bsw)
        {
            bsw.WriteString(groupName);
            bsw.WriteU32((uint)parentNodes.Count);
            foreach (KeyValuePair<string, PerspectiveTransform> md in parentNodes)
            {
                bsw.WriteString(md.Key);

                bsw.WriteTransform(md.Value);
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(base.ToString());
            sb.Append(", Group: ");
            sb.Append(groupName);
            sb.Append("\r\n");
            foreach (KeyValuePair<string, PerspectiveTransform> md in parentNodes)
            {
                sb.Append("        Name: " + md.Key);
                sb.Append("        TX:   " + md.Value.ToString());
            }
            sb.Append("\r\n");
            // Removes NUL characters, such as any the names carry, from the finished text.
            return sb.Replace("\0", "").ToString();
        }
        #endregion
    }
}
