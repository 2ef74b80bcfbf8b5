/*
 * Walks every cell of the grid in the same order, x outermost and z innermost: Vertices steps from
 * _Location along the three edge vectors to each cell center, SnapableVertices offers the GetPoint
 * results as one group, and ReplaceUsingPattern calls a caller's function once per cell index.
 */
namespace BrireLix.Spatial {
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.ComponentModel;

	/// <summary>
	/// A 3D voxxelated grid full of voxxels.
	/// </summary>
	[Serializable(), TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed partial class GridZ : BoundedGeometry, IVertexEnumerable, IVertexSnapable, IList, IEnumerable, ITypedList, IDisposable {
		public IEnumerable<SPoint3D> Vertices {
			get {
				int numX = this._NX;
				int numY = this._NY;
				int numZ = this._NZ;
				SPoint3D eX = this._Vx, eY = this._Vy, eZ = this._Vz;
				// Half of each edge vector is added so that, with unit axis edges and _Location at
				// the origin, the first vertex is (0.5,0.5,0.5) and the next is (0.5,0.5,1.5).
				SPoint3D startPoint = this._Location + eX * 0.5 + eY * 0.5 + eZ * 0.5;
				for (int x = 0; x < numX; x++) {
					var vx = startPoint + eX * x;
					for (int y = 0; y < numY; y++) {
						var vy = vx + eY * y;
						for (int z = 0; z < numZ; z++)
							yield return vy + eZ * z;
					}
				}
				yield break;
			}
		}

		public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices {
			get {
				// The whole grid forms a single snap group.
				yield return this.GridPoints();
				yield break;
			}
		}

		/// <summary>
		/// The pattern runs lazily, only as the caller enumerates, and if any dimension is zero it
		/// never runs.
		/// </summary>
		public IEnumerable<object> ReplaceUsingPattern(Func<int, int, int, object> pattern) {
			int numX = this._NX;
			int numY = this._NY;
			int numZ = this._NZ;
			for (int x = 0; x < numX; x++) {
				for (int y = 0; y < numY; y++) {
					for (int z = 0; z < numZ; z++) {
						yield return pattern(x, y, z);
					}
				}
			}
			yield break;
		}

		private IEnumerable<SPoint3D> GridPoints() {
			for (int i = 0; i < this._NX; i++) {
				for (int j = 0; j < this._NY; j++) {
					for (int k = 0; k < this._NZ; k++) {
						yield return this.GetPoint(i, j, k);
					}
				}
			}
			yield break;
		}
	}
}
