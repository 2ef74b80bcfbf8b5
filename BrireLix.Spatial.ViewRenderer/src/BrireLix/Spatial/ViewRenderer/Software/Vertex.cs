/*
 * Holds a normal, coordinates and world coordinates as SharpDX Vector3, and texture coordinates as
 * Vector2.
 */
using SharpDX;

namespace BrireLix.Spatial.ViewRenderer.Software {
	public struct Vertex {
		public Vector3 Normal;
		public Vector3 Coordinates;
		public Vector3 WorldCoordinates;
		public Vector2 TextureCoordinates;
	}
}
