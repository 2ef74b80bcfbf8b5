/*
 * Builds an undirected graph of 3D points and turns it into line strings, mapping points to nodes
 * through a spatial grid of cells. Callers add edges with ConnectPoints or Connect, and marked
 * edges lock their endpoints. PruneDanglingEdges strips dead-end chains, CollapseChains removes
 * unmarked branches hanging off locked nodes, and BuildLineStrings walks the remaining edges into
 * polylines. Each edge is held in the master list and in the edge lists of both its nodes, and the
 * removals here all go through RemoveEdge, which updates all three.
 */
using System.Collections;
using System.Collections.Generic;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.SqlServer.Parameters;

internal sealed partial class EdgeGraph
{
    private List<GraphEdge> _edges;
    private BoundingBox _bounds;
    private NodeGrid _grid;
    private double _tolerance = TheParameters.TOLERANCE3D;

    /// <summary>
    /// Uses the given cell counts and hands the grid the same bounds instance kept in _bounds.
    /// </summary>
    public EdgeGraph(BoundingBox bounds, int cellsX, int cellsY, int cellsZ)
    {
        _bounds = bounds;
        _edges = new List<GraphEdge>();
        _grid = new NodeGrid(cellsX, cellsY, cellsZ);
        _grid.SetBounds(bounds);
    }

    /// <summary>
    /// Sizes the grid from the expected point count: under 200 gives 8×8×8 cells, under 1000 gives
    /// 32³, under 4000 gives 64×64 with Z left at 128, otherwise 128³; for example 2500 points
    /// gives 64×64×128.
    /// </summary>
    public EdgeGraph(BoundingBox bounds, int expectedPoints)
    {
        int cellsX = 128;
        int cellsY = 128;
        int cellsZ = 128;
        if (expectedPoints < 200)
        {
            cellsX = 8;
            cellsY = 8;
            cellsZ = 8;
        }
        else if (expectedPoints < 1000)
        {
            cellsX = 32;
            cellsY = 32;
            cellsZ = 32;
        }
        else if (expectedPoints < 4000)
        {
            cellsX = 64;
            cellsY = 64;
        }

        _bounds = bounds;
        _edges = new List<GraphEdge>();
        _grid = new NodeGrid(cellsX, cellsY, cellsZ);
        // The grid receives a new BoundingBox built from the corners, not the _bounds instance
        // itself.
        _grid.SetBounds(new BoundingBox(bounds.Lower, bounds.Upper));
    }

    public BoundingBox GetBounds()
    {
        return _bounds;
    }

    public NodeGrid GetNodeGrid()
    {
        return _grid;
    }

    public int CountEdges()
    {
        return _edges.Count;
    }

    public GraphEdge this[int index]
    {
        get { return _edges[index]; }
    }

    /// <summary>
    /// Never creates a self-loop or a duplicate: returns null when both nodes are the same,
    /// otherwise reuses an edge joining them in either direction and overwrites its IsMarked, so a
    /// later unmarked call clears an earlier mark.
    /// </summary>
    public GraphEdge Connect(GraphNode first, GraphNode second, bool marked)
    {
        if (first == second)
            return null;

        foreach (GraphEdge edge in first.GetEdges())
        {
            if (edge.NodeB == second && edge.NodeA == first || edge.NodeB == first && edge.NodeA == second)
            {
                edge.IsMarked = marked;
                return edge;
            }
        }

        foreach (GraphEdge edge in second.GetEdges())
        {
            if (edge.NodeB == second && edge.NodeA == first || edge.NodeB == first && edge.NodeA == second)
            {
                edge.IsMarked = marked;
                return edge;
            }
        }

        // The GraphEdge constructor registers the edge on both nodes, so only the master list is
        // updated here.
        GraphEdge created = new GraphEdge(first, second);
        created.IsMarked = marked;
        _edges.Add(created);
        return created;
    }

    /// <summary>
    /// Detaches the edge from both endpoints and from the master list; the nodes stay in the grid
    /// even when left with no edges.
    /// </summary>
    public void RemoveEdge(GraphEdge edge)
    {
        edge.NodeA.GetEdges().Remove(edge);
        edge.NodeB.GetEdges().Remove(edge);
        _edges.Remove(edge);
    }

    public void RemoveNode(GraphNode node)
    {
        // Iterates over a copy because RemoveEdge removes from this node's own edge list.
        foreach (GraphEdge edge in new List<GraphEdge>(node.GetEdges()))
            RemoveEdge(edge);
        _grid.Remove(node);
    }

    public GraphEdge ConnectPoints(SPoint3D first, SPoint3D second, bool marked)
    {
        GraphNode firstNode = _grid.GetOrCreate(first);
        GraphNode secondNode = _grid.GetOrCreate(second);
        // Two points that resolve to the same grid node add nothing and yield null.
        if (firstNode == secondNode)
            return null;

        // Locking only goes one way here: unmarked connections never unlock a node, and
        // CollapseChains treats locked nodes as the ends of what it keeps.
        if (marked)
        {
            firstNode.SetLocked(true);
            secondNode.SetLocked(true);
        }

        return Connect(firstNode, secondNode, marked);
    }

    public IList GetEdges()
    {
        return _edges;
    }

    /// <summary>
    /// Removes edges with a degree-one endpoint until none remain, following each dead-end chain
    /// before rescanning: for a path A-B-C hanging off a triangle at C, A-B goes first, B is then
    /// degree one so B-C goes next, C keeps two edges so the scan restarts and finds nothing. Only
    /// cycles and paths between them survive, marked or not.
    /// </summary>
    public void PruneDanglingEdges()
    {
        GraphEdge edge = null;
        while (true)
        {
            if (edge == null)
            {
                foreach (GraphEdge candidate in _edges)
                {
                    if (candidate.NodeB.GetEdges().Count == 1 || candidate.NodeA.GetEdges().Count == 1)
                    {
                        edge = candidate;
                        break;
                    }
                }
            }

            if (edge == null)
                break;

            RemoveEdge(edge);

            // The removed edge still references its nodes, so their new degree decides whether the
            // chain continues.
            if (edge.NodeA.GetEdges().Count == 1)
                edge = edge.NodeA.GetEdges()[0];
            else if (edge.NodeB.GetEdges().Count == 1)
                edge = edge.NodeB.GetEdges()[0];
            else
                edge = null;
        }
    }

    /// <summary>
    /// For each locked node with exactly two marked edges, deletes every unmarked edge at it: edges
    /// whose other end is also locked go at once, and the rest go together with everything
    /// reachable beyond them up to the next locked node.
    /// </summary>
    public void CollapseChains()
    {
        foreach (GraphNode node in _grid)
        {
            if (!node.IsLocked())
                continue;

            List<GraphEdge> markedEdges = new List<GraphEdge>();
            List<GraphEdge> unmarkedEdges = new List<GraphEdge>();
            foreach (GraphEdge edge in node.GetEdges())
            {
                if (edge.IsMarked)
                    markedEdges.Add(edge);
                else
                    unmarkedEdges.Add(edge);
            }

            if (markedEdges.Count != 2)
                continue;

            Stack<GraphEdge> pending = new Stack<GraphEdge>();
            foreach (GraphEdge edge in unmarkedEdges)
            {
                if (edge.NodeA.IsLocked() && edge.NodeB.IsLocked())
                {
                    RemoveEdge(edge);
                }
                else
                {
                    // The walk continues from each edge's NodeB, so OrientFrom puts the current
                    // node at the near end first.
                    edge.OrientFrom(node);
                    pending.Push(edge);
                }
            }

            while (pending.Count > 0)
            {
                GraphEdge current = pending.Pop();
                foreach (GraphEdge next in current.NodeB.GetEdges())
                {
                    // Stops at locked nodes, so a branch is cut back only as far as the next
                    // locked node.
                    if (next != current && !next.OtherNode(current.NodeB).IsLocked())
                    {
                        next.OrientFrom(current.NodeB);
                        pending.Push(next);
                    }
                }

                // Removed only after the foreach, because RemoveEdge changes current.NodeB's edge
                // list and doing it inside the loop would invalidate that enumeration.
                RemoveEdge(current);
            }
        }
    }

    /// <summary>
    /// Repeatedly takes the first unused edge and grows a line forward from its NodeB only,
    /// appending the far point of an unused incident edge that CompareWith rates equal to the last
    /// edge; growth stops when no such edge exists or the line returns to its first point. Each
    /// edge lands in one line, and IsUsed is not reset here, so a repeat call on the same edges
    /// returns an empty list.
    /// </summary>
    public IList<LineStringZ> BuildLineStrings()
    {
        List<LineStringZ> result = new List<LineStringZ>();
        while (true)
        {
            GraphEdge edge = null;
            foreach (GraphEdge candidate in GetEdges())
            {
                if (!candidate.IsUsed)
                {
                    edge = candidate;
                    break;
                }
            }

            if (edge == null)
                return result;

            edge.IsUsed = true;
            LineStringZ line = new LineStringZ();
            line.Add(edge.NodeA.GetPoint());
            line.Add(edge.NodeB.GetPoint());
            GraphNode node = edge.NodeB;

            do
            {
                bool extended = false;
                foreach (GraphEdge next in node.GetEdges())
                {
                    if (!next.IsUsed && next.CompareWith(edge) == 0)
                    {
                        next.IsUsed = true;
                        line.Add(next.OtherNode(node).GetPoint());
                        extended = true;
                        edge = next;
                        node = next.OtherNode(node);
                        break;
                    }
                }

                if (!extended)
                    break;
            } while (!(line[0] == line[line.NumPoints() - 1]));

            result.Add(line);
        }
    }

    public sealed partial class GraphNode
    {
        private SPoint3D _point;
        private bool _locked;
        /// <summary>
        /// Incident edges; the GraphEdge constructor appends to this list and RemoveEdge removes
        /// from it.
        /// </summary>
        private List<GraphEdge> _edges = new List<GraphEdge>();

        internal GraphNode()
        {
        }

        internal GraphNode(SPoint3D point)
        {
            _point = point;
        }

        public override string ToString()
        {
            return GetPoint().ToString();
        }

        /// <summary>
        /// Hashes by point, so nodes at equal points share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return GetPoint().GetHashCode();
        }
    }

    public sealed partial class GraphEdge
    {
        public GraphNode NodeA;
        public GraphNode NodeB;
        public bool IsUsed;
        public bool IsMarked;

        public GraphEdge(GraphNode nodeA, GraphNode nodeB)
        {
            NodeA = nodeA;
            NodeB = nodeB;
            // Because registration happens here, an edge built outside Connect is attached to its
            // nodes but not to the graph's master list.
            NodeA.GetEdges().Add(this);
            NodeB.GetEdges().Add(this);
        }

        public override string ToString()
        {
            return "(" + NodeA.GetPoint().ToString() + ") - (" + NodeB.GetPoint().ToString() + ") " +
                   IsUsed.ToString() + ", Len: " + Length().ToString();
        }
    }

    public sealed partial class NodeGrid : IEnumerable<GraphNode>
    {
        /// <summary>
        /// Only the array of slots is allocated; each cell list starts out null.
        /// </summary>
        private List<GraphNode>[,,] _cells;
        private List<GraphNode> _nodes = new List<GraphNode>();
        /// <summary>
        /// Starts at ±1000 on every axis.
        /// </summary>
        private BoundingBox _extent = new BoundingBox(new SPoint3D(-1000d, -1000d, -1000d), new SPoint3D(1000d, 1000d, 1000d));
        private double _cellTolerance = TheParameters.TOLERANCE3D * 10000d;

        public NodeGrid(int cellsX, int cellsY, int cellsZ)
        {
            _cells = new List<GraphNode>[cellsX, cellsY, cellsZ];
        }

        /// <summary>
        /// Enumerates the flat node list in insertion order, not the cells.
        /// </summary>
        public IEnumerator<GraphNode> GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }
    }
}
