/*
 * Builds a Delaunay triangulation of 2D vertices by incremental Bowyer-Watson insertion. Callers
 * fill the list returned by GetVertices and then call Triangulate, which first wraps every point
 * in a super-triangle. Each vertex is then inserted in turn: an Octree keyed on circumcircle
 * bounds yields candidate triangles, and those whose circumcircle holds the point are removed. The
 * outline of the resulting hole, gathered in the shared polygonEdges list by AddOrRemoveEdge, is
 * joined to the new point. At the end, triangles touching any super-vertex are dropped and the
 * rest are stored for GetTriangles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BrireLix.Spatial;

internal sealed class DelaunayTriangulation<T>
{
	public DelaunayTriangulation()
	{
	}

	/// <summary>
	/// Takes the bounding square of all vertices and builds a triangle far larger than it. Example:
	/// points spanning x 0..10 and y 0..4 give center (5,2) and size 10, so the corners are
	/// (-15,-8), (5,22) and (25,-8).
	/// </summary>
	private void ComputeSuperTriangle()
	{
		double minX = double.MaxValue;
		double minY = double.MaxValue;
		double maxX = double.MinValue;
		double maxY = double.MinValue;
		foreach (DelaunayTriangulation<T>.Vertex2 vertex in this.vertices)
		{
			SPoint2D position = vertex.GetPosition();
			double x = position.X;
			position = vertex.GetPosition();
			double y = position.Y;
			if (x > maxX)
			{
				maxX = x;
			}
			if (x < minX)
			{
				minX = x;
			}
			if (y > maxY)
			{
				maxY = y;
			}
			if (y < minY)
			{
				minY = y;
			}
		}
		SPoint2D center = new SPoint2D((maxX + minX) / 2.0, (maxY + minY) / 2.0);
		double width = maxX - minX;
		double height = maxY - minY;
		double size = Math.Max(width, height);
		SPoint2D cornerA = center + new SPoint2D(-2.0 * size, -size);
		SPoint2D cornerB = center + new SPoint2D(0.0, 2.0 * size);
		SPoint2D cornerC = center + new SPoint2D(2.0 * size, -size);
		this.superVertexA = new DelaunayTriangulation<T>.Vertex2(cornerA);
		this.superVertexB = new DelaunayTriangulation<T>.Vertex2(cornerB);
		this.superVertexC = new DelaunayTriangulation<T>.Vertex2(cornerC);
	}

	public IList<DelaunayTriangulation<T>.Vertex2> GetVertices()
	{
		return this.vertices;
	}

	public IList<DelaunayTriangulation<T>.Triangle> GetTriangles()
	{
		return this.triangles;
	}

	/// <summary>
	/// Only a reversed match cancels. An edge shared by two bad triangles, traversed in opposite
	/// directions, is removed on its second sighting, so what remains is the outline of the hole.
	/// </summary>
	private void AddOrRemoveEdge(DelaunayTriangulation<T>.Vertex2 start, DelaunayTriangulation<T>.Vertex2 end)
	{
		for (int i = 0; i < this.polygonEdges.Count; i++)
		{
			if (this.polygonEdges[i].GetStart() == end && this.polygonEdges[i].GetEnd() == start)
			{
				this.polygonEdges.RemoveAt(i);
				return;
			}
		}
		this.polygonEdges.Add(new DelaunayTriangulation<T>.Edge(start, end));
	}

	public void Triangulate()
	{
		this.ComputeSuperTriangle();
		DelaunayTriangulation<T>.Triangle superTriangle = new DelaunayTriangulation<T>.Triangle(this.superVertexA, this.superVertexB, this.superVertexC);
		// Starts from an empty box and grows it to the three super-vertices, so the octree covers
		// the super-triangle that encloses every later triangle.
		BoundingBox superBounds = default(BoundingBox);
		superBounds.Empty = true;
		SPoint2D position = this.superVertexA.GetPosition();
		superBounds.UnionWithSPoint3D(position.Project3D());
		position = this.superVertexB.GetPosition();
		superBounds.UnionWithSPoint3D(position.Project3D());
		position = this.superVertexC.GetPosition();
		superBounds.UnionWithSPoint3D(position.Project3D());
		Octree<DelaunayTriangulation<T>.Triangle> octree = new Octree<DelaunayTriangulation<T>.Triangle>(superBounds, 16);
		octree.Add(superTriangle.GetBounds(), superTriangle);
		foreach (DelaunayTriangulation<T>.Vertex2 vertex in this.vertices)
		{
			// polygonEdges is a field shared by every insertion, so it must be reset for each
			// vertex.
			this.polygonEdges.Clear();
			position = vertex.GetPosition();
			SPoint3D pointLow = position.Project3D();
			position = vertex.GetPosition();
			// A zero-size box at the point: the octree returns triangles whose circumcircle box
			// touches it, and the exact circle test below filters them.
			BoundingBox pointBounds = new BoundingBox(pointLow, position.Project3D());
			List<DelaunayTriangulation<T>.Triangle> badTriangles = new List<DelaunayTriangulation<T>.Triangle>();
			List<DelaunayTriangulation<T>.Triangle> candidates = new List<DelaunayTriangulation<T>.Triangle>();
			octree.TouchingBounds(candidates, pointBounds);
			int count = candidates.Count;
			int j = 0;
			while (j < count)
			{
				if (candidates[j].IsPointInCircumcircle(vertex.GetPosition()))
				{
					DelaunayTriangulation<T>.Triangle candidate = candidates[j];
					// A point equal to a corner of a containing triangle is a duplicate. Both
					// lists are cleared, including bad triangles found earlier for this point, so
					// the point is skipped and no triangles change.
					if (vertex.GetPosition() == candidate.GetVertexA().GetPosition() || vertex.GetPosition() == candidate.GetVertexB().GetPosition() || vertex.GetPosition() == candidate.GetVertexC().GetPosition())
					{
						badTriangles.Clear();
						this.polygonEdges.Clear();
						break;
					}
					this.AddOrRemoveEdge(candidate.GetVertexA(), candidate.GetVertexB());
					this.AddOrRemoveEdge(candidate.GetVertexB(), candidate.GetVertexC());
					this.AddOrRemoveEdge(candidate.GetVertexC(), candidate.GetVertexA());
					badTriangles.Add(candidate);
					j++;
				}
				else
				{
					j++;
				}
			}
			// Bad triangles leave the octree before the fan is added, so old and new triangles
			// never coexist.
			foreach (DelaunayTriangulation<T>.Triangle badTriangle in badTriangles)
			{
				octree.Remove(badTriangle.GetBounds(), badTriangle);
			}
			foreach (DelaunayTriangulation<T>.Edge edge in this.polygonEdges)
			{
				// Each boundary edge keeps its direction, so the new triangle is (point, start,
				// end).
				DelaunayTriangulation<T>.Triangle newTriangle = new DelaunayTriangulation<T>.Triangle(vertex, edge.GetStart(), edge.GetEnd());
				octree.Add(newTriangle.GetBounds(), newTriangle);
			}
		}
		this.triangles.Clear();
		// Vertices are compared by reference, so only triangles using the exact super-vertex
		// objects are filtered out.
		foreach (DelaunayTriangulation<T>.Triangle triangle in octree.AllEntries)
		{
			if (triangle.GetVertexA() != this.superVertexA && triangle.GetVertexA() != this.superVertexB && triangle.GetVertexA() != this.superVertexC && triangle.GetVertexB() != this.superVertexA && triangle.GetVertexB() != this.superVertexB && triangle.GetVertexB() != this.superVertexC && triangle.GetVertexC() != this.superVertexA && triangle.GetVertexC() != this.superVertexB && triangle.GetVertexC() != this.superVertexC)
			{
				this.triangles.Add(triangle);
			}
		}
	}

	private DelaunayTriangulation<T>.Vertex2 superVertexA;

	private DelaunayTriangulation<T>.Vertex2 superVertexB;

	private DelaunayTriangulation<T>.Vertex2 superVertexC;

	private List<DelaunayTriangulation<T>.Vertex2> vertices = new List<DelaunayTriangulation<T>.Vertex2>();

	private List<DelaunayTriangulation<T>.Triangle> triangles = new List<DelaunayTriangulation<T>.Triangle>();

	private List<DelaunayTriangulation<T>.Edge> polygonEdges = new List<DelaunayTriangulation<T>.Edge>();

	/// <summary>
	/// Holds three vertices plus a circumcircle and its square bounds, all computed once by the
	/// three-vertex constructor; the parameterless constructor leaves them unset.
	/// </summary>
	public sealed class Triangle : IBinarySerialize
	{
		public Triangle()
		{
		}

		public Triangle(DelaunayTriangulation<T>.Vertex2 vertexA, DelaunayTriangulation<T>.Vertex2 vertexB, DelaunayTriangulation<T>.Vertex2 vertexC)
		{
			this.vertexA = vertexA;
			this.vertexB = vertexB;
			this.vertexC = vertexC;
			this.ComputeCircumcircle();
		}

		public DelaunayTriangulation<T>.Vertex2 GetVertexA()
		{
			return this.vertexA;
		}

		public DelaunayTriangulation<T>.Vertex2 GetVertexB()
		{
			return this.vertexB;
		}

		public DelaunayTriangulation<T>.Vertex2 GetVertexC()
		{
			return this.vertexC;
		}

		public SPoint2D GetCircumcenter()
		{
			return this.circumcenter;
		}

		public double GetCircumradiusSquared()
		{
			return this.circumradiusSquared;
		}

		public BoundingBox GetBounds()
		{
			return this.bounds;
		}

		/// <summary>
		/// Intersects the perpendicular bisectors of two sides, each with slope -dx/dy of its side.
		/// A horizontal side would divide by zero, so its bisector is taken as the vertical line
		/// through its midpoint. double.Epsilon is the smallest positive double, so these tests
		/// amount to exact equality. If all three points share one Y, the method returns with
		/// radius 0 and Null bounds. Example: A(0,0), B(2,0), C(0,2) takes the first branch:
		/// slopeBC = 1, midBC = (1,1), center X = 1, Y = 1, and radius squared = 2.
		/// </summary>
		private void ComputeCircumcircle()
		{
			this.circumradiusSquared = 0.0;
			this.bounds = BoundingBox.Null;
			SPoint2D pointA = this.GetVertexA().GetPosition();
			SPoint2D pointB = this.GetVertexB().GetPosition();
			SPoint2D pointC = this.GetVertexC().GetPosition();
			if (Math.Abs(pointA.Y - pointB.Y) < double.Epsilon && Math.Abs(pointB.Y - pointC.Y) < double.Epsilon)
			{
				return;
			}
			if (Math.Abs(pointB.Y - pointA.Y) < double.Epsilon)
			{
				double slopeBC = -(pointC.X - pointB.X) / (pointC.Y - pointB.Y);
				double midBCX = (pointB.X + pointC.X) * 0.5;
				double midBCY = (pointB.Y + pointC.Y) * 0.5;
				this.circumcenter.X = (pointB.X + pointA.X) * 0.5;
				this.circumcenter.Y = slopeBC * (this.circumcenter.X - midBCX) + midBCY;
			}
			else if (Math.Abs(pointC.Y - pointB.Y) < double.Epsilon)
			{
				double slopeAB = -(pointB.X - pointA.X) / (pointB.Y - pointA.Y);
				double midABX = (pointA.X + pointB.X) * 0.5;
				double midABY = (pointA.Y + pointB.Y) * 0.5;
				this.circumcenter.X = (pointC.X + pointB.X) * 0.5;
				this.circumcenter.Y = slopeAB * (this.circumcenter.X - midABX) + midABY;
			}
			else
			{
				double slopeAB = -(pointB.X - pointA.X) / (pointB.Y - pointA.Y);
				double slopeBC = -(pointC.X - pointB.X) / (pointC.Y - pointB.Y);
				double midABX = (pointA.X + pointB.X) * 0.5;
				double midBCX = (pointB.X + pointC.X) * 0.5;
				double midABY = (pointA.Y + pointB.Y) * 0.5;
				double midBCY = (pointB.Y + pointC.Y) * 0.5;
				this.circumcenter.X = (slopeAB * midABX - slopeBC * midBCX + midBCY - midABY) / (slopeAB - slopeBC);
				this.circumcenter.Y = slopeAB * (this.circumcenter.X - midABX) + midABY;
			}
			// The radius is measured to B, which lies on both bisectors used.
			double dx = pointB.X - this.circumcenter.X;
			double dy = pointB.Y - this.circumcenter.Y;
			this.circumradiusSquared = dx * dx + dy * dy;
			double radius = Math.Sqrt(this.circumradiusSquared);
			// Subtracting negative radii gives center plus radius on both axes; the next corner is
			// center minus radius. Together they bound the circle with a square.
			SPoint2D corner = this.circumcenter - new SPoint2D(-radius, -radius);
			SPoint3D upperCorner = corner.Project3D();
			corner = this.circumcenter - new SPoint2D(radius, radius);
			this.bounds = new BoundingBox(upperCorner, corner.Project3D());
		}

		/// <summary>
		/// Squared distances avoid a square root; &lt;= counts a point exactly on the circle as
		/// inside.
		/// </summary>
		public bool IsPointInCircumcircle(SPoint2D point)
		{
			double dx = point.X - this.circumcenter.X;
			double dy = point.Y - this.circumcenter.Y;
			return dx * dx + dy * dy <= this.circumradiusSquared;
		}

		public override string ToString()
		{
			return this.vertexA.ToString() + " | " + this.vertexB.ToString() + " | " + this.vertexC.ToString();
		}

		public void Read(BinaryReader binaryReader)
		{
		}

		public void Write(BinaryWriter binaryWriter)
		{
		}

		private DelaunayTriangulation<T>.Vertex2 vertexA;

		private DelaunayTriangulation<T>.Vertex2 vertexB;

		private DelaunayTriangulation<T>.Vertex2 vertexC;

		private SPoint2D circumcenter;

		private double circumradiusSquared;

		private BoundingBox bounds;
	}

	/// <summary>
	/// Directed edge; direction matters because AddOrRemoveEdge cancels only reversed pairs.
	/// </summary>
	private sealed class Edge
	{
		public Edge(DelaunayTriangulation<T>.Vertex2 start, DelaunayTriangulation<T>.Vertex2 end)
		{
			this.start = start;
			this.end = end;
		}

		public DelaunayTriangulation<T>.Vertex2 GetStart()
		{
			return this.start;
		}

		public DelaunayTriangulation<T>.Vertex2 GetEnd()
		{
			return this.end;
		}

		public override string ToString()
		{
			return this.start.ToString() + " => " + this.end.ToString();
		}

		private DelaunayTriangulation<T>.Vertex2 start;

		private DelaunayTriangulation<T>.Vertex2 end;
	}

	/// <summary>
	/// Position with an optional payload; the one-argument constructor, used for super-vertices,
	/// leaves payload at default(T).
	/// </summary>
	public sealed class Vertex2
	{
		public Vertex2(SPoint2D position, T payload)
		{
			this.position = position;
			this.payload = payload;
		}

		public Vertex2(SPoint2D position)
		{
			this.position = position;
		}

		public T GetPayload()
		{
			return this.payload;
		}

		public SPoint2D GetPosition()
		{
			return this.position;
		}

		public override string ToString()
		{
			return this.position.ToString() + " / " + this.GetPayload().ToString();
		}

		private T payload;

		private SPoint2D position;
	}
}
