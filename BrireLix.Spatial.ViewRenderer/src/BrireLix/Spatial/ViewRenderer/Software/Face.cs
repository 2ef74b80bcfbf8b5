/*
 * Holds three integer vertex references, VertexA to VertexC, and a SharpDX Vector3 normal.
 */
using SharpDX;


namespace BrireLix.Spatial.ViewRenderer.Software {
	public struct Face {

		public int VertexA;
		public int VertexB;
		public int VertexC;

		public Vector3 Normal;
	}
}
