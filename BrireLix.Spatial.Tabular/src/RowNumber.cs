/*
 * Wraps one int row index so it can be stored in BinarySerializableOctree<RowNumber> and written
 * or read as a four-byte integer through IBinarySerialize.
 */
using BrireLix.Spatial;
using System.IO;

namespace BrireLix.Spatial.Tabular
{
    public struct RowNumber : IBinarySerialize
    {
        private int _Value;

        public RowNumber(int value)
        {
            _Value = value;

        }

        #region Public Properties

        public int Value
        {
            get
            {
                return _Value;
            }

            set { _Value = value; }
        }

        /// <summary>
        /// Read must mirror Write, a single Int32, so a stream stays aligned for the next entry.
        /// </summary>
        public void Read(BinaryReader r)
        {
            _Value = r.ReadInt32();
        }

        public void Write(BinaryWriter w)
        {
            w.Write(_Value);
        }

        #endregion Public Properties
    }
}
