/*
 * Holds a string node identifier, a weight, an additional weight, and X and Y coordinates as plain
 * read-write properties, with no validation.
 */
namespace BrireLix.Spatial.RoutingDB
{
	public class NodeWeights
	{
		private string _nodeID;

		private float _weight;

		private float _additionalWeight;

		private float _x;

		private float _y;

		public string NodeID
		{
			get
			{
				return _nodeID;
			}
			set
			{
				_nodeID = value;
			}
		}

		public float Weight
		{
			get
			{
				return _weight;
			}
			set
			{
				_weight = value;
			}
		}

		public float AdditionalWeight
		{
			get
			{
				return _additionalWeight;
			}
			set
			{
				_additionalWeight = value;
			}
		}

		public float X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}

		public float Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}
	}
}
