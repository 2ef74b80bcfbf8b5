using System;
using System.Collections.Generic;

namespace SpatialVUDWG
{
	/// <summary>
	/// The members whose native bodies (ODA DWG calls) are missing: the ODA libraries are not here,
	/// so each says the format is unavailable (the constructor already does, through Module1.xu).
	/// </summary>
	public partial class DWGAccess
	{
		private static Exception Unavailable() { return new NotSupportedException("DWG/DXF format unavailable: the ODA DWG libraries are not installed."); }

		public void OpenDWGFile(string fileName) { throw Unavailable(); }
		public void CreateDWGFile() { throw Unavailable(); }
		public List<DWGLevel> GetLevelTable() { throw Unavailable(); }
		public void StartElementIteration() { throw Unavailable(); }
		public bool NextElement(DWGElement element) { throw Unavailable(); }
		public void AddElement(DWGElement element) { throw Unavailable(); }
		public void SaveDwgFile(string fileName) { throw Unavailable(); }
		public void SaveDxfFile(string fileName) { throw Unavailable(); }

		// Release the native object held at each slot and hold the given one (0 = none).
		private unsafe void AssignDb(long p) { pDb = (OdDbDatabase*)p; }
		private unsafe void AssignTable(long p) { pTable = (OdDbBlockTable*)p; }
		private unsafe void AssignBlkIter(long p) { pBlkIter = (OdDbSymbolTableIterator*)p; }
		private unsafe void AssignBlock(long p) { pBlock = (OdDbBlockTableRecord*)p; }
		private unsafe void AssignEntIter(long p) { pEntIter = (OdDbObjectIterator*)p; }
	}
}
