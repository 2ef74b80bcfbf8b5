/*
 * Holds native pointers to a design database, model and element iterator, starting with database
 * and model null; Dispose and ReleaseResources both release through CloseDesignFile.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using BrireLix.Spatial;

namespace SpatialVUDGN
{
	public partial class DGNAccess : IDisposable
	{
		[System.Diagnostics.DebuggerNonUserCode]
		public unsafe DGNAccess()
		{
			Module1.qm();
			this.pDb = null;
			this.pModel = null;
		}

		public RenderAttributes DefaultRenderAttributes;

		private Dictionary<string, DGNLevel> writeLevels;

		private unsafe OdDgDatabase* pDb;

		private unsafe OdDgModel* pModel;

		private unsafe OdDgElementIterator* pIter;

		private void ReleaseResources()
		{
			this.CloseDesignFile();
		}

		[DebuggerNonUserCode]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			// Only an explicit Dispose passes true and closes the file; false leaves everything
			// untouched.
			if (A_0)
			{
				this.CloseDesignFile();
			}
		}

		[DebuggerNonUserCode]
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
