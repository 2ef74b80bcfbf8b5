/*
 * Supplies ODP.NET with empty arrays when it reads an Oracle collection: CreateArray allocates a T
 * array of the requested length and CreateStatusArray a matching OracleUdtStatus array for each
 * element's null state.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace BrireLix.Spatial.VU.OracleGeometryDecoder
{
    #region OracleArrayTypeFactoryBase

    public class OracleArrayTypeFactoryBase<T> : IOracleArrayTypeFactory
    {
        public OracleArrayTypeFactoryBase()
        {
        }
        public Array          CreateArray(int numElems)
        {
            T[]                 array = new T[numElems];
            return array;
        }

        public Array          CreateStatusArray(int numElems)
        {
            // Create the indicator array...
            OracleUdtStatus[]   statusArray = new OracleUdtStatus[numElems];
            return statusArray;
        }
    }
    #endregion
}
