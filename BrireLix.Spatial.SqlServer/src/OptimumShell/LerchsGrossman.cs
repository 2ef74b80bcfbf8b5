/*
 * Searches for a set of blocks of greatest total value, in which a block is taken only when all
 * its predecessors are, using the Lerchs-Grossman tree method. Blocks form a forest under an
 * artificial root, each edge carries a branch value and a direction, and a block is strong when it
 * lies on a strong branch. Initialize builds the starting forest. Step finds a strong block with a
 * weak predecessor, joins their two trees and cuts strong edges back to the root. Process repeats
 * Step until no such pair remains, then copies IsStrong into Flagged.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BrireLix.Spatial.SqlServer.OptimumShell
{
    public class LerchsGrossman
    {
        /// <summary>
        /// A node in both the precedence graph (Predecessors) and the working tree (Parent,
        /// Children); Tag carries an object owned by the caller.
        /// </summary>
        public class Block
        {
            private bool _flagged=false;


            public bool Flagged
            {
                get { return _flagged; }
                set { _flagged = value; }
            }
            private double _val=0;
            public double Value
            {
                get { return _val; }
                set { _val = value; }
            }

            private List<Block> _preds = new List<Block>();
            public List<Block> Predecessors { get { return _preds; } }

            /// <summary>
            /// Duplicates are ignored, so each arc is stored once; AddChild does no such check.
            /// </summary>
            public void AddPredecessor(Block block)
            {
                if (!_preds.Contains(block))
                    _preds.Add(block);
            }

            public void RemovePredecessor(Block block)
            {
               _preds.Remove(block);
            }

            public void AddChild(Block block)
            {
                _succs.Add(block);
            }

            public void RemoveChild(Block block)
            {
                _succs.Remove(block);
            }
            
            private object _tag=null;
            public object Tag
            {
                get { return _tag;} 
                set { _tag=value;}
            }

            public override string ToString()
            {
                return "Value: " + _val.ToString() + ", F: " + _flagged.ToString()+", Pred: " + this.Predecessors.Count.ToString() + (Tag == null ? "[]" : "[" + Tag.ToString() + "]");
            }
            private Block _parent=null;

            public Block Parent
            {
                get { return _parent; }
                set { _parent = value; }
            }

            private List<Block> _succs = new List<Block>();

            public List<Block> Children
            {
                get { return _succs; }
            }

            /// <summary>
            /// Value carried by the edge from Parent; Initialize sets it to Value, and Step adjusts
            /// it as subtrees move.
            /// </summary>
            double _branchValue=0;

            public double BranchValue
            {
                get { return _branchValue; }
                set { _branchValue = value; }
            }

            /// <summary>
            /// Reverse sets this for each node on a re-rooted path from the old direction of the
            /// node below it.
            /// </summary>
            private bool _isEdgeFromParentPositive = false;

            public bool IsEdgeFromParentPositive
            {
                get { return _isEdgeFromParentPositive; }
                set { _isEdgeFromParentPositive = value; }
            }

            /// <summary>
            /// Holds the previous direction so that Reverse can still read it after overwriting
            /// IsEdgeFromParentPositive.
            /// </summary>
            private bool _isLastEdgeFromParentPositive = false;

            public bool IsLastEdgeFromParentPositive
            {
                get { return _isLastEdgeFromParentPositive; }
                set { _isLastEdgeFromParentPositive = value; }
            }


            /// <summary>
            /// A positive edge is strong when its branch value is above zero, and a negative edge
            /// when its branch value is zero or below; so a negative edge with value 0 counts as
            /// strong.
            /// </summary>
            public bool IsEdgeFromParentStrong()
            {
                if (IsEdgeFromParentPositive)
                    return BranchValue > 0;
                else
                    return BranchValue <= 0;
               
            }

            private bool _isStrong = false;

            public bool IsStrong
            {
                get { return _isStrong; }
                set { _isStrong = value; }
            }

            /// <summary>
            /// Recursive walk up the parents; a node with no parent has depth 0, and a direct child
            /// of the root has depth 1.
            /// </summary>
            public int Depth()
            {
                if (_parent == null)
                    return 0;
                else
                    return 1 + _parent.Depth();
            }
        }

        private IList<Block> _blocks=new List<Block>();
        /// <summary>
        /// Artificial root; Initialize clears its IsStrong flag and _cycle marks any parentless
        /// node weak, so a child of the root is strong only through its own edge.
        /// </summary>
        private Block _root=new Block { Value = -1 };

        private int _pass=0;
        /// <summary>
        /// Number of entries in _sortedBlocks scanned by the last Step before a pair was found.
        /// </summary>
        private int _progress=0;
        /// <summary>
        /// The root followed by Blocks in their given order; Step scans from the front, so this
        /// order decides which pair is merged first.
        /// </summary>
        private List<Block> _sortedBlocks=new List<Block>();

        public LerchsGrossman()
        {
        }
       

        /// <summary>
        /// A replaced list takes effect only at the next Initialize, which Process calls.
        /// </summary>
        public IList<Block> Blocks
        {
            get { return _blocks; }
            set { _blocks = value; }
        }

        public Block Root
        {
            get { return _root; }
        }
        public int FlaggedCount
        {
            get
            {
                int fcount = 0;
                foreach (Block blk in _blocks)
                    if (blk.Flagged)
                        fcount++;
                return fcount;
            }
        }

        public int StrongCount
        {
            get
            {
                int fcount = 0;
                foreach (Block blk in _blocks)
                    if (blk.IsStrong)
                        fcount++;
                return fcount;
            }
        }
        
        public int Pass
        {
            get { return _pass; }
        }

        public int Progress
        {
            get { return _progress; }

        }


        /// <summary>
        /// Raised once by Initialize and then after every 1000th pass during Process.
        /// </summary>
        public          event EventHandler ProgressEvent = null;
        private bool _cancel=false;

        public void Cancel ()
        {
            _cancel = true;
        }
        /// <summary>
        /// Checked at the start of each Step; nothing here clears the flag, so a cancelled instance
        /// keeps throwing.
        /// </summary>
        private void _checkCancel ()
        {
            if (_cancel)
                throw new Exception("Lerchs Grossman Canceled");
        }

        /// <summary>
        /// Re-roots a path at blk: walking up from blk through Parent, each link is inverted and
        /// each node's edge direction is the negated old direction of the node below it. Each
        /// node's branch value becomes branchValue minus the old branch value of the node below it.
        /// The walk stops at a parentless node, so the top of the path must be detached first.
        /// Example: with branchValue 10, blk old value 4 and its parent's old value 7, the new
        /// values are 10 and 6.
        /// </summary>
        public static void Reverse(Block blk, double branchValue)
        {
            Block lastBlock = null;
            double lastBranchValue = 0;
            blk.IsLastEdgeFromParentPositive = blk.IsEdgeFromParentPositive;
            while (blk != null)
            {
                double nextBranch = blk.BranchValue;
                blk.BranchValue = (branchValue - lastBranchValue);
                lastBranchValue = nextBranch;
                Block nextBlock = blk.Parent;
                if (nextBlock != null)
                {
                    nextBlock.IsLastEdgeFromParentPositive = nextBlock.IsEdgeFromParentPositive;
                    nextBlock.IsEdgeFromParentPositive = !blk.IsLastEdgeFromParentPositive;
                    nextBlock.RemoveChild(blk);
                }
                blk.Parent = lastBlock;
                if (lastBlock != null)
                    lastBlock.AddChild(blk);
                lastBlock = blk;
                blk = nextBlock;
            }
        }

        public void Process()
        {
            Initialize();
            while (Step())
            {
                if (this._pass % 1000==0 && ProgressEvent != null)  ProgressEvent(this, EventArgs.Empty);
                
            }
            FlagStrong();
        }

        public void FlagStrong()
        {
            foreach (Block blk in _blocks)
                blk.Flagged = blk.IsStrong;
        }



        /// <summary>
        /// Performs one merge and returns true, or returns false when every strong block has only
        /// strong predecessors, which ends Process.
        /// </summary>
        public bool Step()
        {
            _checkCancel();
            Block curBlock = null;
            Block preBlock = null;

            Block prePart = null;
            Block curPart = null;

            _progress=0;

            foreach (Block blkNext in _sortedBlocks)
            {
                _progress++;
                bool found = false;
                if (blkNext.IsStrong)
                {
                    foreach (Block preNext in blkNext.Predecessors)
                    {
                        if (!preNext.IsStrong)
                        {
                            curBlock = blkNext;
                            preBlock = preNext;

                            found = true;
                            break;
                        }
                    }
                }
                if (found)
                    break;
            }

            if (curBlock == null)
                return false;

            // Climbs from each block to the top of its tree, the node whose parent is the root.
            curPart = curBlock;
            while (curPart.Parent != _root)
                curPart = curPart.Parent;
            prePart = preBlock;
            while (prePart.Parent != _root)
                prePart = prePart.Parent;

           

            // Detaching curPart first gives Reverse a parentless node to stop at.
            _root.RemoveChild(curPart);
            curPart.Parent = null;
           
            double b1 = curPart.BranchValue;
            // After Reverse, curBlock heads its old tree and carries that tree's whole branch
            // value b1.
            Reverse(curBlock, b1);

            curBlock.Parent = preBlock;
            curBlock.IsEdgeFromParentPositive = false;
            preBlock.AddChild(curBlock);

            prePart.Parent = _root;
            if (!_root.Children.Contains(prePart))
                _root.AddChild(prePart);

            // preBlock and each of its ancestors, the root included, now also carry curBlock's
            // tree.
            for (Block b3 = preBlock; b3 != null; b3 = b3.Parent)
                b3.BranchValue += b1;

            // Walks from the old top curPart up to the root. b2 is the value already cut off below
            // and is subtracted from each node on the way. Each non-root edge that is now strong
            // is cut and hung on the root, adding its branch value to b2.
            double b2 = 0;
            Block v;
            for (Block v2 = curPart; v2 != _root; v2 = v)
            {
                v = v2.Parent;
                double tb = b2;
                v2.BranchValue = v2.BranchValue - b2;
                if (v != _root)
                {
                    if (v2.IsEdgeFromParentStrong())

                    {
                        tb = b2 + v2.BranchValue;
                        v2.Parent = _root;
                        _root.AddChild(v2);
                        v.RemoveChild(v2);
                    }
                }

                b2 = tb;
                // Strength is recomputed for v2's subtree after each adjustment or cut.
                _cycle(v2);
            }

            // preBlock's subtree now contains the merged tree, so it is refreshed last.
            _cycle(preBlock);

            _pass++;
            return true;



        }


        /// <summary>
        /// Iterative depth-first pass: a node is strong if its parent is strong or its own edge is
        /// strong, and a parentless node is weak. Children are pushed after their parent is
        /// updated, so they see its new flag.
        /// </summary>
        void _cycle(Block blk)
        {
            Block next;
            Stack<Block> bstack = new Stack<Block>();
            bstack.Push(blk);
            while (bstack.Count > 0)
            {
                next = bstack.Pop();
                Block parent = next.Parent;
                if (parent != null)
                {
                    next.IsStrong = parent.IsStrong || next.IsEdgeFromParentStrong();
                }
                else
                {
                    next.IsStrong = false;
                }

                int count = next.Children.Count;
                List<Block> blocks = next.Children;
                for (int i = 0; i < count; i++)
                {
                    bstack.Push(blocks[i]);
                }
            }
          

        }

        /// <summary>
        /// Makes every block a child of the root with a positive edge whose branch value is Value,
        /// so exactly the blocks with positive Value start strong. The root's Predecessors and
        /// Children both receive all blocks; each block's own Predecessors are kept as the caller
        /// set them.
        /// </summary>
        public void Initialize()
        {
            if (ProgressEvent != null)  ProgressEvent(this, EventArgs.Empty);
            _root.Predecessors.Clear();
            _root.Children.Clear();
            _root.IsStrong = false;
            _root.Predecessors.AddRange(_blocks);
            _root.Children.AddRange(_blocks);
            _sortedBlocks.Clear();
            _sortedBlocks.Add(_root);
            _sortedBlocks.AddRange(_blocks);
            foreach (Block b in _blocks)
            {
                b.Children.Clear();
                b.Parent = _root;
                b.BranchValue = b.Value;
                b.IsEdgeFromParentPositive = true;
                b.IsStrong = b.IsEdgeFromParentStrong();
            }
        }
       

        /// <summary>
        /// Sum of Value over flagged blocks; after Process it equals StrongValue.
        /// </summary>
        public double Value
        {
            get
            {
                double flVal = 0;
                foreach (Block b in _blocks)
                    
                    if (b.Flagged)
                        flVal += b.Value;
                return flVal;

            }
        }

        public double StrongValue
        {
            get
            {
                double flVal = 0;

                foreach (Block b in _blocks)
                    
                    if (b.IsStrong)
                        flVal += b.Value;
                return flVal;

            }
        }

        public override string ToString()
        {
            StringBuilder str =new StringBuilder( "Block Count: ");
            str.Append( _blocks.Count);
            str.Append("\r\n");
            str.Append("Flagged: ");
            str.Append(FlaggedCount.ToString());
            str.Append("\r\n");
            str.Append("Value: ");
            str.Append(Value.ToString());
            str.Append("\r\n");
            return str.ToString();
        }
    }
}
