using System;
using System.Collections.Generic;
using BrireLix.Spatial;

namespace SpatialVUDGN
{
	/// <summary>
	/// The members whose native bodies (ODA DGN calls) are missing: the ODA libraries are not here,
	/// so each says the format is unavailable (the constructor already does, through Module1.qm).
	/// </summary>
	public partial class DGNAccess
	{
		private static Exception Unavailable() { return new NotSupportedException("DGN format unavailable: the ODA DGN libraries are not installed."); }

		public void OpenDesignFile(string fileName) { throw Unavailable(); }
		public void CreateDesignFile() { throw Unavailable(); }
		public void OpenCurrentModel(bool writable) { throw Unavailable(); }
		public void InitializeModel() { throw Unavailable(); }
		public Dictionary<int, DGNLevel> GetLevelTable() { throw Unavailable(); }
		public PointZ GetGlobalOrigin() { throw Unavailable(); }
		public void StartElementIteration() { throw Unavailable(); }
		public bool NextElement(DGNElement element) { throw Unavailable(); }
		public void AddElement(DGNElement element) { throw Unavailable(); }
		public void UpdateElement(DGNElement element) { throw Unavailable(); }
		public void DeleteElement(int elementID) { throw Unavailable(); }
		public void SaveDesignFile(string fileName) { throw Unavailable(); }
		public unsafe void CloseDesignFile() { pIter = null; pModel = null; pDb = null; }
	}
}
