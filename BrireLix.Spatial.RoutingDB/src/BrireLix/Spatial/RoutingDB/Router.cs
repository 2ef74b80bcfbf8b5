using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BrireLix.Spatial.RoutingDB
{
    using System;
    using System.IO;
    using System.Text;
    using System.Threading.Tasks;
    using BrireLix.Spatial;

    /// <summary>
    /// The main routing class.
    /// </summary>
    public partial class Router
    {
        /// <summary>
        /// Global parameters associated wit the router.
        /// </summary>
        public static readonly Parameters TheParameters = new Parameters { Application = "RoutingDB" };

        int totalLinks;
        List<NodeInfo> nodeList = new List<NodeInfo>();
        List<string> nodeIdList = new List<string>();
        SortedDictionary<string, int> nodeIndexById = new SortedDictionary<string, int>();
        int routingIterations;
        bool mapIdsEnabled;
        string projectionWktText = "PROJCS[\"MTM 3 degree\",GEOGCS[\"GCS_NAD_1983\",DATUM[\"D_North_American_1983\",SPHEROID[\"GRS_1980\",6378137,298.2572221008827]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.017453292519943295]],PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"False_Easting\",304800],PARAMETER[\"False_Northing\",0],PARAMETER[\"Central_Meridian\",-73.5],PARAMETER[\"Scale_Factor\",0.9999],PARAMETER[\"Latitude_Of_Origin\",0],UNIT[\"Meter\",1]]";
        CoordinateTransformation.CoordinateSystemData coordinateSystemInfo = CoordinateTransformation.GetInfo("PROJCS[\"MTM 3 degree\",GEOGCS[\"GCS_NAD_1983\",DATUM[\"D_North_American_1983\",SPHEROID[\"GRS_1980\",6378137,298.2572221008827]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.017453292519943295]],PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"False_Easting\",304800],PARAMETER[\"False_Northing\",0],PARAMETER[\"Central_Meridian\",-73.5],PARAMETER[\"Scale_Factor\",0.9999],PARAMETER[\"Latitude_Of_Origin\",0],UNIT[\"Meter\",1]]");
        string firstVariableLabel = "VisitDurationMS";
        string firstUnitsLabel = string.Empty;
        string secondVariableLabel = "TravelDurationMS";
        string secondUnitsLabel = string.Empty;
        float distanceWeightFactor;
        float additionalDistanceWeightFactor;
        float offNetworkSpeed = 16;
        float nodeMatchTolerance = 0.00001F;
        float[] lookupRadii = new[] { 0.01f, 0.1f, 1.0f, 20.0f, 100.0f, 1000.0f };
        bool cancelRequested;
        int nodeBatchSize = 10000;
        int formatVersion = 16;
        Octree<LinkInfo> linkOctree;
        ProtectionData protectionData = new ProtectionData(false);
        string storedChecksum = string.Empty;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Router()
        {
        }

        /// <summary>
        /// Constructor that pre-allocates memory.
        /// </summary>
        /// <param name="size">Number of node records to allocate.</param>
        public Router(int size)
        {
            nodeList.Capacity = size;
        }

        /// <summary>
        /// The nodes in the database.
        /// </summary>
        public IList<NodeInfo> Nodes
        {
            get { return nodeList; }
        }

        /// <summary>
        /// Get the number of nodes.
        /// </summary>
        public int NodeCount
        {
            get
            {
                return nodeList.Count;
            }
        }

        /// <summary>
        /// Get the number of links.
        /// </summary>
        public int LinkCount
        {
            get
            {
                return totalLinks;
            }
        }

        /// <summary>
        /// Number of iterations during the current Dijkstra operation, if running on one thread.  If using threaded
        /// routing, this is undefined.
        /// </summary>
        public int Iterations
        {
            get { return routingIterations; }
        }

        /// <summary>
        /// If true, output identifiers are remapped to a consecutive series.
        /// </summary>
        public bool MapIds
        {
            get
            {
                return mapIdsEnabled;
            }
            set
            {
                mapIdsEnabled = value;
                if (!mapIdsEnabled)
                {
                    nodeIdList.Clear();
                    nodeIndexById.Clear();
                }
            }
        }

        /// <summary>
        /// The Well Known Text of the projectino to apply.
        /// </summary>
        public delegate void ProjectionWKTChangedDelegate(string ProjectionWKT);

        /// <summary>
        /// Event raised when the projection is changed.
        /// </summary>
        public event ProjectionWKTChangedDelegate ProjectionWKTChanged;

        /// <summary>
        /// Information about the coordinate system of the router.
        /// </summary>
        public CoordinateTransformation.CoordinateSystemData CoordinateData
        {
            get
            {
                return coordinateSystemInfo;
            }
        }

        /// <summary>
        /// The Well Known Text of the router projection.
        /// </summary>
        public string ProjectionWKT
        {
            get
            {
                return projectionWktText;
            }
            set
            {
                if (projectionWktText != value)
                {
                    projectionWktText = value;
                    coordinateSystemInfo = CoordinateTransformation.GetInfo(projectionWktText);

                    if (ProjectionWKTChanged != null)
                        ProjectionWKTChanged(projectionWktText);
                }
            }
        }

        /// <summary>
        /// The name of the primary weight.
        /// </summary>
        public string FirstVariableName
        {
            get { return firstVariableLabel; }
            set { firstVariableLabel = value; }
        }

        /// <summary>
        /// The units of the primary weight.
        /// </summary>
        public string FirstVariableUnits
        {
            get { return firstUnitsLabel; }
            set { firstUnitsLabel = value; }
        }

        /// <summary>
        /// The name of the additional weight.
        /// </summary>
        public string SecondVariableName
        {
            get { return secondVariableLabel; }
            set { secondVariableLabel = value; }
        }

        /// <summary>
        /// The units of the additional weight.
        /// </summary>
        public string SecondVariableUnits
        {
            get { return secondUnitsLabel; }
            set { secondUnitsLabel = value; }
        }

        /// <summary>
        /// Factor converting straight-line distance into the primary weight for the A* heuristic.
        /// </summary>
        public float WeightDistanceFactor
        {
            get { return distanceWeightFactor; }
            set { distanceWeightFactor = value; }
        }

        /// <summary>
        /// Factor converting straight-line distance into the additional weight for the A* heuristic.
        /// </summary>
        public float AdditionalWeightDistanceFactor
        {
            get { return additionalDistanceWeightFactor; }
            set { additionalDistanceWeightFactor = value; }
        }

        /// <summary>
        /// The speed used between a point and its snapped node.
        /// </summary>
        public float OffNetworkSpeedMetresPerSecond
        {
            get { return offNetworkSpeed; }
            set { offNetworkSpeed = value; }
        }

        /// <summary>
        /// Lookup a node Index. Returns -1 if that node does not exist.
        /// </summary>
        /// <param name="id">String index for the node.</param>
        /// <returns>The node index.</returns>
        public int LookupIndex(string id)
        {
            return FindNodeIndex(id);
        }

        /// <summary>
        /// Clean all nodes that have no connectivity.
        /// </summary>
        public void CleanIsolatedNodes()
        {
            for (int i = 0; i < nodeList.Count; i++)
            {
                if ((nodeList[i]?.Links.Count ?? 0) == 0)
                {
                    nodeList[i] = null;
                }
            }
        }

        /// <summary>
        /// Used internally to create node records.
        /// </summary>
        /// <param name="str">The node ID.</param>
        /// <returns>The corresponding node record.</returns>
        NodeInfo GetOrCreateNode(string str)
        {
            NodeInfo rw;
            if (mapIdsEnabled)
            {
                if (nodeIndexById.TryGetValue(str, out int ret))
                {
                    rw = nodeList[ret];
                }
                else
                {
                    ret = nodeList.Count;
                    rw = new NodeInfo();
                    rw.Node = ret;
                    nodeList.Add(rw);
                    nodeIdList.Add(str);
                    nodeIndexById.Add(str, ret);
                }
            }
            else
            {
                if (int.TryParse(str, out int idx))
                {
                    while (idx >= nodeList.Count)
                    {
                        nodeList.Add(null);
                    }

                    rw = nodeList[idx];
                    if (rw == null)
                    {
                        rw = new NodeInfo();
                        rw.Node = idx;
                        nodeList[idx] = rw;
                    }
                }
                else
                {
                    return null;
                }
            }

            return rw;
        }

        int FindNodeIndex(string str)
        {
            if (mapIdsEnabled)
            {
                if (nodeIndexById.TryGetValue(str, out var ret))
                {
                    return ret;
                }
                return -1;
            }

            if (int.TryParse(str, out var idx))
            {
                if (idx < nodeList.Count)
                {
                    return idx;
                }
                return -1;
            }

            return -1;
        }

        /// <summary>
        /// Get the transport node index for the given client side ID node.
        /// </summary>
        /// <param name="index">The transport network idnex.</param>
        /// <returns>The external ID.</returns>
        public string GetNodeId(int index)
        {
            if (mapIdsEnabled)
            {
                return nodeIdList[index];
            }
            return index.ToString();
        }

        static float ManhattanDistance(float x, float y, float x2, float y2)
        {
            return Math.Abs(x2 - x) + Math.Abs(y2 - y);
        }

        /// <summary>
        /// Make sure the vertices start and end at the given nodes.
        /// </summary>
        float[] AddEndpointVertices(float[] vertices, NodeInfo startNode, NodeInfo endNode)
        {
            if (vertices == null)
                return null;

            if (vertices.Length == 0)
                return new float[] { startNode.X, startNode.Y, endNode.X, endNode.Y };

            bool addStart = startNode != null && (startNode.X != 0.0F || startNode.Y != 0.0F) &&
                ManhattanDistance(startNode.X, startNode.Y, vertices[0], vertices[1]) > nodeMatchTolerance;
            bool addEnd = endNode != null && (endNode.X != 0.0F || endNode.Y != 0.0F) &&
                ManhattanDistance(endNode.X, endNode.Y, vertices[vertices.Length - 2], vertices[vertices.Length - 1]) > nodeMatchTolerance;

            if (addStart || addEnd)
            {
                List<float> ret = new List<float>();
                if (addStart)
                {
                    ret.Add(startNode.X);
                    ret.Add(startNode.Y);
                }
                ret.AddRange(vertices);
                if (addEnd)
                {
                    ret.Add(endNode.X);
                    ret.Add(endNode.Y);
                }
                return ret.ToArray();
            }

            return vertices;
        }

        /// <summary>
        /// Add a link to the routing database.
        /// </summary>
        /// <param name="id">The identifier of the origin.</param>
        /// <param name="linkId">The identifier of the destination.</param>
        /// <param name="weight">The weight associated with this link.</param>
        /// <param name="additionalWeight">The  secondary weight associated with this link (for example time).</param>
        /// <param name="name">The name of this route feature.</param>
        /// <param name="vertices">The (optional) user specified vertices of this line feature.</param>
        /// <returns>The newly added Link information.</returns>
        public LinkInfo Add(string id, string linkId, float weight, float additionalWeight,
            string name = "", float[] vertices = null)
        {
            if (id == linkId) // don't add self-links
                return null;
            LinkInfo ret;

            NodeInfo nodeStart = GetOrCreateNode(id);
            NodeInfo nodeEnd = GetOrCreateNode(linkId);

            ret = new LinkInfo(nodeEnd.Node, weight, additionalWeight, AddEndpointVertices(vertices, nodeStart, nodeEnd))
            {
                Name = name
            };

            if (linkOctree != null)
                linkOctree.Add(GetLinkBounds(ret).Project3D(), ret);

            int idx = -1;
            var links = nodeStart.Links;
            for (int i = 0; i < links.Count; i++)
            {
                if (links[i].EndNode == nodeEnd.Node)
                {
                    idx = i;
                    break;
                }
            }
            if (idx >= 0)
            {
                links.RemoveAt(idx);
            }
            else
            {
                totalLinks++;
            }

            links.Add(ret);

            return ret;
        }

        void SplitLink(LinkInfo linkInfo, float vertNumber, NodeInfo node2)
        {
            LinkInfo splitLink;
            float totalLength = PolylineLength(linkInfo.Vertices);
            float[] left = SliceVertices(linkInfo.Vertices, 0, (int)System.Math.Floor(vertNumber));
            float[] right = SliceVertices(linkInfo.Vertices, (int)System.Math.Ceiling(vertNumber), linkInfo.Vertices.Length / 2);

            var l3d = linkOctree;
            l3d?.Remove(GetLinkBounds(linkInfo).Project3D(), linkInfo);

            linkInfo.Vertices = AddEndpointVertices(left, null, node2);
            var proportion = PolylineLength(linkInfo.Vertices) / totalLength;
            splitLink = new LinkInfo(linkInfo.EndNode, (1.0F - proportion) * linkInfo.Weight,
                (1.0F - proportion) * linkInfo.AdditionalWeight, AddEndpointVertices(right, node2, nodeList[linkInfo.EndNode]));
            splitLink.Name = linkInfo.Name;

            linkInfo.EndNode = node2.Node;

            l3d?.Add(GetLinkBounds(splitLink).Project3D(), splitLink);

            linkInfo.Weight *= proportion;
            linkInfo.AdditionalWeight *= proportion;

            l3d?.Add(GetLinkBounds(linkInfo).Project3D(), linkInfo);

            var existingLinkInfo =
                node2.Links.FirstOrDefault(
                    lnk => lnk.EndNode == splitLink.EndNode);
            if (existingLinkInfo != null)
            {
                l3d?.Remove(GetLinkBounds(existingLinkInfo).Project3D(), existingLinkInfo);
                node2.Links.Remove(existingLinkInfo);
            }
            node2.Links.Add(splitLink);
            totalLinks++;
        }

        /// <summary>
        /// Add a node at the given position.
        /// </summary>
        /// <param name="id">The node identifier.</param>
        /// <param name="x">Position X.</param>
        /// <param name="y">Position Y.</param>
        public void Add(string id, float x, float y)
        {
            NodeInfo ret = GetOrCreateNode(id);
            ret.X = x;
            ret.Y = y;
        }

        /// <summary>
        /// Remove all nodes from the network.
        /// </summary>
        public void Clear()
        {
            nodeIndexById.Clear();
            nodeIdList.Clear();
            nodeList.Clear();
            totalLinks = 0;
            nodeIndexer = null;
            linkOctree = null;
        }
        /// <summary>
        /// Spatial index for finding node locations.
        /// </summary>
        NodeLocationIndexer nodeIndexer;

        void BuildNodeIndex(BoundingBox2D bounds)
        {
            nodeIndexer = new NodeLocationIndexer((float)bounds.Lower.X, (float)bounds.Lower.Y,
                (float)bounds.Upper.X, (float)bounds.Upper.Y,1024, 1024);

            for (int i = 0; i < nodeList.Count; i++)
            {
                NodeInfo node = nodeList[i];
                if (node != null)
                    nodeIndexer.Add(node);
            }
        }

        /// <summary>
        /// Tolerance when adding nodes.  This allows nodes to be reused when they are within the
        /// specified distance of one another.  This complexity reqires significant processing, so it 
        /// should be set before nodes are added if possible.
        /// </summary>
        public float NodeTolerance
        {
            get
            {
                return nodeMatchTolerance;
            }
            set
            {
                nodeMatchTolerance = value;
            }
        }

        /// <summary>
        /// Add a network node at the given location.
        /// </summary>
        /// <param name="x">X location.</param>
        /// <param name="y">Y location.</param>
        /// <returns>The resulting node information.</returns>
        public NodeInfo Add(float x, float y)
        {
            if (mapIdsEnabled)
                throw new System.InvalidOperationException("Cannot add nodes without using identifiers as long as node id mapping is active.");

            NodeInfo match = nodeIndexer.FindClosestNode(x, y, nodeMatchTolerance);

            if (match != null)
            {
                if (Math.Abs(match.X - x) + Math.Abs(match.Y - y) < nodeMatchTolerance)
                    return match; // use existing node
            }

            match = new NodeInfo();
            match.X = x;
            match.Y = y;
            match.Node = nodeList.Count;
            nodeList.Add(match);

            nodeIndexer.Add(match);

            return match;
        }

        /// <summary>
        /// Rebuild the indices after some manual operations.
        /// </summary>
        public void ReIndexNodes()
        {
            NodeInfo node;
            int i;

            float xLow = System.Single.MaxValue;
            float yLow = System.Single.MaxValue;
            float xHigh = System.Single.MinValue;
            float yHigh = System.Single.MinValue;

            for (i = 0; i < nodeList.Count; i++)
            {
                node = nodeList[i];
                if (node != null)
                {
                    xLow = System.Math.Min(xLow, node.X);
                    xHigh = System.Math.Max(xHigh, node.X);
                    yLow = System.Math.Min(yLow, node.Y);
                    yHigh = System.Math.Max(yHigh, node.Y);
                }
            }

            nodeIndexer = new NodeLocationIndexer(xLow, yLow, xHigh, yHigh, 1024, 1024);

            for (i = 0; i < nodeList.Count; i++)
            {
                node = nodeList[i];
                if (node != null)
                {
                    nodeIndexer.Add(node);
                }
            }
        }

        /// <summary>
        /// Lookup the closest node to the provided XY coordinate.
        /// </summary>
        /// <param name="x">X coordinate to look up (presumably in the meta dataset()s coordinate system).</param>
        /// <param name="y">Y coordinate to look up (presumably in the meta dataset()s coordinate system).</param>
        /// <returns>Node index in the network, or -1.</returns>
        public int Lookup(float x, float y)
        {
            EnsureLicensed();
            // build the index on first use
            if (nodeIndexer == null)
            {
                lock (this)
                {
                    if (nodeIndexer == null)
                    {
                        Logging.Log(string.Empty, "The spatial index was null");
                        ReIndexNodes();
                        Logging.Log(string.Empty, "The spatial index was rebuilt");
                    }
                }
            }
            NodeInfo info = null;

            foreach (float resolution in lookupRadii)
            {
                // increasing the search size for matches
                info = nodeIndexer.FindClosestNode(x, y, resolution);
                if (info != null)
                    break;
            }

            if (info == null)
            {
                string desc = string.Empty;

                Logging.Log(desc, "Lookup for point: " + x + ", " + y + " failed for index size: " + nodeIndexer.Count);
                return -1;
            }
            return info.Node;
        }

        /// <summary>
        /// Looks up the external ID of the node closest to the given XY coords.
        /// </summary>
        /// <param name="x">X coordinate to look up (presumably in the meta dataset()s coordinate system).</param>
        /// <param name="y">Y coordinate to look up (presumably in the meta dataset()s coordinate system).</param>
        /// <returns>External node ID.</returns>
        public string LookupID(float x, float y)
        {
            int nodeIndex = Lookup(x, y);
            if (nodeIndex < 0) return string.Empty;
            return GetNodeId(nodeIndex);
        }

        /// <summary>
        /// Cancel an ongoing series of routes.
        /// </summary>
        public void CancelRouting()
        {
            cancelRequested = true;
        }

        /// <summary>
        /// Run Dijkstra's algorithm between the indicated nodes and return only the total weights.
        /// </summary>
        /// <param name="startId">The external node id to use as the origin.</param>
        /// <param name="endId">The external node id to use as the destination.</param>
        /// <param name="weight">The total primary weights along the combined route, or -1.</param>
        /// <param name="additionalWeight">The total additional weights along the combined route, or -1.</param>
        /// <param name="optimizeAdditionalWeight">If true the auxillary weight (usually TIME) field is used to perform the routing; if false the primary weight is used (usually DISTANCE).</param>
        public void RouteDijkstraTotalWeights(string startId, string endId, ref float weight, ref float additionalWeight, bool optimizeAdditionalWeight)
        {
            var ret = RouteDijkstra(startId, endId, optimizeAdditionalWeight);

            int count = ret?.Count ?? 0;
            if (count > 0)
            {
                count--;
                weight = ret[count].Weight;
                additionalWeight = ret[count].AdditionalWeight;
                return;
            }

            weight = -1.0F;
            additionalWeight = -1.0F;
        }

        /// <summary>
        /// Split a route node into its values.
        /// </summary>
        public static void GetRouteTable(object obj, out string nodeID, out string prevNodeID, out float weight1, out float weight2,
            out float x, out float y, out float prevX, out float prevY)
        {
            RouteNode routeNode = obj as RouteNode;
            nodeID = routeNode.NodeID;
            prevNodeID = routeNode.PrevNodeID;
            weight1 = routeNode.Weight;
            weight2 = routeNode.AdditionalWeight;
            x = routeNode.X;
            y = routeNode.Y;
            prevX = routeNode.PrevX;
            prevY = routeNode.PrevY;
        }

        /// <summary>
        /// Run Dijkstra's algorithm to perform a routing between the nodes closest to the given locations.
        /// </summary>
        /// <param name="X1">The x-value of the starting location.</param>
        /// <param name="Y1">The y-value of the starting location.</param>
        /// <param name="X2">The x-value of the finishing location.</param>
        /// <param name="Y2">The y-value of the finishing location.</param>
        /// <param name="optimizeAdditionalWeight">If true the auxillary weight (usually TIME) field is used to perform the routing; if false the primary weight is used (usually DISTANCE).</param>
        /// <returns>A collection of instructions.</returns>
        public IList<RouteNode> RouteDijkstra(float X1, float Y1, float X2, float Y2, bool optimizeAdditionalWeight)
        {
            var tmpStart = GetNodeIdAndWeights(string.Empty, X1, Y1);
            var tmpEnd = GetNodeIdAndWeights(string.Empty, X2, Y2);

            var ret = RouteDijkstra(tmpStart.id, tmpEnd.id, optimizeAdditionalWeight);

            foreach (var meta in ret)
            {
                meta.Weight += tmpStart.dist;
                meta.AdditionalWeight += tmpStart.time;
            }

            ret.Insert(0, new RouteNode(string.Empty, string.Empty, tmpStart.dist, tmpStart.time, ret[0].X, ret[0].Y, X1, Y1));
            ret.Add(new RouteNode(string.Empty, ret.Last().NodeID, ret.Last().Weight + tmpEnd.dist, ret.Last().AdditionalWeight + tmpEnd.time, ret.Last().X, ret.Last().Y, X2, Y2));
            return ret;
        }

        /// <summary>
        /// Run Dijkstra's algorithm to perform a routing between the indicated nodes.
        /// </summary>
        /// <param name="startId">The external node id to use as the origin.</param>
        /// <param name="endId">The external node id to use as the destination.</param>
        /// <param name="optimizeAdditionalWeight">If true the auxillary weight (usually TIME) field is used to perform the routing; if false the primary weight is used (usually DISTANCE).</param>
        /// <returns>The nodes along the path with the weights accumulated to each of them, or null if no route exists.</returns>
        public IList<RouteNode> RouteDijkstra(string startId, string endId, bool optimizeAdditionalWeight)
        {
            int usedNodeStart = FindNodeIndex(startId);
            int usedNodeEnd = FindNodeIndex(endId);
            if (usedNodeStart < 0)
            {
                throw new RoutingDBException("Cannot find start node");
            }

            if (usedNodeEnd < 0)
            {
                throw new RoutingDBException("Cannot find end node");
            }

            return RouteDijkstraByIndex(usedNodeStart, usedNodeEnd, optimizeAdditionalWeight);
        }

        IList<RouteNode> RouteDijkstraByIndex(int usedNodeStart, int usedNodeEnd, bool optimizeAdditionalWeight)
        {
            EnsureLicensed();
            cancelRequested = false;
            RankedItem nodeWeights;
            RankedItem node2;
            LinkInfo link;
            RecordIndex pq = new RecordIndex(NodeCount);

            nodeWeights = new RankedItem(usedNodeStart, 0, 0, -1, optimizeAdditionalWeight);
            pq.Add(nodeWeights);
            routingIterations = 0;
            while (true)
            {
                //  Descend looking for the best node
                nodeWeights = pq.Pop();
                if (nodeWeights == null)
                    return null;
                if (nodeWeights.NodeID == usedNodeEnd)
                    break; // done!

                if (cancelRequested)
                {
                    throw new System.Exception("Cancel Routing");
                }

                //  All computed
                pq.Remove(nodeWeights);
                nodeWeights.Active = true;

                var links = nodeList[nodeWeights.NodeID]?.Links;
                if (links != null)
                {
                    var count = links.Count;
                    for (int i = 0; i < count; i++)
                    {
                        link = links[i];
                        if (nodeList[link.EndNode] != null)
                        {
                            node2 = pq[link.EndNode];
                            if (node2 == null)
                            {
                                node2 = new RankedItem(link.EndNode, nodeWeights.Weight + link.Weight,
                                    nodeWeights.AdditionalWeight + link.AdditionalWeight, nodeWeights.NodeID, optimizeAdditionalWeight);
                                pq.Add(node2);
                            }
                            else if (!node2.Active) // node could be in the queue but not active!
                            {
                                if (!optimizeAdditionalWeight && node2.Weight > nodeWeights.Weight + link.Weight ||
                                    optimizeAdditionalWeight && node2.AdditionalWeight > nodeWeights.AdditionalWeight + link.AdditionalWeight)
                                {
                                    node2.Weight = nodeWeights.Weight + link.Weight;
                                    node2.AdditionalWeight = nodeWeights.AdditionalWeight + link.AdditionalWeight;
                                    node2.PrevNodeID = nodeWeights.NodeID;
                                    node2.OptimizeAdditionalWeight = optimizeAdditionalWeight;
                                    pq.ReSort(node2);
                                }
                            }
                        }
                    }
                }
                routingIterations++;
            }

            var ret = new List<RouteNode>();
            while (nodeWeights != null)
            {
                string nodeId = string.Empty;
                float x = 0.0F;
                float y = 0.0F;
                float prevX = 0.0F;
                float prevY = 0.0F;
                if (nodeWeights.NodeID >= 0)
                {
                    nodeId = GetNodeId(nodeWeights.NodeID);
                    x = nodeList[nodeWeights.NodeID].X;
                    y = nodeList[nodeWeights.NodeID].Y;
                }

                string prevNodeId = string.Empty;
                if (nodeWeights.PrevNodeID >= 0)
                {
                    prevNodeId = GetNodeId(nodeWeights.PrevNodeID);
                    prevX = nodeList[nodeWeights.PrevNodeID].X;
                    prevY = nodeList[nodeWeights.PrevNodeID].Y;
                }

                if (prevNodeId != string.Empty)
                {
                    ret.Insert(0, new RouteNode(nodeId, prevNodeId, nodeWeights.Weight, nodeWeights.AdditionalWeight, x, y, prevX, prevY));
                }

                nodeWeights = pq[nodeWeights.PrevNodeID];
            }

            return ret;
        }

        /// <summary>
        /// Route the given start/end nodes and perform multiple routes more efficiently than multiple individual routings.
        /// </summary>
        /// <param name="nodes">Pairs of node IDs in an enumerable {S1, E1, S2, E2 .. Sn, En}</param>
        /// <param name="optimizeAdditionalWeight">If true the additional weight will be used.</param>
        /// <param name="maxPar">The maximum partitions/cores to run on.</param>
        /// <returns>Column subsets of the original route table and weights as specified in the ids-pair IEnumerator</returns>
        public System.Collections.Generic.IEnumerable<RouteResult> RouteBetweenPoints(IEnumerable<string> nodes,
            bool optimizeAdditionalWeight, int maxPar = -1)
        {
            EnsureLicensed();
            var nodeIndices = nodes.Select(IndexOfNodeId);
            return RouteFromFirstParallel( nodeIndices, optimizeAdditionalWeight, maxPar);
        }

        /// <summary>
        /// Need to find closest node to a given lat/lon coordinate
        /// </summary>
        /// <param name="projWkt">The coordinate system of the points.  Empty for the route coordinate system.</param>
        /// <param name="pts">The points to find.</param>
        /// <returns></returns>
        public IEnumerable<(string id, float dist, float time)> GetNodeIdsAndWeights(string projWkt,
                IEnumerable<(double x, double y)> pts)
        {
            foreach (var pt in pts)
            {
                var weights = GetNodeIdAndWeights(projWkt, pt.x, pt.y);
                yield return (weights.id, weights.dist, weights.time);
            }
        }

        /// <summary>
        /// Need to find closest node to a given lat/lon coordinate
        /// </summary>
        /// <param name="projWkt">The projection being used for the supplied points, or empty to use the router projection.</param>
        /// <param name="X">The x-value to lookup.</param>
        /// <param name="Y">The y-value to lookup.</param>
        /// <returns></returns>
        public NodeAndWeights GetNodeIdAndWeights(string projWkt, double X, double Y)
        {
            if (string.IsNullOrEmpty(projWkt))
            {
                projWkt = ProjectionWKT;
            }
            Unit u;
            CoordinateTransformation ct = new CoordinateTransformation(projWkt, ProjectionWKT);
            u = Measurement.Time.Lookup(SecondVariableUnits);
            if (u == null) u = Measurement.Time.Units["s"];

            double speed = OffNetworkSpeedMetresPerSecond / Measurement.Time.Units["s"].ConvertTo(1.0, u);

            FindNearestNode(ct, X, Y, out int usedNdx, out double dist);

            return new NodeAndWeights { id = GetNodeId(usedNdx), dist = (float)dist, time = (float)(dist / speed) };
        }

        void FindNearestNode(CoordinateTransformation ct, double X, double Y, out int usedNdx, out double dist)
        {
            SPoint2D pt = new SPoint2D(X, Y);
            ct.Transform2D(pt);

            usedNdx = Lookup((float)pt.X, (float)pt.Y);
            NodeInfo info = Nodes[usedNdx];
            dist = CoordinateData.DistanceEarth(pt, new SPoint2D(info.X, info.Y));
        }


        /// <summary>
        /// Compute a distance/time matrix from a (small to medium) number of points to a (small to medium) number of points.
        /// </summary>
        /// <param name="pts">The points, in the router projection.</param>
        /// <param name="optimizeAdditionalWeight">Optimize the actual weights (if false, optimize the additional weight).</param>
        /// <param name="bidirectional">If true, calculate both forwards and backwards (for one-way systems).</param>
        /// <param name="maxPar">Maximum number of partitions - generally this is the number of threads to run in parallel on.  -1 = use all available.</param>
        /// <param name="startIndex">Start index for the points.  When repeatedly calling this, used to specify the offset into the node list of the first node.</param>
        /// <param name="count">Number of nodes to include.  0 includes all nodes.</param>
        /// <param name="getVertices">Return the vertices for each path.  Watch for memory overload with large networks!</param>
        /// <returns>Column subsets of the original route table and weights as specified in the ids-pair IEnumerator</returns>
        public System.Collections.Generic.IEnumerable<RouteResult> DistanceTimeMatrix(IEnumerable<(float x, float y)> pts,
            bool optimizeAdditionalWeight, bool bidirectional = false, int maxPar = -1, int startIndex = 0, int count = 0, bool getVertices = false)
        {
            var nodeIndexes = pts.Select(ToNodeAndWeights);
            return DistanceTimeMatrix(nodeIndexes.Select(n => n.id), optimizeAdditionalWeight, bidirectional, maxPar, startIndex, count, getVertices);
        }


        /// <summary>
        /// Compute a distance/time matrix from a (small to medium) number of points to a (small to medium) number of points.
        /// </summary>
        /// <param name="nodes">External node references to use.</param>
        /// <param name="optimizeAdditionalWeight">Optimize the actual weights (if false, optimize the additional weight).</param>
        /// <param name="bidirectional">If true, calculate both forwards and backwards (for one-way systems).</param>
        /// <param name="maxPar">Maximum number of partitions - generally this is the number of threads to run in parallel on.  -1 = use all available.</param>
        /// <param name="startIndex">Start index for the points.  When repeatedly calling this, used to specify the offset into the node list of the first node.</param>
        /// <param name="count">Number of nodes to include.  0 includes all nodes.</param>
        /// <param name="getVertices">Return the vertices for each path.  Watch for memory overload with large networks!</param>
        /// <returns>Column subsets of the original route table and weights as specified in the ids-pair IEnumerator</returns>
        public System.Collections.Generic.IEnumerable<RouteResult> DistanceTimeMatrix(IEnumerable<string> nodes,
            bool optimizeAdditionalWeight, bool bidirectional = false, int maxPar = -1, int startIndex = 0, int count = 0, bool getVertices = false)
        {
            EnsureLicensed();
            var nodeIndices = nodes.Select(IndexOfMatrixNode);
            return DistanceTimeMatrixCore(nodeIndices, optimizeAdditionalWeight, bidirectional, maxPar, startIndex, count, getVertices);
        }

        /// <summary>
        /// Compute all paths from given origins to a given destination.
        /// </summary>
        /// <param name="nodesFrom">Origin nodes</param>
        /// <param name="nodesTo">Target nodes.</param>
        /// <param name="optimizeAdditionalWeight">Optimize the actual weights (if false, optimize the additional weight).</param>
        /// <param name="maxPar">Maximum number of partitions - generally this is the number of threads to run in parallel on.  -1 = use all available.</param>
        /// <param name="startIndex">Start index for the points.  When repeatedly calling this, used to specify the offset into the node list of the first node.</param>
        /// <param name="count">Number of nodes to include.  0 includes all nodes.</param>
        /// <param name="getVertices">Return the vertices for each path.  Watch for memory overload with large networks!</param>
        /// <returns>Column subsets of the original route table and weights as specified in the ids-pair IEnumerator</returns>
        public System.Collections.Generic.IEnumerable<RouteResult> DistanceTimeBetweenSets(IEnumerable<string> nodesFrom, IEnumerable<string> nodesTo,
            bool optimizeAdditionalWeight, int maxPar = -1, int startIndex = 0, int count = 0, bool getVertices = false)
        {
            var nodeFrom = nodesFrom.Select(IndexOfSourceNode);
            var nodeTo = nodesTo.Select(IndexOfTargetNode);
            foreach (var result in DistanceTimeBetweenSetsCore(nodeFrom, nodeTo, optimizeAdditionalWeight, maxPar, startIndex, count, getVertices))
            {
                yield return result;
            }
        }

        float[] BuildPathVertices(RecordIndex pq, RankedItem nodeWeights, int startNode)
        {
            var ptList = new System.Collections.Generic.List<float>();

            do
            {
                var path = GetEdgeVertices(nodeWeights.PrevNodeID, nodeWeights.NodeID);
                if (path != null)
                {
                    for (int i = path.Length - 1; i >= 0; i--)
                        ptList.Add(path[i]);
                }

                if (nodeWeights.PrevNodeID == startNode) break;
                nodeWeights = pq[nodeWeights.PrevNodeID];
            } while (nodeWeights != null);

            ptList.Reverse();
            LineString ls = new LineString();
            for (int i = 0; i < ptList.Count; i += 2)
            {
                ls.Add(new SPoint2D(ptList[i], ptList[i + 1]));
            }

            var geom = ls.Thin(0.3);

            ptList.Clear();
            if (geom is IVertexEnumerable2D)
            {
                IVertexEnumerable2D vertices2D = (IVertexEnumerable2D)geom;
                foreach (SPoint2D pt in vertices2D.Vertices2D)
                {
                    ptList.Add((float)pt.X);
                    ptList.Add((float)pt.Y);
                }
            }

            return ptList.ToArray();
        }

        System.Collections.Generic.IList<RouteResult> RouteFromFirstParallel(IEnumerable<int> nodes,
            bool optimizeAdditional, int maxPar)
        {
            cancelRequested = false;
            var nodeIndices = new System.Collections.Generic.List<int>(nodes);
            if (nodeIndices.Count == 0)
            {
                throw new System.Exception("Must supply at least 2 nodes.");
            }
            var results = new RouteResult[nodeIndices.Count - 1];
            ParallelOptions options = new ParallelOptions();
            if (maxPar == 0) maxPar = -1;
            options.MaxDegreeOfParallelism = maxPar;

            Parallel.For(1, nodeIndices.Count, options, (ii) =>
            {
                int usedNode = -1;

                try
                {
                    int from = nodeIndices[ii - 1];
                    usedNode = from;

                    int to = nodeIndices[ii];
                    if (from == to)
                        throw new System.Exception("Cannot route between two identical nodes.");

                    var route = RouteAStarByIndex(from, to, optimizeAdditional, false);

                    results[ii - 1] = new RouteResult(GetNodeId(nodeIndices[ii - 1]), GetNodeId(nodeIndices[ii]),
                        route[route.Count - 1].Weight - route[0].Weight,
                        route[route.Count - 1].AdditionalWeight - route[0].AdditionalWeight, null);
                }
                catch (System.Threading.Tasks.TaskCanceledException e)
                {
                    Logging.Log("RouteBetweenNodes", "Cancelling at node " + usedNode);
                    throw e;
                }
                catch (System.Exception e)
                {
                    results[ii - 1] = new RouteResult(GetNodeId(nodeIndices[ii - 1]), GetNodeId(nodeIndices[ii]), -1, -1, null);

                    Logging.Log("RouteBetweenNodes", "Error routing between nodes " + nodeIndices[ii - 1] + " and " + nodeIndices[ii] + ": " + e.Message);
                }
            });
            return results;
        }

        System.Collections.Generic.IList<RouteResult> DistanceTimeMatrixCore(IEnumerable<int> nodes,
            bool optimizeAdditional, bool bidirectional, int maxPar,
            int startIndex = 0, int count = 0, bool getVertices = false)
        {
            EnsureLicensed();
            cancelRequested = false;
            var nodeIndices = new System.Collections.Generic.List<int>(nodes);

            if (nodeIndices.Count == 0)
            {
                throw new System.Exception("Must supply at least 2 nodes.");
            }

            //  Compute a loose bound for the nodes and extrapolate out a bit to avoid tiny spans
            BoundingBox2D bb = new BoundingBox2D();
            bb.Empty = true;
            foreach (int idx in nodeIndices)
            {
                NodeInfo info = Nodes[idx];
                bb.UnionWithSPoint2D(new SPoint2D(info.X, info.Y));
            }

            BoundingBox bb3d = bb.Project3D();
            bb3d = bb3d.ExpandByFactor(0.25);
            bb = bb3d.Project();

            startIndex = System.Math.Min(startIndex, nodeIndices.Count - 1);
            if (count == 0)
                count = nodeIndices.Count - startIndex;
            count = System.Math.Min(count, nodeIndices.Count - startIndex);

            var results = new System.Collections.Generic.List<RouteResult>();
            ParallelOptions options = new ParallelOptions();
            if (maxPar == 0) maxPar = -1;
            options.MaxDegreeOfParallelism = maxPar;

            var batchStart = startIndex;
            var batchEnd = bidirectional ? (nodeIndices.Count - startIndex) : (startIndex + count);

            ReportProgress(string.Format("Moving {0} to {1}", batchStart, batchEnd), 0);
            Parallel.For(startIndex, batchEnd, options, (ii) =>
            {
                int usedNode = -1;

                try
                {
                    usedNode = nodeIndices[ii];
                    CollectRoutesToTargets(optimizeAdditional, getVertices, results, nodeIndices[ii],
                        new System.Collections.Generic.HashSet<int>(nodeIndices));
                }
                catch (System.Threading.Tasks.TaskCanceledException e)
                {
                    Logging.Log("DistanceTimeMatrix", "Cancelling at node " + usedNode);
                    throw e;
                }
                catch (System.Exception e)
                {
                    Logging.Log("DistanceTimeMatrix", "Error Routing to node: " + usedNode + ": " + e.Message);
                }
            });

            return results;
        }

        static string JoinNodeIds(HashSet<int> nodeIds)
        {
            StringBuilder ret = new StringBuilder();
            foreach (int id in nodeIds)
            {
                if (ret.Length > 0)
                    ret.Append(", ");
                ret.Append(id);
            }
            return ret.ToString();
        }

        void CollectRoutesToTargets(bool optimizeAdditionalWeight, bool getVertices, List<RouteResult> results, int startNode, HashSet<int> targets)
        {
            RankedItem nodeWeights;
            RankedItem node2;
            LinkInfo lnk;
            RecordIndex pq = new RecordIndex(NodeCount);
            nodeWeights = new RankedItem(startNode, 0, 0, -1, optimizeAdditionalWeight);
            pq.Add(nodeWeights);
            routingIterations = 0;
            while (true)
            {
                if (cancelRequested)
                {
                    ReportProgress("Cancelled", 100);
                    throw new System.Threading.Tasks.TaskCanceledException("User cancelled operation.");
                }
                //  Descend looking for the best node
                nodeWeights = pq.Pop();
                if (nodeWeights == null)
                    break; // done!

                if (nodeWeights.NodeID != startNode && targets.Contains(nodeWeights.NodeID))
                {
                    var rr = new RouteResult(GetNodeId(startNode), GetNodeId(nodeWeights.NodeID),
                        nodeWeights.Weight, nodeWeights.AdditionalWeight, null);
                    if (getVertices)
                    {
                        rr.Vertices = BuildPathVertices(pq, nodeWeights, startNode);
                    }

                    lock (results)
                    {
                        results.Add(rr);
                    }

                    targets.Remove(nodeWeights.NodeID);
                    if (targets.Count == 0) break;
                }

                //  All computed
                pq.Remove(nodeWeights);
                nodeWeights.Active = true;

                var links = nodeList[nodeWeights.NodeID]?.Links;
                if (links != null)
                {
                    var count = links.Count;
                    for (int i = 0; i < count; i++)
                    {
                        lnk = links[i];
                        node2 = pq[lnk.EndNode];
                        if (node2 == null)
                        {
                            node2 = new RankedItem(lnk.EndNode, nodeWeights.Weight + lnk.Weight,
                                nodeWeights.AdditionalWeight + lnk.AdditionalWeight, nodeWeights.NodeID, optimizeAdditionalWeight);
                            pq.Add(node2);
                        }
                        else if (!node2.Active) // node could be in the queue but not active!
                        {
                            if (!optimizeAdditionalWeight && node2.Weight > nodeWeights.Weight + lnk.Weight ||
                                optimizeAdditionalWeight && node2.AdditionalWeight > nodeWeights.AdditionalWeight + lnk.AdditionalWeight)
                            {
                                node2.Weight = nodeWeights.Weight + lnk.Weight;
                                node2.AdditionalWeight = nodeWeights.AdditionalWeight + lnk.AdditionalWeight;
                                node2.PrevNodeID = nodeWeights.NodeID;
                                node2.OptimizeAdditionalWeight = optimizeAdditionalWeight;
                                pq.ReSort(node2);
                            }
                        }
                    }
                }
                routingIterations++;
            }
        }

        IEnumerable<RouteResult> DistanceTimeBetweenSetsCore(IEnumerable<int> nodesFrom, IEnumerable<int> nodesTo,
    bool optimizeAdditional, int maxPar,
    int startIndex = 0, int count = 0, bool getVertices = false)
        {
            EnsureLicensed();
            cancelRequested = false;
            var fromIndices = new System.Collections.Generic.List<int>(nodesFrom);
            if (fromIndices.Count == 0)
            {
                throw new System.Exception("Must supply at least 2 nodes.");
            }
            var toIndices = new System.Collections.Generic.List<int>(nodesTo);
            if (toIndices.Count == 0)
            {
                throw new System.Exception("Must supply at least 2 nodes.");
            }

            startIndex = System.Math.Min(startIndex, fromIndices.Count - 1);
            if (count == 0)
                count = fromIndices.Count - startIndex;
            count = System.Math.Min(count, fromIndices.Count - startIndex);

            var results = new System.Collections.Generic.List<RouteResult>();
            ParallelOptions options = new ParallelOptions();
            if (maxPar == 0) maxPar = -1;
            options.MaxDegreeOfParallelism = maxPar;

            ReportProgress("Routing between sets", 1);
            Parallel.For(startIndex, startIndex + count, options, (ii) =>
            {
                int usedNode = -1;

                try
                {
                    usedNode = fromIndices[ii];
                    CollectRoutesToTargets(optimizeAdditional, getVertices, results, fromIndices[ii],
                        new System.Collections.Generic.HashSet<int>(toIndices));
                }
                catch (System.Threading.Tasks.TaskCanceledException e)
                {
                    Logging.Log("DistanceTimeMatrix", "Cancelling at node " + usedNode);
                    throw e;
                }
                catch (System.Exception e)
                {
                    Logging.Log("DistanceTimeMatrix", "Error Routing to node: " + usedNode + ": " + e.Message);
                }
            });

            return results;
        }

        /// <summary>
        /// Compute the distances and times from one specified node to many other nodes.
        /// </summary>
        /// <param name="from">The node to route from.</param>
        /// <param name="nodes">External node references to use.</param>
        /// <param name="optimizeAdditionalWeight">Optimize the actual weights (if false, optimize the additional weight).</param>
        /// <returns>One result for each target node that could be reached.</returns>
        public IEnumerable<RouteResult> DistanceTimeToSet(string from, IEnumerable<string> nodes,
            bool optimizeAdditionalWeight)
        {
            foreach (var result in DistanceTimeFromNode(IndexOfNodeKey(from), nodes.Select(IndexOfNodeKey), optimizeAdditionalWeight))
            {
                yield return result;
            }
        }


        IEnumerable<RouteResult> DistanceTimeFromNode(int from, IEnumerable<int> nodes,
            bool optimizeAdditionalWeight)
        {

            EnsureLicensed();
            cancelRequested = false;
            RankedItem nodeWeights;
            RankedItem node2;
            LinkInfo lnk;
            var nodeIds = new System.Collections.Generic.List<int>(nodes);
            var ret = new System.Collections.Generic.List<RouteResult>();
            var remaining = new Dictionary<int, int>();

            for (int i = 0; i < nodeIds.Count; i++)
            {
                remaining[nodeIds[i]] = 0;
            }

            if (remaining.ContainsKey(from))
            {
                ret.Add(new RouteResult(GetNodeId(from), GetNodeId(from), 0, 0, null));
                remaining.Remove(from);
                if (remaining.Count == 0) return ret;
            }

            RecordIndex pq = new RecordIndex(NodeCount);
            nodeWeights = new RankedItem(from, 0, 0, -1, optimizeAdditionalWeight);
            pq.Add(nodeWeights);
            routingIterations = 0;
            while (true)
            {
                if (cancelRequested)
                {
                    ReportProgress("Cancelled", 100);
                    break;
                }
                //  Descend looking for the best node
                nodeWeights = pq.Pop();
                if (nodeWeights == null)
                    break; // done!

                if (nodeWeights.NodeID != from && remaining.ContainsKey(nodeWeights.NodeID))
                {
                    ret.Add(new RouteResult(GetNodeId(from), GetNodeId(nodeWeights.NodeID),
                        nodeWeights.Weight, nodeWeights.AdditionalWeight, null));
                    remaining.Remove(nodeWeights.NodeID);

                    if (remaining.Count == 0) break;
                }

                //  All computed
                pq.Remove(nodeWeights);
                nodeWeights.Active = true;

                var links = nodeList[nodeWeights.NodeID]?.Links;
                if (links != null)
                {
                    var count = links.Count;
                    for (int i = 0; i < count; i++)
                    {
                        lnk = links[i];
                        node2 = pq[lnk.EndNode];
                        if (node2 == null)
                        {
                            node2 = new RankedItem(lnk.EndNode, nodeWeights.Weight + lnk.Weight,
                                nodeWeights.AdditionalWeight + lnk.AdditionalWeight, nodeWeights.NodeID, optimizeAdditionalWeight);
                            pq.Add(node2);
                        }
                        else if (!node2.Active) // node could be in the queue but not active!
                        {
                            if (
                                (!optimizeAdditionalWeight && node2.Weight > nodeWeights.Weight + lnk.Weight) ||
                                (optimizeAdditionalWeight && node2.AdditionalWeight > nodeWeights.AdditionalWeight + lnk.AdditionalWeight)
                                )
                            {
                                node2.Weight = nodeWeights.Weight + lnk.Weight;
                                node2.AdditionalWeight = nodeWeights.AdditionalWeight + lnk.AdditionalWeight;
                                node2.PrevNodeID = nodeWeights.NodeID;
                                node2.OptimizeAdditionalWeight = optimizeAdditionalWeight;
                                pq.ReSort(node2);
                            }
                        }
                    }
                }
                routingIterations++;
            }

            return ret;
        }

        /// <summary>
        /// Determine the best XX weight-value from a given node, and return the subset of nodes and their
        /// weights.
        /// </summary>
        /// <param name="startNode">The origin.</param>
        /// <param name="maxWeight">The bounding weight inside which routes must be found.</param>
        /// <param name="optimizeAdditionalWeight">Run using the secondary weight metric instead of the master.</param>
        /// <returns>An enumerator of Node Index, (Node Weight, Additional Weight</returns>
        public IList<NodeWeights> GetWeightsInRange(string startNode, double maxWeight,
            bool optimizeAdditionalWeight)
        {
            EnsureLicensed();
            cancelRequested = false;
            RankedItem nodeWeights;
            RankedItem node2;
            LinkInfo lnk;
            int usedNode = LookupIndex(startNode);

            var quals = new List<NodeWeights>();

            RecordIndex pq = new RecordIndex(NodeCount);
            nodeWeights = new RankedItem(usedNode, 0, 0, -1, optimizeAdditionalWeight);
            pq.Add(nodeWeights);
            routingIterations = 0;
            while (true)
            {
                nodeWeights = pq.Pop();

                if (nodeWeights == null || (optimizeAdditionalWeight && nodeWeights.AdditionalWeight > maxWeight) || (!optimizeAdditionalWeight && nodeWeights.Weight > maxWeight))
                    break; // done!

                if (cancelRequested)
                {
                    throw new System.Exception("Cancel Routing");
                }
                //  All computed
                pq.Remove(nodeWeights);
                nodeWeights.Active = true;

                if (nodeWeights.NodeID == -1)
                    break;

                quals.Add(new NodeWeights()
                {
                    NodeID = GetNodeId(nodeWeights.NodeID),
                    Weight = nodeWeights.Weight,
                    AdditionalWeight = nodeWeights.AdditionalWeight,
                    X = nodeList[nodeWeights.NodeID].X,
                    Y = nodeList[nodeWeights.NodeID].Y
                });

                var links = nodeList[nodeWeights.NodeID].Links;
                {
                    int count = links.Count;
                    for (int i = 0; i < count; i++)
                    {
                        lnk = links[i];
                        if (nodeList[lnk.EndNode] != null)
                        {
                            node2 = pq[lnk.EndNode];
                            if (node2 == null)
                            {
                                node2 = new RankedItem(lnk.EndNode, nodeWeights.Weight + lnk.Weight,
                                    nodeWeights.AdditionalWeight + lnk.AdditionalWeight, nodeWeights.NodeID, optimizeAdditionalWeight);
                                pq.Add(node2);
                            }
                            else if (!node2.Active) // node could be in the queue but not active!
                            {
                                if ((!optimizeAdditionalWeight && node2.Weight > nodeWeights.Weight + lnk.Weight) ||
                                    (optimizeAdditionalWeight && node2.AdditionalWeight > nodeWeights.AdditionalWeight + lnk.AdditionalWeight))
                                {
                                    node2.Weight = nodeWeights.Weight + lnk.Weight;
                                    node2.AdditionalWeight = nodeWeights.AdditionalWeight + lnk.AdditionalWeight;
                                    node2.PrevNodeID = nodeWeights.NodeID;
                                    node2.OptimizeAdditionalWeight = optimizeAdditionalWeight;
                                    pq.ReSort(node2);
                                }
                            }
                        }
                    }
                }
                routingIterations++;
            }

            return quals;
        }
        /// <summary>
        /// Compute drive polygons -- i.e. the distance range away from a given point.
        /// </summary>
        /// <param name="x">The x-value of the location - e.g., longitude.</param>
        /// <param name="y">The y-value of the location, e.g., latitude.</param>
        /// <param name="range">The distance (either distance or time value) to search within.  Units depend on the router project.</param>
        /// <param name="intervals">The number of drive time polygons to return.</param>
        /// <param name="optimizeAdditionalWeight">Should the search be for time instead of distance: true means time.</param>
        /// <param name="projWkt"></param>
        /// <remarks>Units are in the variables in the dataset() (e.g. seconds, metres etc)</remarks>
        public IList<Geometry> GetDrivePolygons(float x, float y, float range, int intervals, bool optimizeAdditionalWeight, string projWkt)
        {
            var retPolys = new List<Geometry>();

            var nodeName = this.LookupID(x, y);

            var wts = GetWeightsInRange(nodeName, range * 1.1, optimizeAdditionalWeight);
            var pts = GetWeightedPoints(wts, optimizeAdditionalWeight, projWkt);

            var rangeStep = range / intervals;


            var mp = new MultiPointZ(pts.ToArray()); // build only once

            var tin = TinZ.BuildFromPoints(mp, new SPoint3D(0, 0, 1)); // calc. normals only once
            var rings = new List<LineString>();
            for (int i = 0; i < intervals; i++)
            {
                float rng = (i + 1) * rangeStep;
                var cc = tin.Contour(new SPoint3D(0, 0, 1), rng, false);
                cc = cc.Project2D();

                if ((cc as MultiLineString).Count > 0)
                {
                    rings.Add((cc as MultiLineString)[0]);
                }
                else
                {
                    rings.Add(new LineString());
                }
            }

            for (int i = 0; i < intervals; i++)
            {
                if (i == 0)
                {
                    retPolys.Add(new Polygon(rings[i]));
                }
                else
                {
                    retPolys.Add(new Polygon(rings[i], rings[i - 1]));
                }
            }


            return retPolys;
        }

        /// <summary>
        /// Perform a routing between the provided nodes.
        /// </summary>
        /// <param name="startId"></param>
        /// <param name="endId"></param>
        /// <param name="optimizeAdditionalWeight">If true the auxillary weight (usually TIME) field is used to perform the routing; if false the primary weight is used (usually DISTANCE).</param>
        /// <param name="mode">The routing algorithm to use.  Dijkstra is an exhaustive method.  The defualt algorithm is A*, which requires a heuristic function (additional weights, usually time) to drive the search.
        /// In some circumstances A* can produce longer routes. </param>
        /// <returns>An enumerator containing all the nodes along the path, and the weights accumulated to that point.  The last entry is the end node with the total weights counted along the way.  Intermediate nodes have their weights accounted to those points.</returns>
        public IList<RouteNode> Route(string startId, string endId, bool optimizeAdditionalWeight = true, RouteMode mode = RouteMode.AStar)
        {
            if (mode == RouteMode.Dijkstra)
            {
                return RouteDijkstra(startId, endId, optimizeAdditionalWeight);
            }
            return RouteAStar(startId, endId, optimizeAdditionalWeight);
        }


        /// <summary>
        /// The routing mode to use.
        /// </summary>
        public enum RouteMode
        {
            /// <summary>
            /// The A* algorithm, which uses a heuristic evaluation function to direct a search through the network.  This is generally faster than Dijkstra, but depends on there
            /// being an underlying relationship between the heuristic and performance score.
            /// </summary>
            /// <remarks>Dijkstra's algorithm is a brute force algorithm that explores all paths from the starting location to the target.</remarks>
            AStar,
            /// <summary>
            /// Dijkstra's algorithm, which is an exhaustive search.
            /// </summary>
            Dijkstra,

        }

        /// <summary>
        /// Run the A* algorithm to perform a routing between the indicated nodes.
        /// </summary>
        /// <param name="startId">The external node id to use as the origin.</param>
        /// <param name="endId">The external node id to use as the destination.</param>
        /// <param name="weight">The total primary weights along the combined route.</param>
        /// <param name="additionalWeight">The total additional weights along the combined route.</param>
        /// <param name="optimizeAdditionalWeight">If true the auxillary weight (usually TIME) field is used to perform the routing; if false the primary weight is used (usually DISTANCE).</param>
        public void RouteAStarTotalWeights(string startId, string endId, ref float weight, ref float additionalWeight, bool optimizeAdditionalWeight)
        {
            var ret = RouteAStar(startId, endId, optimizeAdditionalWeight, true);

            int count = ret?.Count ?? 0;
            if (count > 0)
            {
                count--;
                weight = ret[count].Weight;
                additionalWeight = ret[count].AdditionalWeight;
            }
            else
            {
                weight = 0.0F;
                additionalWeight = 0.0F;
            }
        }

        /// <summary>
        /// Run the A* algorithm to perform a routing between the nodes closest to the given locations.
        /// </summary>
        /// <param name="X1">The x-value of the starting location.</param>
        /// <param name="Y1">The y-value of the starting location.</param>
        /// <param name="X2">The x-value of the finishing location.</param>
        /// <param name="Y2">The y-value of the finishing location.</param>
        /// <param name="weight">The total primary weights along the combined route.</param>
        /// <param name="additionalWeight">The total additional weights along the combined route.</param>
        /// <param name="optimizeAdditionalWeight">If true the auxillary weight (usually TIME) field is used to perform the routing; if false the primary weight is used (usually DISTANCE).</param>
        public void RouteAStarTotalWeights(float X1, float Y1, float X2, float Y2, ref float weight, ref float additionalWeight, bool optimizeAdditionalWeight)
        {
            var tmpStart = GetNodeIdAndWeights(string.Empty, X1, Y1);
            var tmpEnd = GetNodeIdAndWeights(string.Empty, X2, Y2);

            if (tmpStart.id == tmpEnd.id)
            {
                weight = 0;
                additionalWeight = 0;
                return;
            }

            RouteAStarTotalWeights(tmpStart.id, tmpEnd.id, ref weight, ref additionalWeight, optimizeAdditionalWeight);
            weight += tmpStart.dist;
            weight += tmpEnd.dist;
            additionalWeight += tmpStart.time;
            additionalWeight += tmpEnd.time;
        }

        /// <summary>
        /// Run the A* algorithm to perform a routing between the nodes closest to the given locations.
        /// </summary>
        /// <param name="X1">The x-value of the starting location.</param>
        /// <param name="Y1">The y-value of the starting location.</param>
        /// <param name="X2">The x-value of the finishing location.</param>
        /// <param name="Y2">The y-value of the finishing location.</param>
        /// <param name="optimizeAdditionalWeight">If true the auxillary weight (usually TIME) field is used to perform the routing; if false the primary weight is used (usually DISTANCE).</param>
        /// <returns>A collection of instructions.</returns>
        public IList<RouteNode> RouteAStar(float X1, float Y1, float X2, float Y2, bool optimizeAdditionalWeight)
        {
            var tmpStart = GetNodeIdAndWeights(string.Empty, X1, Y1);
            var tmpEnd = GetNodeIdAndWeights(string.Empty, X2, Y2);

            var ret = RouteAStar(tmpStart.id, tmpEnd.id, optimizeAdditionalWeight);

            foreach (var meta in ret)
            {
                meta.Weight += tmpStart.dist;
                meta.AdditionalWeight += tmpStart.time;
            }

            ret.Insert(0, new RouteNode(ret[0].NodeID, string.Empty, tmpStart.dist, tmpStart.time, ret[0].X, ret[0].Y, X1, Y1));
            ret.Add(new RouteNode(string.Empty, ret.Last().NodeID, ret.Last().Weight + tmpEnd.dist, ret.Last().AdditionalWeight + tmpEnd.time, ret.Last().X, ret.Last().Y, X2, Y2));
            return ret;
        }



        /// <summary>
        /// Run the A* algorithm to perform a routing between the indicated nodes.
        /// </summary>
        /// <param name="startId">The external node id to use as the origin.</param>
        /// <param name="endId">The external node id to use as the destination.</param>
        /// <param name="optimizeAdditionalWeight">If true the auxillary weight (usually TIME) field is used to perform the routing; if false the primary weight is used (usually DISTANCE).</param>
        /// <param name="totalsOnly">Only compute the total weights, i.e. skipt the breakout of steps in the path.</param>
        /// <returns>An enumerator containing all the nodes along the path, and the weights accumulated to that point.  The last entry is the end node with the total weights counted along the way.  Intermediate nodes have their weights accounted to those points.</returns>
        public IList<RouteNode> RouteAStar(string startId, string endId, bool optimizeAdditionalWeight, bool totalsOnly = false)
        {
            int usedNodeStart = FindNodeIndex(startId);
            int usedNodeEnd = FindNodeIndex(endId);
            if (usedNodeStart < 0)
            {
                throw new RoutingDBException("Cannot find start node");
            }

            if (usedNodeEnd < 0)
            {
                throw new RoutingDBException("Cannot find end node");
            }

            return RouteAStarByIndex(usedNodeStart, usedNodeEnd, optimizeAdditionalWeight, totalsOnly);
        }

        static float EuclideanDistance(float x1, float y1, float x2, float y2)
        {
            x1 = x1 - x2;
            y1 = y1 - y2;

            return (float)System.Math.Sqrt(x1 * x1 + y1 * y1);
        }

        static float PolylineLength(float[] vertices)
        {
            var ret = 0.0F;
            for (int i = 2; i < vertices.Length; i+=2)
            {
                ret += EuclideanDistance(vertices[i], vertices[i + 1], vertices[i - 2], vertices[i - 1]);
            }

            return ret;
        }

        IList<RouteNode> RouteAStarByIndex(int usedNodeStart, int usedNodeEnd, bool optimizeAdditionalWeight, bool totalsOnly = false)
        {
            EnsureLicensed();
            cancelRequested = false;
            if (usedNodeStart < 0 || usedNodeStart >= nodeList.Count || usedNodeEnd < 0 || usedNodeEnd >= nodeList.Count || usedNodeStart == usedNodeEnd)
            {
                return new List<RouteNode>();
            }
            SearchNode nodeWeights;
            LinkInfo link;
            SearchNode node2;
            NodeInfo endNodeInfo;
            var x2 = nodeList[usedNodeEnd].X;
            var y2 = nodeList[usedNodeEnd].Y;


            IndexedNodeTable pq = new IndexedNodeTable();
            nodeWeights = new SearchNode(usedNodeStart, 0, 0, -1, 0);
            pq.Add(nodeWeights);
            routingIterations = 0;
            while (true)
            {
                //  Descend looking for the best node
                nodeWeights = pq.Pop();
                if (nodeWeights == null)
                    return null;
                if (nodeWeights.NodeID == usedNodeEnd)
                    break; // done!

                if (cancelRequested)
                {
                    throw new System.Exception("Cancel Routing");
                }

                //  All computed
                pq.Remove(nodeWeights);
                nodeWeights.Active = true;

                var links = nodeList[nodeWeights.NodeID]?.Links;
                if (links != null)
                {
                    var count = links.Count;
                    for (int i = 0; i < count; i++)
                    {
                        link = links[i];

                        if (nodeList[link.EndNode] != null)
                        {
                            node2 = pq[link.EndNode];
                            if (optimizeAdditionalWeight)
                            {
                                if (node2 == null)
                                {
                                    var node = nodeList[link.EndNode];
                                    var x = node.X;
                                    var y = node.Y;
                                    var heuristicTime = nodeWeights.AdditionalWeight + link.AdditionalWeight + additionalDistanceWeightFactor * EuclideanDistance(x, y, x2, y2);
                                    node2 = new SearchNode(link.EndNode, nodeWeights.Weight + link.Weight,
                                        nodeWeights.AdditionalWeight + link.AdditionalWeight, nodeWeights.NodeID, heuristicTime);
                                    pq.Add(node2);
                                }
                                else if (node2.AdditionalWeight > nodeWeights.AdditionalWeight + link.AdditionalWeight)
                                {
                                    pq.Detach(node2);
                                    node2.Heuristic = node2.Heuristic - node2.AdditionalWeight + nodeWeights.AdditionalWeight + link.AdditionalWeight;
                                    node2.Weight = nodeWeights.Weight + link.Weight;
                                    node2.AdditionalWeight = nodeWeights.AdditionalWeight + link.AdditionalWeight;
                                    node2.PrevNodeID = nodeWeights.NodeID;
                                    pq.Attach(node2);
                                }
                            }
                            else
                            {
                                if (node2 == null)
                                {
                                    var node = nodeList[link.EndNode];
                                    var x = node.X;
                                    var y = node.Y;
                                    var heuristicDist = nodeWeights.Weight + link.Weight + distanceWeightFactor * EuclideanDistance(x, y, x2, y2);
                                    node2 = new SearchNode(link.EndNode, nodeWeights.Weight + link.Weight,
                                        nodeWeights.AdditionalWeight + link.AdditionalWeight, nodeWeights.NodeID, heuristicDist);
                                    pq.Add(node2);
                                }
                                else if (node2.Weight > nodeWeights.Weight + link.Weight)
                                {
                                    pq.Detach(node2);
                                    node2.Heuristic = node2.Heuristic - node2.Weight + nodeWeights.Weight + link.Weight;
                                    node2.Weight = nodeWeights.Weight + link.Weight;
                                    node2.AdditionalWeight = nodeWeights.AdditionalWeight + link.AdditionalWeight;
                                    node2.PrevNodeID = nodeWeights.NodeID;
                                    pq.Attach(node2);
                                }
                            }
                        }
                    }
                }
                routingIterations++;
            }

            var ret = new System.Collections.Generic.List<RouteNode>();
            while (nodeWeights != null)
            {
                endNodeInfo = null;
                if (nodeWeights.NodeID >= 0)
                {
                    endNodeInfo = nodeList[nodeWeights.NodeID];
                }

                NodeInfo startNodeInfo = null;
                if (nodeWeights.PrevNodeID >= 0)
                {
                    startNodeInfo = nodeList[nodeWeights.PrevNodeID];
                }


                if (startNodeInfo != null)
                {
                    ret.Insert(0, new RouteNode(GetNodeId(endNodeInfo.Node), GetNodeId(startNodeInfo.Node),
                        nodeWeights.Weight, nodeWeights.AdditionalWeight, endNodeInfo.X, endNodeInfo.Y, startNodeInfo.X, startNodeInfo.Y));
                    if (totalsOnly) break; // exit on first pass
                }

                nodeWeights = pq[nodeWeights.PrevNodeID];
            }

            pq.Clear();

            return ret;
        }

        /// <summary>
        /// Should be called by all exported ROUTER code to verify module is licensed.
        /// </summary>
        internal static void EnsureLicensed()
        {
            if (!TheParameters.Checked)
            {
                string name = GetLicenseFilePath();
                if (!System.IO.File.Exists(name))
                {
                    throw new LicenseException("Licensing data cannot be located at: " + name);
                }
                else
                {
                    var contents = System.IO.File.ReadAllText(name);

                    ValidateLicense(contents);
                }
            }
            else
            {
                if (TheParameters.Reason != string.Empty)
                {
                    throw new LicenseException("Licensing error: " + TheParameters.Reason);
                }
            }
        }

        static string GetLicenseFilePath()
        {
            return System.IO.Path.ChangeExtension(new System.Uri(typeof(Router).Assembly.Location).LocalPath,
                ".LicenseLight");
        }

        static void ValidateLicense(string str)
        {
            TheParameters.CheckLicense(str, null);

            if (TheParameters.Product != "ROUTER")
                throw new LicenseException("The detected license key is not compatible with the RoutingDB module.");
        }


        /// <summary>
        /// Progress notification delegate.
        /// </summary>
        /// <param name="action">The current action being performed.</param>
        /// <param name="perc">The percent complete.</param>
        public delegate void ProgressDelegate(string action, int perc);

        /// <summary>
        /// Event raised when a long-running operation progresses.
        /// </summary>
        public event ProgressDelegate OnProgress;


        void ReportProgress(string action, int perc)
        {
            OnProgress?.Invoke(action, perc);
        }

        /// <summary>
        /// The file format version.
        /// </summary>
        public int Version
        {
            get
            {
                return formatVersion;
            }
        }

        /// <summary>
        /// True if routing was cancelled.
        /// </summary>
        public bool RoutingCancelled
        {
            get
            {
                return cancelRequested;
            }
        }

        /// <summary>
        /// The spatial index of the node locations.
        /// </summary>
        public NodeLocationIndexer Indexer
        {
            get { return nodeIndexer; }
            set { nodeIndexer = value; }
        }

        /// <summary>
        /// Save database as a compressed stream.
        /// </summary>
        /// <param name="str">The stream (e.g. file stream) to save.</param>
        public void SaveCompressed(System.IO.Stream str)
        {
            using (System.IO.Compression.GZipStream strz = new System.IO.Compression.GZipStream(str, System.IO.Compression.CompressionMode.Compress))
            {
                System.IO.BinaryWriter strw = new System.IO.BinaryWriter(strz);
                Save(strw);
                strz.Close();
            }
        }

        /// <summary>
        /// Load a compressed database from a stream.
        /// </summary>
        /// <param name="str">The stream (e.g. file stream) to retrieve data from.</param>
        public void LoadCompressed(System.IO.Stream str)
        {
            using (System.IO.Compression.GZipStream strz = new System.IO.Compression.GZipStream(str, System.IO.Compression.CompressionMode.Decompress))
            {
                System.IO.BinaryReader br = new System.IO.BinaryReader(strz);
                Load(br);
                strz.Close();
            }
        }

        /// <summary>
        /// Write the database to a binary writer.
        /// </summary>
        /// <param name="bw">The writer.</param>
        public void Save(System.IO.BinaryWriter bw)
        {
            ReportProgress("Exporting Routing Data", 0);
            bw.Write("RouteNetworkV16");
            bw.Write(Version);
            bw.Write(firstVariableLabel);
            bw.Write(firstUnitsLabel);
            bw.Write(secondVariableLabel);
            bw.Write(secondUnitsLabel);
            bw.Write((double)distanceWeightFactor);
            bw.Write((double)additionalDistanceWeightFactor);

            bw.Write(projectionWktText);

            bw.Write(offNetworkSpeed);

            protectionData.Write(bw);
            storedChecksum = ComputeChecksum();
            bw.Write(storedChecksum);

            ReportProgress("Exporting Routing Data", 10);

            int count = nodeList.Count;
            bw.Write(count);
            NodeInfo node;
            LinkInfo info;
            int j, i;
            float[] vertices;
            int verticesLen;
            int k;
            for (j = 0; j < count; j++)
            {
                node = nodeList[j];
                if (node == null)
                    bw.Write((short)-1);
                else
                {
                    int count2 = node.Links.Count;
                    bw.Write((short)count2);
                    for (i = 0; i < count2; i++)
                    {
                        info = node.Links[i];
                        bw.Write(info.EndNode);
                        bw.Write(info.Weight);
                        bw.Write(info.AdditionalWeight);
                        bw.Write(info.Name);
                        vertices = info.Vertices;
                        if (vertices == null || vertices.Length == 0)
                        {
                            bw.Write(0);
                        }
                        else
                        {
                            verticesLen = vertices.Length;
                            bw.Write(verticesLen);
                            for (k = 0; k < verticesLen; k++)
                            {
                                bw.Write(vertices[k]);
                            }
                        }
                    }
                    bw.Write(node.X);
                    bw.Write(node.Y);
                }
            }

            ReportProgress("Exporting Routing Data", 80);
            count = nodeIdList.Count;
            bw.Write(count);

            for (j = 0; j < count; j++)
            {
                bw.Write(nodeIdList[j]);
            }

            ReportProgress("Exporting Routing Data", 100);
        }

        /// <summary>
        /// Read the database from a binary reader.
        /// </summary>
        /// <param name="br">The reader.</param>
        public void Load(System.IO.BinaryReader br)
        {
            cancelRequested = false;
            lock (this)
            {
                ReportProgress("Loading Router", 0);
                int count;
                int index;
                NodeInfo node;
                LinkInfo link;
                int i, j, count2;
                int count3;
                float[] verts;
                string str = br.ReadString();
                if (str != "RouteNetworkV16" && str != "RouteNetworkV15")
                    throw new RoutingDBException("This file is not compatible with the current RoutingDB assembly");

                count = br.ReadInt32();

                Clear();

                if (count >= 12)
                {
                    firstVariableLabel = br.ReadString();
                    firstUnitsLabel = br.ReadString();
                    secondVariableLabel = br.ReadString();
                    secondUnitsLabel = br.ReadString();

                    distanceWeightFactor = (float)br.ReadDouble();
                    additionalDistanceWeightFactor = (float)br.ReadDouble();

                    projectionWktText = br.ReadString();

                    if (count > 14)
                        offNetworkSpeed = br.ReadSingle();
                }
                if (count >= 16)
                {
                    protectionData = Router.ProtectionData.Read(br);
                    storedChecksum = br.ReadString();

                    if (!VerifyChecksum()) throw new System.Exception("Data Protection key does not match extension.");

                    if (!protectionData.VerifyMachine())
                        throw new System.Exception("Machine Lock Radix does not match machine security policy - " + protectionData.MachineLock);
                    if (protectionData.Expiry < System.DateTime.Now)
                        throw new System.Exception(string.Format("This data has expired.  Technical support has not provided a data extension for the data.  Extension expired: {0:yyyy-MM-dd}.", protectionData.Expiry));
                }
                int length = ReadRecordCount(br, sizeof(short));
                if (br.BaseStream.CanSeek)
                    this.nodeList.Capacity = length;

                for (index = 0; index < length; index++)
                {
                    if (cancelRequested)
                    {
                        cancelRequested = false;
                        Clear();
                        throw new System.OperationCanceledException("User cancelled the operation");
                    }
                    count2 = br.ReadInt16();
                    if (count2 == -1)
                        nodeList.Add(null);
                    else
                    {
                        node = new NodeInfo();

                        for (j = 0; j < count2; j++)
                        {
                            link = new LinkInfo(br.ReadInt32(), br.ReadSingle(), br.ReadSingle(), null);
                            if (count >= 13)
                                link.Name = br.ReadString();
                            if (count >= 14)
                            {
                                count3 = ReadRecordCount(br, sizeof(float));
                                if (count3 > 0)
                                {
                                    var vertList = new List<float>(br.BaseStream.CanSeek ? count3 : 0);
                                    for (i = 0; i < count3; i++)
                                        vertList.Add(br.ReadSingle());
                                    verts = vertList.ToArray();
                                    link.Vertices = verts;
                                }
                                else
                                    link.Vertices = null;
                            }
                            node.Links.Add(link);
                        }
                        node.X = br.ReadSingle();
                        node.Y = br.ReadSingle();
                        node.Node = index;

                        nodeList.Add(node);
                    }

                    if (index % nodeBatchSize == 0)
                        ReportProgress("Loading Router", (index * 80) / length);

                }

                foreach (var loadedNode in nodeList)
                {
                    if (loadedNode == null)
                        continue;
                    foreach (var loadedLink in loadedNode.Links)
                    {
                        if (loadedLink.EndNode < 0 || loadedLink.EndNode >= nodeList.Count)
                            throw new RoutingDBException("Inconsistency in network - link refers to a missing node.");
                    }
                }

                length = ReadRecordCount(br, 1);
                if (br.BaseStream.CanSeek)
                    nodeIdList.Capacity = length;

                for (index = 0; index < length; index++)
                {
                    if (cancelRequested)
                    {
                        cancelRequested = false;
                        Clear();
                        throw new System.OperationCanceledException("User cancelled the operation");
                    }

                    if (count <= 15)
                        str = br.ReadInt64().ToString();
                    else
                        str = br.ReadString();

                    nodeIdList.Add(str);
                    nodeIndexById.Add(str, index);
                }
                mapIdsEnabled = nodeIdList.Count > 0;

                ReIndexNodes();
            }

            if (RouterLoaded != null)
                RouterLoaded(this, new EventArgs());
            ReportProgress("Router Loaded", 100);
        }

        static int ReadRecordCount(System.IO.BinaryReader br, int minBytesPerRecord)
        {
            int recordCount = br.ReadInt32();
            if (recordCount < 0)
                throw new RoutingDBException("This file contains an invalid record count.");
            var stream = br.BaseStream;
            if (stream.CanSeek && (long)recordCount * minBytesPerRecord > stream.Length - stream.Position)
                throw new RoutingDBException("This file contains an invalid record count.");
            return recordCount;
        }

        /// <summary>
        /// Load a database from a blob store.
        /// </summary>
        /// <param name="connectionString">The blob store connection string.</param>
        /// <param name="containerName">The container name - e.g. RoutingDB.</param>
        /// <param name="blobName">The blob file name within the container.</param>
        public void LoadAzureBlob(string connectionString, string containerName, string blobName)
        {
            var blobService = new Azure.Storage.Blobs.BlobContainerClient(connectionString, containerName);
            var blobContainerReference = blobService.GetBlobClient(blobName);

            var response = blobContainerReference.Download();

            // If it's a compressed file, default extraction to gzip
            if (blobName.EndsWith(".gz", StringComparison.InvariantCultureIgnoreCase))
            {
                LoadCompressed(response.Value.Content);
            }
            else
            {
                var reader = new System.IO.BinaryReader(response.Value.Content);
                Load(reader);
            }
        }

        /// <summary>
        ///  Event raised when the router loads data.
        /// </summary>
        public event EventHandler RouterLoaded;


        /// <summary>
        /// Convenience function for creating a router database from a specified file.
        /// </summary>
        /// <param name="fileName">The file name containing the database.</param>
        /// <returns>The new router database.  May throw exceptions when format is incorrect or the file does not exist.</returns>
        public static Router LoadFromFile(string fileName)
        {
            Router ret = new Router();
            ret.Load(fileName);
            return ret;
        }

        /// <summary>
        /// Load the database from the specified file.
        /// </summary>
        /// <param name="fileName">File name to open.</param>
        public void Load(string fileName)
        {
            using (var str = new System.IO.FileStream(fileName, FileMode.Open))
            {
                System.IO.BinaryReader strw = new System.IO.BinaryReader(str);
                Load(strw);
            }
        }

        /// <summary>
        /// Load a compressed file.
        /// </summary>
        /// <param name="fileName">File name to open.</param>
        public void LoadCompressed(string fileName)
        {
            using (var str = new System.IO.FileStream(fileName, FileMode.Open))
            {
                LoadCompressed(str);
            }
        }

        /// <summary>
        /// Save the database to the specified file.
        /// </summary>
        /// <param name="fileName">File name to save to.</param>
        public void SaveToFile(string fileName)
        {
            using (var str = new System.IO.FileStream(fileName, FileMode.Create))
            {
                System.IO.BinaryWriter strw = new System.IO.BinaryWriter(str);
                Save(strw);
            }
        }

        /// <summary>
        /// Get the name of the link used in a given RouteNode
        /// </summary>
        /// <param name="routeNode">The node to extract the name from.</param>
        /// <returns>The name of the link.</returns>
        public string GetLinkName(RouteNode routeNode)
        {
            string ret = null;
            var node = GetOrCreateNode(routeNode.PrevNodeID);
            if (node != null)
            {
                var ndx = FindNodeIndex(routeNode.NodeID);
                var link = node.Links.FirstOrDefault(lk => lk.EndNode == ndx);
                ret = link?.Name;
            }

            return ret;
        }

        BoundingBox2D GetLinkBounds(LinkInfo info)
        {
            var ret = GetVerticesBounds(info.Vertices);

            var endNode = GetOrCreateNode(GetNodeId(info.EndNode));
            ret.UnionWithSPoint2D(new SPoint2D(endNode.X, endNode.Y));

            return ret;
        }

        double CalculateVerticesLength(float[] pts)
        {
            double ret = 0;
            for (int i = 2; i < pts.Length; i += 2)
            {
                var x1 = pts[i] - pts[i - 2];
                var y1 = pts[i + 1] - pts[i - 1];
                ret += System.Math.Sqrt(x1 * x1 + y1 * y1);
            }
            return ret;
        }

        double GetLinkLength(LinkInfo info)
        {
            double ret = 0;
            var pts = info.Vertices;
            var len = info.Vertices.Length;
            for (int i = 2; i < len; i += 2)
            {
                var x1 = pts[i] - pts[i - 2];
                var y1 = pts[i + 1] - pts[i - 1];
                ret += System.Math.Sqrt(x1 * x1 + y1 * y1);
            }
            var endNode = nodeList[info.EndNode];
            var x2 = endNode.X - pts[len - 2];
            var y2 = endNode.Y - pts[len - 1];

            ret += System.Math.Sqrt(x2 * x2 + y2 * y2);
            return ret;
        }

        BoundingBox2D GetVerticesBounds(float[] vertices)
        {
            BoundingBox2D ret = BoundingBox2D.Null;
            ret.Empty = true;

            for (int i = 0; i < vertices.Length; i += 2)
            {
                ret.UnionWithSPoint2D(new SPoint2D(vertices[i], vertices[i + 1]));
            }

            return ret;
        }

        float[] SliceVertices(float[] path, int begin, int end)
        {
            int beginIdx = System.Math.Min(begin * 2, path.Length);
            int endIdx = System.Math.Min(end * 2 + 2, path.Length);
            int length = System.Math.Max(0, endIdx - beginIdx);

            var ret = new float[length];
            for (int i = 0; i < length; i++)
            {
                ret[i] = path[i + beginIdx];
            }

            return ret;
        }

        /// <summary>
        /// Reverse the order of the points.
        /// </summary>
        /// <param name="pts">They points array.</param>
        /// <returns>The reversed array.</returns>
        /// <remarks>As the points are stored as X,Y pairs, the "reverse" of the array means to preserve X,Y order, but reverse the order the points occur in.</remarks>
        float[] ReverseVertices(float[] pts)
        {
            int length = pts.Length;

            var ret = new float[length];

            for (int i = 0; i < length; i += 2)
            {
                ret[i] = pts[length - i - 2];
                ret[i + 1] = pts[length - i - 1];
            }

            return ret;
        }

        float[] GetEdgeVertices(int id1, int id2)
        {
            NodeInfo n = nodeList[id1];
            float[] verts = null;

            if (n != null)
            {
                var link = n.Links.FirstOrDefault(lnk => lnk.EndNode == id2);
                if (link.Vertices != null && link.Vertices.Length > 0)
                {
                    verts = link.Vertices;
                }
                else
                {
                    verts = new float[] { n.X, n.Y, nodeList[id2].X, nodeList[id2].Y };
                }
            }


            return verts;
        }

        /// <summary>
        /// Retrieve the vertices on a link from one node to the other (order matters!)
        /// </summary>
        /// <param name="id1">The FROM id.</param>
        /// <param name="id2">The TO id.</param>
        /// <returns>An array of X,Y coords.</returns>
        public float[] GetVertices(string id1, string id2)
        {
            return GetEdgeVertices(LookupIndex(id1), LookupIndex(id2));
        }

        /// <summary>
        /// Retrieve vertices based on a RouteNode output from a routing.
        /// </summary>
        /// <param name="routeNode">The object returned from RouteDijkstra.</param>
        /// <returns>The set of vertices along the route.</returns>
        public float[] GetVertices(RouteNode routeNode)
        {
            if (routeNode == null || routeNode.PrevNodeID == string.Empty || routeNode.NodeID == string.Empty)
                return null;

            return GetVertices(routeNode.PrevNodeID, routeNode.NodeID);
        }

        /// <summary>
        /// Indexes the links in the network to support spatial clipping operations (usually slower than iterating but far 
        /// more reliable at finding intersections.
        /// </summary>
        /// <param name="bounds">The maximum bounding box covering all the links.</param>
        public void CreateLinkIndex(BoundingBox2D bounds)
        {
            linkOctree = new Octree<LinkInfo>(bounds.Project3D(), 12);
            foreach (var node in nodeList)
            {
                foreach (var link in node.Links)
                {
                    link.Vertices = AddEndpointVertices(link.Vertices, node, nodeList[link.EndNode]);
                    linkOctree.Add(GetLinkBounds(link).Project3D(), link);
                }
            }

            BuildNodeIndex(bounds);
        }

        /// <summary>
        /// Add a geometry backfilled in as split links.
        /// </summary>
        /// <param name="verts">The vertices.</param>
        /// <param name="weight">The weight of the links (computed here as a consequence.</param>
        /// <param name="addWeight">Additional weight - i.e estimated speed.</param>
        /// <param name="name">The name of the link to add.</param>
        /// <param name="biDirectional">Build links in both directions.</param>
        public void AddGeometry(float[] verts, float weight, float addWeight, string name, bool biDirectional = true)
        {
            if (verts.Length < 2) return;

            List<SplitPoint> splits = new List<SplitPoint>();
            NodeInfo startNode = Add(verts[0], verts[1]);
            NodeInfo endNode = Add(verts[verts.Length - 2], verts[verts.Length - 1]);

            var bounds = GetVerticesBounds(verts).Project3D();

            foreach (var lnk in linkOctree.TouchingBounds(bounds))
            {
                var indexer = new EdgeIndexer2D(
                    bounds.Union(GetLinkBounds(lnk).Project3D()).Project(), 0);

                for (int i = 0; i < verts.Length - 2; i += 2)
                {
                    EdgeIndexer2D.Edge2D edge = indexer.Add(
                        new SPoint2D(verts[i], verts[i + 1]), new SPoint2D(verts[i + 2], verts[i + 3]), 0);

                    if (edge != null)
                        edge.SequenceNumber = i / 2;
                }

                float[] vertices = lnk.Vertices;
                for (int i = 0; i < vertices.Length - 2; i += 2)
                {
                    EdgeIndexer2D.Edge2D edge = indexer.Add(
                        new SPoint2D(vertices[i], vertices[i + 1]), new SPoint2D(vertices[i + 2], vertices[i + 3]), 1);

                    if (edge != null)
                        edge.SequenceNumber = i / 2;
                }

                var intersections = indexer.GetIntersectionPoints();
                foreach (var pt in intersections)
                {
                    if (pt.Index1 != pt.Index2)
                    {
                        splits.Add(new SplitPoint()
                        {
                            touchedLink = lnk,
                            intersectionX = pt.X,
                            intersectionY = pt.Y,
                            firstSequence = pt.Index1 == 0 ? pt.Sequence1 : pt.Sequence2,
                            secondSequence = pt.Index1 == 1 ? pt.Sequence1 : pt.Sequence2,
                        });
                    }
                }
            }

            if (splits.Count == 0) //  Just construct a single link
            {
                Add(GetNodeId(startNode.Node), GetNodeId(endNode.Node), weight, addWeight, name, verts);
                if (biDirectional)
                    Add(GetNodeId(endNode.Node), GetNodeId(startNode.Node), weight, addWeight, name, ReverseVertices(verts));
            }
            else
            {
                splits.Sort((l, r) => l.firstSequence.CompareTo(r.firstSequence));

                for (int i = 0; i < splits.Count; i++)
                    splits[i].splitNode = Add(splits[i].intersectionX, splits[i].intersectionY);
                var totalLength = PolylineLength(verts);

                if (startNode != splits[0].splitNode)
                {
                    var left = SliceVertices(verts, 0, (int)System.Math.Floor(splits[0].firstSequence));
                    var ret = Add(GetNodeId(startNode.Node), GetNodeId(splits[0].splitNode.Node), weight, addWeight, name, left);
                    var proportion = PolylineLength(ret.Vertices) / totalLength;
                    ret.Weight *= proportion;
                    ret.AdditionalWeight *= proportion;

                    if (biDirectional)
                        Add(GetNodeId(splits[0].splitNode.Node), GetNodeId(startNode.Node),
                            weight * proportion, addWeight * proportion, name, ReverseVertices(left));
                }

                for (int i = 0; i < splits.Count - 1; i++)
                {
                    var node1 = splits[i + 1].splitNode.Node;
                    var node2 = splits[i].splitNode.Node;
                    if (node1 != node2)
                    {
                        var middle = SliceVertices(verts,
                            (int)System.Math.Ceiling(splits[i].firstSequence), (int)System.Math.Floor(splits[i + 1].firstSequence));
                        var ret = Add(GetNodeId(node2), GetNodeId(node1), weight, addWeight, name, middle);
                        var proportion = PolylineLength(ret.Vertices) / totalLength;
                        ret.Weight *= proportion;
                        ret.AdditionalWeight *= proportion;

                        if (biDirectional)
                            Add(GetNodeId(node1), GetNodeId(node2),
                                weight * proportion, addWeight * proportion, name, ReverseVertices(middle));
                    }
                }

                var last = splits[splits.Count - 1];
                if (endNode != last.splitNode)
                {
                    var right = SliceVertices(verts, (int)System.Math.Ceiling(last.firstSequence), verts.Length / 2);
                    var ret = Add(GetNodeId(last.splitNode.Node), GetNodeId(endNode.Node), weight, addWeight, name, right);
                    var proportion = PolylineLength(ret.Vertices) / totalLength;
                    ret.Weight *= proportion;
                    ret.AdditionalWeight *= proportion;

                    if (biDirectional)
                        Add(GetNodeId(endNode.Node), GetNodeId(last.splitNode.Node),
                            weight * proportion, addWeight * proportion, name, ReverseVertices(right));
                }
                HashSet<LinkInfo> orig = new HashSet<LinkInfo>(splits.Select(sp => sp.touchedLink));
                //  Since we are modifying links now, we need to iterate them together to avoid leaving some broken.
                foreach (var linkKey in orig)
                {
                    var splits1 = splits.Where(sp => sp.touchedLink == linkKey).ToList();
                    splits1.Sort((l, r) => l.secondSequence.CompareTo(r.secondSequence));

                    foreach (var splt in splits1)
                    {
                        SplitLink(splt.touchedLink, splt.secondSequence, splt.splitNode);
                    }
                }
            }
        }


        /// <summary>
        /// Compute the bounding box for all the nodes.  As this requires iteration over all the nodes
        /// this may be a slow operation is the dataset is very large.
        /// </summary>
        /// <returns>The bounding box, or BoundingBox.Empty</returns>
        public BoundingBox Bounds()
        {
            if (linkOctree != null)
            {
                return linkOctree.ActualBounds;
            }

            var ret = BoundingBox.Null;
            ret.Empty = true;

            foreach (NodeInfo info in nodeList)
            {
                ret.UnionWithSPoint3D(new SPoint3D(info.X, info.Y, 0.0));
            }

            return ret;
        }

        /// <summary>
        /// Create a datatable that contains all the lines from the database.
        /// </summary>
        /// <returns>A data table containing geometries and associated weight informationl.</returns>
        public System.Data.DataTable ToDataTable()
        {
            var accessible = NodeAccessibility(0);
            var reverseAccessible = NodeReverseAccessibility(0);
            var oneway = !accessible.Any(a => a == false) && !reverseAccessible.Any(a => a == false);
            var dt = new System.Data.DataTable();
            dt.Columns.Add("Line", typeof(Geometry));
            dt.Columns.Add("FROM", typeof(string));
            dt.Columns.Add("TO", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Time", typeof(float));
            dt.Columns.Add("Distance", typeof(float));
            dt.Columns.Add("TimeDistRatio", typeof(float));
            dt.Columns.Add("IsOneway", typeof(bool));

            if (!oneway)
            {
                dt.Columns.Add("FromNode_Accessible", typeof(bool));
                dt.Columns.Add("ToNode_ReverseAccessible", typeof(bool));
            }
            OneWaySet onewayRows;
            onewayRows.pairs = new HashSet<(int, int)>(GetOneWays());

            dt.BeginLoadData();
            foreach (var nd in nodeList)
            {
                if (nd != null)
                {
                    foreach (var link in nd.Links)
                    {
                        var ptStr = new LineString();

                        if (link.Vertices != null)
                        {
                            var verts = link.Vertices;

                            for (int j = verts.Length - 1, k = 0; k < j; k += 2)
                            {
                                ptStr.Add(new SPoint2D(verts[k], verts[k + 1]));
                            }
                        }

                        if (oneway)
                        {
                            dt.Rows.Add(new object[] {
                                ptStr, nodeIdList[nd.Node], nodeIdList[link.EndNode], link.Name, link.Weight,
                                link.AdditionalWeight, link.Weight / (link.AdditionalWeight == 0 ? 1 : link.AdditionalWeight),
                                IsOneWay(nd.Node, link.EndNode, ref onewayRows) });
                        }
                        else
                        {
                            dt.Rows.Add(new object[] {
                                ptStr, nodeIdList[nd.Node], nodeIdList[link.EndNode], link.Name, link.Weight,
                                link.AdditionalWeight, link.Weight / (link.AdditionalWeight == 0 ? 1 : link.AdditionalWeight),
                                IsOneWay(nd.Node, link.EndNode, ref onewayRows),
                                accessible[nd.Node], reverseAccessible[link.EndNode] });
                        }
                    }
                }
            }
            dt.EndLoadData();
            dt.AcceptChanges();

            return dt;
        }

        /// <summary>
        /// The protection information of the database.
        /// </summary>
        public ProtectionData Protection
        {
            get { return protectionData; }
        }

        string ComputeChecksum()
        {
            StringBuilder m_strLock = new StringBuilder();
            m_strLock.Append(Version);
            m_strLock.Append(',');
            m_strLock.Append(protectionData.IsProtected.ToString());
            if (protectionData.Expiry != DateTime.MaxValue)
            {
                m_strLock.Append(',');
                m_strLock.Append(protectionData.Expiry.Ticks.ToString());
            }
            m_strLock.Append(',');
            m_strLock.Append(protectionData.MachineLock);
            m_strLock.Append(',');
            m_strLock.Append(protectionData.Attribution);
            m_strLock.Append(',');
            m_strLock.Append(firstVariableLabel); // First Variable Name
            m_strLock.Append(',');
            m_strLock.Append(firstUnitsLabel); // First Variable Units
            m_strLock.Append(',');
            m_strLock.Append(secondVariableLabel); // Second Variable Name
            m_strLock.Append(',');
            m_strLock.Append(secondUnitsLabel); // Second Variable Units
            var str = m_strLock.ToString();
            var bytes = System.Text.Encoding.Unicode.GetBytes(str);
            var hash = System.Security.Cryptography.SHA256.Create();
            var ret = hash.ComputeHash(bytes);
            var ret2 = Convert.ToBase64String(ret);

            return ret2;

        }

        internal bool VerifyChecksum()
        {
            return ComputeChecksum() == storedChecksum;
        }

        #region Various Clean-up Routines

        /// <summary>
        /// Remove dangling links in the dataset().
        /// </summary>
        void RemoveDanglingLinks()
        {
            for (int i = 0; i < nodeList.Count; i++)
            {
                if (nodeList[i] != null)
                {
                    for (var idx = nodeList[i].Links.Count - 1; idx >= 0; idx--)
                    {
                        var link = nodeList[i].Links[idx];
                        if (nodeList[link.EndNode] == null)
                            nodeList[i].Links.RemoveAt(idx);
                    }
                }
            }
        }

        /// <summary>
        /// Verifies the integrity of the routing database.  Throws an exception if some inconsistency is detected.
        /// </summary>
        void ValidateLinks()
        {
            for (int i = 0; i < nodeList.Count; i++)
            {
                if (nodeList[i] != null)
                {
                    foreach (LinkInfo link in nodeList[i].Links)
                    {
                        if (link.EndNode < 0 || link.EndNode >= nodeList.Count)
                        {
                            throw new RoutingDBException("Inconsistency in network - null route detected.");
                        }
                        else
                        {
                            if (nodeList[link.EndNode] == null)
                            {
                                throw new RoutingDBException("Inconsistency in network - null route detected.");
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Remove all nulls from the network.
        /// </summary>
        public void RemoveNulls()
        {
            ValidateLinks();

            var newNodes = new List<NodeInfo>();
            int i, j;

            var oldNewDex = new Dictionary<int, int>();

            var newExtIDs = new List<String>();


            for (j = 0; j < nodeList.Count; j++)
            {
                if (nodeList[j] != null)
                {
                    newNodes.Add(nodeList[j]);
                    oldNewDex[j] = newNodes.Count - 1;
                    newExtIDs.Add(nodeIdList[j]);
                }
            }

            for (i = 0; i < newNodes.Count; i++)
            {
                newNodes[i].Node = i;

                for (j = newNodes[i].Links.Count - 1; j >= 0; j--)
                {
                    var link = newNodes[i].Links[j];
                    if (oldNewDex.TryGetValue(link.EndNode, out int newIndex))
                    {
                        link.EndNode = newIndex;
                    }
                    else newNodes[i].Links.RemoveAt(j);
                }
            }

            nodeList = newNodes;

            nodeIdList = newExtIDs;
            if (mapIdsEnabled)
            {
                var newIds2Node = new SortedDictionary<string, int>();
                foreach (var kv in nodeIndexById)
                {
                    if (oldNewDex.TryGetValue(kv.Value, out var index))
                    {
                        newIds2Node[kv.Key] = index;
                    }
                }

                nodeIndexById = newIds2Node;
            }

            ReIndexNodes();
        }

        #region Connectivity Code


        /// <summary>
        /// Get the set of all oneway links, i.e. pairs where (n1, n2) is a legal route, but (n2, n1) is not.
        /// </summary>
        public IEnumerable<System.ValueTuple<int, int>> GetOneWays()
        {
            for (int i = 0; i < nodeList.Count; i++)
            {
                var node = nodeList[i];
                if (node != null)
                {
                    foreach(var link in node.Links)
                    {
                        var lnk = nodeList[link.EndNode];
                        if(lnk != null)
                        {
                            if (!lnk.Links.Any(l => l.EndNode == i))
                            {
                                yield return (i, link.EndNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Count how many "oneway" connections are in the network.
        /// </summary>
        /// <returns>Integer count of oneways.</returns>
        public int CountOneWays()
        {
            int ret = 0;

            for (int nodeCursor = 0; nodeCursor < nodeList.Count; nodeCursor++)
            {
                NodeInfo node = nodeList[nodeCursor];
                if (node != null)
                {
                    foreach (LinkInfo link in node.Links)
                    {
                        NodeInfo node2 = nodeList[link.EndNode];
                        if (node2 != null)
                        {
                            if (!node2.Links.Any(l => l.EndNode == nodeCursor))
                            {
                                ret++;
                            }
                        }
                    }
                }
            }
            return ret;
        }


        /// <summary>
        /// Retrieve the set of nodes corresponding to a list of flags.
        /// </summary>
        /// <param name="indicators">A collectio of flags the same length as the number of nodes in the network.</param>
        /// <param name="selection">If true, return all nodes which are true; if false return all nodes which are false.</param>
        /// <returns></returns>
        public IEnumerable<NodeInfo> NodesFromIndicators(bool[] indicators, bool selection)
        {
            return Nodes.Where((nd, idx) => indicators[idx] == selection);
        }

        /// <summary>
        /// Compute the set of nodes that routing to the indicated node will reach.  Use 0 to get all the nodes that 
        /// can be routed to from the first. Returns an array of the same size as the number of nodes in the network, containing
        /// True if the node can be routed to from the origin, False otherwise.
        /// </summary>
        /// <param name="nodeIndex">The node to compute routings to.</param>
        /// <returns>Array of flags.</returns>
        public bool[] NodeAccessibility(int nodeIndex)
        {
            bool[] bln = new bool[nodeList.Count];

            Stack<int> stack = new Stack<int>();
            stack.Push(nodeIndex);

            while (stack.Count > 0)
            {
                int idx = stack.Pop();
                bln[idx] = true;
                if (nodeList[idx] != null)
                {
                    foreach (LinkInfo info in nodeList[idx].Links)
                    {
                        if (!bln[info.EndNode])
                        {
                            stack.Push(info.EndNode);
                        }
                    }
                }
            }
            return bln;
        }

        /// <summary>
        /// Compute which nodes will be found routing to the node index in the network that
        /// is supplied.  For full accessibility, usually 0 is the index of the node to start.
        /// </summary>
        /// <param name="nodeIndex">The origin node.</param>
        /// <returns>A set of flags (True for accessible locations) the same length as the array of nodes
        /// in the network.</returns>
        public bool[] NodeReverseAccessibility(int nodeIndex)
        {
            bool[] accessible = new bool[nodeList.Count];
            Stack<int> list = new Stack<int>();
            List<NodeInfo> copy = new List<NodeInfo>();
            foreach (NodeInfo info in nodeList)
            {
                if (info == null)
                {
                    copy.Add(null);
                    continue;
                }
                copy.Add(new NodeInfo { Node = info.Node });
            }

            foreach (NodeInfo info in nodeList)
            {
                if (info != null)
                {
                    foreach (LinkInfo info2 in info.Links)
                    {
                        if (copy[info2.EndNode] != null)
                        {
                            copy[info2.EndNode].Links.Add(new LinkInfo { EndNode = info.Node });
                        }
                    }
                }
            }

            list.Push(nodeIndex);
            while (list.Count > 0)
            {
                int idx = list.Pop();
                accessible[idx] = true;
                if (copy[idx] != null)
                {
                    foreach (LinkInfo info3 in copy[idx].Links)
                    {
                        if (!accessible[info3.EndNode])
                        {
                            list.Push(info3.EndNode);
                        }
                    }
                }
            }
            return accessible;
        }


        /// <summary>
        /// Determine if the network is "strongly connected" - i.e. all locations can be reached from all other locations by routing.
        /// </summary>
        /// <returns>Boolean verdict.</returns>
        /// <remarks>This is a computationally expensive procedure, as it causes the analytics engine to walk the entire network twice to establish resulting connected components.</remarks>
        public bool IsConnected()
        {
            if (NodeAccessibility(0).Any(accessible => false == accessible))
            {
                return false;
            }

            if (NodeReverseAccessibility(0).Any(canAccess => false == canAccess))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove all nodes and their connections that cannot be accessed from or access the given node.
        /// </summary>
        /// <param name="reachable">An array of boolean tuples - the item1 is true if the node can be routed to, and item2 is true if the node can be routed from,</param>
        public void RemoveDisconnected(Tuple<bool, bool>[] reachable)
        {
            RemoveDanglingLinks();

            ValidateLinks();

            if (Nodes.Count != reachable.Length)
            {
                throw new System.ArgumentException("The accessibility and network node counts are not the same.");
            }

            for (int i = 0; i < Nodes.Count; i++)
            {
                if (!reachable[i].Item1 && !reachable[i].Item2)
                        {
                    Nodes[i] = null;
                }
            }

            //  Update other links that point there
            for (int i = 0; i < Nodes.Count;i++)
            {
                var node = Nodes[i];
                if (node != null)
                {
                    for (int j = node.Links.Count - 1; j >= 0; j--)
                    {
                        if (Nodes[node.Links[j].EndNode] == null)
                        {
                            node.Links.RemoveAt(j);
                        }
                    }
                }
            }
            this.RemoveNulls();
        }
        #endregion

        int IndexOfNodeId(string str)
        {
            return this.LookupIndex(str);
        }


        /// <summary>
        /// Get the Node Index and Off-Edge distance from a coordinate in the router projection.
        /// </summary>
        /// <param name="pts">The (X,Y) coordinate in the projection given by ProjectionWKT.</param>
        /// <returns>The external node id and the distance away for the coordinate.</returns>
        NodeAndWeights ToNodeAndWeights((float x, float y) pts)
        {
            return GetNodeIdAndWeights(string.Empty, pts.x, pts.y);
        }

        int IndexOfMatrixNode(string str)
        {
            return LookupIndex(str);
        }

        int IndexOfSourceNode(string str)
        {
            return LookupIndex(str);
        }
        int IndexOfTargetNode(string str)
        {
            return LookupIndex(str);
        }
        /// <summary>
        /// Used in various aggregate routing operations.
        /// </summary>
        /// <param name="str">The node to convert to the router's index scheme.</param>
        /// <returns>The converted value.</returns>
        int IndexOfNodeKey(string str)
        {
            return LookupIndex(str);
        }

        static bool IsOneWay(int from, int to, ref OneWaySet oneWays)
        {
            return oneWays.pairs.Contains((from, to)) || oneWays.pairs.Contains((to, from));
        }

        class SplitPoint
        {
            public LinkInfo touchedLink;
            public float secondSequence;
            public float firstSequence;
            public float intersectionX;
            public float intersectionY;
            public NodeInfo splitNode;
        }

        struct OneWaySet
        {
            public HashSet<(int, int)> pairs;
        }
        #endregion

        /// <summary>
        /// Basic storage for weights info.
        /// </summary>
        public struct NodeAndWeights
        {
            /// <summary>
            /// The ID of the node (e.g. the snapped to node).
            /// </summary>
            public string id;

            /// <summary>
            /// The Distance (X,Y) between the point and its snapped node.
            /// </summary>
            public float dist;

            /// <summary>
            /// The additional weight between the point and the snapped node (could be 0).
            /// </summary>
            public float time;
        }

        /// <summary>
        /// Protection information stored with a database file.
        /// </summary>
        public class ProtectionData
        {
            bool isProtected;
            string lockedMachine = string.Empty;
            DateTime expiryDate = DateTime.MaxValue;
            string attributionNote = string.Empty;

            public ProtectionData(bool isProtected = false)
            {
                this.isProtected = isProtected;
            }

            /// <summary>
            /// True if the file is protected (i.e. license information is included).
            /// </summary>
            public bool IsProtected
            {
                get { return isProtected; }
            }

            /// <summary>
            /// The expiry date of the file.
            /// </summary>
            public DateTime Expiry
            {
                get { return expiryDate; }
                set { expiryDate = value; }
            }

            /// <summary>
            /// The attribution of the file.
            /// </summary>
            public string Attribution
            {
                get { return attributionNote; }
                set { attributionNote = value; }
            }

            /// <summary>
            /// Test whether the file is locked to a specific machine.
            /// </summary>

            public bool LockedToMachine
            {
                get
                {
                    return !String.IsNullOrWhiteSpace(lockedMachine);
                }
            }

            /// <summary>
            /// The name of the machine this file is locked to.  See also VerifyMachine.
            /// </summary>
            public string MachineLock { get { return lockedMachine; } set { lockedMachine = value; } }

            /// <summary>
            /// Verify the machine name is vlaid and in the correct syntax.
            /// </summary>
            /// <param name="name">Machine name to verify.</param>
            /// <returns>True of in the correct syntax.</returns>
            /// <remarks>Syntax is #domain \ #machine @ #user.</remarks>
            public static bool VerifyMachineName(string name)
            {
                var str = name;
                var idxSlash = str.IndexOf('\\');
                var idxAt = str.IndexOf('@');

                if (idxAt >= 0 && idxAt < idxSlash)
                    return false;

                return true;
            }

            /// <summary>
            /// Test if we are using a qualified machine.
            /// </summary>
            /// <returns>True if the machine is found, false otherwise.</returns>
            public bool VerifyMachine()
            {
                if (!LockedToMachine)
                    return true;

                string domain = string.Empty;
                string name = string.Empty;
                string user = string.Empty;
                string ip = lockedMachine;

                var idxSlash = ip.IndexOf('\\');
                if (idxSlash >= 0)
                {
                    domain = ip.Substring(0, idxSlash);
                    ip = ip.Substring(idxSlash + 1);
                }

                var idxAt = ip.IndexOf('@');
                if (idxAt >= 0)
                {
                    user = ip.Substring(idxAt + 1);
                    name = ip.Substring(0, idxAt);
                }
                else
                {
                    name = ip;
                }

                if (!String.IsNullOrWhiteSpace(domain))
                    if (String.Compare(domain, Environment.UserDomainName, true) != 0)
                        return false;

                if (!String.IsNullOrWhiteSpace(name))
                    if (String.Compare(name, Environment.MachineName, true) != 0)
                        return false;

                if (!String.IsNullOrWhiteSpace(user))
                    if (String.Compare(user, Environment.UserName, true) != 0)
                        return false;

                return true;
            }

            public static Router.ProtectionData Read(System.IO.BinaryReader reader)
            {
                return new ProtectionData(reader.ReadBoolean())
                {
                    MachineLock = reader.ReadString(),
                    Expiry = new DateTime(reader.ReadInt64()),
                    Attribution = reader.ReadString()
                };
            }

            public void Write(System.IO.BinaryWriter writer)
            {
                writer.Write(isProtected);
                writer.Write(MachineLock);
                writer.Write(expiryDate.Ticks);
                writer.Write(Attribution);
            }

            public void CopyFrom(Router.ProtectionData data)
            {
                isProtected = data.isProtected;
                lockedMachine = data.lockedMachine;
                expiryDate = data.expiryDate;
                attributionNote = data.attributionNote;
            }
        }
    }
}
