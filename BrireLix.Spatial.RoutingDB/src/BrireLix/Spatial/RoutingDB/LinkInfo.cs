/*
 * Holds one link's data (the node it ends at, two float weights, a name and an optional float
 * array of vertices), each exposed through a plain get/set property with no checks.
 */
using System;
using System.IO;

namespace BrireLix.Spatial.RoutingDB
{
	public class LinkInfo : IBinarySerialize
	{
		private float weight;

		private float additionalWeight;

		private int endNode;

		private string name;

		private float[] vertices;

		public LinkInfo()
		{
			// A link built with no arguments gets end node -1 and an empty name, while both
			// weights stay 0 and vertices stays null.
			this.endNode = -1;
			this.name = string.Empty;
		}

		public LinkInfo(int node, float weight, float additionalWeight, float[] vertices = null)
		{
			this.endNode = node;
			this.weight = weight;
			this.additionalWeight = additionalWeight;
			this.name = string.Empty;
			// The array reference is stored as passed, not copied, so later changes by the caller
			// show through Vertices; it is null when omitted.
			this.vertices = vertices;
		}

		public float Weight
		{
			get
			{
				return this.weight;
			}
			set
			{
				this.weight = value;
			}
		}

		public float AdditionalWeight
		{
			get
			{
				return this.additionalWeight;
			}
			set
			{
				this.additionalWeight = value;
			}
		}

		public int EndNode
		{
			get
			{
				return this.endNode;
			}
			set
			{
				this.endNode = value;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public float[] Vertices
		{
			get
			{
				return this.vertices;
			}
			set
			{
				this.vertices = value;
			}
		}

		/// <summary>
		/// Binary serialization is not supported for this type, so both directions throw.
		/// </summary>
		public void Read(BinaryReader r)
		{
			throw new NotSupportedException();
		}

		public void Write(BinaryWriter w)
		{
			throw new NotSupportedException();
		}

	}
}
