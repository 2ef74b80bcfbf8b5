namespace BrireLix.Spatial.RoutingDB
{
    /// <summary>
    /// A node along a computed route.
    /// </summary>
    public sealed class RouteNode
    {
        private string _NodeID;
        private string _PrevNodeID;
        private float _Weight;
        private float _AdditionalWeight;
        private float _X;
        private float _Y;
        private float _PrevX;
        private float _PrevY;
        private string _Name;
        /// <summary>
        /// The two constructors never set Name or Angle; they keep their defaults until assigned.
        /// </summary>
        private double _Angle;

        /// <summary>
        /// Creates a new RouteNode instance.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="prevNode"></param>
        /// <param name="weight"></param>
        /// <param name="additionalWeight"></param>
        public RouteNode(string node, string prevNode, float weight, float additionalWeight)
        {
            _NodeID = node;
            _PrevNodeID = prevNode;
            _Weight = weight;
            _AdditionalWeight = additionalWeight;
        }

        /// <summary>
        /// Creates a new instance of the class from properties extracted from a database.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="prevNode"></param>
        /// <param name="weight"></param>
        /// <param name="additionalWeight"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="prevX"></param>
        /// <param name="prevY"></param>
        internal RouteNode(string node, string prevNode, float weight, float additionalWeight, float x, float y, float prevX, float prevY)
        {
            _NodeID = node;
            _PrevNodeID = prevNode;
            _Weight = weight;
            _AdditionalWeight = additionalWeight;
            _X = x;
            _Y = y;
            _PrevX = prevX;
            _PrevY = prevY;
        }
        #region Properties

        /// <summary>
        /// Returns the node id.
        /// </summary>
        public string NodeID => _NodeID;

        /// <summary>
        /// Returns the previous node's id.
        /// </summary>
        public string PrevNodeID => _PrevNodeID;

        /// <summary>
        /// The weight of the edge.
        /// </summary>
        public float Weight { get => _Weight; set => _Weight = value; }

        /// <summary>
        /// An advisory weight.  Typically this simply computes how much distance was eliminated
        /// along this edge due to the use of expedited routes.
        /// </summary>
        public float AdditionalWeight { get => _AdditionalWeight; set => _AdditionalWeight = value; }

        /// <summary>
        /// The screen space route coordinate position for this node in FundemantalGcs units
        /// (Meters typically.)   This is where the node depiction is centered.
        /// </summary>
        public float X { get => _X; internal set => _X = value; }
        /// <summary>
        /// The Y partner of X, in the same units.
        /// </summary>
        public float Y { get => _Y; internal set => _Y = value; }

        /// <summary>
        /// The screen space route coordinate position for the previous node to this node.
        /// </summary>
        public float PrevX { get => _PrevX; internal set => _PrevX = value; }
        /// <summary>
        /// The Y partner of PrevX, in the same units.
        /// </summary>
        public float PrevY { get => _PrevY; internal set => _PrevY = value; }

        /// <summary>
        /// The name of the road we are on, as per the nomenclature listed in the database.  This
        /// field is largely irrelevant since the database is supposed to hold the turn lettering
        /// which includes this information.
        /// </summary>
        public string Name { get => _Name; set => _Name = value; }

        /// <summary>
        /// The angular direction of the upcoming route segment.  This angle may or may not
        /// be based on the length of the road.   Basically it estimates the turn angle, and that value
        /// may end up being very different if the segment is really short.  In calculation
        /// of the route angle between a node and the next node along the route, we need to
        /// take the positions of the nodes into account and measure the angle (effectively
        /// resolving the angle to a trigonometric angle from azimut.)
        /// </summary>
        public double Angle { get => _Angle; set => _Angle = value; }
        #endregion
    }
}
