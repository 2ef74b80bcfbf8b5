/*
 * Holds a native drawing database pointer plus a block table, block iterator, block and entity
 * iterator used while walking elements; closing, disposing and ReleaseResources all reset the
 * iteration pointers before the database pointer.
 */
using BrireLix.Spatial;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace SpatialVUDWG
{
    public partial class DWGAccess : IDisposable
    {
        public RenderAttributes DefaultRenderAttributes;

        private unsafe OdDbDatabase* pDb;

        private unsafe OdDbBlockTable* pTable;

        private unsafe OdDbSymbolTableIterator* pBlkIter;

        private unsafe OdDbBlockTableRecord* pBlock;

        private unsafe OdDbObjectIterator* pEntIter;

        [DebuggerNonUserCode]
        public DWGAccess()
        {
            Module1.xu();
            unsafe
            {
                pDb = null;
            }
            DefaultRenderAttributes = null;
        }

        public void InitializeDWG()
        {
        }

        public void DeleteElement(int elementHandle)
        {
        }

        public unsafe void EndElementIteration()
        {
            // Resets the four iteration pointers with zero, from table down to entity iterator,
            // leaving pDb as it is.
            AssignTable(0L);
            AssignBlkIter(0L);
            AssignBlock(0L);
            AssignEntIter(0L);
        }

        public unsafe void CloseDWGFile()
        {
            // Iteration pointers are reset before pDb, the same order ReleaseResources and Dispose
            // use.
            EndElementIteration();
            AssignDb(0L);
        }

        private unsafe void ReleaseResources()
        {
            EndElementIteration();
            AssignDb(0L);
        }

        [DebuggerNonUserCode]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            // Cleanup happens only when called with true; false leaves every pointer unchanged.
            if (A_0)
            {
                EndElementIteration();
                AssignDb(0L);
            }
        }

        [DebuggerNonUserCode]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
