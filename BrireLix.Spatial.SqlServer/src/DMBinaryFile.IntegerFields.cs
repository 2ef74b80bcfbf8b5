/*
 * Lists the names of integer-typed fields in field list order, reading the field list afresh on
 * each enumeration.
 */
using System;
using System.Collections.Generic;
using Ionic.Zip;

namespace BrireLix.Spatial.SqlServer
{
    public partial class DMBinaryFile : IDisposable
    {
        #region Instance members

        /// <summary>
        /// Names of integer-typed fields only, in field list order.
        /// </summary>
        public IEnumerable<String> IntegerFields
        {
            // Nothing runs until enumeration, so later field changes are seen, and changing the
            // list mid-enumeration makes List throw.
            get
            {
                foreach (Field field in fieldList)
                {
                    if (field.FieldType != DataStoreDataType.Integer)
                        continue;
                    yield return field.Name;
                }
            }
        }

        #endregion
    }
}
