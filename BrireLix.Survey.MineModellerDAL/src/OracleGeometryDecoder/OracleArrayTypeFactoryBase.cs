/*
 * Gives Oracle's UDT array mapping a typed T array of the requested length for element values, and
 * an OracleUdtStatus array of the same length for per-element status.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
namespace BrireLix.Survey.MineModellerDAL.OracleGeometryDecoder
{
    public class OracleArrayTypeFactoryBase<T> : IOracleArrayTypeFactory
    {
        #region IOracleArrayTypeFactory Members

        public Array CreateArray(int numElems)
        {
            return new T[numElems];
        }

        public Array CreateStatusArray(int numElems)
        {
            return new OracleUdtStatus[numElems];
        }

        #endregion
    }
}
