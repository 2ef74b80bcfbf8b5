/*
 * Stores a light's colours, flags, position and direction; setters keep raw values, which Map
 * turns into the visible position and direction through a supplied frame.
 * ExpandableObjectConverter lets property grids expand these types.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace BrireLix.Spatial
{
	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
	public class Light
	{
		private bool sceneRelative = true;
		private Color specular;
		private Color ambient;
		private Color diffuse;
		/// <summary>
		/// _position and _direction keep the last set values; Map reads only these, so repeated
		/// calls do not compound.
		/// </summary>
		private SPoint3D _position;
		private SPoint3D position;
		private bool enabled;
		private SPoint3D _direction;
		private SPoint3D direction;

		public Light()
		{
		}

		public bool SceneRelative { get { return sceneRelative; } set { sceneRelative = value; } }

		public Color Specular { get { return specular; } set { specular = value; } }

		public Color Ambient	{ get { return ambient; } set { ambient = value; } }

		public Color Diffuse { get { return diffuse; } set { diffuse = value; } }

		public SPoint3D Position { get { return position; } set { _position = value; position= value; } }

		public bool Enabled { get { return enabled; } set { enabled = value; } }

		public SPoint3D Direction { get { return direction; } set { _direction = value; direction = value; } }

		public void Map(SPoint3D vx, SPoint3D vy, SPoint3D vz, SPoint3D vc)
		{
			position = vx * _position.X + vy * _position.Y + vz * _position.Z + vc;
			// Leaves out vc, so the result ignores translation, and subtracts the vz part: raw (0,
			// 0, 1) with vz = (0, 0, 1) maps to (0, 0, -1).
			direction = vx * _direction.X + vy * _direction.Y - vz * _direction.Z;
		}
	}

	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
	public class LightList : System.Collections.Generic.List<Light>
	{
		public LightList()
		{
		}
	}
}
